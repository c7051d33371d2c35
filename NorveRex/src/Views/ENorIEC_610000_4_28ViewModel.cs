/*
 * Holds the bindable state behind a test screen whose data is a table of `TestData61000428` rows:
 * run flags, nominal voltage and frequency limits, live progress text, report models and command
 * slots. Each row and most view-model properties store the new value and then raise
 * `RaisePropertyChanged` with the property's name as a string, so bound controls refresh.
 * `TestDataCollections428` and the auto-properties are the exceptions and do not notify. The
 * constructor seeds one default row in `TestDataCollections`, enables Start and creates the report
 * model, so a fresh instance can be shown without further setup.
 */
using PowerSeries.Core.Mvvm;
using PowerSeries.Core.Mvvm.Extensions;
using PowerSeries.PresentationEntities;
using NorveRex.PresentationEntities;
using System.Collections.ObjectModel;

namespace NorveRex.Views
{
    /// <summary>
    /// Every notifying setter passes a literal name string, so renaming a property without changing
    /// its string leaves bound controls showing stale values.
    /// </summary>
    public class ENorIEC_610000_4_28ViewModel : BaseViewModel
    {
        /// <summary>
        /// Backs a second row collection kept apart from `TestDataCollections`; the constructor
        /// never assigns it, so it stays null until something sets it.
        /// </summary>
        private ObservableCollectionEx<TestData61000428> _testdatacollectiec428;
        /// <summary>
        /// Filled by the constructor; the similar `IEC428Report` property further down is never
        /// assigned here and starts null.
        /// </summary>
        public IEC428ReportModel IEC428ReportModel { get; set; }
        public ObservableCollectionEx<TestData61000428> TestDataCollections428
        {
            get { return _testdatacollectiec428; }
            // No change notification is raised, so a view already bound to this property keeps
            // showing the previous collection instance after it is replaced.
            set
            {
                _testdatacollectiec428 = value;
            }
        }
        /// <summary>
        /// Starts true, so row deletion is allowed before any test has run.
        /// </summary>
        private bool _enabledelete = true;
        public bool EnableDelete
        {
            get { return _enabledelete; }
            set
            {
                _enabledelete = value;
                RaisePropertyChanged("EnableDelete");
            }
        }
        /// <summary>
        /// Starts true like `_enabledelete`, so clearing the table is allowed from the start.
        /// </summary>
        private bool _enableclear = true;
        public bool EnableClear
        {
            get { return _enableclear; }
            set
            {
                _enableclear = value;
                RaisePropertyChanged("EnableClear");
            }
        }
        /// <summary>
        /// Defaults to false; unlike the two flags above it has no initializer.
        /// </summary>
        private bool _istestrunning;
        public bool IsTestRunning
        {
            get { return _istestrunning; }
            set
            {
                _istestrunning = value;
                RaisePropertyChanged("IsTestRunning");
            }
        }

        private bool _showIEC61000428;
        public bool ShowIEC61000428
        {
            get { return _showIEC61000428; }
            set
            {
                _showIEC61000428 = value;
                RaisePropertyChanged("ShowIEC61000428");
            }
        }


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


        private double _voltage;
        public double Voltage
        {
            get { return _voltage; }
            set
            {
                _voltage = value;
                RaisePropertyChanged("Voltage");
            }
        }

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
        private string _operatorobservation;
        public string OperatorObservations
        {
            get { return _operatorobservation; }
            set
            {
                _operatorobservation = value;
                RaisePropertyChanged("OperatorObservations");
            }
        }


        private UserData userData;
        public UserData UserData
        {
            get { return userData; }
            set
            {
                userData = value;
                RaisePropertyChanged("UserData");
            }
        }
        private ObservableCollectionEx<TestData61000428> _testdatacollection;
        public ObservableCollectionEx<TestData61000428> TestDataCollections
        {
            get { return _testdatacollection; }
            set
            {
                _testdatacollection = value;
                RaisePropertyChanged("TestDataCollections");
            }
        }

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
        /// <summary>
        /// `MinFreqNom`, `MaxFreqNom`, `MinVoltNom` and `MaxVoltNom` form two min/max pairs. Their
        /// setters accept any value and do not check that the minimum stays at or below the
        /// maximum.
        /// </summary>
        private double _minfreqnom;
        public double MinFreqNom
        {
            get { return _minfreqnom; }
            set
            {
                _minfreqnom = value;
                RaisePropertyChanged("MinFreqNom");
            }
        }

        private double _maxfreqnom;
        public double MaxFreqNom
        {
            get { return _maxfreqnom; }
            set
            {
                _maxfreqnom = value;
                RaisePropertyChanged("MaxFreqNom");
            }
        }

        private double _minvolnom;
        public double MinVoltNom
        {
            get { return _minvolnom; }
            set
            {
                _minvolnom = value;
                RaisePropertyChanged("MinVoltNom");
            }
        }

        private double _maxvoltnom;
        public double MaxVoltNom
        {
            get { return _maxvoltnom; }
            set
            {
                _maxvoltnom = value;
                RaisePropertyChanged("MaxVoltNom");
            }
        }

        private bool _srcregulationchk;
        public bool SrcRegulationChk
        {
            get { return _srcregulationchk; }
            set
            {
                _srcregulationchk = value;
                RaisePropertyChanged("SrcRegulationChk");
            }
        }

        #region Live results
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

        private string _textProgress;
        public string TextProgress
        {
            get { return _textProgress; }
            set
            {
                _textProgress = value;
                RaisePropertyChanged("TextProgress");
            }
        }

        /// <summary>
        /// Gives the heading readable text before any code assigns it, so the progress panel never
        /// shows an empty title.
        /// </summary>
        private string _testProgressHeading = "Test is in Progress";
        public string TestProgressHeading
        {
            get { return _testProgressHeading; }
            set
            {
                _testProgressHeading = value;
                RaisePropertyChanged("TestProgressHeading");
            }
        }

        /// <summary>
        /// Has a private setter and is created once in the constructor, so outside code must add or
        /// clear entries in this instance rather than replace it. Bindings to it then stay
        /// attached.
        /// </summary>
        public ObservableCollection<TestProgressItem> TestProgressMessageLogs { get; private set; }

        private bool _isPauseAvailable;
        public bool IsPauseAvailable
        {
            get
            {
                return _isPauseAvailable;
            }
            set
            {
                _isPauseAvailable = value;
                RaisePropertyChanged("IsPauseAvailable");
            }
        }


        #endregion

        #region Report

        /// <summary>
        /// Separate from `IEC428ReportModel`; nothing in this class links the two, and only the
        /// other one is created.
        /// </summary>
        public IEC428ReportModel IEC428Report { get; set; }
        #endregion

        #region Commands
        /// <summary>
        /// The string-typed commands receive the binding's command parameter as text.
        /// </summary>
        public RelayCommand<string> AbortTestCommand { get; set; }
        public RelayCommand<string> StartTestCommand { get; set; }
        public RelayCommand<string> OpenTestFileCommand { get; set; }
        public RelayCommand<string> SaveTestFileCommand { get; set; }
        /// <summary>
        /// The row commands receive the `TestData61000428` row they act on, typically the row the
        /// user clicked.
        /// </summary>
        public RelayCommand<TestData61000428> InsertBelowCommand { get; set; }
        public RelayCommand<TestData61000428> DeleteCommand { get; set; }
        public RelayCommand<string> PrintReportCommand { get; set; }
        public RelayCommand<string> ClearTestDataCommand { get; set; }
        #endregion

        public ENorIEC_610000_4_28ViewModel()
        {
            // Created before anything else so that progress messages can be added as soon as the
            // instance exists.
            TestProgressMessageLogs = new ObservableCollection<TestProgressItem>();
            UserData = new UserData();

            TestDataCollections = new ObservableCollectionEx<TestData61000428>();
            // Seeds one row: FreqDelta 15, Trans 1, HoldTime 120, LevelRepeat 1, Delay 60, Repeat
            // 1. `IsSelected` is also true through its field initializer.
            TestDataCollections.Add(new TestData61000428 { FreqDelta = 15, Trans = 1, HoldTime = 120, LevelRepeat = 1, Delay = 60, Repeat = 1 });


            // Start is the only button flag set here; Delete and Clear are already true through
            // their field initializers.
            EnableStart = true;
            // Report
            this.IEC428ReportModel = new IEC428ReportModel();
        }
    }

    #region View data column

    /// <summary>
    /// One row of the test table. Each setter stores its value and raises change notification, so
    /// edits made in a grid cell or from code update bound controls.
    /// </summary>
    public class TestData61000428 : PropertyChangedBase
    {
        private int _freqdelta;
        public int FreqDelta
        {
            get { return _freqdelta; }
            set
            {
                _freqdelta = value;
                RaisePropertyChanged("FreqDelta");
            }
        }

        /// <summary>
        /// Unlike the integer columns, `Trans` is a double and can hold fractional values.
        /// </summary>
        private double _trans;
        public double Trans
        {
            get { return _trans; }
            set
            {
                _trans = value;
                RaisePropertyChanged("Trans");
            }
        }

        private int _holdtime;
        public int HoldTime
        {
            get { return _holdtime; }
            set
            {
                _holdtime = value;
                RaisePropertyChanged("HoldTime");
            }
        }

        private int _levelrepeat;
        public int LevelRepeat
        {
            get { return _levelrepeat; }
            set
            {
                _levelrepeat = value;
                RaisePropertyChanged("LevelRepeat");
            }
        }

        /// <summary>
        /// A double, so fractional delays are kept, while HoldTime, LevelRepeat and Repeat hold
        /// only whole numbers.
        /// </summary>
        private double _delay;
        public double Delay
        {
            get { return _delay; }
            set
            {
                _delay = value;
                RaisePropertyChanged("Delay");
            }
        }

        private int _repeat;
        public int Repeat
        {
            get { return _repeat; }
            set
            {
                _repeat = value;
                RaisePropertyChanged("Repeat");
            }
        }

        /// <summary>
        /// New rows start selected, including the default row created by the view model's
        /// constructor.
        /// </summary>
        private bool _isselected = true;
        public bool IsSelected
        {
            get { return _isselected; }
            set
            {
                _isselected = value;
                RaisePropertyChanged("IsSelected");
            }
        }
    }
    #endregion
}
