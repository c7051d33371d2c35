/*
 * A bindable wrapper for one UI value that keeps the value together with its display name and its
 * visibility and enabled flags. Each property setter raises a change notification named after that
 * property.
 */
using PowerSeries.Core.Mvvm;

namespace NorveRex.Views
{
    public class UISetting<T> : PropertyChangedBase
    {

        string name;
        T _value;
        bool isEnabled;
        bool isVisible;
        /// <summary>
        /// New settings start visible and enabled. Name stays null and Value stays default(T) until
        /// they are assigned.
        /// </summary>
        public UISetting()
        {
            IsVisible = true;
            IsEnabled = true;
        }
        public string Name
        {
            get { return name; }
            set
            {
                name = value;
                RaisePropertyChanged("Name");
            }
        }
        public T Value
        {
            get { return _value; }
            set
            {
                _value = value;
                RaisePropertyChanged("Value");
            }
        }
        public bool IsVisible
        {
            get { return isVisible; }
            set
            {
                isVisible = value;
                RaisePropertyChanged("IsVisible");
            }
        }
        public bool IsEnabled
        {
            get { return isEnabled; }
            set
            {
                isEnabled = value;
                RaisePropertyChanged("IsEnabled");
            }
        }
    }
}
