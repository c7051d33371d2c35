using System;

namespace PowerSeries.Services.CommunicationService
{
    /// <summary>
    /// One link to a device. A channel throws DeviceConnectionException when the link cannot be
    /// opened or fails while in use, and TimeoutException when the device does not answer in time.
    /// </summary>
    public interface IDeviceChannel : IDisposable
    {
        /// <summary>
        /// Names the link, as a VISA resource name or "SIMULATION".
        /// </summary>
        string HardwareInterfaceName { get; }

        /// <summary>
        /// Milliseconds to wait for the link to open or the device to answer.
        /// </summary>
        int Timeout { get; set; }

        /// <summary>
        /// Opens the link.
        /// </summary>
        void Open();

        /// <summary>
        /// Sends one program message.
        /// </summary>
        void Write(string command);

        /// <summary>
        /// Reads one answer, without its line end.
        /// </summary>
        string Read();
    }
}
