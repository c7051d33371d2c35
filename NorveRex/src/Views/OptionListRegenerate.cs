/*
 * Bindable entry for one numeric regenerate setting: a label, units, the value as text, bounds,
 * and check and enable flags. Every setter stores the value and raises a change notification, even
 * when the value is unchanged.
 */
using PowerSeries.Core.Mvvm;

namespace NorveRex.Views
{
    public class OptionListRegenerate : PropertyChangedBase
    {
        private string _text;
        private bool _ischecked;
        private string _value;
        private double _minvalue;
        private double _maxValue;
        private bool _isenabled;
        private string _units;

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

        /// <summary>
        /// Held as text, so device replies are stored verbatim and concatenated straight into write
        /// commands; nothing here parses or range-checks it.
        /// </summary>
        public string Value
        {
            get { return _value; }
            set
            {
                _value = value;
                RaisePropertyChanged("Value");
            }
        }

        /// <summary>
        /// The bounds are only stored; nothing in this class enforces them against Value.
        /// </summary>
        public double MinValue
        {
            get { return _minvalue; }
            set
            {
                _minvalue = value;
                RaisePropertyChanged("MinValue");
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
    }
}
