using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace PowerSeries.Core.Mvvm.Extensions
{
    /// <summary>
    /// ObservableCollection that also reports property changes of its items through ItemPropertyChanged.
    /// </summary>
    [Serializable]
    public class ObservableCollectionEx<T> : ObservableCollection<T>
    {
        /// <summary>
        /// Raised when a property of an item in the collection changes; the sender is the item.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler ItemPropertyChanged;

        /// <summary>
        /// Creates an empty collection.
        /// </summary>
        public ObservableCollectionEx()
        {
        }

        /// <summary>
        /// Creates a collection holding the given items.
        /// </summary>
        public ObservableCollectionEx(IEnumerable<T> items)
        {
            foreach (T item in items)
            {
                Add(item);
            }
        }

        /// <summary>
        /// Hooks added items and unhooks removed ones before raising CollectionChanged.
        /// </summary>
        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                foreach (object item in e.OldItems)
                {
                    Unhook(item);
                }
            }
            if (e.NewItems != null)
            {
                foreach (object item in e.NewItems)
                {
                    Hook(item);
                }
            }
            base.OnCollectionChanged(e);
        }

        /// <summary>
        /// Unhooks every item before the collection is emptied.
        /// </summary>
        protected override void ClearItems()
        {
            foreach (T item in Items)
            {
                Unhook(item);
            }
            base.ClearItems();
        }

        private void Hook(object item)
        {
            INotifyPropertyChanged notifying = item as INotifyPropertyChanged;
            if (notifying != null)
            {
                notifying.PropertyChanged += Item_PropertyChanged;
            }
        }

        private void Unhook(object item)
        {
            INotifyPropertyChanged notifying = item as INotifyPropertyChanged;
            if (notifying != null)
            {
                notifying.PropertyChanged -= Item_PropertyChanged;
            }
        }

        private void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            PropertyChangedEventHandler handler = ItemPropertyChanged;
            if (handler != null)
            {
                handler(sender, e);
            }
        }
    }
}
