namespace PowerSeries.Communication.Contracts
{
    /// <summary>
    /// The identity of the connected or simulated power source, as *IDN? and the device
    /// description give it.
    /// </summary>
    public class DeviceIdentificationInfo
    {
        /// <summary>
        /// Creates an empty identity.
        /// </summary>
        public DeviceIdentificationInfo()
        {
            Channel = string.Empty;
        }

        /// <summary>
        /// The manufacturer field of *IDN?.
        /// </summary>
        public string Manufacturer { get; set; }

        /// <summary>
        /// The model field of *IDN?, or the model name of the description.
        /// </summary>
        public string Model { get; set; }

        /// <summary>
        /// The serial number.
        /// </summary>
        public string SerialNo { get; set; }

        /// <summary>
        /// The firmware revision.
        /// </summary>
        public string FirmWareRevision { get; set; }

        /// <summary>
        /// The model ID of the description.
        /// </summary>
        public string ModelID { get; set; }

        /// <summary>
        /// The product range of the model, e.g. "AST".
        /// </summary>
        public string ProductRangeID { get; set; }

        /// <summary>
        /// The longer model description.
        /// </summary>
        public string ModelText { get; set; }

        /// <summary>
        /// The model the device emulates in legacy mode.
        /// </summary>
        public string LegacyModel { get; set; }

        /// <summary>
        /// The connection the identity came over, or "SIMULATION".
        /// </summary>
        public string DeviceConnectionString { get; set; }

        /// <summary>
        /// The output channel number put into channel-addressed commands; empty for a single
        /// output.
        /// </summary>
        public string Channel { get; set; }

        /// <summary>
        /// The current rating of the hardware, in A.
        /// </summary>
        public double HWCurrentRating { get; set; }

        /// <summary>
        /// The identity in *IDN? form: manufacturer, model, serial number and firmware revision,
        /// comma separated. An empty identity gives only the commas.
        /// </summary>
        public override string ToString()
        {
            return string.Join(",", Manufacturer, Model, SerialNo, FirmWareRevision);
        }
    }
}
