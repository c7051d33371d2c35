namespace PowerSeries.Common.Enums
{
    /// <summary>
    /// Operating role; Source is 0, so an unset field means Source.
    /// </summary>
    public enum OperatingMode
    {
        Source,
        Grid,
        ELoad
    }
}
