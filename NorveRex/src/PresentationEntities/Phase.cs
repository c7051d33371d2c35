/*
 * Phases A, B and C are 1, 2 and 3, so a default value of 0 names no phase.
 */
namespace NorveRex.PresentationEntities
{
    public enum Phase
    {
        A=1,
        B,
        C
    }
}
