using System.Collections.Generic;

namespace PowerSeries.DeviceDescription.Entities
{
    /// <summary>
    /// A menu group of a model.
    /// </summary>
    public class DeviceMenuGroup
    {
        /// <summary>
        /// Creates a group with no items.
        /// </summary>
        public DeviceMenuGroup()
        {
            MenuItems = new List<DeviceMenuItem>();
        }

        /// <summary>
        /// The group ID, equal to a MenuGroupNameIds member name for the groups looked up through
        /// that enum.
        /// </summary>
        public string NameId { get; set; }

        /// <summary>
        /// The group title.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The items of the group, in display order.
        /// </summary>
        public List<DeviceMenuItem> MenuItems { get; set; }
    }
}
