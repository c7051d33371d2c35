/*
 * Reads one phase's steady-state settings back from the instrument and handles a change of current
 * mode. `ReadPhaseSettings` selects the phase with an `inst:nsel` write, then picks its queries
 * from the voltage mode, operating mode and electronic-load mode. Each reply is stored on the
 * `PhaseEntity` and may also be copied into the shared `DeviceContext` steady-state values. The
 * `TocheckVoltRead`, `TocheckCurrentRead`, `TocheckPhaseAngleRead` and `TocheckFuncRead` flags are
 * reset to true on each call; the SEQUOIA branches clear some of them to skip the generic reads
 * that follow. `ProcessCurrentModeTask` sets the phase-shift or power-factor flag, then either
 * updates the live values or reads values for each phase.
 */
namespace NorveRex.Controller
{
    using System;
    using System.ComponentModel.Composition;
    using System.Globalization;
    using System.Linq;
    using System.Windows;
    using PowerSeries.Communication.Contracts.Exceptions;
    using PowerSeries.Core.Mvvm;
    using PowerSeries.DeviceDescription.Entities;
    using PowerSeries.Services;
    using PowerSeries.UiPlugin.Core;
    using Telerik.Windows.Controls.GridView;
    using System.Windows.Controls;
    using PowerSeries.Common.Logging;
    using Telerik.Windows.Controls.ChartView;
    using NorveRex.PresentationEntities;
    using NorveRex.PresentationEntities.Enums;
    using NorveRex.Views;
    using Telerik.Reporting;
    using Telerik.Windows.Controls;
    using PowerSeries.Common.Enums;

    public partial class ApplicationController : PropertyChangedBase
    {
        #region Read Phase Settings

        /// <summary>
        /// Fills `phaseEntity` from device query replies, and updates the shared display values
        /// when the phase is the selected one or when phases run simultaneously. Every exception is
        /// caught and logged, so values assigned before a failing read stay in place.
        /// </summary>
        private void ReadPhaseSettings(PhaseEntity phaseEntity)
        {
            try
            {
                // Each setting descriptor supplies its SCPI query through its first
                // `DeviceCommunicationSettings` entry. DC offset is the only descriptor checked
                // for null, so a device may lack it.
                var voltValues = DeviceSettingProvider.Instance.Voltage;
                var currentValues = DeviceSettingProvider.Instance.CurrentLimit;
                var phaseAngleValues = DeviceSettingProvider.Instance.PhaseAngle;
                var dcOffsetValues = DeviceSettingProvider.Instance.DCOffset;
                var resistanceValues = DeviceSettingProvider.Instance.Resistance;
                var inductanceValues = DeviceSettingProvider.Instance.Inductance;
                var capacitanceValues = DeviceSettingProvider.Instance.Capacitance;
                var elPowerValues = DeviceSettingProvider.Instance.ActivePower;
                var elReactivePowerValues = DeviceSettingProvider.Instance.ReactivePower;

                // These instance flags start true on every call; the mode branches below may clear
                // them before the generic phase angle, current, voltage and waveform reads at the
                // end. Their last values stay on the controller after the method returns.
                TocheckVoltRead = true;
                TocheckCurrentRead = true;
                TocheckPhaseAngleRead = true;
                TocheckFuncRead = true;

                // These defaults hold until the voltage-mode check below replaces them.
                DeviceContext.Instance.SteadyState.IsOutputModeACSelected = true;
                DeviceContext.Instance.SteadyState.IsOutputModeACorDCSelected = true;
                DeviceContext.Instance.SteadyState.IsPhaseShift = false;
                DeviceContext.Instance.SteadyState.IsPowerFactor = false;
                ReadOperationResult read;
                // The last checked phase decides, outside simultaneous mode, whether a value just
                // read also goes to the shared display value.
                PhaseEntity selectedPhase = this.steadyStateViewModel.SteadyState.Phases.LastOrDefault(x => x.IsChecked);

                // With no phase checked, the first phase is checked and selected instead. This
                // needs `Phases` to hold at least one entry.
                if (selectedPhase == null)
                {
                    this.steadyStateViewModel.SteadyState.Phases.FirstOrDefault().IsChecked = true;
                    selectedPhase = this.steadyStateViewModel.SteadyState.Phases.LastOrDefault(x => x.IsChecked);
                }

                // The phase enum value is sent as an invariant-culture integer; an enum value of 2
                // gives "inst:nsel 2".
                var commString =
                    "inst:nsel " + ((int)phaseEntity.Phase).ToString(CultureInfo.InvariantCulture);

                // This write must come before the queries below, because they are answered for the
                // phase selected here.
                this.communicationService.Write(commString);

                var currentQueryCommand = currentValues.DeviceCommunicationSettings[0].ScpiQueryCommand;
                var voltQueryCommand = voltValues.DeviceCommunicationSettings[0].ScpiQueryCommand;
                var phaseAngleQueryCommand = phaseAngleValues.DeviceCommunicationSettings[0].ScpiQueryCommand;
                // Without a DC offset descriptor the query is left as an empty string.
                var dcOffsetQueryCommand = dcOffsetValues != null ? dcOffsetValues.DeviceCommunicationSettings[0].ScpiQueryCommand : string.Empty;
                // No voltage clears both output-mode flags, and AC sets only the AC flag. Any
                // other mode sets both flags.
                if (DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.NoVoltage)
                {
                    DeviceContext.Instance.SteadyState.IsOutputModeACSelected = false;
                    DeviceContext.Instance.SteadyState.IsOutputModeACorDCSelected = false;
                }
                else if (DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.AC)
                {
                    DeviceContext.Instance.SteadyState.IsOutputModeACSelected = true;
                    DeviceContext.Instance.SteadyState.IsOutputModeACorDCSelected = false;
                    // On SEQUOIA with `PowerPhaseShift` and an RLC load, the checked current mode
                    // picks phase shift or power factor.
                    if (this.CheckModel("SEQUOIA") && DeviceContext.Instance.SteadyState.OperatingMode.Value == OperatingMode.PowerPhaseShift && DeviceContext.Instance.SteadyState.ELoadMode.Value == ELoadMode.RLC)
                    {
                        // This expects one current mode to be checked.
                        if (DeviceContext.Instance.SteadyState.CurrentModes.FirstOrDefault(x => x.IsChecked).Value == CurrentMode.PhaseShift)
                        {
                            DeviceContext.Instance.SteadyState.IsPhaseShift = true;
                        }
                        else
                        {
                            DeviceContext.Instance.SteadyState.IsPowerFactor = true;
                        }
                    }
                }
                else
                {
                    DeviceContext.Instance.SteadyState.IsOutputModeACSelected = true;
                    DeviceContext.Instance.SteadyState.IsOutputModeACorDCSelected = true;
                    // Same phase-shift or power-factor choice as in the AC branch, applied to the
                    // remaining voltage modes.
                    if (this.CheckModel("SEQUOIA") && DeviceContext.Instance.SteadyState.OperatingMode.Value == OperatingMode.PowerPhaseShift && DeviceContext.Instance.SteadyState.ELoadMode.Value == ELoadMode.RLC)
                    {
                        if (DeviceContext.Instance.SteadyState.CurrentModes.FirstOrDefault(x => x.IsChecked).Value == CurrentMode.PhaseShift)
                        {
                            DeviceContext.Instance.SteadyState.IsPhaseShift = true;
                        }
                        else
                        {
                            DeviceContext.Instance.SteadyState.IsPowerFactor = true;
                        }
                    }
                }

                // The model's `ProductRangeID` is compared in upper case, so a lower-case range ID
                // also matches.
                if (DeviceConfigurationService.DeviceDescriptionController.GetCurrentDeviceModel().ProductRangeID.ToUpperInvariant() == "SEQUOIA")
                {
                    this.steadyStateViewModel.SetUserActionState(UserActionValue.FromUI);
                    // In `Power` mode the voltage and phase-angle flags stay set, so those generic
                    // reads still run after the regen current is read.
                    if (DeviceContext.Instance.SteadyState.OperatingMode.Value == OperatingMode.Power)
                    {
                        this.TocheckVoltRead = true;
                        this.TocheckPhaseAngleRead = true;

                        var regenCurrQueryCommand = DeviceSettingProvider.Instance.RegenCurrent.DeviceCommunicationSettings[0].ScpiQueryCommand;

                        // A reply counts only if it is non-empty and does not contain "No Error".
                        // `TryParse` leaves 0.0 on failure, so a non-numeric reply is stored as 0.
                        read = this.communicationService.Read(regenCurrQueryCommand);
                        if (!string.IsNullOrEmpty(read.DeviceValue) && !read.DeviceValue.Contains("No Error"))
                        {
                            var regenCurrTemp = 0.0;
                            var parsed = double.TryParse(read.DeviceValue, NumberStyles.Float, CultureInfo.InvariantCulture, out regenCurrTemp);
                            // Rounded to two decimals, so a reply of "1.23456" is stored as 1.23.
                            phaseEntity.RegenCurrent = Math.Round(regenCurrTemp, 2);
                            // The user-action marker is `FromCode` only around the shared-value
                            // write and is set back to `FromUI` afterwards. This lets the write be
                            // told apart from a user edit.
                            DeviceContext.Instance.SteadyState.UserActionState.IsUserActionRegenCurrentVal = UserActionValue.FromCode;
                            // In simultaneous mode the shared value is copied from the first
                            // phase, and only when more than one phase exists. The copy equals the
                            // reply just read only if `phaseEntity` is that first entry; with a
                            // single phase nothing is copied.
                            if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.Simultaneous)
                            {
                                if (this.steadyStateViewModel.SteadyState.Phases.Count > 1)
                                {
                                    DeviceContext.Instance.SteadyState.RegenCurrentVal.CurrentValue = Math.Round(this.steadyStateViewModel.SteadyState.Phases[0].RegenCurrent, 2);
                                }
                            }
                            else
                            {
                                // Outside simultaneous mode, only the selected phase's reply
                                // reaches the shared display value.
                                if (phaseEntity.Phase == selectedPhase.Phase)
                                {
                                    DeviceContext.Instance.SteadyState.RegenCurrentVal.CurrentValue = phaseEntity.RegenCurrent;
                                }
                            }

                            DeviceContext.Instance.SteadyState.UserActionState.IsUserActionRegenCurrentVal = UserActionValue.FromUI;
                        }
                    }

                    // For `PowerPhaseShift` with an RLC load, the generic voltage and phase-angle
                    // reads are turned off. Phase shift and power factor are read instead, but
                    // only when voltage output is not `NoVoltage`.
                    if (DeviceContext.Instance.SteadyState.OperatingMode.Value == OperatingMode.PowerPhaseShift && DeviceContext.Instance.SteadyState.ELoadMode.Value == ELoadMode.RLC)
                    {
                        this.UpdateEloadCurrentType();
                        this.TocheckVoltRead = false;
                        this.TocheckPhaseAngleRead = false;

                        var phaseShiiftQueryCommand = DeviceSettingProvider.Instance.PhaseShift.DeviceCommunicationSettings[0].ScpiQueryCommand;

                        if (DeviceContext.Instance.SteadyState.VoltageMode.Value != VoltageMode.NoVoltage)
                        {
                            read = this.communicationService.Read(phaseShiiftQueryCommand);

                            if (!string.IsNullOrEmpty(read.DeviceValue) && !read.DeviceValue.Contains("No Error"))
                            {
                                var phaseShiftTemp = 0.0;
                                var parsed = double.TryParse(read.DeviceValue, NumberStyles.Float, CultureInfo.InvariantCulture, out phaseShiftTemp);
                                // Phase shift is rounded to two decimals and shared by the same
                                // simultaneous or selected-phase rule as regen current.
                                phaseEntity.PhaseShift = Math.Round(phaseShiftTemp, 2);
                                DeviceContext.Instance.SteadyState.UserActionState.IsUserActionPhaseShiftVal = UserActionValue.FromCode;
                                if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.Simultaneous)
                                {
                                    if (this.steadyStateViewModel.SteadyState.Phases.Count > 1)
                                    {
                                        DeviceContext.Instance.SteadyState.PhaseShiftVal.CurrentValue = Math.Round(this.steadyStateViewModel.SteadyState.Phases[0].PhaseShift, 2);
                                    }
                                }
                                else
                                {
                                    if (phaseEntity.Phase == selectedPhase.Phase)
                                    {
                                        DeviceContext.Instance.SteadyState.PhaseShiftVal.CurrentValue = phaseEntity.PhaseShift;
                                    }
                                }

                                DeviceContext.Instance.SteadyState.UserActionState.IsUserActionPhaseShiftVal = UserActionValue.FromUI;
                            }

                            // The power-factor query is a fixed command string rather than one
                            // from a setting descriptor.
                            var powFactorQueryCommand = "curr:pf?";
                            read = this.communicationService.Read(powFactorQueryCommand);

                            if (!string.IsNullOrEmpty(read.DeviceValue) && !read.DeviceValue.Contains("No Error"))
                            {
                                var powerFactorTemp = 0.0;
                                var parsed = double.TryParse(read.DeviceValue, NumberStyles.Float, CultureInfo.InvariantCulture, out powerFactorTemp);
                                // Power factor keeps six decimals, so 0.8660254 becomes 0.866025.
                                phaseEntity.PowerFactor = Math.Round(powerFactorTemp, 6);
                                DeviceContext.Instance.SteadyState.UserActionState.IsUserActionPoweFactorVal = UserActionValue.FromCode;
                                if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.Simultaneous)
                                {
                                    if (this.steadyStateViewModel.SteadyState.Phases.Count > 1)
                                    {
                                        DeviceContext.Instance.SteadyState.PowerFactor.CurrentValue = Math.Round(this.steadyStateViewModel.SteadyState.Phases[0].PowerFactor, 6);
                                    }
                                }
                                else
                                {
                                    if (phaseEntity.Phase == selectedPhase.Phase)
                                    {
                                        DeviceContext.Instance.SteadyState.PowerFactor.CurrentValue = phaseEntity.PowerFactor;
                                    }
                                }

                                DeviceContext.Instance.SteadyState.UserActionState.IsUserActionPoweFactorVal = UserActionValue.FromUI;
                            }
                        }
                    }

                    // For `PowerPhaseShift` with a DC load, all four generic reads are turned off
                    // and `ReadRLCPhaseSettings` reads this phase by its number. The DC offset
                    // check below still runs, because it does not depend on these flags.
                    if (DeviceContext.Instance.SteadyState.OperatingMode.Value == OperatingMode.PowerPhaseShift && DeviceContext.Instance.SteadyState.ELoadMode.Value == ELoadMode.DC)
                    {
                        this.TocheckVoltRead = false;
                        this.TocheckCurrentRead = false;
                        this.TocheckPhaseAngleRead = false;
                        this.TocheckFuncRead = false;
                        this.ReadRLCPhaseSettings(phaseEntity, (int)phaseEntity.Phase);
                    }

                    // For `PowerPhaseShift` with an AC load, all generic reads are turned off and
                    // only active and reactive power are read, each rounded to two decimals.
                    if (DeviceContext.Instance.SteadyState.OperatingMode.Value == OperatingMode.PowerPhaseShift && DeviceContext.Instance.SteadyState.ELoadMode.Value == ELoadMode.AC)
                    {
                        this.TocheckVoltRead = false;
                        this.TocheckCurrentRead = false;
                        this.TocheckPhaseAngleRead = false;
                        this.TocheckFuncRead = false;
                        var elPowerQueryCommand = elPowerValues.DeviceCommunicationSettings[0].ScpiQueryCommand;
                        var elReactivePowerQueryCommand = elReactivePowerValues.DeviceCommunicationSettings[0].ScpiQueryCommand;
                        // Active and reactive power each follow the same acceptance, rounding and
                        // shared-value rule as the other readings.
                        read = this.communicationService.Read(elPowerQueryCommand);
                        if (!string.IsNullOrEmpty(read.DeviceValue) && !read.DeviceValue.Contains("No Error"))
                        {
                            var elValue = 0.0;
                            var parsed = double.TryParse(read.DeviceValue, NumberStyles.Float, CultureInfo.InvariantCulture, out elValue);
                            phaseEntity.ActivePower = Math.Round(elValue, 2);
                            DeviceContext.Instance.SteadyState.UserActionState.IsUserActionActivePowerVal = UserActionValue.FromCode;
                            if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.Simultaneous)
                            {
                                if (this.steadyStateViewModel.SteadyState.Phases.Count > 1)
                                {
                                    DeviceContext.Instance.SteadyState.ActivePower.CurrentValue = Math.Round(this.steadyStateViewModel.SteadyState.Phases[0].ActivePower, 2);
                                }
                            }
                            else
                            {
                                if (phaseEntity.Phase == selectedPhase.Phase)
                                {
                                    DeviceContext.Instance.SteadyState.ActivePower.CurrentValue = phaseEntity.ActivePower;
                                }
                            }

                            DeviceContext.Instance.SteadyState.UserActionState.IsUserActionActivePowerVal = UserActionValue.FromUI;
                        }

                        read = this.communicationService.Read(elReactivePowerQueryCommand);
                        if (!string.IsNullOrEmpty(read.DeviceValue) && !read.DeviceValue.Contains("No Error"))
                        {
                            var elReactiveValue = 0.0;
                            var parsed = double.TryParse(read.DeviceValue, NumberStyles.Float, CultureInfo.InvariantCulture, out elReactiveValue);
                            phaseEntity.ReactivePower = Math.Round(elReactiveValue, 2);
                            DeviceContext.Instance.SteadyState.UserActionState.IsUserActionReactivePowerVal = UserActionValue.FromCode;
                            if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.Simultaneous)
                            {
                                if (this.steadyStateViewModel.SteadyState.Phases.Count > 1)
                                {
                                    DeviceContext.Instance.SteadyState.ReactivePower.CurrentValue = Math.Round(this.steadyStateViewModel.SteadyState.Phases[0].ReactivePower, 2);
                                }
                            }
                            else
                            {
                                if (phaseEntity.Phase == selectedPhase.Phase)
                                {
                                    DeviceContext.Instance.SteadyState.ReactivePower.CurrentValue = phaseEntity.ReactivePower;
                                }
                            }

                            DeviceContext.Instance.SteadyState.UserActionState.IsUserActionReactivePowerVal = UserActionValue.FromUI;
                        }
                    }
                }

                // Phase angle is stored only on the entity, never in a shared display value, and
                // is skipped when there is no voltage output.
                if (DeviceContext.Instance.SteadyState.VoltageMode.Value != VoltageMode.NoVoltage && this.TocheckPhaseAngleRead)
                {
                    read = this.communicationService.Read(phaseAngleQueryCommand);
                    if (!string.IsNullOrEmpty(read.DeviceValue) && !read.DeviceValue.Contains("No Error"))
                    {
                        var phaseAngleTemp = 0.0;
                        var parsed = double.TryParse(read.DeviceValue, NumberStyles.Float, CultureInfo.InvariantCulture, out phaseAngleTemp);
                        phaseEntity.PhaseAngle = Math.Round(phaseAngleTemp, 2);
                    }
                }
                
                // The current limit is read unless a `PowerPhaseShift` DC or AC load branch
                // cleared the flag. It follows the same `FromCode`/`FromUI` bracket around the
                // shared current value.
                if (this.TocheckCurrentRead)
                {
                    read = this.communicationService.Read(currentQueryCommand);
                    if (!string.IsNullOrEmpty(read.DeviceValue) && !read.DeviceValue.Contains("No Error"))
                    {
                        var currentVoltage = 0.0;
                        var parsed = double.TryParse(read.DeviceValue, NumberStyles.Float, CultureInfo.InvariantCulture, out currentVoltage);
                        // The reply is rounded to two decimals before the shared current value may
                        // be set from it.
                        phaseEntity.Current = Math.Round(currentVoltage, 2);
                        DeviceContext.Instance.SteadyState.UserActionState.IsCurrentLimitChangedByUserAction = UserActionValue.FromCode;
                        if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.Simultaneous)
                        {
                            if (this.steadyStateViewModel.SteadyState.Phases.Count > 1)
                            {
                                DeviceContext.Instance.SteadyState.Current.CurrentValue = Math.Round(this.steadyStateViewModel.SteadyState.Phases[0].Current, 2);
                            }
                        }
                        else
                        {
                            if (phaseEntity.Phase == selectedPhase.Phase)
                            {
                                DeviceContext.Instance.SteadyState.Current.CurrentValue = phaseEntity.Current;
                            }
                        }

                        DeviceContext.Instance.SteadyState.UserActionState.IsCurrentLimitChangedByUserAction = UserActionValue.FromUI;
                    }
                }

                // Voltage is skipped whenever any SEQUOIA `PowerPhaseShift` branch ran, since all
                // three of those branches clear this flag.
                if (this.TocheckVoltRead)
                {
                    read = this.communicationService.Read(voltQueryCommand);
                    if (!string.IsNullOrEmpty(read.DeviceValue) && !read.DeviceValue.Contains("No Error"))
                    {
                        var currentVoltage = 0.0;
                        var parsed = double.TryParse(read.DeviceValue, NumberStyles.Float, CultureInfo.InvariantCulture, out currentVoltage);
                        phaseEntity.Voltage = Math.Round(currentVoltage, 2);
                        DeviceContext.Instance.SteadyState.UserActionState.IsVoltageChangedByUserAction = UserActionValue.FromCode;
                        if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.Simultaneous)
                        {
                            if (this.steadyStateViewModel.SteadyState.Phases.Count > 1)
                            {
                                DeviceContext.Instance.SteadyState.Voltage.CurrentValue = Math.Round(this.steadyStateViewModel.SteadyState.Phases[0].Voltage, 2);
                            }
                        }
                        else
                        {
                            if (phaseEntity.Phase == selectedPhase.Phase)
                            {
                                DeviceContext.Instance.SteadyState.Voltage.CurrentValue = phaseEntity.Voltage;
                            }
                        }

                        DeviceContext.Instance.SteadyState.UserActionState.IsVoltageChangedByUserAction = UserActionValue.FromUI;
                    }
                }

                // DC offset is read only when the device defines it and the voltage mode is
                // `AC_DC`; the reading is done by `ReadDCOffsetValues`.
                if (dcOffsetValues != null)
                {
                    var dcOffsetQuery = dcOffsetValues.DeviceCommunicationSettings[0].ScpiQueryCommand;
                    if (DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.AC_DC)
                    {
                        this.ReadDCOffsetValues(phaseEntity);
                    }
                }

                // The waveform is queried only with voltage output present, the waveform flag
                // still set and the advanced option feature enabled.
                if (DeviceContext.Instance.SteadyState.VoltageMode.Value != VoltageMode.NoVoltage && this.TocheckFuncRead)
                {
                    if (DeviceContext.Instance.SteadyState.IsAdvOptFeatEnabled)
                    {
                        read = this.communicationService.Read("func?");
                        if (!string.IsNullOrEmpty(read.DeviceValue) && !read.DeviceValue.Contains("No Error"))
                        {
                            // The device's short names "sin", "squ" and "csin" become "SINE",
                            // "SQUARE" and "CLIPPED". Any other reply is kept trimmed as the
                            // waveform name.
                            if (read.DeviceValue.Trim() == "sin")
                            {
                                phaseEntity.WaveformName = "SINE";
                            }                            
                            else if (read.DeviceValue.Trim() == "squ")
                            {
                                phaseEntity.WaveformName = "SQUARE";
                            }
                            else if (read.DeviceValue.Trim() == "csin")
                            {
                                phaseEntity.WaveformName = "CLIPPED";
                            }
                            else
                            {
                                phaseEntity.WaveformName = read.DeviceValue.Trim();
                            }

                            // For a clipped sine, the THD setting is read as well. It is stored
                            // only if the reply parses, and the cast drops the fraction, so 12.7
                            // becomes 12.
                            if (this.IsWaveformClippedSine(phaseEntity.WaveformName))
                            {
                                read = this.communicationService.Read("FUNC:CSIN?");
                                double clippedSineTHD = 0.0;
                                if (!string.IsNullOrEmpty(read.DeviceValue) && !read.DeviceValue.Contains("No Error") && double.TryParse(read.DeviceValue.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out clippedSineTHD))
                                {
                                    phaseEntity.ClippedSineTHD = (int)clippedSineTHD;
                                }
                            }
                        }
                    }                    
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and not rethrown, so callers see no failure and any
                // readings stored before it remain.
                Logger.Log(ex, ex.Message);
            }
        }
        #endregion

        /// <summary>
        /// Applies a current-mode option; an unchecked option changes nothing. Phase shift and
        /// power factor are exclusive, so one flag is set and the other cleared. On a live
        /// connection the values are updated with the matching update method. Otherwise they are
        /// read through `ReadSimuShiftAndPFValues`, for every phase in related-phase mode and for
        /// the first phase in other modes.
        /// </summary>
        public void ProcessCurrentModeTask(Options<CurrentMode> option)
        {
            if (option.IsChecked)
            {
                if (option.Value == CurrentMode.PhaseShift)
                {
                    DeviceContext.Instance.SteadyState.IsPhaseShift = true;
                    DeviceContext.Instance.SteadyState.IsPowerFactor = false;
                    // Only the `Live` connection status takes the update path; every other status
                    // takes the read path below.
                    if (DeviceContext.Instance.DeviceConnectionStatus.ConnectionStatus == DeviceConnectionStatusMode.Live)
                    {
                        this.UpdatePhaseShiftValues();
                    }
                    else
                    {
                        if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.RelatedPhase)
                        {
                            // Coupling is turned off before the per-phase reads. `ToList` takes a
                            // copy of the phases so `ForEach` can run over them.
                            this.communicationService.Write("inst:coup none");
                            DeviceContext.Instance.SteadyState.Phases.ToList()
                                .ForEach(
                                    phase => this.ReadSimuShiftAndPFValues(phase, option));
                        }
                        else
                        {
                            // With no phases defined, nothing is read.
                            if (DeviceContext.Instance.SteadyState.Phases.Count > 0)
                            {
                                this.ReadSimuShiftAndPFValues(DeviceContext.Instance.SteadyState.Phases[0], option);
                            }
                        }
                    }
                }
                else
                {
                    // Any checked option other than `PhaseShift` is handled as power factor.
                    DeviceContext.Instance.SteadyState.IsPowerFactor = true;
                    DeviceContext.Instance.SteadyState.IsPhaseShift = false;
                    if (DeviceContext.Instance.DeviceConnectionStatus.ConnectionStatus == DeviceConnectionStatusMode.Live)
                    {
                        this.UpdatePowerFactorValues();
                    }
                    else
                    {
                        if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.RelatedPhase)
                        {
                            // Same uncoupling and per-phase read as the phase-shift path, with the
                            // power-factor option passed through.
                            this.communicationService.Write("inst:coup none");
                            DeviceContext.Instance.SteadyState.Phases.ToList()
                                .ForEach(
                                    phase => this.ReadSimuShiftAndPFValues(phase, option));
                        }
                        else
                        {
                            // Outside related-phase mode, only the first phase is read, and only
                            // if one exists.
                            if (DeviceContext.Instance.SteadyState.Phases.Count > 0)
                            {
                                this.ReadSimuShiftAndPFValues(DeviceContext.Instance.SteadyState.Phases[0], option);
                            }
                        }
                    }
                }
            }
        }
    }
}
