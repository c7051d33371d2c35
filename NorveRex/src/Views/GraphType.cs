/*
 * Graph kinds from Current 0 to TimeDomain 8, numbered in declaration order.
 */
namespace NorveRex.Views
{

    /// <summary>
    /// Types of graphs shown in the View
    /// </summary>
    public enum GraphType
    {
        Current = 0,
        Voltage,
        Both,
        Power,
        ThreePhaseCurrent,
        ThreePhaseVoltage,
        HarmonicBarChartAbsolute,
        HarmonicBarChartRelative,
        TimeDomain
    }
}
