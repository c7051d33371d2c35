/*
 * Trigger pulse choice: OnAllDataPoints is 0, OnAssignedDataPoints is 1.
 */
namespace NorveRex.PresentationEntities.Enums
{
    public enum TriggerPulseMode
    {
        OnAllDataPoints = 0,
        OnAssignedDataPoints
    }
}
