using System.Collections.Generic;

namespace PowerSeries.DeviceDescription.Entities
{
    /// <summary>
    /// The allowed values of a setting that is a choice.
    /// </summary>
    public class DeviceSettingEnumaration
    {
        /// <summary>
        /// Creates an empty list of allowed values.
        /// </summary>
        public DeviceSettingEnumaration()
        {
            AllowedValues = new List<DeviceEnumValue>();
        }

        /// <summary>
        /// The allowed values in display order; callers may change the list.
        /// </summary>
        public List<DeviceEnumValue> AllowedValues { get; set; }
    }
}
