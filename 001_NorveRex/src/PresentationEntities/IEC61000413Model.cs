using NorveRex.Views;
using PowerSeries.Core.Mvvm;
using PowerSeries.Core.Mvvm.Extensions;
using System.Xml.Serialization;

namespace NorveRex.PresentationEntities
{
    /// <summary>
    /// Settings of an EN/IEC 61000-4-13 harmonics and interharmonics test as saved to and opened from a test file.
    /// </summary>
    [XmlRootAttribute("IEC61000413ModelSettings", Namespace = "", IsNullable = false)]
    public class IEC61000413Model : PropertyChangedBase
    {
        private string _operatorObservations;
        private double _nominalFreq;
        private double _nominalVoltage;
        private ObservableCollectionEx<UserData> _userDataCollections;
        private string _eutEmcClass;
        private ObservableCollectionEx<OptionList413> _testSetpSelection;
        private ObservableCollectionEx<TestDataCollIEC413> _sweepFreqCollection;
        private ObservableCollectionEx<TestDataCollIEC413> _indivisualHarmonicsCollections;
        private ObservableCollectionEx<TestDataCollIEC413> _interHarmonicsCollection;
        private ObservableCollectionEx<TestDataCollIEC413> _meisterCollection;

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
        public string EutEmcClass
        {
            get { return _eutEmcClass; }
            set
            {
                _eutEmcClass = value;
                RaisePropertyChanged("EutEmcClass");
            }
        }

        [XmlElement]
        public ObservableCollectionEx<OptionList413> TestSetpSelection
        {
            get { return _testSetpSelection; }
            set
            {
                _testSetpSelection = value;
                RaisePropertyChanged("TestSetpSelection");
            }
        }

        [XmlElement]
        public ObservableCollectionEx<TestDataCollIEC413> SweepFreqCollection
        {
            get { return _sweepFreqCollection; }
            set
            {
                _sweepFreqCollection = value;
                RaisePropertyChanged("SweepFreqCollection");
            }
        }

        [XmlElement]
        public ObservableCollectionEx<TestDataCollIEC413> IndivisualHarmonicsCollections
        {
            get { return _indivisualHarmonicsCollections; }
            set
            {
                _indivisualHarmonicsCollections = value;
                RaisePropertyChanged("IndivisualHarmonicsCollections");
            }
        }

        [XmlElement]
        public ObservableCollectionEx<TestDataCollIEC413> InterHarmonicsCollection
        {
            get { return _interHarmonicsCollection; }
            set
            {
                _interHarmonicsCollection = value;
                RaisePropertyChanged("InterHarmonicsCollection");
            }
        }

        [XmlElement]
        public ObservableCollectionEx<TestDataCollIEC413> MeisterCollection
        {
            get { return _meisterCollection; }
            set
            {
                _meisterCollection = value;
                RaisePropertyChanged("MeisterCollection");
            }
        }

        public IEC61000413Model()
        {
            UserDataCollections = new ObservableCollectionEx<UserData>();
            TestSetpSelection = new ObservableCollectionEx<OptionList413>();
            SweepFreqCollection = new ObservableCollectionEx<TestDataCollIEC413>();
            IndivisualHarmonicsCollections = new ObservableCollectionEx<TestDataCollIEC413>();
            InterHarmonicsCollection = new ObservableCollectionEx<TestDataCollIEC413>();
            MeisterCollection = new ObservableCollectionEx<TestDataCollIEC413>();
        }
    }
}
