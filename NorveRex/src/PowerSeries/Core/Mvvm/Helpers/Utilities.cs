/*
 * Helpers that turn device setting data into UI values. There is a lenient enum parser, an updater
 * that fills a setting's Min and Max from a comma-separated range string, and two builders that
 * wrap a device enum entry as a radio-button option. Each builder checks the option whose device
 * value matches the setting's default. ParseEnum supplies the value for the generic option
 * builder.
 */
using System;
using System.Linq;
using System.Windows;
using NorveRex.PresentationEntities;
using PowerSeries.DeviceDescription.Entities;

namespace PowerSeries.Core.Mvvm.Helpers
{
    public class Utilities
    {
        /// <summary>
        /// Parses without regard to case. An unknown or null string yields default(TEnum) instead
        /// of throwing.
        /// </summary>
        public static TEnum ParseEnum<TEnum>(string value) where TEnum : struct
        {
            TEnum x;
            if (!Enum.TryParse(value, true, out x))
            {
                x = new TEnum();
            }

            return x;
        }

        /// <summary>
        /// Update with retrieved Range from Firmware
        /// </summary>
        /// <param name="DeviceValue"></param>
        /// <param name="settingToUpdate"></param>
        public static void UpdateUISettingsWithRange(string DeviceValue, DeviceSettingRange settingToUpdate)
        {
            if (DeviceValue == null)
                return;

            double value, min;
            var settingValues = DeviceValue.Split(',');
            // A single value is taken as the maximum, and the minimum is set to zero, e.g. "30"
            // gives Min 0 and Max 30. An unparseable value sets Max to 0, because TryParse outputs
            // 0 on failure.
            if (settingValues.Count() == 1)
            {
                Double.TryParse(settingValues[0], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value);
                settingToUpdate.Max =value;
                settingToUpdate.Min = 0;
            }
            else if(settingValues.Count() > 1)
            {
                // With two or more values, the first two are read as min and max and the rest are
                // ignored. Each bound is rounded to two decimals and written only when positive,
                // so "0,12.3456" keeps the old Min and sets Max to 12.35.
                Double.TryParse(settingValues[0], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out min);
                Double.TryParse(settingValues[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value);              

                if (min > 0)
                {
                    settingToUpdate.Min = Math.Round(min, 2);
                }
                if (value > 0)
                {
                    settingToUpdate.Max = Math.Round(value, 2);
                }
            }                                     
        }


        #region RadioButton 
        /// <summary>
        /// In voltage-range mode the option's Value is parsed from the entry's ID; otherwise it is
        /// parsed from its DeviceValue. In both cases IsChecked depends on DeviceValue equalling
        /// the setting's DefaultValue.
        /// </summary>
        public static Options<T> GetRadioButtonOption<T>(DeviceEnumValue item, DeviceSetting setting, bool isVoltageRangeMode = false) where T : struct
        {
            Options<T> option = new Options<T>();
            option.ID = setting.ID;
            option.Setting = setting;
            option.Text = item.Description;
            option.Value =isVoltageRangeMode? ParseEnum<T>(item.ID):ParseEnum<T>(item.DeviceValue);
            if (item.DeviceValue == setting.DefaultValue)
            {
                option.IsChecked = true;
            }
            return option;
        }

        /// <summary>
        /// Builds a VoltageRangeOptions tagged with rangeMode. It sets no parsed Value and is
        /// checked when the entry's DeviceValue equals the setting's default.
        /// </summary>
        public static VoltageRangeOptions GetRadioButtonOptionForVoltageRange<T>(DeviceEnumValue item, DeviceSetting setting, PowerSeries.Common.Enums.SteadyStateEnums voltageRangeMode, RangeMode rangeMode)
        {
            VoltageRangeOptions option = new VoltageRangeOptions();
            option.ID = setting.ID;
            option.Setting = setting;
            option.Text = item.Description;
            option.RangeMode = rangeMode;
            if (item.DeviceValue == setting.DefaultValue)
            {
                option.IsChecked = true;
            }
            return option;
        }
        #endregion
    }
}
