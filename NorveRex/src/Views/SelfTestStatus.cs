/*
 * Self-test result; Idle is 0, so it is the default state.
 */
namespace NorveRex.Views
{
    /// <summary>
    /// Status of Self Test Diagnostic
    /// </summary>
    public enum SelfTestStatus
    {
        Idle,
        Pass,
        Fail
    }
}
