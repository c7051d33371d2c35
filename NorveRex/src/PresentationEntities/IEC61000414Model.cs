/*
 * Bundles the settings for one test configuration: observation text, nominal frequency and
 * voltage, user data and a TestData61000414 collection. The object can be bound in the UI and
 * serialized with XmlSerializer under an IEC61000414ModelSettings root. Setters assign their field
 * and then raise a notification carrying the property's own name, with no check for an unchanged
 * value.
 */
using NorveRex.Views;
using PowerSeries.Core.Mvvm;
using PowerSeries.Core.Mvvm.Extensions;
using System.Xml.Serialization;

namespace NorveRex.PresentationEntities
{
    [XmlRootAttribute("IEC61000414ModelSettings", Namespace = "", IsNullable = false)]
    public class IEC61000414Model : PropertyChangedBase
    {
        private string _operatorobservations;
        private double _nominalfreq;
        private double _nominalVolt;
        private ObservableCollectionEx<UserData> _userdatacollections;
        private ObservableCollectionEx<TestData61000414> _testdatacollections;

        [XmlElement]
        public string OperatorObservations
        {
            get { return _operatorobservations; }
            set
            {
                _operatorobservations = value;
                RaisePropertyChanged("OperatorObservations");
            }
        }

        [XmlElement]
        public double NominalFreq
        {
            get { return _nominalfreq; }
            set
            {
                _nominalfreq = value;
                RaisePropertyChanged("NominalFreq");
            }
        }

        [XmlElement]
        public double NominalVoltage
        {
            get { return _nominalVolt; }
            set
            {
                _nominalVolt = value;
                RaisePropertyChanged("NominalVoltage");
            }
        }

        [XmlElement]
        public ObservableCollectionEx<UserData> UserDataCollections
        {
            get { return _userdatacollections; }
            set
            {
                _userdatacollections = value;
                RaisePropertyChanged("UserDataCollections");
            }
        }

        /// <summary>
        /// This property has no [XmlElement], but XmlSerializer includes public read/write
        /// properties by default.
        /// </summary>
        public ObservableCollectionEx<TestData61000414> TestDataCollections
        {
            get { return _testdatacollections; }
            set
            {
                _testdatacollections = value;
                RaisePropertyChanged("TestDataCollections");
            }
        }

        /// <summary>
        /// Creating both collections here means a new model, including one that XmlSerializer
        /// builds through this parameterless constructor, starts with empty collections rather than
        /// null.
        /// </summary>
        public IEC61000414Model()
        {
            UserDataCollections = new ObservableCollectionEx<UserData>();
            TestDataCollections = new ObservableCollectionEx<TestData61000414>();
        }
    }
}
