/*
 * Models one device setting: its name, description, current, device and default values, and either
 * a numeric range or a list of allowed values that constrains input. Assigning SettingValue takes
 * one of three paths, checked in order: IsRangeApplicable, then IsAllowedValuesApplicable, then
 * plain storage. A raised SettingValue notification marks the setting modified through the
 * RaisePropertyChanged override. The range path clamps against MinValue and MaxValue, so both
 * should be set before values are assigned. Changing IsAvailable clears IsModified.
 */
using PowerSeries.Core.Mvvm;
using PowerSeries.DeviceDescription.Entities;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;

namespace NorveRex.PresentationEntities
{
    public class DeviceSettingModel : PropertyChangedBase
    {
        string name;
        string description;
        object settingValue;
        object deviceValue;
        object defaultValue;
        bool isEditable;
        bool isRequired;
        bool isNumeric;
        double stepValue;
        double minValue;
        double maxValue;
        bool isModified;
        Guid settingId;
        bool isAvailable;
        bool isReadOnly;
        string unitSymbol;

        public Guid EntityId
        {
            get { return settingId; }
            set { settingId = value; RaisePropertyChanged("EntityId"); }
        }

        public string Name
        {
            get { return name; }
            set { name = value; RaisePropertyChanged("Name"); }
        }

        /// <summary>
        /// Appends an asterisk when IsRequired is true, so "Voltage" becomes "Voltage*". The text
        /// is computed on each read and has no notification of its own.
        /// </summary>
        public string UiName
        {
            get
            {
                if (IsRequired)
                {
                    return name + "*";
                }
                else
                {
                    return name;
                }
            }
        }

        /// <summary>
        /// Adds the unit in parentheses with no space: name "Voltage" and unit "V" give
        /// "Voltage(V)". A null or empty unit leaves the bare name.
        /// </summary>
        public string SettingDisplayName
        {
            get
            {
                if (!string.IsNullOrEmpty(UnitSymbol))
                {
                    return name + "(" + UnitSymbol + ")";
                }
                else
                {
                    return name;
                }
            }
        }

        public string Description
        {
            get { return description; }
            set { description = value; RaisePropertyChanged("Description"); }
        }
        public object SettingValue
        {
            get { return settingValue; }
            set
            {
                // Range mode wins when both flags are set. Only the range helper can skip the
                // notification below, by returning true.
                if (IsRangeApplicable)
                {
                    if (SetValuesOnRangeApplicable(value)) return;
                }
                else if (IsAllowedValuesApplicable)
                {
                    SetValuesOnAllowedValueapplicable(value);
                }
                else
                {
                    settingValue = value;
                }
                RaisePropertyChanged("SettingValue");
            }
        }

        /// <summary>
        /// If the first allowed value parses as a number, the input is compared numerically with
        /// every entry and the matching list entry itself is stored, so 60.0 against {"50", "60"}
        /// stores "60". The loop never stops early, so the last match wins. No match, or an input
        /// that is null or unparsable, leaves the old value. Otherwise, including an empty list,
        /// the first entry whose text equals the input's text is stored, or null if none does.
        /// </summary>
        private void SetValuesOnAllowedValueapplicable(object value)
        {
            double doubleResult;
            if (AllowedValues.Count > 0 && double.TryParse(AllowedValues[0].ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out doubleResult))
            {
                if (value != null && double.TryParse(value.ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out double val))
                {
                    foreach (var allowedValue in AllowedValues)
                    {
                        double.TryParse(allowedValue.ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out doubleResult);
                        if (val.CompareTo(doubleResult) == 0)
                        {
                            settingValue = allowedValue;
                        }

                    }
                }
            }
            else
            {
                settingValue = AllowedValues.FirstOrDefault(p => value != null && p.ToString() == value.ToString());
            }
        }

        /// <summary>
        /// Returns true only when the setter must skip its notification. Null or unparsable input,
        /// such as "1,5" (the Float style allows no thousands separator), stores MinValue and
        /// returns true. With Min 0 and Max 10, "-3" stores 0.0 and "12" stores 10.0, both as
        /// doubles. "5" stores the original object.
        /// </summary>
        private bool SetValuesOnRangeApplicable(object value)
        {
            double result = MinValue;
            if (value == null || !double.TryParse(value.ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out result))
            {
                settingValue = MinValue; return true;
            }

            else if (value.ToString().Trim() == string.Empty || result < MinValue)
            {
                settingValue = MinValue;
            }

            else if (double.Parse(value.ToString(), CultureInfo.InvariantCulture) > MaxValue)
            {
                settingValue = maxValue;
            }
            else
            {

                // Compares numerically, so assigning "5" when 5.0 is stored counts as no change
                // and returns true without storing or notifying.
                if (settingValue != null)
                {
                    double prevValue = double.Parse(settingValue.ToString(), CultureInfo.InvariantCulture);

                    if (double.Parse(value.ToString(), CultureInfo.InvariantCulture).CompareTo(prevValue) == 0)
                    {
                        return true;
                    }
                }
                settingValue = value;
            }
            return false;
        }
        public object DeviceValue
        {
            get { return deviceValue; }
            set { deviceValue = value; RaisePropertyChanged("DeviceValue"); }
        }
        public object DefaultValue
        {
            get { return defaultValue; }
            set { defaultValue = value; RaisePropertyChanged("DefaultValue"); }
        }

        public bool IsModified
        {
            get { return isModified; }
            set { isModified = value; RaisePropertyChanged("IsModified"); }
        }

        public bool IsEditable
        {
            get { return isEditable; }
            set { isEditable = value; RaisePropertyChanged("IsEditable"); }
        }

        public bool IsReadOnly
        {
            get { return isReadOnly; }
            set
            {
                isReadOnly = value; RaisePropertyChanged("IsReadOnly");
            }
        }
        public bool IsRequired
        {
            get { return isRequired; }
            set { isRequired = value; RaisePropertyChanged("IsRequired"); }
        }

        public bool IsNumeric
        {
            get { return isNumeric; }
            set { isNumeric = value; RaisePropertyChanged("IsNumeric"); }
        }
        public string RequiredFieldInformation { get; set; }

        /// <summary>
        /// Null unless range mode is on; otherwise text such as "0 - 10", built with
        /// InvariantCulture so the decimal separator is always a dot.
        /// </summary>
        public string Range
        {
            get
            {
                if (!IsRangeApplicable) return null;

                return MinValue.ToString(CultureInfo.InvariantCulture) + " - " + MaxValue.ToString(CultureInfo.InvariantCulture);   
            }
        }

        public ObservableCollection<object> AllowedValues { get; private set; }

        public bool IsAllowedValuesApplicable { get; set; }

        public bool IsRangeApplicable { get; set; }

        public double StepValue
        {
            get { return stepValue; }
            set { stepValue = value; RaisePropertyChanged("StepValue"); }
        }

        public double MinValue
        {
            get { return minValue; }
            // Also raises Range, because that text is built from both bounds.
            set { minValue = value; RaisePropertyChanged("MinValue"); RaisePropertyChanged("Range"); }
        }

        public double MaxValue
        {
            get { return maxValue; }
            set { maxValue = value; RaisePropertyChanged("MaxValue"); RaisePropertyChanged("Range"); }
        }

        public string UnitSymbol
        {
            get
            {
                return unitSymbol;
            }
        }

        public bool IsAvailable
        {
            get { return isAvailable; }
            set
            {
                // A real change of availability resets IsModified to false before the new value is
                // stored.
                if (isAvailable != value) { IsModified = false; }
                isAvailable = value;
                RaisePropertyChanged("IsAvailable");
            }
        }

        public int Rank { get; set; }

        public string ConfigurationNameID { get; set; }


        /// <summary>
        /// Settings start read-only. AllowedValues is created empty with a private setter, so
        /// callers fill it in place.
        /// </summary>
        public DeviceSettingModel()
        {
            AllowedValues = new ObservableCollection<object>();
            IsReadOnly = true;
        }

        /// <summary>
        /// Every SettingValue notification, even one where the value did not change, sets
        /// IsModified before subscribers are told.
        /// </summary>
        protected override void RaisePropertyChanged(PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SettingValue")
            {
                IsModified = true;
            }
            base.RaisePropertyChanged(e);
        }


    }
}
