namespace PowerSeries.Communication.Contracts.Events
{
    /// <summary>
    /// Raised for each answer from the device, and for each failure with the text "ErrorMessage".
    /// </summary>
    /// <param name="deviceResponse">The answer as received.</param>
    public delegate void OnResonseFromDevice(string deviceResponse);
}
