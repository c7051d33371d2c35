/*
 * Methods are numbered 1 to 5, so a default value of 0 names none.
 */
namespace NorveRex.Views
{
    /// <summary>
    /// Selection for Test Method for EN 61000-4-14
    /// </summary>
    public enum F47TestMethodSelection
    {
        Method1 = 1,
        Method2 = 2,
        Method3 = 3,
        Method4 = 4,
        Method5 = 5
    }
}
