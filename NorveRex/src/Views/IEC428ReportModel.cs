/*
 * Holds the values for one report as plain properties, each reading and writing its own private
 * field with no checks, conversion or change notification. Every member is a string except one, a
 * collection of TestData61000428 rows, so dates, times, nominal values and readings are kept as
 * text in whatever format the caller supplies. No constructor or initializer assigns anything, so
 * every member is null until a caller sets it. The order in which members are set does not matter.
 */
using System;
using PowerSeries.Core.Mvvm.Extensions;

namespace NorveRex.Views
{
    public class IEC428ReportModel
    {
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
        /// <summary>
        /// The getter returns whatever was last assigned, including null, because nothing here
        /// creates an empty collection; code that enumerates the rows must assign a collection
        /// first or handle null.
        /// </summary>
        private ObservableCollectionEx<TestData61000428> _testdatacollectiec428;

        /// <summary>
        /// The four column strings are stored independently, and nothing ties them to the number or
        /// content of the rows in the collection above.
        /// </summary>
        private string _fstcolmn;
        private string _seccolmn;
        private string _trdcolmn;
        /// <summary>
        /// Unlike its neighbours, this field has no leading underscore; the ForthColmn property
        /// reads and writes it.
        /// </summary>
        private string frthColmn;

        public string ReportPrintedDate
        {
            get { return _reportprinteddate; }
            set { _reportprinteddate = value; }
        }

        public string Version
        {
            get { return _version; }
            set { _version = value; }
        }


        public string TestResult
        {
            get { return _testresult; }
            set { _testresult = value; }
        }

        /// <summary>
        /// Start and completion times are separate strings, and nothing checks that one comes
        /// before the other.
        /// </summary>
        public string TestTimeStarted
        {
            get { return _testtimestarted; }
            set { _testtimestarted = value; }
        }


        public string TestTimeCompleted
        {
            get { return _testtimecompleted; }
            set { _testtimecompleted = value; }
        }


        public string SelectedTestFile
        {
            get { return _selectedtestfile; }
            set { _selectedtestfile = value; }
        }

        public string SelectedTestType
        {
            get { return _selectedtesttype; }
            set { _selectedtesttype = value; }
        }


        public string TestOperator
        {
            get { return _testoperator; }
            set { _testoperator = value; }
        }

        /// <summary>
        /// Backed by _testdsite, whose spelling differs from the property name, so a search for one
        /// name will not find the other.
        /// </summary>
        public string TestSite
        {
            get { return _testdsite; }
            set { _testdsite = value; }
        }


        /// <summary>
        /// Backed by _teststdedtition, another field spelled differently from its property.
        /// </summary>
        public string TestStdEdition
        {
            get { return _teststdedtition; }
            set { _teststdedtition = value; }
        }

        /// <summary>
        /// Nominal voltage and frequency are stored as text and are never parsed or range-checked
        /// here.
        /// </summary>
        public string NominalVolt
        {
            get { return _nomvolt; }
            set { _nomvolt = value; }
        }


        public string NominalFreq
        {
            get { return _nomfreq; }
            set { _nomfreq = value; }
        }

        public string SelectedPhase
        {
            get { return _selectedphase; }
            set { _selectedphase = value; }
        }


        public string Temprature
        {
            get { return _temprature; }
            set { _temprature = value; }
        }


        public string Humidity
        {
            get { return _humidity; }
            set { _humidity = value; }
        }

        public string Pressure
        {
            get { return _pressure; }
            set { _pressure = value; }
        }


        public string Comments
        {
            get { return _comments; }
            set { _comments = value; }
        }

        /// <summary>
        /// The plural property is backed by the singular field _observation.
        /// </summary>
        public string Observations
        {
            get { return _observation; }
            set { _observation = value; }
        }

        public string EUT
        {
            get { return _eut; }
            set { _eut = value; }
        }

        public ObservableCollectionEx<TestData61000428> TestDataCollections428
        {
            get { return _testdatacollectiec428; }
            set { _testdatacollectiec428 = value; }
        }

        public string Fstcolmn
        {
            get { return _fstcolmn; }
            set { _fstcolmn = value; }
        }


        public string SecColmn
        {
            get { return _seccolmn; }
            set { _seccolmn = value; }
        }

        public string TrdColmn
        {
            get { return _trdcolmn; }
            set { _trdcolmn = value; }
        }

        public string ForthColmn
        {
            get { return frthColmn; }
            set { frthColmn = value; }
        }


    }
}
