/*
 * Builds comma-separated voltage and time lists for a sequence of transient items, and also
 * handles aborting a run, restoring the output, grid edits, option changes and the initial column
 * setup for the switching-transients view. The list builders are filled by one call per item, in
 * list order, because later items read back the last voltage already written to a builder. They
 * share the controller's fields for device voltages and frequency, startPhaseIndex, phaseMode and
 * the stored steady-state values. Abort writes instrument commands through communicationService,
 * then either writes back the stored steady state or resets only the modes, and finally clears the
 * busy and running flags on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows;
using NorveRex.Controller;
using NorveRex.PresentationEntities;
using NorveRex.PresentationEntities.Enums;
using NorveRex.PresentationEntities.TransientListItem;
using PowerSeries.Common.Enums;
using PowerSeries.DeviceDescription;
using PowerSeries.Services;
using Telerik.Windows.Controls;
using Application = System.Windows.Application;
using System.Timers;



namespace NorveRex.Views.TestStandards.AirbusABD010018.Switching_Transients
{
    public partial class AirbusABD010018SwitchingTransientsViewController
    {
        #region "TransientList"

        /// <summary>
        /// Appends this item's voltage entries to the three per-phase builders, each entry followed
        /// by a comma. Surge/sag items add two entries per phase: the level, then the level to
        /// return to. Drop, step and sweep items add one computed level. Delay and frequency-only
        /// items carry the previous voltage forward. Any other type writes its own voltage or the
        /// device voltage. All numbers use the invariant culture, so the decimal separator is
        /// always a point.
        /// </summary>
        private void CreateVoltageList(StringBuilder voltABuilder, StringBuilder voltBBuilder, StringBuilder voltCBuilder,
            TransientListItem item)
        {
            // These doubles are used only by the percentage-mode drop/step/sweep path. Every other
            // path formats directly into strings.
            double voltA = 0.0;
            double voltB = 0.0;
            double voltC = 0.0;

            if (item.TransientType == TransientType.VoltageSurgeOrSag)
            {
                // The "1" strings hold the surge level and the "2" strings hold the level after
                // it. A "2" string that stays empty is still appended with a comma, so it becomes
                // an empty entry.
                string voltA2 = string.Empty;
                string voltB2 = string.Empty;
                string voltC2 = string.Empty;
                string voltA1 = string.Empty;
                string voltB1 = string.Empty;
                string voltC1 = string.Empty;

                // A checked DataModes[0] means item voltages are in volts. Otherwise they are
                // percentages.
                if (viewModel.DataModes[0].IsChecked) // Absolute data
                {
                    // In absolute mode the item's voltage is used as given, and a null falls back
                    // to the device voltage. Formatting with "0.0" uses the invariant culture.
                    voltA1 = ((item.VoltageA == null ? deviceVoltageA : (double)item.VoltageA)).ToString("0.0", System.Globalization.CultureInfo.InvariantCulture);
                    voltB1 = ((item.VoltageB == null ? deviceVoltageB : (double)item.VoltageB)).ToString("0.0", System.Globalization.CultureInfo.InvariantCulture);
                    voltC1 = ((item.VoltageC == null ? deviceVoltageC : (double)item.VoltageC)).ToString("0.0", System.Globalization.CultureInfo.InvariantCulture);
                }
                else
                {
                    // Percentage mode scales by the device voltage while the steady state is
                    // active, and by NominalVoltageTran otherwise. A null percentage gives 0.0.
                    // Example: deviceVoltageA 115 and VoltageA 50 give 115 * 0.5 = 57.5, written
                    // as "57.5".
                    if (viewModel.IsSteadyState)
                    {
                        voltA1 = (deviceVoltageA * ((item.VoltageA == null ? 0 : (double)item.VoltageA / 100.0))).ToString("0.0", System.Globalization.CultureInfo.InvariantCulture);
                        voltB1 = (deviceVoltageB * ((item.VoltageB == null ? 0 : (double)item.VoltageB / 100.0))).ToString("0.0", System.Globalization.CultureInfo.InvariantCulture);
                        voltC1 = (deviceVoltageC * ((item.VoltageC == null ? 0 : (double)item.VoltageC / 100.0))).ToString("0.0", System.Globalization.CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        voltA1 = (viewModel.NominalVoltageTran * ((item.VoltageA == null ? 0 : (double)item.VoltageA / 100.0))).ToString("0.0", System.Globalization.CultureInfo.InvariantCulture);
                        voltB1 = (viewModel.NominalVoltageTran * ((item.VoltageB == null ? 0 : (double)item.VoltageB / 100.0))).ToString("0.0", System.Globalization.CultureInfo.InvariantCulture);
                        voltC1 = (viewModel.NominalVoltageTran * ((item.VoltageC == null ? 0 : (double)item.VoltageC / 100.0))).ToString("0.0", System.Globalization.CultureInfo.InvariantCulture);
                    }
                }

                // The item at startPhaseIndex has no earlier entry to return to, so its return
                // level comes from the device or nominal voltage. IndexOf finds the first matching
                // position in the list.
                if (viewModel.TransientListItems.IndexOf(item) == startPhaseIndex)
                {
                    // Since steady state does not have any repeat, that why index is 0.
                    if (DeviceContext.Instance.SteadyState.Phases[0] != null)
                    {
                        // In absolute mode, and in percentage mode with steady state, the return
                        // level is the unscaled device voltage. Only a running transient uses
                        // NominalVoltageTran here.
                        if (viewModel.DataModes[0].IsChecked) // Absolute data
                        {
                            voltA2 = (deviceVoltageA).ToString("0.0", System.Globalization.CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            if (viewModel.IsSteadyState)
                            {
                                voltA2 = deviceVoltageA.ToString("0.0", System.Globalization.CultureInfo.InvariantCulture);
                            }
                            else
                            {
                                //Transient still running
                                voltA2 = viewModel.NominalVoltageTran.ToString("0.0", System.Globalization.CultureInfo.InvariantCulture);
                            }
                        }

                    }
                    // Phases B and C repeat phase A's choice, each checked against its own
                    // steady-state phase entry.
                    if (DeviceContext.Instance.SteadyState.Phases[1] != null)
                    {
                        if (viewModel.DataModes[0].IsChecked) // Absolute data
                        {
                            voltB2 = (deviceVoltageB).ToString("0.0", System.Globalization.CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            if (viewModel.IsSteadyState)
                            {
                                voltB2 = deviceVoltageB.ToString("0.0", System.Globalization.CultureInfo.InvariantCulture);
                            }
                            else
                            {
                                //Transient still running
                                voltB2 = viewModel.NominalVoltageTran.ToString("0.0", System.Globalization.CultureInfo.InvariantCulture);
                            }
                        }

                    }
                    if (DeviceContext.Instance.SteadyState.Phases[2] != null)
                    {
                        if (viewModel.DataModes[0].IsChecked) // Absolute data
                        {
                            voltC2 = (deviceVoltageC).ToString("0.0", System.Globalization.CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            if (viewModel.IsSteadyState)
                            {
                                voltC2 = deviceVoltageC.ToString("0.0", System.Globalization.CultureInfo.InvariantCulture);
                            }
                            else
                            {
                                //Transient still running
                                voltC2 = viewModel.NominalVoltageTran.ToString("0.0", System.Globalization.CultureInfo.InvariantCulture);
                            }
                        }

                    }
                }
                else
                {
                    //Previous Voltage

                    string[] items = voltABuilder.ToString().Replace("LIST:VOLT ", string.Empty).Split(',');
                    if (items != null)
                    {
                        // After the "LIST:VOLT " prefix is stripped and the text is split on
                        // commas, the last element is the empty text after the trailing comma.
                        // Count() - 2 therefore picks the last value written. Example: "LIST:VOLT
                        // 115.0,57.5," splits into "115.0", "57.5" and "", giving "57.5". The
                        // builder must already hold at least one entry.
                        voltA2 = items[items.Count() - 2];
                    }

                    // Each phase reads its own builder, so each phase returns to its own last
                    // level.
                    items = items = voltBBuilder.ToString().Replace("LIST:VOLT ", string.Empty).Split(',');
                    if (items != null)
                    {
                        voltB2 = items[items.Count() - 2];
                    }
                    items = items = voltCBuilder.ToString().Replace("LIST:VOLT ", string.Empty).Split(',');
                    if (items != null)
                    {
                        voltC2 = items[items.Count() - 2];
                    }
                }
                // The surge level goes first and the return level second. This matches the order
                // of the dwell and delay time entries that CreateTimeList appends for surge/sag
                // items.
                voltABuilder.Append(voltA1 + ",");

                voltBBuilder.Append(voltB1 + ",");
                voltCBuilder.Append(voltC1 + ",");
                voltABuilder.Append(voltA2 + ",");
                voltBBuilder.Append(voltB2 + ",");
                voltCBuilder.Append(voltC2 + ",");
            }
            else if (item.TransientType == TransientType.VoltageDrop ||
                     item.TransientType == TransientType.VoltageFrequencyStep ||
                     item.TransientType == TransientType.VoltageFrequencySweep ||
                     item.TransientType == TransientType.VoltageStep ||
                     item.TransientType == TransientType.VoltageSweep)
            {
                // Absolute mode for drop, step and sweep writes the item voltage, or the device
                // voltage when the item voltage is null.
                if (viewModel.DataModes[0].IsChecked) // Absolute data
                {
                    var voltA1 = ((item.VoltageA == null ? deviceVoltageA : (double)item.VoltageA)).ToString("0.0", System.Globalization.CultureInfo.InvariantCulture);
                    var voltB1 = ((item.VoltageB == null ? deviceVoltageB : (double)item.VoltageB)).ToString("0.0", System.Globalization.CultureInfo.InvariantCulture);
                    var voltC1 = ((item.VoltageC == null ? deviceVoltageC : (double)item.VoltageC)).ToString("0.0", System.Globalization.CultureInfo.InvariantCulture);

                    // In absolute mode a voltage drop always writes zero, as the integer text "0"
                    // rather than "0.0".
                    if(item.TransientType==TransientType.VoltageDrop)
                    {
                        voltA1 = 0.ToString();
                        voltB1 = 0.ToString();
                        voltC1 = 0.ToString();
                    }

                    voltABuilder.Append(voltA1 + ",");
                    voltBBuilder.Append(voltB1 + ",");
                    voltCBuilder.Append(voltC1 + ",");

                }
                else
                {
                    // In percentage mode a drop writes 0.0 for every phase, because voltB and
                    // voltC keep their initial 0.0.
                    if (item.TransientType == TransientType.VoltageDrop)
                    {
                        voltA = 0;
                        voltA = 0;
                        voltA = 0;
                    }
                    else if (viewModel.IsSteadyState)
                    {
                        // Same scaling as the surge branch: the device voltage during steady
                        // state, NominalVoltageTran otherwise. A null percentage gives 0.
                        voltA = deviceVoltageA * ((item.VoltageA == null ? 0 : (double)item.VoltageA / 100.0));
                        voltB = deviceVoltageB * ((item.VoltageB == null ? 0 : (double)item.VoltageB / 100.0));
                        voltC = deviceVoltageC * ((item.VoltageC == null ? 0 : (double)item.VoltageC / 100.0));
                    }
                    else
                    {
                        voltA = viewModel.NominalVoltageTran * ((item.VoltageA == null ? 0 : (double)item.VoltageA / 100.0));
                        voltB = viewModel.NominalVoltageTran * ((item.VoltageB == null ? 0 : (double)item.VoltageB / 100.0));
                        voltC = viewModel.NominalVoltageTran * ((item.VoltageC == null ? 0 : (double)item.VoltageC / 100.0));
                    }

                    // One entry per phase, so these types take one time slot.
                    voltABuilder.Append(voltA.ToString("0.0", System.Globalization.CultureInfo.InvariantCulture) + ",");
                    voltBBuilder.Append(voltB.ToString("0.0", System.Globalization.CultureInfo.InvariantCulture) + ",");
                    voltCBuilder.Append(voltC.ToString("0.0", System.Globalization.CultureInfo.InvariantCulture) + ",");
                }

            }

            else if (item.TransientType == TransientType.Delay ||
                     item.TransientType == TransientType.FrequencySweep ||
                     item.TransientType == TransientType.FrequencyStep ||
                     item.TransientType == TransientType.FrequencySurgeOrSag)
            {
                // Delay and frequency-only items keep the voltage unchanged. The start item writes
                // the device voltage for each phase; later items repeat that phase's last value.
                if (viewModel.TransientListItems.IndexOf(item) == startPhaseIndex)
                {
                    // Since steady state does not have any repeat, that why index is 0.
                    if (DeviceContext.Instance.SteadyState.Phases[0] != null)
                    {
                        // As in the surge branch, a phase whose steady state is null gets an
                        // empty entry, so that phase's list stays aligned.
                        voltABuilder.Append(deviceVoltageA.ToString("0.0", System.Globalization.CultureInfo.InvariantCulture) + ",");
                    }
                    else
                    {
                        voltABuilder.Append(",");
                    }

                    if (DeviceContext.Instance.SteadyState.Phases[1] != null)
                    {
                        voltBBuilder.Append(deviceVoltageB.ToString("0.0", System.Globalization.CultureInfo.InvariantCulture) + ",");
                    }
                    else
                    {
                        voltBBuilder.Append(",");
                    }

                    if (DeviceContext.Instance.SteadyState.Phases[2] != null)
                    {
                        voltCBuilder.Append(deviceVoltageC.ToString("0.0", System.Globalization.CultureInfo.InvariantCulture) + ",");
                    }
                    else
                    {
                        voltCBuilder.Append(",");
                    }
                }
                else
                {
                    string[] voltVal = voltABuilder.ToString().Replace("LIST:VOLT ", string.Empty).Split(',');
                    if (voltVal != null)
                    {
                        // This is the same Count() - 2 read-back used in the surge branch.
                        string voltValC = voltVal[voltVal.Count()-2];
                        voltABuilder.Append(voltValC + ",");
                        // A frequency surge/sag repeats the value a second time, giving one
                        // voltage per time entry, because CreateTimeList writes both a dwell and a
                        // delay entry for it.
                        if (item.TransientType == TransientType.FrequencySurgeOrSag)
                        {
                            voltABuilder.Append(voltValC + ",");
                        }
                    }
                    voltVal = voltVal = voltBBuilder.ToString().Replace("LIST:VOLT ", string.Empty).Split(',');
                    if (voltVal != null)
                    {
                        string voltValC = voltVal[voltVal.Count() - 2];
                        voltBBuilder.Append(voltValC + ",");
                        if (item.TransientType == TransientType.FrequencySurgeOrSag)
                        {
                            voltBBuilder.Append(voltValC + ",");
                        }
                    }
                    voltVal = voltVal = voltCBuilder.ToString().Replace("LIST:VOLT ", string.Empty).Split(',');
                    if (voltVal != null)
                    {
                        string voltValC = voltVal[voltVal.Count() - 2];
                        voltCBuilder.Append(voltValC + ",");
                        if (item.TransientType == TransientType.FrequencySurgeOrSag)
                        {
                            voltCBuilder.Append(voltValC + ",");
                        }
                    }

                }
            }
            else
            {
                // Any other type uses the item voltage as an absolute value regardless of data
                // mode, and falls back to the device voltage when it is null.
                voltABuilder.Append((item.VoltageA == null ? deviceVoltageA.ToString("0.0", System.Globalization.CultureInfo.InvariantCulture) : ((double)item.VoltageA).ToString("0.0", System.Globalization.CultureInfo.InvariantCulture)) + ",");
                voltBBuilder.Append((item.VoltageB == null ? deviceVoltageB.ToString("0.0", System.Globalization.CultureInfo.InvariantCulture) : ((double)item.VoltageB).ToString("0.0", System.Globalization.CultureInfo.InvariantCulture)) + ",");
                voltCBuilder.Append((item.VoltageC == null ? deviceVoltageC.ToString("0.0", System.Globalization.CultureInfo.InvariantCulture) : ((double)item.VoltageC).ToString("0.0", System.Globalization.CultureInfo.InvariantCulture)) + ",");
            }

        }

        /// <summary>
        /// Appends this item's time entries in seconds, with three decimals and a trailing comma.
        /// Surge/sag items get a dwell entry plus a separate delay entry; all other types get one
        /// entry of dwell plus delay.
        /// </summary>
        private void CreateTimeList(StringBuilder dwellTimeBuilder, TransientListItem item)
        {
            double freq = 0.0;
            double time = 0.0;
            double totalTime = 0.0;
            double dwellTime = 0.001;
            // For most types the delay is folded into the single dwell entry. Surge/sag items keep
            // only DwellTime here and write DelayTime as their second entry further down.
            dwellTime = item.DwellTime + item.DelayTime;
            if (item.TransientType == TransientType.VoltageSurgeOrSag || item.TransientType == TransientType.FrequencySurgeOrSag)
            {
                dwellTime = item.DwellTime;
            }
            // In cycle mode the count of cycles is divided by a frequency to give seconds.
            // Example: 20 cycles at 400 Hz give 0.05, written as "0.050".
            if (viewModel.IsTimeInCycles)
            {
                if (viewModel.DataModes[0].IsChecked)
                {
                    // Absolute mode divides by deviceFrequency as a value in hertz.
                    freq = deviceFrequency;
                    time = dwellTime / (Convert.ToDouble((deviceFrequency).ToString(System.Globalization.CultureInfo.InvariantCulture), System.Globalization.CultureInfo.InvariantCulture));

                }
                else
                {
                    if (viewModel.IsSteadyState)
                    {
                        // In percentage mode deviceFrequency is a percentage of either the
                        // steady-state frequency or the nominal frequency. Example: a 400 Hz
                        // nominal frequency and a deviceFrequency of 50 give 200 Hz.
                        freq = DeviceContext.Instance.SteadyState.Frequency.CurrentValue * (deviceFrequency / 100.0);
                    }
                    else
                    {
                        freq = viewModel.NominalFrequency * (deviceFrequency / 100.0);
                    }
                    time = dwellTime / (freq);
                }
                // Math.Round with three digits uses round-half-to-even by default, and the "0.000"
                // format pads the result. For example, 0.05 becomes "0.050".
                dwellTimeBuilder.Append(Math.Round(time, 3).ToString("0.000", System.Globalization.CultureInfo.InvariantCulture) + ",");
            }
            else
            {
                // Outside cycle mode the item times are taken as seconds already.
                dwellTimeBuilder.Append(Math.Round(dwellTime, 3).ToString("0.000", System.Globalization.CultureInfo.InvariantCulture) + ",");
            }
            if (item.TransientType == TransientType.VoltageSurgeOrSag || item.TransientType == TransientType.FrequencySurgeOrSag)
            {
                // The delay entry is written in seconds, converted from cycles in cycle mode, and
                // is not rounded.
                dwellTimeBuilder.Append((viewModel.IsTimeInCycles ? item.DelayTime / freq : item.DelayTime).ToString("0.000", System.Globalization.CultureInfo.InvariantCulture) + ",");
            }
            if (item.Repeat > 0)
            {
                if (viewModel.IsTimeInCycles)
                {
                    totalTime += time * item.Repeat;
                }
                else
                {
                    totalTime += dwellTime * item.Repeat;
                }
            }
            else
            {
                if (viewModel.IsTimeInCycles)
                {
                    totalTime += time;
                }
                else
                {
                    totalTime += dwellTime;
                }
            }
        }
        #endregion

        /// <summary>
        /// Stops a running transient. It first sends abort, then restores either the steady-state
        /// settings or only the fixed modes, and then clears the run and busy flags. The abort
        /// command goes out before any restore commands.
        /// </summary>
        private void OnAbortTransient()
        {
            //Restart fm status
            controller.SetFMStatusToRestart();
            //don't care of idle or not, i know when user clicks on abort paraent is running
            //send abort and return to variable
            communicationService.Write("abort");

            // Only for N options N7 to N11, and only once a test device setting is selected, the
            // frequency is updated with UpdateFrequency(false) before the output is restored.
            if((ViewModel.Selected_N_Option == N_OptionsEnum.N7)||
                (ViewModel.Selected_N_Option == N_OptionsEnum.N8)||
                (ViewModel.Selected_N_Option == N_OptionsEnum.N9)||
                (ViewModel.Selected_N_Option == N_OptionsEnum.N10)||
                (ViewModel.Selected_N_Option == N_OptionsEnum.N11))
            {
                if(ViewModel.SelectedTestDeviceSetting != null)
                {
                    UpdateFrequency(false);
                }
            }

            // IsReturnToSteadyStateSettings chooses between writing back the stored voltages,
            // waveforms and frequency, or just resetting the modes.
            if (viewModel.IsReturnToSteadyState)
            {
                ReturnToSteadyStateSettings();
            }
            else
            {
                EndTransient();
            }

            // IsTransientAborted stays set after this method returns. The device is marked free
            // before the UI-thread work below runs.
            viewModel.IsTransientNotRunning = true;
            viewModel.IsTransientAborted = true;
            DeviceContext.Instance.IsDeviceBusy = false;

            // Dispatcher.Invoke runs synchronously on the UI thread at Send priority. The running
            // flag, timer stop and IsDeviceBusy notification therefore take effect before this
            // method returns.
            Application.Current.Dispatcher.Invoke(() =>
            {
                viewModel.IsTransientRunning = false;

                if (transientTimer != null)
                {
                    transientTimer.Stop();
                }
                controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy");
            }, System.Windows.Threading.DispatcherPriority.Send);
        }

        /// <summary>
        /// Returns the output to fixed voltage and frequency modes without writing any voltage or
        /// frequency values. Coupling is off while each channel is addressed, then set back to all.
        /// </summary>
        private void EndTransient()
        {
            //Set output coupling to zero
            communicationService.Write("inst:coup none");

            //Set output phase mode to current selection
            if (phaseMode == PowerSeries.Common.Enums.PhaseMode.Single)
            {
                // Single phase mode addresses channel 1 only.
                communicationService.Write("inst:nsel 1;:volt:mode fix");
            }
            else if (phaseMode == PowerSeries.Common.Enums.PhaseMode.Triple)
            {
                // Triple mode addresses channels 1 and 3 but not 2, as ReturnToSteadyStateSettings
                // does. Three mode addresses all three channels.
                communicationService.Write("inst:nsel 1;:volt:mode fix");
                communicationService.Write("inst:nsel 3;:volt:mode fix");
            }
            else if (phaseMode == PowerSeries.Common.Enums.PhaseMode.Three)
            {
                communicationService.Write("inst:nsel 1;:volt:mode fix");
                communicationService.Write("inst:nsel 2;:volt:mode fix");
                communicationService.Write("inst:nsel 3;:volt:mode fix");
            }

            // Set output coupling to current selection
            communicationService.Write("inst:coup all");

            //Restore frequency mode
            communicationService.Write("freq:mode fix");

            //RestoreSlewMode
            communicationService.Write("freq:slew:mode fix");

            //Restore voltage mode
            communicationService.Write("volt:mode fix");

            //RestoreSlewMode
            communicationService.Write("volt:slew:mode fix");
        }

        /// <summary>
        /// Writes the stored steady-state voltage, and for AC the waveform, back to each phase with
        /// coupling off. Coupling is then re-enabled, and the frequency is restored, for all phases,
        /// only in AC mode.
        /// </summary>
        private void ReturnToSteadyStateSettings()
        {
            // Coupling stays off while each channel is selected with inst:nsel, and is set back to
            // all after the per-channel writes.
            communicationService.Write("inst:coup none");

            //Output Voltage For A
            if (steadyStateVoltMode == PowerSeries.Common.Enums.VoltageMode.Dc) // DC
            {
                // DC writes volt:dc with no waveform. AC writes volt:ac and then selects the
                // stored waveform with func. Values use invariant-culture text, so the decimal
                // separator is a point.
                communicationService.Write("inst:nsel 1;" +
                                  ":volt:mode fix;" +
                                  ":volt:dc " + steadyStateVoltA.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
            else // AC
            {
                communicationService.Write("inst:nsel 1;" +
                                  ":volt:mode fix;" +
                                  ":volt:ac " + steadyStateVoltA.ToString(System.Globalization.CultureInfo.InvariantCulture) +
                                  ";:func " + steadyStateWaveformA);
            }

            // Channels 2 and 3 are written only in Triple or Three mode. Single mode stops after
            // channel 1.
            if (phaseMode == PowerSeries.Common.Enums.PhaseMode.Triple
                    || phaseMode == PowerSeries.Common.Enums.PhaseMode.Three)//For B and C
            {
                //Output Voltage For B
                if (phaseMode != PowerSeries.Common.Enums.PhaseMode.Triple)
                {
                    // In Triple mode channel 2 is skipped; only Three mode writes it.
                    if (steadyStateVoltMode == PowerSeries.Common.Enums.VoltageMode.Dc) // DC
                    {
                        communicationService.Write("inst:nsel 2;" +
                                          ":volt:mode fix;" +
                                          ":volt:dc " + steadyStateVoltB.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    }
                    else // AC
                    {
                        communicationService.Write("inst:nsel 2;" +
                                          ":volt:mode fix;" +
                                          ":volt:ac " + steadyStateVoltB.ToString(System.Globalization.CultureInfo.InvariantCulture) +
                                          ";:func " + steadyStateWaveformB);
                    }
                }

                //Output Voltage For C
                if (steadyStateVoltMode == PowerSeries.Common.Enums.VoltageMode.Dc) // DC
                {
                    communicationService.Write("inst:nsel 3;" +
                                      ":volt:mode fix;" +
                                      ":volt:dc " + steadyStateVoltC.ToString(System.Globalization.CultureInfo.InvariantCulture));
                }
                else // AC
                {
                    communicationService.Write("inst:nsel 3;" +
                                      ":volt:mode fix;" +
                                      ":volt:ac " + steadyStateVoltC.ToString(System.Globalization.CultureInfo.InvariantCulture) +
                                      ";:func " + steadyStateWaveformC);
                }
            }

            communicationService.Write("inst:coup all");
            // In DC, only the voltage modes below are reset. The stored frequency and its slew
            // mode are written only for AC.
            if (steadyStateVoltMode != VoltageMode.Dc)
            {
                communicationService.Write("freq:mode fix;" +
                                  ":freq " + steadyStateFreq.ToString(System.Globalization.CultureInfo.InvariantCulture));
                communicationService.Write("freq:slew:mode fix");
            }

            // These run in both DC and AC.
            communicationService.Write("volt:mode fix");
            communicationService.Write("volt:slew:mode fix");

        }

        /// <summary>
        /// Re-evaluates the run gate after a cell edit. IsTransientNotRunning becomes true only if
        /// the DwellTime values add up to more than zero. An empty list sums to 0 and sets it
        /// false.
        /// </summary>
        private void TransientGrid_CellEditEnded(object sender, GridViewCellEditEndedEventArgs e)
        {
            //Checked the cell has been changed or not
            if (e.OldData != e.NewData)
            {
                if (viewModel.TransientListItems.Sum(x => x.DwellTime) > 0.0)
                {
                    viewModel.IsTransientNotRunning = true;
                }
                else
                {
                    viewModel.IsTransientNotRunning = false;
                }
            }
        }

        /// <summary>
        /// Fills each phase's null or empty waveform with the first entry of the steady-state
        /// waveform list. Waveforms that are already set are kept, and nothing changes when that
        /// list is null or empty.
        /// </summary>
        private void SelectDefaultWaveform(TransientListItem item)
        {
            if (item.FunctionA == null || item.FunctionA == string.Empty)
            {
                if (DeviceContext.Instance.SteadyState.WaveformList != null && DeviceContext.Instance.SteadyState.WaveformList.Count > 0)
                {
                    item.FunctionA = DeviceContext.Instance.SteadyState.WaveformList[0];
                }
            }
            if (item.FunctionB == null || item.FunctionB == string.Empty)
            {
                if (DeviceContext.Instance.SteadyState.WaveformList != null && DeviceContext.Instance.SteadyState.WaveformList.Count > 0)
                {
                    item.FunctionB = DeviceContext.Instance.SteadyState.WaveformList[0];
                }
            }
            if (item.FunctionC == null || item.FunctionC == string.Empty)
            {
                if (DeviceContext.Instance.SteadyState.WaveformList != null && DeviceContext.Instance.SteadyState.WaveformList.Count > 0)
                {
                    item.FunctionC = DeviceContext.Instance.SteadyState.WaveformList[0];
                }
            }
        }

        /// <summary>
        /// This is used to get selected options details n option
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void N_Options_ItemPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only a checked option is stored and triggers UpdateTransientsView. A change on an
            // unchecked option returns without any update.
            OptionItem<N_OptionsEnum> option = sender as OptionItem<N_OptionsEnum>;
            if (option.IsChecked)
            {
                viewModel.SelectedN_Option = option;
            }
            else
            {
                return;
            }
            UpdateTransientsView();
        }

        /// <summary>
        /// Based on selection of N Option and Hardware this method called
        /// </summary>
        public void UpdateTransientsView()
        {
            // The N option text is trimmed before it is stored; a blank or whitespace-only text
            // counts as no selection.
            string selectedNOption = string.Empty;
            if (viewModel.SelectedN_Option != null && !string.IsNullOrEmpty(viewModel.SelectedN_Option.Text.Trim()))
            {
                selectedNOption = viewModel.SelectedN_Option.Text.Trim();
            }

            string selectedTransparencyTest = string.Empty;
            if (viewModel.SelectedTranparencyTest != null && !string.IsNullOrEmpty(viewModel.SelectedTranparencyTest.Text.Trim()))
            {
                selectedTransparencyTest = viewModel.SelectedTranparencyTest.Text;
            }

            // Only when both an N option and a transparency test are chosen are the table, panel
            // and N selection hidden. Otherwise these flags stay as they were.
            if (!string.IsNullOrEmpty(selectedNOption) && !string.IsNullOrEmpty(selectedTransparencyTest))
            {
                viewModel.IsTransientTableVisible = false;
                viewModel.IsTransientPanelVisible = false;
                viewModel.IsTransientPanelNotVisible = true;
                viewModel.IsNSelectionVisible = false;
            }
        }

        /// <summary>
        /// Stores the checked phase as the selected phase and updates
        /// the transient list for the phase change.
        /// </summary>
        /// <param name="sender"></param>

        private void Phases_ItemPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Unlike the N options, the transient update runs whether this option was checked or
            // unchecked. SelectedPhase changes only when it is checked.
            OptionItem<NorveRex.PresentationEntities.Phase> option = sender as OptionItem<NorveRex.PresentationEntities.Phase>;
            if (option.IsChecked)
            {
                viewModel.SelectedPhase = option;
            }
            UpdateTransientsOnPhaseChange(sender, e);
        }

        /// <summary>
        /// This method initialize all controlled in this plugin
        /// </summary>
        public void Initialize()
        {
            InitGrid();
            InitGraph();

            //Set visibility of tabs
            VisibilityOfTabs();

            // The function-column setup that follows reads which phases are checked, so it runs
            // after these visibility calls.
            SetPhaseVisibility();

            //This method is called to intialize transient columns
            InitFunctionColumnsTransients();
        }

        /// <summary>
        /// Sets the waveform function columns and the AC flags from the steady state. They are
        /// hidden in DC, hidden in AC without the advanced option feature, and otherwise shown for
        /// each checked phase. Columns of unchecked phases are not hidden in that last case and
        /// keep their earlier visibility.
        /// </summary>
        public void InitFunctionColumnsTransients()
        {
            //Clear selected and assinged values for columns functions and initilize with default value to avoid errors while operations.
            if (DeviceContext.Instance.SteadyState.VoltageMode.Value == PowerSeries.Common.Enums.VoltageMode.Dc)
            {
                // In DC there is no frequency or waveform to choose, so both flags are false.
                viewModel.IsFrequecySelected = false;
                viewModel.IsACMode = false;

                ViewModel.TransientColumns["FunctionA"].IsVisible = false;
                ViewModel.TransientColumns["FunctionB"].IsVisible = false;
                ViewModel.TransientColumns["FunctionC"].IsVisible = false;

            }
            else
            {
                // In AC without the advanced option feature, waveforms cannot be picked per step
                // and all three columns stay hidden.
                if (DeviceContext.Instance.SteadyState.IsAdvOptFeatEnabled == false)
                {
                    ViewModel.TransientColumns["FunctionA"].IsVisible = false;
                    ViewModel.TransientColumns["FunctionB"].IsVisible = false;
                    ViewModel.TransientColumns["FunctionC"].IsVisible = false;
                }
                else
                {
                    //Getting the phase which are checked
                    IEnumerable<OptionItem<NorveRex.PresentationEntities.Phase>> verificationOutPhases = viewModel.Phases.Where(x => x.IsChecked == true);
                    if (verificationOutPhases != null)
                    {
                        // Each checked phase shows only its own column; phases A, B and C map to
                        // FunctionA, FunctionB and FunctionC.
                        verificationOutPhases.ToList().ForEach(phase =>
                        {
                            if (phase.Value == NorveRex.PresentationEntities.Phase.A)
                            {
                                ViewModel.TransientColumns["FunctionA"].IsVisible = true;
                            }
                            else if (phase.Value == NorveRex.PresentationEntities.Phase.B)
                            {
                                ViewModel.TransientColumns["FunctionB"].IsVisible = true;
                            }
                            else if (phase.Value == NorveRex.PresentationEntities.Phase.C)
                            {
                                ViewModel.TransientColumns["FunctionC"].IsVisible = true;
                            }
                        });
                    }

                }
                // Both flags are true in every AC case, whether or not any column was shown.
                viewModel.IsFrequecySelected = true;
                viewModel.IsACMode = true;
            }
        }
    }
}
