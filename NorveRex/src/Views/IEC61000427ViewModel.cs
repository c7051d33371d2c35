/*
 * Backs the EN/IEC 61000-4-27 test screen with bindable setup values, run state and chart data.
 * The setup values are the delays, the number of unbalance sequences, frequency, EMC class,
 * performance criterion and test numbers. The run state is the running, busy and pause flags, the
 * status text, hints and a progress log. The constructor seeds the option lists and default values
 * before any view binds. The steady state is read live from the DeviceContext singleton rather
 * than copied. TestLevelDataIEC427 is the row type for the test level table, and the same rows are
 * saved through IEC61000427Model.
 */
using System;
using System.Collections.ObjectModel;
using NorveRex.PresentationEntities;
using PowerSeries.Core.Mvvm;
using PowerSeries.Core.Mvvm.Extensions;
using PowerSeries.PresentationEntities;
using NorveRex.Views.TestStandards.Entities;
using NorveRex.Views.TestStandards;
using NorveRex.Views.EN_or_IEC_610000_4_27;

namespace NorveRex.Views
{
    public class ENorIEC_610000_4_27ViewModel : BaseViewModel
    {
        /// <summary>
        /// The order here matches the options built in the constructor, where Normal Operation is
        /// the only one checked initially.
        /// </summary>
        public enum PerformanceCriterion
        {
            NormalOperation,
            LossNoOperator,
            LossOperator,
            Unrecoverable
        }

        private IEC427TestWaveformData displayedWaveformData;
        private int stepVoltage;
        /// <summary>
        /// The displayed entry is swapped as a whole rather than edited in place, and the
        /// notification makes the view rebind to the new entry's phase data.
        /// </summary>
        public IEC427TestWaveformData DisplayedWaveformData
        {
            get { return displayedWaveformData; }
            set
            {
                displayedWaveformData = value;
                RaisePropertyChanged("DisplayedWaveformData");
            }
        }

        /// <summary>
        /// Plain auto-property with no notification, so a replacement assigned after binding is not
        /// seen by the view.
        /// </summary>
        public IEC427ReportModel IEC427ReportModel { get; set; }
        public int StepVoltage
        {
            get { return stepVoltage; }
            set
            {
                stepVoltage = value;
                RaisePropertyChanged("StepVoltage");
            }
        }
        public MeasTriggerOption MeasTriggerOption { get; set; }
        private bool isUserDefinedEMCClass;
        /// <summary>
        /// Nothing in this class sets this flag from the EutEmc selection, so choosing the User(X)
        /// option leaves it unchanged here.
        /// </summary>
        public bool IsUserDefinedEMCClass
        {
            get { return isUserDefinedEMCClass; }
            set
            {
                isUserDefinedEMCClass = value;
                RaisePropertyChanged("IsUserDefinedEMCClass");
            }
        }

        /// <summary>
        /// Both axis bounds start at 0 until they are assigned, which gives an empty Y range.
        /// </summary>
        private double _grphmaxYaxis;
        public double GrphMaxYAxis
        {
         get { return _grphmaxYaxis; }
         set
         {
            _grphmaxYaxis = value;
            RaisePropertyChanged("GrphMaxYAxis");
         }
        }
        private double _grphminYaxis;
        public double GrphMinYAxis
        {
        get { return _grphminYaxis; }
        set
        {
          _grphminYaxis = value;
          RaisePropertyChanged("GrphMinYAxis");
         }
        }
        /// <summary>
        /// The hint text and its visibility flag are separate properties, so both must be set to
        /// show a message.
        /// </summary>
        private string _hintmsg;
        public string HintMsg
        {
            get { return _hintmsg; }
            set
            {
                _hintmsg = value;
                RaisePropertyChanged("HintMsg");
            }
        }

        private bool _showmsg;
        public bool ShowMsg
        {
            get { return _showmsg; }
            set
            {
                _showmsg = value;
                RaisePropertyChanged("ShowMsg");
            }
        }
        /// <summary>
        /// These two collections are assigned once in the constructor and raise no notification if
        /// they are replaced. The view therefore tracks only changes made inside the existing
        /// instances.
        /// </summary>
        public ObservableCollectionEx<OptionItem<PerformanceCriterion>> PerformanceCriterions { get; set; }
        public ObservableCollectionEx<OptionItem> TestNumbers { get; set; }
        private ObservableCollectionEx<OptionItem<EUTEMCClass>> _eutemc;
        public ObservableCollectionEx<OptionItem<EUTEMCClass>> EutEmc
        {
            get { return _eutemc; }
            set
            {
                _eutemc = value;
                RaisePropertyChanged("EutEmc");
            }
        }
        /// <summary>
        /// The options carry 50 and 60 as values, but no item is checked. SelectedFreq is a
        /// separate double that stays 0 until it is assigned.
        /// </summary>
        ObservableCollectionEx<OptionItem> _frequency;
        public ObservableCollectionEx<OptionItem> Frequency
        {
            get { return _frequency; }
            set
            {
                _frequency = value;
                RaisePropertyChanged("Frequency");
            }
        }
        /// <summary>
        /// Returns the singleton's current object on each read. Because this property never raises
        /// a notification, the view notices a replacement only through notifications raised by that
        /// object itself.
        /// </summary>
        public PresentationEntities.SteadyState SteadyState
        {
            get { return DeviceContext.Instance.SteadyState; }           
        }

        private string _teststus;
        public string TestStatus
        {
            get { return _teststus; }
            set
            {
                _teststus = value;
                RaisePropertyChanged("TestStatus");
            }
        }
        /// <summary>
        /// Default heading shown while a test runs; callers may overwrite it.
        /// </summary>
        private string _testProgressHeading = "Test is in Progress";
        private string _selectedphase;
        private string testrunMessage;
        private int _pretestdelay;
        private int noOfUnBalanceSeq;
        private int delayBetweenSeq;
        private bool _istestrunning;
        private UserData userData;

        public string TestProgressHeading
        {
            get { return _testProgressHeading; }
            set
            {
                _testProgressHeading = value;
                RaisePropertyChanged("TestProgressHeading");
            }
        }
        public string SelectedPhase
        {
            get { return _selectedphase; }
            set
            {
                _selectedphase = value;
                RaisePropertyChanged("SelectedPhase");
            }
        }
        public string TestrunMessage
        {
            get { return testrunMessage; }
            set
            {
                testrunMessage = value;
                RaisePropertyChanged("TestrunMessage");
            }
        }

        public int PreTestDelay
        {
            get { return _pretestdelay; }

            set
            {
                _pretestdelay = value;
                RaisePropertyChanged("PreTestDelay");
            }
        }
        public int DelayBetweenSeq
        {
            get { return delayBetweenSeq; }

            set
            {
                delayBetweenSeq = value;
                RaisePropertyChanged("DelayBetweenSeq");
            }
        }
        public int NoOfUnBalanceSeq
        {
            get { return noOfUnBalanceSeq; }
            set
            {
                noOfUnBalanceSeq = value;
                RaisePropertyChanged("NoOfUnBalanceSeq");
            }
        }
        public bool IsTestRunning
        {
            get { return _istestrunning; }
            set
            {
                _istestrunning = value;
                RaisePropertyChanged("IsTestRunning");
            }
        }
        public UserData UserData
        {
            get { return userData; }
            set
            {
                userData = value;
                RaisePropertyChanged("UserData");
            }
        }
        /// <summary>
        /// Created once in the constructor and never replaced from outside, so views bound to it
        /// stay attached. The log is updated by adding or clearing items.
        /// </summary>
        public ObservableCollection<TestProgressItem> TestProgressMessageLogs { get; private set; }

        /// <summary>
        /// Rows edited on screen. They are separate from IEC61000427Model.TestLevelCollection, so
        /// saving or loading must copy between the two.
        /// </summary>
        public ObservableCollectionEx<TestLevelDataIEC427> TestLevelCollection { get; set; }

        private bool _showIEC61000427;
        public bool ShowIEC61000427
        {
            get { return _showIEC61000427; }
            set
            {
                _showIEC61000427 = value;
                RaisePropertyChanged("ShowIEC61000427");
            }
        }
        private double _selectedfreq;
        private string _operatorobservations;
        private double _voltage;
        private double _minvoltage;
        private double _maxvoltage;

        public double SelectedFreq
        {
            get { return _selectedfreq; }
            set
            {
                _selectedfreq = value;
                RaisePropertyChanged("SelectedFreq");
            }
        }
        public string OperatorObservations
        {
            get { return _operatorobservations; }
            set
            {
                _operatorobservations = value;
                RaisePropertyChanged("OperatorObservations");
            }
        }
        public double Voltage
        {
            get { return _voltage; }
            set
            {
                _voltage = value;
                RaisePropertyChanged("Voltage");
            }
        }
        /// <summary>
        /// Minimum and maximum nominal voltage bounds, stored as given with no range check against
        /// Voltage or against each other.
        /// </summary>
        public double MinVoltNom
        {
            get { return _minvoltage; }
            set
            {
                _minvoltage = value;
                RaisePropertyChanged("MinVoltNom");
            }
        }
        public double MaxVoltNom
        {
            get { return _maxvoltage; }
            set
            {
                _maxvoltage = value;
                RaisePropertyChanged("MaxVoltNom");
            }
        }

        private bool isBusy;

        public bool IsBusy
        {
            get { return isBusy; }
            set
            {
                isBusy = value;
                RaisePropertyChanged("IsBusy");
            }
        }

        /// <summary>
        /// The property shares its name with the waveform entry type, and it holds one entry per
        /// displayed step.
        /// </summary>
        public ObservableCollection<IEC427TestWaveformData> IEC427TestWaveformData { get; set; }

        private bool _enablestart;
        public bool EnableStart
        {
            get { return _enablestart; }
            set
            {
                _enablestart = value;
                RaisePropertyChanged("EnableStart");
            }
        }
        private string _busycontent;
        public string BusyContent
        {
            get { return _busycontent; }
            set
            {
                _busycontent = value;
                RaisePropertyChanged("BusyContent");
            }
        }
        private bool _isPauseAvailable;
        public bool IsPauseAvailable
        {
            get { return _isPauseAvailable; }
            set
            {
                _isPauseAvailable = value;
                RaisePropertyChanged("IsPauseAvailable");
            }
        }
        /// <summary>
        /// The collections are built before the defaults are set. The setters raise notifications
        /// during construction, but no listeners are attached yet, so this is harmless.
        /// </summary>
        public ENorIEC_610000_4_27ViewModel()
        {
            TestProgressMessageLogs = new ObservableCollection<TestProgressItem>();
            PerformanceCriterions = new ObservableCollectionEx<OptionItem<PerformanceCriterion>>
            {
                new OptionItem<PerformanceCriterion>{Text = "Normal Operation", Value = PerformanceCriterion.NormalOperation, IsChecked = true},
                new OptionItem<PerformanceCriterion>{Text = "Loss, No Operator", Value = PerformanceCriterion.LossNoOperator, IsChecked = false},
                new OptionItem<PerformanceCriterion>{Text = "Loss Operator", Value = PerformanceCriterion.LossOperator, IsChecked = false},
                new OptionItem<PerformanceCriterion>{Text = "Unrecoverable", Value = PerformanceCriterion.Unrecoverable, IsChecked = false}
            };

            // All three tests start checked, and their values 1 to 3 correspond to the TestNo used
            // by the level rows and waveform entries.
            TestNumbers = new ObservableCollectionEx<OptionItem>
            {
                new OptionItem{Text = "Test 1", Value = 1, IsChecked=true},
                new OptionItem{Text = "Test 2", Value = 2, IsChecked=true},
                new OptionItem{Text = "Test 3", Value = 3, IsChecked=true},
            };           

            Frequency = new ObservableCollectionEx<OptionItem>()
            {
             new OptionItem {Text="50 Hz", Value= 50},
             new OptionItem{Text="60 Hz", Value=60}
            };
            // Class 2 is pre-checked and User(X) is the user-defined option; the saved model
            // stores the choice as a string.
            EutEmc = new ObservableCollectionEx<OptionItem<EUTEMCClass>>()
            {
                new OptionItem<EUTEMCClass>{Text = "Class 2", Value = EUTEMCClass.Class2, IsChecked = true},
                new OptionItem<EUTEMCClass>{Text = "Class 3", Value = EUTEMCClass.Class3},
                new OptionItem<EUTEMCClass>{Text = "User(X)", Value = EUTEMCClass.UserX},
            };
            TestLevelCollection = new ObservableCollectionEx<TestLevelDataIEC427>();
            UserData = new NorveRex.PresentationEntities.UserData();
            // Defaults are 3 between sequences, 1 unbalance sequence and 10 before the test; their
            // time units are not fixed in this class.
            DelayBetweenSeq = 3;
            NoOfUnBalanceSeq = 1;
            PreTestDelay = 10;
            MeasTriggerOption = new TestStandards.Entities.MeasTriggerOption();
            // The this qualifier selects the property, while the generic argument still resolves
            // to the type of the same name.
            this.IEC427TestWaveformData = new ObservableCollection<IEC427TestWaveformData>();
            IEC427ReportModel = new IEC427ReportModel();
        }
        #region Commands
        /// <summary>
        /// The command properties raise no notification, so they must be assigned before the view
        /// binds. A command left null simply has nothing bound to it.
        /// </summary>
        public RelayCommand<string> OpenTestFileCommand { get; set; }
        public RelayCommand<string> SaveTestFileCommand { get; set; }
        public RelayCommand<string> StartTestCommand { get; set; }
        public RelayCommand<string> AbortTestCommand { get; set; }
        public RelayCommand<string> PrintReportCommand { get; set; }

        #endregion commands
    }

    /// <summary>
    /// One row of the IEC 61000-4-27 test level table: its step and test number, output phase,
    /// phase angle, percentage of nominal voltage, Ku2 and duration. It is XML-serializable because
    /// it is public, has the implicit parameterless constructor and has public read/write
    /// properties. Every setter raises a change notification, even for an unchanged value.
    /// </summary>
    public class TestLevelDataIEC427 : PropertyChangedBase
    {
        private int _stepNo;
        private int _testNo;
        private string _outputPhase;
        private double _phaseAngle;
        /// <summary>
        /// Stored exactly as entered with no range check, so 0 or values above 100 pass through
        /// unchanged.
        /// </summary>
        private double _percentageUNom;
        private double _ku2;
        private double _time;
        public int StepNo
        {
            get { return _stepNo; }
            set
            {
                _stepNo = value;
                RaisePropertyChanged("StepNo");
            }
        }
        public int TestNo
        {
            get { return _testNo; }
            set
            {
                _testNo = value;
                RaisePropertyChanged("TestNo");
            }
        }
        public string OutputPhase
        {
            get { return _outputPhase; }
            set
            {
                _outputPhase = value;
                RaisePropertyChanged("OutputPhase");
            }
        }
        public double PhaseAngle
        {
            get { return _phaseAngle; }
            set
            {
                _phaseAngle = value;
                RaisePropertyChanged("PhaseAngle");
            }
        }
        public double PercentageUNom
        {
            get { return _percentageUNom; }
            set
            {
                _percentageUNom = value;
                RaisePropertyChanged("PercentageUNom");
            }
        }
        public double Ku2
        {
            get { return _ku2; }
            set
            {
                _ku2 = value;
                RaisePropertyChanged("Ku2");
            }
        }
        public double Time
        {
            get { return _time; }
            set
            {
                _time = value;
                RaisePropertyChanged("Time");
            }
        }
    }
}
