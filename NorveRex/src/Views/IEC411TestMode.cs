/*
 * Test mode choice: DipsInterruption is 0 and Variations is 1.
 */
namespace NorveRex.Views
{
    /// <summary>
    /// Selection for Test Modes for IEC61000-4-11
    /// </summary>
    public enum IEC411TestMode
    {
        DipsInterruption,
        Variations
    }
}
