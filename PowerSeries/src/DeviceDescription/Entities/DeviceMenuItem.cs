namespace PowerSeries.DeviceDescription.Entities
{
    /// <summary>
    /// A menu item of a model; it opens the screen whose view-controller class name is NameId.
    /// </summary>
    public class DeviceMenuItem
    {
        /// <summary>
        /// Creates an available, unlicensed item.
        /// </summary>
        public DeviceMenuItem()
        {
            IsAvailable = true;
        }

        /// <summary>
        /// The class name the main window routes the item to.
        /// </summary>
        public string NameId { get; set; }

        /// <summary>
        /// The item text, which is also the title of the screen's tab.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// False to show the item disabled.
        /// </summary>
        public bool IsAvailable { get; set; }

        /// <summary>
        /// True when the item needs a licence.
        /// </summary>
        public bool IsLicencedItem { get; set; }
    }
}
