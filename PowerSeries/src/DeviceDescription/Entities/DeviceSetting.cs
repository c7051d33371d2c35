using System.Collections.Generic;

namespace PowerSeries.DeviceDescription.Entities
{
    /// <summary>
    /// One setting of a model with its SCPI commands, default, limits and, for a choice, its
    /// allowed values.
    /// </summary>
    public class DeviceSetting
    {
        /// <summary>
        /// Creates a setting with no commands and no allowed values.
        /// </summary>
        public DeviceSetting()
        {
            DeviceCommunicationSettings = new List<DeviceCommunicationSetting>();
            DeviceSettingEnumaration = new DeviceSettingEnumaration();
        }

        /// <summary>
        /// The setting ID, equal to a DeviceSettingIDInConfigFile member name for the settings
        /// looked up through that enum.
        /// </summary>
        public string ID { get; set; }

        /// <summary>
        /// The display name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The value the model starts with.
        /// </summary>
        public string DefaultValue { get; set; }

        /// <summary>
        /// The lower limit, as text.
        /// </summary>
        public string MinValue { get; set; }

        /// <summary>
        /// The upper limit, as text.
        /// </summary>
        public string MaxValue { get; set; }

        /// <summary>
        /// The value last read from the device; it starts as the default value.
        /// </summary>
        public string DeviceValue { get; set; }

        /// <summary>
        /// True when the setting can be read from the device, that is when it has a query command.
        /// </summary>
        public bool IsCommunicable { get; set; }

        /// <summary>
        /// The allowed values of a choice; empty for a numeric setting.
        /// </summary>
        public DeviceSettingEnumaration DeviceSettingEnumaration { get; set; }

        /// <summary>
        /// The SCPI commands that write and query the setting.
        /// </summary>
        public List<DeviceCommunicationSetting> DeviceCommunicationSettings { get; set; }
    }
}
