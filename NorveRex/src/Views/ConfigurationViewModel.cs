/*
 * Backs the device configuration screen. It holds the user-limit, hardware-limit and option
 * collections the view binds to, and turns edits to user limits into text commands sent through
 * the application controller. The controller, the steady-state view model and the communication
 * service are pulled by name from the shared Unity container in the constructor. Much of the
 * screen's state lives in DeviceContext.Instance, which the visibility setters and the
 * voltage-mode handler write into directly. Editing follows a fixed order: the unlock command
 * shows the password box, the Enter-key command checks the password and switches to the editable
 * template, and the apply command writes the changes and returns to the read-only template.
 */
using System;
using System.Linq;
using PowerSeries.Core.Mvvm;
using PowerSeries.Services;
using System.Windows;
using Telerik.Windows.Controls;
using NorveRex.Controller;
using NorveRex.PresentationEntities;
using PowerSeries.Common.Enums;
using PowerSeries.Core.Mvvm.Extensions;
using System.ComponentModel;
using Telerik.Windows.Controls.GridView;
using System.Windows.Controls;

namespace NorveRex.Views
{
    public partial class ConfigurationViewModel : BaseViewModel
    {
        #region Fields

        /// <summary>
        /// Backing field for VoltageReferenceModes, the one option collection here whose setter
        /// raises change notification.
        /// </summary>
        private ObservableCollectionEx<Options<VoltageReferenceMode>> _voltageReferenceModes;
        bool isPasswordBoxVisible;
        private bool isDeviceBusy;
        private bool isPhaseAngleVisible;
        private RelayCommand<object> _applyCommand;
        DataTemplate contentControlDataTemplate;
        /// <summary>
        /// Resolved once in the constructor; device writes, configuration commits and status-bar
        /// messages from the members shown here all go through it.
        /// </summary>
        ApplicationController controller;
        DeviceCommunicationService communicationService;
        string configurationPassword;
        bool isUIinEditMode;
        private RelayCommand<string> _unlockConfigurationCommand;
        private RelayCommand<object> _enterKeyCommand;

        double powerRating;
        private bool isAllowModesAvailable;
        bool isDcVolageUserLimitVisible;
        bool isUserCurrentLimitsVisible;
        bool isXloadVisible;
        bool isEHF_OptionVisible;
        bool isFreqUserLimitVisible;
        bool isSenseLineVisible;
        bool isClockSyncVisible;
        bool isReferenceModeVisible;
        bool isUvpUserLimitVisible;
        bool isVoltageUserLimitVisible;
        string referenceHeader;
        private double _relayHoldoffTime;

        #endregion Fields

        #region Public Constructors

        /// <summary>
        /// Creates every bound collection and subscribes the item-change handlers, so the first
        /// edit to any item in these collections already reaches a handler. The three services are
        /// resolved by registration name; because of the as casts, a registration of another type
        /// leaves the field null instead of throwing here.
        /// </summary>
        public ConfigurationViewModel()
        {
            IsPasswordBoxVisible = false;
            // This runs the setter, not just the field, so the read-only data template is looked
            // up and ContentControlDataTemplate is set during construction; Application.Current
            // and that resource must exist at this point.
            IsUIinEditMode = false;
            IsEHF_OptionVisible = false;
            controller = DeviceContext.Instance.UnityContainer.Resolve(typeof(ApplicationController), "ApplicationController") as ApplicationController;
            FrequencyUserLimits = new ObservableCollectionEx<PowerSourceSettingRange>();
            AcVoltageUserLimits = new ObservableCollectionEx<PowerSourceSettingRange>();
            AcCurrentUserLimits = new ObservableCollectionEx<PowerSourceSettingRange>();
            DcVoltageUserLimits = new ObservableCollectionEx<PowerSourceSettingRange>();
            DcNegativeVoltageUserLimits = new ObservableCollectionEx<PowerSourceSettingRange>();
            DeviceOptions = new ObservableCollectionEx<Options>();
            VoltageModes = new ObservableCollectionEx<Options<VoltageMode>>();
            SteadyStateViewModel = DeviceContext.Instance.UnityContainer.Resolve(typeof(ViewModelBase), "SteadyStateViewModel") as SteadyStateControlViewModel;
            communicationService = DeviceContext.Instance.UnityContainer.Resolve(typeof(DeviceCommunicationService), "DeviceCommunicationService") as DeviceCommunicationService;
            // The constructor attaches no handler to DcVoltageUserLimits or
            // DcNegativeVoltageUserLimits, so edits to those two collections are not sent by the
            // limit handlers below.
            VoltageModes.ItemPropertyChanged += VoltageModes_ItemPropertyChanged;
            FrequencyUserLimits.ItemPropertyChanged += FrequencyUserLimits_ItemPropertyChanged;
            AcVoltageUserLimits.ItemPropertyChanged += AcVoltageUserLimits_ItemPropertyChanged;
            AcCurrentUserLimits.ItemPropertyChanged += AcCurrentUserLimits_ItemPropertyChanged;
            FrequencyHardwareLimits = new ObservableCollectionEx<DeviceHardwareLimit>();
            VoltageHardwareLimits = new ObservableCollectionEx<DeviceHardwareLimit>();
            ImpedanceResistanceHardwareLimits = new ObservableCollectionEx<DeviceHardwareLimit>();
            // Current has a single hardware limit, an upper bound labelled Max, rather than a
            // collection like frequency, voltage and impedance.
            CurrentHardwareLimits = new DeviceHardwareLimit { Category = HardwareLimitCateory.CURRENT, Text = "Max", Type = HardwareLimitType.HIGH };

            RemoteInhibitLevels = new ObservableCollectionEx<Options<RemoteInhibitStateLevel>>();
            XloadStates = new ObservableCollectionEx<Options<XloadState>>();
            EHFStates = new ObservableCollectionEx<Options<EHF_OptionEnum>>();
            RemoteInhibitModes = new ObservableCollectionEx<Options<RemoteInhibitStateMode>>();
            THDCalculationModes = new ObservableCollectionEx<Options<THDCalculationMode>>();
            SenseModes = new ObservableCollectionEx<Options<SenseMode>>();
            VoltageReferenceModes = new ObservableCollectionEx<Options<VoltageReferenceMode>>();
            ClockModes = new ObservableCollectionEx<Options<FrequencyMode>>();
            OutputTriggerModes = new ObservableCollectionEx<Options<OutputTriggerMode>>();
            TransientModes = new ObservableCollectionEx<Options<TransientMode>>();
            RemoteInhibitLevels.ItemPropertyChanged += RemoteInhibitLevels_ItemPropertyChanged;
            XloadStates.ItemPropertyChanged += XloadStates_ItemPropertyChanged;
            EHFStates.ItemPropertyChanged += EHFStates_ItemPropertyChanged;
            RemoteInhibitModes.ItemPropertyChanged += RemoteInhibitModes_ItemPropertyChanged;
            THDCalculationModes.ItemPropertyChanged += THDCalculationModes_ItemPropertyChanged;
            ClockModes.ItemPropertyChanged += ClockModes_ItemPropertyChanged;
            SenseModes.ItemPropertyChanged += SenseModes_ItemPropertyChanged;
            VoltageReferenceModes.ItemPropertyChanged += VoltageReferenceModes_ItemPropertyChanged;
            OutputTriggerModes.ItemPropertyChanged += OutputTriggerModes_ItemPropertyChanged;
            TransientModes.ItemPropertyChanged += TransientModes_ItemPropertyChanged;
        }


        /// <summary>
        /// Sends an AC voltage user limit to the device when its CurrentValue changes. The range
        /// mode picks the command keyword: a High-range item changed to 250 sends "volt:high 250".
        /// Items with any other range mode, and changes to any other property, send nothing.
        /// </summary>
        private void AcVoltageUserLimits_ItemPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (sender is PowerSourceSettingRange)
            {
                PowerSourceSettingRange temp = sender as PowerSourceSettingRange;
                // Writes are suppressed while DeviceContext reports a read in progress, so filling
                // these items with values from the device does not send them straight back.
                if (e.PropertyName == "CurrentValue" && DeviceContext.Instance.isReadOperation == false)
                {
                    if (temp.RangeMode == RangeMode.Low)
                    {
                        controller.WriteToDevice("volt:low " + temp.CurrentValue.ToString());
                    }
                    else if (temp.RangeMode == RangeMode.High)
                    {
                        controller.WriteToDevice("volt:high " + temp.CurrentValue.ToString());
                    }
                }
            }

        }
        /// <summary>
        /// Same pattern as the voltage handler, using the curr keyword: a Low-range item set to 5
        /// sends "curr:low 5".
        /// </summary>
        private void AcCurrentUserLimits_ItemPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (sender is PowerSourceSettingRange)
            {
                PowerSourceSettingRange temp = sender as PowerSourceSettingRange;
                if (e.PropertyName == "CurrentValue" && DeviceContext.Instance.isReadOperation == false)
                {
                    if (temp.RangeMode == RangeMode.Low)
                    {
                        controller.WriteToDevice("curr:low " + temp.CurrentValue.ToString());
                    }
                    else if (temp.RangeMode == RangeMode.High)
                    {
                        controller.WriteToDevice("curr:high " + temp.CurrentValue.ToString());
                    }
                }
            }
        }
        /// <summary>
        /// Same pattern for frequency limits: a High-range item set to 60 sends "freq:high 60", and
        /// nothing is sent while a device read is running.
        /// </summary>
        private void FrequencyUserLimits_ItemPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (sender is PowerSourceSettingRange)
            {
                PowerSourceSettingRange temp = sender as PowerSourceSettingRange;
                if (e.PropertyName == "CurrentValue" && DeviceContext.Instance.isReadOperation == false)
                {
                    if (temp.RangeMode == RangeMode.Low)
                    {
                        controller.WriteToDevice("freq:low " + temp.CurrentValue.ToString());
                    }
                    else if (temp.RangeMode == RangeMode.High)
                    {
                        controller.WriteToDevice("freq:high " + temp.CurrentValue.ToString());
                    }
                }
            }
        }
        #endregion Public Constructors

        #region Public Interface

        public ObservableCollectionEx<DeviceHardwareLimit> FrequencyHardwareLimits { get; set; }
        public ObservableCollectionEx<DeviceHardwareLimit> VoltageHardwareLimits { get; set; }
        public ObservableCollectionEx<DeviceHardwareLimit> ImpedanceResistanceHardwareLimits { get; set; }
        public DeviceHardwareLimit CurrentHardwareLimits { get; set; }
        public ObservableCollectionEx<PowerSourceSettingRange> FrequencyUserLimits { get; set; }
        public ObservableCollectionEx<PowerSourceSettingRange> AcVoltageUserLimits { get; set; }
        public ObservableCollectionEx<PowerSourceSettingRange> AcCurrentUserLimits { get; set; }
        public ObservableCollectionEx<PowerSourceSettingRange> DcVoltageUserLimits { get; set; }
        public ObservableCollectionEx<PowerSourceSettingRange> DcNegativeVoltageUserLimits { get; set; }

        /// <summary>
        /// Each read builds and returns a new, empty collection, so nothing added to it through a
        /// binding is kept from one read to the next.
        /// </summary>
        public ObservableCollectionEx<DeviceSettingRange> EditableHardwareLimits
        {

            get
            {
                return new ObservableCollectionEx<DeviceSettingRange>();
            }
        }


        public ObservableCollectionEx<Options> DeviceOptions { get; set; }
        public ObservableCollectionEx<Options<VoltageMode>> VoltageModes { get; set; }





        /// <summary>
        /// Reads pass straight through to the shared DeviceContext singleton, so the value is
        /// whatever DeviceContext.Instance.SteadyState holds at the moment of reading.
        /// </summary>
        public PresentationEntities.SteadyState SteadyState
        {
            get { return DeviceContext.Instance.SteadyState; }
        }

        public DeviceSettingProvider DeviceSettingProvider
        {
            get { return DeviceSettingProvider.Instance; }
        }

        /// <summary>
        /// Resolved in the constructor; UpdateSelectedVoltageModes mirrors the voltage-mode check
        /// boxes into this view model's VoltageModes list.
        /// </summary>
        private SteadyStateControlViewModel SteadyStateViewModel { get; set; }

        public bool IsDcVolageUserLimitVisible
        {
            get { return isDcVolageUserLimitVisible; }
            set { isDcVolageUserLimitVisible = value; RaisePropertyChanged("IsDcVolageUserLimitVisible"); }
        }

        public bool IsUserCurrentLimitsVisible
        {
            get
            { return isUserCurrentLimitsVisible; }
            set { isUserCurrentLimitsVisible = value; RaisePropertyChanged("IsUserCurrentLimitsVisible"); }
        }

        public bool IsXloadVisible
        {
            get
            {
                return isXloadVisible;
            }
            set { isXloadVisible = value; RaisePropertyChanged("IsXloadVisible"); }
        }

        public bool IsEHF_OptionVisible
        {
            get
            {
                return isEHF_OptionVisible;
            }
            set { isEHF_OptionVisible = value; RaisePropertyChanged("IsEHF_OptionVisible"); }
        }

        public bool IsFreqUserLimitVisible
        {
            get
            {
                return isFreqUserLimitVisible;
            }
            set { isFreqUserLimitVisible = value; RaisePropertyChanged("IsFreqUserLimitVisible"); }
        }

        /// <summary>
        /// Besides showing the sense-line controls, the setter copies the flag into
        /// SteadyState.SenseMode.IsAvailable on the shared device context, so SteadyState and its
        /// SenseMode must already exist when this is set.
        /// </summary>
        public bool IsSenseLineVisible
        {
            get
            {
                return isSenseLineVisible;
            }
            set
            {
                isSenseLineVisible = value;
                if (isSenseLineVisible)
                {
                    DeviceContext.Instance.SteadyState.SenseMode.IsAvailable = true;
                }
                else
                {
                    DeviceContext.Instance.SteadyState.SenseMode.IsAvailable = false;
                }
                RaisePropertyChanged("IsSenseLineVisible");
            }
        }

        /// <summary>
        /// Like IsSenseLineVisible, the setter writes the flag into ClockSyncMode.IsAvailable on
        /// the shared steady state before notifying.
        /// </summary>
        public bool IsClockSyncVisible
        {
            get
            {
                return isClockSyncVisible;
            }
            set
            {
                isClockSyncVisible = value;
                if (isClockSyncVisible)
                {
                    DeviceContext.Instance.SteadyState.ClockSyncMode.IsAvailable = true;
                }
                else
                {
                    DeviceContext.Instance.SteadyState.ClockSyncMode.IsAvailable = false;
                }
                RaisePropertyChanged("IsClockSyncVisible");
            }
        }

        /// <summary>
        /// Same approach for VoltageReferenceMode.IsAvailable on the shared steady state.
        /// </summary>
        public bool IsReferenceModeVisible
        {
            get
            {
                return isReferenceModeVisible;
            }
            set
            {
                isReferenceModeVisible = value;
                if (isReferenceModeVisible)
                {
                    DeviceContext.Instance.SteadyState.VoltageReferenceMode.IsAvailable = true;
                }
                else
                {
                    DeviceContext.Instance.SteadyState.VoltageReferenceMode.IsAvailable = false;
                }
                RaisePropertyChanged("IsReferenceModeVisible");
            }
        }

        public bool IsUvpUserLimitVisible
        {
            get
            {
                return isUvpUserLimitVisible;
            }
            set { isUvpUserLimitVisible = value; RaisePropertyChanged("IsUvpUserLimitVisible"); }
        }

        public bool IsVoltageUserLimitVisible
        {
            get
            {
                return isVoltageUserLimitVisible;
            }
            set { isVoltageUserLimitVisible = value; RaisePropertyChanged("IsVoltageUserLimitVisible"); }
        }

        public DataTemplate ContentControlDataTemplate
        {
            get
            {
                return contentControlDataTemplate;
            }
            set
            {
                contentControlDataTemplate = value;
                RaisePropertyChanged("ContentControlDataTemplate");
            }
        }

        public double PowerRating
        {
            get
            {
                return powerRating;
            }
            set
            {
                powerRating = value;
                RaisePropertyChanged("PowerRating");
            }
        }

        public string ReferenceHeader
        {
            get
            {
                return referenceHeader;
            }
            set
            {
                referenceHeader = value;
                RaisePropertyChanged("ReferenceHeader");
            }
        }

        /// <summary>
        /// Switching edit mode swaps the whole data template of the configuration content: true
        /// loads the editable template and false the read-only one, both looked up by resource key.
        /// Application.FindResource throws when a key is not found, so the keys must match the
        /// application resources exactly as spelled here.
        /// </summary>
        public bool IsUIinEditMode
        {
            get
            {
                return isUIinEditMode;
            }
            set
            {
                isUIinEditMode = value;
                if (isUIinEditMode)
                {
                    ContentControlDataTemplate = Application.Current.FindResource("EditableConfigurationDataTemple") as DataTemplate;
                }
                else
                {
                    ContentControlDataTemplate = Application.Current.FindResource("ReadOnlyConfigurationDataTemple") as DataTemplate;
                }
                RaisePropertyChanged("IsUIinEditMode");

            }

        }

        /// <summary>
        /// Holds the text last entered in the password box; OnPasswordProvided sets it before
        /// comparing it.
        /// </summary>
        public string ConfigurationPassword
        {
            get
            {
                return configurationPassword;
            }
            set
            {
                configurationPassword = value;
                RaisePropertyChanged("ConfigurationPassword");
            }
        }

        /// <summary>
        /// Set true by the unlock command and set false after a correct password; a wrong password
        /// leaves it true, so the user can try again.
        /// </summary>
        public bool IsPasswordBoxVisible
        {
            get
            {
                return isPasswordBoxVisible;
            }
            set { isPasswordBoxVisible = value; RaisePropertyChanged("IsPasswordBoxVisible"); }
        }

        public bool IsDeviceBusy
        {
            get
            {
                return isDeviceBusy;
            }
            set { isDeviceBusy = value; RaisePropertyChanged("IsDeviceBusy"); }
        }

        public bool IsAllowModesAvailable
        {
            get
            {
                return isAllowModesAvailable;
            }
            set { isAllowModesAvailable = value; RaisePropertyChanged("IsAllowModesAvailable"); }
        }

        public bool IsPhaseAngleVisible
        {
            get
            {
                return isPhaseAngleVisible;
            }
            set
            {
                isPhaseAngleVisible = value;
                RaisePropertyChanged("IsPhaseAngleVisible");
            }
        }
        /// <summary>
        /// Each command below is created on first read and cached, so bindings always get the same
        /// instance. This one only reveals the password box; it does not unlock anything by itself.
        /// </summary>
        public RelayCommand<string> UnlockConfigurationCommand
        {
            get
            {
                if (_unlockConfigurationCommand is null)
                {
                    _unlockConfigurationCommand = new RelayCommand<string>(
                    (string commandArgument) =>
                    {
                        this.UnlockConfigurationCommandHandler(commandArgument);
                    });
                }
                return _unlockConfigurationCommand;
            }
        }

        /// <summary>
        /// Commits the edited configuration through the controller and leaves edit mode; see
        /// OnWriteConfiguration.
        /// </summary>
        public RelayCommand<object> ApplyCommand
        {
            get
            {
                if (_applyCommand is null)
                {
                    _applyCommand = new RelayCommand<object>(
                    (object commandArgument) =>
                    {
                        this.OnWriteConfiguration(commandArgument);
                    });
                }
                return _applyCommand;
            }
        }
        /// <summary>
        /// Bound to the Enter key. Its argument has to be the PasswordBox control itself, because
        /// OnPasswordProvided reads the password from that control and ignores any other argument.
        /// </summary>
        public RelayCommand<object> EnterKeyCommand
        {
            get
            {
                if (_enterKeyCommand is null)
                {
                    _enterKeyCommand = new RelayCommand<object>(
                    (object commandArgument) =>
                    {
                        this.OnPasswordProvided(commandArgument);
                    });
                }
                return _enterKeyCommand;
            }
        }


        #endregion Public Interface
        /// <summary>
        /// Unlike the other option collections, replacing this one raises PropertyChanged, so a
        /// bound view picks up the new instance. The item handler is attached to the instance
        /// created in the constructor; this setter does not attach one to a replacement.
        /// </summary>
        public ObservableCollectionEx<Options<VoltageReferenceMode>> VoltageReferenceModes
        {
            get { return _voltageReferenceModes; }
            set
            {
                _voltageReferenceModes = value;
                RaisePropertyChanged("VoltageReferenceModes");
            }
        }

        public ObservableCollectionEx<Options<RemoteInhibitStateLevel>> RemoteInhibitLevels { get; set; }

        public ObservableCollectionEx<Options<XloadState>> XloadStates { get; set; }
        public ObservableCollectionEx<Options<EHF_OptionEnum>> EHFStates { get; set; }

        public ObservableCollectionEx<Options<RemoteInhibitStateMode>> RemoteInhibitModes { get; set; }

        public ObservableCollectionEx<Options<THDCalculationMode>> THDCalculationModes { get; set; }

        public ObservableCollectionEx<Options<FrequencyMode>> ClockModes { get; set; }

        public ObservableCollectionEx<Options<SenseMode>> SenseModes { get; set; }


        public ObservableCollectionEx<Options<OutputTriggerMode>> OutputTriggerModes { get; set; }
        public ObservableCollectionEx<Options<TransientMode>> TransientModes { get; set; }

        public double RelayHoldoffTime
        {
            get
            {
                return _relayHoldoffTime;
            }
            set
            {
                _relayHoldoffTime = value;
                RaisePropertyChanged("RelayHoldoffTime");
            }
        }

        /// <summary>
        /// Reacts to any property change on a voltage-mode option, not only IsChecked, so changes
        /// to IsEnabled or any other property also run the full update below.
        /// </summary>
        void VoltageModes_ItemPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (sender is Options<VoltageMode>)
            {
                UpdateSelectedVoltageModes(sender);
            }
        }
        /// <summary>
        /// Mirrors a voltage-mode check box into the steady-state view model and enforces two rules
        /// when a mode is unchecked. At least one mode must stay checked, and the mode the steady
        /// state is running in cannot be unchecked. When either rule is broken, an alert is shown
        /// and the option is checked again.
        /// </summary>
        private void UpdateSelectedVoltageModes(object sender)
        {
            // The product range ID is read on every call; it is compared below to choose
            // model-specific handling.
            string modelType = DeviceConfigurationService.DeviceDescriptionController.GetCurrentDeviceModel().ProductRangeID;
            Options<VoltageMode> item = sender as Options<VoltageMode>;
            // Options are matched across the two lists by display Text, so both lists must use the
            // same text for a mode; when no match is found, the steady-state side is left
            // unchanged.
            var steadyStateOption = SteadyStateViewModel.VoltageModes.FirstOrDefault(x => x.Text == item.Text);
            if (steadyStateOption != null)
            {
                // The steady-state option is enabled or disabled to follow the check box, before
                // the rules below may check the option again.
                steadyStateOption.IsEnabled = item.IsChecked;
            }
            if (!item.IsChecked)
            {
                // Unchecking the last checked mode is refused: the option is checked again and the
                // steady-state view model checks its first enabled mode. For example, with only AC
                // checked, unchecking AC brings up the alert and AC is checked again.
                if (VoltageModes.FirstOrDefault(x => x.IsChecked == true) is null)
                {
                    RadWindow.Alert(new DialogParameters
                    {
                        Content = "Atleast one output mode needs to be enabled",
                        Owner = Application.Current.MainWindow
                    });

                    var item1 = VoltageModes.FirstOrDefault(x => x.Text == item.Text);
                    if (item1 != null)
                    {
                        item1.IsChecked = true;
                        item1.IsEnabled = true;
                        IsDeviceBusy = true;
                        // UserActionState is set to FromCode around the programmatic check and
                        // back to FromUI afterwards, and IsDeviceBusy is raised for the same span,
                        // marking this change as one made by code rather than by the user.
                        DeviceContext.Instance.SteadyState.UserActionState.IsUserActionForVoltageMode = UserActionValue.FromCode;
                        SteadyStateViewModel.VoltageModes.FirstOrDefault(x => x.IsEnabled).IsChecked = true;
                        DeviceContext.Instance.SteadyState.UserActionState.IsUserActionForVoltageMode = UserActionValue.FromUI;
                        IsDeviceBusy = false;
                    }
                    return;
                }
                var option = VoltageModes.FirstOrDefault(x => x.Text == item.Text);
                // On SEQUOIA models in power-source mode with a live connection, a steady state
                // running DC_COMP is switched to AC before the active-mode check, whatever mode
                // was unchecked. For example, unchecking DC_COMP while DC_COMP is active moves the
                // steady state to AC, so the check below no longer matches and the uncheck stands.
                if (modelType.ToUpperInvariant() == "SEQUOIA")
                {
                    if (DeviceContext.Instance.SteadyState.OperatingMode.Value == OperatingMode.PowerSourceMode && DeviceContext.Instance.DeviceConnectionStatus.ConnectionStatus == PresentationEntities.Enums.DeviceConnectionStatusMode.Live)
                    {
                        if (DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.DC_COMP)
                        {
                            DeviceContext.Instance.SteadyState.VoltageMode.Value = VoltageMode.AC;
                        }
                    }
                }

                // The mode the steady state currently uses cannot be unchecked: the option is
                // checked and enabled again, and the user is told to change the steady-state mode
                // first. For example, with the steady state on AC, unchecking AC is reverted here.
                if (option != null && option.Value == DeviceContext.Instance.SteadyState.VoltageMode.Value)
                {
                    option.IsChecked = true;
                    option.IsEnabled = true;
                    RadWindow.Alert(new DialogParameters
                    {
                        Content = "Please change the steady state voltage mode to another mode,\nbefore unselecting this mode option",
                        Owner = Application.Current.MainWindow
                    });
                }


            }
        }
        #region Private Helpers

        /// <summary>
        /// Checks the entered password against a value derived from the device's serial number. On
        /// a mismatch, only a status-bar message is posted and the box stays open. On a match, the
        /// box is hidden and edit mode begins. Any argument that is not a PasswordBox is ignored.
        /// </summary>
        private void OnPasswordProvided(object paramater)
        {
            if (paramater != null && paramater is PasswordBox)
            {
                PasswordBox currentBox = paramater as PasswordBox;
                ConfigurationPassword = currentBox.Password;
                // The expected text is built from DeviceInfo.SerialNo and trimmed, while the
                // entered text is compared untrimmed, so leading or trailing spaces typed by the
                // user make the check fail.
                string DefaultPaswwd = new string(DeviceContext.Instance.DeviceInfo.SerialNo.Reverse().ToArray());
                if (ConfigurationPassword != DefaultPaswwd.Trim())
                {
                    controller.NotifyToStatusBar("Please provide valid password to unlock configuration settings");
                    return;
                }
                IsPasswordBoxVisible = false;
                // Entering edit mode swaps in the editable data template through the
                // IsUIinEditMode setter.
                IsUIinEditMode = true;
            }
        }

        private void UnlockConfigurationCommandHandler(string paramater)
        {
            IsPasswordBoxVisible = true;
        }

        /// <summary>
        /// Writes the edited configuration through the controller and reports the result on the
        /// status bar. An exception from the write is caught and reported as a failure message
        /// instead of being rethrown. In both cases, the view returns to the read-only template.
        /// </summary>
        private void OnWriteConfiguration(object paramater)
        {
            try
            {
                controller.WriteConfigurationChangesToDevice();
                controller.NotifyToStatusBar("Configuration settings have been written to device.");
                IsUIinEditMode = false;
            }
            catch (Exception)
            {
                controller.NotifyToStatusBar("Configuration settings have NOT been written to device.");
                IsUIinEditMode = false;
            }
            finally
            {
                IsUIinEditMode = false;
            }
        }
        #endregion Private Helpers



    }

}
