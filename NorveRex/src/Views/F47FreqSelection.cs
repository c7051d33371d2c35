/*
 * Frequency choice for F47: F50 is 0 and F60 is 1.
 */
namespace NorveRex.Views
{
    public enum F47FreqSelection
    {
        F50,
        F60
    }
}
