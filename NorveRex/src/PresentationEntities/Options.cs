/*
 * Adds a steady-state target, an ID and a linked DeviceSetting to the untyped option item; none of
 * them raise notifications.
 */
using PowerSeries.Common.Enums;
using PowerSeries.Core.Mvvm;
using PowerSeries.DeviceDescription.Entities;

namespace NorveRex.PresentationEntities
{
    public class Options : OptionItem
    {
        public SteadyStateEnums Target { get; set; }

        public string ID { get; set; }

        public DeviceSetting Setting { get; set; }
    }
}
