/*
 * Test type choices and exposed test parameters, both numbered from 0. DwellTime is 0 and
 * FifthHarmonicsPhaseAngle is 6.
 */
namespace NorveRex.Views
{
    public enum IEC413TestType
    {
        FlatCurve,
        OverSwing,
        FrequencySweep,
        MeisterCurve,
        HarmonicsInterHarmonics
    }

    /// <summary>
    /// Exposed Test parameters
    /// </summary>
    public enum IEC413TestParameters
    {
        DwellTime,
        PauseTime,
        Level,
        ThirdHarmonics,
        ThirdHarmonicsPhaseAngle,
        FifthHarmonics,
        FifthHarmonicsPhaseAngle
    }
}
