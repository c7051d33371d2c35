using NorveRex.Views;
using PowerSeries.Core.Mvvm;
using PowerSeries.Core.Mvvm.Extensions;
using System.Xml.Serialization;

namespace NorveRex.PresentationEntities
{
    /// <summary>
    /// Settings of an EN/IEC 61000-4-29 DC dips and variations test as saved to and opened from a test file.
    /// </summary>
    [XmlRootAttribute("IEC61000429ModelSettings", Namespace = "", IsNullable = false)]
    public class IEC61000429Model : PropertyChangedBase
    {
        private string _operatorObservations;
        private double _nominalVoltage;
        private double _preTestDelay;
        private ObservableCollectionEx<UserData> _userDataCollections;
        private ObservableCollectionEx<TestData61000429Dips> _testDataCollectionsDips;
        private ObservableCollectionEx<TestData61000429Vars> _testDataCollectionsVars;

        /// <summary>
        /// The operator's observations for the report.
        /// </summary>
        [XmlElement]
        public string OperatorObservations
        {
            get { return _operatorObservations; }
            set
            {
                _operatorObservations = value;
                RaisePropertyChanged("OperatorObservations");
            }
        }

        /// <summary>
        /// The nominal DC voltage (V).
        /// </summary>
        [XmlElement]
        public double NominalVoltage
        {
            get { return _nominalVoltage; }
            set
            {
                _nominalVoltage = value;
                RaisePropertyChanged("NominalVoltage");
            }
        }

        /// <summary>
        /// The delay before the test (s).
        /// </summary>
        [XmlElement]
        public double PreTestDelay
        {
            get { return _preTestDelay; }
            set
            {
                _preTestDelay = value;
                RaisePropertyChanged("PreTestDelay");
            }
        }

        /// <summary>
        /// The user data rows of the report.
        /// </summary>
        [XmlElement]
        public ObservableCollectionEx<UserData> UserDataCollections
        {
            get { return _userDataCollections; }
            set
            {
                _userDataCollections = value;
                RaisePropertyChanged("UserDataCollections");
            }
        }

        /// <summary>
        /// The dips and interruptions test rows.
        /// </summary>
        [XmlElement]
        public ObservableCollectionEx<TestData61000429Dips> TestDataCollectionsDips
        {
            get { return _testDataCollectionsDips; }
            set
            {
                _testDataCollectionsDips = value;
                RaisePropertyChanged("TestDataCollectionsDips");
            }
        }

        /// <summary>
        /// The voltage variation test rows.
        /// </summary>
        [XmlElement]
        public ObservableCollectionEx<TestData61000429Vars> TestDataCollectionsVars
        {
            get { return _testDataCollectionsVars; }
            set
            {
                _testDataCollectionsVars = value;
                RaisePropertyChanged("TestDataCollectionsVars");
            }
        }

        public IEC61000429Model()
        {
            UserDataCollections = new ObservableCollectionEx<UserData>();
            TestDataCollectionsDips = new ObservableCollectionEx<TestData61000429Dips>();
            TestDataCollectionsVars = new ObservableCollectionEx<TestData61000429Vars>();
        }
    }
}
