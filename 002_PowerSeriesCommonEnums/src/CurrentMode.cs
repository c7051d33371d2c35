namespace PowerSeries.Common.Enums
{
    /// <summary>
    /// Selects whether current is set by phase shift or by power factor.
    /// </summary>
    public enum CurrentMode
    {
        PhaseShift,
        PF
    }
}
