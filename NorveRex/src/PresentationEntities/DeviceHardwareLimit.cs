/*
 * Describes one hardware limit entry with display text, a numeric value, an enabled flag, a type
 * and a category. Text, Value and IsEnabled raise a notification on every set. Type and Category
 * are stored silently, so bindings to them do not update when they change.
 */
using PowerSeries.Core.Mvvm;

namespace NorveRex.PresentationEntities
{
    public class DeviceHardwareLimit : PropertyChangedBase
    {
        string text;
        private HardwareLimitType type;
        private HardwareLimitCateory _category;
        bool isEnabled;
        public string Text
        {
            get { return text; }
            set { text = value; RaisePropertyChanged("Text"); }
        }

        public HardwareLimitType Type
        {
            get { return type; }
            set { type = value; }
        }

        double _value;

        public double Value
        {
            get { return _value; }
            set { _value = value; RaisePropertyChanged("Value"); }
        }

        public HardwareLimitCateory Category
        {
            get { return _category; }
            set { _category = value; }
        }

        public bool IsEnabled
        {
            get { return isEnabled; }
            set { isEnabled = value; RaisePropertyChanged("IsEnabled"); }
        }
    }
}
