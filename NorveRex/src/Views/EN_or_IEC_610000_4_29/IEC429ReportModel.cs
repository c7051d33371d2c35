/*
 * Holds one report's values: header, environment, and operator text; MaxEUTVdc and MinEUTVdc with
 * the IsMaxEUTVdc and IsMinEUTVdc strings beside them; dips and variations selection strings; a
 * phase mode; and three row collections. Scalars are plain strings stored and returned unchanged,
 * with no parsing or change notification. Unlike the other report models in this set, no
 * constructor creates the collections. UserDataCollections, TestDataCollectionsDips and
 * TestDataCollectionsVars are therefore null until a caller assigns them, and a reader must check
 * for null before enumerating. The class does not tie any selection string to the value or
 * collection it sits beside.
 */
using NorveRex.PresentationEntities;
using NorveRex.Views.EN_or_IEC_610000_4_29;
using PowerSeries.Core.Mvvm.Extensions;

namespace NorveRex.Views.EN_or_IEC_610000_4_29
{
    public class IEC429ReportModel
    {
        #region Fields
        /// <summary>
        /// Private stores for the string properties. All start null and each is used by one
        /// property only.
        /// </summary>
        private string _reportprinteddate;
        private string _version;
        private string _testresult;
        private string _selectedtestfile;
        private string _selectedtesttype;
        private string _testoperator;
        private string _testdsite;
        private string _teststdedtition;
        private string _operatorobservations;
        private string _maxeutvdc;
        private string _mineutvdc;
        private string _pretestdelay;
        private string _testtimestarted;
        private string _testtimecompleted;
        private string _eut;
        private string _temprature;
        private string _humidity;
        private string _pressure;
        private string _comments;
        private string _observation;
        private string _isdipsSelected;
        private string _isvarSelected;
        private string _ismaxeutvdc;
        private string _ismineutvdc;
        private string _phasemode;

        /// <summary>
        /// These have no initializer and nothing in the class assigns them, so each stays null
        /// until its public setter is called.
        /// </summary>
        private ObservableCollectionEx<UserData> _userdatacollections;
        private ObservableCollectionEx<TestData61000429Dips> _testdatacollectionsdips;
        private ObservableCollectionEx<TestData61000429Vars> _testdatacollectionsvars;

        #endregion
        #region Dips&Var common Fields
        public string ReportPrintedDate
        {
            get
            {
                return _reportprinteddate;
            }
            set
            {
                _reportprinteddate = value;
            }
        }

        public string Version
        {
            get
            {
                return _version;
            }
            set
            {
                _version = value;
            }
        }

        public string TestResult
        {
            get
            {
                return _testresult;
            }
            set
            {
                _testresult = value;
            }
        }

        public string SelectedTestFile
        {
            get
            {
                return _selectedtestfile;
            }
            set
            {
                _selectedtestfile = value;
            }
        }

        public string SelectedTestType
        {
            get
            {
                return _selectedtesttype;
            }
            set
            {
                _selectedtesttype = value;
            }
        }

        public string TestOperator
        {
            get
            {
                return _testoperator;
            }
            set
            {
                _testoperator = value;
            }
        }

        public string TestSite
        {
            get
            {
                return _testdsite;
            }
            set
            {
                _testdsite = value;
            }
        }

        public string TestStdEdition
        {
            get
            {
                return _teststdedtition;
            }
            set
            {
                _teststdedtition = value;
            }
        }
        /// <summary>
        /// A separate store from Observations (backed by _observation). Setting one leaves the
        /// other as it was.
        /// </summary>
        public string OperatorObservations
        {
            get
            {
                return _operatorobservations;
            }
            set
            {
                _operatorobservations = value;
            }
        }

        /// <summary>
        /// Text, so the class never checks that MaxEUTVdc is above MinEUTVdc or that either is
        /// numeric.
        /// </summary>
        public string MaxEUTVdc
        {
            get
            {
                return _maxeutvdc;
            }
            set
            {
                _maxeutvdc = value;
            }
        }

        public string MinEUTVdc
        {
            get
            {
                return _mineutvdc;
            }
            set
            {
                _mineutvdc = value;
            }
        }

        /// <summary>
        /// Stored as text with no unit attached. No conversion to a time span happens here.
        /// </summary>
        public string PreTestDelay
        {
            get
            {
                return _pretestdelay;
            }
            set
            {
                _pretestdelay = value;
            }
        }

        public string TestTimeStarted
        {
            get
            {
                return _testtimestarted;
            }
            set
            {
                _testtimestarted = value;
            }
        }

        public string TestTimeCompleted
        {
            get
            {
                return _testtimecompleted;
            }
            set
            {
                _testtimecompleted = value;
            }
        }

        public string EUT
        {
            get
            {
                return _eut;
            }
            set
            {
                _eut = value;
            }
        }

        public string Temprature
        {
            get
            {
                return _temprature;
            }
            set
            {
                _temprature = value;
            }
        }

        public string Humidity
        {
            get
            {
                return _humidity;
            }
            set
            {
                _humidity = value;
            }
        }

        public string Pressure
        {
            get
            {
                return _pressure;
            }
            set
            {
                _pressure = value;
            }
        }

        public string Comments
        {
            get
            {
                return _comments;
            }
            set
            {
                _comments = value;
            }
        }

        public string Observations
        {
            get
            {
                return _observation;
            }
            set
            {
                _observation = value;
            }
        }

        /// <summary>
        /// IsDipsSelected and IsVarSelected are independent strings, so either, both, or neither
        /// may be set. The matching collection may be filled or null regardless of this text.
        /// </summary>
        public string IsDipsSelected
        {
            get
            {
                return _isdipsSelected;
            }
            set
            {
                _isdipsSelected = value;
            }
        }

        public string IsVarSelected
        {
            get
            {
                return _isvarSelected;
            }
            set
            {
                _isvarSelected = value;
            }
        }

        /// <summary>
        /// Sits beside MaxEUTVdc but is not linked to it. Changing this string does not clear or
        /// alter the value.
        /// </summary>
        public string IsMaxEUTVdc
        {
            get
            {
                return _ismaxeutvdc;
            }
            set
            {
                _ismaxeutvdc = value;
            }
        }

        public string IsMinEUTVdc
        {
            get
            {
                return _ismineutvdc;
            }
            set
            {
                _ismineutvdc = value;
            }
        }

        /// <summary>
        /// Free text with no set of allowed values enforced here.
        /// </summary>
        public string PhaseMode
        {
            get
            {
                return _phasemode;
            }
            set
            {
                _phasemode = value;
            }
        }

        /// <summary>
        /// Null until assigned. The setter accepts any instance or null and raises nothing, so a
        /// reader that already fetched the old value is not told of the change.
        /// </summary>
        public ObservableCollectionEx<UserData> UserDataCollections
        {
            get
            {
                return _userdatacollections;
            }
            set
            {
                _userdatacollections = value;
            }
        }

        /// <summary>
        /// Dips rows and variations rows live in two separate collections of different row types.
        /// Filling one has no effect on the other.
        /// </summary>
        public ObservableCollectionEx<TestData61000429Dips> TestDataCollectionsDips
        {
            get
            {
                return _testdatacollectionsdips;
            }
            set
            {
                _testdatacollectionsdips = value;
            }
        }
        public ObservableCollectionEx<TestData61000429Vars> TestDataCollectionsVars
        {
            get
            {
                return _testdatacollectionsvars;
            }
            set
            {
                _testdatacollectionsvars = value;
            }
        }
 
        #endregion
    }
}
