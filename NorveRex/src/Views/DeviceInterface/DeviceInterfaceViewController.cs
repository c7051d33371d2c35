/*
 * Drives the device interface screen: the static constructor builds one shared view and view
 * model, fills the list of connection types with default values, then overwrites the one matching
 * the saved connection type from the application settings. The private instance constructor binds
 * the view-model commands (connect, auto scan, LXI discovery, SCPI send and clear) to the handlers
 * below. Connect and AutoScan run on background tasks, write the chosen settings back through the
 * application controller, and push UI work onto the dispatcher. The view, view model and
 * controller live in static fields shared by every method, and a change of SelectedProductRange
 * rebuilds the list of offered connections.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using LXIBrowser;
using Unity;
using NorveRex.Controller;
using NorveRex.PresentationEntities;
using NorveRex.PresentationEntities.Enums;
using NorveRex.Properties;
using PowerSeries.Common.Logging;
using PowerSeries.Communication.Contracts;
using PowerSeries.Communication.Contracts.Exceptions;
using PowerSeries.Core.Mvvm;
using PowerSeries.DeviceDescription.Entities;
using PowerSeries.PresentationEntities.DeviceInterface;
using PowerSeries.Services.DeviceConfigurationService;
using PowerSeries.UiPlugin.Core;

namespace NorveRex.Views.DeviceInterface
{
    /// <summary>
    /// Singleton controller reached through Instance. The constructor is private and the static
    /// constructor creates the only instance.
    /// </summary>
    public class DeviceInterfaceViewController : IViewController
    {
        /// <summary>
        /// Single view for the whole process. Its DataContext is set to viewModel in the static
        /// constructor.
        /// </summary>
        private static DeviceInterfaceView view = null;
        private static DeviceInterfaceViewModel viewModel = null;
        /// <summary>
        /// Set near the end of the static constructor, after the saved connection settings have
        /// been restored into the view model.
        /// </summary>
        public static readonly DeviceInterfaceViewController Instance;
        /// <summary>
        /// Resolved only after Instance is built, so the instance constructor must not use it. It
        /// is null if the named Unity registration does not yield an ApplicationController.
        /// </summary>
        private static ApplicationController controller = null;

        /// <summary>
        /// Order matters here: collections and settings objects are created before
        /// connectionDefaultValue indexes them, defaults are applied, and only then are saved
        /// values laid over them.
        /// </summary>
        static DeviceInterfaceViewController()
        {
            view = new DeviceInterfaceView();
            viewModel = new DeviceInterfaceViewModel();
            view.DataContext = viewModel;
            viewModel.PossibleConnections = new ObservableCollection<object>();
            viewModel.ScpiCommands = new ObservableCollection<string>();
            viewModel.SerialConnectionSettings = new SerialConnectionSettings();
            viewModel.TcpIpConnectionSettings = new TcpIpConnectionSettings();
            viewModel.IEEE488ConnectionSettings = new IEEE488ConnectionSettings();
            // Created but not added to PossibleConnections, so the lookup by saved type name below
            // never picks it.
            viewModel.SimulationConnectionSettings = new SimulationConnectionSettings();
            viewModel.USBSerialConnectionSettings = new USBSerialConnectionSettings();
            // List order is serial, USB serial, IEEE488, TCP/IP. The SelectedIndex values set
            // further down (0, 1, 2, 3) rely on this order.
            viewModel.PossibleConnections.Add(viewModel.SerialConnectionSettings);
            viewModel.PossibleConnections.Add(viewModel.USBSerialConnectionSettings);            
            viewModel.PossibleConnections.Add(viewModel.IEEE488ConnectionSettings);
            viewModel.PossibleConnections.Add(viewModel.TcpIpConnectionSettings);
            viewModel.ProductRanges = new ObservableCollection<ProductRange>();
            // Must run after the list is filled: it reads index 0 and dereferences each
            // FirstOrDefault result without a null check.
            connectionDefaultValue();
            // The saved value is compared with the runtime type's Name, e.g.
            // "TcpIpConnectionSettings". If nothing matches, settings stays null and the defaults
            // from connectionDefaultValue remain in force.
            string savedConnetionType = Settings.Default.ConnectionType.ToString(CultureInfo.InvariantCulture);
            var settings = viewModel.PossibleConnections.FirstOrDefault(x => x.GetType().Name == savedConnetionType);
            if (settings != null)
            {
                viewModel.SelectedConnection = settings;
                if (settings is SerialConnectionSettings)
                {
                    SerialConnectionSettings serialSettings = settings as SerialConnectionSettings;
                    // A null or empty saved baud rate falls back to 460800. Any other text goes
                    // through int.Parse, and non-numeric text throws, which inside a static
                    // constructor surfaces as a TypeInitializationException.
                    if ((Settings.Default.BaudRate == null) || (Settings.Default.BaudRate == ""))
                    {
                        serialSettings.BaudRate = 460800;
                    }
                    else
                    {
                        serialSettings.BaudRate = int.Parse(Settings.Default.BaudRate, CultureInfo.InvariantCulture);
                    }
                    // The saved address is assigned first and replaced with "1" only when it is
                    // null or empty.
                    serialSettings.ComPortNo = Settings.Default.Address;
                    if ((Settings.Default.Address == null) || (Settings.Default.Address == ""))
                    {
                        serialSettings.ComPortNo = "1";
                    }
                    // Re-selects the same instance found above. Index 0 is the serial entry's
                    // place in the list.
                    viewModel.SelectedConnection = viewModel.PossibleConnections.FirstOrDefault(x => x is SerialConnectionSettings);
                    view.listDeviceInterface.SelectedIndex = 0;
                }
                else if (settings is USBSerialConnectionSettings)
                {
                    USBSerialConnectionSettings usbSerialSettings = settings as USBSerialConnectionSettings;
                    if ((Settings.Default.BaudRate == null) || (Settings.Default.BaudRate == ""))
                    {
                        // USB serial uses its own default of 115200 when no baud rate was saved.
                        usbSerialSettings.BaudRate = 115200;
                    }
                    else
                    {
                        usbSerialSettings.BaudRate = int.Parse(Settings.Default.BaudRate, CultureInfo.InvariantCulture);
                    }
                    usbSerialSettings.ComPortNo = Settings.Default.Address;
                    if ((Settings.Default.Address == null) || (Settings.Default.Address == ""))
                    {
                        usbSerialSettings.ComPortNo = "1";
                    }
                    viewModel.SelectedConnection = viewModel.PossibleConnections.FirstOrDefault(x => x is USBSerialConnectionSettings);
                    view.listDeviceInterface.SelectedIndex = 1;
                }
                else if (settings is TcpIpConnectionSettings)
                {
                    TcpIpConnectionSettings tcpIpSettings = settings as TcpIpConnectionSettings;
                    tcpIpSettings.IpAddress = Settings.Default.Address;
                    // For TCP/IP only an empty saved address triggers the fallback.
                    if (Settings.Default.Address == "")
                    {
                        tcpIpSettings.IpAddress = "10.1.10.50";
                    }
                    // An empty saved port gives 5025. Otherwise the text is parsed with the
                    // invariant culture, e.g. "5025" becomes 5025.
                    if (Settings.Default.LanPortNo == "")
                    {
                        tcpIpSettings.PortNo = 5025;
                    }
                    else
                    {
                        tcpIpSettings.PortNo = int.Parse(Settings.Default.LanPortNo, CultureInfo.InvariantCulture);
                    }
                    viewModel.SelectedConnection = viewModel.PossibleConnections.FirstOrDefault(x => x is TcpIpConnectionSettings);
                    view.listDeviceInterface.SelectedIndex = 3;
                }
                else if (settings is IEEE488ConnectionSettings)
                {
                    IEEE488ConnectionSettings ieee488Settings = settings as IEEE488ConnectionSettings;                    
                    ieee488Settings.PrimaryAddress = Settings.Default.Address;
                    if (Settings.Default.Address == "")
                    {
                        ieee488Settings.PrimaryAddress = "1";
                    }
                // An empty saved board ID gives 0. Otherwise it is parsed as an integer.
                if (Settings.Default.BoardID == "")
                {
                    ieee488Settings.BoardID = 0;
                }
                else
                {
                    ieee488Settings.BoardID = int.Parse(Settings.Default.BoardID, CultureInfo.InvariantCulture);
                }
                viewModel.SelectedConnection = viewModel.PossibleConnections.FirstOrDefault(x => x is IEEE488ConnectionSettings);
                    view.listDeviceInterface.SelectedIndex = 2;
                }
            }

            // Built after the view model holds its final settings. The instance constructor wires
            // commands onto the static view model, which already exists at this point.
            Instance = new DeviceInterfaceViewController();
            controller = DeviceContext.Instance.UnityContainer.Resolve(typeof(ApplicationController), "ApplicationController") as ApplicationController;
            // Seeds the SCPI command drop-down. SendScpiCommandToDevice appends any new command
            // text the user sends.
            viewModel.ScpiCommands.Add("SYST:ERROR?");
            viewModel.ScpiCommands.Add("*ESR?");
            viewModel.ScpiCommands.Add("*IDN?");
            viewModel.ScpiCommands.Add("*RST");
            viewModel.ScpiCommands.Add("FREQ?");
            viewModel.ScpiCommands.Add("VOLT?");
            viewModel.ScpiCommands.Add("CURR?");
        }

        /// <summary>
        /// Each command pairs an execute handler with a CanExecute predicate that reads
        /// DeviceContext. The refresh, refresh-discovery and close-LXI commands are given no
        /// predicate.
        /// </summary>
        private DeviceInterfaceViewController()
        {
            viewModel.ConnectCommand = new RelayCommand<object>(param => { ConnectToDevice(param); }, param => CanConnectToDevice(param));
            viewModel.AutoScanCommand = new RelayCommand<object>(param => { AutoScanDevices(param); }, param => CanAutoScanDevices(param));
            viewModel.SendCommand = new RelayCommand<object>(param => { SendScpiCommandToDevice(param); }, param => CanSendScpiCommandToDevice(param));
            viewModel.ClearCommand = new RelayCommand<object>(param => { ClearResponse(param); }, param => CanClearResponse(param));
            viewModel.RefreshSteadyStateCommand = new RelayCommand<string>(param => { OnRefreshSteadyStateCommand(param); });            
            viewModel.DiscoverLxiDevicesCommand = new RelayCommand<string>(param => { OnDiscoverLxiDevicesCommand(param); }, param => CanDiscoverLxiDevicesCommand(param));
            viewModel.RefreshDiscoverLxiDevicesCommand = new RelayCommand<string>(param => { OnRefreshDiscoverLxiDevicesCommand(param); });
            viewModel.CloseLxiUiCommand = new RelayCommand<string>(param => { OnCloseLxiUiCommand(param); });
            viewModel.ConnectToLxiDevicecommand = new RelayCommand<string>(param => { OnConnectToLxiDevicecommand(param); },param => CanConnectToLxiDevicecommand(param));
            // Hooked once, because this constructor runs only for the single Instance.
            viewModel.PropertyChanged += viewModel_PropertyChanged;            
            view.Loaded += view_Loaded;
            // Double-clicking a row in the LXI instruments grid opens the device's address.
            view.LXIInstrumentsGrid.MouseDoubleClick += LXIInstrumentsGrid_MouseDoubleClick;
        }

        /// <summary>
        /// Reacts only to SelectedProductRange. It clears and refills PossibleConnections with the
        /// same settings objects, so values already entered in them survive the rebuild.
        /// </summary>
        private void viewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SelectedProductRange")
            {
                if (viewModel.SelectedProductRange != null)
                {
                    viewModel.PossibleConnections.Clear();
                    // The "AST" range offers four entries, with USB serial listed separately. Any
                    // other range offers three, and the serial entry is renamed to cover USB too.
                    if (viewModel.SelectedProductRange.ID == "AST")
                    {
                        viewModel.SerialConnectionSettings.Name = "RS232 SERIAL";
                        viewModel.PossibleConnections.Add(viewModel.SerialConnectionSettings);
                        viewModel.PossibleConnections.Add(viewModel.USBSerialConnectionSettings);                        
                        viewModel.PossibleConnections.Add(viewModel.IEEE488ConnectionSettings);
                        viewModel.PossibleConnections.Add(viewModel.TcpIpConnectionSettings);
                    }
                    else
                    {
                        viewModel.SerialConnectionSettings.Name = "USB/RS232 SERIAL";
                        viewModel.PossibleConnections.Add(viewModel.SerialConnectionSettings);                        
                        viewModel.PossibleConnections.Add(viewModel.IEEE488ConnectionSettings);
                        viewModel.PossibleConnections.Add(viewModel.TcpIpConnectionSettings);
                    }                    
                }
                // Falls back to the last entry, which is TCP/IP in both layouts. For example, the
                // AST list has 4 items, so index 3 is chosen.
                if (viewModel.SelectedConnection == null && viewModel.PossibleConnections.Count > 0)
                {
                    viewModel.SelectedConnection = viewModel.PossibleConnections[viewModel.PossibleConnections.Count - 1];
                }
            }
        }

        private void LXIInstrumentsGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {

            if (viewModel.SelectedLxiDevice != null && e.OriginalSource is TextBlock)
            {
                System.Diagnostics.Process.Start("http://" + viewModel.SelectedLxiDevice.IPAddress.ToString());
            }

        }

        public void Initialize()
        {
        }

        /// <summary>
        /// Resets the serial, IEEE488, TCP/IP and USB serial settings objects to fixed defaults and
        /// selects the first list entry. Each `as` cast is dereferenced directly, so all four types
        /// must be in the list.
        /// </summary>
        private static void connectionDefaultValue()
        {
            viewModel.SelectedConnection = viewModel.PossibleConnections[0];
            SerialConnectionSettings serialSettings = viewModel.PossibleConnections.FirstOrDefault(x => x is SerialConnectionSettings) as SerialConnectionSettings;
            serialSettings.BaudRate = 460800;
            serialSettings.ComPortNo = "1";            
            view.listDeviceInterface.SelectedIndex = 0;
            IEEE488ConnectionSettings ieee488Settings = viewModel.PossibleConnections.FirstOrDefault(x => x is IEEE488ConnectionSettings) as IEEE488ConnectionSettings;
            ieee488Settings.PrimaryAddress = "1";
            ieee488Settings.BoardID = 0;
            TcpIpConnectionSettings tcpIpSettings = viewModel.PossibleConnections.FirstOrDefault(x => x is TcpIpConnectionSettings) as TcpIpConnectionSettings;
            tcpIpSettings.IpAddress = "10.1.10.50";
            tcpIpSettings.PortNo = 5025;
            USBSerialConnectionSettings usbSerialSettings = viewModel.PossibleConnections.FirstOrDefault(x => x is USBSerialConnectionSettings) as USBSerialConnectionSettings;
            usbSerialSettings.BaudRate = 115200;
            usbSerialSettings.ComPortNo = "1";
            
        }


        /// <summary>
        /// Enabled whenever the current device info reports the "SIMULATION" connection string,
        /// otherwise only while the connection status is not Live.
        /// </summary>
        private bool CanConnectToLxiDevicecommand(string param)
        {
            if (DeviceContext.Instance.DeviceInfo.DeviceConnectionString == "SIMULATION")
            {
                return true;
            }
            else
            {
                return !(bool)(DeviceContext.Instance.DeviceConnectionStatus.ConnectionStatus == DeviceConnectionStatusMode.Live);
            }
        }
        /// <summary>
        /// Builds a new TCP/IP settings object from the selected LXI device, using port 5025,
        /// rather than editing the one in PossibleConnections, and hides the discovery panel.
        /// </summary>
        private void OnConnectToLxiDevicecommand(string param)
        {
            if (viewModel.SelectedLxiDevice != null)
            {
                viewModel.SelectedConnection = new TcpIpConnectionSettings() { IpAddress = viewModel.SelectedLxiDevice.IPAddress.ToString(), Address = viewModel.SelectedLxiDevice.IPAddress, PortNo = 5025 };
                viewModel.IsLxiDiscoveryUIVisible = false;
                viewModel.IsDeviceInterfaceBusy = true;
                // Connect reads viewModel.SelectedConnection when it runs, so the selection must
                // be assigned before the task starts. The handler returns without waiting for the
                // task.
                Task autoConnectTask = new Task(Connect);
                autoConnectTask.Start();
                viewModel.IsDeviceInterfaceBusy = false;
            }
        }

        private void OnCloseLxiUiCommand(string param)
        {
            viewModel.IsLxiDiscoveryUIVisible = false;
        }

        /// <summary>
        /// Same as OnDiscoverLxiDevicesCommand except that it leaves the panel's visibility as it
        /// is. Exceptions are logged and the progress flag is cleared.
        /// </summary>
        private void OnRefreshDiscoverLxiDevicesCommand(string param)
        {
            Task taskRefresh = new Task(() =>
            {
                try
                {
                    viewModel.IsLxiDiscoveryinProgress = true;
                    FindLxiDevices();
                    viewModel.IsLxiDiscoveryinProgress = false;
                }
                catch (Exception refreshEx)
                {
                    Logger.Log(refreshEx, refreshEx.Message);
                    viewModel.IsLxiDiscoveryinProgress = false;
                }
            });
            taskRefresh.Start();
        }

        /// <summary>
        /// Shows the discovery panel and starts a scan, both on a pool thread. Any exception from
        /// FindLxiDevices is logged and the progress flag is cleared.
        /// </summary>
        private void OnDiscoverLxiDevicesCommand(string param)
        {
            Task taskRefresh = new Task(() =>
            {
                try
                {
                    viewModel.IsLxiDiscoveryUIVisible = true;
                    viewModel.IsLxiDiscoveryinProgress = true;
                    FindLxiDevices();
                    viewModel.IsLxiDiscoveryinProgress = false;
                }
                catch (Exception refreshEx)
                {
                    viewModel.IsLxiDiscoveryinProgress = false;
                    Logger.Log(refreshEx, refreshEx.Message);
                }
            });
            taskRefresh.Start();
        }
        
        private void FindLxiDevices()
        {
            try
            {
                // The discovered list is cleared on the dispatcher, and new results are also
                // added on the dispatcher.
                Application.Current.Dispatcher.Invoke(new Action(() => viewModel.DiscoveredLxiDevices.Clear()));
                // May be null when no network is available. It is passed to ScanOn unchanged.
                var localIp = GetLocalIPAddress();
                // Every result is stored twice: in the browser's own list and in the bound
                // DiscoveredLxiDevices collection.
                VXIBrowser lxi_browser = new VXIBrowser();
                lxi_browser.lxi_browser_list = new ObservableCollection<LXIBrowseData>();
                lxi_browser.GotNewData += (source, browse_data) =>
                {
                    Action action = () =>
                    {
                        lxi_browser.lxi_browser_list.Add(browse_data);
                        viewModel.DiscoveredLxiDevices.Add(browse_data);
                    };
                    // Dispatcher.Invoke is synchronous, so the thread raising GotNewData waits
                    // until the UI thread has added the entry.
                    Application.Current.Dispatcher.Invoke(action);
                };
                // ScanOn runs on a BackgroundWorker thread, so FindLxiDevices returns as soon as
                // the worker is started.
                var workerTask = new BackgroundWorker();
                workerTask.DoWork += (s, args) => { lxi_browser.ScanOn(localIp); };
                workerTask.RunWorkerAsync();

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Returns null when no network is available. Otherwise it returns the first IPv4
        /// (InterNetwork) address in this host's DNS entry, or null if the host has none.
        /// </summary>
        private IPAddress GetLocalIPAddress()
        {
            if (!System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable())
            {
                return null;
            }

            var host = Dns.GetHostEntry(Dns.GetHostName());
            return host.AddressList.FirstOrDefault(ip => ip.AddressFamily == AddressFamily.InterNetwork);
        }

        /// <summary>
        /// Re-reads the device settings on a background task, but only while the connection is
        /// live. The catch here only covers creating and starting the task. Exceptions thrown
        /// inside the task are caught and logged within the task.
        /// </summary>
        private void OnRefreshSteadyStateCommand(string param)
        {
            try
                {
                Task taskRefresh = new Task(() =>
                {
                    // The Live check happens when the task runs, not when the command is issued.
                    // The busy flag is set only in that case, and finally clears it even if the
                    // read fails.
                    if (DeviceContext.Instance.DeviceConnectionStatus.ConnectionStatus == DeviceConnectionStatusMode.Live)
                    {
                        controller.SteadyStateViewModel.IsSteadyStateBusy = true;
                        try
                        {
                            controller.ReadDeviceSettingsFromDeviceAndUpdateUI();
                        }
                        catch (Exception readEx)
                        {
                            Logger.Log(readEx, readEx.Message);
                        }
                        finally
                        {
                            controller.SteadyStateViewModel.IsSteadyStateBusy = false;
                        }
                    }
                });
                taskRefresh.Start();
            }
            catch (Exception ex)
            {
                Logger.Log(ex, ex.Message);
                controller.SteadyStateViewModel.IsSteadyStateBusy = false;
            }
        }

        /// <summary>
        /// Runs on every Loaded event. Clearing first keeps repeated loads from duplicating ranges,
        /// and SetConnectedProductRange then selects one, which rebuilds the connection list
        /// through viewModel_PropertyChanged.
        /// </summary>
        private void view_Loaded(object sender, RoutedEventArgs e)
        {
            List<ProductRange> productRanges = controller.GetProductRanges();
            viewModel.ProductRanges.Clear();
            foreach (ProductRange pr in productRanges)
            {
                viewModel.ProductRanges.Add(pr);
            }
            SetConnectedProductRange();
        }
        #region IViewController Implementation
        /// <summary>
        /// Exposes the shared static view. The private setter's `as` cast stores null for anything
        /// that is not a DeviceInterfaceView.
        /// </summary>
        public IView View
        {
            get
            {
                return view;
            }
            private set
            {
                view = value as DeviceInterfaceView;
            }
        }

        /// <summary>
        /// Reports the class name, "DeviceInterfaceViewController".
        /// </summary>
        public string Name
        {
            get
            {
                return typeof(DeviceInterfaceViewController).Name;
            }
        }

        /// <summary>
        /// The private setter replaces the shared static view model and stores null for anything
        /// that is not a DeviceInterfaceViewModel.
        /// </summary>
        public IViewModel ViewModel
        {
            get
            {
                return viewModel;
            }
            private set
            {
                viewModel = value as DeviceInterfaceViewModel;
            }
        }

        public void Init(ref IView _view, ref IViewModel _viewModel)
        {

        }

        #endregion

        #region Private Methods

        #region Command Parameters Implementation
        /// <summary>
        /// Starts Connect on a new task and returns at once. The result shows up later through the
        /// view model and the status bar.
        /// </summary>
        private void ConnectToDevice(object commandParameter)
        {
            viewModel.IsDeviceInterfaceBusy = true;
            Task autoConnectTask = new Task(Connect);
            autoConnectTask.Start();
            viewModel.IsDeviceInterfaceBusy = false;
        }
        /// <summary>
        /// Starts AutoScan on a new task and returns at once.
        /// </summary>
        private void AutoScanDevices(object commandParameter)
        {
            viewModel.IsDeviceInterfaceBusy = true;
            Task autoConnectTask = new Task(AutoScan);
            autoConnectTask.Start();
            viewModel.IsDeviceInterfaceBusy = false;
        }
        /// <summary>
        /// Remembers the current model, scans with the selected serial, USB serial or IEEE488
        /// settings, and on a hit copies the found settings into the list's object, marks the
        /// device Live and saves the settings. With no hit, or on any exception, it switches to
        /// simulation. The finally block always updates screens on the dispatcher.
        /// </summary>
        private void AutoScan()
        {
            SerialConnectionDeviceInfo _serialDeviceInfo = null;
            GPIBConnectionDeviceInfo _ieee488DeviceInfo = null;
            string backedUpModelName = string.Empty;
            DeviceModel currentModel = null;
            try
            {
                if (DeviceContext.Instance.DeviceInfo != null)
                {
                    // An empty backedUpModelName means there was no previous model, so any model
                    // found later counts as a change.
                    if (!string.IsNullOrWhiteSpace(DeviceContext.Instance.DeviceInfo.Model))
                    {
                        backedUpModelName = DeviceContext.Instance.DeviceInfo.Model;
                        controller.StopFM();
                    }
                }
                // A TCP/IP or null selection runs neither scan. Both infos stay null and control
                // reaches the simulation branch.
                if (viewModel.SelectedConnection != null)
                {
                    if (viewModel.SelectedConnection is SerialConnectionSettings)
                    {
                        SerialConnectionSettings connSettings = viewModel.SelectedConnection as SerialConnectionSettings;
                        _serialDeviceInfo = controller.ScanConnectedDevices(connSettings.BaudRate);
                    }
                    else if (viewModel.SelectedConnection is USBSerialConnectionSettings)
                    {
                        USBSerialConnectionSettings connSettings = viewModel.SelectedConnection as USBSerialConnectionSettings;
                        _serialDeviceInfo = controller.ScanConnectedDevices(connSettings.BaudRate);
                    }
                    else if (viewModel.SelectedConnection is IEEE488ConnectionSettings)
                    {
                        IEEE488ConnectionSettings connSettings = viewModel.SelectedConnection as IEEE488ConnectionSettings;
                        _ieee488DeviceInfo = controller.ScanConnectedGPIBDevices(connSettings.BoardID);
                    }
                }
                {
                    // A scan result counts only when its Model is non-empty. A result with an
                    // empty Model is treated like no device.
                    if (_serialDeviceInfo != null && !string.IsNullOrEmpty(_serialDeviceInfo.Model))
                    {
                        if (viewModel.SelectedConnection is SerialConnectionSettings)
                        {                            
                            // The found values are copied field by field into the instance held in
                            // PossibleConnections rather than replacing it, so that object stays
                            // in the list with the scanned values.
                            SerialConnectionSettings tempSerialConnSettings = SerialConnectionSettings.CovertFromDomainEntity(_serialDeviceInfo.ConnectionSettings);
                            SerialConnectionSettings selectedSerialConnSettings = viewModel.PossibleConnections.FirstOrDefault(x => x is SerialConnectionSettings) as SerialConnectionSettings;
                            selectedSerialConnSettings.BaudRate = tempSerialConnSettings.BaudRate;
                            selectedSerialConnSettings.ComPortNo = tempSerialConnSettings.ComPortNo;
                            selectedSerialConnSettings.Parity = tempSerialConnSettings.Parity;
                            selectedSerialConnSettings.StopBit = tempSerialConnSettings.StopBit;
                            
                            DeviceContext.Instance.DeviceInfo = _serialDeviceInfo;
                            viewModel.ResponseFromDevice = DeviceContext.Instance.DeviceInfo.ToString();
                            DeviceContext.Instance.DeviceConnectionStatus.ConnectionSettings = tempSerialConnSettings;
                            // Marking the connection Live makes the connect, auto-scan and LXI
                            // CanExecute checks return false unless the device info reports the
                            // "SIMULATION" connection string.
                            DeviceContext.Instance.DeviceConnectionStatus.ConnectionStatus = DeviceConnectionStatusMode.Live;
                            controller.AppLevelDeviceConnectionSettings.ConnectionType = typeof(SerialConnectionSettings).Name;
                            controller.AppLevelDeviceConnectionSettings.BaudRate = tempSerialConnSettings.BaudRate.ToString(CultureInfo.InvariantCulture);
                            controller.AppLevelDeviceConnectionSettings.Address = tempSerialConnSettings.ComPortNo.ToString(CultureInfo.InvariantCulture);
                            controller.AppLevelDeviceConnectionSettings.Save();
                            // The model ID is compared with the name saved before the scan. For
                            // example, "" against any found ID differs, so the menu is rebuilt.
                            currentModel = DeviceDescriptionController.GetCurrentDeviceModel();
                            if (currentModel.ID != backedUpModelName)
                            {
                                // Menu rebuilding touches UI objects, so it is marshalled to the
                                // dispatcher because AutoScan runs on a task.
                                Application.Current.Dispatcher.Invoke(new Action(() =>
                                {
                                    this.Initialize();
                                    controller.MainViewModel.CreateMenu();
                                }));
                            }
                            // Triggers a steady-state refresh through the steady-state view
                            // model's command once the new device is recorded.
                            controller.SteadyStateViewModel.RefreshSteadyStateCommand.Execute(null);
                        }
                        else if (viewModel.SelectedConnection is USBSerialConnectionSettings)
                        {                            
                            USBSerialConnectionSettings tempUSBSerialConnSettings = USBSerialConnectionSettings.CovertFromDomainEntity(_serialDeviceInfo.ConnectionSettings);
                            USBSerialConnectionSettings selectedUSBSerialConnSettings = viewModel.PossibleConnections.FirstOrDefault(x => x is USBSerialConnectionSettings) as USBSerialConnectionSettings;
                            selectedUSBSerialConnSettings.BaudRate = tempUSBSerialConnSettings.BaudRate;
                            selectedUSBSerialConnSettings.ComPortNo = tempUSBSerialConnSettings.ComPortNo;
                            selectedUSBSerialConnSettings.Parity = tempUSBSerialConnSettings.Parity;
                            selectedUSBSerialConnSettings.StopBit = tempUSBSerialConnSettings.StopBit;
                           
                            DeviceContext.Instance.DeviceInfo = _serialDeviceInfo;
                            viewModel.ResponseFromDevice = DeviceContext.Instance.DeviceInfo.ToString();
                            DeviceContext.Instance.DeviceConnectionStatus.ConnectionSettings = tempUSBSerialConnSettings;
                            DeviceContext.Instance.DeviceConnectionStatus.ConnectionStatus = DeviceConnectionStatusMode.Live;
                            controller.AppLevelDeviceConnectionSettings.ConnectionType = typeof(USBSerialConnectionSettings).Name;
                            controller.AppLevelDeviceConnectionSettings.BaudRate = tempUSBSerialConnSettings.BaudRate.ToString(CultureInfo.InvariantCulture);
                            controller.AppLevelDeviceConnectionSettings.Address = tempUSBSerialConnSettings.ComPortNo.ToString(CultureInfo.InvariantCulture);
                            controller.AppLevelDeviceConnectionSettings.Save();
                            currentModel = DeviceDescriptionController.GetCurrentDeviceModel();
                            if (currentModel.ID != backedUpModelName)
                            {
                                Application.Current.Dispatcher.Invoke(new Action(() =>
                                {
                                    this.Initialize();
                                    controller.MainViewModel.CreateMenu();
                                }));
                            }
                            controller.SteadyStateViewModel.RefreshSteadyStateCommand.Execute(null);
                            // Only the USB serial branch re-selects the list instance that now
                            // holds the scanned values.
                            viewModel.SelectedConnection = selectedUSBSerialConnSettings;
                        }
                        // Runs after either serial branch. The user-action flag is switched to
                        // FromCode around the lock call and back to FromUI afterwards, so the lock
                        // is recorded as coming from code.
                        DeviceContext.Instance.SteadyState.UserActionState.IsUserActionForFrontPanelLock = UserActionValue.FromCode;
                        bool _frontPanelLockUnlockState = true;
                        controller.LockUnlockFrontPanel(_frontPanelLockUnlockState);
                        _frontPanelLockUnlockState = false;
                        DeviceContext.Instance.SteadyState.UserActionState.IsUserActionForFrontPanelLock = UserActionValue.FromUI;
                    }
                    else if (_ieee488DeviceInfo != null && !string.IsNullOrEmpty(_ieee488DeviceInfo.Model))
                    {
                        if (viewModel.SelectedConnection is IEEE488ConnectionSettings)
                        {
                            // IEEE488 copies board ID and primary and secondary addresses into the
                            // list's instance, then records and saves them like the serial
                            // branches.
                            IEEE488ConnectionSettings tempIeee488ConnSettings = IEEE488ConnectionSettings.CovertFromDomainEntity(_ieee488DeviceInfo.ConnectionSettings);
                            IEEE488ConnectionSettings selectedIeee488ConnSettings = viewModel.PossibleConnections.FirstOrDefault(x => x is IEEE488ConnectionSettings) as IEEE488ConnectionSettings;
                            selectedIeee488ConnSettings.BoardID = tempIeee488ConnSettings.BoardID;
                            selectedIeee488ConnSettings.PrimaryAddress = tempIeee488ConnSettings.PrimaryAddress;
                            selectedIeee488ConnSettings.SecondaryAddress = tempIeee488ConnSettings.SecondaryAddress;
                            DeviceContext.Instance.DeviceInfo = _ieee488DeviceInfo;
                            viewModel.ResponseFromDevice = DeviceContext.Instance.DeviceInfo.ToString();
                            DeviceContext.Instance.DeviceConnectionStatus.ConnectionSettings = tempIeee488ConnSettings;
                            DeviceContext.Instance.DeviceConnectionStatus.ConnectionStatus = DeviceConnectionStatusMode.Live;
                            controller.AppLevelDeviceConnectionSettings.ConnectionType = typeof(IEEE488ConnectionSettings).Name;
                            controller.AppLevelDeviceConnectionSettings.BoardID = tempIeee488ConnSettings.BoardID.ToString(CultureInfo.InvariantCulture);
                            controller.AppLevelDeviceConnectionSettings.Address = tempIeee488ConnSettings.PrimaryAddress.ToString(CultureInfo.InvariantCulture);
                            controller.AppLevelDeviceConnectionSettings.Save();
                            currentModel = DeviceDescriptionController.GetCurrentDeviceModel();
                            if (currentModel.ID != backedUpModelName)
                            {
                                Application.Current.Dispatcher.Invoke(new Action(() =>
                                {
                                    this.Initialize();
                                    controller.MainViewModel.CreateMenu();
                                }));
                            }
                            controller.SteadyStateViewModel.RefreshSteadyStateCommand.Execute(null);
                        }
                    }
                    else
                    {
                        controller.SetDeviceCommunicationChannelToSimulation();
                        controller.ChangeToSimulation();
                        controller.NotifyToStatusBar("Running in Simulation Mode");
                    }
                        // Set after both a found device and the simulation fallback. It is skipped
                        // only when an exception jumps to the catch block.
                        controller.UpdateSteadyStateReadSettings = true;
                }
            }
            catch (Exception ex)
            {
                // Any exception during the scan or the updates leads to the same simulation
                // fallback as finding no device.
                Logger.Log(ex, ex.Message);
                controller.SetDeviceCommunicationChannelToSimulation();
                controller.ChangeToSimulation();
                controller.NotifyToStatusBar("Running in Simulation Mode");
            }
            finally
            {
                // Runs in every case, on the dispatcher. currentModel stays null when no device
                // was recorded, so then only the model selection screen is updated.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                                controller.UpdatePowerModelInModelSelectionScreen();

                    if(currentModel != null)
                    {
                    // A changed model closes other screens. With the same model, only the
                    // "SEQUOIA" product range closes the five named screens and then the others.
                    // Any other range with an unchanged model closes nothing.
                    if (currentModel.ID != backedUpModelName)
                    {
                            controller.MainViewModel.CloseOtherScreensOnConnect();
                    }
                    else
                    {
                            if (currentModel.ProductRangeID == "SEQUOIA")
                            {
                                controller.MainViewModel.CloseScreen("Sync Settings");
                                controller.MainViewModel.CloseScreen("Regenerative Control Settings");
                                controller.MainViewModel.CloseScreen("Transient List Editor");
                                controller.MainViewModel.CloseScreen("Operating Mode");
                                controller.MainViewModel.CloseScreen("Arbitrary Waveform Generation");
                                controller.MainViewModel.CloseOtherScreensOnConnect();
                            }
                    }
                    }

                }));
            }
        }

        /// <summary>
        /// Saves the selected connection's type and address fields through the application settings
        /// without connecting. Each branch writes only the fields its connection type has.
        /// </summary>
        public void UpdateConnectionSettings()
        {
            if (viewModel.SelectedConnection is SerialConnectionSettings)
            {
                SerialConnectionSettings connSettings = viewModel.SelectedConnection as SerialConnectionSettings;                
                controller.AppLevelDeviceConnectionSettings.ConnectionType = typeof(SerialConnectionSettings).Name;
                controller.AppLevelDeviceConnectionSettings.BaudRate = connSettings.BaudRate.ToString(CultureInfo.InvariantCulture);
                controller.AppLevelDeviceConnectionSettings.Address = connSettings.ComPortNo.ToString(CultureInfo.InvariantCulture);
                controller.AppLevelDeviceConnectionSettings.Save();
            }
            else if (viewModel.SelectedConnection is IEEE488ConnectionSettings)
            {
                IEEE488ConnectionSettings connSettings = viewModel.SelectedConnection as IEEE488ConnectionSettings;
                controller.AppLevelDeviceConnectionSettings.ConnectionType = typeof(IEEE488ConnectionSettings).Name;
                controller.AppLevelDeviceConnectionSettings.Address = connSettings.PrimaryAddress;
                controller.AppLevelDeviceConnectionSettings.BoardID = connSettings.BoardID.ToString(CultureInfo.InvariantCulture);
                controller.AppLevelDeviceConnectionSettings.Save();
            }
            else if (viewModel.SelectedConnection is TcpIpConnectionSettings)
            {
                TcpIpConnectionSettings connSettings = viewModel.SelectedConnection as TcpIpConnectionSettings;
                controller.AppLevelDeviceConnectionSettings.ConnectionType = typeof(TcpIpConnectionSettings).Name;
                controller.AppLevelDeviceConnectionSettings.Address = connSettings.IpAddress;
                controller.AppLevelDeviceConnectionSettings.LanPortNo = connSettings.PortNo.ToString(CultureInfo.InvariantCulture);
                controller.AppLevelDeviceConnectionSettings.Save();
            }
            else if (viewModel.SelectedConnection is SimulationConnectionSettings)
            {
                SimulationConnectionSettings connSettings = viewModel.SelectedConnection as SimulationConnectionSettings;
                controller.AppLevelDeviceConnectionSettings.ConnectionType = typeof(SimulationConnectionSettings).Name;
                controller.AppLevelDeviceConnectionSettings.Save();
            }
        }

        /// <summary>
        /// Converts the selected UI settings to the communication-layer entity, stores the object
        /// back into the matching view-model property, and calls controller.Connect. Settings are
        /// saved only when the result reports success.
        /// </summary>
        private void Connect()
        {
            try
            {
                if (viewModel.SelectedConnection is SerialConnectionSettings)
                {
                    SerialConnectionSettings connSettings = viewModel.SelectedConnection as SerialConnectionSettings;
                    PowerSeries.Communication.Contracts.Entities.SerialConnectionSettings _serialSettings = connSettings.CovertToDomainEntity();
                    viewModel.SerialConnectionSettings = connSettings;
                    SimpleOperationResult result = controller.Connect(_serialSettings);
                    if (result.IsOperationSuccessful)
                    {
                        controller.AppLevelDeviceConnectionSettings.ConnectionType = typeof(SerialConnectionSettings).Name;
                        controller.AppLevelDeviceConnectionSettings.BaudRate = connSettings.BaudRate.ToString(CultureInfo.InvariantCulture);
                        controller.AppLevelDeviceConnectionSettings.Address = connSettings.ComPortNo.ToString(CultureInfo.InvariantCulture);
                        controller.AppLevelDeviceConnectionSettings.Save();
                    }
                }
                else if (viewModel.SelectedConnection is USBSerialConnectionSettings)
                {
                    USBSerialConnectionSettings connSettings = viewModel.SelectedConnection as USBSerialConnectionSettings;
                    PowerSeries.Communication.Contracts.Entities.SerialConnectionSettings _serialSettings = connSettings.CovertToDomainEntity();
                    viewModel.USBSerialConnectionSettings = connSettings;
                    SimpleOperationResult result = controller.Connect(_serialSettings);
                    if (result.IsOperationSuccessful)
                    {
                        controller.AppLevelDeviceConnectionSettings.ConnectionType = typeof(USBSerialConnectionSettings).Name;
                        controller.AppLevelDeviceConnectionSettings.BaudRate = connSettings.BaudRate.ToString(CultureInfo.InvariantCulture);
                        controller.AppLevelDeviceConnectionSettings.Address = connSettings.ComPortNo.ToString(CultureInfo.InvariantCulture);
                        controller.AppLevelDeviceConnectionSettings.Save();
                    }
                }
                else if (viewModel.SelectedConnection is IEEE488ConnectionSettings)
                {
                    IEEE488ConnectionSettings connSettings = viewModel.SelectedConnection as IEEE488ConnectionSettings;
                    PowerSeries.Communication.Contracts.Entities.IEEE488ConnectionSettings _ieee488Settings = connSettings.CovertToDomainEntity();
                    viewModel.IEEE488ConnectionSettings = connSettings;
                    SimpleOperationResult result = controller.Connect(_ieee488Settings);
                    if (result.IsOperationSuccessful)
                    {
                        controller.AppLevelDeviceConnectionSettings.ConnectionType = typeof(IEEE488ConnectionSettings).Name;
                        controller.AppLevelDeviceConnectionSettings.Address = connSettings.PrimaryAddress;
                        controller.AppLevelDeviceConnectionSettings.BoardID = connSettings.BoardID.ToString(CultureInfo.InvariantCulture);
                        controller.AppLevelDeviceConnectionSettings.Save();
                    }
                }
                else if (viewModel.SelectedConnection is TcpIpConnectionSettings)
                {
                    TcpIpConnectionSettings connSettings = viewModel.SelectedConnection as TcpIpConnectionSettings;
                    PowerSeries.Communication.Contracts.Entities.TcpIpConnectionSettings _tcpIpSettings = connSettings.CovertToDomainEntity();
                    viewModel.TcpIpConnectionSettings = connSettings;
                    SimpleOperationResult result = controller.Connect(_tcpIpSettings);
                    // Also pushes the TCP/IP selection to the device interface view model
                    // reachable through the main view model.
                    controller.MainViewModel.DeviceInterfaceVM.SelectedConnection = connSettings;
                    if (result.IsOperationSuccessful)
                    {
                        controller.AppLevelDeviceConnectionSettings.ConnectionType = typeof(TcpIpConnectionSettings).Name;
                        controller.AppLevelDeviceConnectionSettings.Address = connSettings.IpAddress;
                        controller.AppLevelDeviceConnectionSettings.LanPortNo = connSettings.PortNo.ToString(CultureInfo.InvariantCulture);
                        controller.AppLevelDeviceConnectionSettings.Save();
                    }
                }
                else if (viewModel.SelectedConnection is SimulationConnectionSettings)
                {
                    SimulationConnectionSettings connSettings = viewModel.SelectedConnection as SimulationConnectionSettings;
                    PowerSeries.Communication.Contracts.Entities.SimulationConnectionSettings _simulationSettings = connSettings.CovertToDomainEntity();
                    SimpleOperationResult result = controller.Connect(_simulationSettings);
                    if (result.IsOperationSuccessful)
                    {
                        controller.AppLevelDeviceConnectionSettings.ConnectionType = typeof(SimulationConnectionSettings).Name;
                        controller.AppLevelDeviceConnectionSettings.Save();
                    }
                }
                // Runs after every branch, whether or not Connect succeeded, as long as nothing
                // threw. It shows the current device info and reselects the product range.
                viewModel.ResponseFromDevice = DeviceContext.Instance.DeviceInfo.ToString();
                
                SetConnectedProductRange();
                controller.UpdateSteadyStateReadSettings = true;
            }
            catch (Exception)
            {
                // Any exception clears simulation mode and reports "Connection Failed" in the
                // status bar. No settings are saved in that case.
                viewModel.IsSimulationMode = false;
                controller.NotifyToStatusBar("Connection Failed");
            }
        }
        
        /// <summary>
        /// Marshalled to the dispatcher because Connect calls it from a task. It matches a range
        /// Name against the device's ProductRangeID, falls back to the first range, and selects
        /// nothing when the list is empty.
        /// </summary>
        public void SetConnectedProductRange()
        {
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
            ProductRange pr = viewModel.ProductRanges.FirstOrDefault(x => x.Name == DeviceContext.Instance.DeviceInfo.ProductRangeID);
            if (pr != null)
            {
                viewModel.SelectedProductRange = pr;
            }
            else
            {
                if (viewModel.ProductRanges.Count > 0)
                {
                    viewModel.SelectedProductRange = viewModel.ProductRanges[0];
                }
            }
            }));

        }

        /// <summary>
        /// Besides deciding enablement, each query sets IsSimulationMode to match whether the
        /// device info reports the "SIMULATION" connection string.
        /// </summary>
        private bool CanConnectToDevice(object commandParameter)
        {
            if (DeviceContext.Instance.DeviceInfo.DeviceConnectionString == "SIMULATION")
            {
                viewModel.IsSimulationMode = true;
                return true;
            }
            else
            {
                viewModel.IsSimulationMode = false;
                return !(bool)(DeviceContext.Instance.DeviceConnectionStatus.ConnectionStatus == DeviceConnectionStatusMode.Live);
            }
        }

        /// <summary>
        /// Same rule as CanConnectToDevice, without touching IsSimulationMode.
        /// </summary>
        private bool CanAutoScanDevices(object commandParameter)
        {
            if (DeviceContext.Instance.DeviceInfo.DeviceConnectionString == "SIMULATION")
            {
                return true;
            }
            else
            {
                return !(bool)(DeviceContext.Instance.DeviceConnectionStatus.ConnectionStatus == DeviceConnectionStatusMode.Live);
            }
        }

        /// <summary>
        /// Same rule again: enabled in simulation or while the connection is not Live.
        /// </summary>
        private bool CanDiscoverLxiDevicesCommand(object commandParameter)
        {
            if (DeviceContext.Instance.DeviceInfo.DeviceConnectionString == "SIMULATION")
            {
                return true;
            }
            else
            {
                return !(bool)(DeviceContext.Instance.DeviceConnectionStatus.ConnectionStatus == DeviceConnectionStatusMode.Live);
            }
        }

        /// <summary>
        /// Blank or whitespace-only text is ignored. A new command is added to the history only if
        /// that exact string is absent, so "*idn?" and "*IDN?" are kept as separate entries.
        /// </summary>
        private void SendScpiCommandToDevice(object commandParameter)
        {
            if (string.IsNullOrWhiteSpace(viewModel.ScpiCommandText))
            {
                return;
            }
            try
            {
                viewModel.ResponseFromDevice = controller.SendDeviceInterfaceCommandToDevice(viewModel.ScpiCommandText);
                if (!viewModel.ScpiCommands.Contains(viewModel.ScpiCommandText))
                {
                    viewModel.ScpiCommands.Add(viewModel.ScpiCommandText);
                }
                // Returns keyboard focus to the command box so the next command can be typed
                // straight away.
                view.cmbSCPICommand.Focus();
            }
            catch (Exception)
            {
                // Any exception from sending, or from updating the history, shows a "No Response"
                // alert owned by the main window.
                Telerik.Windows.Controls.RadWindow.Alert(new Telerik.Windows.Controls.DialogParameters()
                {
                    Content = "No Response",
                    Owner = Application.Current.MainWindow
                });
            }
        }

        /// <summary>
        /// Always enabled. Empty input is handled inside SendScpiCommandToDevice instead.
        /// </summary>
        private bool CanSendScpiCommandToDevice(object commandParameter)
        {
            return true;
        }

        /// <summary>
        /// Sets the response text to an empty string rather than null.
        /// </summary>
        private void ClearResponse(object commandParameter)
        {
            viewModel.ResponseFromDevice = "";
        }

        private bool CanClearResponse(object commandParameter)
        {
            return true;
        }
        #endregion

        #endregion

        public void Run()
        {

        }
    }
}
