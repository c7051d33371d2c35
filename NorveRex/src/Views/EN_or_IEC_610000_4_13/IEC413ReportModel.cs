/*
 * Stores everything one report shows: header, environment, and operator text; a selection and
 * status string for each test section; dwell, pause, and level settings; and ten row collections.
 * Every scalar is a string with its own private field or auto-property, and nothing here parses,
 * checks, or formats values, so whatever text a caller assigns is exactly what a reader gets back.
 * The constructor creates all ten collections (three of THDDataIEC413, four of TestDataCollIEC413,
 * three of ResonanceDataIEC413), so a new instance has empty collections, while every string
 * starts null. The class has no base type and no event, so it announces neither scalar changes nor
 * collection replacements, and a caller must fill it before a reader takes values out.
 */
using NorveRex.PresentationEntities;
using NorveRex.Views.EN_or_IEC_610000_4_29;
using PowerSeries.Core.Mvvm.Extensions;

namespace NorveRex.Views.EN_or_IEC_610000_4_13
{
    public class IEC413ReportModel
    {
        #region Fields
        /// <summary>
        /// Backing stores for the string properties below. Each starts null and is touched only by
        /// its matching property, so a reader must handle null for any value the caller never set.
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
        private string _temprature;
        private string _humidity;
        private string _pressure;
        private string _comments;
        private string _observation;
        private string _eut;
        private string _fcuvselected;
        private string _fcuvstatus;
        private string _owsselected;
        private string _owsstatus;
        private string _sweepselected;
        private string _sweepstatus;
        private string _harmonoicsselected;
        private string _harmonicsstatus;
        private string _meisterselected;
        private string _meisterstatus;
        private string _promptselected;
        private string _iec725selected;
        private string _voltagedisselected;
        private string _regchecksel;
        private string _fdwell;
        /// <summary>
        /// These three fields back Fpause, Flevel and SDwell. Declaring them on one line only gives
        /// them the same string type and the same null starting value.
        /// </summary>
        private string fpause,flevel,sdwell;
        private string _spause;
        #endregion
        #region .ctor
        /// <summary>
        /// Creates all ten collections up front so a freshly built model never hands out a null
        /// collection. The assignments go through the properties into fields declared at the end of
        /// the class, which C# allows regardless of member order.
        /// </summary>
        public IEC413ReportModel()
        {
            THDCollectionA = new ObservableCollectionEx<THDDataIEC413>();
            THDCollectionB = new ObservableCollectionEx<THDDataIEC413>();
            THDCollectionC = new ObservableCollectionEx<THDDataIEC413>();

            SweepFreqCollection = new ObservableCollectionEx<TestDataCollIEC413>();
            IndivisualHarmonicsCollections = new ObservableCollectionEx<TestDataCollIEC413>();
            InterHarmonicsCollection= new ObservableCollectionEx<TestDataCollIEC413>();
            MeisterCollection = new ObservableCollectionEx<TestDataCollIEC413>();

            ResCollectionA = new ObservableCollectionEx<ResonanceDataIEC413>();
            ResCollectionB = new ObservableCollectionEx<ResonanceDataIEC413>();
            ResCollectionC = new ObservableCollectionEx<ResonanceDataIEC413>();
        }

        #endregion
        #region Common
        /// <summary>
        /// Kept as text rather than DateTime, so the caller's chosen format is what the report
        /// receives. There is no conversion on read or write.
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

        /// <summary>
        /// A preformatted string, like TestTimeCompleted. The model never compares the two, so
        /// nothing here makes completion follow start.
        /// </summary>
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
        /// Numeric settings such as this one and NominalFreq are strings, so units and decimal
        /// separators are whatever the caller wrote. No culture handling applies in this class.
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
        /// Temprature, Humidity and Pressure are free text like the rest of the header. No range or
        /// unit is enforced.
        /// </summary>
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
        #endregion
        #region FCUV
        /// <summary>
        /// Section selections are strings, not bool, so a reader has to compare text. This class
        /// does not restrict which strings mean selected.
        /// </summary>
        public string FcuvSelected
        {
            get
            {
                return _fcuvselected;
            }
            set
            {
                _fcuvselected = value;
            }
        }

        /// <summary>
        /// Paired with FcuvSelected but stored separately. The model does not link the two, so a
        /// status can be present whatever the selection text says.
        /// </summary>
        public string FcuvStatus
        {
            get
            {
                return _fcuvstatus;
            }
            set
            {
                _fcuvstatus = value;
            }
        }
        #endregion
        #region ows
        public string OwsSelected
        {
            get
            {
                return _owsselected;
            }
            set
            {
                _owsselected = value;
            }
        }

        public string OwsStatus
        {
            get
            {
                return _owsstatus;
            }
            set
            {
                _owsstatus = value;
            }
        }
        #endregion
        #region sweep
        public string SweepSelected
        {
            get
            {
                return _sweepselected;
            }
            set
            {
                _sweepselected = value;
            }
        }

        public string SweepStatus
        {
            get
            {
                return _sweepstatus;
            }
            set
            {
                _sweepstatus = value;
            }
        }
        /// <summary>
        /// An auto-property with its own hidden store. It and sweepdwell in the Prompt region are
        /// separate values, so writing one leaves the other unchanged.
        /// </summary>
        public string Sweepfreqdwell { get; set; }
        #endregion
        #region harmonics
        public string HarmonicsSelected
        {
            get
            {
                return _harmonoicsselected;
            }
            set
            {
                _harmonoicsselected = value;
            }
        }

        public string HarmonicsStatus
        {
            get
            {
                return _harmonicsstatus;
            }
            set
            {
                _harmonicsstatus = value;
            }
        }
        /// <summary>
        /// Harm3, Phase3, Harm5 and Phase5 are four independent text values. They have no link to
        /// the THD collections that follow, so changing rows there does not update them.
        /// </summary>
        public string Harm3 { get; set; }
        public string Phase3{ get; set; }
        public string Harm5 { get; set; }
        public string Phase5 { get; set; }
        /// <summary>
        /// Each suffix pairs a summary string (VtdhA, VtdhB, VtdhC) with its own collection. The
        /// three collections are distinct instances from the constructor, so rows added to one
        /// never appear in another.
        /// </summary>
        public string VtdhA { get; set; }
        /// <summary>
        /// The setter swaps the instance silently. Code that kept a reference to the old collection
        /// keeps working on it, and assigning null leaves later readers with nothing to enumerate.
        /// </summary>
        public ObservableCollectionEx<THDDataIEC413> THDCollectionA
        {
            get
            {
                return _thdCollectionA;
            }
            set
            {
                _thdCollectionA = value;
            }
        }

        public string VtdhB { get; set; }
        public ObservableCollectionEx<THDDataIEC413> THDCollectionB
        {
            get
            {
                return _thdCollectionB;
            }
            set
            {
                _thdCollectionB = value;
            }
        }
        
        public string VtdhC { get; set; }
        public ObservableCollectionEx<THDDataIEC413> THDCollectionC
        {
            get
            {
                return _thdCollectionC;
            }
            set
            {
                _thdCollectionC = value;
            }
        }
        #endregion
        #region MEISTER
        public string MeisterSelected
        {
            get
            {
                return _meisterselected;
            }
            set
            {
                _meisterselected = value;
            }
        }

        public string MeisterStatus
        {
            get
            {
                return _meisterstatus;
            }
            set
            {
                _meisterstatus = value;
            }
        }
        #endregion
        #region Prompt
        public string PromptSelected
        {
            get
            {
                return _promptselected;
            }
            set
            {
                _promptselected = value;
            }
        }
        public string sweepdwell { get; set; }

        /// <summary>
        /// The first of four collections sharing the TestDataCollIEC413 row type. Each sits beside
        /// its own dwell and pause strings (sweepdwell here, then Indidwell/Indipause,
        /// Interdwell/Interpause, Misterdwell/Misterpause), and the model ties none of those
        /// strings to the rows.
        /// </summary>
        public ObservableCollectionEx<TestDataCollIEC413> SweepFreqCollection
        {
            get
            {
                return _sweepFreqcollection;
            }
            set
            {
                _sweepFreqcollection = value;
            }
        }
        public string Indidwell { get; set; }
        public string Indipause { get; set; }

        /// <summary>
        /// Replacing this collection through the setter is not announced, the same as for the other
        /// collections. Add rows to the existing instance when a reader may already hold it.
        /// </summary>
        public ObservableCollectionEx<TestDataCollIEC413> IndivisualHarmonicsCollections
        {
            get
            {
                return _indivisualharmonicscollections;
            }
            set
            {
                _indivisualharmonicscollections = value;
            }
        }
        public string Interdwell { get; set; }
        public string Interpause { get; set; }

        public ObservableCollectionEx<TestDataCollIEC413> InterHarmonicsCollection
        {
            get
            {
                return _interharmonicscollection;
            }
            set
            {
                _interharmonicscollection = value;
            }
        }
        public string Misterdwell { get; set; }
        public string Misterpause { get; set; }

        public ObservableCollectionEx<TestDataCollIEC413> MeisterCollection
        {
            get
            {
                return _meistercollection;
            }
            set
            {
                _meistercollection = value;
            }
        }
        #endregion
        #region IEC 61000-2-5
        /// <summary>
        /// IEC725Selected, VoltageDisSelected and RegCheckSelected carry selection text only. They
        /// are independent, so several may read as selected at once.
        /// </summary>
        public string IEC725Selected
        {
            get
            {
                return _iec725selected;
            }
            set
            {
                _iec725selected = value;
            }
        }

        public string VoltageDisSelected
        {
            get
            {
                return _voltagedisselected;
            }
            set
            {
                _voltagedisselected = value;
            }
        }

        public string RegCheckSelected
        {
            get
            {
                return _regchecksel;
            }
            set
            {
                _regchecksel = value;
            }
        }

        /// <summary>
        /// Fdwell, Fpause, Flevel, SDwell and Spause are five independent text settings. The model
        /// applies no ordering, range, or unit rules between dwell, pause and level.
        /// </summary>
        public string Fdwell
        {
            get
            {
                return _fdwell;
            }
            set
            {
                _fdwell = value;
            }
        }

       

        public string Fpause
        {
            get
            {
                return fpause;
            }
            set
            {
                fpause = value;
            }
        }

        public string Flevel
        {
            get
            {
                return flevel;
            }
            set
            {
                flevel = value;
            }
        }

        public string SDwell
        {
            get
            {
                return sdwell;
            }
            set
            {
                sdwell = value;
            }
        }

        public string Spause
        {
            get
            {
                return _spause;
            }
            set
            {
                _spause = value;
            }
        }
        #endregion
        #region collections
        /// <summary>
        /// Three resonance collections, one per suffix, created in the constructor. Like the
        /// others, the public setter can replace them or set them to null without notice.
        /// </summary>
        public ObservableCollectionEx<ResonanceDataIEC413> ResCollectionA
        {
            get
            {
                return _rescollectionA;
            }
            set
            {
                _rescollectionA = value;
            }
        }
        public ObservableCollectionEx<ResonanceDataIEC413> ResCollectionB
        {
            get
            {
                return _rescollectionB;
            }
            set
            {
                _rescollectionB = value;
            }
        }
        public ObservableCollectionEx<ResonanceDataIEC413> ResCollectionC
        {
            get
            {
                return _rescollectionC;
            }
            set
            {
                _rescollectionC = value;
            }
        }
        #endregion
        #region Collections
        /// <summary>
        /// Backing fields for the ten collection properties, declared after the properties that use
        /// them. They are assigned once by the constructor and change after that only if a setter
        /// replaces them.
        /// </summary>
        private ObservableCollectionEx<THDDataIEC413> _thdCollectionA;
        private ObservableCollectionEx<THDDataIEC413> _thdCollectionB;
        private ObservableCollectionEx<THDDataIEC413> _thdCollectionC;
        private ObservableCollectionEx<TestDataCollIEC413> _sweepFreqcollection;
        private ObservableCollectionEx<TestDataCollIEC413> _indivisualharmonicscollections;
        private ObservableCollectionEx<TestDataCollIEC413> _interharmonicscollection;
        private ObservableCollectionEx<TestDataCollIEC413> _meistercollection;
        private ObservableCollectionEx<ResonanceDataIEC413> _rescollectionA;
        private ObservableCollectionEx<ResonanceDataIEC413> _rescollectionB;
        private ObservableCollectionEx<ResonanceDataIEC413> _rescollectionC;


        #endregion
    }
}
