namespace PowerSeries.DeviceDescription.Entities
{
    /// <summary>
    /// An option a model can have, e.g. a test standard. Reading the device's options sets
    /// IsAvailable.
    /// </summary>
    public class DeviceOption
    {
        /// <summary>
        /// Backing field of IsAvailable; some callers read it directly.
        /// </summary>
        public bool isAvailable;

        /// <summary>
        /// The option ID, equal to a DeviceOptionConfigID member name for the options looked up
        /// through that enum.
        /// </summary>
        public string ID { get; set; }

        /// <summary>
        /// The option's code in the device's option list.
        /// </summary>
        public string DeviceValue { get; set; }

        /// <summary>
        /// True when the model has the option.
        /// </summary>
        public bool IsAvailable
        {
            get { return isAvailable; }
            set { isAvailable = value; }
        }
    }
}
