using System.Collections.Generic;
using PowerSeries.DeviceDescription.Entities;

namespace PowerSeries
{
    /// <summary>
    /// The models of one description file, that is of one ProductRangeName.
    /// </summary>
    public class PowerDevice
    {
        /// <summary>
        /// Creates a device with no models.
        /// </summary>
        public PowerDevice()
        {
            DeviceModels = new List<DeviceModel>();
        }

        /// <summary>
        /// The models in file order.
        /// </summary>
        public List<DeviceModel> DeviceModels { get; set; }

        /// <summary>
        /// The model selected when the range is loaded: the first one, or null when there is none.
        /// </summary>
        public DeviceModel DefualtDeviceMode
        {
            get { return DeviceModels.Count > 0 ? DeviceModels[0] : null; }
        }
    }
}
