/*
 * Works out which user-limit setting applies to the currently selected AC or DC voltage range, and
 * turns the first voltage range's allowed values into the hardware-limit list and the shared
 * device hardware-limit state. The two lookups compare the range texts from the steady-state view
 * model with the allowed values of the standard, HV and EHV range settings on the
 * DeviceSettingProvider singleton. GetNUpdateVoltageHardwareLimits does its work on the UI
 * dispatcher. It writes both VoltageHardwareLimits and
 * DeviceContext.Instance.HardwareLimit.Voltage.
 */
using NorveRex.Controller;
using NorveRex.PresentationEntities;
using PowerSeries.Common;
using PowerSeries.Common.Enums;
using PowerSeries.Core.Mvvm.Extensions;
using PowerSeries.DeviceDescription;
using PowerSeries.DeviceDescription.Entities;
using System;
using System.Globalization;
using System.Linq;

namespace NorveRex.Views
{
    public partial class ConfigurationViewModel : BaseViewModel
    {
        private DeviceSetting GetAcVoltageUserLimit()
        {
            // The standard AC limit is the default and is returned unless both range texts match
            // one of the HV or EHV settings.
            DeviceSetting deviceSetting = DeviceSettingProvider.Instance.GetUserLimitStateSetting(DeviceSettingIDInConfigFile.AcVoltageUserLimitState);

            // FirstOrDefault gives null when an ID is absent, so both the low and high entries
            // must exist in this setting and in VoltageRanges, or the comparison below throws.
            var setting1 = deviceSetting.DeviceSettingEnumaration.AllowedValues.FirstOrDefault(x => x.ID == nameof(VoltageRangeMode.LowVoltageRange));
            var setting2 = deviceSetting.DeviceSettingEnumaration.AllowedValues.FirstOrDefault(x => x.ID == nameof(VoltageRangeMode.HighVoltageRange));

            var range1 = controller.SteadyStateViewModel.VoltageRanges.FirstOrDefault(x => x.Value == VoltageRangeMode.LowVoltageRange);
            var range2 = controller.SteadyStateViewModel.VoltageRanges.FirstOrDefault(x => x.Value == VoltageRangeMode.HighVoltageRange);

            // The check uses &&, so it only falls through when neither the low nor the high value
            // matches the standard setting; a single match keeps the standard limit.
            if (setting1.DeviceValue != range1.Text && setting2.DeviceValue != range2.Text && DeviceSettingProvider.Instance.HvVoltageRange != null)
            {
                var xSetting1 = DeviceSettingProvider.Instance.HvVoltageRange.DeviceSettingEnumaration.AllowedValues.FirstOrDefault(x => x.ID == nameof(VoltageRangeMode.LowVoltageRange));
                var xSetting2 = DeviceSettingProvider.Instance.HvVoltageRange.DeviceSettingEnumaration.AllowedValues.FirstOrDefault(x => x.ID == nameof(VoltageRangeMode.HighVoltageRange));
                
                // HV wins over EHV: EHV is checked only when HV exists but its two values do not
                // both match the displayed range texts.
                if (xSetting1.DeviceValue == range1.Text && xSetting2.DeviceValue == range2.Text)
                    deviceSetting = DeviceSettingProvider.Instance.GetUserLimitStateSetting(DeviceSettingIDInConfigFile.HvAcVoltageUserLimitState);
                else if (DeviceSettingProvider.Instance.EHvVoltageRange != null)
                {
                    var xxSetting1 = DeviceSettingProvider.Instance.EHvVoltageRange.DeviceSettingEnumaration.AllowedValues.FirstOrDefault(x => x.ID == nameof(VoltageRangeMode.LowVoltageRange));
                    var xxSetting2 = DeviceSettingProvider.Instance.EHvVoltageRange.DeviceSettingEnumaration.AllowedValues.FirstOrDefault(x => x.ID == nameof(VoltageRangeMode.HighVoltageRange));
                
                    if (xxSetting1.DeviceValue == range1.Text && xxSetting2.DeviceValue == range2.Text)
                        deviceSetting = DeviceSettingProvider.Instance.GetUserLimitStateSetting(DeviceSettingIDInConfigFile.EHvAcVoltageUserLimitState);
                }
            }
            return deviceSetting;
        }
        private DeviceSetting GetDcVoltageUserLimit()
        {
            // Follows the same decision path as GetAcVoltageUserLimit, starting from the DC limit
            // state, and on a match it falls back to the same HV and EHV user-limit states that
            // the AC lookup returns.
            DeviceSetting deviceSetting = DeviceSettingProvider.Instance.GetUserLimitStateSetting(DeviceSettingIDInConfigFile.DcVoltageUserLimitState);

            var setting1 = deviceSetting.DeviceSettingEnumaration.AllowedValues.FirstOrDefault(x => x.ID == nameof(VoltageRangeMode.LowVoltageRange));
            var setting2 = deviceSetting.DeviceSettingEnumaration.AllowedValues.FirstOrDefault(x => x.ID == nameof(VoltageRangeMode.HighVoltageRange));

            var range1 = controller.SteadyStateViewModel.VoltageRanges.FirstOrDefault(x => x.Value == VoltageRangeMode.LowVoltageRange);
            var range2 = controller.SteadyStateViewModel.VoltageRanges.FirstOrDefault(x => x.Value == VoltageRangeMode.HighVoltageRange);

            // If both values differ from the standard DC setting but no HV or EHV setting matches,
            // the DC default is returned unchanged.
            if (setting1.DeviceValue != range1.Text && setting2.DeviceValue != range2.Text && DeviceSettingProvider.Instance.HvVoltageRange != null)
            {
                var xSetting1 = DeviceSettingProvider.Instance.HvVoltageRange.DeviceSettingEnumaration.AllowedValues.FirstOrDefault(x => x.ID == nameof(VoltageRangeMode.LowVoltageRange));
                var xSetting2 = DeviceSettingProvider.Instance.HvVoltageRange.DeviceSettingEnumaration.AllowedValues.FirstOrDefault(x => x.ID == nameof(VoltageRangeMode.HighVoltageRange));
                
                if (xSetting1.DeviceValue == range1.Text && xSetting2.DeviceValue == range2.Text)
                    deviceSetting = DeviceSettingProvider.Instance.GetUserLimitStateSetting(DeviceSettingIDInConfigFile.HvAcVoltageUserLimitState);
                else if (DeviceSettingProvider.Instance.EHvVoltageRange != null)
                {
                    var xxSetting1 = DeviceSettingProvider.Instance.EHvVoltageRange.DeviceSettingEnumaration.AllowedValues.FirstOrDefault(x => x.ID == nameof(VoltageRangeMode.LowVoltageRange));
                    var xxSetting2 = DeviceSettingProvider.Instance.EHvVoltageRange.DeviceSettingEnumaration.AllowedValues.FirstOrDefault(x => x.ID == nameof(VoltageRangeMode.HighVoltageRange));
                
                    if (xxSetting1.DeviceValue == range1.Text && xxSetting2.DeviceValue == range2.Text)
                        deviceSetting = DeviceSettingProvider.Instance.GetUserLimitStateSetting(DeviceSettingIDInConfigFile.EHvAcVoltageUserLimitState);
                }
            }
            return deviceSetting;
        }
        /// <summary>
        /// Public wrapper so code outside the view model can raise PropertyChanged for a property
        /// it names.
        /// </summary>
        public void NotifyProperty(string propertyName)
        {
            RaisePropertyChanged(propertyName);
        }


        private void GetNUpdateVoltageHardwareLimits()
        {
             // Invoke blocks the caller until the UI thread has rebuilt the list, so the shared
             // hardware limits are set when this method returns.
             System.Windows.Application.Current.Dispatcher.Invoke((System.Action)(() =>
            {
                VoltageHardwareLimits.Clear();
                // Only the first voltage range supplies the limits; an empty VoltageRanges throws
                // here.
                var dev = controller.SteadyStateViewModel.VoltageRanges[0];
                var voltage = new DeviceSettingRange();
                voltage.Setting = dev.Setting;
                // Each ID is handled by its own branch. For example, LOW "0", HIGH "300", OPT
                // "600" yields three list entries (0, 300, 600) with the shared Min 0 and Max 300.
                foreach (var item in dev.Setting.DeviceSettingEnumaration.AllowedValues)
                {
                    if (item.ID == "HIGH")
                    {
                        voltage.ID = dev.ID;
                        // InvariantCulture makes "300.5" parse as 300.5 whatever the UI culture
                        // is; non-numeric text throws FormatException.
                        voltage.Max = double.Parse(item.DeviceValue, CultureInfo.InvariantCulture);
                        DeviceContext.Instance.HardwareLimit.Voltage.Max = double.Parse(item.DeviceValue, CultureInfo.InvariantCulture);
                        VoltageHardwareLimits.Add(new DeviceHardwareLimit
                        {
                            Category = HardwareLimitCateory.VOLTAGE,
                            Text = "High Range",
                            Type = HardwareLimitType.HIGH,
                            Value = voltage.Max
                        });
                    }
                    else if (item.ID == "LOW")
                    {
                        voltage.Min = double.Parse(item.DeviceValue, CultureInfo.InvariantCulture);
                        DeviceContext.Instance.HardwareLimit.Voltage.Min = double.Parse(item.DeviceValue, CultureInfo.InvariantCulture);
                        VoltageHardwareLimits.Add(new DeviceHardwareLimit
                        {
                            Category = HardwareLimitCateory.VOLTAGE,
                            Text = "Low Range",
                            Type = HardwareLimitType.LOW,
                            Value = voltage.Min
                        });
                    }
                    else if (item.ID == "OPT")
                        VoltageHardwareLimits.Add(new DeviceHardwareLimit
                        {
                            Category = HardwareLimitCateory.VOLTAGE,
                            Text = "-HV/-XV",
                            Type = HardwareLimitType.XTRAHIGH,
                            Value = double.Parse(item.DeviceValue, CultureInfo.InvariantCulture)
                        });
                    else
                        DeviceContext.Instance.HardwareLimit.Voltage.Max = double.Parse(item.DeviceValue, CultureInfo.InvariantCulture);

                    // These assignments sit inside the loop, so with no allowed values the shared
                    // ID and Setting stay as they were and the list stays empty.
                    DeviceContext.Instance.HardwareLimit.Voltage.ID = dev.ID;
                    DeviceContext.Instance.HardwareLimit.Voltage.Setting = dev.Setting;
                }
            }));
        }
  
    }
}
