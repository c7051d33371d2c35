/*
 * A bindable entry with two integers, Sno and Type, and a double Value. Each setter stores the
 * value and raises a change under its property name.
 */
using PowerSeries.Core.Mvvm;

namespace NorveRex.Views
{
    public class HlmDataoptions : PropertyChangedBase
    {
        private int _sno;
        public int Sno
        {
            get { return _sno; }
            set
            {
                _sno = value;
                RaisePropertyChanged("Sno");
            }
        }

        /// <summary>
        /// Type is a bare int with no range check, so any integer is accepted.
        /// </summary>
        private int _type;
        public int Type
        {
            get { return _type; }
            set
            {
                _type = value;
                RaisePropertyChanged("Type");
            }
        }

        private double _value;
        public double Value
        {
            get { return _value; }
            set
            {
                _value = value;
                RaisePropertyChanged("Value");
            }
        }
    }
}
