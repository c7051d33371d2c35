/*
 * Holds one frequency and current pair as bindable doubles. Each setter stores the value and then
 * calls RaisePropertyChanged with the property's name, even when the value is unchanged.
 */
using PowerSeries.Core.Mvvm;

namespace NorveRex.Views
{
    public class ResonanceDataIEC413 : PropertyChangedBase
    {
        #region Declaration

        private double _frequency;
        private double _current;
        #endregion 

        #region Properties
        public double Frequency
        {
            get { return _frequency; }
            set
            {
                _frequency = value;
                RaisePropertyChanged("Frequency");
            }
        }
        public double Current
        {
            get { return _current; }
            set
            {
                _current = value;
                RaisePropertyChanged("Current");
            }
        }
        #endregion
    }
}
