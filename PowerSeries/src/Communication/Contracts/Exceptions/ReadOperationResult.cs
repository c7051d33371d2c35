namespace PowerSeries.Communication.Contracts.Exceptions
{
    /// <summary>
    /// Outcome of a query, with the device's answer.
    /// </summary>
    public class ReadOperationResult : SimpleOperationResult
    {
        /// <summary>
        /// Starts with an empty answer.
        /// </summary>
        public ReadOperationResult()
        {
            DeviceValue = string.Empty;
        }

        /// <summary>
        /// The answer without its line end; empty when the device gave none.
        /// </summary>
        public string DeviceValue { get; set; }
    }
}
