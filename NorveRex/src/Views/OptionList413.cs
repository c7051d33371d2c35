/*
 * Holds the bindable state of one selectable option: its label, checked and enabled flags, a text
 * value with numeric limits and units, plus the test type, parameter and setup tags it belongs to.
 * Each notifying setter stores the new value and then calls RaisePropertyChanged with the
 * property's own name. There is no equality check, so assigning the same value again still
 * notifies. The three tag properties at the end are plain auto-properties and send no
 * notification.
 */
using PowerSeries.Core.Mvvm;

namespace NorveRex.Views
{
    public class OptionList413 : PropertyChangedBase
    {
        #region Declaration

        private string _text;
        private bool _ischecked;
        private string _value;
        private double _minvalue;
        private double _minvalue_1;
        private double _maxValue;
        private bool _isenabled;
        private string _units;                
        #endregion

        public OptionList413()
        {
            // Every other field keeps its default (null text, zero limits, unchecked), so a new
            // option starts enabled but otherwise empty.
            IsEnabled = true;
        }
        #region Properties
        public string Text
        {
            get { return _text; }
            set
            {
                _text = value;
                RaisePropertyChanged("Text");
            }
        }
        public bool IsChecked
        {
            get { return _ischecked; }
            set
            {
                _ischecked = value;
                RaisePropertyChanged("IsChecked");
            }
        }
        public string Value
        {
            get { return _value; }
            set
            {
                _value = value;
                RaisePropertyChanged("Value");
            }
        }
        public double MinValue
        {
            get { return _minvalue; }
            set
            {
                _minvalue = value;
                RaisePropertyChanged("MinValue");
            }
        }
        public double MinValue_1
        {
            get { return _minvalue_1; }
            set
            {
                _minvalue_1 = value;
                RaisePropertyChanged("MinValue_1");
            }
        }
        public double MaxValue
        {
            get { return _maxValue; }
            set
            {
                _maxValue = value;
                RaisePropertyChanged("MaxValue");
            }
        }
        public bool IsEnabled
        {
            get { return _isenabled; }
            set
            {
                _isenabled = value;
                RaisePropertyChanged("IsEnabled");
            }
        }
        public string Units
        {
            get { return _units; }
            set
            {
                _units = value;
                RaisePropertyChanged("Units");
            }
        }
        /// <summary>
        /// Unlike the properties above, these three raise no change notification, so a view that
        /// has already read them is not told when they change.
        /// </summary>
        public IEC413TestType TestType { get; set; }
        public IEC413TestParameters TestParameterType { get; set; }
        public TestSetupOption TestSetupOption { get; set; }
        #endregion
    }
}
