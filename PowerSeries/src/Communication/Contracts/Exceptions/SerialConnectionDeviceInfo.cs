using PowerSeries.Communication.Contracts.Entities;

namespace PowerSeries.Communication.Contracts.Exceptions
{
    /// <summary>
    /// Identification of a device found on a serial port, with the settings that reached it.
    /// </summary>
    public class SerialConnectionDeviceInfo : DeviceIdentificationInfo
    {
        /// <summary>
        /// The port and baud rate the device answered on.
        /// </summary>
        public SerialConnectionSettings ConnectionSettings { get; set; }
    }
}
