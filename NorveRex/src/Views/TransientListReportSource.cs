using NorveRex.PresentationEntities.TransientListItem;
using PowerSeries.Core.Mvvm.Extensions;

namespace NorveRex.Views
{
    /// <summary>
    /// Represents the report source that can be used to create data tables 
    /// or business objects that represent the simple Transient List Collection.
    /// </summary>
    public class TransientListReportSource
    {
        /// <summary>
        /// Holds the entries the report reads; it stays null until a caller assigns a collection,
        /// so the report has nothing to show before then.
        /// </summary>
        public ObservableCollectionEx<TransientListItem> TransientListCollection
        {
            get;
            set;
        }
        
        /// <summary>
        /// Parameterless so reporting can create the source.
        /// </summary>
        public TransientListReportSource()
        {
            
        }
    }
}
