using NorveRex.PresentationEntities.Enums;

namespace PowerSeries.Core.Mvvm
{
    /// <summary>
    /// How the program is connected to the power source: live, in simulation or running a
    /// transient, the name of the hardware interface and the settings it was connected with.
    /// </summary>
    public class DeviceConnectionStatus : PropertyChangedBase
    {
        private DeviceConnectionStatusMode connectionStatus;
        private string connectionString;
        private object connectionSettings;

        /// <summary>
        /// Gets or sets the connection state. A new status is Simulation.
        /// </summary>
        public DeviceConnectionStatusMode ConnectionStatus
        {
            get { return connectionStatus; }
            set { connectionStatus = value; RaisePropertyChanged("ConnectionStatus"); }
        }

        /// <summary>
        /// Gets or sets the name of the hardware interface the device is reached through.
        /// </summary>
        public string ConnectionString
        {
            get { return connectionString; }
            set { connectionString = value; RaisePropertyChanged("ConnectionString"); }
        }

        /// <summary>
        /// Gets or sets the serial, USB-serial or IEEE-488 settings the device was connected with.
        /// </summary>
        public object ConnectionSettings
        {
            get { return connectionSettings; }
            set { connectionSettings = value; RaisePropertyChanged("ConnectionSettings"); }
        }
    }
}
