/*
 * Holds the selected test file and three parallel HarmonicsData collections, labelled A, B and C,
 * as a bindable model with an IEC32ModelSettings XML root. Each setter replaces the stored
 * reference and raises a notification named after the property, without an equality check. The
 * constructor gives all three collections empty instances, so they are non-null from the start,
 * while SelectedTestFile starts null.
 */
using NorveRex.Views;
using PowerSeries.Core.Mvvm;
using PowerSeries.Core.Mvvm.Extensions;
using System.Xml.Serialization;

namespace NorveRex.PresentationEntities
{
    [XmlRootAttribute("IEC32ModelSettings", Namespace = "", IsNullable = false)]
    public class IEC32Model : PropertyChangedBase
    {
        private OptionItem _selectedtestfile;
        private ObservableCollectionEx<HarmonicsData> _harmonicsdatacollectionA;
        private ObservableCollectionEx<HarmonicsData> _harmonicsdatacollectionB;
        private ObservableCollectionEx<HarmonicsData> _harmonicsdatacollectionC;

        /// <summary>
        /// This is the only property in the class marked [XmlElement]. The OptionItem reference is
        /// stored as given, including null.
        /// </summary>
        [XmlElement]
        public OptionItem SelectedTestFile
        {
            get
            {
                return _selectedtestfile;
            }
            set
            {
                _selectedtestfile = value;
                RaisePropertyChanged("SelectedTestFile");
            }
        }

        /// <summary>
        /// Replacing the collection raises HarmonicsDataCollectionA. Adding or removing items goes
        /// through the collection itself and never passes through this setter; B and C behave the
        /// same way.
        /// </summary>
        public ObservableCollectionEx<HarmonicsData> HarmonicsDataCollectionA
        {
            get
            {
                return _harmonicsdatacollectionA;
            }
            set
            {
                _harmonicsdatacollectionA = value;
                RaisePropertyChanged("HarmonicsDataCollectionA");
            }
        }

        public ObservableCollectionEx<HarmonicsData> HarmonicsDataCollectionB
        {
            get
            {
                return _harmonicsdatacollectionB;
            }
            set
            {
                _harmonicsdatacollectionB = value;
                RaisePropertyChanged("HarmonicsDataCollectionB");
            }
        }

        public ObservableCollectionEx<HarmonicsData> HarmonicsDataCollectionC
        {
            get
            {
                return _harmonicsdatacollectionC;
            }
            set
            {
                _harmonicsdatacollectionC = value;
                RaisePropertyChanged("HarmonicsDataCollectionC");
            }
        }

        public IEC32Model()
        {
            HarmonicsDataCollectionA = new ObservableCollectionEx<HarmonicsData>();
            HarmonicsDataCollectionB = new ObservableCollectionEx<HarmonicsData>();
            HarmonicsDataCollectionC = new ObservableCollectionEx<HarmonicsData>();
        }
    }
}
