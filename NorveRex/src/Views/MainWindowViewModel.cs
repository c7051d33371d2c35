/*
 * Main-window view model for a WPF instrument-control application. It builds the menu and toolbox
 * from the current device model and opens each screen as a Telerik RadDocumentPane tab. It
 * connects to or disconnects from the device through ApplicationController, mirrors fault-monitor
 * events into bindable state, and switches between a light and a dark palette. The constructor
 * resolves the controller and sibling view models from the Unity container held by DeviceContext,
 * registers them, initializes the controller and builds the menu. ShowTab adds panes to
 * MainContentPlaceHoder, which must be assigned first. Views tracks open panes so each title opens
 * once, and device work runs on Task threads that marshal UI changes through
 * Application.Current.Dispatcher.
 */
using Unity;
using NorveRex.Controller;
using NorveRex.PresentationEntities;
using NorveRex.Views.Arbitrary;
using NorveRex.Views.Calibration;
using NorveRex.Views.DeviceInterface;
using NorveRex.Views.HarmonicAnalysis;
using NorveRex.Views.Harmonics;
using NorveRex.Views.ModelSelection;
using NorveRex.Views.Measurements;
using PowerSeries.Common.Logging;
using PowerSeries.Communication.Contracts;
using PowerSeries.Core.Mvvm;
using PowerSeries.Core.Mvvm.Extensions;
using PowerSeries.PresentationEntities.DeviceInterface;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls;
using PowerSeries.Common;
using System;
using System.ComponentModel;
using PowerSeries.UiPlugin.Core;
using System.Windows;
using System.Windows.Controls;
using System.Linq;
using System.Threading.Tasks;
using System.Text;
using Enums = NorveRex.PresentationEntities.Enums;
using NorveRex.View;
using NorveRex.Views.TestStandards.DO160.Software;
using NorveRex.Views.TestStandards.MIL704.Software;
using NorveRex.Views.TestStandards.AirbusABD010018.Software;
using NorveRex.Views.TestStandards.AirbusABD010018.Switching_Transients;
using NorveRex.Views.TestStandards.AirbusABDA350.Software;
using NorveRex.Views.TestStandards.AirbusAMD24.Software;
using NorveRex.Views.TestStandards.Boeing787.Software;
using NorveRex.Views.TestStandards.MIL1399.Software;

namespace NorveRex.Views
{
    /// <summary>
    /// The view model class for main window
    /// </summary>
    /// <remarks>
    /// The view model class for main window
    /// </remarks>
    public class MainWindowViewModel : ViewModelBase
    {
        #region Constructor

        /// <summary>
        /// Constructor for ViewModel
        /// </summary>
        /// <remarks>
        /// Constructor for ViewModel
        /// </remarks>
        public MainWindowViewModel()
        {
            // Threads that do not set their own culture now default to the invariant culture.
            // Numbers parsed and formatted on the Task threads started here, such as baud rate,
            // board ID and LAN port, therefore use '.' as the decimal separator and no grouping
            // marks, whatever the user's regional settings are.
            System.Globalization.CultureInfo.DefaultThreadCurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
            // Every bound collection is created before any event subscription or the CreateMenu
            // call at the end. Both the handlers and CreateMenu add to these collections, so
            // moving a line below them would leave a null collection when they first run.
            AppThemes = new ObservableCollection<string>();
            FaultItems = new ObservableCollectionEx<FaultItem>();
            FloatingPanes = new List<RadPane>();
            Views = new ObservableCollection<RadDocumentPane>();
            MenuGroups = new ObservableCollection<MenuGroup>();
            // Both fault-monitor events are subscribed on the shared DeviceContext singleton, and
            // the subscriptions live as long as that singleton. The raised-fault handler marshals
            // its work to the dispatcher before it touches FaultItems. The stopped handler only
            // sets a flag on SteadyState.
            DeviceContext.Instance.OnFaultMonitorRaisedFault += new OnFaultMonitorRaisedFault(OnFaultMonitorRaisedFaultHandler);
            DeviceContext.Instance.OnFaultMonitorStopped += new OnFaultMonitorStopped(OnFaultMonitorStoppedHandler);
            this.ToolBoxMenuButtonData = new ObservableCollection<ToolBoxMenuButtonData>();
            // The controller and the four sibling view models are looked up by registration name
            // in the container. The names must match registrations made elsewhere. Each result
            // goes through an as-cast, so a registration of an unexpected type leaves the field
            // null instead of throwing here.
            this.controller = DeviceContext.Instance.UnityContainer.Resolve(typeof(ApplicationController), "ApplicationController") as ApplicationController;
            this.steadyStateViewModel = DeviceContext.Instance.UnityContainer.Resolve(typeof(ViewModelBase), "SteadyStateViewModel") as SteadyStateControlViewModel;
            this.configurationViewModel = DeviceContext.Instance.UnityContainer.Resolve(typeof(ViewModelBase), "ConfigurationViewModel") as ConfigurationViewModel;
            this.busMonitorViewModel = DeviceContext.Instance.UnityContainer.Resolve(typeof(ViewModelBase), "BusMonitorViewModel") as BusMonitorViewModel;
            this.harmonicsViewModel = DeviceContext.Instance.UnityContainer.Resolve(typeof(ViewModelBase), "HarmonicsViewModel") as HarmonicsViewModel;
            ErrorLogs = new ObservableCollection<string>();

            // All five view models, including this one, are registered before
            // controller.Initialize is called. That way, whatever Initialize does can already
            // reach them. Keep a new registration above the Initialize call.
            controller.RegisterViewModel(this.steadyStateViewModel);
            controller.RegisterViewModel(this.configurationViewModel);
            controller.RegisterViewModel(this.busMonitorViewModel);
            controller.RegisterViewModel(this.harmonicsViewModel);
            controller.RegisterViewModel(this);
            controller.Initialize();
            // The subscription keeps IsHardwareInterfaceVisible in step with the connection mode.
            // The following RaisePropertyChanged tells bindings that use the
            // DeviceConnectionStatus pass-through to read it once now.
            PresentationEntities.DeviceContext.Instance.DeviceConnectionStatus.PropertyChanged += new PropertyChangedEventHandler(DeviceConnectionStatus_PropertyChanged);
            RaisePropertyChanged("DeviceConnectionStatus");
            // CreateMenu fills MenuGroups and ToolBoxMenuButtonData from the current device model.
            // It does this inside a synchronous Dispatcher.Invoke, so the menus are populated by
            // the time the constructor returns.
            CreateMenu();
        }

        #endregion

        #region Dependent Properties

        /// <summary>
        /// Gets the SteadyStateSettings
        /// </summary>
        /// <remarks>
        /// Gets the SteadyStateSettings
        /// </remarks>
        public PresentationEntities.SteadyState SteadyState
        {
            get
            {
                // This is read from the DeviceContext singleton on every access, and nothing is
                // cached in this class. Theme selection, fault handling and ShowDefaultView all
                // read flags through this path or directly from the singleton.
                return DeviceContext.Instance.SteadyState;
            }
        }

        /// <summary>
        /// Gets the Steady state control view model
        /// </summary>
        /// <remarks>
        /// The steady state control view model
        /// </remarks>
        public SteadyStateControlViewModel SteadyStateControlView
        {
            get
            {
                // The value comes from the controller's own property, not from the
                // steadyStateViewModel field resolved in the constructor. OnRefreshSteadyState
                // uses that field.
                return this.controller.SteadyStateViewModel;
            }
        }

        /// <summary>
        /// Gets the device information
        /// </summary>
        /// <remarks>
        /// The device information
        /// </remarks>
        public DeviceContext DeviceContext
        {
            get { return DeviceContext.Instance; }
        }

        /// <summary>
        /// Gets the device connection status
        /// </summary>
        /// <remarks>
        /// The device connection status
        /// </remarks>
        public DeviceConnectionStatus DeviceConnectionStatus
        {
            // This is a pass-through to the singleton. The constructor and UpdateUI raise a change
            // notification for this property name so that bindings re-read the status object.
            get { return DeviceContext.Instance.DeviceConnectionStatus; }
        }
        #endregion

        #region Auto Properties

        /// <summary>
        /// Gets or sets the collection of views
        /// </summary>
        /// <remarks>
        /// The collection of views
        /// </remarks>
        public ObservableCollection<RadDocumentPane> Views { get; set; }

        /// <summary>
        /// Gets or sets the toolbox menu items
        /// </summary>
        /// <remarks>
        /// The toolbox menu items
        /// </remarks>
        public ObservableCollection<ToolBoxMenuButtonData> ToolBoxMenuButtonData { get; set; }

        /// <summary>
        ///  Gets or sets the app themes
        /// </summary>
        /// <remarks>
        /// The collection of themes
        /// </remarks>
        public ObservableCollection<string> AppThemes { get; set; }

        /// <summary>
        /// Gets or sets the main content placeholder
        /// </summary>
        /// <remarks>
        /// The main content placeholder
        /// </remarks>
        public ContentPlaceHoder MainContentPlaceHoder { get; set; }

        /// <summary>
        /// Gets or sets the floating pane.
        /// </summary>
        /// <value>
        /// The floating pane.
        /// </value>
        /// <remarks></remarks>
        public List<RadPane> FloatingPanes { get; set; }

        /// <summary>
        /// Gets or sets the fault items.
        /// </summary>
        /// <value>
        /// The fault items.
        /// </value>
        ///   <remarks></remarks>
        public ObservableCollectionEx<FaultItem> FaultItems { get; set; }

        /// <summary>
        /// Gets the GUI Information.
        /// </summary>
        /// <value>
        /// The GUI Information.
        /// </value>
        ///   <remarks></remarks>
        public GUIInfo GUIInfo
        {
            // This is another pass-through to the singleton, which supplies the GUI information.
            get { return DeviceContext.Instance.GuiInfo; }
        }

        #endregion

        #region Commands

        #region Private Fields

        /// <summary>
        /// Each private field below backs a property that raises PropertyChanged, or caches a
        /// lazily created command, or holds a reference obtained at run time.
        /// </summary>
        private bool isOperatingModeVisible;
        private DeviceIdentificationInfo deviceInfo;
        private RelayCommand<IMenuItem> showViewCommnand;
        private RelayCommand<string> showHelpDocument = null;
        private RelayCommand<string> showfaultMonitor;
        private RelayCommand<string> showAboutBox;
        /// <summary>
        /// The controller is resolved once in the constructor. Every device operation in this class
        /// goes through it: connect, disconnect, clear fault, sync, refresh, SCPI query, help and
        /// status-bar text.
        /// </summary>
        private ApplicationController controller;
        private SteadyStateControlViewModel steadyStateViewModel;
        private ConfigurationViewModel configurationViewModel;
        private HarmonicsViewModel harmonicsViewModel;
        private MeasurementsViewModel measurementsViewModel;
        private OperatingModeSelectionViewModel operatingModeSelectionViewModel;
        private bool isOutputRelayOn;
        private string statusBarText;
        private BusMonitorViewModel busMonitorViewModel;
        private bool isBusy;
        private RelayCommand<IMenuItem> showExportedViewCommnand;
        private Dictionary<string, UserControl> titleToUserControlDictionary;
        private bool isMenuOpen;
        private RelayCommand<string> connectCommnand;
        private RelayCommand<string> clearFaultCommand;
        private RelayCommand<string> syncCommnand;
        private RelayCommand<string> refreshSteadyStateCommand;
        /// <summary>
        /// This stays null until OnLaunchApplicationConnectToDevice or ConnectToDevice runs. That
        /// is why Disconnect checks it before use. OnConnectDisconnect and the connect methods read
        /// SelectedConnection through it.
        /// </summary>
        private DeviceInterfaceViewModel deviceInterfaceViewModel;
        /// <summary>
        /// The device-interface controller singleton is fetched lazily on the first connect, inside
        /// a dispatcher call, and is reused afterwards.
        /// </summary>
        private DeviceInterfaceViewController deviceInterfaceViewController;
        private bool _isNotificationWindowVisible;
        private RelayCommand<string> closeNotificationWindowCommand;
        private bool isThemePopupOpen;
        private string _applicationTheme;
        private string _applicationThemeText;
        private string _opentab;
        private RelayCommand<ToolBoxMenuButtonData> showViewByToolBoxCommnand;
        private string faultStatus;
        private RelayCommand<string> stopFMCommand;
        private bool isFMScreenOpen;
        private RelayCommand<string> applyThemeCommand;
        private RelayCommand<string> clearLogsCommand;
        /// <summary>
        /// ApplyTheme compares ApplicationTheme with this exact text, and ShowDefaultView adds it
        /// to AppThemes. Any value that differs from it, even only in case, selects the light
        /// palette.
        /// </summary>
        private string blackThemeText = "Dark";
        private string whiteThemeText = "Light";
        private bool _isHardwareInterfaceVisible;
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the command to show the view
        /// </summary>
        /// <remarks>
        /// The command to show the view
        /// </remarks>
        public RelayCommand<IMenuItem> ShowViewCommnand
        {
            get
            {
                // Commands are created on the first read and cached in the field. Bindings that
                // read the property again get the same RelayCommand instance. Every command
                // property below follows this pattern.
                if (this.showViewCommnand == null)
                {
                    this.showViewCommnand = new RelayCommand<IMenuItem>(commandArgument =>
                    {
                        ShowView(commandArgument);

                    });
                }
                return this.showViewCommnand;
            }
        }

        /// <summary>
        /// Gets the command to apply theme
        /// </summary>
        /// <remarks>
        /// The command to apply theme
        /// </remarks>
        public RelayCommand<string> ApplyThemeCommand
        {
            get
            {
                if (applyThemeCommand == null)
                {
                    applyThemeCommand = new RelayCommand<string>((commandArgument) =>
                    {
                        OnApplyAppTheme(commandArgument);

                    });
                }
                return applyThemeCommand;
            }
        }

        /// <summary>
        /// Gets the command to clear the logs
        /// </summary>
        /// <remarks>
        /// The command to clear the logs
        /// </remarks>
        public RelayCommand<string> ClearLogsCommand
        {
            get
            {
                if (clearLogsCommand == null)
                {
                    clearLogsCommand = new RelayCommand<string>((commandArgument) =>
                    {
                        OnClearLogsCommand(commandArgument);
                    });
                }
                return clearLogsCommand;
            }
        }

        public void OnClearLogsCommand(string commandArgument)
        {
            // Dispatcher.Invoke runs the lambda on the UI thread and blocks until it finishes.
            // Called from the UI thread, it runs inline. Clearing the logs also hides the
            // notification window, so closing that window and clearing the logs are one operation.
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                ErrorLogs.Clear();
                IsNotificationWindowVisible = false;

            });
        }

        /// <summary>
        /// Gets or sets the bool value that indicates whether the theme popup is open or not
        /// </summary>
        /// <remarks>
        /// The bool value that indicates whether the theme popup is open or not
        /// </remarks>
        public bool IsThemePopupOpen
        {
            get
            {
                return isThemePopupOpen;
            }
            set
            {
                isThemePopupOpen = value;
                // Notifying the change lets the bound popup close when ApplyTheme sets this to
                // false.
                RaisePropertyChanged("IsThemePopupOpen");

            }
        }


        /// <summary>
        /// Implements the on apply app theme.
        /// </summary>
        /// <param name="commandArgument">The command argument.</param>
        /// <remarks></remarks>
        private void OnApplyAppTheme(string commandArgument)
        {

            // The command argument is ignored. The theme comes from ApplicationTheme as it is
            // already set when the command runs.
            ApplyTheme();
        }

        /// <summary>
        ///  Apply Switch theme
        /// </summary>
        /// <remarks>
        ///  Applies black or white theme according to the selected theme text
        /// </remarks>
        private void ApplyTheme()
        {
            // Only an exact match with the dark text takes the dark branch. A null, empty or
            // unknown ApplicationTheme falls into the light branch.
            if (ApplicationTheme == blackThemeText)
            {
                
                // The palette values change the Windows8Touch palette globally for every Telerik
                // control. ColorConverter.ConvertFromString returns object, so each ARGB hex
                // string is parsed and then cast to Color.
                Telerik.Windows.Controls.Windows8TouchPalette.Palette.MainColor = (Color)ColorConverter.ConvertFromString("#FF333333");
                Telerik.Windows.Controls.Windows8TouchPalette.Palette.MediumColor = (Color)ColorConverter.ConvertFromString("#FF666666");                
                Telerik.Windows.Controls.Windows8TouchPalette.Palette.MainForegroundColor = (Color)ColorConverter.ConvertFromString("#FFCCCCCC");
                Telerik.Windows.Controls.Windows8TouchPalette.Palette.AccentColor = (Color)ColorConverter.ConvertFromString("#FF7B7B7B");
                Telerik.Windows.Controls.Windows8TouchPalette.Palette.LowColor = (Color)ColorConverter.ConvertFromString("#FF7B7B7B");
                Telerik.Windows.Controls.Windows8TouchPalette.Palette.HighColor = (Color)ColorConverter.ConvertFromString("#FF505050");
                Telerik.Windows.Controls.Windows8TouchPalette.Palette.EffectHighColor = (Color)ColorConverter.ConvertFromString("#FF000000");
                Telerik.Windows.Controls.Windows8TouchPalette.Palette.EffectLowColor = (Color)ColorConverter.ConvertFromString("#FF333333");
                // Resource dictionaries are swapped only when one of the two app flags is set, and
                // IsCyrivikApp is checked first, so it wins if both are true. With neither flag
                // set, only the palette changes.
                if (PresentationEntities.DeviceContext.Instance.SteadyState.IsCyrivikApp)
                {
                    // The first URI is the dictionary to apply and the second is the one it
                    // replaces. The light branch passes the same pair in the opposite order.
                    ChangeTheme(new Uri("pack://application:,,,/NorveRex;component/Themes/BlackColorThemeResource.xaml"), new Uri("pack://application:,,,/NorveRex;component/Themes/WhiteColorThemeResource.xaml"));
                }
                else if (PresentationEntities.DeviceContext.Instance.SteadyState.IsPrivonexApp)
                {
                    ChangeTheme(new Uri("pack://application:,,,/NorveRex;component/Themes/PrivonexBlackColorThemeResource.xaml"), new Uri("pack://application:,,,/NorveRex;component/Themes/PrivonexWhiteColorThemeResource.xaml"));
                }
                // ApplicationThemeText is set to the theme that was just applied, so UI bound to
                // it shows the active choice.
                ApplicationThemeText = ApplicationTheme;
            }
            else
            {
                           
                Telerik.Windows.Controls.Windows8TouchPalette.Palette.MainColor = (Color)ColorConverter.ConvertFromString("#FFFFFFFF");
                Telerik.Windows.Controls.Windows8TouchPalette.Palette.MediumColor = (Color)ColorConverter.ConvertFromString("#FFCCCCCC");                
                Telerik.Windows.Controls.Windows8TouchPalette.Palette.MainForegroundColor = (Color)ColorConverter.ConvertFromString("#FF000000");
                Telerik.Windows.Controls.Windows8TouchPalette.Palette.AccentColor = (Color)ColorConverter.ConvertFromString("#AA333333");
                Telerik.Windows.Controls.Windows8TouchPalette.Palette.LowColor = (Color)ColorConverter.ConvertFromString("#FFE9E9E9");
                Telerik.Windows.Controls.Windows8TouchPalette.Palette.HighColor = (Color)ColorConverter.ConvertFromString("#FF767676");
                Telerik.Windows.Controls.Windows8TouchPalette.Palette.EffectHighColor = (Color)ColorConverter.ConvertFromString("#FFFFFFFF");
                Telerik.Windows.Controls.Windows8TouchPalette.Palette.EffectLowColor = (Color)ColorConverter.ConvertFromString("#FFE1E1E1");
                if (PresentationEntities.DeviceContext.Instance.SteadyState.IsCyrivikApp)
                {
                    ChangeTheme(new Uri("pack://application:,,,/NorveRex;component/Themes/WhiteColorThemeResource.xaml"), new Uri("pack://application:,,,/NorveRex;component/Themes/BlackColorThemeResource.xaml"));
                }
                else if (PresentationEntities.DeviceContext.Instance.SteadyState.IsPrivonexApp)
                {
                    ChangeTheme(new Uri("pack://application:,,,/NorveRex;component/Themes/PrivonexWhiteColorThemeResource.xaml"), new Uri("pack://application:,,,/NorveRex;component/Themes/PrivonexBlackColorThemeResource.xaml"));
                }
                ApplicationThemeText = ApplicationTheme;
            }
            // The theme popup is closed after every apply, whichever branch ran.
            IsThemePopupOpen = false;
        }

        /// <summary>
        /// Changes the theme.
        /// </summary>
        /// <param name="NewUri">The new URI.</param>
        /// <param name="OldUri">The old URI.</param>
        /// <remarks></remarks>
        private void ChangeTheme(Uri NewUri, Uri OldUri)
        {           
            // Merged dictionaries are matched by the exact text of Source.OriginalString.
            // Dictionaries without a Source are skipped. A URI written differently from when it
            // was merged, for example with another case, is not found.
            ResourceDictionary oldDictionary = Application.Current.Resources.MergedDictionaries.FirstOrDefault(x => x.Source != null && x.Source.OriginalString == OldUri.OriginalString);
            ResourceDictionary newDictionary = Application.Current.Resources.MergedDictionaries.FirstOrDefault(x => x.Source != null && x.Source.OriginalString == NewUri.OriginalString);
            // When the old theme is merged, it is removed and a fresh dictionary for the new theme
            // is appended. In WPF, later merged dictionaries take precedence for duplicate keys,
            // so the appended theme overrides the earlier ones.
            if (oldDictionary != null)
            {
                Application.Current.Resources.MergedDictionaries.Remove(oldDictionary);
                Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary() { Source = NewUri });
            }
            else
            {
                // When the old theme is not merged, any existing copy of the new theme is removed
                // before a fresh one is appended. Applying the same theme twice therefore leaves
                // one instance of it, at the end of the list.
                Application.Current.Resources.MergedDictionaries.Remove(newDictionary);
                Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary() { Source = NewUri });
            }          
        }

        /// <summary>
        /// Gets the command to show the view through toolbox
        /// </summary>
        /// <remarks>
        /// The command to show the view through toolbox
        /// </remarks>
        public RelayCommand<ToolBoxMenuButtonData> ShowViewByToolBoxCommnand
        {
            get
            {
                if (this.showViewByToolBoxCommnand == null)
                {
                    this.showViewByToolBoxCommnand = new RelayCommand<ToolBoxMenuButtonData>(commandArgument =>
                    {
                        ShowViewByToolBox(commandArgument);
                    });
                }
                return this.showViewByToolBoxCommnand;
            }
        }

        /// <summary>
        /// Shows the view using top panel.
        /// </summary>
        /// <param name="commandArgument">The command argument.</param>
        /// <remarks></remarks>
        private void ShowViewByToolBox(ToolBoxMenuButtonData commandArgument)
        {
            // The toolbox button is turned into a LocalMenuItem so that the toolbox and the menu
            // share ShowView. The tooltip becomes DisplayName, which is both the tab title and the
            // text compared with OpenTab. No ViewController is set, because ShowView only reads
            // CommandParamter and DisplayName.
            this.ShowView(new LocalMenuItem { CommandParamter = commandArgument.CommandParameter, DisplayName = commandArgument.ToolTip, IsEnabled = commandArgument.IsEnabled});
        }

        /// <summary>
        /// Gets the command to show the help document
        /// </summary>
        /// <remarks>
        /// The command to show the help document
        /// </remarks>
        public RelayCommand<string> ShowHelpDocument
        {
            get
            {
                if (this.showHelpDocument == null)
                {
                    this.showHelpDocument = new RelayCommand<string>(commandArgument =>
                    {
                        // The argument is ignored. DisplayHelpContent picks the topic from OpenTab
                        // on a background task.
                        ShowHelp();
                    });
                }
                return this.showHelpDocument;
            }
        }

        /// <summary>
        /// Gets the command to show the fault monitor window
        /// </summary>
        /// <remarks>
        /// The command to show the fault monitor window
        /// </remarks>
        public RelayCommand<string> ShowFaultMonitorCommand
        {
            get
            {
                if (this.showfaultMonitor == null)
                {
                    this.showfaultMonitor = new RelayCommand<string>(commandArgument =>
                    {
                        ShowFaultMonitor();
                    });
                }
                return this.showfaultMonitor;
            }
        }

        public RelayCommand<string> StopFMCommand
        {
            get
            {
                if (this.stopFMCommand == null)
                {
                    this.stopFMCommand = new RelayCommand<string>(commandArgument =>
                    {
                        StopFaultMonitor();
                    });
                }
                return this.stopFMCommand;
            }
        }        

        private void ShowFaultMonitor()
        {
            // The fault monitor is a singleton that is initialized on every request. ShowTab
            // selects an existing "Fault Monitor" pane, or creates one that ShowFloatingTab turns
            // into a floating window.
            FaultMonitorViewController faultMonitorViewController = FaultMonitorViewController.Instance;
            faultMonitorViewController.Initialize();
            this.ShowTab("Fault Monitor", faultMonitorViewController.View);
        }

        private void StopFaultMonitor()
        {
            FaultMonitorViewController faultMonitorViewController = FaultMonitorViewController.Instance;
            // IsFMScreenOpen is cleared before the controller is asked to stop, so the UI reflects
            // the closed state even while the stop is in progress.
            this.IsFMScreenOpen = false;
            faultMonitorViewController.StopFaultMonitorExternally();
        }

        /// <summary>
        /// Gets the command to show the about box
        /// </summary>
        /// <remarks>
        /// The command to show the about box
        /// </remarks>
        public RelayCommand<string> ShowAboutBox
        {
            get
            {
                if (this.showAboutBox == null)
                {
                    this.showAboutBox = new RelayCommand<string>(commandArgument =>
                    {
                        DisplayAboutBox();
                    });
                }
                return this.showAboutBox;
            }
        }

        /// <summary>
        /// Gets the command to show the exported view
        /// </summary>
        /// <remarks>
        /// The command to show the exported view
        /// </remarks>
        public RelayCommand<IMenuItem> ShowExportedViewCommnand
        {
            get
            {
                if (this.showExportedViewCommnand == null)
                {
                    this.showExportedViewCommnand = new RelayCommand<IMenuItem>(commandArgument =>
                    {
                        OnshowExportedViewCommnand(commandArgument);
                    });
                }
                return this.showExportedViewCommnand;
            }
        }

        /// <summary>
        /// Gets the command to connect to the device
        /// </summary>
        /// <remarks>
        /// The command to connect to the device
        /// </remarks>
        public RelayCommand<string> ConnectCommnand
        {
            get
            {
                if (connectCommnand == null)
                {
                    connectCommnand = new RelayCommand<string>((commandArgument) =>
                    {
                        // OnConnectDisconnect decides between connecting and disconnecting from
                        // the current connection string and status. The command argument plays no
                        // part in that choice.
                        OnConnectDisconnect(commandArgument);

                    });
                }
                return connectCommnand;
            }
        }

        /// <summary>
        /// Gets the command to clear the fault in the device
        /// </summary>
        /// <remarks>
        /// The command to clear the fault in the device
        /// </remarks>
        public RelayCommand<string> ClearFaultCommand
        {
            get
            {
                if (clearFaultCommand == null)
                {
                    clearFaultCommand = new RelayCommand<string>((commandArgument) =>
                    {
                        OnClearFault(commandArgument);

                    });
                }
                return clearFaultCommand;
            }
        }

        /// <summary>
        /// Gets the command to sync the connect in the device
        /// </summary>
        /// <remarks>
        /// The command to sync the connect in the device
        /// </remarks>
        public RelayCommand<string> SyncCommnand
        {
            get
            {
                if (syncCommnand == null)
                {
                    syncCommnand = new RelayCommand<string>((commandArgument) =>
                    {
                        OnSyncConnect(commandArgument);

                    });
                }
                return syncCommnand;
            }
        }

        /// <summary>
        /// Gets the command to refresh the steady state values in the device
        /// </summary>
        /// <remarks>
        /// The command to refresh the steady state values in the device
        /// </remarks>
        public RelayCommand<string> RefreshSteadyStateCommand
        {
            get
            {
                if (refreshSteadyStateCommand == null)
                {
                    refreshSteadyStateCommand = new RelayCommand<string>((commandArgument) =>
                    {
                        OnRefreshSteadyState(commandArgument);

                    });
                }
                return refreshSteadyStateCommand;
            }
        }

        /// <summary>
        /// Gets the command to close the notification window.
        /// </summary>
        /// <value>
        /// The command to close the notification window.
        /// </value>
        ///  <remarks></remarks>
        public RelayCommand<string> CloseNotificationWindowCommand
        {
            get
            {
                if (closeNotificationWindowCommand == null)
                {
                    closeNotificationWindowCommand = new RelayCommand<string>((commandArgument) =>
                    {
                        OnCloseNotificationWindowCommand(commandArgument);
                    });
                }
                return closeNotificationWindowCommand;
            }
        }

        /// <summary>
        /// Implements the close notification window command.
        /// </summary>
        /// <param name="commandArgument">The command argument.</param>
        /// <remarks></remarks>
        private void OnCloseNotificationWindowCommand(string commandArgument)
        {
            OnClearLogsCommand(string.Empty);
        }
        #endregion

        #endregion

        #region Private Methods

        /// <summary>
        /// Implements the clear faults command.
        /// </summary>
        /// <param name="commandArgument">The command argument.</param>
        /// <remarks></remarks>
        private void OnClearFault(string commandArgument)
        {
            try
            {
                // A failure writing the clear-fault command is only logged. The user sees no
                // message from this method.
                controller.WriteClearFaultCmd();
            }
            catch (Exception ex)
            {
                Logger.Log(ex, ex.Message);
            }
        }

        /// <summary>
        /// Implements the connect and disconnect command.
        /// </summary>
        /// <param name="commandArgument">The command argument.</param>
        /// <remarks></remarks>
        private void OnConnectDisconnect(string commandArgument)
        {
            try
            {
                // There are three cases. A connection string containing "simulation" in any case
                // stores the type of the selected connection and connects. A status of Simulation
                // connects with the stored type. Anything else disconnects. For example, with a
                // connection string of "Simulation" and TCP/IP selected, ConnectionType becomes
                // "TcpIpConnectionSettings" and ConnectToDevice builds TCP settings.
                if (DeviceContext.Instance.DeviceInfo.DeviceConnectionString != null && DeviceContext.Instance.DeviceInfo.DeviceConnectionString.ToLowerInvariant().Contains("simulation"))
                {
                    // This relies on deviceInterfaceViewModel having been set by an earlier
                    // connect path. If it is null, the resulting exception is caught and logged
                    // below.
                    if (this.deviceInterfaceViewModel.SelectedConnection is SerialConnectionSettings)
                    {
                        // The stored string is the type name that ConnectToDevice compares
                        // against. If SelectedConnection is none of the four types, ConnectionType
                        // keeps its previous value.
                        controller.AppLevelDeviceConnectionSettings.ConnectionType = typeof(SerialConnectionSettings).Name;
                    }
                    else if (this.deviceInterfaceViewModel.SelectedConnection is USBSerialConnectionSettings)
                    {
                        controller.AppLevelDeviceConnectionSettings.ConnectionType = typeof(USBSerialConnectionSettings).Name;
                    }
                    else if (this.deviceInterfaceViewModel.SelectedConnection is TcpIpConnectionSettings)
                    {
                        controller.AppLevelDeviceConnectionSettings.ConnectionType = typeof(TcpIpConnectionSettings).Name;
                    }
                    else if (this.deviceInterfaceViewModel.SelectedConnection is IEEE488ConnectionSettings)
                    {
                        controller.AppLevelDeviceConnectionSettings.ConnectionType = typeof(IEEE488ConnectionSettings).Name;
                    }

                    // Connect and disconnect run on pool threads so the UI stays responsive. The
                    // surrounding try only covers creating and starting the task. ConnectToDevice
                    // has its own catch for errors raised while it runs.
                    System.Threading.Tasks.Task task = new System.Threading.Tasks.Task(() => this.ConnectToDevice());
                    task.Start();
                }
                else if (DeviceContext.Instance.DeviceConnectionStatus.ConnectionStatus == Enums.DeviceConnectionStatusMode.Simulation)
                {
                    System.Threading.Tasks.Task task = new System.Threading.Tasks.Task(() => this.ConnectToDevice());
                    task.Start();

                }
                else
                {
                    // This branch is reached whenever the device is neither described as
                    // simulation nor in Simulation mode, for example when it is in Live mode.
                    System.Threading.Tasks.Task task = new System.Threading.Tasks.Task(() => this.Disconnect());
                    task.Start();
                }
            }
            catch (Exception ex)
            {
                Logger.Log(ex, ex.Message);
            }
        }

        /// <summary>
        /// Implements the sync connect command.
        /// </summary>
        /// <param name="commandArgument">The command argument.</param>
        /// <remarks></remarks>
        private void OnSyncConnect(string commandArgument)
        {
            try
            {
                // A failure writing the sync command is only logged, the same as with clear fault.
                controller.WriteSyncCmd();
            }
            catch (Exception ex)
            {
                Logger.Log(ex, ex.Message);
            }
        }

        private void OnRefreshSteadyState(string commandArgument)
        {
            try
            {

                // The refresh runs on a pool thread. IsSteadyStateBusy is set inside the task and
                // reset in finally, so the busy indicator clears even when the read throws.
                System.Threading.Tasks.Task task = new System.Threading.Tasks.Task(() =>
                            {
                                try
                                {
                                    this.steadyStateViewModel.IsSteadyStateBusy = true;
                                    // This re-reads the device settings and pushes them to the UI.
                                    // Any exception is logged inside the task, because the outer
                                    // catch only sees errors from starting the task.
                                    controller.ReadDeviceSettingsFromDeviceAndUpdateUI();
                                }
                                catch (Exception ex)
                                {
                                    Logger.Log(ex, ex.Message);
                                }
                                finally
                                {
                                    this.steadyStateViewModel.IsSteadyStateBusy = false;
                                }
                            });
                task.Start();
            }
            catch (Exception ex)
            {
                Logger.Log(ex, ex.Message);
            }

        }

        /// <summary>
        /// Performs the device disconnect operations
        /// </summary>
        /// <remarks>
        /// Performs the device disconnect operations
        /// </remarks>
        public void Disconnect()
        {
            // The busy flag is touched only if a connect path has already set
            // deviceInterfaceViewModel. controller.Disconnect runs either way.
            if (deviceInterfaceViewModel != null)
            {
                this.deviceInterfaceViewModel.IsDeviceInterfaceBusy = true;
            }
            this.controller.Disconnect();
            if (deviceInterfaceViewModel != null)
            {
                this.deviceInterfaceViewModel.IsDeviceInterfaceBusy = false;
            }
        }

        private void OnshowExportedViewCommnand(IMenuItem menuItem)
        {
            // The controller's Init receives the view and the view model by ref, so it may replace
            // either. The view passed to ShowTab is whatever Init leaves in the local variable.
            IViewModel viewModel = menuItem.ViewController.ViewModel;
            IView view = menuItem.ViewController.View;

            menuItem.ViewController.Init(ref view, ref viewModel);

            //Device interfaceview is opened specifically from Device Interface option in Configuration Tab without
            // connecting to device.
            if (menuItem.ViewController is DeviceInterfaceViewController)
            {
                if (DeviceContext.Instance.DeviceConnectionStatus.ConnectionStatus == Enums.DeviceConnectionStatusMode.Simulation)
                {
                    this.ShowTab(menuItem.DisplayName, view);
                }
            }
            else
            {
                this.ShowTab(menuItem.DisplayName, view);
            }

            // The menu closes after every exported-view request, whether or not a tab was opened.
            IsMenuOpen = false;
        }        
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets a value indicating whether the operating mode is visible
        /// </summary>
        /// <remarks>
        /// The operating mode visibility
        /// </remarks>
        public bool IsOperatingModeVisible
        {
            get
            {
                return isOperatingModeVisible;
            }
            set
            {
                isOperatingModeVisible = value;
                // This setter and the similar ones below always raise PropertyChanged, even when
                // the value did not change.
                RaisePropertyChanged("IsOperatingModeVisible");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the menu is open
        /// </summary>
        /// <remarks>
        /// The menu open state
        /// </remarks>
        public bool IsMenuOpen
        {
            get
            {
                return isMenuOpen;
            }
            set
            {
                isMenuOpen = value;
                RaisePropertyChanged("IsMenuOpen");
            }
        }

        /// <summary>
        /// Gets or sets the device interface view model
        /// </summary>
        /// <remarks>
        /// The device interface view model
        /// </remarks>
        public DeviceInterfaceViewModel DeviceInterfaceVM
        {
            get
            {
                return deviceInterfaceViewModel;
            }
            set
            {
                deviceInterfaceViewModel = value;
                RaisePropertyChanged("DeviceInterfaceVM");
            }
        }

        /// <summary>
        /// Gets or sets the device identification information
        /// </summary>
        /// <remarks>
        /// The device identification information
        /// </remarks>
        public DeviceIdentificationInfo DeviceInfo
        {
            get
            {
                return deviceInfo;
            }
            set
            {
                deviceInfo = value;
                RaisePropertyChanged("DeviceInfo");
            }
        }

        /// <summary>
        /// Gets or sets the OutputRelay status
        /// </summary>
        /// <remarks>
        /// The outputrelay status
        /// </remarks>
        public bool IsOutputRelayOn
        {
            get
            {
                return isOutputRelayOn;
            }
            set
            {
                isOutputRelayOn = value;
                RaisePropertyChanged("IsOutputRelayOn");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the view is busy
        /// </summary>
        /// <remarks>
        /// The busy state
        /// </remarks>
        public bool IsBusy
        {
            get
            {
                return isBusy;
            }
            set
            {
                isBusy = value;
                RaisePropertyChanged("IsBusy");
            }
        }

        /// <summary>
        /// Gets or sets the collection of menu groups
        /// </summary>
        /// <remarks>
        /// The collection of menu groups
        /// </remarks>
        public ObservableCollection<MenuGroup> MenuGroups { get; set; }

        /// <summary>
        /// Gets or sets the error logs.
        /// </summary>
        /// <value>
        /// The error logs.
        /// </value>
        ///   <remarks></remarks>
        public ObservableCollection<string> ErrorLogs { get; set; }

        /// <summary>
        /// Gets or sets the application theme text
        /// </summary>
        /// <remarks>
        /// The theme text
        /// </remarks>
        public string ApplicationThemeText
        {
            get
            {
                return _applicationThemeText;
            }
            set
            {
                _applicationThemeText = value;
                RaisePropertyChanged("ApplicationThemeText");
            }
        }

        /// <summary>
        /// Gets or sets the application theme.
        /// </summary>
        /// <value>
        /// The application theme.
        /// </value>
        ///   <remarks></remarks>
        public string ApplicationTheme
        {
            get
            {
                return _applicationTheme;
            }
            set
            {
                _applicationTheme = value;
                RaisePropertyChanged("ApplicationTheme");
            }
        }

        /// <summary>
        /// Gets or sets the open tab.
        /// </summary>
        /// <value>
        /// The open tab.
        /// </value>
        ///   <remarks></remarks>
        public string OpenTab
        {
            get { return _opentab; }
            set
            {
                _opentab = value;
                RaisePropertyChanged("OpenTab");
            }
        }

        /// <summary>
        /// Gets or sets the fault status.
        /// </summary>
        /// <value>
        /// The fault status.
        /// </value>
        ///   <remarks></remarks>
        public string FaultStatus
        {
            get { return faultStatus; }
            set
            {
                faultStatus = value;
                RaisePropertyChanged("FaultStatus");
            }
        }

        /// <summary>
        /// Gets or sets the is fm screen open.
        /// </summary>
        /// <value>
        /// The is fm screen open.
        /// </value>
        ///   <remarks></remarks>
        public bool IsFMScreenOpen
        {
            get { return isFMScreenOpen; }
            set
            {
                isFMScreenOpen = value;
                RaisePropertyChanged("IsFMScreenOpen");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the notification window is visible.
        /// </summary>
        /// <value>
        /// The notification window visibility.
        /// </value>
        ///   <remarks></remarks>
        public bool IsNotificationWindowVisible
        {
            get { return _isNotificationWindowVisible; }
            set
            {
                _isNotificationWindowVisible = value;
                RaisePropertyChanged("IsNotificationWindowVisible");
            }
        }

        /// <summary>
        ///Gets or sets the is Hardware Interface Visible.
        /// </summary>
        /// <value>
        /// The is Hardware Interface Visible.
        /// </value>
        ///   <remarks></remarks>
        public bool IsHardwareInterfaceVisible
        {
            get { return _isHardwareInterfaceVisible; }
            set
            {
                _isHardwareInterfaceVisible = value;
                RaisePropertyChanged("IsHardwareInterfaceVisible");
            }
        }

        /// <summary>
        /// Gets the existing pane.
        /// </summary>
        /// <param name="TabTitle">The tab title.</param>
        /// <returns></returns>
        /// <remarks></remarks>
        private RadDocumentPane GetExistingPane(string TabTitle)
        {
            // The lookup compares Title text, so titles act as unique keys for tabs. Open panes in
            // Views are searched first, then FloatingPanes through a snapshot copy. A floating
            // match that is not a RadDocumentPane comes back as null from the as-cast.
            RadDocumentPane pane = this.Views.FirstOrDefault(x => x.Title.ToString() == TabTitle);
            if (pane == null && this.FloatingPanes != null)
            {
                pane = new ObservableCollection<RadPane>(this.FloatingPanes).FirstOrDefault(x => x.Title.ToString() == TabTitle) as RadDocumentPane;
            }
            return pane;
        }
        private void pane_Loaded(object sender, RoutedEventArgs e)
        {
            // The Contains check keeps Views free of duplicates. ShowTab already adds each new
            // pane, so this only re-adds a pane that loads again after Pane_Unloaded removed it.
            RadDocumentPane p = (sender as RadDocumentPane);            
            if (!Views.Contains(p))
            {
                Views.Add(p);    
            }                        
        }

        /// <summary>
        /// Loads the exported parts.
        /// </summary>
        /// <remarks></remarks>
        private void LoadExportedParts()
        {
            // Exported items are grouped by MenuGroupName in the order each group first appears,
            // after the device model's groups; items inside a group keep their original order and
            // are enabled as the device model's entry for the same screen is.
            foreach (IGrouping<string, IMenuItem> group in DeviceContext.Instance.ExportedComponentProvider.MenuItems.GroupBy(x => x.MenuGroupName))
            {
                // Each exported group gets a new MenuGroup, even when a device-model group with
                // the same name already exists. A group name can therefore appear twice in
                // MenuGroups.
                MenuGroup menuGroup = new MenuGroup();
                menuGroup.Name = group.Key;
                group.ToList().ForEach(menuItem =>
                {
                    // An exported item is enabled only if some item already in MenuGroups has the
                    // same CommandParamter and is enabled. Items from exported groups added
                    // earlier in this loop count as well. For example, an exported "X" with no
                    // enabled match anywhere is disabled.
                    menuItem.IsEnabled = this.MenuGroups.SelectMany(x => x.MenuItmes).Any(x => x.CommandParamter == menuItem.CommandParamter && x.IsEnabled);
                    menuGroup.MenuItmes.Add(menuItem);
                });
                this.MenuGroups.Add(menuGroup);
            }
        }
        private void Pane_Unloaded(object sender, RoutedEventArgs e)
        {
            // The cleanup runs synchronously on the UI thread. Every dispatcher call nested inside
            // it runs inline.
            System.Windows.Application.Current.Dispatcher.Invoke((System.Action)(() =>
            {
                RadDocumentPane pane = sender as RadDocumentPane;
                // The titles are compared as object references. The unloaded pane always matches
                // itself. Another pane matches only if its Title is the very same object, not just
                // equal text.
                var removables = this.Views.Where(x => (object)x.Title == (object)pane.Title);
                if (removables != null)
                {
                    foreach (var removable in removables.ToList())
                    {
                        // Before removal, each known title gets cleanup. Measurement stop and test
                        // aborts run on pool threads and are not awaited, so the pane is removed
                        // while they run. The standards editors' save prompts run inline and
                        // finish first.
                        if (removable.Title.ToString() == "Standard Measurements")
                        {
                            System.Threading.Tasks.Task.Run(() =>
                            {
                               MeasurementsViewController.Instance.OnStopMeasureCommand();
                            });                   
                            
                        }
                        if (removable.Title.ToString() == "EN/IEC-61000-4-14")
                        {
                            System.Threading.Tasks.Task.Run(() =>
                            {
                                // The abort is sent only while the test is running. Closing an
                                // idle test tab just removes it.
                                if (ENorIEC_610000_4_14ViewController.Instance.ViewModel.IsTestRunning)
                                {
                                    ENorIEC_610000_4_14ViewController.Instance.OnAbortCommand();
                                }
                            });
                        }
                        if (removable.Title.ToString() == "EN/IEC-61000-4-17")
                        {
                            System.Threading.Tasks.Task.Run(() =>
                            {
                                if (ENorIEC_610000_4_17ViewController.Instance.ViewModel.IsTestRunning)
                                {
                                    ENorIEC_610000_4_17ViewController.Instance.OnAbortCommand();
                                }
                            });
                        }
                        if (removable.Title.ToString() == "EN/IEC-61000-4-28")
                        {
                            System.Threading.Tasks.Task.Run(() =>
                            {
                                if (ENorIEC_610000_4_28ViewController.Instance.ViewModel.IsTestRunning)
                                {
                                    ENorIEC_610000_4_28ViewController.Instance.OnAbortCommand();
                                }
                            });
                        }
                        if (removable.Title.ToString() == "EN/IEC-61000-4-29")
                        {
                            System.Threading.Tasks.Task.Run(() =>
                            {
                                if (ENorIEC_610000_4_29ViewController.Instance.ViewModel.IsTestRunning)
                                {
                                    ENorIEC_610000_4_29ViewController.Instance.OnAbortCommand();
                                }
                            });
                        }
                        if (removable.Title.ToString() == "RTCA/DO-160")
                        {
                            // This is already on the UI thread, so the prompt to save edited test
                            // parameters completes before the pane is removed.
                            System.Windows.Application.Current.Dispatcher.Invoke(() =>
                            {
                                if (Do160SoftwareViewController.Instance.bTestParametersEdited)
                                    Do160SoftwareViewController.Instance.PromptUserToSaveTestList();
                            });
                        }

                        if (removable.Title.ToString() == "MIL 704")
                        {
                            System.Windows.Application.Current.Dispatcher.Invoke(() =>
                            {
                                if (MIL704SoftwareViewController.Instance.bTestParametersEdited)
                                    MIL704SoftwareViewController.Instance.PromptUserToSaveTestList();
                            });
                        }

                        if (removable.Title.ToString() == "Airbus ABD 0100.1.8")
                        {
                            System.Windows.Application.Current.Dispatcher.Invoke(() =>
                            {
                                if (AirbusABD010018SoftwareViewController.Instance.bTestParametersEdited)
                                    AirbusABD010018SoftwareViewController.Instance.PromptUserToSaveTestList();
                            });
                        }

                        if (removable.Title.ToString() == "Airbus ABD A350")
                        {
                            System.Windows.Application.Current.Dispatcher.Invoke(() =>
                            {
                                if (AirbusABDA350SoftwareViewController.Instance.bTestParametersEdited)
                                    AirbusABDA350SoftwareViewController.Instance.PromptUserToSaveTestList();
                            });
                        }

                        if (removable.Title.ToString() == "Airbus AMD24")
                        {
                            System.Windows.Application.Current.Dispatcher.Invoke(() =>
                            {
                                if (AirbusAMD24SoftwareViewController.Instance.bTestParametersEdited)
                                    AirbusAMD24SoftwareViewController.Instance.PromptUserToSaveTestList();
                            });
                        }

                        if (removable.Title.ToString() == "Boeing 787B3-0147")
                        {
                            System.Windows.Application.Current.Dispatcher.Invoke(() =>
                            {
                                if (Boeing787SoftwareViewController.Instance.bTestParametersEdited)
                                    Boeing787SoftwareViewController.Instance.PromptUserToSaveTestList();
                            });
                        }

                        if (removable.Title.ToString() == "MIL 1399")
                        {
                            System.Windows.Application.Current.Dispatcher.Invoke(() =>
                            {
                                if (MIL1399SoftwareViewController.Instance.bTestParametersEdited)
                                    MIL1399SoftwareViewController.Instance.PromptUserToSaveTestList();
                            });
                        }

                        // Unlike the EN/IEC tabs, this abort check and call run synchronously on
                        // the UI thread.
                        if (removable.Title.ToString() == "SEMI F47")
                        {
                            System.Windows.Application.Current.Dispatcher.Invoke(() =>
                            {
                                if (F47ViewController.Instance.ViewModel.IsTestRunning)
                                {
                                    F47ViewController.Instance.OnAbortCommand();
                                }
                            });
                        }

                        // The pane leaves Views only after its cleanup has been started or
                        // completed. GetExistingPane then no longer finds it, and a new tab can
                        // open with that title.
                        this.Views.Remove(removable);
                    }
                }
            }));            
        }

        /// <summary>
        /// Called when [fault monitor raised fault handler].
        /// </summary>
        /// <param name="faultItems">The fault items.</param>
        /// <remarks></remarks>
        private void OnFaultMonitorRaisedFaultHandler(List<FaultItem> faultItems)
        {
            // All work runs on the UI thread because FaultItems, FaultStatus and the SteadyState
            // flag are bound.
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                // Only items that are both found and faulted are kept. The query is deferred, and
                // it is evaluated by Count and again by ToList.
                var faults = faultItems.Where(x => x.HasFound && x.HasFault);
                // Clearing first means FaultItems always shows just the latest report, never an
                // accumulation of reports.
                FaultItems.Clear();
                if (faults.Count() > 0)
                {
                    this.SteadyState.IsFaultMonitorAvailable = true;
                    StringBuilder strbldr = new StringBuilder();
                    faults.ToList().ForEach(x =>
                    {
                        FaultItems.Add(x);
                        // Each fault appends one line, and FaultStatus is reassigned after every
                        // line, so bindings see the growing text. With faults A "E1" and B "E2",
                        // the final value is "Fault at A and Fault Codes are : E1" followed by the
                        // same line for B, each ending in a newline.
                        strbldr.AppendLine($"Fault at {x.Name} and Fault Codes are : {x.FaultDescription}");
                        FaultStatus = strbldr.ToString();
                    });

                }
                else
                {
                    // A report with no active fault clears both the availability flag and the
                    // status text.
                    this.SteadyState.IsFaultMonitorAvailable = false;
                    FaultStatus = null;
                }

            });

        }

        private void OnFaultMonitorStoppedHandler()
        {
            // This handler runs on whatever thread raised the event, with no dispatcher
            // marshalling, and it only clears the flag. FaultItems and FaultStatus keep their last
            // values.
            this.SteadyState.IsFaultMonitorAvailable = false;
        }

        private void DeviceConnectionStatus_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "ConnectionStatus")
            {
                // Only Live mode shows the hardware interface. Simulation and every other status
                // hide it.
                IsHardwareInterfaceVisible = DeviceContext.Instance.DeviceConnectionStatus.ConnectionStatus == Enums.DeviceConnectionStatusMode.Live;
            }
        }


        #endregion

        #region Public Methods

        /// <summary>
        /// Shows the default view
        /// </summary>
        /// <remarks>
        /// The default view
        /// </remarks>
        public void ShowDefaultView()
        {
            // The Steady State tab is fixed in place: it cannot float, close, pin or dock into the
            // document host.
            PaneOptions pane = new PaneOptions();
            pane.CanDockInDocumentHost = false;
            pane.CanFloat = false;
            pane.CanUserClose = false;
            pane.CanUserPin = false;
            this.ShowTab("Steady State", new SteadyStateControl(), pane);
            // The first connect is started on a background task, which first calls back to the UI
            // thread to open the device-interface tab.
            Task task = new Task(() => OnLaunchApplicationConnectToDevice());
            task.Start();
            // The IsPrivonexApp build lists and defaults to Light. Every other build lists and
            // defaults to Dark. Items are added on every call, so calling this method twice
            // duplicates the theme entries.
            if (DeviceContext.Instance.SteadyState.IsCyrivikApp)
            {
                AppThemes.Add(blackThemeText);
                AppThemes.Add(whiteThemeText);
                ApplicationTheme = blackThemeText;
            }
            else if(DeviceContext.SteadyState.IsPrivonexApp)
            {
                AppThemes.Add(whiteThemeText);
                AppThemes.Add(blackThemeText);
                ApplicationTheme = whiteThemeText;
            }
            else
            {
                AppThemes.Add(blackThemeText);
                AppThemes.Add(whiteThemeText);
                ApplicationTheme = blackThemeText;
            }
            ApplicationThemeText = ApplicationTheme;
            // The default theme is applied at once, without waiting for the user to choose one.
            ApplyTheme();
        }
        #endregion

        #region Help Methods

        private void ShowHelp()
        {
            // ShowHelpTopic is called from a pool thread with the topic chosen from OpenTab.
            Task task = new Task(() => DisplayHelpContent());
            task.Start();
        }
        private void DisplayAboutBox()
        {
            AboutWindow aboutWindow = new AboutWindow();
            aboutWindow.Show();
        }

        /// <summary>
        /// Displays the help controller.
        /// </summary>
        /// <remarks></remarks>
        private void DisplayHelpContent()
        {
            // The topic is chosen by the exact OpenTab text. Any other value, including null,
            // opens the welcome topic. "DC Regenerate Control" and "AC Regenerate Control" share
            // one topic.
            switch (this.OpenTab)
            {
                case "Steady State":
                    controller.ShowHelpTopic("SteadyState.htm");
                    break;

                case "Operating Mode":
                    controller.ShowHelpTopic("OperatingModeTab.htm");
                    break;
                case "Regenerative Control Settings":
                    controller.ShowHelpTopic("RegenerativeControlSettings.htm");
                    break;
                case "Sync Settings":
                    controller.ShowHelpTopic("SyncSettings.htm");
                    break;
                case "Device Interface":
                    controller.ShowHelpTopic("InterfaceTypesSupported1.htm");
                    break;

                case "Configuration":
                    controller.ShowHelpTopic("HardwareConfiguration.htm");
                    break;
                case "Power-On Settings":
                    controller.ShowHelpTopic("RalvalixSettings.htm");
                    break;
                case "Power Source Models":
                    controller.ShowHelpTopic("PowerSourceModels.htm");
                    break;

                case "Transient List Editor":
                    controller.ShowHelpTopic("TransientProgramming.htm");
                    break;
                case "Direct Transient Controller":
                    controller.ShowHelpTopic("TransientListEditor.htm");
                    break;
                case "Output Sequencer":
                    controller.ShowHelpTopic("OutputSequencer.htm");
                    break;

                case "Modulation":
                    controller.ShowHelpTopic("Modulationoutput.htm");
                    break;

                case "Command Macros":
                    controller.ShowHelpTopic("CommandMacros.htm");
                    break;

                case "Harmonics Generation":
                    controller.ShowHelpTopic("HarmonicWaveformGeneration.htm");
                    break;

                case "Arbitrary Waveform Generation":
                    controller.ShowHelpTopic("ArbitraryWaveformGeneration.htm");
                    break;

                case "Waveform Library":
                    controller.ShowHelpTopic("DiskLibraryViewer.htm");
                    break;

                case "InterHarmonics Generator":
                    controller.ShowHelpTopic("InterharmonicsGenerator.htm");
                    break;

                case "Standard Measurements":
                    controller.ShowHelpTopic("MeasurementStanderd.htm");
                    break;

                case "Harmonic Analysis":
                    controller.ShowHelpTopic("HarmonicAnalysis.htm");
                    break;

                case "Waveform Display":
                    controller.ShowHelpTopic("Waveform.htm");
                    break;

                case "Calibration - Measurement":
                    controller.ShowHelpTopic("MeasurementCalibration.htm");
                    break;

                case "Output Calibration":
                    controller.ShowHelpTopic("OutputCalibration.htm");
                    break;

                case "External Gain Control (RPV)":
                    controller.ShowHelpTopic("ExternalGainControlCalibration.htm");
                    break;

                case "External Signal Input":
                    controller.ShowHelpTopic("ExternalSignalInputCalibration.htm");
                    break;

                case "Calibration Report":
                    controller.ShowHelpTopic("CalibrationReport.htm");
                    break;

                case "EN/IEC-61000-4-11":
                    controller.ShowHelpTopic("IEC61000411.htm");
                    break;

                case "EN/IEC-61000-4-13":
                    controller.ShowHelpTopic("IEC61000413.htm");
                    break;

                case "EN/IEC-61000-4-14":
                    controller.ShowHelpTopic("IEC61000414.htm");
                    break;

                case "EN/IEC-61000-4-17":
                    controller.ShowHelpTopic("IEC61000417.htm");
                    break;

                case "EN/IEC-61000-4-27":
                    controller.ShowHelpTopic("IEC61000427.htm");
                    break;

                case "EN/IEC-61000-4-28":
                    controller.ShowHelpTopic("IEC61000428.htm");
                    break;

                case "EN/IEC-61000-4-29":
                    controller.ShowHelpTopic("IEC61000429.htm");
                    break;

                case "Impedance Programming":
                    controller.ShowHelpTopic("OutputImpedance.htm");
                    break;

                case "DC Regenerate Control":
                    controller.ShowHelpTopic("SNKRegenerativeModeoption.htm");
                    break;

                case "AC Regenerate Control":
                    controller.ShowHelpTopic("SNKRegenerativeModeoption.htm");
                    break;

                case "WattHour Measurement":
                    controller.ShowHelpTopic("WattHour.htm");
                    break;
                default:
                    controller.ShowHelpTopic("WelcometoHelp.htm");
                    break;
            }
        }
        #endregion

        #region Show View

        /// <summary>
        /// Shows the view.
        /// </summary>
        /// <param name="menuItem">The menu item.</param>
        /// <remarks></remarks>
        private void ShowView(IMenuItem menuItem)
        {
            try
            {
                // The guard compares DisplayName with OpenTab. Asking for the tab that is already
                // open only closes the menu. Some calibration branches title their tabs with
                // View.ViewTitle, which may not equal DisplayName.
                if (this.OpenTab != menuItem.DisplayName)
                {
                    this.IsMenuOpen = false;
                    // CommandParamter is matched against type names. CreateMenu sets it from the
                    // device model item's NameId, so a menu entry reaches its branch only if that
                    // NameId equals the type's Name exactly.
                    if (menuItem.CommandParamter == typeof(ConfigurationControl).Name)
                    {
                        // The tab title is fixed as "Configuration" rather than taken from
                        // DisplayName. A new control is built on every call, and ShowTab discards
                        // it if that tab already exists.
                        this.ShowTab("Configuration", new ConfigurationControl());
                    }
                    else if (menuItem.CommandParamter == typeof(OperatingModeSelection).Name)
                    {
                        // Most branches follow one pattern: take the controller singleton,
                        // Initialize it, then ShowTab. Initialize runs even when ShowTab only
                        // selects an already open pane.
                        OperatingModeSelectionViewController operatingModeSelectionViewController = OperatingModeSelectionViewController.Instance;
                        operatingModeSelectionViewController.Initialize();
                        this.ShowTab(menuItem.DisplayName, operatingModeSelectionViewController.View);
                    }
                    else if (menuItem.CommandParamter == typeof(SyncSettingsViewController).Name)
                    {
                        SyncSettingsViewController syncSettingsViewController = SyncSettingsViewController.Instance;
                        syncSettingsViewController.Initialize();
                        this.ShowTab(menuItem.DisplayName, syncSettingsViewController.View);
                    }
                    else if (menuItem.CommandParamter == typeof(RegenSettingsViewController).Name)
                    {
                        RegenSettingsViewController regenSettingsViewController = RegenSettingsViewController.Instance;
                        regenSettingsViewController.Initialize();
                        this.ShowTab(menuItem.DisplayName, regenSettingsViewController.View);
                    }
                    else if (menuItem.CommandParamter == typeof(PowerSettingsViewController).Name)
                    {
                        PowerSettingsViewController powerSettingsViewController = PowerSettingsViewController.Instance;
                        powerSettingsViewController.Initialize();
                        this.ShowTab(menuItem.DisplayName, powerSettingsViewController.View);
                    }
                    else if (menuItem.CommandParamter == typeof(TransientListControllerViewController).Name)
                    {
                        TransientListControllerViewController transientListControllerViewController = TransientListControllerViewController.Instance;
                        transientListControllerViewController.Initialize();
                        this.ShowTab(menuItem.DisplayName, transientListControllerViewController.View);
                    }
                    else if (menuItem.CommandParamter == typeof(TransientListEditorViewController).Name)
                    {
                        TransientListEditorViewController transientListEditorViewController = TransientListEditorViewController.Instance;
                        transientListEditorViewController.Initialize();
                        this.ShowTab(menuItem.DisplayName, transientListEditorViewController.View);
                    }
                    else if (menuItem.CommandParamter == typeof(DeviceInterfaceViewController).Name)
                    {

                        // In Simulation, the launch connect routine runs, which shows the tab
                        // itself. Otherwise an existing pane titled with the view's ViewName is
                        // selected, or a new tab is shown. Initialize runs afterwards in both of
                        // those cases.
                        if (DeviceContext.Instance.DeviceConnectionStatus.ConnectionStatus == Enums.DeviceConnectionStatusMode.Simulation)
                        {
                            Task task = new Task(() => OnLaunchApplicationConnectToDevice());
                            task.Start();
                        }
                        else
                        {
                            DeviceInterfaceViewController TRdeviceInterfaceViewController = DeviceInterfaceViewController.Instance;
                            RadDocumentPane pane = GetExistingPane(TRdeviceInterfaceViewController.View.ViewName);

                            if (pane != null)
                            {
                                pane.IsSelected = true;
                            }
                            else
                            {
                                this.ShowTab(menuItem.DisplayName, TRdeviceInterfaceViewController.View);
                            }
                            TRdeviceInterfaceViewController.Initialize();
                        }

                    }
                    else if (menuItem.CommandParamter == typeof(CommandMacrosViewController).Name)
                    {
                        CommandMacrosViewController commandMacrosViewController = CommandMacrosViewController.Instance;
                        commandMacrosViewController.Initialize();
                        this.ShowTab(menuItem.DisplayName, commandMacrosViewController.View);
                    }
                    else if (menuItem.CommandParamter == typeof(ModelSelectionViewController).Name)
                    {
                        ModelSelectionViewController modelSelectionViewController = ModelSelectionViewController.Instance;
                        modelSelectionViewController.Initialize();
                        this.ShowTab(menuItem.DisplayName, modelSelectionViewController.View);
                    }
                    else if (menuItem.CommandParamter == typeof(LxCIxPowerSettingsViewController).Name)
                    {
                        LxCIxPowerSettingsViewController lxCIxPowerSettingsViewController = LxCIxPowerSettingsViewController.Instance;
                        lxCIxPowerSettingsViewController.Initialize();
                        this.ShowTab(menuItem.DisplayName, lxCIxPowerSettingsViewController.View);
                    }
                    else if (menuItem.CommandParamter == typeof(ModulationViewController).Name)
                    {
                        ModulationViewController modulationViewController = ModulationViewController.Instance;
                        modulationViewController.Initialize();
                        this.ShowTab(menuItem.DisplayName, modulationViewController.View);
                    }
                    else if (menuItem.CommandParamter == typeof(TransientFileConversionController).Name)
                    {
                        TransientFileConversionController transientFileConversionController = TransientFileConversionController.Instance;
                        transientFileConversionController.Initialize();
                        // The cast chooses the IView overload of ShowTab, which applies the
                        // "Device Interface" pane locks and is used for views typed as IView.
                        this.ShowTab(menuItem.DisplayName, (IView)transientFileConversionController.View);
                    }
                    else if (menuItem.CommandParamter == typeof(OutputSeqViewController).Name)
                    {
                        OutputSeqViewController outputSequencerViewController = OutputSeqViewController.Instance;
                        outputSequencerViewController.Initialize();
                        this.ShowTab(menuItem.DisplayName, outputSequencerViewController.View);
                    }
                    else if (menuItem.CommandParamter == typeof(FaultMonitorViewController).Name)
                    {
                        // ShowView runs from a command, normally on the UI thread. If so, this
                        // Invoke runs inline.
                        System.Windows.Application.Current.Dispatcher.Invoke(() =>
                        {
                            FaultMonitorViewController faultMonitorViewController = FaultMonitorViewController.Instance;
                            faultMonitorViewController.Initialize();
                            this.ShowTab(menuItem.DisplayName, faultMonitorViewController.View);
                        });

                    }
                    else if (menuItem.CommandParamter == typeof(InterHarmGenController).Name)
                    {
                        InterHarmGenController interHarmGenController = InterHarmGenController.Instance;
                        interHarmGenController.Initialize();
                        this.ShowTab(menuItem.DisplayName, interHarmGenController.View);
                    }
                    else if (menuItem.CommandParamter == typeof(CalibrationOutputViewController).Name)
                    {
                        CalibrationOutputViewController calibrationOutputViewController = CalibrationOutputViewController.Instance;
                        calibrationOutputViewController.Initialize();
                        this.ShowTab(menuItem.DisplayName, (IView)calibrationOutputViewController.View);
                    }
                    else if (menuItem.CommandParamter == typeof(CSWCalibrationOutputViewController).Name)
                    {
                        CSWCalibrationOutputViewController cswCalibrationOutputViewController = CSWCalibrationOutputViewController.Instance;
                        cswCalibrationOutputViewController.Initialize();
                        this.ShowTab(menuItem.DisplayName, cswCalibrationOutputViewController.View);
                    }
                    else if (menuItem.CommandParamter == typeof(CalMeasurementViewController).Name)
                    {
                        CalMeasurementViewController calMeasurementViewController = CalMeasurementViewController.Instance;
                        calMeasurementViewController.Initialize();
                        this.ShowTab(menuItem.DisplayName, (IView)calMeasurementViewController.View);
                    }
                    else if (menuItem.CommandParamter == typeof(CSWCalMeasurementViewController).Name)
                    {
                        CSWCalMeasurementViewController cswCalMeasurementViewController = CSWCalMeasurementViewController.Instance;
                        cswCalMeasurementViewController.Initialize();
                        this.ShowTab(menuItem.DisplayName, cswCalMeasurementViewController.View);
                    }
                    else if (menuItem.CommandParamter == typeof(CSWCalibrationOutputExternalSignalViewController).Name)
                    {
                        CSWCalibrationOutputExternalSignalViewController cswCalibrationOutputExternalSignalViewController = CSWCalibrationOutputExternalSignalViewController.Instance;
                        cswCalibrationOutputExternalSignalViewController.Initialize();
                        this.ShowTab(menuItem.DisplayName, cswCalibrationOutputExternalSignalViewController.View);
                    }
                    else if (menuItem.CommandParamter == typeof(CSWCalibrationOutputExternalRPVViewController).Name)
                    {
                        CSWCalibrationOutputExternalRPVViewController cswCalibrationOutputExternalRPVViewController = CSWCalibrationOutputExternalRPVViewController.Instance;
                        cswCalibrationOutputExternalRPVViewController.Initialize();
                        this.ShowTab(menuItem.DisplayName, cswCalibrationOutputExternalRPVViewController.View);
                    }
                    else if (menuItem.CommandParamter == typeof(CSWCalReportViewController).Name)
                    {
                        CSWCalReportViewController cswCalReportViewController = CSWCalReportViewController.Instance;
                        cswCalReportViewController.Initialize();
                        this.ShowTab(menuItem.DisplayName, cswCalReportViewController.View);
                    }
                    else if (menuItem.CommandParamter == typeof(ASTCalibrationOutputViewController).Name)
                    {
                        ASTCalibrationOutputViewController aSTCalibrationOutputViewController = ASTCalibrationOutputViewController.Instance;
                        aSTCalibrationOutputViewController.Initialize();
                        this.ShowTab(menuItem.DisplayName, aSTCalibrationOutputViewController.View);
                    }
                    else if (menuItem.CommandParamter == typeof(SQEloadCalibrationOutputViewController).Name)
                    {
                        SQEloadCalibrationOutputViewController sqeLoadCalibrationOutputViewController = SQEloadCalibrationOutputViewController.Instance;
                        sqeLoadCalibrationOutputViewController.Initialize();
                        this.ShowTab(menuItem.DisplayName, sqeLoadCalibrationOutputViewController.View);
                    }

                    else if (menuItem.CommandParamter == typeof(IEC413CalViewController).Name)
                    {
                        IEC413CalViewController iEC413CalibrationOutputViewController = IEC413CalViewController.Instance;
                        iEC413CalibrationOutputViewController.Initialize();
                        this.ShowTab(menuItem.DisplayName, iEC413CalibrationOutputViewController.View);
                    }
                    else if (menuItem.CommandParamter == typeof(LXLSCalMeasurementViewController).Name)
                    {
                        LXLSCalMeasurementViewController lXLSCalMeasurementViewController = LXLSCalMeasurementViewController.Instance;
                        lXLSCalMeasurementViewController.Initialize();
                        this.ShowTab(menuItem.DisplayName, lXLSCalMeasurementViewController.View);
                    }
                    else if (menuItem.CommandParamter == typeof(LXLSCalReportViewController).Name)
                    {
                        LXLSCalReportViewController lXLSCalReportViewController = LXLSCalReportViewController.Instance;
                        lXLSCalReportViewController.Initialize();
                        this.ShowTab(menuItem.DisplayName, lXLSCalReportViewController.View);
                    }
                    else if (menuItem.CommandParamter == typeof(LXLSCalibrationOutputViewController).Name)
                    {
                        LXLSCalibrationOutputViewController lXLSCalibrationOutputViewController = LXLSCalibrationOutputViewController.Instance;
                        lXLSCalibrationOutputViewController.Initialize();
                        this.ShowTab(menuItem.DisplayName, lXLSCalibrationOutputViewController.View);
                    }
                    else if (menuItem.CommandParamter == typeof(MXCalibrationOutputViewController).Name)
                    {
                        MXCalibrationOutputViewController mXCalibrationOutputViewController = MXCalibrationOutputViewController.Instance;
                        mXCalibrationOutputViewController.Initialize();
                        this.ShowTab(menuItem.DisplayName, mXCalibrationOutputViewController.View);
                    }
                    else if (menuItem.CommandParamter == typeof(CompactIXCalibrationOutputViewController).Name)
                    {
                       CompactIXCalibrationOutputViewController compactIXCalibrationOutputViewController = CompactIXCalibrationOutputViewController.Instance;
                        compactIXCalibrationOutputViewController.Initialize();
                        this.ShowTab(menuItem.DisplayName, compactIXCalibrationOutputViewController.View);
                    }
                    else if (menuItem.CommandParamter == typeof(ASTCalibrationOutputExternalRPVViewController).Name)
                    {
                        ASTCalibrationOutputExternalRPVViewController aSTCalibrationOutputExternalRPVViewController = ASTCalibrationOutputExternalRPVViewController.Instance;
                        aSTCalibrationOutputExternalRPVViewController.Initialize();
                        this.ShowTab(menuItem.DisplayName, aSTCalibrationOutputExternalRPVViewController.View);
                    }
                    else if (menuItem.CommandParamter == typeof(ASTCalibrationOutputExternalSignalViewController).Name)
                    {
                        ASTCalibrationOutputExternalSignalViewController aSTCalibrationOutputExternalSignalViewController = ASTCalibrationOutputExternalSignalViewController.Instance;
                        aSTCalibrationOutputExternalSignalViewController.Initialize();
                        this.ShowTab(menuItem.DisplayName, aSTCalibrationOutputExternalSignalViewController.View);
                    }
                    else if (menuItem.CommandParamter == typeof(ASTCalMeasurementViewController).Name)
                    {
                        ASTCalMeasurementViewController aSTCalMeasurementViewController = ASTCalMeasurementViewController.Instance;
                        aSTCalMeasurementViewController.Initialize();
                        // This tab is titled with the view's ViewTitle, not with DisplayName, so
                        // the OpenTab guard above may not recognize it as open.
                        this.ShowTab(aSTCalMeasurementViewController.View.ViewTitle, aSTCalMeasurementViewController.View);
                    }
                    else if (menuItem.CommandParamter == typeof(MXCalMeasurementViewController).Name)
                    {
                        MXCalMeasurementViewController mXCalMeasurementViewController = MXCalMeasurementViewController.Instance;
                        mXCalMeasurementViewController.Initialize();
                        this.ShowTab(mXCalMeasurementViewController.View.ViewTitle, mXCalMeasurementViewController.View);
                    }
                    else if (menuItem.CommandParamter == typeof(CompactIXCalMeasurementViewController).Name)
                    {
                        CompactIXCalMeasurementViewController compactIXCalMeasurementViewController = CompactIXCalMeasurementViewController.Instance;
                        compactIXCalMeasurementViewController.Initialize();
                        this.ShowTab(compactIXCalMeasurementViewController.View.ViewTitle, compactIXCalMeasurementViewController.View);
                    }
                    else if (menuItem.CommandParamter == typeof(ASTCalReportViewController).Name)
                    {
                        ASTCalReportViewController aSTCalReportViewController = ASTCalReportViewController.Instance;
                        aSTCalReportViewController.Initialize();
                        this.ShowTab(menuItem.DisplayName, aSTCalReportViewController.View);
                    }
                    else if (menuItem.CommandParamter == typeof(SQCalReportViewController).Name)
                    {
                        SQCalReportViewController sQCalReportViewController = SQCalReportViewController.Instance;
                        sQCalReportViewController.Initialize();
                        this.ShowTab(menuItem.DisplayName, sQCalReportViewController.View);
                    }
                    else if (menuItem.CommandParamter == typeof(MXCalReportViewController).Name)
                    {
                        MXCalReportViewController mXCalReportViewController = MXCalReportViewController.Instance;
                        mXCalReportViewController.Initialize();
                        this.ShowTab(menuItem.DisplayName, mXCalReportViewController.View);
                    }
                    else if (menuItem.CommandParamter == typeof(CompactIXCalReportViewController).Name)
                    {
                        CompactIXCalReportViewController compactIXCalReportViewController = CompactIXCalReportViewController.Instance;
                        compactIXCalReportViewController.Initialize();
                        this.ShowTab(menuItem.DisplayName, compactIXCalReportViewController.View);
                    }
                    else if (menuItem.CommandParamter == typeof(CalChkOutputViewController).Name)
                    {
                        CalChkOutputViewController calChkOutputViewController = CalChkOutputViewController.Instance;
                        calChkOutputViewController.Initialize();
                        this.ShowTab(menuItem.DisplayName, calChkOutputViewController.View);
                    }
                    else if (menuItem.CommandParamter == typeof(HarmonicsViewController).Name)
                    {
                        HarmonicsViewController harmonicsViewController = HarmonicsViewController.Instance;
                        harmonicsViewController.Initialize();
                        this.ShowTab(menuItem.DisplayName, harmonicsViewController.View);
                    }
                    else if (menuItem.CommandParamter == typeof(ArbitraryViewController).Name)
                    {
                        ArbitraryViewController arbitraryViewController = ArbitraryViewController.Instance;
                        arbitraryViewController.Initialize();
                        this.ShowTab(menuItem.DisplayName, arbitraryViewController.View);
                    }
                    else if (menuItem.CommandParamter == typeof(DiskLibraryViewController).Name)
                    {
                        // The disk library controller is built new each time, not taken from a
                        // singleton. Because the task hands straight back to the dispatcher,
                        // ShowView returns before the tab exists. LoadWaveformAysnc is called even
                        // when ShowTab only selects an existing pane.
                        Task task = new Task(() =>
                        {
                            System.Windows.Application.Current.Dispatcher.Invoke(() =>
                            {
                                DiskLibraryViewController diskLibraryViewController = new DiskLibraryViewController();
                                this.ShowTab(menuItem.DisplayName, diskLibraryViewController.View);
                                diskLibraryViewController.LoadWaveformAysnc();
                            });
                        });
                        task.Start();
                    }
                    else if (menuItem.CommandParamter == typeof(MeasurementsViewController).Name)
                    {
                        MeasurementsViewController measurementsViewController = MeasurementsViewController.Instance;
                        // Unlike most branches, the tab is shown before Initialize runs.
                        this.ShowTab(menuItem.DisplayName, (IView)measurementsViewController.View);
                        measurementsViewController.Initialize();
                    }
                    else if (menuItem.CommandParamter == typeof(HarmonicAnalysisViewController).Name)
                    {
                        HarmonicAnalysisViewController harmonicAnalysisViewController = HarmonicAnalysisViewController.Instance;
                        harmonicAnalysisViewController.Initialize();
                        this.ShowTab(menuItem.DisplayName, harmonicAnalysisViewController.View);
                    }
                    else if (menuItem.CommandParamter == typeof(HarmonicLimitsViewController).Name)
                    {
                        HarmonicLimitsViewController harmonicLimitsViewController = HarmonicLimitsViewController.Instance;
                        harmonicLimitsViewController.Initialize();
                        this.ShowTab(menuItem.DisplayName, harmonicLimitsViewController.View);
                    }
                    else if (menuItem.CommandParamter == typeof(WaveFormViewController).Name)
                    {
                        // A new waveform controller is created on each open, and no Initialize
                        // call is made.
                        WaveFormViewController waveformViewController = new WaveFormViewController();
                        this.ShowTab(menuItem.DisplayName, waveformViewController.View);
                    }
                    else if (menuItem.CommandParamter == typeof(WHMeasurementViewController).Name)
                    {
                        WHMeasurementViewController whMeasurementViewController = WHMeasurementViewController.Instance;
                        whMeasurementViewController.Initialize();
                        this.ShowTab(menuItem.DisplayName, whMeasurementViewController.View);
                    }
                    else if (menuItem.CommandParamter == typeof(ACRegenerateViewController).Name)
                    {
                        ACRegenerateViewController aCRegenerateViewController = ACRegenerateViewController.Instance;
                        aCRegenerateViewController.Initialize();
                        this.ShowTab(menuItem.DisplayName, aCRegenerateViewController.View);
                    }
                    else if (menuItem.CommandParamter == typeof(DCRegenerateViewController).Name)
                    {
                        DCRegenerateViewController dCRegenerateViewController = DCRegenerateViewController.Instance;
                        dCRegenerateViewController.Initialize();
                        this.ShowTab(menuItem.DisplayName, dCRegenerateViewController.View);
                    }
                    else if (menuItem.CommandParamter == typeof(ImpedanceProgramViewController).Name)
                    {
                        ImpedanceProgramViewController impedanceProgramViewController = ImpedanceProgramViewController.Instance;
                        // The prerequisite check gates opening. If it does not report success, no
                        // tab opens, although the menu was already closed above.
                        if (impedanceProgramViewController.CheckforTestPrerequisites(true).IsOperationSuccessful)
                        {
                            this.ShowTab(menuItem.DisplayName, impedanceProgramViewController.View);
                            impedanceProgramViewController.Initialize();
                        }

                    }
                    else if (menuItem.CommandParamter == typeof(DataLogFilesController).Name)
                    {
                        DataLogFilesController impedanceProgramViewController = DataLogFilesController.Instance;
                        impedanceProgramViewController.Initialize();
                        this.ShowTab(menuItem.DisplayName, impedanceProgramViewController.View);

                    }
                    else if (menuItem.CommandParamter == typeof(Do160SoftwareViewController).Name)
                    {
                        // The editor tab is shown before Initialize. Its edited-parameters flag is
                        // checked when the tab unloads.
                        Do160SoftwareViewController DO160viewcontroller = Do160SoftwareViewController.Instance;                        
                        this.ShowTab(menuItem.DisplayName, DO160viewcontroller.View);
                        DO160viewcontroller.Initialize();
                    }   
                    else if (menuItem.CommandParamter == typeof(NorveRex.Views.TestStandards.DO160.Firmware.FirmwareModeD.DO160FirmwareModeDViewController).Name)
                    {
                        NorveRex.Views.TestStandards.DO160.Firmware.FirmwareModeD.DO160FirmwareModeDViewController iEC130viewcontroller = NorveRex.Views.TestStandards.DO160.Firmware.FirmwareModeD.DO160FirmwareModeDViewController.Instance;
                        if (iEC130viewcontroller.CheckforTestPrerequisites(true).IsOperationSuccessful)
                        {
                            this.ShowTab(menuItem.DisplayName, iEC130viewcontroller.View);
                            iEC130viewcontroller.Initialize();
                        }
                    }
                    else if (menuItem.CommandParamter == typeof(ENorIEC_610000_4_11ViewController).Name)
                    {
                        ENorIEC_610000_4_11ViewController IEC14viewcontroller = ENorIEC_610000_4_11ViewController.Instance;
                        if (IEC14viewcontroller.CheckforTestPrerequisites(true).IsOperationSuccessful)
                        {
                            this.ShowTab(menuItem.DisplayName, IEC14viewcontroller.View);
                            IEC14viewcontroller.Initialize();
                        }
                    }
                    else if (menuItem.CommandParamter == typeof(ENorIEC_610000_4_13ViewController).Name)
                    {
                        ENorIEC_610000_4_13ViewController IEC14viewcontroller = ENorIEC_610000_4_13ViewController.Instance;
                        if (IEC14viewcontroller.CheckforTestPrerequisites(true).IsOperationSuccessful)
                        {
                            this.ShowTab(menuItem.DisplayName, IEC14viewcontroller.View);
                            IEC14viewcontroller.Initialize();
                        }
                    }                    
                    else if (menuItem.CommandParamter == typeof(ENorIEC_610000_4_14ViewController).Name)
                    {
                        ENorIEC_610000_4_14ViewController IEC14viewcontroller = ENorIEC_610000_4_14ViewController.Instance;
                        if (IEC14viewcontroller.CheckforTestPrerequisites(true).IsOperationSuccessful)
                        {
                            this.ShowTab(menuItem.DisplayName, IEC14viewcontroller.View);
                            IEC14viewcontroller.Initialize();
                        }
                    }
                    else if (menuItem.CommandParamter == typeof(ENorIEC_610000_4_17ViewController).Name)
                    {
                        ENorIEC_610000_4_17ViewController IEC17viewcontroller = ENorIEC_610000_4_17ViewController.Instance;
                        if (IEC17viewcontroller.CheckforTestPrerequisites(true).IsOperationSuccessful)
                        {
                            this.ShowTab(menuItem.DisplayName, IEC17viewcontroller.View);
                            IEC17viewcontroller.Initialize();
                        }
                    }
                    else if (menuItem.CommandParamter == typeof(ENorIEC_610000_4_27ViewController).Name)
                    {
                        ENorIEC_610000_4_27ViewController IEC27viewcontroller = ENorIEC_610000_4_27ViewController.Instance;
                        if (IEC27viewcontroller.CheckforTestPrerequisites(true).IsOperationSuccessful)
                        {
                            this.ShowTab(menuItem.DisplayName, IEC27viewcontroller.View);
                            IEC27viewcontroller.Initialize();
                        }
                    }
                    else if (menuItem.CommandParamter == typeof(ENorIEC_610000_4_28ViewController).Name)
                    {
                        ENorIEC_610000_4_28ViewController IEC28viewcontroller = ENorIEC_610000_4_28ViewController.Instance;
                        if (IEC28viewcontroller.CheckforTestPrerequisites(true).IsOperationSuccessful)
                        {
                            this.ShowTab(menuItem.DisplayName, IEC28viewcontroller.View);
                            IEC28viewcontroller.Initialize();
                        }
                    }
                    else if (menuItem.CommandParamter == typeof(ENorIEC_610000_4_29ViewController).Name)
                    {
                        ENorIEC_610000_4_29ViewController IEC29viewcontroller = ENorIEC_610000_4_29ViewController.Instance;
                        if (IEC29viewcontroller.CheckforTestPrerequisites(true).IsOperationSuccessful)
                        {
                            this.ShowTab(menuItem.DisplayName, IEC29viewcontroller.View);
                            IEC29viewcontroller.Initialize();
                        }
                    }
                    else if (menuItem.CommandParamter == typeof(MIL704SoftwareViewController).Name)
                    {
                        MIL704SoftwareViewController MIL704viewcontroller = MIL704SoftwareViewController.Instance;
                        this.ShowTab(menuItem.DisplayName, MIL704viewcontroller.View);
                        MIL704viewcontroller.Initialize();
                    }     
                    else if (menuItem.CommandParamter == typeof(MIL1399SoftwareViewController).Name)
                    {
                        MIL1399SoftwareViewController MIL1399viewcontroller = MIL1399SoftwareViewController.Instance;
                        this.ShowTab(menuItem.DisplayName, MIL1399viewcontroller.View);
                        MIL1399viewcontroller.Initialize();
                    }  
                    else if (menuItem.CommandParamter == typeof(F47ViewController).Name)
                    {
                        F47ViewController semiviewcontroller = F47ViewController.Instance;
                        if (semiviewcontroller.CheckforTestPrerequisites(true).IsOperationSuccessful)
                        {
                            this.ShowTab(menuItem.DisplayName, semiviewcontroller.View);
                            semiviewcontroller.Initialize();
                        }
                    }   
                    else if (menuItem.CommandParamter == typeof(NorveRex.Views.TestStandards.MIL704.Firmware.FirmwareModeDE.MIL704FirmwareModeDViewController).Name)
                    {
                        NorveRex.Views.TestStandards.MIL704.Firmware.FirmwareModeDE.MIL704FirmwareModeDViewController MIL704FirmwareModeDEviewController = NorveRex.Views.TestStandards.MIL704.Firmware.FirmwareModeDE.MIL704FirmwareModeDViewController.Instance;
                        if (MIL704FirmwareModeDEviewController.CheckforTestPrerequisites(true).IsOperationSuccessful)
                        {
                            this.ShowTab(menuItem.DisplayName, MIL704FirmwareModeDEviewController.View);
                            MIL704FirmwareModeDEviewController.Initialize();
                        }
                    }  
                    else if (menuItem.CommandParamter == typeof(AirbusABD010018SoftwareViewController).Name)
                    {
                        AirbusABD010018SoftwareViewController airbusABD0100viewcontroller = AirbusABD010018SoftwareViewController.Instance;
                        this.ShowTab(menuItem.DisplayName, airbusABD0100viewcontroller.View);
                        airbusABD0100viewcontroller.Initialize();
                    }        
                    else if (menuItem.CommandParamter == typeof(AirbusABD010018SwitchingTransientsViewController).Name)
                    {            
                        // Only this branch has its own try. A failure here is logged without the
                        // status-bar message that the outer catch would post.
                        try
                        {
                            AirbusABD010018SwitchingTransientsViewController airbusABD0100SwitchingTransientsViewController = AirbusABD010018SwitchingTransientsViewController.Instance;
                            this.ShowTab(menuItem.DisplayName, airbusABD0100SwitchingTransientsViewController.View);
                            airbusABD0100SwitchingTransientsViewController.Initialize();
                        }
                        catch (Exception ex)
                        {
                            Logger.Log(ex, ex.Message);

                        }
                    }
                    else if (menuItem.CommandParamter == typeof(AirbusABDA350SoftwareViewController).Name)
                    {
                        AirbusABDA350SoftwareViewController airbusABDA350viewcontroller = AirbusABDA350SoftwareViewController.Instance;
                        this.ShowTab(menuItem.DisplayName, airbusABDA350viewcontroller.View);
                        airbusABDA350viewcontroller.Initialize();
                    }  
                    else if (menuItem.CommandParamter == typeof(AirbusAMD24SoftwareViewController).Name)
                    {
                        AirbusAMD24SoftwareViewController AirbusAMD24viewcontroller = AirbusAMD24SoftwareViewController.Instance;
                        this.ShowTab(menuItem.DisplayName, AirbusAMD24viewcontroller.View);
                        AirbusAMD24viewcontroller.Initialize();
                    }     
                    else if (menuItem.CommandParamter == typeof(AirbusAMDDCRippleViewController).Name)
                    {
                        AirbusAMDDCRippleViewController AMD24Ripplecontroller = AirbusAMDDCRippleViewController.Instance;
                        AMD24Ripplecontroller.Initialize();
                        this.ShowTab(menuItem.DisplayName, AMD24Ripplecontroller.View);
                    }
                    else if (menuItem.CommandParamter == typeof(Boeing787SoftwareViewController).Name)
                    {
                        Boeing787SoftwareViewController boeing787viewcontroller = Boeing787SoftwareViewController.Instance;
                        this.ShowTab(menuItem.DisplayName, boeing787viewcontroller.View);
                        boeing787viewcontroller.Initialize();
                    }
                    else if (menuItem.CommandParamter == typeof(BoeingDCRippleTestViewController).Name)
                    {
                        BoeingDCRippleTestViewController boeingDCRippleController = BoeingDCRippleTestViewController.Instance;
                        boeingDCRippleController.Initialize();
                        this.ShowTab(menuItem.DisplayName, boeingDCRippleController.View);
                    }
                    else if (menuItem.CommandParamter == typeof(SelfTestController).Name)
                    {
                        SelfTestController selfTestController = SelfTestController.Instance;
                        if (selfTestController.CheckforTestPrerequisites(true).IsOperationSuccessful)
                        {
                            this.ShowTab(menuItem.DisplayName, (IView)selfTestController.View);
                            selfTestController.Initialize();
                        }
                    }
                }
                else
                {
                    // The requested tab is already the open one, so only the menu is closed.
                    this.IsMenuOpen = false;
                }
                
            }
            catch (Exception ex)
            {
                // The exception message text is compared. A NullReferenceException with that exact
                // message shows "Unable to open" and the item's DisplayName. Any other message,
                // including a null-reference message in another runtime language, goes to the
                // status bar verbatim. Every case is logged.
                if (ex.Message == "Object reference not set to an instance of an object.")
                {
                    this.controller.NotifyToStatusBar(string.Format("Unable to open {0}", menuItem.DisplayName));
                }
                else
                {
                    this.controller.NotifyToStatusBar(ex.Message);
                }

                Logger.Log(ex, ex.Message);
            }
        }
        #endregion

        #region Update methods

        /// <summary>
        /// Updates the User Interface.
        /// </summary>
        /// <remarks></remarks>
        public void UpdateUI()
        {
            // The output state is queried with "outp?". The reply "1" means on, any other non-null
            // reply means off, and a null reply leaves IsOutputRelayOn unchanged.
            string result = controller.SendScpiCommandToDevice("outp?");
            if (result != null)
            {
                bool isOutputRelayOn = result.Equals("1") ? true : false;
                IsOutputRelayOn = isOutputRelayOn;
            }
            // The notification is raised even when the query failed, so bindings refresh the
            // connection status.
            RaisePropertyChanged("DeviceConnectionStatus");
        }
        #endregion

        #region Show Tab methods

        /// <summary>
        /// Shows the tab.
        /// </summary>
        /// <param name="TabTitle">The tab title.</param>
        /// <param name="usercontrol">The usercontrol.</param>
        /// <param name="paneOptions">The pane options.</param>
        /// <remarks></remarks>
        public void ShowTab(string TabTitle, UserControl usercontrol, PaneOptions paneOptions = null)
        {
            // An existing pane with this title is only selected. Its content and pane options are
            // not replaced.
            RadDocumentPane existingPane = GetExistingPane(TabTitle);
            if (existingPane != null)
            {
                existingPane.IsSelected = true;
            }
            else
            {
                RadDocumentPane pane = new RadDocumentPane();
                // Without options, the pane keeps the default Telerik behaviour for docking,
                // floating, closing and pinning.
                if (paneOptions != null)
                {
                    pane.CanDockInDocumentHost = paneOptions.CanDockInDocumentHost;
                    pane.CanFloat = paneOptions.CanFloat;
                    pane.CanUserClose = paneOptions.CanUserClose;
                    pane.CanUserPin = paneOptions.CanUserPin;
                }
                // The handlers are attached before the pane is added, so the pane's first Loaded
                // event reaches pane_Loaded and its eventual Unloaded event runs the cleanup.
                pane.Unloaded += Pane_Unloaded;
                pane.Loaded += pane_Loaded;
                pane.Title = TabTitle;

                // The serialization tag is the title with spaces removed, for example "Steady
                // State" becomes "SteadyState". Two titles that differ only in spaces would get
                // the same tag.
                RadDocking.SetSerializationTag(pane, pane.Title.ToString().Replace(" ", ""));
                pane.Content = usercontrol;
                //Add the control instance into collection so that it can't be created for multiple times, 


                MainContentPlaceHoder.AddItem(pane);
                // The pane goes into both the placeholder and Views. When Loaded fires, the
                // Contains check finds it already present.
                this.Views.Add(pane);
                // The fault monitor is the only title that opens as a floating window.
                if (TabTitle == "Fault Monitor")
                {
                    ShowFloatingTab(pane);
                }
            }
        }


        /// <summary>
        /// Shows the tab.
        /// </summary>
        /// <param name="TabTitle">The tab title.</param>
        /// <param name="usercontrol">The usercontrol.</param>
        /// <remarks></remarks>
        public void ShowTab(string TabTitle, IView usercontrol)
        {                           
            // This overload is the IView counterpart of the one above. Instead of taking options
            // from the caller, it locks the "Device Interface" pane the same way the Steady State
            // pane is locked.
            RadDocumentPane existingPane = GetExistingPane(TabTitle);
            if (existingPane != null)
            {
                existingPane.IsSelected = true;                
            }
            else
            {
                RadDocumentPane pane = new RadDocumentPane();

                if (TabTitle == "Device Interface")
                {
                    pane.CanDockInDocumentHost = false;
                    pane.CanFloat = false;
                    pane.CanUserClose = false;
                    pane.CanUserPin = false;
                }
                pane.Unloaded += Pane_Unloaded;
                pane.Loaded += pane_Loaded;
                pane.Title = TabTitle;
                RadDocking.SetSerializationTag(pane, pane.Title.ToString().Replace(" ", ""));
                pane.Content = usercontrol;               
                MainContentPlaceHoder.AddItem(pane);
                this.Views.Add(pane);
                if (TabTitle == "Fault Monitor")
                {
                    ShowFloatingTab(pane);
                }
            }
        }

        /// <summary>
        /// Shows the floating tab.
        /// </summary>
        /// <param name="pane">The pane.</param>
        /// <remarks></remarks>
        private void ShowFloatingTab(RadDocumentPane pane)
        {
            // CanFloat is switched on first, overriding any earlier setting, so that the pane can
            // float. The window is placed at (200, 80) with a size of 500×650.
            pane.CanFloat = true;
            RadDocking.SetFloatingLocation(pane, new Point(200, 80));
            RadDocking.SetFloatingSize(pane, new System.Windows.Size(500, 650));
            pane.MakeFloatingOnly();
            pane.Focus();
        }
        #endregion

        #region Connect To Device

        /// <summary>
        /// Connects the device
        /// </summary>
        /// <remarks></remarks>
        public void OnLaunchApplicationConnectToDevice()
        {
            // The first part runs synchronously on the UI thread: it fetches the singleton
            // controller, takes its view model and shows the tab. Everything after the Invoke runs
            // on the calling thread, normally a pool thread.
            System.Windows.Application.Current.Dispatcher.Invoke((System.Action)(() =>
            {
                if (this.deviceInterfaceViewController == null)
                {

                    this.deviceInterfaceViewController = DeviceInterfaceViewController.Instance;


                }
                this.deviceInterfaceViewModel = this.deviceInterfaceViewController.ViewModel as DeviceInterfaceViewModel;
                this.ShowTab(deviceInterfaceViewController.View.ViewName, deviceInterfaceViewController.View);
            }));
            try
            {
                this.deviceInterfaceViewModel = this.deviceInterfaceViewController.ViewModel as DeviceInterfaceViewModel;
                // The app-level connection settings are refreshed before they are read. The
                // branches below pick the transport by comparing ConnectionType with each settings
                // type's Name, and an unmatched value falls back to simulation.
                this.deviceInterfaceViewController.UpdateConnectionSettings();
                this.deviceInterfaceViewModel.IsDeviceInterfaceBusy = true;
                if (controller.AppLevelDeviceConnectionSettings.ConnectionType == typeof(SerialConnectionSettings).Name)
                {
                    SerialConnectionSettings serialConnectionSettings = new SerialConnectionSettings();
                    // BaudRate is turned into invariant text, trimmed and parsed back to an int,
                    // so 9600 becomes "9600" and then 9600. Non-numeric text throws a
                    // FormatException, which the catch below absorbs.
                    serialConnectionSettings.BaudRate = int.Parse(controller.AppLevelDeviceConnectionSettings.BaudRate.ToString(System.Globalization.CultureInfo.InvariantCulture).Trim(), System.Globalization.CultureInfo.InvariantCulture);
                    serialConnectionSettings.ComPortNo = controller.AppLevelDeviceConnectionSettings.Address;
                    var domainConnectionSettings = serialConnectionSettings.CovertToDomainEntity();
                    this.deviceInterfaceViewModel.SelectedConnection = serialConnectionSettings;
                    controller.Connect(domainConnectionSettings);
                }
                else if (controller.AppLevelDeviceConnectionSettings.ConnectionType == typeof(USBSerialConnectionSettings).Name)
                {
                    USBSerialConnectionSettings fTDISerialConnectionSettings = new USBSerialConnectionSettings();
                    // The USB serial rate is fixed at 115200, whatever baud rate is stored.
                    fTDISerialConnectionSettings.BaudRate = 115200;
                    fTDISerialConnectionSettings.ComPortNo = controller.AppLevelDeviceConnectionSettings.Address;
                    var domainConnectionSettings = fTDISerialConnectionSettings.CovertToDomainEntity();
                    this.deviceInterfaceViewModel.SelectedConnection = fTDISerialConnectionSettings;
                    controller.Connect(domainConnectionSettings);
                }
                else if (controller.AppLevelDeviceConnectionSettings.ConnectionType == typeof(IEEE488ConnectionSettings).Name)
                {
                    IEEE488ConnectionSettings iEEE488ConnectionSettings = new IEEE488ConnectionSettings();
                    iEEE488ConnectionSettings.PrimaryAddress = controller.AppLevelDeviceConnectionSettings.Address;
                    // BoardID is stored as text and parsed with the invariant culture. Empty or
                    // non-numeric text throws, which ends the connect attempt.
                    iEEE488ConnectionSettings.BoardID = int.Parse(controller.AppLevelDeviceConnectionSettings.BoardID, System.Globalization.CultureInfo.InvariantCulture);
                    var domainConnectionSettings = iEEE488ConnectionSettings.CovertToDomainEntity();
                    this.deviceInterfaceViewModel.SelectedConnection = iEEE488ConnectionSettings;
                    controller.Connect(domainConnectionSettings);
                }
                else if (controller.AppLevelDeviceConnectionSettings.ConnectionType == typeof(TcpIpConnectionSettings).Name)
                {
                    TcpIpConnectionSettings tcpIpConnectionSettings = new TcpIpConnectionSettings();
                    // IPAddress.Parse accepts only literal IPv4 or IPv6 text. A host name throws
                    // FormatException before any connect call is made.
                    tcpIpConnectionSettings.Address = IPAddress.Parse(controller.AppLevelDeviceConnectionSettings.Address.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    tcpIpConnectionSettings.PortNo = int.Parse(controller.AppLevelDeviceConnectionSettings.LanPortNo, System.Globalization.CultureInfo.InvariantCulture);
                    tcpIpConnectionSettings.IpAddress = controller.AppLevelDeviceConnectionSettings.Address;
                    var domainConnectionSettings = tcpIpConnectionSettings.CovertToDomainEntity();
                    this.deviceInterfaceViewModel.SelectedConnection = tcpIpConnectionSettings;
                    controller.Connect(domainConnectionSettings);
                }
                else
                {
                    // The simulation path leaves SelectedConnection unchanged.
                    SimulationConnectionSettings simulationConnectionSettings = new SimulationConnectionSettings();
                    var domainConnectionSettings = simulationConnectionSettings.CovertToDomainEntity();
                    controller.Connect(domainConnectionSettings);
                }

                if (this.deviceInterfaceViewController != null)
                {
                    // The product range is set only after Connect returns.
                    this.deviceInterfaceViewController.SetConnectedProductRange();
                }

                this.deviceInterfaceViewModel.IsDeviceInterfaceBusy = false;
            }
            catch (Exception)
            {
                this.deviceInterfaceViewModel.IsDeviceInterfaceBusy = false;
            }
        }

        /// <summary>
        /// Connects the device
        /// </summary>
        /// <remarks></remarks>
        public void ConnectToDevice()
        {
            // This differs from the launch variant: connection details come from the
            // SelectedConnection shown in the interface, not from the stored settings. If
            // SelectedConnection is missing or of another type, nothing connects, yet busy is
            // still cleared.
            System.Windows.Application.Current.Dispatcher.Invoke((System.Action)(() =>
            {
                if (this.deviceInterfaceViewController == null)
                {

                    this.deviceInterfaceViewController = DeviceInterfaceViewController.Instance;

                }
                this.deviceInterfaceViewModel = this.deviceInterfaceViewController.ViewModel as DeviceInterfaceViewModel;
                this.ShowTab(deviceInterfaceViewController.View.ViewName, deviceInterfaceViewController.View);
            }));

            try
            {
                this.deviceInterfaceViewModel = this.deviceInterfaceViewController.ViewModel as DeviceInterfaceViewModel;
                this.deviceInterfaceViewController.UpdateConnectionSettings();
                this.deviceInterfaceViewModel.IsDeviceInterfaceBusy = true;
                if (controller.AppLevelDeviceConnectionSettings.ConnectionType == typeof(SerialConnectionSettings).Name)
                {
                    SerialConnectionSettings serialConnectionSettings = new SerialConnectionSettings();
                    if (this.deviceInterfaceViewModel.SelectedConnection != null && this.deviceInterfaceViewModel.SelectedConnection is SerialConnectionSettings)
                    {
                        SerialConnectionSettings serialConnection = this.deviceInterfaceViewModel.SelectedConnection as SerialConnectionSettings;
                        serialConnectionSettings.BaudRate = serialConnection.BaudRate;
                        serialConnectionSettings.ComPortNo = serialConnection.ComPortNo;
                        var domainConnectionSettings = serialConnectionSettings.CovertToDomainEntity();
                        // Only the serial branch writes the rebuilt settings back to
                        // SelectedConnection.
                        this.deviceInterfaceViewModel.SelectedConnection = serialConnectionSettings;
                        controller.Connect(domainConnectionSettings);
                    }
                }
                else if (controller.AppLevelDeviceConnectionSettings.ConnectionType == typeof(USBSerialConnectionSettings).Name)
                {
                    USBSerialConnectionSettings FTDISerialConnectionSettings = new USBSerialConnectionSettings();
                    if (this.deviceInterfaceViewModel.SelectedConnection != null && this.deviceInterfaceViewModel.SelectedConnection is USBSerialConnectionSettings)
                    {
                        USBSerialConnectionSettings fTDISerialConnection = this.deviceInterfaceViewModel.SelectedConnection as USBSerialConnectionSettings;
                        // As at launch, the USB serial rate is fixed at 115200. Only the COM port
                        // is taken from the selection.
                        FTDISerialConnectionSettings.BaudRate = 115200;
                        FTDISerialConnectionSettings.ComPortNo = fTDISerialConnection.ComPortNo;
                        var domainConnectionSettings = FTDISerialConnectionSettings.CovertToDomainEntity();
                        controller.Connect(domainConnectionSettings);
                    }
                }
                else if (controller.AppLevelDeviceConnectionSettings.ConnectionType == typeof(IEEE488ConnectionSettings).Name)
                {
                    IEEE488ConnectionSettings iEEE488ConnectionSettings = new IEEE488ConnectionSettings();
                    if (this.deviceInterfaceViewModel.SelectedConnection != null && this.deviceInterfaceViewModel.SelectedConnection is IEEE488ConnectionSettings)
                    {
                        IEEE488ConnectionSettings serialConnection = this.deviceInterfaceViewModel.SelectedConnection as IEEE488ConnectionSettings;
                        iEEE488ConnectionSettings.PrimaryAddress = serialConnection.PrimaryAddress;
                        iEEE488ConnectionSettings.BoardID = serialConnection.BoardID;
                        var domainConnectionSettings = iEEE488ConnectionSettings.CovertToDomainEntity();
                        controller.Connect(domainConnectionSettings);
                    }
                }
                else if (controller.AppLevelDeviceConnectionSettings.ConnectionType == typeof(TcpIpConnectionSettings).Name)
                {
                    TcpIpConnectionSettings tcpIpConnectionSettings = new TcpIpConnectionSettings();
                    if (this.deviceInterfaceViewModel.SelectedConnection != null && this.deviceInterfaceViewModel.SelectedConnection is TcpIpConnectionSettings)
                    {
                        TcpIpConnectionSettings tcpIpConnection = this.deviceInterfaceViewModel.SelectedConnection as TcpIpConnectionSettings;
                        tcpIpConnectionSettings.PortNo = tcpIpConnection.PortNo;
                        tcpIpConnectionSettings.IpAddress = tcpIpConnection.IpAddress;
                        var domainConnectionSettings = tcpIpConnectionSettings.CovertToDomainEntity();
                        controller.Connect(domainConnectionSettings);
                    }
                }
                else
                {
                    SimulationConnectionSettings simulationConnectionSettings = new SimulationConnectionSettings();
                    var domainConnectionSettings = simulationConnectionSettings.CovertToDomainEntity();
                    controller.Connect(domainConnectionSettings);
                }
                this.deviceInterfaceViewModel.IsDeviceInterfaceBusy = false;
            }
            catch (Exception)
            {
                // As in the launch variant, errors are swallowed and only the busy flag is reset.
                this.deviceInterfaceViewModel.IsDeviceInterfaceBusy = false;
            }

        }
        #endregion

        #region Incell Commands
        /// <summary>
        /// Notifies the property change.
        /// </summary>
        /// <param name="propName">Name of the property.</param>
        /// <remarks></remarks>
        public void RaisePropertyChangedExternally(string propName)
        {
            // This lets other classes notify bindings of this view model. propName must match a
            // property name exactly for a binding to refresh.
            RaisePropertyChanged(propName);
        }
        #endregion

        #region Dynamic Menu

        public void CreateMenu()
        {
            // The device model is read on the calling thread. Only the collection rebuild is
            // marshalled to the UI thread.
            PowerSeries.DeviceDescription.Entities.DeviceModel deviceMode = PowerSeries.Services.DeviceConfigurationService.DeviceDescriptionController.GetCurrentDeviceModel();
            System.Windows.Application.Current.Dispatcher.Invoke((System.Action)(() =>
            {
                // Clearing first allows CreateMenu to be called again after the device model
                // changes. Exported parts are added again on each call.
                MenuGroups.Clear();
                deviceMode.Menus.ForEach(menuGroup =>
                {
                    MenuGroup group = new MenuGroup() { Name = menuGroup.Name, Id = menuGroup.NameId };
                    menuGroup.MenuItems.ForEach(item =>
                    {
                        // CommandParamter is taken from NameId, and ShowView compares it with type
                        // names. IsEnabled mirrors IsAvailable, and DisplayName, which becomes the
                        // tab title, is the item Name.
                        LocalMenuItem menuItem = new LocalMenuItem() { Id = item.NameId, Name = item.Name, CommandParamter = item.NameId, MenuGroupName = menuGroup.Name, IsEnabled = item.IsAvailable, DisplayName = item.Name, IsLicencedItem = item.IsLicencedItem };
                        group.MenuItmes.Add(menuItem);
                    });
                    this.MenuGroups.Add(group);
                });
                this.ToolBoxMenuButtonData.Clear();
                deviceMode.ToolBoxMenus.ForEach(x =>
                    {
                        ToolBoxMenuButtonData data = new ToolBoxMenuButtonData();
                        data.CommandParameter = x.CommandParameter;
                        data.ToolTip = x.ToolTip;
                        data.IsLicencedItem = x.IsLicencedItem;
                        data.Source = new BitmapImage(new Uri(string.Format("pack://application:,,,/{0}", x.ImageUrl)));
                        this.ToolBoxMenuButtonData.Add(data);
                    });
                // This runs last because the enabled state of exported items is looked up in the
                // device-model groups built above.
                LoadExportedParts();
            }));
        }

        #endregion
        #region close methods

        /// <summary>
        /// Close other screens after device connection 
        /// </summary>
        /// <remarks></remarks>
        public void CloseOtherScreensOnConnect()
        {
            // Every pane except Steady State and Device Interface is selected for closing. ToList
            // takes a snapshot so that panes can leave their parents while the loop runs.
            IEnumerable<RadDocumentPane> isoverpanes = this.Views.Where(x => x.Title.ToString() != "Steady State" && x.Title.ToString() != "Device Interface");
            if (isoverpanes == null && this.FloatingPanes != null)
            {
                isoverpanes = (new ObservableCollection<RadPane>(this.FloatingPanes)).Where(x => x.Title.ToString() != "Steady State" && x.Title.ToString() != "Device Interface") as List<RadDocumentPane>;
            }

            if (isoverpanes != null)
            {
                isoverpanes.ToList().ForEach(pane =>
                {
                    if (pane != null)
                    {
                        pane.RemoveFromParent();
                    }
                });
            }

            // After the others close, the Steady State pane is selected if it is not already.
            RadDocumentPane Simulationpane = this.Views.FirstOrDefault(x => x.Title.ToString() == "Steady State");
            if (Simulationpane != null && !Simulationpane.IsSelected)
            {
                Simulationpane.IsSelected = true;
            }
        }

        /// <summary>
        /// Closes the view.
        /// </summary>
        /// <remarks></remarks>
        /// <param name="ScreenToClose">The name of the screen to be closed.</param>
        public void CloseScreen(string ScreenToClose)
        {
            // The same two titles are protected here too. For example, CloseScreen("Steady State")
            // closes nothing, while any other title closes every open pane whose Title text
            // matches it exactly.
            IEnumerable<RadDocumentPane> removables = this.Views.Where(x => x.Title.ToString() != "Steady State" && x.Title.ToString() != "Device Interface");
            if (removables == null && this.FloatingPanes != null)
            {
                removables = (new ObservableCollection<RadPane>(this.FloatingPanes)).Where(x => x.Title.ToString() != "Steady State" && x.Title.ToString() != "Device Interface") as List<RadDocumentPane>;
            }

            if (removables != null)
            {
                removables.ToList().ForEach(pane =>
                {
                    if ((pane != null) && (pane.Title.ToString() == ScreenToClose))
                    {
                        pane.RemoveFromParent();
                    }
                });
            }
        }
        #endregion

    }
}
