using System.Collections.Generic;

namespace PowerSeries.DeviceDescription.Entities
{
    /// <summary>
    /// The full description of one model: its identity, the functions with their settings, the
    /// options, and the menus and toolbox buttons the program shows for it.
    /// </summary>
    public class DeviceModel : DeviceModelBase
    {
        /// <summary>
        /// Creates a model with empty lists.
        /// </summary>
        public DeviceModel()
        {
            DeviceFunctions = new List<DeviceFunction>();
            DeviceOptions = new List<DeviceOption>();
            Menus = new List<DeviceMenuGroup>();
            ToolBoxMenus = new List<DeviceToolBoxMenu>();
        }

        /// <summary>
        /// A longer description of the model.
        /// </summary>
        public string ModelText { get; set; }

        /// <summary>
        /// The serial number the simulated model reports.
        /// </summary>
        public string SerialNo { get; set; }

        /// <summary>
        /// The firmware revision the simulated model reports, e.g. "2.0-4".
        /// </summary>
        public string FirmwareRevision { get; set; }

        /// <summary>
        /// The setting groups, e.g. "SteadyStateID", "HardwareLimitID", "UserLimitID" and
        /// "InitialStateID".
        /// </summary>
        public List<DeviceFunction> DeviceFunctions { get; set; }

        /// <summary>
        /// The options the model can have.
        /// </summary>
        public List<DeviceOption> DeviceOptions { get; set; }

        /// <summary>
        /// The menu groups, in display order.
        /// </summary>
        public List<DeviceMenuGroup> Menus { get; set; }

        /// <summary>
        /// The toolbox buttons, in display order.
        /// </summary>
        public List<DeviceToolBoxMenu> ToolBoxMenus { get; set; }
    }
}
