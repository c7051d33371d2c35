namespace PowerSeries.Common.Enums
{
    /// <summary>
    /// Selects whether current is set by phase shift or by power factor.
    /// </summary>
    public enum CurrentMode
    {
        PhaseShift,
        PF,
        // Other names the screens use for phase-shift programming.
        PHASESHIFT = PhaseShift,
        PHASE = PhaseShift,
        Resistive = PhaseShift,
        Programmable = PhaseShift,
        // Other names for power-factor programming.
        POWERFACTOR = PF,
        ConstantPower = PF,
        Simulated = PF
    }
}
