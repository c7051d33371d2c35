namespace PowerSeries.DeviceDescription.Entities
{
    /// <summary>
    /// A power source model as a product range lists it: enough to show it and to select it.
    /// </summary>
    public class DeviceModelBase
    {
        /// <summary>
        /// The model ID, e.g. "MX45-3". It starts with the ProductRangeName of the description
        /// file that holds the model.
        /// </summary>
        public string ID { get; set; }

        /// <summary>
        /// The model name shown to the user; the description gives the ID when it names none.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The product range the model belongs to, e.g. "AST" or "SEQUOIA".
        /// </summary>
        public string ProductRangeID { get; set; }
    }
}
