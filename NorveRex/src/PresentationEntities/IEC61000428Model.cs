using NorveRex.Views;
using PowerSeries.Core.Mvvm;
using PowerSeries.Core.Mvvm.Extensions;
using System.Xml.Serialization;

namespace NorveRex.PresentationEntities
{
    /// <summary>
    /// Settings of an EN/IEC 61000-4-28 frequency variation test as saved to and opened from a test file.
    /// </summary>
    [XmlRootAttribute("IEC61000428ModelSettings", Namespace = "", IsNullable = false)]
    public class IEC61000428Model : PropertyChangedBase
    {
        private string _operatorObservations;
        private double _nominalFreq;
        private double _nominalVoltage;
        private ObservableCollectionEx<UserData> _userDataCollections;
        private ObservableCollectionEx<TestData61000428> _testDataCollections;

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
        /// The nominal frequency (Hz).
        /// </summary>
        [XmlElement]
        public double NominalFreq
        {
            get { return _nominalFreq; }
            set
            {
                _nominalFreq = value;
                RaisePropertyChanged("NominalFreq");
            }
        }

        /// <summary>
        /// The nominal voltage (V).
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
        /// The frequency variation test rows.
        /// </summary>
        [XmlElement]
        public ObservableCollectionEx<TestData61000428> TestDataCollections
        {
            get { return _testDataCollections; }
            set
            {
                _testDataCollections = value;
                RaisePropertyChanged("TestDataCollections");
            }
        }

        public IEC61000428Model()
        {
            UserDataCollections = new ObservableCollectionEx<UserData>();
            TestDataCollections = new ObservableCollectionEx<TestData61000428>();
        }
    }
}
