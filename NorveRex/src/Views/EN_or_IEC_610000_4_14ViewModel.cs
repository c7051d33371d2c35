/*
 * Holds the bindable state of one test screen: setup values, report details, nominal limits, run
 * flags, a grid of test step rows and the command slots a view binds to. Every property keeps its
 * value in a backing field and then raises a change notification under its own name, so data
 * bindings refresh. The constructor seeds the grid with one default row, turns on Start and
 * creates the report model and progress log before any binding reads them. Each TestData61000414
 * row raises its own notifications, so edits to a single cell reach the view without replacing the
 * collection.
 */
using System.Collections.ObjectModel;
using System.Windows;
using NorveRex.PresentationEntities;
using NorveRex.Views.EN_or_IEC_610000_4_14;
using PowerSeries.Core.Mvvm;
using PowerSeries.Core.Mvvm.Extensions;
using PowerSeries.PresentationEntities;
using static NorveRex.PresentationEntities.UserData;

namespace NorveRex.Views
{
    /// <summary>
    /// RaisePropertyChanged is inherited from BaseViewModel. No setter here compares the old and
    /// new values, so every assignment notifies listeners, even when it stores the same value
    /// again.
    /// </summary>
    public class ENorIEC_610000_4_14ViewModel : BaseViewModel
    {
        #region Priavte variables
        bool _enablestart;
        double _voltage;
        double _frequency;

        string _hintmsg;
        bool _showmsg;
        bool _istestrunning;

        bool _starttest;
        string _textProgress;
        string testFileName;
        bool _showIEC61000411;

        string _testedby;
        string _testlocation;
        string eut;
        string _comment;
        string _temprature;
        string _humidity;
        string _press;

        /// <summary>
        /// Delete and Clear start enabled, so those controls are usable before any code sets these
        /// flags.
        /// </summary>
        private bool _enabledelete=true;
        private bool _enableclear=true;
        ObservableCollectionEx<TestData61000414> _testdatacollection;

        string _operatorobservation;
        bool _regulationcheck;
        string _testregvalue;

        double _minfreqnom;
        double _maxfreqnom;
        double _minvolnom;
        double _maxvoltnom;
        UserData userData;
        private bool _isPauseAvailable;
        /// <summary>
        /// The heading shows this text until something assigns TestProgressHeading.
        /// </summary>
        private string _testProgressHeading = "Test is in Progress";
        #endregion End of private variables
        #region Constructors
        /// <summary>
        /// The order of steps matters: the collections and the report model are created here, so a
        /// binding that reads them right after construction finds objects rather than null.
        /// </summary>
        public ENorIEC_610000_4_14ViewModel()
        {
			// The private setter keeps this one instance for the lifetime of the view model.
			// Callers can add or remove log items, but they cannot swap the list out from under a
			// binding.
			TestProgressMessageLogs = new ObservableCollection<TestProgressItem>();
            // This assigns through the property rather than the field, so listeners bound to
            // UserData are notified of the new instance.
            UserData = new UserData();
            // The field is already false by default. Going through the setter still raises
            // IsTestRunning, so a bound view gets an explicit initial value.
            IsTestRunning = false;
            TestDataCollections = new ObservableCollectionEx<TestData61000414>();
            // This seeds the grid with one row: PerUnom 100, TestLevel 12, RepeatLevel 3, Delay 60
            // and Repeat 3. IsSelected stays at its default of true, so the row starts out
            // selected.
            TestDataCollections.Add(new TestData61000414
            {
                PerUnom =100,
                TestLevel = 12,
                RepeatLevel = 3,
                Delay = 60,
                Repeat = 3
            });
            // Start is enabled from the beginning, paired with IsTestRunning being false.
            EnableStart = true;
            IEC414ReportModel = new IEC414ReportModel();
        }
        #endregion
        #region Properties
        public IEC414ReportModel IEC414ReportModel { get; set; }
        /// <summary>
        /// Every property below follows the same pattern. The string passed to RaisePropertyChanged
        /// must match the property name exactly, or bindings will not refresh. Renaming a property
        /// therefore means changing its string as well.
        /// </summary>
        public bool EnableStart
        {
            get { return _enablestart; }
            set { _enablestart = value;
                RaisePropertyChanged("EnableStart");
            }
        }
        public double Voltage
        {
            get { return _voltage; }
            set { _voltage = value;
                RaisePropertyChanged("Voltage");
            }
        }
        public double Frequency
        {
            get { return _frequency; }
            set { _frequency = value;
                RaisePropertyChanged("Frequency");
            }
        }
        public string HintMsg
        {
            get { return _hintmsg; }
            set { _hintmsg = value;
                RaisePropertyChanged("HintMsg");
            }
        }
        public bool ShowMsg
        {
            get { return _showmsg; }
            set { _showmsg = value;
                RaisePropertyChanged("ShowMsg");
            }
        }
        public bool IsTestRunning
        {
            get { return _istestrunning; }
            set { _istestrunning = value;
                RaisePropertyChanged("IsTestRunning");
            }
        }
        public bool StartTest
        {
            get { return _starttest; }
            set { _starttest = value;
                RaisePropertyChanged("StartTest");
            }
        }
        public string TextProgress
        {
            get { return _textProgress; }
            set { _textProgress = value;
                RaisePropertyChanged("TextProgress");
            }
        }
        public string TestFileName
        {
            get { return testFileName; }
            set { testFileName = value;
                RaisePropertyChanged("TestFileName");
            }
        }
        public bool ShowIEC61000411
        {
            get { return _showIEC61000411; }
            set { _showIEC61000411 = value;
                RaisePropertyChanged("ShowIEC61000411");
            }
        }
        public string TestedBy
        {
            get { return _testedby; }
            set { _testedby = value;
                RaisePropertyChanged("TestedBy");
            }
        }
        public string TestLocation
        {
            get { return _testlocation; }
            set { _testlocation = value;
                RaisePropertyChanged("TestLocation");
            }
        }
        public string EUT
        {
            get { return eut; }
            set { eut = value;
                RaisePropertyChanged("EUT");
            }
        }
        public string Comment
        {
            get { return _comment; }
            set { _comment = value;
                RaisePropertyChanged("Comment");
            }
        }
        /// <summary>
        /// The notification string uses the same spelling as the property. Any binding path must
        /// use that spelling too.
        /// </summary>
        public string Temprature
        {
            get { return _temprature; }
            set { _temprature = value;
                RaisePropertyChanged("Temprature");
            }
        }
        public string Humidity
        {
            get { return _humidity; }
            set { _humidity = value;
                RaisePropertyChanged("Humidity");
            }
        }
        public string Press
        {
            get { return _press; }
            set { _press = value;
                RaisePropertyChanged("Press");
            }
        }
        /// <summary>
        /// Assigning a new collection replaces the seeded row and re-points the bindings. Editing
        /// the existing rows or items needs no assignment here, because the collection and each row
        /// raise their own notifications.
        /// </summary>
        public ObservableCollectionEx<TestData61000414> TestDataCollections
        {
            get { return _testdatacollection; }
            set { _testdatacollection = value;
                RaisePropertyChanged("TestDataCollections");
            }
        }    
        public string OperatorObservations
        {
            get { return _operatorobservation; }
            set { _operatorobservation = value;
                RaisePropertyChanged("OperatorObservations");
            }
        }
        public bool RegulationCheck
        {
            get { return _regulationcheck; }
            set { _regulationcheck = value;
                RaisePropertyChanged("RegulationCheck");
            }
        }
        public string TestRegulationValue
        {
            get { return _testregvalue; }
            set { _testregvalue = value;
                RaisePropertyChanged("TestRegulationValue");
            }
        }
        /// <summary>
        /// These four nominal limits start at 0 because nothing in the constructor sets them.
        /// </summary>
        public double MinFreqNom
        {
            get { return _minfreqnom; }
            set { _minfreqnom = value;
                RaisePropertyChanged("MinFreqNom");
            }
        }
        public double MaxFreqNom
        {
            get { return _maxfreqnom; }
            set { _maxfreqnom = value;
                RaisePropertyChanged("MaxFreqNom");
            }
        }
        public double MinVoltNom
        {
            get { return _minvolnom; }
            set { _minvolnom = value;
                RaisePropertyChanged("MinVoltNom");
            }
        }
        public double MaxVoltNom
        {
            get { return _maxvoltnom; }
            set { _maxvoltnom = value;
                RaisePropertyChanged("MaxVoltNom");
            }
        }
        /// <summary>
        /// The static import of UserData at the top brings in that type's static members. This
        /// property holds the instance the constructor creates.
        /// </summary>
        public UserData UserData
        {
          get { return userData; }
          set {  userData = value;
                RaisePropertyChanged("UserData");
             }
        }
       
        public bool EnableDelete
        {
            get { return _enabledelete; }
            set { _enabledelete = value;
                RaisePropertyChanged("EnableDelete");
            }
        }
        public bool EnableClear
        {
            get { return _enableclear; }
            set {  _enableclear = value;
                RaisePropertyChanged("EnableClear");
            }
        }
        public string TestProgressHeading
        {
            get => _testProgressHeading;
            set { _testProgressHeading = value;
                RaisePropertyChanged("TestProgressHeading");
            }
        }

        /// <summary>
        /// IsPauseAvailable starts false because nothing in the constructor sets it.
        /// </summary>
        public bool IsPauseAvailable
        {
            get => _isPauseAvailable;
            set { _isPauseAvailable = value;
                RaisePropertyChanged("IsPauseAvailable");
            }
        }
        /// <summary>
        /// This is the log of progress items shown during a run, created once in the constructor.
        /// </summary>
        public ObservableCollection<TestProgressItem> TestProgressMessageLogs { get; private set; }
        /// <summary>
        /// The constructor creates none of these commands, so each one stays null until it is
        /// assigned. The string-typed commands receive the view's command parameter as a string.
        /// </summary>
        public RelayCommand<string> ClearTestDataCommand { get; set; }
        public RelayCommand<string> AbortTestCommand { get; set; }
        public RelayCommand<string> StartTestCommand { get; set; }
        public RelayCommand<string> OpenTestFileCommand { get; set; }
        public RelayCommand<string> SaveTestFileCommand { get; set; }
        /// <summary>
        /// The row commands take the grid row itself as their parameter, so a handler can find that
        /// row's position in TestDataCollections.
        /// </summary>
        public RelayCommand<TestData61000414> InsertBelowCommand { get; set; }
        public RelayCommand<TestData61000414> DeleteCommand { get; set; }
        public RelayCommand<string> TestModeChanged { get; set; }
        public RelayCommand<string> PrintReportCommand { get; set; }
        #endregion
    }
    /// <summary>
    /// This is one row of the test step grid. Each setter stores its value and raises a
    /// notification under the property's name, so a cell edit updates bindings on its own.
    /// </summary>
    public class TestData61000414: PropertyChangedBase
    {
        int _perunom;
        int _testlevel;
        int _repeatLevel;
        /// <summary>
        /// Delay holds a double, unlike the int fields around it, so it accepts fractional values.
        /// </summary>
        double _delay;
        int _repeat;
        /// <summary>
        /// IsSelected defaults to true, so every new row, including the seeded one, starts selected
        /// until the user clears it.
        /// </summary>
        bool _isselected = true;
        public int PerUnom
        {
            get { return _perunom; }
            set { _perunom = value;
                RaisePropertyChanged("PerUnom");
            }
        }
        public int TestLevel
        {
            get { return _testlevel; }
            set { _testlevel = value;
                RaisePropertyChanged("TestLevel");
            }
        }
        public int RepeatLevel
        {
            get { return _repeatLevel; }
            set { _repeatLevel = value;
                RaisePropertyChanged("RepeatLevel");
            }
        }
        public double Delay
        {
            get { return _delay; }
            set { _delay = value;
                RaisePropertyChanged("Delay");
            }
        }
        public int Repeat
        {
            get { return _repeat; }
            set { _repeat = value;
                RaisePropertyChanged("Repeat");
            }
        }
		public bool IsSelected
		{
			get { return _isselected; }
			set { _isselected = value;
                RaisePropertyChanged("IsSelected");
			}
		}
	}
}
