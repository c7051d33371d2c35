namespace PowerSeries.DeviceDescription.Entities
{
    /// <summary>
    /// The SCPI commands of a setting: the write command takes the value after a space, the query
    /// command may take " min" or " max" after it.
    /// </summary>
    public class DeviceCommunicationSetting
    {
        /// <summary>
        /// The command that sets the value, e.g. "volt".
        /// </summary>
        public string ScpiWriteCommand { get; set; }

        /// <summary>
        /// The command that reads the value, e.g. "volt?".
        /// </summary>
        public string ScpiQueryCommand { get; set; }
    }
}
