/*
 * A bindable set of three doubles: phase, voltage and current. Each setter stores the value and
 * raises a notification under the property name without comparing it to the old value. Instances
 * fill the graph-parameter collections of ArbitraryViewModel and ArbitraryWaveformSimulationData.
 */
using PowerSeries.Core.Mvvm;

namespace NorveRex.Views.Arbitrary
{
    public class ArbitraryGraphParams : PropertyChangedBase
    {
        private double phase;
        public double Phase
        {
            get { return phase; }
            set
            {
                phase = value;
                RaisePropertyChanged("Phase");
            }
        }

        private double voltage;
        public double Voltage
        {
            get { return voltage; }
            set
            {
                voltage = value;
                RaisePropertyChanged("Voltage");
            }
        }


        private double current;

        public double Current
        {
            get { return current; }
            set
            {
                current = value;
                RaisePropertyChanged("Current");
            }
        }
    }
}
