namespace NorveRex.PresentationEntities.TransientListItem.Txt
{
    /// <summary>
    /// Column positions of a transient list (.trl) text line. The start phase angle follows
    /// IsTriggerPulseApplicable as column 16.
    /// </summary>
    public enum TxtIndex
    {
        OperatingMode = 0,
        DwellTimeMs = 1,
        DelayTimeMs = 2,
        FrequencyHz = 3,
        FrequencySlew = 4,
        VoltageA = 5,
        VoltageSlewA = 6,
        FunctionA = 7,
        VoltageB = 8,
        VoltageSlewB = 9,
        FunctionB = 10,
        VoltageC = 11,
        VoltageSlewC = 12,
        FunctionC = 13,
        Repeat = 14,
        IsTriggerPulseApplicable = 15
    }
}
