/*
 * Exposes a view's name and title, both read only.
 */
namespace PowerSeries.UiPlugin.Core
{
    public interface IView
    {
        string ViewName { get; }
        string ViewTitle { get; }
    }
}
