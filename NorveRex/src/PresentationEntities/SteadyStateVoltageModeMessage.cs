/*
 * Holds one OptionItem of VoltageMode in a single settable property, without notification.
 */
using PowerSeries.Common.Enums;
using PowerSeries.Core.Mvvm.Extensions;

namespace NorveRex.PresentationEntities
{
	public class SteadyStateVoltageModeMessage
	{        
		public OptionItem<VoltageMode> VoltageMode { get; set; }		
     }
}
