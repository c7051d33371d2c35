using NorveRex.PresentationEntities;
using PowerSeries.Core.Mvvm;
using PowerSeries.Core.Mvvm.Extensions;

namespace NorveRex.Views
{
    /// <summary>
    /// State of the Modulation screen: whether the output voltage or frequency is modulated, how
    /// deep and how fast, and whether the modulation is on.
    /// </summary>
    public class ModulationViewModel : BaseViewModel
    {
        private double depth;
        private double rate;
        private bool isModulationOn;
        private string statusMessage;

        /// <summary>
        /// Voltage modulation starts checked.
        /// </summary>
        public ModulationViewModel()
        {
            Modulations = new ObservableCollectionEx<OptionItem<ModulationType>>();
            Modulations.Add(new OptionItem<ModulationType> { Text = "Voltage", Value = ModulationType.Voltage, IsEnabled = true, IsChecked = true });
            Modulations.Add(new OptionItem<ModulationType> { Text = "Frequency", Value = ModulationType.Frequency, IsEnabled = true });
        }

        /// <summary>
        /// The quantity modulated; exactly one is checked.
        /// </summary>
        public ObservableCollectionEx<OptionItem<ModulationType>> Modulations { get; set; }

        /// <summary>
        /// Depth: percent of the voltage for voltage modulation, hertz for frequency modulation.
        /// </summary>
        public double Depth
        {
            get { return depth; }
            set { depth = value; RaisePropertyChanged("Depth"); }
        }

        /// <summary>
        /// Modulation rate in hertz.
        /// </summary>
        public double Rate
        {
            get { return rate; }
            set { rate = value; RaisePropertyChanged("Rate"); }
        }

        /// <summary>
        /// True while the modulation is applied.
        /// </summary>
        public bool IsModulationOn
        {
            get { return isModulationOn; }
            set { isModulationOn = value; RaisePropertyChanged("IsModulationOn"); }
        }

        /// <summary>
        /// Tells whether the modulation is on.
        /// </summary>
        public string StatusMessage
        {
            get { return statusMessage; }
            set { statusMessage = value; RaisePropertyChanged("StatusMessage"); }
        }

        /// <summary>
        /// Sends the modulation settings to the source.
        /// </summary>
        public RelayCommand<string> ApplyCommand { get; set; }

        /// <summary>
        /// Turns the modulation off.
        /// </summary>
        public RelayCommand<string> StopCommand { get; set; }
    }
}
