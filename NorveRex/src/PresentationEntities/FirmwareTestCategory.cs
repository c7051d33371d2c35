/*
 * Enumerates four firmware test categories, with values 0 to 3 in declaration order.
 */
namespace NorveRex.PresentationEntities
{
    public enum FirmwareTestCategory
    {
        SteadyState,
        Emergency,
        Abnormal,
        Transient
    }
}
