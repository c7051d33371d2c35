/*
 * Represents one row of a harmonics table, holding a numeric Frequency and Actual value along with
 * Limit, PerLimit and Compare as text. Each setter stores the value and raises a change under the
 * property's name, so a bound grid cell updates when it is assigned.
 */
using PowerSeries.Core.Mvvm;

namespace NorveRex.Views
{
    public class HarmonicsData : PropertyChangedBase
    {

        private double _frequency;
        public double Frequency
        {
            get { return _frequency; }
            set
            {
                _frequency = value;
                RaisePropertyChanged("Frequency");
            }
        }

        private double _actual;
        public double Actual
        {
            get { return _actual; }
            set
            {
                _actual = value;
                RaisePropertyChanged("Actual");
            }
        }

        /// <summary>
        /// Limit, PerLimit and Compare are strings, so they are shown exactly as assigned. Any
        /// number formatting or comparison wording is decided by the code that fills them.
        /// </summary>
        private string _limit;
        public string Limit
        {
            get { return _limit; }
            set
            {
                _limit = value;
                RaisePropertyChanged("Limit");
            }
        }

        private string _perlimit;
        public string PerLimit
        {
            get { return _perlimit; }
            set
            {
                _perlimit = value;
                RaisePropertyChanged("PerLimit");
            }
        }

        private string _compare;
        public string Compare
        {
            get { return _compare; }
            set
            {
                _compare = value;
                RaisePropertyChanged("Compare");
            }
        }
    }
}
