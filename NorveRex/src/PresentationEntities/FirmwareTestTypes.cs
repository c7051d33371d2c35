/*
 * Declares two enums whose implicit values count from zero in declaration order: one lists test
 * revisions, the other lists test types. FirmwareTestTypes ends with an alias, so two of its names
 * share one value.
 */
namespace NorveRex.PresentationEntities
{
   public enum FirmwareTestRevision
    {
        RTCA,
        RTCATWO,
        EUROCAE,
        AIRBUS,
        MIL704D1980,
        MIL704E1991,
        MIL704F2004,
        DO160D1997
    }

    public enum FirmwareTestTypes
    {
        VoltageTest,
        VoltageModulation,
        VoltageUnbalance,
        VoltagePhaseUnbalance,
        VoltageSurge,
        VoltageRipple,
        WaveformDistortion,
        FrequencyTest,
        FrequencyModulation,
        FrequencyVariation,
        OverVoltage,
        UnderVoltage,
        OverFrequency,
        UnderFrequency,
        HighVoltage,
        LowVoltage,
        HighFrequency,
        LowFrequency,
        PowerInterruption,
        VoltFreqMinimum,
        VoltFreqMaximum,
        FrequencyTransient,
        VoltMinimum,
        VoltMaximum,
        VoltageDrop,
        /// <summary>
        /// Dips has value 0, the same as VoltageTest, so comparisons cannot tell them apart, a
        /// switch cannot have case labels for both, and ToString on that value may return either
        /// name.
        /// </summary>
        Dips = VoltageTest
    }
}
