/*
 * Holds the values for one F47 test report as plain settable properties. These cover header text
 * such as print date, version, result and times, setup text such as operator, site, edition,
 * nominal values and phase, ambient readings and free text, and the collection of TestDataF47
 * rows. Every value is a string except the row collection and TestMode, so callers format numbers
 * and dates before assigning them. Nothing here computes or validates; the class only carries what
 * a caller fills in.
 */
using NorveRex.PresentationEntities;
using PowerSeries.Core.Mvvm.Extensions;
using System;

namespace NorveRex.Views
{
    /// <summary>
    /// These setters raise no change notification, unlike TestDataF47, so a view bound to this
    /// object sees only the values present when it reads them. Assign everything before the report
    /// is shown.
    /// </summary>
    public class F47ReportModel
    {

        #region private datamembers
        /// <summary>
        /// Every string field starts as null until a caller sets it; no property substitutes an
        /// empty string.
        /// </summary>
        private string _reportprinteddate;
        private string _version;
        private string _eut;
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
        private string _fstcolmn;
        private string _seccolmn;
        private string _trdcolmn;
        private string frthColmn;

        /// <summary>
        /// Starts as null because the collection is not created here, so a caller must assign
        /// TestDataCollections411 before anything enumerates it.
        /// </summary>
        private ObservableCollectionEx<TestDataF47> _testdatacollectiec411;
        private bool _testmode;

        #endregion

        #region  public properties

        public string ReportPrintedDate { get { return _reportprinteddate; } set { _reportprinteddate = value; } }
        public string Version { get { return _version; } set { _version = value; } }
        public string EUT { get { return _eut; } set { _eut = value; } }
        public string TestResult { get { return _testresult; } set { _testresult = value; } }

        public string TestTimeStarted { get { return _testtimestarted; } set { _testtimestarted = value; } }
        public string TestTimeCompleted { get { return _testtimecompleted; } set { _testtimecompleted = value; } }
        public string SelectedTestFile { get { return _selectedtestfile; } set { _selectedtestfile = value; } }
        public string SelectedTestType { get { return _selectedtesttype; } set { _selectedtesttype = value; } }

        public string TestOperator { get { return _testoperator; } set { _testoperator = value; } }
        /// <summary>
        /// TestSite reads and writes _testdsite, and Observations writes _observation. Property
        /// names differ from their backing fields, so trace a value by property name.
        /// </summary>
        public string TestSite { get { return _testdsite; } set { _testdsite = value; } }
        public string TestStdEdition { get { return _teststdedtition; } set { _teststdedtition = value; } }
        public string NominalVolt { get { return _nomvolt; } set { _nomvolt = value; } }
        public string NominalFreq { get { return _nomfreq; } set { _nomfreq = value; } }
        public string SelectedPhase { get { return _selectedphase; } set { _selectedphase = value; } }

        public string Temprature { get { return _temprature; } set { _temprature = value; } }
        public string Humidity { get { return _humidity; } set { _humidity = value; } }
        public string Pressure { get { return _pressure; } set { _pressure = value; } }
        public string Comments { get { return _comments; } set { _comments = value; } }
        public string Observations { get { return _observation; } set { _observation = value; } }
        public string Fstcolmn { get { return _fstcolmn; } set { _fstcolmn = value; } }
        public string SecColmn { get { return _seccolmn; } set { _seccolmn = value; } }
        public string TrdColmn { get { return _trdcolmn; } set { _trdcolmn = value; } }
        public string ForthColmn { get { return frthColmn; } set { frthColmn = value; } }

        public ObservableCollectionEx<TestDataF47> TestDataCollections411 { get { return _testdatacollectiec411; } set { _testdatacollectiec411 = value; } }

        public bool TestMode { get { return _testmode; } set { _testmode = value; } }

        #endregion
    }
}
