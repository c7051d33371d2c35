using System.Configuration;

namespace NorveRex.Properties
{
    /// <summary>
    /// The user's connection settings, kept between runs: the interface type last connected
    /// through and its address, baud rate, GPIB board and LAN port. Save() stores them in the
    /// user's configuration file. The calibration codes are application settings.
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

        /// <summary>
        /// Gets the code that opens the calibration screens; the application's configuration file
        /// can set another.
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("5000")]
        public string CalibrationPassword
        {
            get { return (string)this["CalibrationPassword"]; }
        }

        /// <summary>
        /// Gets the code that opens the SGI external signal calibration.
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("6867")]
        public string SGICalibrationPassword
        {
            get { return (string)this["SGICalibrationPassword"]; }
        }

        /// <summary>
        /// Gets the password the calibration report's entry is checked against, case ignored.
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("calinst_lock")]
        public string CalReportPassword
        {
            get { return (string)this["CalReportPassword"]; }
        }
    }
}
