/*
 * A selectable, enableable option with display text and an untyped value, marked Serializable.
 * Every setter raises its notification even when the value is unchanged.
 */
using PowerSeries.Core.Mvvm;
using System;

namespace NorveRex.PresentationEntities
{
    [Serializable]
    public class OptionItem : PropertyChangedBase
    {
        /// <summary>
        /// New items start enabled and unchecked; Text and Value start null.
        /// </summary>
        public OptionItem()
        {
            IsEnabled = true;
            IsChecked = false;
        }


        string text;

        public string Text
        {
            get { return text; }
            set { text = value; RaisePropertyChanged("Text"); }
        }

        bool isChecked;

        public bool IsChecked
        {
            get { return isChecked; }
            set { isChecked = value; RaisePropertyChanged("IsChecked"); }
        }

        bool isEnabled;

        public bool IsEnabled
        {
            get { return isEnabled; }
            set { isEnabled = value; RaisePropertyChanged("IsEnabled"); }
        }

        /// <summary>
        /// The field is named value, so the accessors use this.value to tell it apart from the
        /// setter's implicit parameter.
        /// </summary>
        object value;

        public object Value
        {
            get { return this.value; }
            set { this.value = value; RaisePropertyChanged("Value"); }
        }
    }
}
