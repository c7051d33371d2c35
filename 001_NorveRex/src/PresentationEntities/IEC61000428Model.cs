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
