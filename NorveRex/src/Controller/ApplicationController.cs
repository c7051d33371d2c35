namespace NorveRex.Controller
{
    using Microsoft.Win32;
    using Unity;
    using NorveRex.PresentationEntities;
    using NorveRex.Properties;
    using NorveRex.Views;
    using NorveRex.Views.DeviceInterface;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.Eventing.Reader;
    using System.Globalization;
    using System.Linq;
    using System.Security.Cryptography;
    using System.Threading;
    using System.Timers;
    using System.Windows;
    using System.Windows.Forms;
    using System.Windows.Media;
    using System.Windows.Threading;

    using PowerSeries.Common;
    using PowerSeries.Communication.Contracts;
    using PowerSeries.Communication.Contracts.Events;
    using PowerSeries.Communication.Contracts.Exceptions;
    using PowerSeries.Communication.Contracts.Notification;
    using PowerSeries.Communication.Contracts.ProtocolMessages;
    using PowerSeries.Core.Mvvm;
    using PowerSeries.Services;
    using PowerSeries.UiPlugin.Core;

    using Telerik.Windows.Controls;

    /// <summary>
    /// Application main handler and entry point. 
    /// Instantiates all the application views and viewmodels.
    /// </summary>
    public partial class ApplicationController : PropertyChangedBase
    {
        /// <summary>
        /// The Steady state view model
        /// </summary>
        private SteadyStateControlViewModel steadyStateViewModel;

        /// <summary>
        /// The device interface view controller instance
        /// </summary>
        private DeviceInterfaceViewController deviceInterfaceViewController;

        /// <summary>
        /// The device interface view model
        /// </summary>
        private DeviceInterfaceViewModel deviceInterfaceViewModel;

        /// <summary>
        /// The configuration view model
        /// </summary>
        private ConfigurationViewModel configurationViewModel;

        /// <summary>
        /// The main window view model
        /// </summary>
        private MainWindowViewModel mainViewModel;

        /// <summary>
        /// The bus monitor view model
        /// </summary>
        private BusMonitorViewModel busMonitorViewModel;

        /// <summary>
        /// The device communication service instance required for device communication.
        /// </summary>
        private DeviceCommunicationService communicationService;

        /// <summary>
        /// The commandmacrosviewmodel
        /// </summary>
        private CommandMacrosViewModel commandMacrosViewModel;

        /// <summary>
        /// The Measurements view model
        /// </summary>
        private MeasurementsViewModel measurementsViewModel;

        /// <summary>
        /// The model selectionview model
        /// </summary>
        private ModelSelectionViewModel modelSelectionViewModel;

        /// <summary>
        /// The operatingmode selectionview model
        /// </summary>
        private OperatingModeSelectionViewModel operatingModeSelectionViewModel;

        /// <summary>
        /// The Sync Settingsview model
        /// </summary>
        private SyncSettingsViewModel syncSettingsViewModel;

        /// <summary>
        /// The regen settings view model
        /// </summary>
        private RegenSettingsViewModel regenSettingsViewModel;

        /// <summary>
        /// The power settingsview model
        /// </summary>
        private PowerSettingsViewModel powerSettingsViewModel;

        private bool bDontSwitchOnRelay;

        private bool SyncWindowContinue;
        #region private Variables
        private bool bIsLicenseValid;

        /// <summary>
        /// Ranges are held as text and start at "0.0" until a device reading replaces them.
        /// </summary>
        private string _lowVoltageRange = "0.0";
        private string _highvoltageRange = "0.0";
        private bool IsEloadMode;
        private bool IsEloadCurrent;
        /// <summary>
        /// Built from the working directory at the time the controller is created, so starting the
        /// program from another folder changes where the help file is looked for.
        /// </summary>
        private string fileName = Environment.CurrentDirectory + "\\NextGenGUIHelpDoc.chm";
        /// <summary>
        /// The tokensource for cancelling the task.
        /// </summary>
        private CancellationTokenSource runTestTaskCancellationTokenSource = new CancellationTokenSource();
        /// <summary>
        /// The error window timer.
        /// </summary>
        private System.Timers.Timer ErrorWindowTimer;
        private ReadOperationResult readOperationResult;
        internal Properties.Settings AppLevelDeviceConnectionSettings
        {
            get; set;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets the view models.
        /// </summary>
        public List<ViewModelBase> ViewModels { get; private set; }

        /// <summary>
        /// Gets or sets the Steady state view model.
        /// </summary>
        public SteadyStateControlViewModel SteadyStateViewModel
        {
            get
            {
                return this.steadyStateViewModel;
            }

            // Private setter, so only the controller replaces the steady state view model.
            private set
            {
                this.steadyStateViewModel = value;
            }
        }

        /// <summary>
        /// Gets or sets the main view model.
        /// </summary>
        public MainWindowViewModel MainViewModel 
        { 
            get 
            { 
                return this.mainViewModel; 
            } 

            // Private setter, so only the controller replaces the main window view model.
            private set 
            { 
                this.mainViewModel = value; 
            } 
        }

        /// <summary>
        /// Gets a value indicating whether is in simulation mode.
        /// </summary>
        public bool IsSimulationMode
        {
            get
            {
                // Reports false, rather than throwing, when no communication service has been
                // resolved.
                return this.communicationService != null && this.communicationService.IsSimulationMode;
            }
        }

        /// <summary>
        /// A public field, not a property, so setting it raises no change notification.
        /// </summary>
        public bool UpdateSteadyStateReadSettings = true;
        /// <summary>
        /// Gets or sets the Lower voltage Range 
        /// </summary>
        public string LowVoltageRange
        {
            get
            {
                return _lowVoltageRange;
            }
            set
            {
                _lowVoltageRange = value;
            }
        }

        public bool IsLicenseValid
        {
            get
            {
                return bIsLicenseValid;
            }
            set
            {
                bIsLicenseValid = value;
            }
        }
        /// <summary>
        /// Gets or Sets High Voltage Range 
        /// </summary>
        public string HighVoltageRange
        {
            get
            {
                return _highvoltageRange;
            }
            set
            {
                _highvoltageRange = value;
            }
        }

        /// <summary>
        /// These read flags are only set from inside the controller and start out false.
        /// </summary>
        public bool TocheckVoltRead { get; private set; }

        public bool TocheckCurrentRead { get; private set; }

        public bool TocheckPhaseAngleRead { get; private set; }

        public bool TocheckFuncRead { get; private set; }
        #endregion // properties.
        /// <summary>
        /// Initializes a new instance of the <see cref="ApplicationController" /> class.
        /// Constructor.
        /// <remarks>
        /// Sequence is, devicecommunicationservice-SteadyStateControlViewModel-DeviceInterfaceViewModel-MainWindowViewModel
        /// </remarks>
        /// </summary>
        public ApplicationController()
        {
            //// Fonts added to the project should have the 'Content' build action.
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
            // Only fonts packed under the application's resources folder are scanned; a family
            // whose source contains "digital" becomes the digital font and one containing
            // "capital" the header font, matched case-insensitively. If several match, the last
            // one enumerated wins, and if none match the DeviceContext font stays as it was.
            foreach (FontFamily font in Fonts.GetFontFamilies(new Uri("pack://application:,,,/"), "./resources/"))
            {
                if (font.Source.ToLowerInvariant().Contains("digital"))
                {
                    DeviceContext.Instance.Digitalfont = font;
                }
                else if (font.Source.ToLowerInvariant().Contains("capital"))
                {
                    DeviceContext.Instance.HeaderTextfont = font;
                }
            }
            // Keeps a reference to the default settings instance rather than a separate copy, so
            // changes made through this property act on Settings.Default.
            AppLevelDeviceConnectionSettings = Properties.Settings.Default;
            // Select the device based on if it is an Cyrivik App.
            if (DeviceContext.Instance.SteadyState.IsCyrivikApp)
            {
                // The description set must be chosen before any view model is built, since the
                // device descriptions are loaded here. The Cyrivik app and the default case both
                // use "AST"; only the Privonex app loads "Privonex".
                PowerSeries.Services.DeviceConfigurationService.DeviceDescriptionController.Initialize("AST");
            }
            else if (DeviceContext.Instance.SteadyState.IsPrivonexApp)
            {
                PowerSeries.Services.DeviceConfigurationService.DeviceDescriptionController.Initialize("Privonex");
            }
            else
            {
                //// Default.
                PowerSeries.Services.DeviceConfigurationService.DeviceDescriptionController.Initialize("AST");
            }
            // Created empty here and filled elsewhere; it is never null once construction has
            // passed this point.
            this.ViewModels = new List<ViewModelBase>();
            // The service is looked up in the Unity container by type and by the name
            // "DeviceCommunicationService". The "as" cast yields null if the registration is of
            // another type, and the event subscriptions below would then throw.
            communicationService = DeviceContext.Instance.UnityContainer.Resolve(typeof(DeviceCommunicationService), "DeviceCommunicationService") as DeviceCommunicationService;

            // Handlers are attached before plug-ins are imported and the licence is checked, so
            // requests, responses, errors, lost connections and model changes raised during those
            // steps are already routed here.
            communicationService.OnRequestToDevice += OnRequestToDeviceHandler;
            communicationService.OnResonseFromDevice += OnResponseFromDeviceHandler;
            communicationService.OnExceptionOccurred += OnExceptionOccurredHandler;
            communicationService.OnCommunicationLost += OnCommunicationLostHandler;
            communicationService.OnDeviceModelChanged += OnDeviceModelChangedHandler;
            ImportPlugins();
            // Runs last, after the service and plug-ins are in place. The false argument is passed
            // through unchanged; its meaning lies in ValidateLicenseFile.
            ValidateLicenseFile("License.lic", false);
        }
    }
}
