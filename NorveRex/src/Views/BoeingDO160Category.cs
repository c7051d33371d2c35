/*
 * Boeing category choices; each enum holds a single member valued 0.
 */
namespace NorveRex.Views
{
    /// <summary>
    /// Category
    /// </summary>
    public enum BoeingCategory
    {
        Figure7
    }

    public enum BoeingCategorySetting
    {
        Category28V
    }
}
