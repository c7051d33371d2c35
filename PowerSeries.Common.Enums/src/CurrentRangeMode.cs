/*
 * Names a low or high current range; default value is LOW (0).
 */
namespace PowerSeries.Common.Enums
{
    public enum CurrentRangeMode
    {
        LOW,
        HIGH     
    }
}
