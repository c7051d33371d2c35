using NorveRex.PresentationEntities;
using PowerSeries.Core.Mvvm;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;

namespace NorveRex.Views
{
    public partial class ConfigurationViewModel
    {
        #region User Range Properties

        private ObservableCollection<PowerSourceSettingRange> voltageUserLimits;
        /// <summary>
        /// Gets the VoltageUserLimits which is built from the Model response ie, from csv/user limits file.
        /// </summary>
        public ObservableCollection<PowerSourceSettingRange> VoltageUserLimits
        {
            get
            {
                // Never returns null: when no collection has been assigned, each read yields a new
                // empty collection, and items added to it are not kept because the field stays
                // unset.
                return voltageUserLimits ?? new ObservableCollection<PowerSourceSettingRange>();
            }
            set
            {
                // SetProperty raises change notification, so bindings see a replaced collection,
                // not only edits made inside it.
                SetProperty(ref voltageUserLimits, value);
            }
        }

        /// <summary>
        /// Stores the value in the field and raises PropertyChanged for the calling property when it changed.
        /// </summary>
        protected void SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (Equals(field, value))
            {
                return;
            }

            field = value;
            RaisePropertyChanged(propertyName);
        }

        #endregion
    }
}
