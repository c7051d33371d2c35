namespace PowerSeries.DeviceDescription.Entities
{
    /// <summary>
    /// One allowed value of a setting.
    /// </summary>
    public class DeviceEnumValue
    {
        /// <summary>
        /// The ID of the value, e.g. "LOW" or "ONE".
        /// </summary>
        public string ID { get; set; }

        /// <summary>
        /// The text shown to the user.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// The value as the device sends and takes it, e.g. "150".
        /// </summary>
        public string DeviceValue { get; set; }
    }
}
