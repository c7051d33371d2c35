/*
 * Extends the VoltageRangeMode options with a settable RangeMode that raises no notification.
 */
using PowerSeries.Common.Enums;

namespace NorveRex.PresentationEntities
{
    public class VoltageRangeOptions : Options<VoltageRangeMode>
    {
        public RangeMode RangeMode { get; set; }
    }
}
