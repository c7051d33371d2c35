/*
 * Holds the bindable state of a screen that sets up and follows a DC voltage test with two modes,
 * dips and short interruptions and variations. The view model and three row classes each store
 * values in backing fields and call RaisePropertyChanged so that bound views refresh. The
 * constructor builds every collection and seeds it with defaults: both modes checked, phase A
 * selected, two EUT voltage-limit rows, and one starting row in each step table. The command
 * properties are only declared; nothing in this class assigns them, so they stay null until they
 * are set from outside.
 */
using NorveRex.PresentationEntities;
using PowerSeries.Core.Mvvm;
using PowerSeries.Core.Mvvm.Extensions;
using PowerSeries.PresentationEntities;
using NorveRex.Views.EN_or_IEC_610000_4_29;
using System.Collections.ObjectModel;

namespace NorveRex.Views
{
    public class ENorIEC_610000_4_29ViewModel : BaseViewModel
    {
        #region Constructor  
        /// <summary>
        /// Each collection is created before items are added to it. Reversing that order would
        /// throw a NullReferenceException, because the backing fields start out null.
        /// </summary>
        public ENorIEC_610000_4_29ViewModel()
        {
            TestProgressMessageLogs = new ObservableCollection<TestProgressItem>();
            TestMode = new ObservableCollectionEx<OptionItem>();

            // Both test modes start checked. Nothing here stops a user from clearing both.
            TestMode.Add(new OptionItem() { Text = "DC Voltage Dips and Short Interruptions", IsChecked = true });
            TestMode.Add(new OptionItem() { Text = "DC Voltage Variations", IsChecked = true });

            Phases = new ObservableCollectionEx<OptionItem<IEC411PhaseSelection>>();

            // Only ØA starts checked. "All" is a fourth option that sits beside A, B and C. This
            // class does not make the choices exclusive, so B, C or All can be checked at the same
            // time as A.
            Phases.Add(new OptionItem<IEC411PhaseSelection>() { Text = "ØA", Value = IEC411PhaseSelection.A, IsChecked = true });
            Phases.Add(new OptionItem<IEC411PhaseSelection>() { Text = "ØB", Value = IEC411PhaseSelection.B });
            Phases.Add(new OptionItem<IEC411PhaseSelection>() { Text = "ØC", Value = IEC411PhaseSelection.C });
            Phases.Add(new OptionItem<IEC411PhaseSelection>() { Text = "All", Value = IEC411PhaseSelection.All });

            EUTValue = new ObservableCollectionEx<EUTValues>();
            // Both rows get a range that is symmetric around zero, built from the device's
            // steady-state maximum. For example, a Max of 300 gives MinValue -300 and MaxValue
            // 300. The maximum is read once, at construction, so a later change on DeviceContext
            // does not reach these rows. Value and IsChecked keep their defaults of 0 and false.
            EUTValue.Add(new EUTValues() { Text = "Max. EUT Vdc :", MaxValue = DeviceContext.Instance.SteadyState.Voltage.Max, MinValue = -DeviceContext.Instance.SteadyState.Voltage.Max });
            EUTValue.Add(new EUTValues() { Text = "Min. EUT Vdc :", MaxValue = DeviceContext.Instance.SteadyState.Voltage.Max, MinValue = -DeviceContext.Instance.SteadyState.Voltage.Max });

            UserData = new UserData();

            TestDataCollectionsDips = new ObservableCollectionEx<TestData61000429Dips>();
            TestDataCollectionsVars = new ObservableCollectionEx<TestData61000429Vars>();

            // Each table starts with one row, so the grids never open empty. The new row has Delay
            // 1 and Repeat 1, and its level and timing fields stay at 0 until the user edits them.
            TestDataCollectionsDips.Add(new TestData61000429Dips() { Delay = 1, Repeat = 1 });
            EnableStart = true;
            TestDataCollectionsVars.Add(new TestData61000429Vars() { Delay = 1, Repeat = 1 });
            EnableStart = true;
            // IEC429Report is an auto-property with no change notification. Swapping in a new
            // instance after views have bound to it will not refresh them.
            IEC429Report = new IEC429ReportModel();
        }
        #endregion Constructor  

        #region Properties  

        /// <summary>
        /// Every setter in these classes stores the value and raises the notification, even when
        /// the new value equals the old one. None of them validates or clamps its input.
        /// </summary>
        private bool _showIEC61000429;

        public bool ShowIEC61000429
        {
            get => _showIEC61000429;

            set
            {
                _showIEC61000429 = value;
                RaisePropertyChanged(nameof(ShowIEC61000429));
            }
        }

        private string _hintmsg;

        public string HintMsg
        {
            get => _hintmsg;

            set
            {
                _hintmsg = value;
                RaisePropertyChanged(nameof(HintMsg));
            }
        }

        private bool _showmsg;
        public bool ShowMsg
        {
            get => _showmsg;

            set
            {
                _showmsg = value;
                RaisePropertyChanged(nameof(ShowMsg));
            }
        }

        private ObservableCollectionEx<OptionItem<IEC411PhaseSelection>> _phases;
        public ObservableCollectionEx<OptionItem<IEC411PhaseSelection>> Phases
        {
            get => _phases;

            set
            {
                _phases = value;
                RaisePropertyChanged(nameof(Phases));
            }
        }

        /// <summary>
        /// Nothing here changes this flag. The class does not tie it to EnableStart or the other
        /// Enable flags either.
        /// </summary>
        private bool _istestrunning;

        public bool IsTestRunning
        {
            get { return _istestrunning; }
            set
            {
                _istestrunning = value;
                RaisePropertyChanged(nameof(IsTestRunning));
            }
        }

        /// <summary>
        /// Holds the step rows for the dips mode. Replacing the whole collection through this
        /// setter notifies bindings, while adding or removing rows relies on the collection's own
        /// change events.
        /// </summary>
        private ObservableCollectionEx<TestData61000429Dips> _testdatacollectiondips;
        public ObservableCollectionEx<TestData61000429Dips> TestDataCollectionsDips
        {
            get => _testdatacollectiondips;
            set
            {
                _testdatacollectiondips = value;
                RaisePropertyChanged(nameof(TestDataCollectionsDips));
            }
        }

        /// <summary>
        /// Holds the step rows for the variations mode. It follows the same notification rule as
        /// the dips table.
        /// </summary>
        private ObservableCollectionEx<TestData61000429Vars> _testdatacollectionvars;
        public ObservableCollectionEx<TestData61000429Vars> TestDataCollectionsVars
        {
            get => _testdatacollectionvars;
            set
            {
                _testdatacollectionvars = value;
                RaisePropertyChanged(nameof(TestDataCollectionsVars));
            }
        }

        private string _operatorobservation;
        public string OperatorObservations
        {
            get => _operatorobservation;
            set
            {
                _operatorobservation = value;
                RaisePropertyChanged(nameof(OperatorObservations));
            }
        }

        private UserData userData;
        public UserData UserData
        {
            get => userData;
            set
            {
                userData = value;
                RaisePropertyChanged(nameof(UserData));
            }
        }

        public IEC429ReportModel IEC429Report { get; set; }

        private ObservableCollectionEx<OptionItem> _testmode;
        public ObservableCollectionEx<OptionItem> TestMode
        {
            get => _testmode;

            set
            {
                _testmode = value;
                RaisePropertyChanged(nameof(TestMode));
            }
        }

        private bool _enablestart;

        public bool EnableStart
        {
            get => _enablestart;

            set
            {
                _enablestart = value;
                RaisePropertyChanged(nameof(EnableStart));
            }
        }

        /// <summary>
        /// The property below carries the new modifier, so it hides a PreTestDelay member inherited
        /// from BaseViewModel. Code that holds this object as a BaseViewModel reaches the base
        /// member instead of this field, and the two values can differ.
        /// </summary>
        private double _pretestdelay;

        public new double PreTestDelay
        {
            get { return _pretestdelay; }
            set
            {
                _pretestdelay = value;
                RaisePropertyChanged(nameof(PreTestDelay));
            }
        }

        private string _textProgress;
        public string TextProgress
        {
            get => _textProgress;
            set
            {
                _textProgress = value;
                RaisePropertyChanged(nameof(TextProgress));
            }
        }

        /// <summary>
        /// This is the last state text exposed to the progress view. Nothing in this class sets it.
        /// </summary>
        private string _teststus;
        public string TestStatus
        {
            get { return _teststus; }
            set
            {
                _teststus = value;
                RaisePropertyChanged(nameof(TestStatus));
            }
        }

        /// <summary>
        /// EnableDelete and EnableClear start as true. The other bool flags here start as false,
        /// except EnableStart, which the constructor sets to true.
        /// </summary>
        private bool _enabledelete = true;
        public bool EnableDelete
        {
            get { return _enabledelete; }
            set
            {
                _enabledelete = value;
                RaisePropertyChanged(nameof(EnableDelete));
            }
        }

        private bool _enableclear = true;
        public bool EnableClear
        {
            get { return _enableclear; }
            set
            {
                _enableclear = value;
                RaisePropertyChanged(nameof(EnableClear));
            }
        }

        /// <summary>
        /// The private setter means only this class can replace the collection, and only the
        /// constructor does. Other code adds and removes entries, and ObservableCollection raises
        /// its own collection-changed events for those edits.
        /// </summary>
        public ObservableCollection<TestProgressItem> TestProgressMessageLogs { get; private set; }

        private ObservableCollectionEx<EUTValues> _eutvalues;
        public ObservableCollectionEx<EUTValues> EUTValue
        {
            get => _eutvalues;

            set
            {
                _eutvalues = value;
                RaisePropertyChanged(nameof(EUTValue));
            }
        }

        /// <summary>
        /// The heading has a default, so the progress view shows text before anything assigns it.
        /// </summary>
        private string _testProgressHeading = "Test is in Progress";

        public string TestProgressHeading
        {
            get { return _testProgressHeading; }
            set
            {
                _testProgressHeading = value;
                RaisePropertyChanged(nameof(TestProgressHeading));
            }
        }

        /// <summary>
        /// This flag starts as false and is never set inside the class.
        /// </summary>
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
                RaisePropertyChanged(nameof(IsPauseAvailable));
            }
        }
        #endregion Properties  

        #region Commands  

        /// <summary>
        /// The commands whose names end in Dips or Vars take a row from the matching table as their
        /// parameter. The other commands take a string.
        /// </summary>
        public RelayCommand<string> OpenTestFileCommand { get; set; }

        public RelayCommand<string> SaveTestFileCommand { get; set; }

        public RelayCommand<TestData61000429Dips> InsertBelowCommandDips { get; set; }

        public RelayCommand<TestData61000429Dips> DeleteCommandDips { get; set; }

        public RelayCommand<TestData61000429Vars> InsertBelowCommandVars { get; set; }

        public RelayCommand<TestData61000429Vars> DeleteCommandVars { get; set; }

        public RelayCommand<string> ClearTestDataCommandDips { get; set; }

        public RelayCommand<string> ClearTestDataCommandVars { get; set; }

        public RelayCommand<string> AbortTestCommand { get; set; }

        public RelayCommand<string> StartTestCommand { get; set; }

        public RelayCommand<string> PrintReportCommand { get; set; }

        #endregion Commands  

    }

    /// <summary>
    /// This is one step row in the dips table. Its Delay and Repeat fields match those in the
    /// variations row, but the two classes share no base type beyond PropertyChangedBase.
    /// </summary>
    public class TestData61000429Dips : PropertyChangedBase
    {

        /// <summary>
        /// The setter below accepts any double, including a negative value or zero.
        /// </summary>
        private double diptounom;

        public double DipToUnom
        {
            get { return diptounom; }
            set
            {
                diptounom = value;
                RaisePropertyChanged(nameof(DipToUnom));
            }
        }

        private double _timedips;
        public double TimeDips
        {
            get => _timedips;
            set
            {
                _timedips = value;
                RaisePropertyChanged(nameof(TimeDips));
            }
        }

        private double _delay;

        public double Delay
        {
            get { return _delay; }
            set
            {
                _delay = value;
                RaisePropertyChanged(nameof(Delay));
            }
        }

        /// <summary>
        /// Repeat is an int, unlike the double timing fields. The constructor seeds it with 1, but
        /// the setter accepts 0 or negative counts without complaint.
        /// </summary>
        private int _repeat;

        public int Repeat
        {
            get { return _repeat; }
            set
            {
                _repeat = value;
                RaisePropertyChanged(nameof(Repeat));
            }
        }

    }

    /// <summary>
    /// This is one step row in the variations table. Alongside Delay and Repeat it holds a level
    /// and three timing values: Falls, Holds and Rise.
    /// </summary>
    public class TestData61000429Vars : PropertyChangedBase
    {
        private double _vartounom;
        public double VarToUnom
        {
            get { return _vartounom; }
            set
            {
                _vartounom = value;
                RaisePropertyChanged(nameof(VarToUnom));
            }
        }

        private double _falls;

        public double Falls
        {
            get { return _falls; }
            set
            {
                _falls = value;
                RaisePropertyChanged(nameof(Falls));
            }
        }

        private double _holds;

        public double Holds
        {
            get { return _holds; }
            set
            {
                _holds = value;
                RaisePropertyChanged(nameof(Holds));
            }
        }

        private double _rise;

        public double Rise
        {
            get { return _rise; }
            set
            {
                _rise = value;
                RaisePropertyChanged(nameof(Rise));
            }
        }

        private double _delay;

        public double Delay
        {
            get { return _delay; }
            set
            {
                _delay = value;
                RaisePropertyChanged(nameof(Delay));
            }
        }

        private int _repeat;
        public int Repeat
        {
            get => _repeat;

            set
            {
                _repeat = value;
                RaisePropertyChanged(nameof(Repeat));
            }
        }
    }

    /// <summary>
    /// This is one EUT limit row. MinValue and MaxValue describe the allowed range, but the Value
    /// setter stores whatever it is given without checking it against them.
    /// </summary>
    public class EUTValues : PropertyChangedBase
    {
        private string _text;

        public string Text
        {
            get { return _text; }
            set
            {
                _text = value;
                RaisePropertyChanged(nameof(Text));
            }
        }

        private bool _ischecked;
        public bool IsChecked
        {
            get { return _ischecked; }
            set
            {
                _ischecked = value;
                RaisePropertyChanged(nameof(IsChecked));
            }
        }

        /// <summary>
        /// Value is not clamped. With MinValue -300 and MaxValue 300, setting 500 still stores 500,
        /// so any range check must be made by whoever reads the row.
        /// </summary>
        private double _value;
        public double Value
        {
            get => _value;

            set
            {
                _value = value;
                RaisePropertyChanged(nameof(Value));
            }
        }

        /// <summary>
        /// The constructor sets MinValue to the negative of MaxValue. The setter keeps whatever it
        /// receives, so nothing guarantees that MinValue stays at or below MaxValue after later
        /// edits.
        /// </summary>
        private double _minvalue;
        public double MinValue
        {
            get => _minvalue;

            set
            {
                _minvalue = value;
                RaisePropertyChanged(nameof(MinValue));
            }
        }

        private double _maxValue;

        public double MaxValue
        {
            get { return _maxValue; }
            set
            {
                _maxValue = value;
                RaisePropertyChanged(nameof(MaxValue));
            }
        }
    }

}
