/*
 * AllTable is 0, and Table1 to Table3 are 1 to 3, matching their numbers.
 */
namespace NorveRex.Views
{
    /// <summary>
    /// Enumeration to select harmonics table from Complete table 
    /// </summary>
    public enum HarmonicsTable
    {
        AllTable = 0,

        Table1,
        
        Table2,

        Table3
    };
}
