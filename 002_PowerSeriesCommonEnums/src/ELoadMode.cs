namespace PowerSeries.Common.Enums
{
    /// <summary>
    /// Load mode; Current is 0, so an unset field reads as Current.
    /// </summary>
    public enum ELoadMode
    {
        Current,
        RLC,
        Power
    }
}
