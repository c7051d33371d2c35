/*
 * Generic form of the option item, with Value typed as T. It adds an IsAvailable flag, and unlike
 * the untyped item it raises IsChecked only when the checked state actually changes.
 */
using PowerSeries.Core.Mvvm;
using System;

namespace NorveRex.PresentationEntities
{
    [Serializable]
    public class OptionItem<T> : PropertyChangedBase
    {
        /// <summary>
        /// New items start enabled, unchecked and available; Value starts as default(T).
        /// </summary>
        public OptionItem()
        {
            IsEnabled = true;
            IsChecked = false;
            IsAvailable = true;
        }

        string text;

        public string Text
        {
            get { return text; }
            set { text = value; RaisePropertyChanged("Text"); }
        }
        bool isAvailable;
        public bool IsAvailable
        {
            get { return isAvailable; }
            set { isAvailable = value; RaisePropertyChanged("IsAvailable"); }
        }

        bool isChecked;

        public bool IsChecked
        {
            get { return isChecked; }
            set
            {
                // Setting the same state again raises nothing, so IsChecked handlers run once per
                // real toggle.
                if (isChecked != value)
                {
                    isChecked = value; RaisePropertyChanged("IsChecked");
                }
            }
        }

        bool isEnabled;

        public bool IsEnabled
        {
            get { return isEnabled; }
            set { isEnabled = value; RaisePropertyChanged("IsEnabled"); }
        }

        T value;

        public T Value
        {
            get { return this.value; }
            set { this.value = value; RaisePropertyChanged("Value"); }
        }
    }
}
