using PowerSeries.Core.Mvvm;

namespace NorveRex.Views.TestStandards.Entities
{
    /// <summary>
    /// Harmonic graph value
    /// </summary>
    public class HarmonicGraph : PropertyChangedBase
    {
        /// <summary>
        /// One bar of the harmonics chart. Both setters notify so that the chart redraws when a
        /// value is edited in place.
        /// </summary>
        private string harmonic;

        /// <summary>
        /// get or set Harmonic
        /// </summary>
        public string Harmonic
        {
            get { return harmonic; }
            set
            {
                harmonic = value;
                RaisePropertyChanged("Harmonic");
            }
        }

        private double amplitude;

        /// <summary>
        /// get or set amplitude value
        /// </summary>
        public double Amplitude
        {
            get
            {
                return amplitude;
            }
            set
            {
                amplitude = value;
                RaisePropertyChanged("Amplitude");
            }
        }
    }
}
