/*
 * Describes one menu entry a plugin exports: identifiers and labels, a group name, enabled and
 * licence flags, and its view controller.
 */
namespace PowerSeries.UiPlugin.Core
{
    public interface IMenuItem
    {
        string Id { get; set; }
        string Name { get; set; }
        string DisplayName { get; set; }
        string CommandParamter { get; set; }
        string ViewControllerName { get; }
        string MenuGroupName { get; set; }
        IViewController ViewController { get; }
        bool IsEnabled { get; set; }
        bool IsLicencedItem { get; set; }
    }
}
