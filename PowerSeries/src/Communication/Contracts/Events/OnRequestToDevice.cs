namespace PowerSeries.Communication.Contracts.Events
{
    /// <summary>
    /// Raised for each command or query sent to the device.
    /// </summary>
    /// <param name="deviceRequest">The command as sent.</param>
    public delegate void OnRequestToDevice(string deviceRequest);
}
