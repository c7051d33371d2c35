/*
 * Adds an ID and a linked DeviceSetting to the typed option item, without notifications.
 */
using PowerSeries.Core.Mvvm;
using PowerSeries.DeviceDescription.Entities;

namespace NorveRex.PresentationEntities
{
    public class Options<T> : OptionItem<T> 
    {
        public string ID { get; set; }
        public DeviceSetting Setting { get; set; }
    }
}
