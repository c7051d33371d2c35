/*
 * Backs a measurement screen. It holds option lists for phase, measurement mode, file-writing mode
 * and file format, the collection of Measurement rows, voltage and frequency strings, a clamped
 * time interval, and flags that enable or show parts of the UI. The constructor fills the option
 * lists and marks one default entry in each mode and format list. The Measure, Browse, Clear and
 * Stop commands are never assigned in this class. Every property with a backing field raises its
 * change on each set, with no check for an unchanged value.
 */
using PowerSeries.Common;
using PowerSeries.Common.Enums;
using NorveRex.PresentationEntities;
using PowerSeries.Core.Mvvm.Extensions;
using PowerSeries.Core.Mvvm;

namespace NorveRex.Views
{
    public class MeasurementsViewModel : BaseViewModel
    {
        /// <summary>
        /// Replacing one of these three lists raises no change, unlike Phases.
        /// </summary>
        public ObservableCollectionEx<OptionItem> MeasurementModes { get; set; }

        public ObservableCollectionEx<OptionItem> FileWritingModes { get; set; }

       public ObservableCollectionEx<OptionItem> FileFormats { get; set; }

        
       /// <summary>
       /// Backing field for Frequency, kept as text rather than as a number.
       /// </summary>
       private string strFreq;
       /// <summary>
       /// Initialised at declaration, so MeasurementsCollection is non-null from construction
       /// unless null is assigned.
       /// </summary>
       private ObservableCollectionEx<Measurement> measurementsCollection=new ObservableCollectionEx<Measurement>();

        public MeasurementsViewModel()
        {
            // Three phase options, A to C, none of them marked checked here.
            Phases = new ObservableCollectionEx<OptionItem<NorveRex.PresentationEntities.Phase>>();
            Phases.Clear();
            Phases.Add(new OptionItem<NorveRex.PresentationEntities.Phase>() { Text = "ØA", Value = PresentationEntities.Phase.A });
            Phases.Add(new OptionItem<NorveRex.PresentationEntities.Phase>() { Text = "ØB", Value = PresentationEntities.Phase.B });
            Phases.Add(new OptionItem<NorveRex.PresentationEntities.Phase>() { Text = "ØC", Value = PresentationEntities.Phase.C });
            
            MeasurementModes = new ObservableCollectionEx<OptionItem>();
            // Only "Once" is marked checked here; "Cycle" is added without a checked value.
            MeasurementModes.Add(new OptionItem() { Text = "Once", IsChecked = true });
            MeasurementModes.Add(new OptionItem() { Text = "Cycle" });

            FileWritingModes=new ObservableCollectionEx<OptionItem>();
            // Only "OverWrite" is marked checked here.
            FileWritingModes.Add(new OptionItem() { Text = "OverWrite", IsChecked = true });
            FileWritingModes.Add(new OptionItem() { Text = "AppendText" });

            // Goes through the clamping setter; 5 lies within 1..3600, so it is kept.
            this.TimeInterval = 5;

            FileFormats = new ObservableCollectionEx<OptionItem>();
            // Only "CSV File" is marked checked here.
            FileFormats.Add(new OptionItem() { Text = "CSV File", IsChecked = true });
            FileFormats.Add(new OptionItem() { Text = "Text File" });

            // The grid starts enabled and frequency checked. Stop, Measure, phase visibility and
            // the voltage flags keep bool's default of false.
            IsGridEnabled = true;
            IsFrequencyChecked = true;
        }
        public RelayCommand<object> MeasureCommand
        {
            get;
            set;
        }
        public RelayCommand<object> BrowseCommand
        {
            get;
            set;
        }
        public RelayCommand<object> ClearButtonCommand { get; set; }

        public ObservableCollectionEx<Measurement> MeasurementsCollection
        {
            get { return measurementsCollection; }
            set
            {
                measurementsCollection = value;
                RaisePropertyChanged("MeasurementsCollection");
            }
        }

        private ObservableCollectionEx<OptionItem<NorveRex.PresentationEntities.Phase>> phases;
        public ObservableCollectionEx<OptionItem<NorveRex.PresentationEntities.Phase>> Phases
        {
            get
            {
                return phases;
            }
            set
            {
                phases = value;
                RaisePropertyChanged("Phases");
            }
        }


        private bool isPhasesVisible;
        public bool IsPhasesVisible
        {
            get
            {
                return isPhasesVisible;
            }
            set
            {
                isPhasesVisible = value;
                RaisePropertyChanged("IsPhasesVisible");
            }
        }

        private string filepath;
        public string Filepath
        {
            get
            {
                return filepath;
            }
            set
            {
                filepath = value;
                RaisePropertyChanged("Filepath");
            }
        }

        public string Frequency
        {
            get { return strFreq; }
            set
            {
                strFreq = value;
                RaisePropertyChanged("Frequency");
            }

        }
        /// <summary>
        /// Takes a string parameter, unlike the object-typed Measure, Browse and Clear commands.
        /// </summary>
        public RelayCommand<string> StopCommand { get; set; }

       
        private bool isStopEnabled;
        public bool IsStopEnabled
        {
            get { return isStopEnabled; }
            set
            {
                isStopEnabled = value;
                RaisePropertyChanged("IsStopEnabled");
            }
        }

        private bool isMeasureEnabled;

        public bool IsMeasureEnabled
        {
            get { return isMeasureEnabled; }
            set
            {
                isMeasureEnabled = value;
                RaisePropertyChanged("IsMeasureEnabled");
            }
        }
        private string phaseACVoltage;

        /// <summary>
        /// The voltage strings are stored exactly as given, with no parsing or formatting.
        /// </summary>
        public string PhaseACVoltage
        {
            get { return phaseACVoltage; }
            set
            {
                phaseACVoltage = value;
                RaisePropertyChanged("PhaseACVoltage");
            }
        }
        private string phaseABVoltage;

        public string PhaseABVoltage
        {
            get { return phaseABVoltage; }
            set
            {
                phaseABVoltage = value;
                RaisePropertyChanged("PhaseABVoltage");
            }
        }
        private string phaseBCVoltage;

        public string PhaseBCVoltage
        {
            get { return phaseBCVoltage; }
            set
            {
                phaseBCVoltage = value;
                RaisePropertyChanged("PhaseBCVoltage");
            }
        }

        private bool isLToLVoltagesVisible;

        public bool IsLToLVoltagesVisible
        {
            get { return isLToLVoltagesVisible; }
            set
            {
                isLToLVoltagesVisible = value;
                RaisePropertyChanged("IsLToLVoltagesVisible");
            }
        }

        private bool isGridEnabled;

        public bool IsGridEnabled
        {
            get { return isGridEnabled; }
            set
            {
                isGridEnabled = value;
                RaisePropertyChanged("IsGridEnabled");
            }
        }

        private bool isMeasureStopped;

        public bool IsMeasureStopped
        {
            get { return isMeasureStopped; }
            set
            {
                isMeasureStopped = value;
                RaisePropertyChanged("IsMeasureStopped");
            }
        }

        private bool _isDataLogChecked;

        public bool IsDataLogChecked
        {
            get { return _isDataLogChecked; }
            set
            {
                _isDataLogChecked = value;
                RaisePropertyChanged("IsDataLogChecked");
            }
        }
        private int timeInterval;

        public int TimeInterval
        {
            get { return timeInterval; }
            set 
            {
                // Out-of-range input is clamped, not rejected: 0 or -10 becomes 1, 5000 becomes
                // 3600, and 60 stays 60. The change is raised even when clamped, so listeners read
                // back the clamped value.
                if (value < 1)
                {
                    timeInterval = 1;
                }
                else if (value > 3600)
                {
                    timeInterval = 3600;
                }
                else
                {
                    timeInterval = value;
                }
                

                RaisePropertyChanged("TimeInterval");
            }
        }

        private bool _isFrequencyChecked;

        public bool IsFrequencyChecked
        {
            get { return _isFrequencyChecked; }
            set { _isFrequencyChecked = value; 
                RaisePropertyChanged("IsFrequencyChecked");
            }
        }
        /// <summary>
        /// Separate enable flags for Vbc, Vab and Vac, each false until set.
        /// </summary>
        private bool isVbcEnabled;

        public bool IsVbcEnabled
        {
            get { return isVbcEnabled; }
            set { isVbcEnabled = value; 
            RaisePropertyChanged("IsVbcEnabled");
            }
        }
        private bool isVabEnabled;

        public bool IsVabEnabled
        {
            get { return isVabEnabled; }
            set { isVabEnabled = value; 
            RaisePropertyChanged("IsVabEnabled");
            }
        }
        private bool isVacEnabled;

        public bool IsVacEnabled
        {
            get { return isVacEnabled; }
            set { isVacEnabled = value;
            RaisePropertyChanged("IsVacEnabled");
            }
        }
    }
}
