/*
 * Holds one collection step's settings: a frequency and a step size kept as text, and a numeric
 * level. Each is bindable through a setter that stores the value and then calls
 * RaisePropertyChanged with the property name.
 */
using PowerSeries.Core.Mvvm;

namespace NorveRex.Views
{
    public class TestDataCollIEC413 : PropertyChangedBase
    {
        #region Declaration

        private string _frequency;
        private double _level;
        private string _stepsize;
        #endregion

        #region Properties
        /// <summary>
        /// Stored as a string rather than a double as in ResonanceDataIEC413, so no parsing or
        /// range check happens here.
        /// </summary>
        public string Frequency
        {
            get { return _frequency; }
            set
            {
                _frequency = value;
                RaisePropertyChanged("Frequency");
            }
        }
        public double Level
        {
            get { return _level; }
            set
            {
                _level = value;
                RaisePropertyChanged("Level");
            }
        }
        public string StepSize
        {
            get { return _stepsize; }
            set
            {
                _stepsize = value;
                RaisePropertyChanged("StepSize");
            }
        }
        #endregion
    }
}
