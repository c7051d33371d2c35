/*
 * Same numbering as F47PhaseSelection: A to C are 1 to 3, All is 4, and pairs such as BC (23) join
 * their digits.
 */
namespace NorveRex.Views
{
    /// <summary>
    /// IEC 61000-4-11 test requires 3 phase selection
    /// Single Phase selection values represent 1,2 and 3
    /// All represents all 3 phases
    /// AB, BC and AC represent three dual phase scenarios
    /// </summary>
    public enum IEC411PhaseSelection
    {
        A = 1,
        B = 2,
        C = 3,
        All = 4,
        AB = 12,
        BC = 23,
        AC = 13
    }
}
