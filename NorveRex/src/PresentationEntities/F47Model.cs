/*
 * Holds the editable settings of an F47 test as one object that UI bindings can watch and
 * XmlSerializer can persist: observation text, nominal frequency and voltage, a method choice, a
 * phase text and two item collections. Every setter stores the incoming value and then calls
 * RaisePropertyChanged with its own property name. No setter compares old and new values, so
 * assigning an equal value still raises. The constructor creates both collections empty, so a new
 * instance has no null collection until a caller assigns one.
 */
using NorveRex.Views;
using PowerSeries.Core.Mvvm;
using PowerSeries.Core.Mvvm.Extensions;
using System.Xml.Serialization;

namespace NorveRex.PresentationEntities
{
    /// <summary>
    /// XmlSerializer writes this type as an element named F47ModelSettings with no XML namespace.
    /// Reading the XML back requires that root name, and renaming the class does not change it.
    /// </summary>
    [XmlRootAttribute("F47ModelSettings", Namespace = "", IsNullable = false)]
    public class F47Model : PropertyChangedBase
    {
        private string _operatorobservations;
        private double _nominalfreq;
        private double _nominalVolt;
        private F47TestMethodSelection _testMethod;
        private string _testPhase;
        private ObservableCollectionEx<UserData> _userdatacollections;
        private ObservableCollectionEx<TestDataF47File> _testdatacollections;

        [XmlElement]
        public string OperatorObservations
        {
            get { return _operatorobservations; }
            set
            {
                _operatorobservations = value;
                // The string must match the property name exactly; a renamed property with a stale
                // string raises a notification that no binding listens for.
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
        public F47TestMethodSelection TestMethod
        {
            get { return _testMethod; }
            set
            {
                _testMethod = value;
                RaisePropertyChanged("TestMethod");
            }
        }

        [XmlElement]
        public string TestPhase
        {
            get { return _testPhase; }
            set
            {
                _testPhase = value;
                RaisePropertyChanged("TestPhase");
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
        /// This property has no [XmlElement], but XmlSerializer still picks up public read/write
        /// properties by default.
        /// </summary>
        public ObservableCollectionEx<TestDataF47File> TestDataCollections
        {
            get { return _testdatacollections; }
            set
            {
                _testdatacollections = value;
                RaisePropertyChanged("TestDataCollections");
            }
        }


        public F47Model()
        {
            UserDataCollections = new ObservableCollectionEx<UserData>();
            TestDataCollections = new ObservableCollectionEx<TestDataF47File>();
        }
    }
}
