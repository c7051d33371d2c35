/*
 * Data mode choice: Absolute is 0 and Relative is 1.
 */
namespace NorveRex.PresentationEntities.Enums
{
    public enum DataModes
    {
        Absolute = 0,
        Relative
    }
}
