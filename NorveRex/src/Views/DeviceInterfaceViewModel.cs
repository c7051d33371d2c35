/*
 * Bindable state for a device interface screen: connection settings for serial, TCP/IP, IEEE 488,
 * USB serial and simulation links, the selected connection and product range, SCPI command and
 * response text, LXI discovery results and busy flags. Every setter stores the value and raises a
 * change notice under the property's name, even when the value is unchanged. The steady state and
 * connection status are read straight from the DeviceContext singleton rather than stored here.
 * Commands are declared but not created, and the constructor creates only the discovered LXI list.
 */
using LXIBrowser;
using NorveRex.PresentationEntities;
using PowerSeries.Core.Mvvm;
using PowerSeries.DeviceDescription.Entities;
using PowerSeries.PresentationEntities.DeviceInterface;
using PowerSeries.UiPlugin.Core;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace NorveRex.Views
{
    public class DeviceInterfaceViewModel : BaseViewModel, IViewModel
    {
        object selectedConnection;
        string scpiCommandText;
        string responseFromDevice;
        string newScpiCommandText;
        bool isDeviceInterfaceBusy;
        bool isLxiDiscoveryUIVisible;
        bool isLxiDiscoveryinProgress;
        /// <summary>
        /// Starts true, so a new instance reports simulation mode until something assigns false.
        /// </summary>
        bool isSimulationMode = true;

        LXIBrowseData selectedLxiDevice;
        ObservableCollection<ProductRange> productRanges;
        ProductRange selectedProductRange;

        /// <summary>
        /// None of the settings objects or collections below is created here except
        /// DiscoveredLxiDevices; the rest stay null until assigned from outside.
        /// </summary>
        public SerialConnectionSettings SerialConnectionSettings { get; set; }
        public TcpIpConnectionSettings TcpIpConnectionSettings { get; set; }
        public IEEE488ConnectionSettings IEEE488ConnectionSettings { get; set; }
        public USBSerialConnectionSettings USBSerialConnectionSettings { get; set; }
        public SimulationConnectionSettings SimulationConnectionSettings { get; set; }
        public ObservableCollection<object> PossibleConnections { get; set; }
        public ObservableCollection<LXIBrowseData> DiscoveredLxiDevices { get; set; }
        public ObservableCollection<string> ScpiCommands { get; set; }


        /// <summary>
        /// The constructor assigns none of these commands, so they stay null until set from
        /// outside, and a control bound to one has no command until then.
        /// </summary>
        public RelayCommand<object> ConnectCommand { get; set; }
        public RelayCommand<object> AutoScanCommand { get; set; }
        public RelayCommand<object> SendCommand { get; set; }
        public RelayCommand<object> ClearCommand { get; set; }
        public RelayCommand<string> RefreshSteadyStateCommand { get; set; }
        public RelayCommand<string> DiscoverLxiDevicesCommand { get; set; }
        public RelayCommand<string> CloseLxiUiCommand { get; set; }
        public RelayCommand<string> RefreshDiscoverLxiDevicesCommand { get; set; }
        public RelayCommand<string> ConnectToLxiDevicecommand { get; set; }

        public ObservableCollection<ProductRange> ProductRanges
        {
            get
            {
                return productRanges;
            }
            set
            {
                productRanges = value;
                RaisePropertyChanged("ProductRanges");
            }
        }
        public ProductRange SelectedProductRange
        {
            get
            {
                return selectedProductRange;
            }
            set
            {
                selectedProductRange = value;
                RaisePropertyChanged("SelectedProductRange");
            }
        }
        public bool IsLxiDiscoveryinProgress
        {
            get
            {
                return isLxiDiscoveryinProgress;
            }
            set
            {
                isLxiDiscoveryinProgress = value;
                RaisePropertyChanged("IsLxiDiscoveryinProgress");
            }
        }
        public bool IsSimulationMode
        {
            get
            {
                return isSimulationMode;
            }
            set
            {
                isSimulationMode = value;
                RaisePropertyChanged("IsSimulationMode");
            }
        }
        public bool IsDeviceInterfaceBusy
        {
            get
            {
                return isDeviceInterfaceBusy;
            }
            set
            {
                isDeviceInterfaceBusy = value;
                RaisePropertyChanged("IsDeviceInterfaceBusy");
            }
        }
        public bool IsLxiDiscoveryUIVisible
        {
            get
            {
                return isLxiDiscoveryUIVisible;
            }
            set
            {
                isLxiDiscoveryUIVisible = value;
                RaisePropertyChanged("IsLxiDiscoveryUIVisible");
            }
        }

        /// <summary>
        /// Typed as object, matching the element type of PossibleConnections.
        /// </summary>
        public object SelectedConnection
        {
            get
            {
                return selectedConnection;
            }
            set
            {
                selectedConnection = value;
                RaisePropertyChanged("SelectedConnection");
            }
        }
        public LXIBrowseData SelectedLxiDevice
        {
            get
            {
                return selectedLxiDevice;
            }
            set
            {
                selectedLxiDevice = value;
                RaisePropertyChanged("SelectedLxiDevice");
            }
        }
        public string ScpiCommandText
        {
            get
            {
                return scpiCommandText;
            }
            set
            {
                scpiCommandText = value;
                RaisePropertyChanged("ScpiCommandText");
            }
        }
        /// <summary>
        /// Setting this also sets ScpiCommandText to the same value, so two change notices are
        /// raised, NewScpiCommandText first; setting ScpiCommandText alone leaves this property as
        /// it was.
        /// </summary>
        public string NewScpiCommandText
        {
            get
            {
                return newScpiCommandText;
            }
            set
            {
                newScpiCommandText = value;
                RaisePropertyChanged("NewScpiCommandText");
                ScpiCommandText = value;
            }
        }
        public string ResponseFromDevice
        {
            get
            {
                return responseFromDevice;
            }
            set
            {
                responseFromDevice = value;
                RaisePropertyChanged("ResponseFromDevice");
            }
        }
        /// <summary>
        /// Reads through to DeviceContext on each get; this class raises no change notice for it,
        /// so bindings refresh only when a notice under this name is raised.
        /// </summary>
        public PresentationEntities.SteadyState SteadyState
        {
            get
            {
                return DeviceContext.Instance.SteadyState;
            }
        }
        
        /// <summary>
        /// Like SteadyState, read from DeviceContext on each get, with no notice raised by this
        /// class.
        /// </summary>
        public DeviceConnectionStatus DeviceConnectionStatus
        {
            get
            {
                return DeviceContext.Instance.DeviceConnectionStatus;
            }
        }

        /// <summary>
        /// Only the discovered LXI list is created, so adding to it works at once while the other
        /// collections must be assigned first.
        /// </summary>
        public DeviceInterfaceViewModel()
        {
            DiscoveredLxiDevices = new ObservableCollection<LXIBrowseData>();
        }
    }

    /// <summary>
    /// Plain holder for a device description, IP host address and name, with no change notices.
    /// </summary>
    public class LxiDeviceInfo
    {
        public string Description { get; set; }
        public System.Net.IPAddress Host { get; set; }
        public string Name { get; set; }
    }
}
