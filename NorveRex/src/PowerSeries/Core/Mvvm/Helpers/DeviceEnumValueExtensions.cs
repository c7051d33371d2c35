using NorveRex.PresentationEntities;
using PowerSeries.DeviceDescription.Entities;

namespace PowerSeries.Core.Mvvm.Helpers
{
    /// <summary>
    /// Lets an allowed value build its own radio button option.
    /// </summary>
    public static class DeviceEnumValueExtensions
    {
        /// <summary>
        /// The radio button option of this allowed value of the setting, as
        /// Utilities.GetRadioButtonOption builds it.
        /// </summary>
        public static Options<T> GetRadioButtonOption<T>(this DeviceEnumValue item, DeviceSetting setting, bool isVoltageRangeMode = false) where T : struct
        {
            return Utilities.GetRadioButtonOption<T>(item, setting, isVoltageRangeMode);
        }
    }
}
