/*
 * Bindable LAN connection settings. The user edits the address as text along with a port number.
 * CovertToDomainEntity parses that text into an IPAddress for the communication layer's
 * TcpIpConnectionSettings entity.
 */
using System.Net;
using PowerSeries.Core.Mvvm;
using PowerSeries.Communication.Contracts;

namespace PowerSeries.PresentationEntities.DeviceInterface
{
    public class TcpIpConnectionSettings : PropertyChangedBase
    {
        public TcpIpConnectionSettings() : base()
        {   
            // Sets the field directly, so the default port 5025 is in place without a change
            // notification.
            portNo = 5025;
        }

        public PowerSeries.Communication.Contracts.CommunicationProtocol CommunicationProtocol
        {
            get { return CommunicationProtocol.Tcpip; }
        }

        public string Name
        {
            get { return "LAN - TCP/IP"; }
        }

        private IPAddress address;
        public IPAddress Address
        {
            get { return address; }
            set { 
                address = value;
                RaisePropertyChanged("Address");
            }
        }

        /// <summary>
        /// The address as entered by the user. Address holds the parsed form, which
        /// CovertToDomainEntity refreshes.
        /// </summary>
        private string ipAddress;
        public string IpAddress
        {
            get { return ipAddress; }
            set
            {
                ipAddress = value;
                RaisePropertyChanged("IpAddress");
            }
        }

        private int portNo;
        public int PortNo
        {
            get { return portNo; }
            set
            {
                portNo = value;
                RaisePropertyChanged("PortNo");
            }
        }

        #region Map Derived Entities with Domain Entities
        
        public PowerSeries.Communication.Contracts.Entities.TcpIpConnectionSettings CovertToDomainEntity()
        {
            var entity = new PowerSeries.Communication.Contracts.Entities.TcpIpConnectionSettings();
            IPAddress address;
            IPAddress.TryParse(IpAddress, out address);
            entity.Address = this.Address = address;
            entity.PortNo = this.PortNo;
            return entity;
        }
        
        #endregion
    }
}
