/*
 * Plain settings for the IEC 61000-4-27 test that XmlSerializer can save to a test file and load
 * back, under the root element IEC61000427ModelSettings with an empty namespace. It carries the
 * timing and sequence counts, the EUT EMC class as text, operator observations, the test-number
 * options, the test level rows and user data. Unlike the view model, none of its properties raise
 * change notifications, so values must be copied between the two in code.
 */
using System.Xml.Serialization;
using System.Collections.Generic;
using PowerSeries.Core.Mvvm.Extensions;
using NorveRex.PresentationEntities;

namespace NorveRex.Views
{
    /// <summary>
    /// class to handle the parameter values for IEC61000 427.
    /// This class can be used for both save/loading of test file.
    /// </summary>
    [XmlRoot("IEC61000427ModelSettings", Namespace = "", IsNullable = false)]
    public class IEC61000427Model
    {
        /// <summary>
        /// Stored as free text rather than the EUTEMCClass enum that the view model's options use,
        /// so a conversion is needed in each direction.
        /// </summary>
        private string _eutEmcClass;
        private int _preTestDelay;
        private int _delayBtwnSequence;
        private int _noOfUnbalanceSequence;
        private string _operatorobservations;
        private List<OptionItem> _testNumbers;
        private ObservableCollectionEx<TestLevelDataIEC427> _testLevelCollection;
        private UserData _userdatacollections;

        [XmlElement]
        public int NoOfUnbalanceSequence
        {
            get { return _noOfUnbalanceSequence; }
            set { _noOfUnbalanceSequence = value; }
        }
        [XmlElement]
        public int DelayBtwnSequence
        {
            get { return _delayBtwnSequence; }
            set { _delayBtwnSequence = value; }
        }
        [XmlElement]
        public int PreTestDelay
        {
            get { return _preTestDelay; }
            set { _preTestDelay = value; }
        }
        [XmlElement]
        public string EutEmcClass
        {
            get { return _eutEmcClass; }
            set { _eutEmcClass = value; }
        }
        [XmlElement]
        public string OperatorObservations
        {
            get { return _operatorobservations; }
            set { _operatorobservations = value; }
        }
        /// <summary>
        /// This property has no [XmlElement], but XmlSerializer still writes public read/write
        /// properties under their own name unless they carry [XmlIgnore].
        /// </summary>
        public List<OptionItem> TestNumbers
        {
            get { return _testNumbers; }
            set { _testNumbers = value; }
        }
        [XmlElement]
        public ObservableCollectionEx<TestLevelDataIEC427> TestLevelCollection
        {
            get { return _testLevelCollection; }
            set { _testLevelCollection = value; }
        }

        [XmlElement]
        public UserData UserDataCollections
        {
            get { return _userdatacollections; }
            set { _userdatacollections = value; }
        }
        /// <summary>
        /// XmlSerializer requires this parameterless constructor. It creates an empty level
        /// collection and user data so that a new model never holds nulls there, but it leaves
        /// TestNumbers null.
        /// </summary>
        public IEC61000427Model()
        {
            TestLevelCollection = new ObservableCollectionEx<TestLevelDataIEC427>();
            UserDataCollections = new UserData();
        }
    }
}
