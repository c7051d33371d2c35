/*
 * Describes a 61000-4-13 test in one shape that serves both the screen and the test file. Because
 * it derives from PropertyChangedBase, every setter announces its change to bindings.
 * XmlSerializer reads and writes it through the same public properties, under a root element whose
 * name is fixed as IEC61000413ModelSettings with no namespace, so renaming the class leaves the
 * file format unchanged. Scalar settings (observations, nominal frequency and voltage, EMC class)
 * sit beside row collections for user data, the chosen steps and the four level tables.
 */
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
        /// <summary>
        /// Backing fields. In the shown code they are assigned only inside the property setters, so
        /// every change made through the class raises PropertyChanged.
        /// </summary>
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
                // The string must equal the property name exactly, because bindings match on it;
                // renaming the property without this literal leaves those bindings stale.
                RaisePropertyChanged("OperatorObservations");
            }
        }

        /// <summary>
        /// The nominal frequency (Hz).
        /// </summary>
        [XmlElement]
        public double NominalFreq
        {
            // Element names in the file come from the property names, so renaming NominalFreq or
            // any sibling changes what a file must contain for that value to load.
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
            // With [XmlElement] on a collection, XmlSerializer writes each item as a repeated
            // UserDataCollections element directly under the root, with no wrapping element, so
            // the property name is also the item element name.
            get { return _userDataCollections; }
            set
            {
                _userDataCollections = value;
                RaisePropertyChanged("UserDataCollections");
            }
        }

        /// <summary>
        /// The EMC class of the equipment under test.
        /// </summary>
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

        /// <summary>
        /// The tests chosen to run.
        /// </summary>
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

        /// <summary>
        /// The frequency sweep levels.
        /// </summary>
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

        /// <summary>
        /// The individual harmonics levels.
        /// </summary>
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

        /// <summary>
        /// The inter-harmonics levels.
        /// </summary>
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

        /// <summary>
        /// The Meister curve levels.
        /// </summary>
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

        /// <summary>
        /// XmlSerializer needs this public parameterless constructor and runs it before reading the
        /// file's elements. The empty collections created here are therefore what any element
        /// missing from the file leaves behind.
        /// </summary>
        public IEC61000413Model()
        {
            // Assigned through the properties rather than the fields, so the constructor also
            // raises a change notification for each collection.
            UserDataCollections = new ObservableCollectionEx<UserData>();
            TestSetpSelection = new ObservableCollectionEx<OptionList413>();
            SweepFreqCollection = new ObservableCollectionEx<TestDataCollIEC413>();
            IndivisualHarmonicsCollections = new ObservableCollectionEx<TestDataCollIEC413>();
            InterHarmonicsCollection = new ObservableCollectionEx<TestDataCollIEC413>();
            MeisterCollection = new ObservableCollectionEx<TestDataCollIEC413>();
        }
    }
}
