namespace PowerSeries.Communication.Contracts
{
    /// <summary>
    /// Who the connected (or simulated) device is: its *IDN? fields and its description's IDs.
    /// </summary>
    public class DeviceIdentificationInfo
    {
        public string Manufacturer { get; set; }
        public string Model { get; set; }
        public string SerialNo { get; set; }
        public string FirmWareRevision { get; set; }
        public string DeviceConnectionString { get; set; }
        public string ProductRangeID { get; set; }
        public string ModelID { get; set; }
        public string ModelText { get; set; }
        public string LegacyModel { get; set; }
        public string Channel { get; set; }
        public double HWCurrentRating { get; set; }

        /// <summary>
        /// The *IDN? form: manufacturer, model, serial number and firmware revision joined by
        /// commas, so an unidentified device gives ",,,".
        /// </summary>
        public override string ToString()
        {
            return string.Join(",", Manufacturer, Model, SerialNo, FirmWareRevision);
        }
    }
}
