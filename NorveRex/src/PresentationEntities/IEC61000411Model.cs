/*
 * Keeps observation text, nominal frequency and voltage, user data and a TestData61000411
 * collection for one test configuration, in a form that bindings can observe and XmlSerializer can
 * read and write. Each setter overwrites its field and raises RaisePropertyChanged under the
 * property's name, even when the value is unchanged. Both collections are created empty in the
 * constructor, so consumers can add items without a null check.
 */
using NorveRex.Views;
using PowerSeries.Core.Mvvm;
using PowerSeries.Core.Mvvm.Extensions;
using System.Xml.Serialization;

namespace NorveRex.PresentationEntities
{
    /// <summary>
    /// The root element is IEC61000411ModelSettings with an empty namespace. XML saved under a
    /// different root name fails to deserialize into this type.
    /// </summary>
    [XmlRootAttribute("IEC61000411ModelSettings", Namespace = "",IsNullable = false)]
     public class IEC61000411Model : PropertyChangedBase
      {
        private string _operatorobservations;
        private double _nominalfreq;
        private double _nominalVolt;
        private ObservableCollectionEx<UserData> _userdatacollections;
        private ObservableCollectionEx<TestData61000411> _testdatacollections;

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
        /// This property has no [XmlElement] attribute, yet XmlSerializer still includes public
        /// read/write properties by default. Replacing the collection notifies under
        /// TestDataCollections.
        /// </summary>
        public ObservableCollectionEx<TestData61000411> TestDataCollections
        {
            get { return _testdatacollections; }
            set
            {
                _testdatacollections = value;
                RaisePropertyChanged("TestDataCollections");
            }
        }

        public IEC61000411Model()
        {
            UserDataCollections = new ObservableCollectionEx<UserData>();
            TestDataCollections = new ObservableCollectionEx<TestData61000411>();
        }
    }
}
