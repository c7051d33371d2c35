/*
 * Revision choice: Ed1 is 0 and Ed2 is 1.
 */
namespace NorveRex.Views
{
    /// <summary>
    /// Selection for Test Revision
    /// </summary>
    public enum F47TestRevision
    {
        Ed1,
        Ed2
    }
}
