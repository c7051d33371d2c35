namespace NorveRex.Views
{
    /// <summary>
    /// Modulation target: Voltage is 0 and Frequency is 1.
    /// </summary>
    public enum ModulationType
    {
        Voltage,
        Frequency
    }
}
