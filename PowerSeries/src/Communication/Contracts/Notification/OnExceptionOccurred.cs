namespace PowerSeries.Communication.Contracts.Notification
{
    /// <summary>
    /// Raised when an operation on the device fails or the device reports an error.
    /// </summary>
    /// <param name="errorMessage">The failure or the device's error.</param>
    public delegate void OnExceptionOccurred(string errorMessage);
}
