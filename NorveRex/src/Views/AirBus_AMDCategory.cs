/*
 * Airbus AMD category types and average-type choices, each enum numbered from 0 in declaration
 * order.
 */
namespace NorveRex.Views
{
    public enum AirbusAMDCategoryAvgType
    {
        LDC10332,
        LDC10324,
        LDC103APU325,
        LDC103APU235,
        LDC30232,
        LDC302185
    }

    public enum AirbusAMDCategoryType
    {
        LDC103,
        LDC103APU,
        LDC302
    }
}
