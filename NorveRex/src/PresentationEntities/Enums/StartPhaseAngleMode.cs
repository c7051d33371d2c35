/*
 * Start phase angle choice: Randomly is 0 and SpecificPhaseAngle is 1.
 */
namespace NorveRex.PresentationEntities.Enums
{
    public enum StartPhaseAngleMode
    {
        Randomly,

        SpecificPhaseAngle
    }
}
