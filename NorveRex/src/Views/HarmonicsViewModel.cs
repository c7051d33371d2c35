/*
 * Holds the bindable state of a harmonics editing screen: a grid of HarmonicType rows, a
 * graph-mode choice, graph point lists, voltage and scaling values, and the waveform file dialog
 * flags. Each property setter with a backing field raises PropertyChanged so bindings refresh. WPF
 * validation goes through IDataErrorInfo, where only FileName can fail. HarmonicGraphParams and
 * HarmonicType are the item types held in the collections, and each notifies per property. The
 * class only stores these values and signals changes; it computes nothing from them.
 */
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Windows;
using System.Collections.Generic;
using PowerSeries.Core.Mvvm.Extensions;
using PowerSeries.Core.Mvvm;
using NorveRex.PresentationEntities;
using NorveRex.Views.TestStandards.Entities;

namespace NorveRex.Views
{
    /// <summary>
    /// Represents the view model class
    /// </summary>
    public class HarmonicsViewModel : BaseViewModel, IDataErrorInfo
    {
        /// <summary>
        /// Backing fields for the notifying properties below; every write in this class goes
        /// through a property setter, so a change notification always follows.
        /// </summary>
        private ObservableCollectionEx<HarmonicType> harmonicsDataCollection;
        private bool isGridLinesVisible;
        private ObservableCollectionEx<OptionItem> graphView;
        private ObservableCollectionEx<HarmonicGraphParams> graphParamsCollection;
        private double stepFactor;
        private double maxAmplitude;
        private double voltageAnnotations;
        /// <summary>
        /// A plain List, so adding or removing points raises no collection notification; only
        /// assigning a different list through GraphParamList notifies.
        /// </summary>
        private List<HarmonicGraphParams> graphParamList;
        private int stepVoltage;
        private int maxVoltage;
        private int minVoltage;
        private string selectedWaveform;
        private string filename;
        private bool isDialogShown;
        private bool isExistingWaveform;
        private bool isNewWaveform;

        /// <summary>
        /// Initializes a new instance of the <see cref="HarmonicsViewModel"/> class
        /// </summary>
        public HarmonicsViewModel()
        {
            // Every collection is created here so bound lists start empty rather than null;
            // assigning through the properties raises PropertyChanged, though no handler can be
            // attached yet.
            this.HarmonicsDataCollection = new ObservableCollectionEx<HarmonicType>();
            this.GraphView = new ObservableCollectionEx<OptionItem>();
            // Two graph modes are offered, with V-T checked at start and Harmonic unchecked.
            this.GraphView.Add(new OptionItem() { Text = "V-T", IsChecked = true });
            this.GraphView.Add(new OptionItem() { Text = "Harmonic" });
            this.GraphParamList = new List<HarmonicGraphParams>();
            this.GraphParamsCollection = new ObservableCollectionEx<HarmonicGraphParams>();
            this.OddHarmonicData = new ObservableCollectionEx<HarmonicGraph>();
            this.EvenHarmonicData = new ObservableCollectionEx<HarmonicGraph>();
            this.WaveformList = new ObservableCollection<string>();

            // The dialog starts hidden and the existing-waveform choice is selected; IsNewWaveform
            // keeps its default false, so the two flags begin opposite.
            this.IsDialogShown = false;
            this.IsExistingWaveform = true;
        }

        /// <summary>
        /// Gets or sets the collection of Harmonics Data
        /// </summary>
        public ObservableCollectionEx<HarmonicType> HarmonicsDataCollection
        {
            get
            {
                return this.harmonicsDataCollection;
            }

            set
            {
                this.harmonicsDataCollection = value;
                this.RaisePropertyChanged(() => this.HarmonicsDataCollection);
            }
        }

        /// <summary>
        /// Gets or sets the gridlines
        /// </summary>
        public bool IsGridLinesVisible
        {
            get
            {
                return this.isGridLinesVisible;
            }

            set
            {
                // Raised even when the value is unchanged, as with every setter here except
                // GraphParamList.
                this.isGridLinesVisible = value;
                this.RaisePropertyChanged(() => IsGridLinesVisible);
            }
        }

        /// <summary>
        /// Gets or sets the Graph View Mode
        /// </summary>
        public ObservableCollectionEx<OptionItem> GraphView
        {
            get
            {
                return this.graphView;
            }

            set
            {
                this.graphView = value;
                this.RaisePropertyChanged(() => this.GraphView);
            }
        }

        /// <summary>
        /// Gets or sets a command to open a file
        /// </summary>
        public RelayCommand<object> FileOpenCommand { get; set; }

        /// <summary>
        /// Gets or sets a command to save a file
        /// </summary>
        public RelayCommand<object> FileSaveCommand { get; set; }

        /// <summary>
        /// Gets or sets a command to Waveform Transfer
        /// </summary>
        public RelayCommand<object> WaveformTransferCommand { get; set; }

        /// <summary>
        /// Gets or sets a command to clear a file
        /// </summary>
        public RelayCommand<object> ClearCommand { get; set; }

        /// <summary>
        /// Gets or sets a command to delete a file
        /// </summary>
        public RelayCommand<object> DeleteCommand { get; set; }

        /// <summary>
        /// Gets or sets a command to submit the input data
        /// </summary>
        public RelayCommand<object> SubmitCommand { get; set; }

        /// <summary>
        /// Gets or sets a command to cancel the submit command
        /// </summary>
        public RelayCommand<object> CancelCommand { get; set; }

        /// <summary>
        /// Observable counterpart of GraphParamList; replacing the whole collection raises
        /// PropertyChanged for this property.
        /// </summary>
        public ObservableCollectionEx<HarmonicGraphParams> GraphParamsCollection
        {
            get
            {
                return this.graphParamsCollection;
            }
            set
            {
                this.graphParamsCollection = value;
                this.RaisePropertyChanged(() => this.GraphParamsCollection);
            }
        }

        /// <summary>
        /// OddHarmonicData, EvenHarmonicData and WaveformList are auto-properties: assigning a new
        /// collection raises no PropertyChanged, so bindings keep the old instance. Fill the
        /// existing collections instead of replacing them.
        /// </summary>
        public ObservableCollectionEx<HarmonicGraph> OddHarmonicData { get; set; }

        public ObservableCollectionEx<HarmonicGraph> EvenHarmonicData { get; set; }

        public ObservableCollection<string> WaveformList { get; set; }

        /// <summary>
        /// StepFactor and MaxAmplitude accept any double, including zero or negative; no range
        /// check happens here.
        /// </summary>
        public double StepFactor
        {
            get
            {
                return this.stepFactor;
            }

            set
            {
                this.stepFactor = value;
                this.RaisePropertyChanged(() => this.StepFactor);
            }
        }

        public double MaxAmplitude
        {
            get
            {
                return this.maxAmplitude;
            }

            set
            {
                this.maxAmplitude = value;
                this.RaisePropertyChanged(() => this.MaxAmplitude);
            }
        }

        /// <summary>
        /// Gets or sets the selected Voltage Mode - Voltage Annotation
        /// </summary>
        public double VoltageAnnotationValue
        {
            get
            {
                return this.voltageAnnotations;
            }

            set
            {
                // The field is named voltageAnnotations while the property is
                // VoltageAnnotationValue; the lambda form ties the raised name to the property.
                this.voltageAnnotations = value;
                this.RaisePropertyChanged(() => this.VoltageAnnotationValue);
            }
        }

        public List<HarmonicGraphParams> GraphParamList
        {
            get
            {
                return this.graphParamList;
            }

            set
            {
                // Compares references only. A different list instance notifies, but assigning the
                // same instance raises nothing, even after its items changed. Example: adding a
                // point to GraphParamList and assigning it back leaves bindings unaware.
                if (this.graphParamList != value)
                {
                    this.graphParamList = value;
                    this.RaisePropertyChanged(() => this.GraphParamList);
                }
            }
        }

        /// <summary>
        /// StepVoltage, MaxVoltage and MinVoltage are whole numbers, and nothing here enforces
        /// MinVoltage &lt;= MaxVoltage or a positive step.
        /// </summary>
        public int StepVoltage
        {
            get 
            {
                return this.stepVoltage;
            }
            set
            {
                this.stepVoltage = value;
                this.RaisePropertyChanged(() => this.StepVoltage);
            }
        }

        public int MaxVoltage
        {
            get
            {
                return this.maxVoltage;
            }
            set
            {
                this.maxVoltage = value;
                this.RaisePropertyChanged(() => this.MaxVoltage);
            }
        }

        public int MinVoltage
        {
            get
            {
                return this.minVoltage;
            }
            set
            {
                this.minVoltage = value;
                this.RaisePropertyChanged(() => this.MinVoltage);
            }
        }

        /// <summary>
        /// Holds the chosen waveform name as text; it is not checked against WaveformList here.
        /// </summary>
        public string SelectedWaveform
        {
            get 
            {
                return this.selectedWaveform;
            }

            set
            {
                this.selectedWaveform = value;
                this.RaisePropertyChanged(() => this.SelectedWaveform);
            }
        }

        /// <summary>
        /// FileName is the only property the validation indexer checks, and each change raises
        /// PropertyChanged so a binding using data-error validation can re-check it.
        /// </summary>
        public string FileName
        {
            get
            {
                return this.filename;
            }

            set
            {
                this.filename = value;
                this.RaisePropertyChanged(() => this.FileName);
            }
        }

        /// <summary>
        /// Gets the error
        /// </summary>
        public string Error
        {
            // Null means no object-level error; per-property messages come only from the indexer.
            get { return null; }
        }

        /// <summary>
        /// Gets the error message for the menu item Name
        /// </summary>
        /// <param name="propName">Property name</param>
        /// <returns>Validation error</returns>
        public string this[string propName]
        {
            get
            {
                // Only FileName is validated: null or empty fails with this message, while
                // whitespace such as " " passes. Every other name, and any non-empty FileName,
                // returns an empty string, which WPF reads as no error.
                if (propName == "FileName" && string.IsNullOrEmpty(this.FileName))
                {
                    return "Please enter valid Name";
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Gets or sets dialog active status
        /// </summary>
        public bool IsDialogShown
        {
            get
            {
                return this.isDialogShown;
            }

            set
            {
                // Set false at construction; this class only publishes the flag and opens or
                // closes nothing itself.
                this.isDialogShown = value;
                this.RaisePropertyChanged(() => IsDialogShown);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to create a new waveform or load the existing waveforms
        /// </summary>
        public bool IsExistingWaveform
        {
            get
            {
                return this.isExistingWaveform;
            }

            set
            {
                // This setter does not touch IsNewWaveform, so keeping the two choices opposite
                // rests with the caller or the bound controls.
                this.isExistingWaveform = value;
                this.RaisePropertyChanged(() => this.IsExistingWaveform);
            }
        }

        public bool IsNewWaveform
        {
            get
            {
                return this.isNewWaveform;
            }
            set
            {
                this.isNewWaveform = value;
                this.RaisePropertyChanged(() => this.IsNewWaveform);
            }
        }
    }

    /// <summary>
    /// One graph point pairing a phase with a voltage; each setter notifies, so bindings to the
    /// item refresh when either value changes.
    /// </summary>
    public class HarmonicGraphParams : PropertyChangedBase
    {
        private double phase;
        private double voltage;

        public double Phase
        {
            get { return this.phase; }
            set
            {
                this.phase = value;
                this.RaisePropertyChanged(() => Phase);
            }
        }

        public double Voltage
        {
            get { return this.voltage; }
            set
            {
                this.voltage = value;
                this.RaisePropertyChanged(() => Voltage);
            }
        }
    }

    /// <summary>
    /// One grid row holding an odd-harmonic entry and an even-harmonic entry side by side, as
    /// OddHSno, OddHAmpl, OddHPhase and EvenHSno, EvenHAmpl, EvenHPhase. All values are strings, so
    /// typed text is kept as is and nothing is parsed or checked here.
    /// </summary>
    public class HarmonicType : PropertyChangedBase
    {
        private string oddHSno;
        private string oddHAmpl;
        private string oddHPhase;
        private string evenHSno;
        private string evenHAmpl;
        private string evenHPhase;

        public string OddHSno
        {
            get { return this.oddHSno; }

            set
            {
                this.oddHSno = value;
                this.RaisePropertyChanged(() => this.OddHSno);
            }
 
        }

        public string OddHAmpl
        {
            get { return this.oddHAmpl; }

            set
            {
                this.oddHAmpl = value;
                this.RaisePropertyChanged(() => this.OddHAmpl);
            }
        }

        public string OddHPhase
        {
            get { return this.oddHPhase; }

            set
            {
                this.oddHPhase = value;
                this.RaisePropertyChanged(() => this.OddHPhase);
            }
        }

        public string EvenHSno
        {
            get { return this.evenHSno; }
            set
            {
                this.evenHSno = value;
                this.RaisePropertyChanged(() => this.EvenHSno);
            }
        }

        public string EvenHAmpl
        {
            get { return this.evenHAmpl; }

            set
            {
                this.evenHAmpl = value;
                this.RaisePropertyChanged(() => this.EvenHAmpl);
            }
        }

        public string EvenHPhase
        {
            get { return this.evenHPhase; }
            set
            {
                this.evenHPhase = value;
                this.RaisePropertyChanged(() => this.EvenHPhase);
            }
        }
    }
}
