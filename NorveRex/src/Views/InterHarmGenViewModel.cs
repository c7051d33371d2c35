/*
 * Holds the bindable state of the inter-harmonics generator screen: on/off and coupling option
 * lists, frequency, amplitude and reference voltage with their limits, a hint message and two
 * status flags. Every setter raises PropertyChanged even when the value is unchanged, which a
 * listening controller may turn into device commands. Limits are stored for readers to check; no
 * setter clamps or rejects a value.
 */
using NorveRex.PresentationEntities;
using PowerSeries.Core.Mvvm;
using PowerSeries.Core.Mvvm.Extensions;

namespace NorveRex.Views
{
    public class InterHarmGenViewModel : ViewModelBase
    {
        /// <summary>
        /// Starts false because the constructor never sets it.
        /// </summary>
        private bool isIHarmGenEnabled;
        private ObservableCollectionEx<OptionItem> states;
        private ObservableCollectionEx<OptionItem> percentageOfVoltage;
        private double frequency;
        private double frequencyMax;
        private double frequencyMin;
        private double amplitude;
        private double amplitudeMax;
        private double amplitudeMin;
        private double refVoltage;
        private double refVoltageMax;
        private double refVoltageMin;
        private string hintMsg;
        private bool showMsg;
        /// <summary>
        /// Marks that values are being written from the device rather than by the user; listeners
        /// read it to decide whether to react.
        /// </summary>
        private bool isUIUpdateInProgress;

        #region C'tor
        public InterHarmGenViewModel()
        {
            // Item order matters to readers: index 0 is On in States and the steady-state option
            // in PercentageOfVoltage. Off and reference-voltage coupling are checked at start.
            this.States = new ObservableCollectionEx<OptionItem>();
            this.States.Clear();
            this.States.Add(new OptionItem() { Text = "On" });
            this.States.Add(new OptionItem() { Text = "Off", IsChecked = true });

            this.PercentageOfVoltage = new ObservableCollectionEx<OptionItem>();
            this.PercentageOfVoltage.Add(new OptionItem() { Text = "% of SteadyState Voltage" });
            this.PercentageOfVoltage.Add(new OptionItem() { Text = "% of Reference Voltage", IsChecked = true });

            // Frequency defaults to 400 within 0..2400, Amplitude to 0 within 0..20, and
            // RefVoltage to 0 within 0..250. Because no setter clamps, setting Amplitude before
            // its limits does not change the result.
            this.FrequencyMin = 0;
            this.FrequencyMax = 2400;
            this.Frequency = 400;

            this.Amplitude = 0;
            this.AmplitudeMin = 0;
            this.AmplitudeMax = 20;

            this.RefVoltage = 0;
            this.RefVoltageMin = 0;
            this.RefVoltageMax = 250;
        }
        #endregion C'tor

        #region Properties
        public ObservableCollectionEx<OptionItem> States
        {
            get { return this.states; }
            set
            {
                this.states = value;
                this.RaisePropertyChanged(() => this.States);
            }
        }
        
        public ObservableCollectionEx<OptionItem> PercentageOfVoltage
        {
            get { return this.percentageOfVoltage; }
            set
            {
                this.percentageOfVoltage = value;
                this.RaisePropertyChanged(() => this.PercentageOfVoltage);
            }
        }

        public bool IsIHarmGenEnabled
        {
            get { return this.isIHarmGenEnabled; }
            set
            {
                this.isIHarmGenEnabled = value;
                this.RaisePropertyChanged(() => this.IsIHarmGenEnabled);
            }
        }

        /// <summary>
        /// Any assignment notifies, so writing 400 over 400 still raises PropertyChanged.
        /// </summary>
        public double Frequency
        {
            get { return this.frequency; }
            set
            {
                this.frequency = value;
                this.RaisePropertyChanged(() => this.Frequency);
            }
        }

        /// <summary>
        /// FrequencyMax and FrequencyMin only describe the accepted range; Frequency is not checked
        /// against them here, so 3000 can be stored.
        /// </summary>
        public double FrequencyMax
        {
            get { return this.frequencyMax; }
            set
            {
                this.frequencyMax = value;
                this.RaisePropertyChanged(() => this.FrequencyMax);
            }
        }

        public double FrequencyMin
        {
            get { return this.frequencyMin; }
            set
            {
                this.frequencyMin = value;
                this.RaisePropertyChanged(() => this.FrequencyMin);
            }
        }

        public double Amplitude
        {
            get { return this.amplitude; }
            set
            {
                this.amplitude = value;
                this.RaisePropertyChanged(() => this.Amplitude);
            }
        }

        public double AmplitudeMax
        {
            get { return this.amplitudeMax; }
            set
            {
                this.amplitudeMax = value;
                this.RaisePropertyChanged(() => this.AmplitudeMax);
            }
        }

        public double AmplitudeMin
        {
            get { return this.amplitudeMin; }
            set
            {
                this.amplitudeMin = value;
                this.RaisePropertyChanged(() => this.AmplitudeMin);
            }
        }

        public double RefVoltage
        {
            get { return this.refVoltage; }
            set
            {
                this.refVoltage = value;
                this.RaisePropertyChanged(() => this.RefVoltage);
            }
        }

        public double RefVoltageMax
        {
            get { return this.refVoltageMax; }
            set
            {
                this.refVoltageMax = value;
                this.RaisePropertyChanged(() => this.RefVoltageMax);
            }
        }

        public double RefVoltageMin
        {
            get { return this.refVoltageMin; }
            set
            {
                this.refVoltageMin = value;
                this.RaisePropertyChanged(() => this.RefVoltageMin);
            }
        }

        /// <summary>
        /// HintMsg holds the explanatory text, and ShowMsg is the flag that goes with it; both
        /// notify on every assignment.
        /// </summary>
        public string HintMsg
        {
            get { return this.hintMsg; }
            set
            {
                this.hintMsg = value;
                this.RaisePropertyChanged(() => this.HintMsg);
            }
        }

        public bool ShowMsg
        {
            get { return this.showMsg; }
            set
            {
                this.showMsg = value;
                this.RaisePropertyChanged(() => this.ShowMsg);
            }
        }

        /// <summary>
        /// Notifies like the other properties, so a binding can react to the start and end of a
        /// device read.
        /// </summary>
        public bool IsUIUpdateInProgress
        {
            get { return this.isUIUpdateInProgress; }
            set
            {
                this.isUIUpdateInProgress = value;
                this.RaisePropertyChanged(() => this.IsUIUpdateInProgress);
            }
        }
        #endregion Properties
    }
}
