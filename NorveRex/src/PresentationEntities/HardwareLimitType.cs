/*
 * Declares two small enums, limit levels and limit categories, with implicit values counted from
 * 0.
 */
namespace NorveRex.PresentationEntities
{
    public enum HardwareLimitType
    {
        HIGH,
        LOW,
        XTRAHIGH
    }

    public enum HardwareLimitCateory
    {
        VOLTAGE,
        FREQ,
        CURRENT
    }
}
