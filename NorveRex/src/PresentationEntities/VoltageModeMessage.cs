/*
 * Holds a collection of VoltageMode options in one settable property; the collection is not
 * created here.
 */
using PowerSeries.Common.Enums;
using PowerSeries.Core.Mvvm.Extensions;

namespace NorveRex.PresentationEntities
{
	public class VoltageModeMessage
	{       
		public ObservableCollectionEx<Options<VoltageMode>> VoltageModes { get; set; }		
    }
}
