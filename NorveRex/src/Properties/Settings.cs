using System.Configuration;

namespace NorveRex.Properties
{
    /// <summary>
    /// The user's connection settings, kept between runs: the interface type last connected
    /// through and its address, baud rate, GPIB board and LAN port. Save() stores them in the
    /// user's configuration file.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        /// <summary>
        /// Gets the settings of this program.
        /// </summary>
        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// Gets or sets the name of the connection settings type last used, e.g.
        /// "TcpIpConnectionSettings". A first run starts in simulation.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("SimulationConnectionSettings")]
        public string ConnectionType
        {
            get { return (string)this["ConnectionType"]; }
            set { this["ConnectionType"] = value; }
        }

        /// <summary>
        /// Gets or sets the COM port, GPIB primary address or IP address last connected to.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string Address
        {
            get { return (string)this["Address"]; }
            set { this["Address"] = value; }
        }

        /// <summary>
        /// Gets or sets the baud rate of the serial connection.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string BaudRate
        {
            get { return (string)this["BaudRate"]; }
            set { this["BaudRate"] = value; }
        }

        /// <summary>
        /// Gets or sets the GPIB board number.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string BoardID
        {
            get { return (string)this["BoardID"]; }
            set { this["BoardID"] = value; }
        }

        /// <summary>
        /// Gets or sets the LAN port of the TCP/IP connection.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string LanPortNo
        {
            get { return (string)this["LanPortNo"]; }
            set { this["LanPortNo"] = value; }
        }
    }
}
