using NorveRex.PresentationEntities;
using PowerSeries.Core.Mvvm;
using NorveRex.Helpers;
using System.Collections.ObjectModel;

namespace NorveRex.Views
{
    public class ConfigurationViewModel : PropertyChangedBase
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

        private ObservableCollection<PowerSourceSettingRange> frequencyUserLimits;
        /// <summary>
        /// Gets the FrequencyUserLimits which is built from the Model response ie, csv/user limits file.
        /// </summary>
        public ObservableCollection<PowerSourceSettingRange> FrequencyUserLimits
        {
            get
            {
                // Same rule as VoltageUserLimits. Frequency limit lookups expect this collection
                // to already hold Low and High range entries.
                return frequencyUserLimits ?? new ObservableCollection<PowerSourceSettingRange>();
            }
            set
            {
                SetProperty(ref frequencyUserLimits, value);
            }
        }

        #endregion
    }
}
