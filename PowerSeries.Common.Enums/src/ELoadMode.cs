namespace PowerSeries.Common.Enums
{
    /// <summary>
    /// Load mode; Current is 0, so an unset field reads as Current.
    /// </summary>
    public enum ELoadMode
    {
        Current,
        RLC,
        Power,
        // Other names the screens use for current programming.
        CURRENT = Current,
        CurrenT = Current,
        ConstantCurrent = Current,
        E_Loadprog = Current,
        Off = Current,
        CurrentSink = Current,
        Curr = Current,
        // Other names for the RLC (impedance) load.
        PowerRLC = RLC,
        On = RLC,
        DC = RLC,
        ELoad2Quad = RLC,
        Impedance = RLC,
        Imp = RLC,
        // Other names for power programming.
        POWER = Power,
        Constantpower = Power,
        AC = Power,
        ELoad2D = Power,
        PowerSink = Power,
        Pow = Power
    }
}
