using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows;
using NorveRex.Controller;
using NorveRex.PresentationEntities;
using PowerSeries.Common.Enums;
using PowerSeries.Common.Logging;
using PowerSeries.Core.Mvvm;
using PowerSeries.Core.Mvvm.Extensions;
using PowerSeries.Core.Mvvm.Helpers;
using PowerSeries.Core.Mvvm.Messanger;
using PowerSeries.DeviceDescription.Entities;
using PowerSeries.Services;

namespace NorveRex.Views
{
    /// <summary>
    /// View model of the Steady State tab. It offers the voltage modes, phase modes, voltage ranges and clip levels of the
    /// device, and sends every setting the user changes to the device through the ApplicationController. Changes made by
    /// code while the device is read (UserActionState FromCode) are not sent back.
    /// </summary>
    public class SteadyStateControlViewModel : ViewModelBase
    {
        private ApplicationController controller;
        private DeviceCommunicationService communicationService;
        private bool isSteadyStateBusy;
        private string dcOffsetLabelText;

        /// <summary>
        /// Creates the option lists and the commands; Initialize fills the lists for the device model.
        /// </summary>
        public SteadyStateControlViewModel()
        {
            VoltageModes = new ObservableCollectionEx<Options<VoltageMode>>();
            PhaseModes = new ObservableCollectionEx<Options<PhaseMode>>();
            VoltageRanges = new ObservableCollectionEx<Options<VoltageRangeMode>>();
            ProtectionModes = new ObservableCollectionEx<Options<ProtectionMode>>();
            AlcModes = new ObservableCollectionEx<Options<AlcMode>>();
            ClipLevels = new ObservableCollection<int>();
            FileLoadVerifier = new FileLoadVerifier();
            VoltageModes.ItemPropertyChanged += VoltageModes_ItemPropertyChanged;
            PhaseModes.ItemPropertyChanged += PhaseModes_ItemPropertyChanged;
            VoltageRanges.ItemPropertyChanged += VoltageRanges_ItemPropertyChanged;
            ProtectionModes.ItemPropertyChanged += ProtectionModes_ItemPropertyChanged;
            AlcModes.ItemPropertyChanged += AlcModes_ItemPropertyChanged;
            RefreshSteadyStateCommand = new RelayCommand<string>(param => RunOnDevice(() => controller.ReadDeviceSettingsFromDeviceAndUpdateUI()));
            SaveSteadyStateCommand = new RelayCommand<string>(param => OnSaveSteadyState());
            OpenSteadyStateCommand = new RelayCommand<string>(param => OnOpenSteadyState());
            SaveSteadyStateToDeviceCommand = new RelayCommand<string>(param => RunOnDevice(() => controller.SaveSteadyStateToDevice(int.Parse(param, CultureInfo.InvariantCulture))));
            RecallSteadyStateFromDeviceCommand = new RelayCommand<string>(param => RunOnDevice(() =>
            {
                controller.RecallSteadyStateFromDevice(int.Parse(param, CultureInfo.InvariantCulture));
                controller.ReadDeviceSettingsFromDeviceAndUpdateUI();
            }));
        }

        #region Properties

        /// <summary>
        /// Gets the steady state of the device.
        /// </summary>
        public PresentationEntities.SteadyState SteadyState
        {
            get { return DeviceContext.Instance.SteadyState; }
        }

        /// <summary>
        /// Gets whether the device is busy; the controls are disabled meanwhile.
        /// </summary>
        public bool IsDeviceBusy
        {
            get { return DeviceContext.Instance.IsDeviceBusy; }
        }

        /// <summary>
        /// Gets or sets whether the steady state is being read or written.
        /// </summary>
        public bool IsSteadyStateBusy
        {
            get { return isSteadyStateBusy; }
            set { isSteadyStateBusy = value; RaisePropertyChanged("IsSteadyStateBusy"); }
        }

        /// <summary>
        /// Gets or sets the label of the DC offset input: in DC mode it sets the DC voltage.
        /// </summary>
        public string DCOffsetLabelText
        {
            get { return dcOffsetLabelText; }
            set { dcOffsetLabelText = value; RaisePropertyChanged("DCOffsetLabelText"); }
        }

        /// <summary>
        /// Gets the voltage modes of the device; the checked one is the output's mode.
        /// </summary>
        public ObservableCollectionEx<Options<VoltageMode>> VoltageModes { get; private set; }

        /// <summary>
        /// Gets the phase modes of the device; the checked one is the output's mode.
        /// </summary>
        public ObservableCollectionEx<Options<PhaseMode>> PhaseModes { get; private set; }

        /// <summary>
        /// Gets the voltage ranges of the device; the Text of each holds the range in volts.
        /// </summary>
        public ObservableCollectionEx<Options<VoltageRangeMode>> VoltageRanges { get; private set; }

        /// <summary>
        /// Gets the overload protection modes of the device; the checked one is the output's mode.
        /// </summary>
        public ObservableCollectionEx<Options<ProtectionMode>> ProtectionModes { get; private set; }

        /// <summary>
        /// Gets the ALC modes of the device; the checked one is the output's mode.
        /// </summary>
        public ObservableCollectionEx<Options<AlcMode>> AlcModes { get; private set; }

        /// <summary>
        /// Gets the THD levels the clipped sine can take.
        /// </summary>
        public ObservableCollection<int> ClipLevels { get; private set; }

        /// <summary>
        /// Gets the helper that writes the waveform library to the device.
        /// </summary>
        public FileLoadVerifier FileLoadVerifier { get; private set; }

        /// <summary>
        /// Gets the command that reads the steady state from the device again.
        /// </summary>
        public RelayCommand<string> RefreshSteadyStateCommand { get; private set; }

        /// <summary>
        /// Gets the command that saves the steady state to a file.
        /// </summary>
        public RelayCommand<string> SaveSteadyStateCommand { get; private set; }

        /// <summary>
        /// Gets the command that opens a steady-state file and applies it to the device.
        /// </summary>
        public RelayCommand<string> OpenSteadyStateCommand { get; private set; }

        /// <summary>
        /// Gets the command that stores the steady state in the device register given as parameter.
        /// </summary>
        public RelayCommand<string> SaveSteadyStateToDeviceCommand { get; private set; }

        /// <summary>
        /// Gets the command that recalls the steady state from the device register given as parameter.
        /// </summary>
        public RelayCommand<string> RecallSteadyStateFromDeviceCommand { get; private set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Prepares the steady state for the current device model: the phases A, B and C, the voltage and phase modes the
        /// model offers, and the handlers that send the user's changes to the device.
        /// </summary>
        public void Initialize()
        {
            if (controller == null)
            {
                controller = DeviceContext.Instance.UnityContainer.Resolve(typeof(ApplicationController), "ApplicationController") as ApplicationController;
                communicationService = DeviceContext.Instance.UnityContainer.Resolve(typeof(DeviceCommunicationService), "DeviceCommunicationService") as DeviceCommunicationService;
            }

            SetUserActionState(UserActionValue.FromCode);
            AddPhases(SteadyState.Phases);
            AddPhases(SteadyState.SyncPhases);
            AddPhases(SteadyState.OvpPhases);
            AddPhases(SteadyState.RegenPhaseSelection);
            SteadyState.DeviceOptions = DeviceContext.Instance.DeviceOptions;

            FillOptions(VoltageModes, DeviceSettingProvider.Instance.VoltageMode);
            FillOptions(PhaseModes, DeviceSettingProvider.Instance.PhaseMode);
            FillOptions(ProtectionModes, DeviceSettingProvider.Instance.ProtecionMode);
            FillAlcModes();
            AttachSettingHandlers();
            SetUserActionState(UserActionValue.FromUI);
        }

        /// <summary>
        /// Shows the values just read from the device: offers the ALC modes of the operating mode read, checks the voltage
        /// mode, phase mode, voltage range and current mode of the steady state in their lists and refreshes the bindings.
        /// </summary>
        public void UpdateUISettings()
        {
            CheckOption(VoltageModes, SteadyState.VoltageMode.Value);
            CheckOption(PhaseModes, SteadyState.PhaseMode.Value);
            CheckOption(VoltageRanges, SteadyState.VoltageRangeMode.Value);
            CheckOption(ProtectionModes, SteadyState.ProtectionMode.Value);
            FillAlcModes();
            CheckOption(AlcModes, SteadyState.AlcMode.Value);
            RaisePropertyChanged("SteadyState");
            RaisePropertyChanged("IsDeviceBusy");
        }

        /// <summary>
        /// Marks whether the changes that follow come from the user (FromUI, they are sent to the device) or from code
        /// (FromCode, e.g. while the device is read), for every steady-state setting at once.
        /// </summary>
        public void SetUserActionState(UserActionValue value)
        {
            DeviceContext.Instance.isReadOperation = value == UserActionValue.FromCode;
            UserActionState state = SteadyState.UserActionState;
            foreach (var property in typeof(UserActionState).GetProperties().Where(x => x.PropertyType == typeof(UserActionValue)))
            {
                property.SetValue(state, value, null);
            }
        }

        /// <summary>
        /// Sets the label of the DC offset input for the voltage mode: in DC mode the input sets the DC voltage.
        /// </summary>
        public void SetDCOffsetLabelText()
        {
            DCOffsetLabelText = SteadyState.VoltageMode.Value == VoltageMode.DC ? "DC Voltage" : "DC Offset";
            SteadyState.IsDCOffsetControlEnabled = SteadyState.VoltageMode.Value != VoltageMode.AC;
        }

        /// <summary>
        /// Raises PropertyChanged for the named property, e.g. "IsDeviceBusy" after the device context changed.
        /// </summary>
        public void NotifyProperty(string propertyName)
        {
            RaisePropertyChanged(propertyName);
        }

        /// <summary>
        /// Raises PropertyChanged for the property the expression reads.
        /// </summary>
        public void NotifyProperty<T>(Expression<Func<T>> propertyExpression)
        {
            RaisePropertyChanged(propertyExpression);
        }

        #endregion

        #region Option lists

        private static void AddPhases(ObservableCollectionEx<PhaseEntity> phases)
        {
            if (phases.Count == 0)
            {
                phases.Add(new PhaseEntity { Phase = Phase.A });
                phases.Add(new PhaseEntity { Phase = Phase.B });
                phases.Add(new PhaseEntity { Phase = Phase.C });
            }
        }

        private static void FillOptions<T>(ObservableCollectionEx<Options<T>> options, DeviceSetting setting) where T : struct
        {
            options.Clear();
            if (setting == null)
            {
                return;
            }
            foreach (DeviceEnumValue item in setting.DeviceSettingEnumaration.AllowedValues)
            {
                options.Add(Utilities.GetRadioButtonOption<T>(item, setting));
            }
        }

        /// <summary>
        /// Offers the ALC modes of the operating mode: on SEQUOIA in e-load mode the current ALC (curr:alc), otherwise the
        /// voltage ALC (volt:alc).
        /// </summary>
        private void FillAlcModes()
        {
            FillOptions(AlcModes, controller.CheckModel("SEQUOIA") && SteadyState.OperatingMode.Value == OperatingMode.ELoad ? DeviceSettingProvider.Instance.CurrentAlcMode : DeviceSettingProvider.Instance.AlcMode);
        }

        private static void CheckOption<T>(ObservableCollectionEx<Options<T>> options, T value) where T : struct
        {
            foreach (var option in options)
            {
                option.IsChecked = option.Value.Equals(value);
            }
        }

        private void VoltageModes_ItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var option = sender as Options<VoltageMode>;
            if (e.PropertyName == "IsChecked" && option.IsChecked && SteadyState.UserActionState.IsUserActionForVoltageMode == UserActionValue.FromUI)
            {
                SteadyState.VoltageMode.Value = option.Value;
                SteadyState.VoltageMode.Text = option.Text;
                // The open screens registered for the steady-state voltage mode follow the user's choice.
                Messenger.Default.Send(new SteadyStateVoltageModeMessage { VoltageMode = SteadyState.VoltageMode });
                WriteAndRead(option.Setting, option.Value.ToDeviceString());
            }
        }

        private void PhaseModes_ItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var option = sender as Options<PhaseMode>;
            if (e.PropertyName == "IsChecked" && option.IsChecked && !DeviceContext.Instance.isReadOperation)
            {
                SteadyState.PhaseMode.Value = option.Value;
                SteadyState.PhaseMode.Text = option.Text;
                Messenger.Default.Send(new PhaseModeMessage { PhaseMode = SteadyState.PhaseMode });
                WriteAndRead(option.Setting, option.Setting.DeviceSettingEnumaration.AllowedValues.First(x => x.Description == option.Text).DeviceValue);
            }
        }

        private void VoltageRanges_ItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var option = sender as Options<VoltageRangeMode>;
            if (e.PropertyName == "IsChecked" && option.IsChecked && !DeviceContext.Instance.isReadOperation)
            {
                SteadyState.VoltageRangeMode.Value = option.Value;
                SteadyState.VoltageRangeMode.Text = option.Text;
                Messenger.Default.Send(new SteadyStateVoltageRangeModeMessage { VoltageRangeMode = SteadyState.VoltageRangeMode });
                ProcessOnDevice(() =>
                {
                    controller.WriteVoltageRangeToDevice(option);
                    controller.ReadDeviceSettingsFromDeviceAndUpdateUI();
                });
            }
        }

        private void ProtectionModes_ItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var option = sender as Options<ProtectionMode>;
            if (e.PropertyName == "IsChecked" && option.IsChecked && !DeviceContext.Instance.isReadOperation)
            {
                ProcessOnDevice(() => controller.ProcessOverloadProtectionMode(option));
            }
        }

        private void AlcModes_ItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var option = sender as Options<AlcMode>;
            if (e.PropertyName == "IsChecked" && option.IsChecked && !DeviceContext.Instance.isReadOperation)
            {
                WriteAndRead(option.Setting, option.Value.ToDeviceString());
            }
        }

        /// <summary>
        /// Writes a mode with the setting's own command, then reads the whole steady state back, since a mode change moves
        /// the other settings and their ranges.
        /// </summary>
        private void WriteAndRead(DeviceSetting setting, string deviceValue)
        {
            ProcessOnDevice(() =>
            {
                communicationService.Write(setting.DeviceCommunicationSettings[0].ScpiWriteCommand + " " + deviceValue);
                controller.ReadDeviceSettingsFromDeviceAndUpdateUI();
            });
        }

        #endregion

        #region Settings

        /// <summary>
        /// Connects each editable steady-state setting to the controller method that writes it. Handlers attached before
        /// are removed first, so a second Initialize does not send a change twice.
        /// </summary>
        private void AttachSettingHandlers()
        {
            SteadyState.PropertyChanged -= SteadyState_PropertyChanged;
            SteadyState.PropertyChanged += SteadyState_PropertyChanged;
            SteadyState.CurrentModes.ItemPropertyChanged -= CurrentModes_ItemPropertyChanged;
            SteadyState.CurrentModes.ItemPropertyChanged += CurrentModes_ItemPropertyChanged;
            SteadyState.Phases.ItemPropertyChanged -= Phases_ItemPropertyChanged;
            SteadyState.Phases.ItemPropertyChanged += Phases_ItemPropertyChanged;
            foreach (var setting in new[] { SteadyState.Voltage, SteadyState.Current, SteadyState.Frequency, SteadyState.PhaseShiftVal,
                SteadyState.PowerFactor, SteadyState.ActivePower, SteadyState.ReactivePower, SteadyState.RegenCurrentVal,
                SteadyState.OverVoltageProtectionVal, SteadyState.UnderVoltageProtectionVal, SteadyState.ResistiveLoadPhaseA,
                SteadyState.ResistiveLoadPhaseB, SteadyState.ResistiveLoadPhaseC, SteadyState.InductiveLoadPhaseA,
                SteadyState.InductiveLoadPhaseB, SteadyState.InductiveLoadPhaseC, SteadyState.CapacitiveLoadPhaseA,
                SteadyState.CapacitiveLoadPhaseB, SteadyState.CapacitiveLoadPhaseC })
            {
                setting.PropertyChanged -= Setting_PropertyChanged;
                setting.PropertyChanged += Setting_PropertyChanged;
            }
        }

        private void Setting_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "CurrentValue" || DeviceContext.Instance.isReadOperation)
            {
                return;
            }
            UserActionState state = SteadyState.UserActionState;
            if (sender == SteadyState.Voltage)
            {
                if (state.IsVoltageChangedByUserAction == UserActionValue.FromUI)
                {
                    ProcessOnDevice(controller.ProcessVoltage);
                }
            }
            else if (sender == SteadyState.Current)
            {
                if (state.IsCurrentLimitChangedByUserAction == UserActionValue.FromUI)
                {
                    ProcessOnDevice(WriteCurrent);
                }
            }
            else if (sender == SteadyState.Frequency)
            {
                if (state.IsUserActionForFrequency == UserActionValue.FromUI)
                {
                    ProcessOnDevice(controller.ProcessFrequency);
                }
            }
            else if (sender == SteadyState.PhaseShiftVal)
            {
                if (state.IsUserActionPhaseShiftVal == UserActionValue.FromUI)
                {
                    ProcessOnDevice(controller.ProcessPhaseShiftLimit);
                }
            }
            else if (sender == SteadyState.PowerFactor)
            {
                if (state.IsUserActionPoweFactorVal == UserActionValue.FromUI)
                {
                    ProcessOnDevice(controller.ProcessPowerFactor);
                }
            }
            else if (sender == SteadyState.ActivePower)
            {
                if (state.IsUserActionActivePowerVal == UserActionValue.FromUI)
                {
                    ProcessOnDevice(controller.ProcessActivePower);
                }
            }
            else if (sender == SteadyState.ReactivePower)
            {
                if (state.IsUserActionReactivePowerVal == UserActionValue.FromUI)
                {
                    ProcessOnDevice(controller.ProcessReactivePower);
                }
            }
            else if (sender == SteadyState.RegenCurrentVal)
            {
                if (state.IsUserActionRegenCurrentVal == UserActionValue.FromUI)
                {
                    ProcessOnDevice(controller.ProcessRegenCurrent);
                }
            }
            else if (sender == SteadyState.OverVoltageProtectionVal)
            {
                ProcessOnDevice(controller.ProcessOvpLimit);
            }
            else if (sender == SteadyState.UnderVoltageProtectionVal)
            {
                ProcessOnDevice(controller.ProcessUvpLimit);
            }
            else
            {
                // The R, L or C load of a phase.
                ProcessOnDevice(controller.ProcessRLCload);
            }
        }

        /// <summary>
        /// Writes the current limit to every checked phase and reads it back.
        /// </summary>
        private void WriteCurrent()
        {
            string command = DeviceSettingProvider.Instance.CurrentLimit.DeviceCommunicationSettings[0].ScpiWriteCommand;
            string query = DeviceSettingProvider.Instance.CurrentLimit.DeviceCommunicationSettings[0].ScpiQueryCommand;
            string value = SteadyState.Current.CurrentValue.ToString(CultureInfo.InvariantCulture);
            foreach (PhaseEntity phase in SteadyState.Phases.Where(x => x.IsChecked).ToList())
            {
                communicationService.Write("inst:nsel " + ((int)phase.Phase).ToString(CultureInfo.InvariantCulture));
                communicationService.Write(command + " " + value);
                var result = communicationService.Read(query);
                double current;
                if (!string.IsNullOrEmpty(result.DeviceValue) && double.TryParse(result.DeviceValue.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out current))
                {
                    phase.Current = Math.Round(current, 2);
                }
            }
        }

        private void SteadyState_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (DeviceContext.Instance.isReadOperation)
            {
                return;
            }
            if (e.PropertyName == "OutputRelayState" && SteadyState.UserActionState.IsUserActionForOutputRelay == UserActionValue.FromUI)
            {
                bool isRelayOn = SteadyState.OutputRelayState == OutputRelayState.ON;
                ProcessOnDevice(() => controller.MakeOutputRelayOnOff(isRelayOn, true));
            }
            else if (e.PropertyName == "CurrentTripDelay" && DeviceSettingProvider.Instance.CurrentProtectionDelay != null)
            {
                string command = DeviceSettingProvider.Instance.CurrentProtectionDelay.DeviceCommunicationSettings[0].ScpiWriteCommand + " "
                    + SteadyState.CurrentTripDelay.ToString(CultureInfo.InvariantCulture);
                ProcessOnDevice(() => communicationService.Write(command));
            }
        }

        private void CurrentModes_ItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var option = sender as Options<CurrentMode>;
            if (e.PropertyName == "IsChecked" && option.IsChecked && !DeviceContext.Instance.isReadOperation)
            {
                ProcessOnDevice(() => controller.ProcessCurrentModeTask(option));
            }
        }

        /// <summary>
        /// Writes the per-phase waveform, phase angle and DC offset the user changed, to that phase.
        /// </summary>
        private void Phases_ItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var phase = sender as PhaseEntity;
            if (DeviceContext.Instance.isReadOperation)
            {
                return;
            }
            string command = null;
            if (e.PropertyName == "WaveformName" && !string.IsNullOrEmpty(phase.WaveformName))
            {
                command = "func " + phase.WaveformName;
            }
            else if (e.PropertyName == "PhaseAngle" && DeviceSettingProvider.Instance.PhaseAngle != null)
            {
                command = DeviceSettingProvider.Instance.PhaseAngle.DeviceCommunicationSettings[0].ScpiWriteCommand + " " + phase.PhaseAngle.ToString(CultureInfo.InvariantCulture);
            }
            else if (e.PropertyName == "DcOffset" && DeviceSettingProvider.Instance.DCOffset != null && SteadyState.UserActionState.IsDCOffsetChangedByUserAction == UserActionValue.FromUI)
            {
                command = DeviceSettingProvider.Instance.DCOffset.DeviceCommunicationSettings[0].ScpiWriteCommand + " " + phase.DcOffset.ToString(CultureInfo.InvariantCulture);
            }
            if (command != null)
            {
                string selectPhase = "inst:nsel " + ((int)phase.Phase).ToString(CultureInfo.InvariantCulture);
                ProcessOnDevice(() =>
                {
                    communicationService.Write(selectPhase);
                    communicationService.Write(command);
                });
            }
        }

        #endregion

        #region Files

        private void OnSaveSteadyState()
        {
            var dialog = new System.Windows.Forms.SaveFileDialog { Filter = "Steady State (*.xml)|*.xml", DefaultExt = ".xml", Title = "Save Steady State" };
            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                controller.SaveSteadyState(dialog.FileName);
            }
        }

        private void OnOpenSteadyState()
        {
            var dialog = new System.Windows.Forms.OpenFileDialog { Filter = "Steady State (*.xml)|*.xml", Title = "Open Steady State" };
            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                string fileName = dialog.FileName;
                RunOnDevice(() => controller.OpenSteadyState(fileName));
            }
        }

        /// <summary>
        /// Runs device work off the UI thread with the steady state marked busy; a failure is logged and shown on the status
        /// bar.
        /// </summary>
        private void RunOnDevice(Action work)
        {
            IsSteadyStateBusy = true;
            Task.Run(() =>
            {
                try
                {
                    work();
                }
                catch (Exception ex)
                {
                    Logger.Log(ex, ex.Message);
                    Application.Current.Dispatcher.Invoke(() => controller.NotifyToStatusBar(ex.Message));
                }
                finally
                {
                    IsSteadyStateBusy = false;
                }
            });
        }

        /// <summary>
        /// Sends a change the user made: the work runs off the UI thread with every setting marked FromCode, so the values
        /// the device reports back are shown without being sent again.
        /// </summary>
        private void ProcessOnDevice(Action work)
        {
            RunOnDevice(() =>
            {
                SetUserActionState(UserActionValue.FromCode);
                try
                {
                    work();
                }
                finally
                {
                    SetUserActionState(UserActionValue.FromUI);
                }
            });
        }

        #endregion
    }
}
