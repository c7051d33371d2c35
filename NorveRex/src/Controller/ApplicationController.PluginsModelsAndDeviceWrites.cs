using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using NorveRex.PresentationEntities;
using NorveRex.PresentationEntities.Enums;
using NorveRex.Views;
using PowerSeries.Common.Enums;
using PowerSeries.Common.Logging;
using PowerSeries.Core.Mvvm;
using PowerSeries.DeviceDescription.Entities;
using PowerSeries.UiPlugin.Core;

namespace NorveRex.Controller
{
    public partial class ApplicationController : PropertyChangedBase
    {
        #region Start-up

        /// <summary>
        /// Collects the exported menu items and test revisions of the plug-ins (plugins\PowerSeries.UiPlugin.*.dll) and of
        /// the program itself into DeviceContext.ExportedComponentProvider. A plug-in that fails to load is logged and the
        /// program runs without plug-ins: the provider then holds no menu items and no revisions.
        /// </summary>
        private void ImportPlugins()
        {
            try
            {
                ExportedComponentProvider exportedComponentProvider = new ExportedComponentProvider();
                exportedComponentProvider.AssembleComponents();
                DeviceContext.Instance.ExportedComponentProvider = exportedComponentProvider;
            }
            catch (Exception ex)
            {
                Logger.Log(ex, ex.Message);
                DeviceContext.Instance.ExportedComponentProvider = new ExportedComponentProvider { MenuItems = new List<IMenuItem>(), TestRevisions = new List<ITestRevision>() };
            }
        }

        /// <summary>
        /// Checks the licence file beside the program and sets IsLicenseValid. The program holds no key that a licence
        /// signature could be verified with, so no licence file verifies: IsLicenseValid stays false and the program runs as
        /// its Evaluation Version. With notifyWhenInvalid the user is told so on the status bar.
        /// </summary>
        private void ValidateLicenseFile(string licenseFileName, bool notifyWhenInvalid)
        {
            IsLicenseValid = false;
            string licenseFilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, licenseFileName);
            string message = File.Exists(licenseFilePath)
                ? "The licence file " + licenseFileName + " cannot be verified. Running as Evaluation Version."
                : "No licence file found. Running as Evaluation Version.";
            Logger.Log(Logger.LogSeverity.Info, message);
            if (notifyWhenInvalid)
            {
                NotifyToStatusBar(message);
            }
        }

        #endregion

        #region Help

        /// <summary>
        /// Opens the help file (NextGenGUIHelpDoc.chm in the working directory) at the given topic page, e.g.
        /// "SyncSettings.htm". A missing help file is reported on the status bar.
        /// </summary>
        public void ShowHelpTopic(string topic)
        {
            if (!File.Exists(fileName))
            {
                NotifyToStatusBar("Help file not found: " + fileName);
                return;
            }
            // The help is asked for from a worker task; its window belongs to the UI thread, whose message loop keeps it
            // responding.
            Application.Current.Dispatcher.Invoke(() => System.Windows.Forms.Help.ShowHelp(null, fileName, System.Windows.Forms.HelpNavigator.Topic, topic));
        }

        #endregion

        #region Device model

        /// <summary>
        /// Gets the product range of the current device model in upper case, e.g. "SEQUOIA".
        /// </summary>
        private string GetDeviceModel()
        {
            return DeviceConfigurationService.DeviceDescriptionController.GetCurrentDeviceModel().ProductRangeID.ToUpperInvariant();
        }

        /// <summary>
        /// Tells whether the current device model belongs to the given product range, ignoring case.
        /// </summary>
        public bool CheckModel(string productRange)
        {
            return string.Equals(GetDeviceModel(), productRange, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Tells whether a SEQUOIA runs as an e-load in current mode, where the transient lists program current instead of
        /// voltage.
        /// </summary>
        public bool CheckSequoiaEloadCurrentMode()
        {
            return CheckModel("SEQUOIA")
                && DeviceContext.Instance.SteadyState.OperatingMode.Value == OperatingMode.ELoad
                && DeviceContext.Instance.SteadyState.ELoadMode.Value == ELoadMode.Current;
        }

        /// <summary>
        /// Tells whether the connected iX controller is of series II (model name with "iX2").
        /// </summary>
        public bool bIsSeriesIIiXController()
        {
            return DeviceContext.Instance.DeviceInfo != null
                && !string.IsNullOrEmpty(DeviceContext.Instance.DeviceInfo.Model)
                && DeviceContext.Instance.DeviceInfo.Model.IndexOf("iX2", StringComparison.OrdinalIgnoreCase) >= 0;
        }

        /// <summary>
        /// Makes the given model the current device model, as chosen on the model selection screen, and rebuilds the
        /// settings and the menu for it. The screens built for the previous model are closed.
        /// </summary>
        public void SetDeviceModel(DeviceModelBase model)
        {
            DeviceConfigurationService.DeviceDescriptionController.SetDeviceModelByModelId(model.ID);
            DeviceModel deviceModel = model as DeviceModel;
            if (deviceModel != null)
            {
                DeviceConfigurationService.DeviceDescriptionController.SetDeviceModel(deviceModel);
            }
            DeviceContext.Instance.SelectedPowerModel = DeviceConfigurationService.DeviceDescriptionController.GetCurrentDeviceModel();
            Application.Current.Dispatcher.Invoke(delegate
            {
                this.Initialize();
                mainViewModel.CreateMenu();
                mainViewModel.CloseOtherScreensOnConnect();
            });
        }

        /// <summary>
        /// Selects the current device model on the model selection screen, if that screen has been opened.
        /// </summary>
        public void UpdatePowerModelInModelSelectionScreen()
        {
            if (modelSelectionViewModel == null)
            {
                return;
            }
            DeviceModel currentModel = DeviceConfigurationService.DeviceDescriptionController.GetCurrentDeviceModel();
            if (currentModel != null)
            {
                modelSelectionViewModel.SelectedModel = modelSelectionViewModel.ProductRanges
                    .SelectMany(x => x.SupportedDeviceModels)
                    .FirstOrDefault(y => y.ID.ToLowerInvariant() == currentModel.ID.ToLowerInvariant());
            }
            modelSelectionViewModel.IsSimulationMode = IsSimulationMode;
        }

        #endregion

        #region Output relay and front panel

        /// <summary>
        /// Switches the output relay on or off ("outp 1" / "outp 0"). With isUpdateUI the steady state and the output button
        /// of the main window follow the new state when the write succeeds; a transient run passes false and the state is
        /// read back when it ends.
        /// </summary>
        public void MakeOutputRelayOnOff(bool isRelayOn, bool isUpdateUI)
        {
            var outputRelayCommand = DeviceSettingProvider.Instance.OutputRelayStatus.DeviceCommunicationSettings[0].ScpiWriteCommand;
            var result = communicationService.Write(outputRelayCommand + (isRelayOn ? " 1" : " 0"));
            if (result.IsOperationSuccessful && isUpdateUI)
            {
                UpdateUIOutputRelay(isRelayOn ? OutputRelayState.ON : OutputRelayState.OFF);
            }
        }

        /// <summary>
        /// Shows the given output relay state in the steady state and on the output button of the main window, without
        /// writing to the device.
        /// </summary>
        public void UpdateUIOutputRelay(OutputRelayState outputRelayState)
        {
            DeviceContext.Instance.SteadyState.UserActionState.IsUserActionForOutputRelay = UserActionValue.FromCode;
            DeviceContext.Instance.SteadyState.OutputRelayState = outputRelayState;
            mainViewModel.IsOutputRelayOn = outputRelayState == OutputRelayState.ON;
            DeviceContext.Instance.SteadyState.UserActionState.IsUserActionForOutputRelay = UserActionValue.FromUI;
        }

        /// <summary>
        /// Reads the output relay state from the device ("outp?": "1" closed, "0" open). A failed or unknown reply gives the
        /// state last known.
        /// </summary>
        public OutputRelayState GetOutputRelayStatus()
        {
            var result = communicationService.Read("outp?");
            if (result.IsOperationSuccessful && !string.IsNullOrEmpty(result.DeviceValue))
            {
                string value = result.DeviceValue.Trim();
                if (value == "1")
                {
                    return OutputRelayState.ON;
                }
                if (value == "0")
                {
                    return OutputRelayState.OFF;
                }
            }
            return DeviceContext.Instance.SteadyState.OutputRelayState;
        }

        /// <summary>
        /// Locks the front panel of the device against local operation while the program controls it ("syst:rwl"), or
        /// gives it back to local operation ("syst:loc").
        /// </summary>
        public void LockUnlockFrontPanel(bool isLock)
        {
            communicationService.Write(isLock ? "syst:rwl" : "syst:loc");
        }

        /// <summary>
        /// Enables or disables the steady-state controls while a setting is written to the device.
        /// </summary>
        public void UserControlEnableDisable(bool isItemEnable)
        {
            DeviceContext.Instance.IsDeviceBusy = !isItemEnable;
            steadyStateViewModel.NotifyProperty("IsDeviceBusy");
        }

        #endregion

        #region Fault monitor

        /// <summary>
        /// Stops the fault monitor when it is running or suspended, e.g. before the connection changes.
        /// </summary>
        public void StopFM()
        {
            if (DeviceContext.Instance.FaultMonitorStatus != FaultMonitorStatus.Stopped)
            {
                Application.Current.Dispatcher.Invoke(() => FaultMonitorViewController.Instance.StopFaultMonitorExternally());
            }
        }

        /// <summary>
        /// Suspends the fault monitor's polling while a test or transient uses the device.
        /// </summary>
        public void SetFMStatusToSuspended()
        {
            if (DeviceContext.Instance.FaultMonitorStatus == FaultMonitorStatus.Running)
            {
                DeviceContext.Instance.FaultMonitorStatus = FaultMonitorStatus.Suspended;
            }
        }

        /// <summary>
        /// Lets a suspended fault monitor poll again.
        /// </summary>
        public void SetFMStatusToRestart()
        {
            if (DeviceContext.Instance.FaultMonitorStatus == FaultMonitorStatus.Suspended)
            {
                DeviceContext.Instance.FaultMonitorStatus = FaultMonitorStatus.Running;
            }
        }

        #endregion

        #region Modes

        /// <summary>
        /// Writes the operating mode (source, grid simulation or e-load) to the device ("sour:prog:mode").
        /// </summary>
        public void WriteOperatingModeToDevice(Options<OperatingMode> option)
        {
            string mode = option.Value == OperatingMode.ELoad ? "sinkeload" : option.Value == OperatingMode.Grid ? "sinkgridsim" : "powersupply";
            communicationService.Write("sour:prog:mode " + mode);
        }

        /// <summary>
        /// Writes the e-load mode (impedance, current or power) to the device ("sour:prog:eload:mode").
        /// </summary>
        public void WriteEloadModeToDevice(Options<ELoadMode> option)
        {
            string mode = option.Value == ELoadMode.RLC ? "imp" : option.Value == ELoadMode.Power ? "pow" : "curr";
            communicationService.Write("sour:prog:eload:mode " + mode);
        }

        /// <summary>
        /// Writes the voltage range to the device; the range's Text holds its value, e.g. "300".
        /// </summary>
        public void WriteVoltageRangeToDevice(OptionItem<VoltageRangeMode> voltageRange)
        {
            communicationService.Write("volt:rang " + voltageRange.Text);
        }

        /// <summary>
        /// Writes the user limits of the configuration screen to the device (AST, SEQUOIA and TAHOE: "freq:low",
        /// "freq:high", "volt:low", "volt:high") and the relay hold-off time where the device has one, then reads the limits
        /// back into the configuration screen and the steady state.
        /// </summary>
        public void WriteConfigurationChangesToDevice()
        {
            string productRange = GetDeviceModel();
            if (productRange == "AST" || productRange == "SEQUOIA" || productRange == "TAHOE")
            {
                WriteUserLimit("freq:low", configurationViewModel.FrequencyUserLimits, RangeMode.Low);
                WriteUserLimit("freq:high", configurationViewModel.FrequencyUserLimits, RangeMode.High);
                WriteUserLimit("volt:low", configurationViewModel.AcVoltageUserLimits, RangeMode.Low);
                WriteUserLimit("volt:high", configurationViewModel.AcVoltageUserLimits, RangeMode.High);
            }
            if (DeviceSettingProvider.Instance.RelayHoldOffTime != null)
            {
                communicationService.Write(DeviceSettingProvider.Instance.RelayHoldOffTime.DeviceCommunicationSettings[0].ScpiWriteCommand + " "
                    + configurationViewModel.RelayHoldoffTime.ToString(CultureInfo.InvariantCulture));
            }
            Application.Current.Dispatcher.Invoke(() =>
            {
                configurationViewModel.UpdateUserLimitsAfterDeviceRead();
                UpdateSteadyStateContext_CurrLim_Freq_Volt_Limits_AfterDeviceRead();
            });
        }

        private void WriteUserLimit(string command, IEnumerable<PowerSourceSettingRange> userLimits, RangeMode rangeMode)
        {
            PowerSourceSettingRange userLimit = userLimits.FirstOrDefault(x => x.RangeMode == rangeMode);
            if (userLimit != null)
            {
                communicationService.Write(command + " " + userLimit.CurrentValue.ToString(CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Enables on the steady-state screen exactly the voltage modes that are selected on the configuration screen.
        /// </summary>
        private void UpdateSourceModesSelectedInConfiguration()
        {
            foreach (var configurationOption in configurationViewModel.VoltageModes)
            {
                var steadyStateOption = steadyStateViewModel.VoltageModes.FirstOrDefault(x => x.Text == configurationOption.Text);
                if (steadyStateOption != null)
                {
                    steadyStateOption.IsEnabled = configurationOption.IsChecked;
                }
            }
        }

        /// <summary>
        /// Makes sure one e-load current mode (phase shift or power factor) is checked and shows the matching input.
        /// </summary>
        private void UpdateEloadCurrentType()
        {
            var checkedMode = DeviceContext.Instance.SteadyState.CurrentModes.FirstOrDefault(x => x.IsChecked);
            if (checkedMode == null)
            {
                checkedMode = DeviceContext.Instance.SteadyState.CurrentModes.First();
                checkedMode.IsChecked = true;
            }
            DeviceContext.Instance.SteadyState.IsPhaseShift = checkedMode.Value == CurrentMode.PhaseShift;
            DeviceContext.Instance.SteadyState.IsPowerFactor = checkedMode.Value == CurrentMode.PF;
        }

        #endregion

        #region Reading from the device

        /// <summary>
        /// Reads the names of the waveforms the device holds ("trac:cat?", a comma-separated list). A failed or empty reply
        /// gives an empty list.
        /// </summary>
        private List<string> GetWaveformList()
        {
            var result = communicationService.Read("trac:cat?");
            if (result.IsOperationSuccessful && !string.IsNullOrEmpty(result.DeviceValue) && !result.DeviceValue.Contains("No Error"))
            {
                return result.DeviceValue.Split(',').Where(x => x.Trim().Length > 0).ToList();
            }
            return new List<string>();
        }

        /// <summary>
        /// Tells whether the waveform name is the sine ("SINE", or the device's "sin").
        /// </summary>
        public bool IsSineWaveform(string waveformName)
        {
            return waveformName != null && (waveformName.Trim().Equals("SINE", StringComparison.OrdinalIgnoreCase) || waveformName.Trim().Equals("sin", StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Tells whether the waveform name is the clipped sine ("CLIPPED", or the device's "csin").
        /// </summary>
        private bool IsWaveformClippedSine(string waveformName)
        {
            return waveformName != null && (waveformName.Trim().Equals("CLIPPED", StringComparison.OrdinalIgnoreCase) || waveformName.Trim().Equals("csin", StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Converts the fields of a comma-separated device reply to numbers, e.g. "1.5,2,-0.25" to 1.5, 2 and -0.25. A field
        /// that is not a number gives 0, so the positions of the others are kept.
        /// </summary>
        public double[] ConvertStringArrayToDoubleArray(string[] values)
        {
            double[] numbers = new double[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                double.TryParse(values[i].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out numbers[i]);
            }
            return numbers;
        }

        /// <summary>
        /// Fills the clip levels of the steady state with the whole-number THD levels the clipped sine can take, from
        /// "func:csin? min" to "func:csin? max". Replies that are not numbers leave the list as it is.
        /// </summary>
        private void UpdateClipLevels()
        {
            var minResult = communicationService.Read("func:csin? min");
            var maxResult = communicationService.Read("func:csin? max");
            double min;
            double max;
            if (minResult.IsOperationSuccessful && maxResult.IsOperationSuccessful
                && double.TryParse(minResult.DeviceValue, NumberStyles.Float, CultureInfo.InvariantCulture, out min)
                && double.TryParse(maxResult.DeviceValue, NumberStyles.Float, CultureInfo.InvariantCulture, out max))
            {
                steadyStateViewModel.ClipLevels.Clear();
                for (int level = (int)Math.Ceiling(min); level <= (int)Math.Floor(max); level++)
                {
                    steadyStateViewModel.ClipLevels.Add(level);
                }
            }
        }

        /// <summary>
        /// Reads the settings of all phases with the "?all" queries (one reply per setting, one field per phase): voltage and
        /// current, phase angle, DC offset in AC+DC mode, waveform with the advanced options, and phase shift and power
        /// factor for an RLC e-load. The shared values follow the selected phase.
        /// </summary>
        private void ReadPhaseControlSettingsAllCommandLiveMode()
        {
            ReadVolTCurrAll();
            if (DeviceContext.Instance.SteadyState.ELoadMode.Value == ELoadMode.RLC && DeviceContext.Instance.SteadyState.OperatingMode.Value == OperatingMode.ELoad)
            {
                UpdateEloadCurrentType();
                ReadPhaseShiftAndPfAll();
            }
            ReadAllPhases("phase?all", (phase, value) => phase.PhaseAngle = Math.Round(DoubleParse(value), 2));
            if (DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.ACDC)
            {
                ReadAllPhases("volt:offs?all", (phase, value) => phase.DcOffset = Math.Round(DoubleParse(value), 2));
            }
            if (DeviceContext.Instance.SteadyState.IsAdvOptFeatEnabled)
            {
                ReadAllPhases("func?all", (phase, value) => phase.WaveformName = ToWaveformName(value));
            }

            PhaseEntity selectedPhase = DeviceContext.Instance.SteadyState.Phases.LastOrDefault(x => x.IsChecked) ?? DeviceContext.Instance.SteadyState.Phases.First();
            DeviceContext.Instance.SteadyState.UserActionState.IsVoltageChangedByUserAction = UserActionValue.FromCode;
            DeviceContext.Instance.SteadyState.Voltage.CurrentValue = Math.Round(selectedPhase.Voltage, 2);
            DeviceContext.Instance.SteadyState.UserActionState.IsVoltageChangedByUserAction = UserActionValue.FromUI;
            DeviceContext.Instance.SteadyState.UserActionState.IsCurrentLimitChangedByUserAction = UserActionValue.FromCode;
            DeviceContext.Instance.SteadyState.Current.CurrentValue = Math.Round(selectedPhase.Current, 2);
            DeviceContext.Instance.SteadyState.UserActionState.IsCurrentLimitChangedByUserAction = UserActionValue.FromUI;
        }

        /// <summary>
        /// Reads one "?all" query and hands each field to the phase at its position. A failed reply changes nothing.
        /// </summary>
        private void ReadAllPhases(string allQuery, Action<PhaseEntity, string> apply)
        {
            var result = communicationService.Read(allQuery);
            if (string.IsNullOrEmpty(result.DeviceValue) || result.DeviceValue.Contains("No Error"))
            {
                return;
            }
            var fields = result.DeviceValue.Split(',');
            for (int i = 0; i < fields.Length && i < DeviceContext.Instance.SteadyState.Phases.Count; i++)
            {
                apply(DeviceContext.Instance.SteadyState.Phases[i], fields[i].Trim());
            }
        }

        /// <summary>
        /// Turns the device's short waveform names into the names shown ("sin" SINE, "squ" SQUARE, "csin" CLIPPED); other
        /// names stay as they are.
        /// </summary>
        private static string ToWaveformName(string deviceWaveform)
        {
            string name = deviceWaveform.Replace("\"", string.Empty).Trim();
            switch (name.ToLowerInvariant())
            {
                case "sin":
                    return "SINE";
                case "squ":
                    return "SQUARE";
                case "csin":
                    return "CLIPPED";
                default:
                    return name;
            }
        }

        /// <summary>
        /// Reads the sync frequency back from the device ("sour:sync:freq?").
        /// </summary>
        public void ReadSyncFrequency()
        {
            var result = communicationService.Read("sour:sync:freq?");
            if (result.IsOperationSuccessful && !string.IsNullOrEmpty(result.DeviceValue) && !result.DeviceValue.Contains("No Error"))
            {
                DeviceContext.Instance.SteadyState.UserActionState.IsUserActionForSyncSettingsFrequencyVal = UserActionValue.FromCode;
                DeviceContext.Instance.SteadyState.SyncSettingsFrequencyVal.CurrentValue = Math.Round(DoubleParse(result.DeviceValue.Trim()), 2);
                DeviceContext.Instance.SteadyState.UserActionState.IsUserActionForSyncSettingsFrequencyVal = UserActionValue.FromUI;
            }
        }

        /// <summary>
        /// Reads the regenerative frequency deviation back from the device ("reg:dev:freq?").
        /// </summary>
        public void UpdateRegenFreqValues()
        {
            var result = communicationService.Read("reg:dev:freq?");
            if (result.IsOperationSuccessful && !string.IsNullOrEmpty(result.DeviceValue) && !result.DeviceValue.Contains("No Error"))
            {
                DeviceContext.Instance.SteadyState.UserActionState.IsUserActionRegenSettingsDFrequencyVal = UserActionValue.FromCode;
                DeviceContext.Instance.SteadyState.RegenFreqVal.CurrentValue = Math.Round(DoubleParse(result.DeviceValue.Trim()), 2);
                DeviceContext.Instance.SteadyState.UserActionState.IsUserActionRegenSettingsDFrequencyVal = UserActionValue.FromUI;
            }
        }

        /// <summary>
        /// Reads the regenerative frequency delay back from the device ("reg:del:freq?").
        /// </summary>
        public void UpdateRegenFreqDelayValues()
        {
            var result = communicationService.Read("reg:del:freq?");
            if (result.IsOperationSuccessful && !string.IsNullOrEmpty(result.DeviceValue) && !result.DeviceValue.Contains("No Error"))
            {
                DeviceContext.Instance.SteadyState.UserActionState.IsUserActionRegenSettingsFreqDelayVal = UserActionValue.FromCode;
                DeviceContext.Instance.SteadyState.RegenFreqDelayVal.CurrentValue = Math.Round(DoubleParse(result.DeviceValue.Trim()), 3);
                DeviceContext.Instance.SteadyState.UserActionState.IsUserActionRegenSettingsFreqDelayVal = UserActionValue.FromUI;
            }
        }

        /// <summary>
        /// Reads the regenerative output delay back from the device ("reg:del:outp?").
        /// </summary>
        public void UpdateRegenOutDelayValues()
        {
            var result = communicationService.Read("reg:del:outp?");
            if (result.IsOperationSuccessful && !string.IsNullOrEmpty(result.DeviceValue) && !result.DeviceValue.Contains("No Error"))
            {
                DeviceContext.Instance.SteadyState.UserActionState.IsUserActionRegenSettingsOutDelayVal = UserActionValue.FromCode;
                DeviceContext.Instance.SteadyState.RegenOutDelayVal.CurrentValue = Math.Round(DoubleParse(result.DeviceValue.Trim()), 3);
                DeviceContext.Instance.SteadyState.UserActionState.IsUserActionRegenSettingsOutDelayVal = UserActionValue.FromUI;
            }
        }

        #endregion
    }
}
