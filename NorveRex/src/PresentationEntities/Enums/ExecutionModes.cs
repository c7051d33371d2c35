/*
 * Execution mode choice: RunNumOfTimes is 0 and Continuous is 1.
 */
namespace NorveRex.PresentationEntities.Enums
{
    public enum ExecutionModes
    {
        RunNumOfTimes = 0,

        Continuous
    }
}
