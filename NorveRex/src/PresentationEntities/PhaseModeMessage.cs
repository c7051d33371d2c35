/*
 * Holds one OptionItem of PhaseMode in a single settable property, without notification.
 */
using PowerSeries.Common.Enums;
using PowerSeries.Core.Mvvm.Extensions;

namespace NorveRex.PresentationEntities
{
    public class PhaseModeMessage
    {
        public OptionItem<PhaseMode> PhaseMode { get; set; }
    }
}
