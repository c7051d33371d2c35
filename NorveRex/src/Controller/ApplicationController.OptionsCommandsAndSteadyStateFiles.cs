/*
 * Part of the application controller that sends option changes, raw SCPI command strings and saved
 * steady-state files to the connected power source through communicationService. It mirrors the
 * outcome into the shared DeviceContext.Instance.SteadyState and the main view model. The option
 * handlers each write a setting, query it back, and keep either the requested value or the
 * device's answer. Steady-state files are XML snapshots of that shared state: saving serializes
 * it, while opening replays it to the device as an ordered command sequence and then re-reads the
 * device to refresh the UI. Errors on these paths are reported through NotifyToStatusBar, whose
 * timer clears the message list ten seconds after the latest message.
 */
using Unity;
using NorveRex.PresentationEntities;
using NorveRex.Views;
using PowerSeries.Common.Enums;
using PowerSeries.Common.Logging;
using PowerSeries.Communication.Contracts.Exceptions;
using PowerSeries.Core.Mvvm;
using PowerSeries.Core.Mvvm.Helpers;
using PowerSeries.DeviceDescription.Entities;
using PowerSeries.Services;
using PowerSeries.Services.DeviceConfigurationService;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Timers;
using System.Windows;

namespace NorveRex.Controller
{
    public partial class ApplicationController : PropertyChangedBase
    {
        /// <summary>
        /// This Method will update the page EHF_Option to the device selected and
        /// also update the readback in Instrument Status tab.
        /// </summary>
        /// <param name="option"></param>
        public void ProcessEHF_Option(OptionItem<EHF_OptionEnum> option)
        {
            // The first communication setting entry supplies both the write and the query command.
            // The value is appended after a space, using the enum's ToString name.
            var eHF_OptionsDS = DeviceSettingProvider.Instance.EHF_Option;

            string wrCmd = eHF_OptionsDS.DeviceCommunicationSettings[0].ScpiWriteCommand + " " + option.Value.ToString();
            var wr_result = communicationService.Write(wrCmd);

            // The query is sent even when the write succeeded, though its answer is only used on
            // the failure path below.
            var rd_result = communicationService.Read(eHF_OptionsDS.DeviceCommunicationSettings[0].ScpiQueryCommand);
            // On a failed write, the cached state follows what the device reports, parsed back
            // into the enum. An empty readback leaves the cached state as it was. Text comes from
            // the requested option in both branches.
            if (wr_result.IsOperationSuccessful == false)
            {
                if (!string.IsNullOrEmpty(rd_result.DeviceValue))
                {
                    DeviceContext.Instance.SteadyState.EHFState.Value = Utilities.ParseEnum<EHF_OptionEnum>(rd_result.DeviceValue);
                    DeviceContext.Instance.SteadyState.EHFState.Text = option.Text;
                }
            }
            else
            {
                // On success, the requested option is stored without comparing it against the
                // readback.
                DeviceContext.Instance.SteadyState.EHFState.Value = option.Value;
                DeviceContext.Instance.SteadyState.EHFState.Text = option.Text;
            }
        }
        /// <summary>
        /// Get the actual status of Output relay on device and, update it on main window.
        /// Normally this method is called when we are not sure about the Output state.
        /// For example when we initialize the Application the first time.
        /// </summary>
        public void UpdateOutputRelayStatusFromDeviceRead()
        {
            // Marks the relay updates below as code-driven, so handlers watching IsOutputRelayOn
            // can tell them apart from a user toggle. The flag is set back to FromUI at the end.
            DeviceContext.Instance.SteadyState.UserActionState.IsUserActionForOutputRelay = UserActionValue.FromCode;
            var result = communicationService.Read("outp?");
            if (result.IsOperationSuccessful)
            {
                if (!string.IsNullOrEmpty(result.DeviceValue))
                {
                    // Only the exact answers "1" and "0" change anything. A failed read, an empty
                    // answer or any other text leaves both the cached relay state and the main
                    // window flag unchanged.
                    if (result.DeviceValue == "1")
                    {
                        DeviceContext.Instance.SteadyState.OutputRelayState = OutputRelayState.ON;
                        this.mainViewModel.IsOutputRelayOn = true;
                    }
                    else if (result.DeviceValue == "0")
                    {
                        DeviceContext.Instance.SteadyState.OutputRelayState = OutputRelayState.OFF;
                        this.mainViewModel.IsOutputRelayOn = false;
                    }
                }
            }
            DeviceContext.Instance.SteadyState.UserActionState.IsUserActionForOutputRelay = UserActionValue.FromUI;
        }
        /// <summary>
        /// This Method will update the page THDCalculationMode to the device selected and
        /// also update the readback in Instrument Status tab.
        /// </summary>
        /// <param name="option"></param>
        public void ProcessTHDCalculationMode(OptionItem<THDCalculationMode> option)
        {
            // Follows the same write, read-back and fallback pattern as ProcessEHF_Option, applied
            // to the THD calculation mode.
            var THdCalModeDS = DeviceSettingProvider.Instance.ThdCalculationModes;
            string wrCmd = THdCalModeDS.DeviceCommunicationSettings[0].ScpiWriteCommand + " " + option.Value.ToString();
            var wr_result = communicationService.Write(wrCmd);

            var rd_result = communicationService.Read(THdCalModeDS.DeviceCommunicationSettings[0].ScpiQueryCommand);
            if (wr_result.IsOperationSuccessful == false)
            {
                if (!string.IsNullOrEmpty(rd_result.DeviceValue))
                {
                    DeviceContext.Instance.SteadyState.THDCalculationMode.Value = Utilities.ParseEnum<THDCalculationMode>(rd_result.DeviceValue);
                    DeviceContext.Instance.SteadyState.THDCalculationMode.Text = option.Text;
                }
            }
            else
            {
                DeviceContext.Instance.SteadyState.THDCalculationMode.Value = option.Value;
                DeviceContext.Instance.SteadyState.THDCalculationMode.Text = option.Text;
            }
        }
        /// <summary>
        /// This Method will update the page Frequency Mode to the device selected and
        /// also update the readback in Instrument Status tab.
        /// </summary>
        /// <param name="option"></param>
        public void ProcessClockSyncModes(OptionItem<FrequencyMode> option)
        {
            var ClockSyncModeDS = DeviceSettingProvider.Instance.ClockSyncMode;
            var ClockSyncModeDS0 = DeviceSettingProvider.Instance.ClockSyncMode;
            // Unlike the other option handlers, the value is sent through ToDeviceString rather
            // than the enum name.
            string wrCmd = ClockSyncModeDS0.DeviceCommunicationSettings[0].ScpiWriteCommand + " " + option.Value.ToDeviceString();
            var wr_result = communicationService.Write(wrCmd);

            var rd_result = communicationService.Read(ClockSyncModeDS.DeviceCommunicationSettings[0].ScpiQueryCommand);
            if (wr_result.IsOperationSuccessful == false)
            {
                if (!string.IsNullOrEmpty(rd_result.DeviceValue))
                {

                    DeviceContext.Instance.SteadyState.ClockSyncMode.Value = Utilities.ParseEnum<FrequencyMode>(rd_result.DeviceValue);
                    DeviceContext.Instance.SteadyState.ClockSyncMode.Text = option.Text;
                }
            }
            else
            {
                DeviceContext.Instance.SteadyState.ClockSyncMode.Value = option.Value;
                DeviceContext.Instance.SteadyState.ClockSyncMode.Text = option.Text;
            }
            // The mode tested here is the one just stored, so after a failed write it is the
            // device's readback rather than the request. Both external/line sync and remote
            // programming disable only frequency entry; voltage, phase and e-load current stay
            // enabled.
            if (DeviceContext.Instance.SteadyState.ClockSyncMode.Value == FrequencyMode.ExternalOrLineSync || DeviceContext.Instance.SteadyState.ClockSyncMode.Value == FrequencyMode.RemoteProgramming)
            {
                DeviceContext.Instance.SteadyState.IsExternalSyncOrRPV = true;
                DeviceContext.Instance.SteadyState.IsFreqDisabled = true;
                DeviceContext.Instance.SteadyState.IsVoltDisabled = false;
                DeviceContext.Instance.SteadyState.IsPhaseDisabled = false;
                DeviceContext.Instance.SteadyState.IsEloadCurrentDisabled = false;
                NotifyToStatusBar("Frequency Mode is set to External or Line Sync, Following features will be DISABLED. Switch to Internal to ENABLE them\nFrequency can't be programmed\nFrequency related Transients\nAvionics Test standards if supported by power source\nIEC Test standards if supported by power source");
            }
            else
            {
                // Any other mode re-enables every field, undoing the effect of an earlier external
                // setting.
                DeviceContext.Instance.SteadyState.IsExternalSyncOrRPV = false;
                DeviceContext.Instance.SteadyState.IsFreqDisabled = false;
                DeviceContext.Instance.SteadyState.IsVoltDisabled = false;
                DeviceContext.Instance.SteadyState.IsPhaseDisabled = false;
                DeviceContext.Instance.SteadyState.IsEloadCurrentDisabled = false;
            }
            // Runs after either branch, so the menu is refreshed and the three
            // transient/modulation screens are closed on every frequency mode change.
            UpdateMenuWhenFrequencyModeIsSetExternal();
            this.mainViewModel.CloseScreen("Transient List Editor");
            this.mainViewModel.CloseScreen("Direct Transient Controller");
            this.mainViewModel.CloseScreen("Modulation");
        }


        /// <summary>
        /// Set Device instance so that along with actual device we can communicate
        /// with device simulation.
        /// </summary>
        public void SetDeviceCommunicationChannelToSimulation()
        {
            // Switches the shared communication service, so every later read and write in this
            // controller goes to the simulation.
            this.communicationService.SetToSimulation();
        }
        /// <summary>
        /// Send SCPI/sequoia commands to device. This public interface is mainly used in
        /// command sequence generation. 
        /// </summary>
        /// <param name="scipCommand"></param>
        /// <returns></returns>
        public string SendScpiCommandToDevice(string scipCommand)
        {

            // Any command containing a question mark is treated as a query, and the device's
            // answer is returned. For example, "volt?" returns the reading, while "volt 230" is
            // written and returns an empty string.
            if (scipCommand.EndsWith("?") || scipCommand.Contains("?"))
            {
                var result = this.communicationService.Read(scipCommand);
                return result.DeviceValue;
            }
            else
            {
                // The write result is not returned, so the empty string carries no success or
                // failure status.
                this.communicationService.Write(scipCommand);
                return string.Empty;
            }
        }
        /// <summary>
        /// Send SCPI/sequoia commands to device. This public interface is mainly used in
        /// command sequence generation. 
        /// </summary>
        /// <param name="scipCommand"></param>
        /// <returns></returns>
        public string SendCommandMacroToDevice(string scipCommand, bool errorCheck = false)
        {

            if (scipCommand.EndsWith("?") || scipCommand.Contains("?"))
            {
                // Uses ReadCommand rather than Read. The caller receives the result's error text,
                // and the answer itself goes to the command macro response box only when the
                // operation succeeded.
                var result = this.communicationService.ReadCommand(scipCommand);
                // The error queue read after the query is the last bus response; the response box
                // shows the query's answer instead.
                if (result.IsOperationSuccessful)
                {
                    this.commandMacrosViewModel.ResponseString = result.DeviceValue;
                }

                return result.ErrorMessage;
            }
            else
            {
                // Lower-casing makes the relay commands match in any case, e.g. "OUTP 1". Extra
                // spacing or a longer form such as "output 1" falls through to the general write
                // path.
                var ss = scipCommand.ToLowerInvariant();
                if (ss.ToLowerInvariant() == "outp 1")
                {
                    // Relay on/off writes still pass errorCheck through but always return an empty
                    // string, so their error message never reaches the caller.
                    this.communicationService.WriteCommand(scipCommand, errorCheck);
                    return string.Empty;
                }
                else if (ss.ToLowerInvariant() == "outp 0")
                {
                    this.communicationService.WriteCommand(scipCommand, errorCheck);
                    return string.Empty;
                }
                // Every other write returns the error message from WriteCommand, so the macro
                // runner can report it.
                var res = this.communicationService.WriteCommand(scipCommand, errorCheck);
                return res.ErrorMessage;
            }
        }

        /// <summary>
        /// Send SCPI/sequoia commands to device. This public is mostly used in Interface->DeviceInterface
        /// command sequence generation. 
        /// </summary>
        /// <param name="scipCommand"></param>
        /// <returns></returns>
        public string SendDeviceInterfaceCommandToDevice(string scipCommand)
        {

            if (scipCommand.EndsWith("?") || scipCommand.Contains("?"))
            {
                // Unlike SendCommandMacroToDevice, the query answer itself is returned and the
                // response box is not touched.
                var result = this.communicationService.ReadCommand(scipCommand);
                return result.DeviceValue;
            }
            else
            {
                var ss = scipCommand.ToLowerInvariant();
                if (ss.ToLowerInvariant() == "outp 1")
                {
                    // Error checking is off for every write in this method. The relay commands
                    // also update the cached relay state and the main window flag straight after
                    // the write; the write result isn't used for that.
                    this.communicationService.WriteCommand(scipCommand, false);
                    DeviceContext.Instance.SteadyState.OutputRelayState = OutputRelayState.ON;
                    this.mainViewModel.IsOutputRelayOn = true;

                    return string.Empty;
                }
                else if (ss.ToLowerInvariant() == "outp 0")
                {
                    this.communicationService.WriteCommand(scipCommand, false);
                    DeviceContext.Instance.SteadyState.OutputRelayState = OutputRelayState.OFF;
                    this.mainViewModel.IsOutputRelayOn = false;
                    return string.Empty;
                }
                // Non-relay writes return the error message from WriteCommand.
                var res = this.communicationService.WriteCommand(scipCommand, false);
                return res.ErrorMessage;
            }
        }

        /// <summary>
        /// Serializes the whole shared steady-state object to the given XML file. Any failure is
        /// shown on the status bar and logged rather than thrown.
        /// </summary>
        public void SaveSteadyState(string xmlFileName)
        {
            try
            {
                ObjectXMLSerializer<NorveRex.PresentationEntities.SteadyState>.Save(DeviceContext.Instance.SteadyState, xmlFileName);
            }
            catch (Exception ex)
            {
                string msg = "Unable to save Steady state settings!" + Environment.NewLine
                    + Environment.NewLine + ex.Message;
                this.NotifyToStatusBar(msg);
                Logger.Log(ex, ex.Message);
            }
        }

        /// <summary>
        /// Loads a steady-state XML file and replays it to the device as a fixed sequence of SCPI
        /// writes, then reads every setting back to refresh the UI. Individual write results are
        /// not inspected, so the sequence stops only if something throws. Commands already sent
        /// stay applied, and the error goes to the status bar and the log.
        /// </summary>
        public void OpenSteadyState(string xmlFileName)
        {
            try
            {
                DeviceModel deviceProp = DeviceDescriptionController.GetCurrentDeviceModel();
                string productRange = deviceProp.ProductRangeID;
                var steadyState = ObjectXMLSerializer<NorveRex.PresentationEntities.SteadyState>.Load(xmlFileName, SerializedFormat.Xml);
                // These flags decide which command groups are sent below. Output settings
                // (protection and voltage reference) are sent by default. Monitoring and e-load
                // replace them only for the SEQUOIA range; other ranges keep isOutputSettings
                // true.
                bool isOutputSettings = true;
                bool isMontioringMode = false;
                bool eloadMode = false;
                // For the SEQUOIA range, the file must match the device's current operating mode,
                // and in e-load also its e-load sub-mode. On a mismatch, nothing is sent and only
                // a status message is shown.
                if (productRange.ToUpperInvariant() == "SEQUOIA")
                {
                    if (DeviceContext.Instance.SteadyState.OperatingMode.Value != steadyState.OperatingMode.Value)
                    {
                        var message = "Cannot Load settings, operating mode in the device ("
                                        + DeviceContext.Instance.SteadyState.OperatingMode.Value.ToString() + ") and file ("
                                        + steadyState.OperatingMode.Value.ToString() + ") are not the same!";
                        this.NotifyToStatusBar(message);
                        return;
                    }
                    if (DeviceContext.Instance.SteadyState.OperatingMode.Value == OperatingMode.ELoad)
                    {
                        eloadMode = true;
                        isOutputSettings = false;
                        if (DeviceContext.Instance.SteadyState.ELoadMode.Value != steadyState.ELoadMode.Value)
                        {
                            var message = "Cannot Load settings, operating mode in the device ("
                                            + DeviceContext.Instance.SteadyState.OperatingMode.Value.ToString() + " : " + DeviceContext.Instance.SteadyState.ELoadMode.Value.ToString() + ") and file ("
                                            + steadyState.OperatingMode.Value.ToString() + " : " + steadyState.ELoadMode.Value.ToString() + ") are not the same!";
                            this.NotifyToStatusBar(message);
                            return;
                        }
                    }
                    if (DeviceContext.Instance.SteadyState.OperatingMode.Value == OperatingMode.Monitoring)
                    {
                        isMontioringMode = true;
                        isOutputSettings = false;
                    }
                }


                // Voltage mode is sent first, followed by a one-second pause, before the output
                // count and the per-phase values.
                this.communicationService.Write("source:mode " + steadyState.VoltageMode.Value.ToDeviceString());
                Thread.Sleep(1000);

                 
                string phaseMode = string.Empty;
                // Both three-phase variants map to output count 3. Any other phase mode value
                // leaves phaseMode empty.
                if (steadyState.PhaseMode.Value == PhaseMode.One)
                { phaseMode = "1"; }
                else if (steadyState.PhaseMode.Value == PhaseMode.ThreeWithMulNeutral)
                { phaseMode = "3"; }
                else if (steadyState.PhaseMode.Value == PhaseMode.ThreeWithoutMulNeutral)
                { phaseMode = "3"; }
                bool OptionAvailable = false;
                // EvmStateMode is only compared with "FIX". Single-phase files never send the
                // output count. Multi-phase files send it only when the file lists the EVM option
                // as available.
                string EvmStateMode = steadyState.PhaseMode.Value == PhaseMode.One ? "FIX" : PhaseMode.ThreeWithoutMulNeutral.ToString();
                var Evm_Option = steadyState.DeviceOptions.FirstOrDefault(x => x.ID == DeviceOptionConfigID.SingleOutputToSinglePhaseViaEVM.ToString());
                if (Evm_Option != null)
                {
                    if (Evm_Option.IsAvailable == true)
                    {
                        OptionAvailable = true;
                    }
                    else
                    {
                        OptionAvailable = false;
                    }
                }
                if (EvmStateMode != "FIX" && OptionAvailable)
                {
                    this.communicationService.Write("syst:conf:nout " + phaseMode);
                }
                Thread.Sleep(1000);
                // Frequency is written only when the device is neither in e-load nor in DC voltage
                // mode.
                if (!(eloadMode == true | steadyState.VoltageMode.Value == VoltageMode.DC))
                {
                    this.communicationService.Write("freq " + steadyState.Frequency.CurrentValue.ToString(CultureInfo.InvariantCulture));
                }
                if (eloadMode == true)
                {
                    // Availability checks here and below use the device's current state, while the
                    // values come from the file. ALC goes to the current subsystem in e-load and
                    // to the voltage subsystem otherwise.
                    if (DeviceContext.Instance.SteadyState.AlcMode.IsAvailable)
                    {
                        this.communicationService.Write("curr:alc " + steadyState.AlcMode.Value.ToString());
                    }
                }
                else if (DeviceContext.Instance.SteadyState.AlcMode.IsAvailable)
                {
                    this.communicationService.Write("volt:alc " + steadyState.AlcMode.Value.ToString());
                }
                if (isOutputSettings == true)
                {
                    // Protection text "CVOL" turns current protection on. Any other text turns it
                    // off and sends the file's trip delay. The whole block is skipped in
                    // monitoring and e-load.
                    if (steadyState.ProtectionMode.Text == "CVOL")
                    {
                        this.communicationService.Write("curr:prot:stat ON");
                    }
                    else
                    {
                        this.communicationService.Write("curr:prot:stat OFF");
                        this.communicationService.Write("curr:prot:del " + steadyState.CurrentTripDelay.ToString(CultureInfo.InvariantCulture));
                    }
                }



                if (DeviceContext.Instance.SteadyState.SenseMode.IsAvailable)
                {
                    this.communicationService.Write("volt:sens " + steadyState.SenseMode.Value.ToDeviceString());
                }

                // The same VoltageReferenceMode value is sent as the voltage reference in output
                // or monitoring mode, and as the current reference in e-load.
                if (isOutputSettings == true | true == isMontioringMode)
                {
                    this.communicationService.Write("volt:ref " + steadyState.VoltageReferenceMode.Value.ToDeviceString());
                }
                else if (true == eloadMode)
                {
                    this.communicationService.Write("curr:ref " + steadyState.VoltageReferenceMode.Value.ToDeviceString());
                }

                if (DeviceContext.Instance.SteadyState.RemoteInhibitStateLevel.IsAvailable)
                {
                    this.communicationService.Write("outp:ri:lev " + steadyState.RemoteInhibitStateLevel.Value.ToString());
                }

                if (DeviceContext.Instance.SteadyState.RemoteInhibitStateMode.IsAvailable)
                {
                    this.communicationService.Write("outp:ri:mode " + steadyState.RemoteInhibitStateMode.Value.ToString());
                }

                // THD mode is sent only when advanced option features are enabled on the current
                // device.
                if (DeviceContext.Instance.SteadyState.IsAdvOptFeatEnabled)
                {
                    this.communicationService.Write("meas:thd:mode " + steadyState.THDCalculationMode.Value.ToString());
                }



                if (DeviceContext.Instance.SteadyState.ClockSyncMode.IsAvailable)
                {
                    this.communicationService.Write("freq:mode " + steadyState.ClockSyncMode.Value.ToDeviceString());
                }

                // The range is sent using the option's display Text, not an enum conversion.
                this.communicationService.Write("volt:rang " + steadyState.VoltageRangeMode.Text);

                // The loop runs once per phase of the current device but reads the file's values
                // by index, and the phase mode can skip or stop that index. Example with three
                // phases: One writes channel 1 only, because index stays at 1 and every later pass
                // returns. ThreeWithMulNeutral writes channel 1, then moves index from 1 to 2 and
                // writes channel 3, after which index 3 returns. ThreeWithoutMulNeutral writes
                // channels 1 to 3.
                int index = 0;
                DeviceContext.Instance.SteadyState.Phases.ToList().ForEach(p =>
                {
                    if (steadyState.PhaseMode.Value == PhaseMode.One)
                    {
                        if (index == 1) return;
                    }
                    else if (steadyState.PhaseMode.Value == PhaseMode.ThreeWithMulNeutral)
                    {
                        if (index == 1)
                        {
                            index = 2;
                        }
                        else if (index == 3)
                        {
                            return;
                        }
                    }

                    // inst:nsel selects channel index plus one for the per-phase writes that
                    // follow, so it must come first.
                    this.communicationService.Write("inst:nsel " + (index + 1).ToString(CultureInfo.InvariantCulture));
                    this.communicationService.Write("volt " + steadyState.Phases[index].Voltage.ToString(CultureInfo.InvariantCulture));
                    // On SEQUOIA, the current setpoint is sent only in current-sink e-load mode;
                    // other models always receive it.
                    if (CheckModel("SEQUOIA"))
                    {
                        if (DeviceContext.Instance.SteadyState.ELoadMode.Value == ELoadMode.CurrentSink)
                        {
                            this.communicationService.Write("curr " + steadyState.Phases[index].Current.ToString(CultureInfo.InvariantCulture));
                        }
                    }
                    else
                    {
                        this.communicationService.Write("curr " + steadyState.Phases[index].Current.ToString(CultureInfo.InvariantCulture));
                    }

                    // Waveform and phase angle are sent only with advanced features enabled,
                    // outside e-load, and for non-DC voltage modes.
                    if (DeviceContext.Instance.SteadyState.IsAdvOptFeatEnabled && eloadMode == false & steadyState.VoltageMode.Value != VoltageMode.DC)
                    {
                        this.communicationService.Write("func " + steadyState.Phases[index].WaveformName.ToUpperInvariant());
                        this.communicationService.Write("phase " + steadyState.Phases[index].PhaseAngle.ToString(CultureInfo.InvariantCulture));
                    }
                    // In AC+DC mode the DC offset is written, and then the voltage is written
                    // again after it.
                    if (steadyState.VoltageMode.Value == VoltageMode.ACPlusDC)
                    {
                        this.communicationService.Write("volt:offs " + steadyState.Phases[index].DcOffset.ToString(CultureInfo.InvariantCulture));
                        this.communicationService.Write("volt " + steadyState.Phases[index].Voltage.ToString(CultureInfo.InvariantCulture));
                    }
                    // These are the SEQUOIA per-phase settings for each mode. Monitoring sends
                    // regeneration current and under/over-voltage limits. E-load sends sync
                    // voltage and phase sequence, plus the values of its sub-mode. Impedance sends
                    // resistive, inductive and capacitive load in one comma-separated command.
                    if (productRange.ToUpperInvariant() == "SEQUOIA")
                    {
                        if (DeviceContext.Instance.SteadyState.OperatingMode.Value == OperatingMode.Monitoring)
                        {
                            this.communicationService.Write("reg:curr " + steadyState.Phases[index].RegenCurrent.ToString(CultureInfo.InvariantCulture));
                            this.communicationService.Write("reg:und:volt " + steadyState.RegenPhaseSelection[index].RegenUVP.ToString(CultureInfo.InvariantCulture));
                            this.communicationService.Write("reg:over:volt " + steadyState.RegenPhaseSelection[index].RegenOVP.ToString(CultureInfo.InvariantCulture));
                        }
                        else if (DeviceContext.Instance.SteadyState.OperatingMode.Value == OperatingMode.ELoad)
                        {
                            this.communicationService.Write("sour:sync:volt " + steadyState.SyncPhases[index].SyncVolt.ToString(CultureInfo.InvariantCulture));
                            this.communicationService.Write("sour:sync:phas " + steadyState.SyncPhases[index].SyncPhaseSeq.ToString(CultureInfo.InvariantCulture));
                            if (DeviceContext.Instance.SteadyState.ELoadMode.Value == ELoadMode.Impedance)
                            {
                                this.communicationService.Write("imp " + steadyState.Phases[index].ResistiveLoad.ToString(CultureInfo.InvariantCulture)
                                                                    + "," + steadyState.Phases[index].InductiveLoad.ToString(CultureInfo.InvariantCulture) + "," +
                                                                    steadyState.Phases[index].CapacitiveLoad.ToString(CultureInfo.InvariantCulture));
                            }
                            else if (DeviceContext.Instance.SteadyState.ELoadMode.Value == ELoadMode.CurrentSink)
                            {
                                this.communicationService.Write("curr:phase " + steadyState.Phases[index].PhaseShift.ToString(CultureInfo.InvariantCulture));
                                this.communicationService.Write("curr:pf " + steadyState.Phases[index].PowerFactor.ToString(CultureInfo.InvariantCulture));
                            }
                            else if (DeviceContext.Instance.SteadyState.ELoadMode.Value == ELoadMode.PowerSink)
                            {
                                this.communicationService.Write("sour:pow:real " + steadyState.Phases[index].ActivePower.ToString(CultureInfo.InvariantCulture));
                                this.communicationService.Write("sour:pow:reac " + steadyState.Phases[index].ReactivePower.ToString(CultureInfo.InvariantCulture));
                            }
                        }
                    }
                    // Only passes that didn't return early reach this increment, which is why
                    // index stays put once a phase is skipped.
                    index++;
                });

                // The regeneration and sync frequency values apply to the whole unit, so they are
                // sent once after the per-phase loop.
                if (CheckModel("SEQUOIA"))
                {
                    if (DeviceContext.Instance.SteadyState.OperatingMode.Value == OperatingMode.Monitoring)
                    {
                        this.communicationService.Write("reg:dev:freq " + steadyState.RegenFreqVal.CurrentValue.ToString(CultureInfo.InvariantCulture));
                        this.communicationService.Write("reg:del:freq " + steadyState.RegenFreqDelayVal.CurrentValue.ToString(CultureInfo.InvariantCulture));
                        this.communicationService.Write("reg:del:outp " + steadyState.RegenOutDelayVal.CurrentValue.ToString(CultureInfo.InvariantCulture));
                    }
                    if (DeviceContext.Instance.SteadyState.OperatingMode.Value == OperatingMode.ELoad)
                    {
                        this.communicationService.Write("sour:sync:freq " + steadyState.SyncSettingsFrequencyVal.CurrentValue.ToString(CultureInfo.InvariantCulture));
                    }
                }

                // The output relay is switched last, once all setpoints are in place, and a
                // one-second pause comes before the readback.
                if (steadyState.OutputRelayState == OutputRelayState.ON)
                {
                    this.communicationService.Write("outp 1");
                }
                else
                {
                    this.communicationService.Write("outp 0");
                }
                Thread.Sleep(1000);
                
                // The readback is bracketed with FromCode and FromUI so the UI changes it causes
                // are marked as code-driven rather than as user actions.
                steadyStateViewModel.SetUserActionState(UserActionValue.FromCode);
                ReadDeviceSettingsFromDeviceAndUpdateUI();
                steadyStateViewModel.SetUserActionState(UserActionValue.FromUI);
            }
            catch (Exception ex)
            {
                string msg = "Unable to Open Steady state!" + Environment.NewLine
                    + Environment.NewLine + ex.Message;
                this.NotifyToStatusBar(msg);
                Logger.Log(ex, ex.Message);
            }
        }
        /// <summary>
        /// Mainly used internally, but made public to allow UpdateMenuCommand and UpdateDevice to
        /// notify the message to status bar
        /// </summary>
        /// <param name="message"></param>
        public void NotifyToStatusBar(string message)
        {
            // The visibility flag is set on the calling thread, while the log entry and the timer
            // work run on the UI dispatcher.
            this.mainViewModel.IsNotificationWindowVisible = true;
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                mainViewModel.ErrorLogs.Add(message);
                // Each message replaces the timer: the old one is detached from the handler and a
                // new 10-second one starts. As a result, the log is cleared ten seconds after the
                // latest message rather than the first.
                if (ErrorWindowTimer != null)
                {
                    ErrorWindowTimer.Elapsed -= ErrorWindowTimer_Tick;
                }
                ErrorWindowTimer = new System.Timers.Timer();
                ErrorWindowTimer.Elapsed += ErrorWindowTimer_Tick;
                ErrorWindowTimer.Interval = 10000;
                ErrorWindowTimer.Start();

            });
        }

        /// <summary>
        /// Clears all logged messages through the main view model, then stops the timer so it fires
        /// only once, since System.Timers.Timer repeats by default.
        /// </summary>
        private void ErrorWindowTimer_Tick(object sender, EventArgs e)
        {
            mainViewModel.OnClearLogsCommand(string.Empty);
            ErrorWindowTimer.Stop();
        }

        public List<ProductRange> GetProductRanges()
        {
            // Product ranges whose names contain the filtered text are shown only for the edition
            // flagged by IsPrivonexApp. All other cases, including neither flag set, exclude them.
            if (DeviceContext.Instance.SteadyState.IsCyrivikApp == true)
            {
                // If both edition flags are set, IsCyrivikApp wins and the matching ranges are
                // excluded. The name match is case-sensitive.
                return DeviceDescriptionController.GetProductRanges().Where(x => !x.Name.Contains("Privonex")).ToList();

            }
            else if (DeviceContext.Instance.SteadyState.IsPrivonexApp == true)
            {
                return DeviceDescriptionController.GetProductRanges().Where(x => x.Name.Contains("Privonex")).ToList();
            }
            else
            {
                return DeviceDescriptionController.GetProductRanges().Where(x => !x.Name.Contains("Privonex")).ToList();
            }
        }

    }
}
