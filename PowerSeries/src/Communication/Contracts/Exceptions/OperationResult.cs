namespace PowerSeries.Communication.Contracts.Exceptions
{
    /// <summary>
    /// Outcome of an operation on the device: whether it went through, and why not.
    /// </summary>
    public abstract class OperationResult
    {
        /// <summary>
        /// True when the device took the command or answered the query.
        /// </summary>
        public bool IsOperationSuccessful { get; set; }

        /// <summary>
        /// What went wrong, or the error the device reported; empty on success.
        /// </summary>
        public string ErrorMessage { get; set; }
    }
}
