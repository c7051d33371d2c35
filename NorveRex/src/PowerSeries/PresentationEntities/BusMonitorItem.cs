/*
 * One bindable entry in a bus monitor list, holding its kind, its text and an error flag. Each
 * setter raises PropertyChanged with the property's name, so a bound view refreshes. A new item
 * starts with the kind at its enum default, null text and HasError false.
 */
using NorveRex.PresentationEntities.Enums;
using PowerSeries.Core.Mvvm;

namespace PowerSeries.PresentationEntities
{
    public class BusMonitorItem : PropertyChangedBase
    {
        private BusMonitorItemType itemType;
        public BusMonitorItemType ItemType
        {
            get
            { return itemType; }
            set
            {
                itemType = value;
                RaisePropertyChanged("ItemType");
            }
        }

        private string busMonitorItemData;
        public string BusMonitorItemData
        {
            get
            { return busMonitorItemData; }
            set
            {
                busMonitorItemData = value;
                RaisePropertyChanged("BusMonitorItemData");
            }
        }

        private bool _hasError;
        public bool HasError
        {
            get { return _hasError; }
            set
            {
                _hasError = value;
                RaisePropertyChanged("HasError");
            }
        }

        public BusMonitorItem()
        {
        }
    }
}
