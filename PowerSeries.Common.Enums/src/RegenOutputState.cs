/*
 * Output off or on; OFF is 0, so default is OFF.
 */
namespace PowerSeries.Common.Enums
{
    public enum RegenOutputState
    {
        OFF,
        ON
    }
}
