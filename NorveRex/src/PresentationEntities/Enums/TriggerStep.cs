/*
 * Trigger step choice: Auto is 0 and Once is 1.
 */
namespace NorveRex.PresentationEntities.Enums
{
    public enum TriggerStep
    {
        Auto = 0,
        Once
    }
}
