/*
 * Sends the screen's power-on settings to the device as a sequence of pons: commands, bracketed by
 * raising and lowering the busy flag on the UI thread. Plain values always go out. Choice lists go
 * through WriteCheckedOption, and per-phase values go through WritePerPhase, which uncouples and
 * then selects phases one by one. Some groups depend on the device: frequency goes out only
 * outside DC, waveforms only on the named product ranges, and operating-mode, load and sync
 * settings only when an operating mode string exists. FormatNumber formats every number with '.'
 * as the decimal separator.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using NorveRex.PresentationEntities;
using PowerSeries.Common.Enums;

namespace NorveRex.Views
{
    public partial class PowerSettingsViewController
    {
        /// <summary>
        /// Writes the power-on settings shown on the screen to the device: the counterpart of
        /// GetRalvaLixSettingsFromDevice, with the same commands, conditions and order. A choice list
        /// with nothing checked is not sent. The device busy flag is raised while the settings go out.
        /// </summary>
        public void SaveRalvaLixSetttingsToDevice()
        {
            // Invoke runs synchronously at Send priority, so the busy flag is raised and announced
            // before the first command goes out, even when this method runs off the UI thread.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                DeviceContext.Instance.IsDeviceBusy = true;
                controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy");
            }),
            System.Windows.Threading.DispatcherPriority.Send);

            // The product range ID is compared case-insensitively below to pick the
            // device-specific groups.
            string deviceProductRange = PowerSeries.Services.DeviceConfigurationService.DeviceDescriptionController.GetCurrentDeviceModel().ProductRangeID;

            // In DC mode pons:freq is skipped.
            if (DeviceContext.Instance.SteadyState.VoltageMode.Value != VoltageMode.DC)
            {
                communicationService.Write("pons:freq " + FormatNumber(viewModel.Frequency));
            }
            communicationService.Write("pons:volt " + FormatNumber(viewModel.Voltage));
            communicationService.Write("pons:curr " + FormatNumber(viewModel.CurrentLimit));
            // Each OVP level goes out only when its box is visible on the screen.
            if (viewModel.IsOVPLimitVisible)
            {
                communicationService.Write("pons:volt:prot:lev:lran " + FormatNumber(viewModel.OvpLrange));
            }
            if (viewModel.IsOvpHighLimitVisible)
            {
                communicationService.Write("pons:volt:prot:lev:hran " + FormatNumber(viewModel.OvpHrange));
            }

            WriteCheckedOption("pons:alc ", viewModel.AlcModes.FirstOrDefault(x => x.IsChecked));
            WriteCheckedOption("pons:volt:mode ", viewModel.VoltageModes.FirstOrDefault(x => x.IsChecked));
            var voltageRange = viewModel.VoltageRanges.FirstOrDefault(x => x.IsChecked);
            if (voltageRange != null)
            {
                // The range goes out by its display text, trimmed, not by an enum device name.
                communicationService.Write("pons:vrange " + voltageRange.Text.Trim());
            }
            WriteCheckedOption("pons:outp ", viewModel.OutputRelayStates.FirstOrDefault(x => x.IsChecked));
            WriteCheckedOption("pons:olo ", viewModel.ProtectionModes.FirstOrDefault(x => x.IsChecked));
            // Sense and reference modes go out only when the steady state marks them available.
            if (viewModel.SteadyState.SenseMode.IsAvailable)
            {
                WriteCheckedOption("pons:sens ", viewModel.SenseModes.FirstOrDefault(x => x.IsChecked));
            }
            if (viewModel.SteadyState.VoltageReferenceMode.IsAvailable)
            {
                WriteCheckedOption("pons:ref ", viewModel.ReferenceModes.FirstOrDefault(x => x.IsChecked));
            }
            if (DeviceContext.Instance.SteadyState.IsAdvOptFeatEnabled)
            {
                WriteCheckedOption("pons:wgr ", viewModel.WaveformGroups.FirstOrDefault(x => x.IsChecked));
            }

            var phaseMode = viewModel.PhaseModes.FirstOrDefault(x => x.IsChecked);
            if (phaseMode != null)
            {
                // The phase count goes out as the device value PHASE_MODE describes (1, 2 or 3); LAST by its name.
                communicationService.Write("pons:nout " + (phaseMode.Value == PONSPhaseMode.LAST ? phaseMode.Value.ToDeviceString() : ((int)phaseMode.Value).ToString(CultureInfo.InvariantCulture)));
            }
            // The phase count for the writes below: the checked mode's integer value, or maxPhases
            // when nothing is checked.
            int phases = phaseMode != null ? (int)phaseMode.Value : maxPhases;

            // One phase writes its waveform only; more phases are written one by one, uncoupled.
            int range = phases > 1 ? 3 : 1;
            // With range 3 the uncoupling comes first, so each nsel below addresses one phase. Two
            // phases still give range 3, so three waveforms are written.
            if (range > 1)
            {
                communicationService.Write("inst:coup none");
            }
            // Waveforms go out only when shown, and only for the four product ranges named; other
            // devices skip the block.
            if (viewModel.IsWaveFormVisible
                && (deviceProductRange.ToUpperInvariant() == "AST" || deviceProductRange.ToUpperInvariant() == "SEQUOIA"
                    || deviceProductRange.ToUpperInvariant() == "TAHOE" || deviceProductRange.ToUpperInvariant() == "PRIVONEX"))
            {
                for (int i = 0; i < range; i++)
                {
                    communicationService.Write("inst:nsel " + (i + 1).ToString(CultureInfo.InvariantCulture));
                    // The software's waveform names go out as the device's short names.
                    string waveform = viewModel.PhaseSelection[i].WaveformName;
                    // Names other than SINE, SQUARE and CLIPPED pass through as they are.
                    string deviceWaveform = waveform == "SINE" ? "sin" : waveform == "SQUARE" ? "squ" : waveform == "CLIPPED" ? "csin" : waveform;
                    communicationService.Write("pons:func " + deviceWaveform);
                    // Clipped sine also needs its THD level, sent right after the function for the
                    // same phase.
                    if (waveform == "CLIPPED")
                    {
                        communicationService.Write("pons:func:csin " + viewModel.PhaseSelection[i].ClippedSineTHD.ToString(CultureInfo.InvariantCulture));
                    }
                }
            }

            // Phase angle and clock mode go out for every device, outside the phase loop.
            communicationService.Write("pons:phase " + FormatNumber(viewModel.PhaseAngle));
            WriteCheckedOption("pons:cloc ", viewModel.ClockModes.FirstOrDefault(x => x.IsChecked));

            // The whole operating-mode group, including load and sync settings, is skipped when
            // the steady state has no operating mode string.
            if (DeviceContext.Instance.SteadyState.OperatingModeStr != string.Empty)
            {
                var operatingMode = viewModel.OperatingModes.FirstOrDefault(x => x.IsChecked);
                if (operatingMode != null)
                {
                    // The device's own names for the operating modes, as the read side maps them.
                    string deviceOperatingMode = operatingMode.Value == OperatingMode.ELoad ? "sinkeload"
                        : operatingMode.Value == OperatingMode.Grid ? "sinkgridsim"
                        : operatingMode.Value == OperatingMode.Source ? "powersupply" : operatingMode.Value.ToDeviceString();
                    communicationService.Write("pons:prog:mode " + deviceOperatingMode);

                    var eloadMode = viewModel.EloadModes.FirstOrDefault(x => x.IsChecked);
                    // The e-load submode goes out only when the operating mode is ELoad. RLC
                    // becomes imp, Power becomes pow, and any other choice becomes curr.
                    if (operatingMode.Value == OperatingMode.ELoad && eloadMode != null)
                    {
                        string deviceEloadMode = eloadMode.Value == ELoadMode.RLC ? "imp" : eloadMode.Value == ELoadMode.Power ? "pow" : "curr";
                        communicationService.Write("pons:prog:eload:mode " + deviceEloadMode);
                    }
                }

                WritePerPhase("pons:curr:phase ", phases, i => viewModel.PhaseSelection[i].PhaseShift);
                WritePerPhase("pons:curr:pf ", phases, i => viewModel.PhaseSelection[i].PowerFactor);
                WritePerPhase("pons:pow:real ", phases, i => viewModel.PhaseSelection[i].ActivePower);
                WritePerPhase("pons:pow:reac ", phases, i => viewModel.PhaseSelection[i].ReactivePower);

                // Resistive, inductive and capacitive load of each phase; -1 switches a component off.
                communicationService.Write("inst:coup none");
                communicationService.Write("inst:nsel 1");
                // All three phases get their load whatever the phase count, unlike the values sent
                // through WritePerPhase.
                communicationService.Write("pons:imp " + ImpedanceText(viewModel.IscheckRphaseA, viewModel.ResistiveLoadPhaseA, viewModel.IscheckLphaseA, viewModel.InductiveLoadPhaseA, viewModel.IscheckCphaseA, viewModel.CapacitiveLoadPhaseA));
                communicationService.Write("inst:nsel 2");
                communicationService.Write("pons:imp " + ImpedanceText(viewModel.IscheckRphaseB, viewModel.ResistiveLoadPhaseB, viewModel.IscheckLphaseB, viewModel.InductiveLoadPhaseB, viewModel.IscheckCphaseB, viewModel.CapacitiveLoadPhaseB));
                communicationService.Write("inst:nsel 3");
                communicationService.Write("pons:imp " + ImpedanceText(viewModel.IscheckRphaseC, viewModel.ResistiveLoadPhaseC, viewModel.IscheckLphaseC, viewModel.InductiveLoadPhaseC, viewModel.IscheckCphaseC, viewModel.CapacitiveLoadPhaseC));

                WritePerPhase("PONS:SYNC:VOLT ", phases, i => viewModel.PhaseSelection[i].SyncVolt);
                WritePerPhase("PONS:SYNC:PHASE ", phases, i => viewModel.PhaseSelection[i].SyncPhaseSeq);
                // Sync frequency is one value, sent after the per-phase sync writes with no phase
                // selected for it.
                communicationService.Write("PONS:SYNC:FREQ " + FormatNumber(viewModel.SyncFreq.CurrentValue));
            }

            // The IEC 413 class goes out only on Sequoia and only when its selection is shown; any
            // class other than the four named maps to none.
            if (deviceProductRange.ToUpperInvariant() == "SEQUOIA" && viewModel.IsIEC413SelectionVisible)
            {
                var iec413Class = viewModel.IEC413Classes.FirstOrDefault(x => x.IsChecked);
                if (iec413Class != null)
                {
                    // The device names the classes "1", "2", "3", "user" and "none".
                    string deviceClass = iec413Class.Value == EUTEMCClass_pons.Class1 ? "1"
                        : iec413Class.Value == EUTEMCClass_pons.Class2 ? "2"
                        : iec413Class.Value == EUTEMCClass_pons.Class3 ? "3"
                        : iec413Class.Value == EUTEMCClass_pons.UserX ? "user" : "none";
                    communicationService.Write("pons:iec413:class " + deviceClass);
                }
            }

            // The flag is lowered the same way it was raised, after the last command.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                DeviceContext.Instance.IsDeviceBusy = false;
                controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy");
            }),
            System.Windows.Threading.DispatcherPriority.Send);
        }

        /// <summary>
        /// Sends the command with the checked choice's device name; nothing when no choice is checked.
        /// </summary>
        private void WriteCheckedOption<T>(string command, OptionItem<T> option) where T : struct, Enum
        {
            if (option != null)
            {
                // The command prefix carries its own trailing space, and the value's device string
                // follows it.
                communicationService.Write(command + option.Value.ToDeviceString());
            }
        }

        /// <summary>
        /// Sends the command for phase 1 and, as far as the phase count goes, for phases 2 and 3, each
        /// selected uncoupled.
        /// </summary>
        private void WritePerPhase(string command, int phases, Func<int, double> value)
        {
            communicationService.Write("inst:coup none");
            // The count is clamped to 1..3: 0 writes phase 1 only, 2 writes phases 1 and 2, and
            // anything above 3 writes three phases.
            for (int i = 0; i < Math.Min(Math.Max(phases, 1), 3); i++)
            {
                communicationService.Write("inst:nsel " + (i + 1).ToString(CultureInfo.InvariantCulture));
                communicationService.Write(command + FormatNumber(value(i)));
            }
        }

        /// <summary>
        /// The "R,L,C" text of one phase's load, with -1 for a component that is not checked.
        /// </summary>
        private static string ImpedanceText(bool isR, PowerSourceSettingRange r, bool isL, PowerSourceSettingRange l, bool isC, PowerSourceSettingRange c)
        {
            // With R checked at 10, L unchecked and C checked at 0.5, the text is "10,-1,0.5".
            return (isR ? FormatNumber(r.CurrentValue) : "-1") + "," + (isL ? FormatNumber(l.CurrentValue) : "-1") + "," + (isC ? FormatNumber(c.CurrentValue) : "-1");
        }

        /// <summary>
        /// A number as the device reads it, with '.' as the decimal separator.
        /// </summary>
        private static string FormatNumber(double value)
        {
            // Invariant culture keeps '.' whatever the system culture: 1.5 stays "1.5", where a
            // comma culture would give "1,5".
            return value.ToString(CultureInfo.InvariantCulture);
        }
    }
}
