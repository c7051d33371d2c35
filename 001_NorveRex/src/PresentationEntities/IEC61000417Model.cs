using NorveRex.Views;
using PowerSeries.Core.Mvvm;
using PowerSeries.Core.Mvvm.Extensions;
using System.Xml.Serialization;

namespace NorveRex.PresentationEntities
{
    /// <summary>
    /// Settings of an EN/IEC 61000-4-17 DC ripple test as saved to and opened from a test file.
    /// </summary>
    [XmlRootAttribute("IEC61000417ModelSettings", Namespace = "", IsNullable = false)]
    public class IEC61000417Model : PropertyChangedBase
    {
        private string _operatorObservations;
        private double _nominalVoltage;
        private ObservableCollectionEx<UserData> _userDataCollections;
        private double _rippleFrequency;
        private double _testLevel;
        private double _testTime;
        private int _preTestTime;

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
        /// The ripple frequency (Hz).
        /// </summary>
        [XmlElement]
        public double RippleFrequency
        {
            get { return _rippleFrequency; }
            set
            {
                _rippleFrequency = value;
                RaisePropertyChanged("RippleFrequency");
            }
        }

        /// <summary>
        /// The ripple level (% of the nominal voltage).
        /// </summary>
        [XmlElement]
        public double TestLevel
        {
            get { return _testLevel; }
            set
            {
                _testLevel = value;
                RaisePropertyChanged("TestLevel");
            }
        }

        /// <summary>
        /// The test time (s).
        /// </summary>
        [XmlElement]
        public double TestTime
        {
            get { return _testTime; }
            set
            {
                _testTime = value;
                RaisePropertyChanged("TestTime");
            }
        }

        /// <summary>
        /// The delay before the test (s).
        /// </summary>
        [XmlElement]
        public int PreTestTime
        {
            get { return _preTestTime; }
            set
            {
                _preTestTime = value;
                RaisePropertyChanged("PreTestTime");
            }
        }

        public IEC61000417Model()
        {
            UserDataCollections = new ObservableCollectionEx<UserData>();
        }
    }
}
