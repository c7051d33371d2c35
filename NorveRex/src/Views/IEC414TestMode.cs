/*
 * Test mode and phase selection enums whose numbers follow F47PhaseSelection: single phases are 1
 * to 3, and pairs join their digits, so AB is 12. Custom is 4 in every selection, the value All
 * has there, so a numeric cast turns Custom into All.
 */
namespace NorveRex.Views
{
    /// <summary>
    /// Selection for Test Modes for IEC61000-4-11
    /// </summary>
    public enum F47TestMode
    {
        DipsInterruption,
        Variations,
        /// <summary>
        /// Dip shares 0 with DipsInterruption.
        /// </summary>
        Dip = DipsInterruption
    }

    /// <summary>
    /// Single Phase Selection for Method 1
    /// </summary>
    public enum Method1PhaseSelection
    {
        A = 1,
        B = 2,
        C = 3,
        Custom = 4
    }

    /// <summary>
    /// Dual Phase Selection for Method 2
    /// </summary>
    public enum Method2PhaseSelection
    {
        AB = 12,
        BC = 23,
        AC = 13,
        Custom = 4
    }


    /// <summary>
    /// Three Phase Selection for Method 5
    /// </summary>
    public enum Method5PhaseSelection
    {
        A = 1,
        B = 2,
        C = 3,
        AB = 12,
        BC = 23,
        AC = 13,

        Custom = 4
    }

    /// <summary>
    /// Method 5 Selection
    /// </summary>
    public enum Method5Selection
    {
        Method1 = 1,
        Method2 = 2,
        Method3 = 3,
        Method4 = 4
    }
}
