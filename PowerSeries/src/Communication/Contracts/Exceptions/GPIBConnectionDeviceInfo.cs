using PowerSeries.Communication.Contracts.Entities;

namespace PowerSeries.Communication.Contracts.Exceptions
{
    /// <summary>
    /// Identification of a device found on a GPIB bus, with the settings that reached it.
    /// </summary>
    public class GPIBConnectionDeviceInfo : DeviceIdentificationInfo
    {
        /// <summary>
        /// The board and address the device answered on.
        /// </summary>
        public IEEE488ConnectionSettings ConnectionSettings { get; set; }
    }
}
