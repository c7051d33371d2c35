using System.Net;
using PowerSeries.NewGen.UiPlugin.Core.Interfaces;

namespace PowerSeries.Communication.Contracts.Entities
{
    /// <summary>
    /// A device taking SCPI on a LAN socket.
    /// </summary>
    public class TcpIpConnectionSettings : ConnectionSettings
    {
        /// <summary>
        /// Starts on the SCPI socket port.
        /// </summary>
        public TcpIpConnectionSettings()
        {
            PortNo = CommunicationConstants.DefaultTcpPort;
        }

        /// <summary>
        /// Address of the device.
        /// </summary>
        public IPAddress Address { get; set; }

        /// <summary>
        /// Port of the device's SCPI socket.
        /// </summary>
        public int PortNo { get; set; }

        /// <summary>
        /// Always Tcpip.
        /// </summary>
        public override CommunicationProtocol CommunicationProtocol
        {
            get { return CommunicationProtocol.Tcpip; }
        }
    }
}
