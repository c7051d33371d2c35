using PowerSeries.Core.Mvvm;
using PowerSeries.PresentationEntities;
using System.Collections.ObjectModel;

namespace NorveRex.Views
{
    /// <summary>
    /// The bus monitor: every request sent to the device and every response, in order, as the ApplicationController
    /// reports them.
    /// </summary>
    public class BusMonitorViewModel : ViewModelBase
    {
        /// <summary>
        /// Starts with an empty list.
        /// </summary>
        public BusMonitorViewModel()
        {
            BusMonitorItems = new ObservableCollection<BusMonitorItem>();
        }

        /// <summary>
        /// Gets the requests and responses; responses with an error are flagged.
        /// </summary>
        public ObservableCollection<BusMonitorItem> BusMonitorItems { get; private set; }
    }
}
