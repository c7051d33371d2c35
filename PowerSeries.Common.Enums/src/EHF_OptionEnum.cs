/*
 * Two option values, STANDARD (0, the default) and HIFREQ (1).
 */
namespace PowerSeries.Common.Enums
{
    public enum EHF_OptionEnum
    {
        STANDARD,
        HIFREQ
    }
}
