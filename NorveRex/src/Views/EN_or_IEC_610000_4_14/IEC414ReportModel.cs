/*
 * Holds one report's header and environment values as plain strings, plus one collection of
 * TestData61000414 rows and four free-text column values. Every value is stored and returned
 * unchanged; nothing is parsed or validated, and the class has no base type or event, so changes
 * are not announced. The constructor creates the row collection, so it is empty rather than null
 * on a new instance, while every string starts null. Callers fill the properties before a reader
 * takes them out, and the class enforces no other call order.
 */
using NorveRex.PresentationEntities;
using NorveRex.Views.EN_or_IEC_610000_4_29;
using PowerSeries.Core.Mvvm.Extensions;

namespace NorveRex.Views.EN_or_IEC_610000_4_14
{
    public  class IEC414ReportModel
    {
        /// <summary>
        /// Only the row collection needs creating here. The string fields stay null until assigned,
        /// so readers must handle null for any value the caller skipped.
        /// </summary>
        public IEC414ReportModel()
        {
            TestDataCollections414 = new ObservableCollectionEx<TestData61000414>();
        }


        #region Fields
        /// <summary>
        /// Private stores for the header properties below. Each is read and written only through
        /// its own property.
        /// </summary>
        private string _reportprinteddate;
        private string _version;
        private string _testresult;
        private string _testtimestarted;
        private string _testtimecompleted;
        private string _selectedtestfile;
        private string _selectedtesttype;
        private string _testoperator;
        private string _testdsite;
        private string _teststdedtition;
        private string _nomvolt;
        private string _nomfreq;
        private string _selectedphase;
        private string _temprature;
        private string _humidity;
        private string _pressure;
        private string _comments;
        private string _observation;
        private string _eut;
        #endregion
        #region Properties
        /// <summary>
        /// Kept as text, so the caller decides the date format. No date type or parsing is
        /// involved.
        /// </summary>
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
        /// NominalVolt and NominalFreq are strings, so units and separators pass through exactly as
        /// the caller wrote them.
        /// </summary>
        public string NominalVolt
        {
            get
            {
                return _nomvolt;
            }
            set
            {
                _nomvolt = value;
            }
        }
        public string NominalFreq
        {
            get
            {
                return _nomfreq;
            }
            set
            {
                _nomfreq = value;
            }
        }

        /// <summary>
        /// A single phase value for the whole report. This class does not tie it to any row in
        /// TestDataCollections414.
        /// </summary>
        public string SelectedPhase
        {
            get
            {
                return _selectedphase;
            }
            set
            {
                _selectedphase = value;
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

        /// <summary>
        /// The public setter replaces the collection instance outright, including with null.
        /// References taken earlier still point to the old collection, and no notice is raised.
        /// </summary>
        public ObservableCollectionEx<TestData61000414> TestDataCollections414
        {
            get
            {
                return _testdatacollectiec414;
            }
            set
            {
                _testdatacollectiec414 = value;
            }
        }
        #region FlatForm
        /// <summary>
        /// Backing field for TestDataCollections414, kept in this nested region with the column
        /// fields. Its position after the property that uses it has no effect in C#.
        /// </summary>
        private ObservableCollectionEx<TestData61000414> _testdatacollectiec414;
        private string _fstcolmn;
        private string _seccolmn;
        private string _trdcolmn;
        private string frthColmn;

        /// <summary>
        /// Fstcolmn, SecColmn, TrdColmn and ForthColmn are four independent strings. This class
        /// does not map them to the fields of the row type or to each other.
        /// </summary>
        public string Fstcolmn
        {
            get
            {
                return _fstcolmn;
            }
            set
            {
                _fstcolmn = value;
            }
        }

        public string SecColmn
        {
            get
            {
                return _seccolmn;
            }
            set
            {
                _seccolmn = value;
            }
        }

        public string TrdColmn
        {
            get
            {
                return _trdcolmn;
            }
            set
            {
                _trdcolmn = value;
            }
        }

        public string ForthColmn
        {
            get
            {
                return frthColmn;
            }
            set
            {
                frthColmn = value;
            }
        }

        #endregion

        #endregion
    }
}
