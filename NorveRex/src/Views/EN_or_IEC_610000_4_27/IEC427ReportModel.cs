/*
 * Carries the values shown on one test report as plain data, with no logic of its own. Every
 * scalar value is a string, so numbers, times and units must already be formatted by whoever fills
 * the model. The constructor creates the three collections empty, so a view can enumerate them at
 * once. Their setters are public, though, and can replace them, even with null. Most properties
 * use explicit private backing fields declared at the end of the class; the later ones are
 * auto-properties.
 */
using System.Collections.Generic;
using NorveRex.PresentationEntities;
using PowerSeries.Core.Mvvm.Extensions;
using NorveRex.Views.TestStandards.Entities;

namespace NorveRex.Views.EN_or_IEC_610000_4_27
{
    public class IEC427ReportModel
    {
        /// <summary>
        /// Explicit get/set pairs like this one only store and return their field and raise no
        /// change notification, so a bound view sees values as they stand when it reads them.
        /// </summary>
        public string ReportPrintedDate
        {
            get
            {
                return this._reportprinteddate;
            }
            set
            {
                this._reportprinteddate = value;
            }
        }

        public string Version
        {
            get
            {
                return this._version;
            }
            set
            {
                this._version = value;
            }
        }

        public string TestResult
        {
            get
            {
                return this._testresult;
            }
            set
            {
                this._testresult = value;
            }
        }

        public string TestTimeStarted
        {
            get
            {
                return this._testtimestarted;
            }
            set
            {
                this._testtimestarted = value;
            }
        }

        public string TestTimeCompleted
        {
            get
            {
                return this._testtimecompleted;
            }
            set
            {
                this._testtimecompleted = value;
            }
        }

        public string SelectedTestFile
        {
            get
            {
                return this._selectedtestfile;
            }
            set
            {
                this._selectedtestfile = value;
            }
        }

        public string SelectedTestType
        {
            get
            {
                return this._selectedtesttype;
            }
            set
            {
                this._selectedtesttype = value;
            }
        }

        public string TestOperator
        {
            get
            {
                return this._testoperator;
            }
            set
            {
                this._testoperator = value;
            }
        }

        /// <summary>
        /// Backed by _testdsite; field names do not always match property names, so edits must
        /// follow the field each accessor actually uses.
        /// </summary>
        public string TestSite
        {
            get
            {
                return this._testdsite;
            }
            set
            {
                this._testdsite = value;
            }
        }

        public string TestStdEdition
        {
            get
            {
                return this._teststdedtition;
            }
            set
            {
                this._teststdedtition = value;
            }
        }

        public string NominalVolt
        {
            get
            {
                return this._nomvolt;
            }
            set
            {
                this._nomvolt = value;
            }
        }

        public string NominalFreq
        {
            get
            {
                return this._nomfreq;
            }
            set
            {
                this._nomfreq = value;
            }
        }

        public string Temprature
        {
            get
            {
                return this._temprature;
            }
            set
            {
                this._temprature = value;
            }
        }

        public string Humidity
        {
            get
            {
                return this._humidity;
            }
            set
            {
                this._humidity = value;
            }
        }

        public string Pressure
        {
            get
            {
                return this._pressure;
            }
            set
            {
                this._pressure = value;
            }
        }

        public string Comments
        {
            get
            {
                return this._comments;
            }
            set
            {
                this._comments = value;
            }
        }

        /// <summary>
        /// Stores into _observation, the singular field, not a field named after the property.
        /// </summary>
        public string Observations
        {
            get
            {
                return this._observation;
            }
            set
            {
                this._observation = value;
            }
        }

        public string EUT
        {
            get
            {
                return this._eut;
            }
            set
            {
                this._eut = value;
            }
        }

        public string EutClass
        {
            get
            {
                return this._eutClass;
            }
            set
            {
                this._eutClass = value;
            }
        }

        /// <summary>
        /// From here on the members are auto-properties; these four strings start as null, as do
        /// the fields above, until assigned.
        /// </summary>
        public string PeformanceCriterion { get; set; }

        public string NoOfUnbalancedSequences { get; set; }

        public string DelayBetweenSequences { get; set; }

        public string PreTestDelay { get; set; }

        /// <summary>
        /// TestNumbers and WaveformData are plain List&lt;T&gt;, which raise no change events when
        /// items are added.
        /// </summary>
        public List<OptionItem> TestNumbers { get; set; }

        public List<ReportGraph> WaveformData { get; set; }
        /// <summary>
        /// Holds the test-level rows as TestLevelDataIEC427 items, in the ObservableCollectionEx
        /// type from the PowerSeries MVVM extensions rather than a List&lt;T&gt;.
        /// </summary>
        public ObservableCollectionEx<TestLevelDataIEC427> TestLevelCollection { get; set; }


        /// <summary>
        /// Creates the three collections so none of them is null on a new model; the string
        /// properties are left null, not empty.
        /// </summary>
        public IEC427ReportModel()
        {
            TestNumbers = new List<OptionItem>();
            WaveformData = new List<ReportGraph>();
            TestLevelCollection = new ObservableCollectionEx<TestLevelDataIEC427>();
        }

        /// <summary>
        /// Backing fields for the explicit properties above; each is read and written only through
        /// its matching property in this class.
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

        private string _eutClass;
    }
}
