/*
 * Copies the settings most recently read from the power source into
 * DeviceContext.Instance.SteadyState, the shared state the views show. Each setting comes from a
 * DeviceSettingProvider entry: DeviceValue holds the raw reply and Name holds the label. Most
 * entries are optional and are applied only when the entry is non-null. Most writes go through
 * Application.Current.Dispatcher.Invoke, so bound properties change on the UI thread. Phase mode
 * is normalized from the reply plus the hardware phase-angle limit, and the clock-sync and
 * reference-mode pair decides which controls are disabled and which status bar message appears.
 */
using PowerSeries.Core.Mvvm;
using PowerSeries.Core.Mvvm.Helpers;
using PowerSeries.Common;
using PowerSeries.Common.Enums;
using PowerSeries.Communication.Contracts.Exceptions;
using PowerSeries.DeviceDescription;
using PowerSeries.Services;
using NorveRex.PresentationEntities;
using NorveRex.Views;
using System;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.Globalization;
using System.IO.Ports;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace NorveRex.Controller
{
    public partial class ApplicationController : PropertyChangedBase
    {
        /// <summary>
        /// Fills every steady-state field except voltage range, current limit, frequency and
        /// voltage, which UpdateSteadyStateContext_CurrLim_Freq_Volt_Limits_AfterDeviceRead
        /// handles. Order matters: VoltageReferenceMode is written before the clock-sync block
        /// reads it, so moving that block later would decide the disabled flags from the previous
        /// read. The ALC and reference-mode choices read OperatingMode as it is already stored in
        /// the context.
        /// </summary>
        private void UpdateSteadyStateContextExceptVoltRange_CurrLim_Freq_Volt_AfterDeviceRead()
        {
            // val is shared by the phase angle and trip delay parses. TryParse sets it to 0 when
            // the text is missing or not a number, so a failed read shows as 0 rather than
            // throwing.
            double val = 0.0;
            // Voltage mode and phase angle are written on the calling thread; the later fields go
            // through the dispatcher.
            DeviceContext.Instance.SteadyState.VoltageMode.Value = Utilities.ParseEnum<VoltageMode>(DeviceSettingProvider.Instance.VoltageMode.DeviceValue);
            DeviceContext.Instance.SteadyState.VoltageMode.Text = DeviceSettingProvider.Instance.VoltageMode.Name;
            UpdatePhaseMode();
            // Invariant culture makes "120.5" parse the same whatever the machine's decimal
            // separator.
            double.TryParse(DeviceSettingProvider.Instance.PhaseAngle.DeviceValue, NumberStyles.Float, CultureInfo.InvariantCulture, out val);
            DeviceContext.Instance.SteadyState.PhaseAngle = val;
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                // A reply of "0" or "CCUR" selects current protection. Any other text, including
                // an empty reply, selects power protection.
                DeviceContext.Instance.SteadyState.ProtectionMode.Value = DeviceSettingProvider.Instance.ProtecionMode.DeviceValue == "0" || DeviceSettingProvider.Instance.ProtecionMode.DeviceValue == "CCUR" ? ProtectionMode.Current : ProtectionMode.Power;
            });
            // The lambda captures val, but Dispatcher.Invoke is synchronous, so the value is
            // copied into the context before val could be reused.
            double.TryParse(DeviceSettingProvider.Instance.CurrentProtectionDelay.DeviceValue, NumberStyles.Float, CultureInfo.InvariantCulture, out val);
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                DeviceContext.Instance.SteadyState.CurrentTripDelay = val;
            });
            // The outer test only needs one of the two entries; each branch checks its own. When
            // CheckModel("SEQUOIA") holds and the stored operating mode is SEQ, ALC mode comes
            // from CurrentAlcMode, otherwise from AlcMode. Example: a Sequoia in SEQ mode with
            // only AlcMode present leaves the context's ALC mode unchanged.
            if (DeviceSettingProvider.Instance.AlcMode != null || DeviceSettingProvider.Instance.CurrentAlcMode != null)
            {
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    if (CheckModel("SEQUOIA"))
                    {
                        if (DeviceContext.Instance.SteadyState.OperatingMode.Value == PowerSeries.Common.Enums.OperatingMode.SEQ)
                        {
                            if (DeviceSettingProvider.Instance.CurrentAlcMode != null)
                            {
                                DeviceContext.Instance.SteadyState.AlcMode.Value = Utilities.ParseEnum<AlcMode>(DeviceSettingProvider.Instance.CurrentAlcMode.DeviceValue);
                                DeviceContext.Instance.SteadyState.AlcMode.Text = DeviceSettingProvider.Instance.CurrentAlcMode.Name;
                            }
                        }
                        else
                        {
                            if (DeviceSettingProvider.Instance.AlcMode != null)
                            {
                                DeviceContext.Instance.SteadyState.AlcMode.Value = Utilities.ParseEnum<AlcMode>(DeviceSettingProvider.Instance.AlcMode.DeviceValue);
                                DeviceContext.Instance.SteadyState.AlcMode.Text = DeviceSettingProvider.Instance.AlcMode.Name;
                            }
                        }
                    }
                    else if (DeviceSettingProvider.Instance.AlcMode != null)
                    {
                        DeviceContext.Instance.SteadyState.AlcMode.Value = Utilities.ParseEnum<AlcMode>(DeviceSettingProvider.Instance.AlcMode.DeviceValue);
                        DeviceContext.Instance.SteadyState.AlcMode.Text = DeviceSettingProvider.Instance.AlcMode.Name;
                    }
                });
            }
            if (DeviceSettingProvider.Instance.SenseMode != null)
            {
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    DeviceContext.Instance.SteadyState.SenseMode.Value = Utilities.ParseEnum<SenseMode>(DeviceSettingProvider.Instance.SenseMode.DeviceValue);
                    DeviceContext.Instance.SteadyState.SenseMode.Text = DeviceSettingProvider.Instance.SenseMode.Name;
                });
            }
            // Same selection as ALC mode. In SEQ mode on a Sequoia, the CurrentReferenceMode reply
            // fills VoltageReferenceMode. That makes the RPV case below show the current-reference
            // message instead of the voltage one.
            if (DeviceSettingProvider.Instance.VoltageReferenceMode != null || DeviceSettingProvider.Instance.CurrentReferenceMode != null)
            {
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    if (CheckModel("SEQUOIA"))
                    {
                        if (DeviceContext.Instance.SteadyState.OperatingMode.Value == PowerSeries.Common.Enums.OperatingMode.SEQ)
                        {
                            if (DeviceSettingProvider.Instance.CurrentReferenceMode != null)
                            {
                                DeviceContext.Instance.SteadyState.VoltageReferenceMode.Value = Utilities.ParseEnum<VoltageReferenceMode>(DeviceSettingProvider.Instance.CurrentReferenceMode.DeviceValue);
                                DeviceContext.Instance.SteadyState.VoltageReferenceMode.Text = DeviceSettingProvider.Instance.CurrentReferenceMode.Name;
                            }
                        }
                        else
                        {
                            if (DeviceSettingProvider.Instance.VoltageReferenceMode != null)
                            {
                                DeviceContext.Instance.SteadyState.VoltageReferenceMode.Value = Utilities.ParseEnum<VoltageReferenceMode>(DeviceSettingProvider.Instance.VoltageReferenceMode.DeviceValue);
                                DeviceContext.Instance.SteadyState.VoltageReferenceMode.Text = DeviceSettingProvider.Instance.VoltageReferenceMode.Name;
                            }
                        }
                    }
                    else if (DeviceSettingProvider.Instance.VoltageReferenceMode != null)
                    {
                        DeviceContext.Instance.SteadyState.VoltageReferenceMode.Value = Utilities.ParseEnum<VoltageReferenceMode>(DeviceSettingProvider.Instance.VoltageReferenceMode.DeviceValue);
                        DeviceContext.Instance.SteadyState.VoltageReferenceMode.Text = DeviceSettingProvider.Instance.VoltageReferenceMode.Name;
                    }
                });
            }
            // Remote inhibit mode and level are separate entries, and each is applied on its own.
            if (DeviceSettingProvider.Instance.RemoteInhibitmode != null)
            {
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    DeviceContext.Instance.SteadyState.RemoteInhibitStateMode.Value = Utilities.ParseEnum<RemoteInhibitStateMode>(DeviceSettingProvider.Instance.RemoteInhibitmode.DeviceValue);
                    DeviceContext.Instance.SteadyState.RemoteInhibitStateMode.Text = DeviceSettingProvider.Instance.RemoteInhibitmode.Name;
                });
            }
            if (DeviceSettingProvider.Instance.RemoteInhibitLevel != null)
            {
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    DeviceContext.Instance.SteadyState.RemoteInhibitStateLevel.Value = Utilities.ParseEnum<RemoteInhibitStateLevel>(DeviceSettingProvider.Instance.RemoteInhibitLevel.DeviceValue);
                    DeviceContext.Instance.SteadyState.RemoteInhibitStateLevel.Text = DeviceSettingProvider.Instance.RemoteInhibitLevel.Name;
                });
            }
            // The Xload, EHF option, THD calculation mode, transient mode and output trigger
            // blocks all follow the same pattern. The reply is parsed into the enum for Value and
            // Name is copied to Text.
            if (DeviceSettingProvider.Instance.XloadStatus != null)
            {
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    DeviceContext.Instance.SteadyState.XloadState.Value = Utilities.ParseEnum<XloadState>(DeviceSettingProvider.Instance.XloadStatus.DeviceValue);
                    DeviceContext.Instance.SteadyState.XloadState.Text = DeviceSettingProvider.Instance.XloadStatus.Name;
                });
            }
            if (DeviceSettingProvider.Instance.EHF_Option != null)
            {
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    DeviceContext.Instance.SteadyState.EHFState.Value = Utilities.ParseEnum<EHF_OptionEnum>(DeviceSettingProvider.Instance.EHF_Option.DeviceValue);
                    DeviceContext.Instance.SteadyState.EHFState.Text = DeviceSettingProvider.Instance.EHF_Option.Name;
                });

            }
            if (DeviceSettingProvider.Instance.ThdCalculationModes != null)
            {
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    DeviceContext.Instance.SteadyState.THDCalculationMode.Value = Utilities.ParseEnum<THDCalculationMode>(DeviceSettingProvider.Instance.ThdCalculationModes.DeviceValue);
                    DeviceContext.Instance.SteadyState.THDCalculationMode.Text = DeviceSettingProvider.Instance.ThdCalculationModes.Name;
                });
            }

            // The OutputRelayStatus entry only decides whether to look at the relay. The state
            // itself is queried live with "outp?" inside the dispatcher call, so the UI thread
            // waits for that reply.
            if (DeviceSettingProvider.Instance.OutputRelayStatus != null)
            {
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    var outputRelayStatus = communicationService.Read("outp?");
                    // An empty or null reply leaves OutputRelayState at its previous value.
                    if (!string.IsNullOrEmpty(outputRelayStatus.DeviceValue))
                        DeviceContext.Instance.SteadyState.OutputRelayState = Utilities.ParseEnum<OutputRelayState>(outputRelayStatus.DeviceValue);
                });
            }

            // Sets the disabled flags from the clock-sync mode and the reference mode written
            // earlier. UpdateMenuWhenFrequencyModeIsSetExternal runs at the end of every pass
            // through this block.
            if (DeviceSettingProvider.Instance.ClockSyncMode != null)
            {
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    DeviceContext.Instance.SteadyState.ClockSyncMode.Value = Utilities.ParseEnum<FrequencyMode>(DeviceSettingProvider.Instance.ClockSyncMode.DeviceValue);
                    DeviceContext.Instance.SteadyState.ClockSyncMode.Text = DeviceSettingProvider.Instance.ClockSyncMode.Name;
                    // The reference-mode checks run after the clock-sync check and overwrite its
                    // flags. Example: clock External with RPV reference off a Sequoia first sets
                    // IsFreqDisabled true, then the RPV branch sets it false and IsVoltDisabled
                    // true.
                    if (DeviceContext.Instance.SteadyState.ClockSyncMode.Value == FrequencyMode.External
                        || DeviceContext.Instance.SteadyState.ClockSyncMode.Value == FrequencyMode.Line_Sync
                        || DeviceContext.Instance.SteadyState.VoltageReferenceMode.Value == VoltageReferenceMode.External
                        || DeviceContext.Instance.SteadyState.VoltageReferenceMode.Value == VoltageReferenceMode.RPV)
                    {
                        DeviceContext.Instance.SteadyState.IsExternalSyncOrRPV = true;
                        // External or line-sync clocking locks only frequency; voltage, phase and
                        // e-load current stay programmable.
                        if (DeviceContext.Instance.SteadyState.ClockSyncMode.Value == FrequencyMode.External
                            || DeviceContext.Instance.SteadyState.ClockSyncMode.Value == FrequencyMode.Line_Sync)
                        {
                            DeviceContext.Instance.SteadyState.IsFreqDisabled = true;
                            DeviceContext.Instance.SteadyState.IsVoltDisabled = false;
                            DeviceContext.Instance.SteadyState.IsPhaseDisabled = false;
                            DeviceContext.Instance.SteadyState.IsEloadCurrentDisabled = false;
                        }
                        // An external voltage reference locks voltage, frequency and phase
                        // together and sets IsExternalVoltRef, whatever the clock mode.
                        if (DeviceContext.Instance.SteadyState.VoltageReferenceMode.Value == VoltageReferenceMode.External)
                        {
                            DeviceContext.Instance.SteadyState.IsFreqDisabled = true;
                            DeviceContext.Instance.SteadyState.IsVoltDisabled = true;
                            DeviceContext.Instance.SteadyState.IsPhaseDisabled = true;
                            DeviceContext.Instance.SteadyState.IsExternalVoltRef = true;
                            DeviceContext.Instance.SteadyState.IsEloadCurrentDisabled = false;
                            // The message lists what stays locked until the reference is switched
                            // back to internal.
                            NotifyToStatusBar("Voltage Ref Mode is set to External: Following features will be DISABLED. Switch to Internal to ENABLE them\nVoltage can't be programmed\nFrequency can't be programmed\nPhase can't be programmed\nFrequency related Transients\nAvionics Test standards if supported by power source\nIEC Test standards if supported by power source");
                        }
                        else if (DeviceContext.Instance.SteadyState.VoltageReferenceMode.Value == VoltageReferenceMode.RPV)
                        {
                            // RPV clears IsExternalVoltRef, so a previous external-reference state
                            // does not carry over.
                            DeviceContext.Instance.SteadyState.IsExternalVoltRef = false;
                            if (CheckModel("SEQUOIA"))
                            {
                                // In SEQ operating mode, RPV applies to current, so e-load current
                                // is locked instead of voltage.
                                if (DeviceContext.Instance.SteadyState.OperatingMode.Value == PowerSeries.Common.Enums.OperatingMode.SEQ)
                                {
                                    DeviceContext.Instance.SteadyState.IsEloadCurrentDisabled = true;
                                    DeviceContext.Instance.SteadyState.IsVoltDisabled = false;
                                    DeviceContext.Instance.SteadyState.IsFreqDisabled = false;
                                    DeviceContext.Instance.SteadyState.IsPhaseDisabled = false;
                                    NotifyToStatusBar("Current Ref Mode is set to RPV: Following features will be DISABLED. Switch to Internal to ENABLE them\nCurrent can't be programmed\nCurrent related Transients\nAvionics Test standards if supported by power source\nIEC Test standards if supported by power source");
                                }
                                else
                                {
                                    // In any other Sequoia operating mode, RPV locks voltage and
                                    // leaves e-load current, frequency and phase programmable.
                                    DeviceContext.Instance.SteadyState.IsVoltDisabled = true;
                                    DeviceContext.Instance.SteadyState.IsEloadCurrentDisabled = false;
                                    DeviceContext.Instance.SteadyState.IsFreqDisabled = false;
                                    DeviceContext.Instance.SteadyState.IsPhaseDisabled = false;
                                    NotifyToStatusBar("Voltage Ref Mode is set to RPV: Following features will be DISABLED. Switch to Internal to ENABLE them\nVoltage can't be programmed\nVoltage related Transients\nAvionics Test standards if supported by power source\nIEC Test standards if supported by power source");
                                }
                            }
                            else
                            {
                                // Models for which CheckModel("SEQUOIA") is false always treat RPV
                                // as a voltage reference.
                                DeviceContext.Instance.SteadyState.IsVoltDisabled = true;
                                DeviceContext.Instance.SteadyState.IsEloadCurrentDisabled = false;
                                DeviceContext.Instance.SteadyState.IsFreqDisabled = false;
                                DeviceContext.Instance.SteadyState.IsPhaseDisabled = false;
                                NotifyToStatusBar("Voltage Ref Mode is set to RPV: Following features will be DISABLED. Switch to Internal to ENABLE them\nVoltage can't be programmed\nVoltage related Transients\nAvionics Test standards if supported by power source\nIEC Test standards if supported by power source");
                            }
                        }
                        else
                        {
                            // Reached only when the clock is External or Line_Sync and the
                            // reference is neither External nor RPV. The flags keep the values set
                            // by the clock branch, and IsExternalVoltRef is left as it was.
                            NotifyToStatusBar("Frequency Mode is set to External or Line Sync, Following features will be DISABLED. Switch to Internal to ENABLE them\nFrequency can't be programmed\nFrequency related Transients\nAvionics Test standards if supported by power source\nIEC Test standards if supported by power source");
                        }
                    }
                    else
                    {
                        // Internal clock with a reference that is neither External nor RPV clears
                        // every disabled flag and both mode markers.
                        DeviceContext.Instance.SteadyState.IsFreqDisabled = false;
                        DeviceContext.Instance.SteadyState.IsVoltDisabled = false;
                        DeviceContext.Instance.SteadyState.IsEloadCurrentDisabled = false;
                        DeviceContext.Instance.SteadyState.IsPhaseDisabled = false;
                        DeviceContext.Instance.SteadyState.IsExternalSyncOrRPV = false;
                        DeviceContext.Instance.SteadyState.IsExternalVoltRef = false;
                    }
                    UpdateMenuWhenFrequencyModeIsSetExternal();
                });
            }
            if (DeviceSettingProvider.Instance.TransientMode != null)
            {
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    DeviceContext.Instance.SteadyState.TransientMode.Value = Utilities.ParseEnum<TransientMode>(DeviceSettingProvider.Instance.TransientMode.DeviceValue);
                    DeviceContext.Instance.SteadyState.TransientMode.Text = DeviceSettingProvider.Instance.TransientMode.Name;
                });
            }
            if (DeviceSettingProvider.Instance.OutputTriggerMode != null)
            {
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    DeviceContext.Instance.SteadyState.OutputTriggerMode.Value = Utilities.ParseEnum<OutputTriggerMode>(DeviceSettingProvider.Instance.OutputTriggerMode.DeviceValue);
                    DeviceContext.Instance.SteadyState.OutputTriggerMode.Text = DeviceSettingProvider.Instance.OutputTriggerMode.Name;
                });
            }
            if (DeviceSettingProvider.Instance.RelayHoldOffTime != null)
            {
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    // Unlike the TryParse calls above, double.Parse throws FormatException on text
                    // that is not a number. The exception comes back through Dispatcher.Invoke to
                    // this method's caller.
                    DeviceContext.Instance.SteadyState.RelayHoldOffTime = double.Parse(DeviceSettingProvider.Instance.RelayHoldOffTime.DeviceValue, CultureInfo.InvariantCulture);
                });
            }
        }

        /// <summary>
        /// Rewrites the provider's PhaseMode entry to a canonical value ("ONE", "THREE" or "TWO")
        /// with a matching label, and sets the context's phase mode to the same. Writing back to
        /// the provider means later reads see the canonical form rather than the raw reply. Any
        /// combination not matched below leaves both the provider entry and the context unchanged.
        /// </summary>
        private void UpdatePhaseMode()
        {
            string devicePhaseMode = DeviceSettingProvider.Instance.PhaseMode.DeviceValue;
            var phaseAngle = 0.0;
            // The hardware phase-angle limit tells the layouts apart. A missing or unreadable
            // limit parses to 0, which with a "FIX" reply selects 1-phase.
            double.TryParse(DeviceSettingProvider.Instance.PhaseAngleHardwareLimit.DeviceValue, NumberStyles.Float, CultureInfo.InvariantCulture, out phaseAngle);

            // With "FIX" the phase count depends only on the angle: 0 gives 1-phase, 120 gives
            // 3-phase, and 90 or 180 gives 2-phase. The comparisons are exact, so a limit of 119.9
            // matches none and nothing changes.
            if (devicePhaseMode == "FIX")
            {
                if (phaseAngle == 0.0)
                {
                    DeviceSettingProvider.Instance.PhaseMode.DeviceValue = "ONE";
                    DeviceSettingProvider.Instance.PhaseMode.Name = "1-phase";
                    DeviceContext.Instance.SteadyState.PhaseMode.Value = Utilities.ParseEnum<PhaseMode>(DeviceSettingProvider.Instance.PhaseMode.DeviceValue);
                    DeviceContext.Instance.SteadyState.PhaseMode.Text = "1-phase";
                }
                else if (phaseAngle == 120.0)
                {
                    DeviceSettingProvider.Instance.PhaseMode.DeviceValue = "THREE";
                    DeviceSettingProvider.Instance.PhaseMode.Name = "3-phase";
                    DeviceContext.Instance.SteadyState.PhaseMode.Value = Utilities.ParseEnum<PhaseMode>(DeviceSettingProvider.Instance.PhaseMode.DeviceValue);
                    DeviceContext.Instance.SteadyState.PhaseMode.Text = "3-phase";
                }
                else if (phaseAngle == 90.0 || phaseAngle == 180.0)
                {
                    DeviceSettingProvider.Instance.PhaseMode.DeviceValue = "TWO";
                    DeviceSettingProvider.Instance.PhaseMode.Name = "2-phase";
                    // The 2-phase case sets the enum value directly instead of parsing "TWO".
                    DeviceContext.Instance.SteadyState.PhaseMode.Value = PowerSeries.Common.Enums.PhaseMode.Two;
                    DeviceContext.Instance.SteadyState.PhaseMode.Text = "2-phase";
                }
            }
            else
            {
                // Only the first spelling in each list is lowercased before comparing, so "ONE"
                // and "One" match. The other spellings, such as "onep" or "+1", must match exactly
                // as written.
                if (devicePhaseMode.ToLowerInvariant() == "one" || devicePhaseMode == "onep" || devicePhaseMode == "1" || devicePhaseMode == "+1")
                {
                    DeviceSettingProvider.Instance.PhaseMode.DeviceValue = "ONE";
                    DeviceSettingProvider.Instance.PhaseMode.Name = "1-phase";
                    DeviceContext.Instance.SteadyState.PhaseMode.Value = Utilities.ParseEnum<PhaseMode>(DeviceSettingProvider.Instance.PhaseMode.DeviceValue);
                    DeviceContext.Instance.SteadyState.PhaseMode.Text = "1-phase";
                }
                else if (devicePhaseMode.ToLowerInvariant() == "three" || devicePhaseMode == "threep" || devicePhaseMode == "thr" || devicePhaseMode == "3" || devicePhaseMode == "+3")
                {
                    if (phaseAngle == 120.0)
                    {
                        DeviceSettingProvider.Instance.PhaseMode.DeviceValue = "THREE";
                        DeviceSettingProvider.Instance.PhaseMode.Name = "3-phase";
                        DeviceContext.Instance.SteadyState.PhaseMode.Value = Utilities.ParseEnum<PhaseMode>(DeviceSettingProvider.Instance.PhaseMode.DeviceValue);
                        DeviceContext.Instance.SteadyState.PhaseMode.Text = "3-phase";
                    }
                    else if (phaseAngle == 90.0 || phaseAngle == 180.0)
                    {
                        DeviceSettingProvider.Instance.PhaseMode.DeviceValue = "TWO";
                        DeviceSettingProvider.Instance.PhaseMode.Name = "2-phase";
                        DeviceContext.Instance.SteadyState.PhaseMode.Value = PowerSeries.Common.Enums.PhaseMode.Two;
                        DeviceContext.Instance.SteadyState.PhaseMode.Text = "2-phase";
                    }
                }
            }
        }

        /// <summary>
        /// Voltage is updated first, then frequency, then current limit.
        /// </summary>
        private void UpdateSteadyStateContext_CurrLim_Freq_Volt_Limits_AfterDeviceRead()
        {
            UpdateSteadyStateContext_Voltage();
            UpdateSteadyStateContext_Frequency();
            UpdateSteadyStateContext_CurrentLimit_AfterDevice();
        }

        /// <summary>
        /// Frequency bounds come from the user limit entries in the configuration view model: the
        /// Low range entry gives Min and the High range entry gives Max. Both entries must exist,
        /// because FirstOrDefault returns null when none matches and reading CurrentValue would
        /// then throw NullReferenceException.
        /// </summary>
        private void UpdateSteadyStateContext_Frequency()
        {
            PowerSourceSettingRange smallerXLimits = this.configurationViewModel.FrequencyUserLimits.FirstOrDefault(x => x.RangeMode == RangeMode.Low);
            PowerSourceSettingRange BiggerXLimits = this.configurationViewModel.FrequencyUserLimits.FirstOrDefault(x => x.RangeMode == RangeMode.High);
            DeviceContext.Instance.SteadyState.Frequency.Max = BiggerXLimits.CurrentValue;
            DeviceContext.Instance.SteadyState.Frequency.Min = smallerXLimits.CurrentValue;
            double val = 0.0;
            // A missing or unreadable frequency reply becomes 0 before rounding.
            double.TryParse(DeviceSettingProvider.Instance.Frequency.DeviceValue, NumberStyles.Float, CultureInfo.InvariantCulture, out val);
            // The value is rounded to two decimals, so a reply of "400.126" is stored as 400.13.
            DeviceContext.Instance.SteadyState.Frequency.CurrentValue = Math.Round(val, 2);
        }
    }
}
