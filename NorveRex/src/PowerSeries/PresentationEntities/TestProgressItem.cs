/*
 * One bindable line of test progress, holding its kind and its message text. Each setter raises
 * PropertyChanged with the property's name, so a bound list updates in place. A new item starts
 * with the kind's default value and a null message.
 */
using PowerSeries.Core.Mvvm;

namespace PowerSeries.PresentationEntities
{
    public class TestProgressItem : PropertyChangedBase
    {
        private TestProgressItemType itemType;
        public TestProgressItemType ItemType
        {
            get
            { return itemType; }
            set
            {
                itemType = value;
                RaisePropertyChanged("ItemType");
            }
        }

        private string _message;
        public string Message
        {
            get
            { return _message; }
            set
            {
                _message = value;
                RaisePropertyChanged("Message");
            }
        }


        public TestProgressItem() { }
    }
}
