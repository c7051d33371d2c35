namespace PowerSeries.UiPlugin.Core
{
    /// <summary>
    /// View model that a view controller pairs with its view.
    /// </summary>
    public interface IViewModel
    {
    }
}
