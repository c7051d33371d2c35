/*
 * Holds one OptionItem of VoltageRangeMode in a single settable property, without notification.
 */
using PowerSeries.Common.Enums;
using PowerSeries.Core.Mvvm.Extensions;

namespace NorveRex.PresentationEntities
{
	public class SteadyStateVoltageRangeModeMessage
	{
        public OptionItem<VoltageRangeMode> VoltageRangeMode { get; set; }	
    }
}
