namespace PowerSeries.Communication.Contracts.Notification
{
    /// <summary>
    /// Raised when the link to the device fails while in use.
    /// </summary>
    /// <param name="errorMessage">Why the link failed.</param>
    public delegate void OnCommunicationLost(string errorMessage);
}
