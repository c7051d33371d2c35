namespace PowerSeries.Common.Enums
{
    /// <summary>
    /// Operating role; Source is 0, so an unset field means Source.
    /// </summary>
    public enum OperatingMode
    {
        Source,
        Grid,
        ELoad,
        // Other names the screens use for the source role.
        SourceMode = Source,
        PowerSourceMode = Source,
        Normal = Source,
        ConstantVoltage = Source,
        PowerSupply = Source,
        // Other names for the grid (sink, regeneration) role.
        SinkGridSim = Grid,
        Sink = Grid,
        Regeneration = Grid,
        Power = Grid,
        Monitoring = Grid,
        ConstantCurrent = Grid,
        // Other names for the electronic-load role.
        Eload = ELoad,
        SinkEloadSim = ELoad,
        PowerPhaseShift = ELoad,
        Transient = ELoad,
        CP = ELoad,
        SEQ = ELoad,
        ConstantPower = ELoad,
        SinkEload = ELoad,
        // Modes of their own: the AC, AC+DC and DC output modes of other product ranges, local sync, synchrophasor.
        AC = 3,
        AC_DC = 4,
        DC = 5,
        LOCAL = 6,
        Synchrophasor = 7
    }
}
