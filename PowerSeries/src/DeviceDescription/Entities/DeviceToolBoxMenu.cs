namespace PowerSeries.DeviceDescription.Entities
{
    /// <summary>
    /// A toolbox button of a model.
    /// </summary>
    public class DeviceToolBoxMenu
    {
        /// <summary>
        /// The class name the main window routes the button to.
        /// </summary>
        public string CommandParameter { get; set; }

        /// <summary>
        /// The tooltip, which is also the tab title; it equals the menu item name of the screen.
        /// </summary>
        public string ToolTip { get; set; }

        /// <summary>
        /// The button image, relative to the program's resources.
        /// </summary>
        public string ImageUrl { get; set; }

        /// <summary>
        /// True when the button needs a licence.
        /// </summary>
        public bool IsLicencedItem { get; set; }
    }
}
