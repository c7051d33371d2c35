namespace PowerSeries.Communication.Contracts.Exceptions
{
    /// <summary>
    /// Outcome of a write, a connect or any operation that brings back no value.
    /// </summary>
    public class SimpleOperationResult : OperationResult
    {
        /// <summary>
        /// Starts unsuccessful with no error message.
        /// </summary>
        public SimpleOperationResult()
        {
            ErrorMessage = string.Empty;
        }
    }
}
