/*
 * Reads the instrument's power-on settings into the settings view model. One method sends a fixed
 * sequence of "pons:" queries through communicationService.Read and accepts a reply only if the
 * read succeeded, the reply is non-empty and it does not contain "No Error". An accepted reply is
 * either parsed as an invariant-culture number into a viewModel property or used to check one
 * option in a selection list and uncheck the rest. Some queries depend on flags in viewModel and
 * DeviceContext.Instance and on the product-range ID read at the start. The phase-count reply sets
 * the shared maxPhases field, which decides how many channels are selected with "inst:nsel" for
 * the per-phase reads that follow, so that reply has to be read before the waveform loop and the
 * operating-mode block.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using PowerSeries.Common.Enums;
using PowerSeries.Core.Mvvm.Helpers;
using PowerSeries.DeviceDescription.Entities;
using PowerSeries.UiPlugin.Core;
using NorveRex.PresentationEntities;

using PowerSeries.Services;

namespace NorveRex.Views
{
    public partial class PowerSettingsViewController : IViewController
    {
        #region Method

        /// <summary>
        ///     Query from the device for the Power On settings such as Voltage,Frequency.
        /// </summary>
        public void GetRalvaLixSettingsFromDevice()
        {
            // Each query below reassigns this one variable, so the text passed to Read is always
            // whatever was assigned most recently.
            var strCommand = string.Empty;
            // Read once and compared later, in upper case, to decide whether the per-phase
            // waveform query and the class query at the end are sent at all.
            string deviceProductRange =  PowerSeries.Services.DeviceConfigurationService.DeviceDescriptionController.GetCurrentDeviceModel().ProductRangeID;

            #region Steady State Settings

            #region Query Steady State Freq

            // The mode tested here is the cached steady-state value in DeviceContext. The
            // "pons:volt:mode?" reply read further down only updates viewModel.VoltageModes, so it
            // has no effect on this check during the same pass.
            if (DeviceContext.Instance.SteadyState.VoltageMode.Value != VoltageMode.DC)
            {
                // Steady-state frequency query, sent only for non-DC modes.
                strCommand = "pons:freq?";
                // The result exposes IsOperationSuccessful and DeviceValue. Every block in this
                // method tests both before using the value.
                var freqRes = communicationService.Read(strCommand);

                // This three-part test is used for nearly every reply in the method. A failed
                // read, an empty reply or a status text containing "No Error" all skip the block
                // and leave the view-model value unchanged.
                if (freqRes.IsOperationSuccessful && !string.IsNullOrEmpty(freqRes.DeviceValue) && !freqRes.DeviceValue.Contains("No Error"))
                {
                    // Double.Parse with invariant culture always treats '.' as the decimal point,
                    // so "50.5" is read as 50.5 on any PC locale. Text that is not a number throws
                    // here.
                    viewModel.Frequency = Double.Parse(freqRes.DeviceValue,(IFormatProvider)CultureInfo.InvariantCulture);
                    // Limits the parsed value to the device's steady-state frequency range. With
                    // Min 40 and Max 500, a reply of 600 is stored as 500 and a reply of 30 as 40.
                    // A value inside the range is kept as parsed.
                    if (viewModel.Frequency > DeviceContext.Instance.SteadyState.Frequency.Max)
                    {
                        // Upper bound applied.
                        viewModel.Frequency = DeviceContext.Instance.SteadyState.Frequency.Max;
                    }
                    else if (viewModel.Frequency < DeviceContext.Instance.SteadyState.Frequency.Min)
                    {
                        // Lower bound applied.
                        viewModel.Frequency = DeviceContext.Instance.SteadyState.Frequency.Min;
                    }
                }
            }

            #endregion

            #region Query Steady State Voltage

            // Steady-state voltage query. Unlike frequency, the parsed value is stored without
            // clamping.
            strCommand = "pons:volt?";
            // A separate result variable per query keeps each reply apart from the others.
            var steadyVoltRes = communicationService.Read(strCommand);
            if (steadyVoltRes.IsOperationSuccessful && !String.IsNullOrEmpty(steadyVoltRes.DeviceValue) && !steadyVoltRes.DeviceValue.Contains("No Error"))
            {
                // Written straight to viewModel.Voltage. Any range check is left to the view
                // model.
                viewModel.Voltage = Double.Parse(steadyVoltRes.DeviceValue,(IFormatProvider)CultureInfo.InvariantCulture);
            }
            #endregion

            #region Query Steady State Current Limit

            // Steady-state current-limit query, handled the same way as voltage.
            strCommand = "pons:curr?";
            var steadyCurrRes = communicationService.Read(strCommand);
            if (steadyCurrRes.IsOperationSuccessful && !string.IsNullOrEmpty(steadyCurrRes.DeviceValue) && !steadyCurrRes.DeviceValue.Contains("No Error"))
            {
                // Stored without clamping, parsed with invariant culture.
                viewModel.CurrentLimit = Double.Parse(steadyCurrRes.DeviceValue,(IFormatProvider)CultureInfo.InvariantCulture);
            }
            #endregion

            #region Query OVP Limit

            // The low-range over-voltage limit is queried only when the view shows that field, so
            // a hidden field keeps its current value.
            if (viewModel.IsOVPLimitVisible)
            {
                // Low-range OVP level query.
                strCommand = "pons:volt:prot:lev:lran?";
                // The reply object is named respect. The same name is declared again in the next
                // block, which is legal because each declaration is scoped to its own if block.
                var respect = communicationService.Read(strCommand);
                if (respect.IsOperationSuccessful && !string.IsNullOrEmpty(respect.DeviceValue) && !respect.DeviceValue.Contains("No Error"))
                {
                    // Stored into OvpLrange.
                    viewModel.OvpLrange = Double.Parse(respect.DeviceValue, (IFormatProvider)CultureInfo.InvariantCulture);
                }
            }

            #endregion

            #region Query OVP High Limit

            // Same pattern as the low range, gated by the visibility of the high-range field.
            if (viewModel.IsOvpHighLimitVisible)
            {
                // High-range OVP level query.
                strCommand = "pons:volt:prot:lev:hran?";
                var respect = communicationService.Read(strCommand);
                if (respect.IsOperationSuccessful && !string.IsNullOrEmpty(respect.DeviceValue) && !respect.DeviceValue.Contains("No Error"))
                {
                    // Stored into OvpHrange.
                    viewModel.OvpHrange = Double.Parse(respect.DeviceValue, (IFormatProvider)CultureInfo.InvariantCulture);
                }
            }

            #endregion

            #region Query ALC Mode

            // ALC mode query. Its reply selects one entry in viewModel.AlcModes.
            strCommand = "pons:alc?";
            // Read unconditionally on every device.
            var alcRes = communicationService.Read(strCommand);

            // Same acceptance test as the numeric queries.
            if (alcRes.IsOperationSuccessful && !string.IsNullOrEmpty(alcRes.DeviceValue) && !alcRes.DeviceValue.Contains("No Error"))
            {
                // The reply is upper-cased before being converted to AlcMode, so a lower-case
                // reply can still match an upper-case enum member name. How an unknown name is
                // handled depends on Utilities.ParseEnum.
                var intValue = Utilities.ParseEnum<AlcMode>(alcRes.DeviceValue.ToUpperInvariant());
                // Only the first option whose Value equals the parsed mode is taken.
                var selAlcMode = viewModel.AlcModes.FirstOrDefault(x => x.Value == intValue);

                // If the list has no option for the reported mode, nothing is checked or
                // unchecked, and the previous selection stays.
                if (selAlcMode != null)
                {
                    // This option is checked and every option with a different value is unchecked,
                    // so a list with unique values ends with exactly one selection. All the list
                    // blocks below follow this same pattern.
                    selAlcMode.IsChecked = true;
                    // ToList takes a snapshot so that ForEach can be used on the filtered
                    // sequence.
                    viewModel.AlcModes.Where(x => x.Value != intValue).ToList().ForEach(y => y.IsChecked = false);
                }
            }

            #endregion

            #region Query Voltage Mode

            {
                // Voltage mode query. The reply selects an entry of viewModel.VoltageModes.
                strCommand = "pons:volt:mode?";
                // The braces around this block only limit the scope of its local variables.
                var voltage = communicationService.Read(strCommand);
                // Same acceptance test.
                if (voltage.IsOperationSuccessful && !String.IsNullOrEmpty(voltage.DeviceValue) && !voltage.DeviceValue.Contains("No Error"))
                {
                    // Converted to VoltageMode after upper-casing.
                    var intValue = Utilities.ParseEnum<VoltageMode>(voltage.DeviceValue.ToUpperInvariant());
                    // Looks up the matching option. The variable name does not change what is
                    // looked up.
                    var objConstantPowerOption = viewModel.VoltageModes.FirstOrDefault(x => x.Value == intValue);

                    // No matching option means no change.
                    if (objConstantPowerOption != null)
                    {
                        // Same check-one, uncheck-the-rest update.
                        objConstantPowerOption.IsChecked = true;
                        viewModel.VoltageModes.Where(x => x.Value != intValue).ToList().ForEach(y => y.IsChecked = false);
                    }
                }
            }

            #endregion

            #region Query Voltage Mode

            // Voltage range query. The range options are matched by their numeric text, not by an
            // enum value.
            strCommand = "pons:vrange?";
            // Read unconditionally.
            var voltRange = communicationService.Read(strCommand);
            // Same acceptance test.
            if (voltRange.IsOperationSuccessful && !String.IsNullOrEmpty(voltRange.DeviceValue) && !voltRange.DeviceValue.Contains("No Error"))
            {
                // Each option's Text is trimmed and parsed as a number and compared exactly with
                // the parsed reply. Because the exponent form is accepted, an option " 150 "
                // matches a reply of "150.0" or "1.5E2". Every option text must be numeric,
                // because a non-numeric text throws during the search. The reply is parsed again
                // for each option tested.
                var selVoltage = viewModel.VoltageRanges.FirstOrDefault(x => (Double.Parse(x.Text.Trim(),(IFormatProvider)CultureInfo.InvariantCulture) == Double.Parse(voltRange.DeviceValue,(IFormatProvider)CultureInfo.InvariantCulture)));

                // If no option text equals the reported range, the selection is left as it was.
                if (selVoltage != null)
                {
                    // The matching range is checked.
                    selVoltage.IsChecked = true;
                    // The same numeric comparison, negated, unchecks every other range option.
                    viewModel.VoltageRanges.Where(x => (Double.Parse(x.Text.Trim(),(IFormatProvider)CultureInfo.InvariantCulture) != Double.Parse(voltRange.DeviceValue,(IFormatProvider)CultureInfo.InvariantCulture))).ToList().ForEach(y => y.IsChecked = false);
                }
            }

            #endregion

                   #region Query OutputRelaySelection

            
            #region To query outputrelay mode

                // Output relay state query, sent to every device whatever its model.
                strCommand = "pons:outp?";
                // The reply is converted to OutputRelayState below.
                var relaymode = communicationService.Read(strCommand);
                // Same acceptance test.
                if (relaymode.IsOperationSuccessful && !String.IsNullOrEmpty(relaymode.DeviceValue) && !relaymode.DeviceValue.Contains("No Error"))
                {
                    //The below condition is necesaary for thae device which dont have outputrelay, since this code is common for all devices, added the condition 
                    //self check to be done for each device model
                    var intValue = Utilities.ParseEnum<OutputRelayState>(relaymode.DeviceValue.ToUpperInvariant());
                    // A device without a relay may report a state that no option carries, in which
                    // case the lookup is null and the list is not touched.
                    var output = viewModel.OutputRelayStates.FirstOrDefault(x => x.Value == intValue);
                    // The guard keeps the list unchanged when there is no match.
                    if (output != null)
                    {
                        // Check the reported state and uncheck the others.
                        output.IsChecked = true;
                        // Snapshot, then uncheck.
                        viewModel.OutputRelayStates.Where(x  => x.Value != intValue).ToList().ForEach(y => y.IsChecked = false);
                    }
                }
            
            #endregion

            #endregion

            #region Query OutputLowRange Selection

            // The "pons:olo?" reply is read as a ProtectionMode and selects an entry in
            // viewModel.ProtectionModes.
            strCommand = "pons:olo?";
            // Read unconditionally.
            var protectionmode = communicationService.Read(strCommand);
            // Same acceptance test.
            if (protectionmode.IsOperationSuccessful && !String.IsNullOrEmpty(protectionmode.DeviceValue) && !protectionmode.DeviceValue.Contains("No Error"))
            {
                // Upper-cased before enum conversion, as for the other list replies.
                var intValue = Utilities.ParseEnum<ProtectionMode>(protectionmode.DeviceValue.ToUpperInvariant());
                // First matching option, or null.
                var output = viewModel.ProtectionModes.FirstOrDefault(x => x.Value == intValue);
                // Null leaves the list unchanged.
                if (output != null)
                {
                    // Check one, uncheck the rest.
                    output.IsChecked = true;
                    // Unchecks every protection mode other than the reported one.
                    viewModel.ProtectionModes.Where(x => x.Value != intValue).ToList().ForEach(y => y.IsChecked = false);
                }
            }

            #endregion

            #region Query Sense Mode Selection

            // The sense mode is queried only when the steady-state description marks it as
            // available. Otherwise the list keeps its current selection.
            if (viewModel.SteadyState.SenseMode.IsAvailable)
            {

                // Sense mode query.
                strCommand = "pons:sens?";
                // Read only when sense mode is available.
                var sense = communicationService.Read(strCommand);
                // Same acceptance test.
                if (sense.IsOperationSuccessful && !String.IsNullOrEmpty(sense.DeviceValue) && !sense.DeviceValue.Contains("No Error"))
                {
                    // Converted to SenseMode.
                    var intValue = Utilities.ParseEnum<SenseMode>(sense.DeviceValue.ToUpperInvariant());
                    // Looks up the matching sense option.
                    var selSenseMode = viewModel.SenseModes.FirstOrDefault(x => x.Value == intValue);
                    // No match, no change.
                    if (selSenseMode != null)
                    {
                        // Check the reported sense mode.
                        selSenseMode.IsChecked = true;
                        // Uncheck the remaining sense modes.
                        viewModel.SenseModes.Where(x => x.Value != intValue).ToList().ForEach(y => y.IsChecked = false);
                    }
                }
            }

            #endregion

            #region Query Voltage Auto Edge Interval Selection

            // The reference mode is queried only when VoltageReferenceMode is available for this
            // device.
            if (viewModel.SteadyState.VoltageReferenceMode.IsAvailable)
            {
                // Reference mode query. Its reply selects an entry of viewModel.ReferenceModes.
                strCommand = "pons:ref?";
                // Read only when reference mode is available.
                var reference = communicationService.Read(strCommand);
                // Same acceptance test.
                if (reference.IsOperationSuccessful && !String.IsNullOrEmpty(reference.DeviceValue) && !reference.DeviceValue.Contains("No Error"))
                {
                    // Converted to ReferenceMode.
                    var intValue = Utilities.ParseEnum<ReferenceMode>(reference.DeviceValue.ToUpperInvariant());
                    // First matching reference option, or null.
                    var output = viewModel.ReferenceModes.FirstOrDefault(x => x.Value == intValue);
                    // No match, no change.
                    if (output != null)
                    {
                        // Check the reported reference mode.
                        output.IsChecked = true;
                        // Uncheck the others.
                        viewModel.ReferenceModes.Where(x => x.Value != intValue).ToList().ForEach(y => y.IsChecked = false);
                    }
                }
            }


            #endregion

            #region Query WaveformGroup

            // The waveform group is read only when the advanced-option feature flag in the
            // steady-state context is set.
            if (DeviceContext.Instance.SteadyState.IsAdvOptFeatEnabled)
            {

                // Waveform group query.
                strCommand = "pons:wgr?";
                // Read only with the advanced option enabled.
                var waveformgroup = communicationService.Read(strCommand);
                // Same acceptance test.
                if (waveformgroup.IsOperationSuccessful && !String.IsNullOrEmpty(waveformgroup.DeviceValue) && !waveformgroup.DeviceValue.Contains("No Error"))
                {
                    // Converted to WaveformGroup.
                    var intValue = Utilities.ParseEnum<WaveformGroup>(waveformgroup.DeviceValue.ToUpperInvariant());
                    // Looks up the matching group.
                    var output = viewModel.WaveformGroups.FirstOrDefault(x => x.Value == intValue);
                    // No match, no change.
                    if (output != null)
                    {
                        // Check the reported group.
                        output.IsChecked = true;
                        // Uncheck the remaining groups.
                        viewModel.WaveformGroups.Where(x => x.Value != intValue).ToList().ForEach(y => y.IsChecked = false);
                    }
                }
            }
            #endregion

            #region Query Phase Mode

            // Phase-count query. Its result drives every per-phase loop and condition later in the
            // method, so it must come before them.
            strCommand = "pons:nout?";
            // Read unconditionally.
            var response = communicationService.Read(strCommand);
            // If this read is rejected, maxPhases keeps whatever value it already held, and the
            // later per-phase reads use that value.
            if (response.IsOperationSuccessful && !String.IsNullOrEmpty(response.DeviceValue) && !response.DeviceValue.Contains("No Error"))
            {
                // Converted to PONSPhaseMode, whose integer value is taken as the number of
                // phases.
                var intValue = Utilities.ParseEnum<PONSPhaseMode>(response.DeviceValue.ToUpperInvariant());
                // The class field maxPhases holds the count. For example, a member whose integer
                // value is 3 gives 3, which enables the reads for the second and third phases
                // further down.
                maxPhases = (int)intValue;
                // The same enum value also selects the entry in PhaseModes.
                var output = viewModel.PhaseModes.FirstOrDefault(x => x.Value == intValue);
                // No match, no change to the list. maxPhases is still updated.
                if (output != null)
                {
                    // Check the reported phase mode.
                    output.IsChecked = true;
                    // Uncheck the other phase modes.
                    viewModel.PhaseModes.Where(x => x.Value != intValue).ToList().ForEach(y => y.IsChecked = false);
                }
            }

            #endregion

            #region Query WaveForm
            // The waveform loop runs once for a single phase and three times for anything above
            // one. With maxPhases 2 it still visits channels 1 to 3, while the later blocks read
            // only two phases.
            int range = 1;
            // Multi-phase path.
            if (maxPhases > 1)
            {
                // Three iterations: channels 1, 2 and 3.
                range = 3;
                // Written before the per-channel selections that follow. It is written again
                // before most later groups of per-phase reads.
                communicationService.Write("inst:coup none");
            }
            // i is the 0-based PhaseSelection index, and i + 1 is the 1-based channel number sent
            // to the device.
            for (int i = 0; i < range; i++)
            {
                
                // Visibility is tested on every iteration. When the waveform field is hidden the
                // loop sends nothing.
                if (viewModel.IsWaveFormVisible)
                {
                    // The waveform is queried only for four product-range IDs. The upper-casing
                    // makes the comparison ignore the case of the stored ID.
                    if (deviceProductRange.ToUpperInvariant() == "AST" || 
                        deviceProductRange.ToUpperInvariant() == "SEQUOIA" || 
                        deviceProductRange.ToUpperInvariant() == "TAHOE" || 
                        deviceProductRange.ToUpperInvariant() == "PRIVONEX")
                    {

                        // Selects the channel before the read, so "pons:func?" reports that
                        // channel's waveform. PhaseSelection must hold at least range entries for
                        // the index below.
                        communicationService.Write("inst:nsel " + (i + 1).ToString());
                        // Waveform query for the selected channel.
                        strCommand = "pons:func?";
                        // The thread-ID trace lines around reads only bracket the call for
                        // debugging. Debug.WriteLine calls are compiled only in DEBUG builds.
                        Debug.WriteLine("Pons:func message > READ (START) Thread ID=" + System.Threading.Thread.CurrentThread.ManagedThreadId.ToString());
                        // Read for channel i + 1.
                        var wave = communicationService.Read(strCommand);
                        // Matching end marker.
                        Debug.WriteLine("Pons:func message > READ (END) Thread ID=" + System.Threading.Thread.CurrentThread.ManagedThreadId.ToString());
                        // Same acceptance test.
                        if (wave.IsOperationSuccessful && !String.IsNullOrEmpty(wave.DeviceValue) && !wave.DeviceValue.Contains("No Error"))
                        {
                            //Need to match the string sent from the device to the waveform values defined in the software
                            //We can't change the device behaviour since some other customers in 3-ph QT rely on it.
                            if (wave.DeviceValue.Trim() == "sin")
                            {
                                // Exact, case-sensitive match on the trimmed reply: "sin" becomes
                                // "SINE", while "SIN" falls through to the else branch and is
                                // stored as "SIN".
                                viewModel.PhaseSelection[i].WaveformName = "SINE";
                            }
                            else if (wave.DeviceValue.Trim() == "squ")
                            {
                                // "squ" maps to "SQUARE".
                                viewModel.PhaseSelection[i].WaveformName = "SQUARE";
                            }
                            else if (wave.DeviceValue.Trim() == "csin")
                            {
                                // "csin" maps to "CLIPPED", which triggers the extra THD query
                                // below.
                                viewModel.PhaseSelection[i].WaveformName = "CLIPPED";
                            }
                            else
                            {
                                // Any other reply is stored trimmed but otherwise unchanged.
                                viewModel.PhaseSelection[i].WaveformName = wave.DeviceValue.Trim();
                            }
                            // Tested on the stored name, so a device reply of exactly "CLIPPED"
                            // also leads to the THD query.
                            if (viewModel.PhaseSelection[i].WaveformName == "CLIPPED")
                            {
                                //As of FW - 0.35, Getting the CSIN-THD val
                                var valueRes = communicationService.Read("pons:func:csin?");
                                // Stays 0 if parsing fails. TryParse also sets it to 0 on failure.
                                double waveValue = 0f;
                                //SQR 42191: tried parse using Double.TryParse T3 had provided this fix.
                                if (!String.IsNullOrEmpty(valueRes.DeviceValue) && !valueRes.DeviceValue.Contains("No Error") && double.TryParse(valueRes.DeviceValue.Trim(), System.Globalization.NumberStyles.Float, CultureInfo.InvariantCulture, out waveValue))
                                {
                                    // The THD value is accepted on its text alone, without the
                                    // IsOperationSuccessful test, and TryParse keeps a malformed
                                    // reply from throwing. The cast truncates toward zero, so 12.7
                                    // is stored as 12.
                                    viewModel.PhaseSelection[i].ClippedSineTHD = (int)waveValue;
                                }
                            }
                        }
                    }
                }

            }

            #endregion

            #region Query PhaseAngle

            // Phase-angle query. No "inst:nsel" is written before it, so any channel selection
            // left by the waveform loop is still the last one sent.
            strCommand = "pons:phase?";
            // Debug trace around the read.
            Debug.WriteLine("Pons:phase message > READ (START) Thread ID=" + System.Threading.Thread.CurrentThread.ManagedThreadId.ToString());
            // Read once, into a single PhaseAngle value rather than per phase.
            var phase = communicationService.Read(strCommand);
            // End marker.
            Debug.WriteLine("Pons:phase message > READ (END) Thread ID=" + System.Threading.Thread.CurrentThread.ManagedThreadId.ToString());
            // Same acceptance test.
            if (phase.IsOperationSuccessful && !String.IsNullOrEmpty(phase.DeviceValue) && !phase.DeviceValue.Contains("No Error"))
            {
                // Stored as an invariant-culture number.
                viewModel.PhaseAngle = Double.Parse(phase.DeviceValue,(IFormatProvider)CultureInfo.InvariantCulture);
            }

            #endregion

            #region Query Clock Mode

            // Clock-source query. The reply is held while the options are reset below and applied
            // only after that.
            strCommand = "pons:cloc?";
            // Debug trace around the read.
            Debug.WriteLine("Pons:cloc message > READ (START) Thread ID=" + System.Threading.Thread.CurrentThread.ManagedThreadId.ToString());
            // Read before the option reset, applied after it.
            var clock = communicationService.Read(strCommand);
            // End marker.
            Debug.WriteLine("Pons:cloc message > READ (END) Thread ID=" + System.Threading.Thread.CurrentThread.ManagedThreadId.ToString());
            //SQr44497-NPS5000: new parm addon added to support QT 600Hz feature and hence changing the logic.
            //The below logic will check clockid added to support QT 600Hz
            //If available and checked as IsAvailable, then this block will be executed
            
            var optClockID = DeviceContext.Instance.DeviceOptions.FirstOrDefault(x => x.ID == "ClkLocID");
            // When the "ClkLocID" device option exists and is available, the local-only choice is
            // disabled and every other clock mode is enabled. All modes start unchecked until the
            // reply below is applied.
            if (optClockID != null && optClockID.IsAvailable)
            {
                // ToList makes a copy so that ForEach can be used on the collection.
                viewModel.ClockModes.ToList().ForEach(x =>
                {
                    // The local-only mode is turned off on this path.
                    if (x.Value == ClockSourceMode.OnlyLOCAL)
                    {
                        // Local-only is disabled.
                        x.IsEnabled = false;
                        // and unchecked.
                        x.IsChecked = false;
                    }
                    else
                    {
                        // Every other mode is enabled but unchecked until the reply below selects
                        // one.
                        x.IsEnabled = true;
                        // Unchecked until the reply is applied.
                        x.IsChecked = false;
                    }
                });
            }

            //Earlier the "Clock source frequency mode" didn't support 600Hz hence the below If will be executed incase of earlier device FW versions
            else if(optClockID != null && !optClockID.IsAvailable || optClockID == null)
            {
                // Reached when the option is missing or unavailable. Only local-only is enabled
                // and it is pre-checked, so with no usable reply the list shows local-only.
                viewModel.ClockModes.ToList().ForEach(x =>
                {

                    // Local-only is the one mode offered here.
                    if (x.Value == ClockSourceMode.OnlyLOCAL)
                    {
                        // Enabled.
                        x.IsEnabled = true;
                        // and checked by default.
                        x.IsChecked = true;
                    }
                    else
                    {
                        // All other modes are disabled.
                        x.IsEnabled = false;
                        // and unchecked.
                        x.IsChecked = false;
                    }
                });
            }

            // Applied after the reset, so the device's reported mode overrides those defaults. On
            // the local-only path a reported non-local mode is still checked, even though its
            // option stays disabled.
            if (clock.IsOperationSuccessful && !String.IsNullOrEmpty(clock.DeviceValue) && !clock.DeviceValue.Contains("No Error"))
            {
                // Converted to ClockSourceMode.
                var intValue = Utilities.ParseEnum<ClockSourceMode>(clock.DeviceValue.ToUpperInvariant());
                // Looks up the matching clock option.
                var output = viewModel.ClockModes.FirstOrDefault(x => x.Value == intValue);
                // No match keeps the defaults set above.
                if (output != null)
                {
                    // Check the reported clock mode.
                    output.IsChecked = true;
                    // Uncheck every other clock mode.
                    viewModel.ClockModes.Where(x => x.Value != intValue).ToList().ForEach(y => y.IsChecked = false);
                }
            }

            #endregion

            #region Query OperatingMode

            // Everything from here to the sync-frequency read runs only when the steady-state
            // context has a non-empty operating-mode string.
            if (DeviceContext.Instance.SteadyState.OperatingModeStr != string.Empty)
            {
                // Operating-mode query.
                strCommand = "pons:prog:mode?";
                // Debug trace around the read.
                Debug.WriteLine("PONS:PROG:MODE - READ (START) Thread ID=" + System.Threading.Thread.CurrentThread.ManagedThreadId.ToString());
                // Read only when an operating mode is defined.
                var operatingMode = communicationService.Read(strCommand);
                // End marker.
                Debug.WriteLine("PONS:PROG:MODE - READ (END) Thread ID=" + System.Threading.Thread.CurrentThread.ManagedThreadId.ToString());
                // Same acceptance test.
                if (operatingMode.IsOperationSuccessful && !String.IsNullOrEmpty(operatingMode.DeviceValue) && !operatingMode.DeviceValue.Contains("No Error"))
                {
                    //type of changes categorized on the particular check. This works across all products, it must use single source for operating modes
                    if (operatingMode.DeviceValue.ToLower() == "sinkeload")
                    {
                        // The device names are matched without regard to case and rewritten to
                        // enum member names. "SinkELoad" becomes "ELoad", and later upper-casing
                        // gives "ELOAD" for the enum conversion.
                        operatingMode.DeviceValue = "ELoad";
                    }
                    // "powersupply" in any case is rewritten to "Source".
                    if (operatingMode.DeviceValue.ToLower() == "powersupply")
                    {
                        // Assigned back into the reply object.
                        operatingMode.DeviceValue = "Source";
                    }
                    // "sinkgridsim" in any case is rewritten to "Grid".
                    if (operatingMode.DeviceValue.ToLower() == "sinkgridsim")
                    {
                        // Assigned back into the reply object.
                        operatingMode.DeviceValue = "Grid";
                    }

                    // The rewritten (or original) text, upper-cased, is converted to
                    // OperatingMode.
                    var intValue = Utilities.ParseEnum<OperatingMode>(operatingMode.DeviceValue.ToUpperInvariant());
                    // Looks up the matching operating mode.
                    var output = viewModel.OperatingModes.FirstOrDefault(x => x.Value == intValue);
                    // No match, no change.
                    if (output != null)
                    {
                        // Check the reported operating mode.
                        output.IsChecked = true;
                        // Uncheck the other operating modes.
                        viewModel.OperatingModes.Where(x => x.Value != intValue).ToList().ForEach(y => y.IsChecked = false);
                    }
                }
                // Compared exactly, outside the acceptance test. It matches a reply rewritten from
                // "sinkeload" or a literal "ELoad", but not "eload", and it is what decides
                // whether the electronic-load mode is queried.
                if (operatingMode.DeviceValue == "ELoad")
                {
                    //Query for ELoadMode
                    strCommand = "pons:prog:eload:mode?";
                    // Debug trace around the ELoad mode read.
                    Debug.WriteLine("PONS:PROG:ELOAD:MODE - READ (START) Thread ID=" + System.Threading.Thread.CurrentThread.ManagedThreadId.ToString());
                    // Read only when the operating mode is ELoad.
                    var eloadMode = communicationService.Read(strCommand);
                    // End marker.
                    Debug.WriteLine("PONS:PROG:ELOAD:MODE - READ (END) Thread ID=" + System.Threading.Thread.CurrentThread.ManagedThreadId.ToString());
                    // Same acceptance test.
                    if (eloadMode.IsOperationSuccessful && !String.IsNullOrEmpty(eloadMode.DeviceValue) && !eloadMode.DeviceValue.Contains("No Error"))
                    {
                        //  To Change the type of elod mode and store it in the enum - 
                        if (eloadMode.DeviceValue.ToLower() == "imp")
                        {
                            // Device short names are rewritten to ELoadMode names, matched without
                            // regard to case: "imp" becomes "RLC", "curr" becomes "Current" and
                            // "pow" becomes "Power".
                            eloadMode.DeviceValue = "RLC";
                        }
                        if (eloadMode.DeviceValue.ToLower() == "curr")
                        {
                            // "curr" maps to "Current".
                            eloadMode.DeviceValue = "Current";
                        }
                        if (eloadMode.DeviceValue.ToLower() == "pow")
                        {
                            // "pow" maps to "Power".
                            eloadMode.DeviceValue = "Power";
                        }

                        // Converted to ELoadMode after upper-casing.
                        var intValue = Utilities.ParseEnum<ELoadMode>(eloadMode.DeviceValue.ToUpperInvariant());
                        // Looks up the matching ELoad mode.
                        var output = viewModel.EloadModes.FirstOrDefault(x => x.Value == intValue);
                        // No match, no change.
                        if (output != null)
                        {
                            // Check the reported ELoad mode.
                            output.IsChecked = true;
                            // Uncheck the other ELoad modes.
                            viewModel.EloadModes.Where(x => x.Value != intValue).ToList().ForEach(y => y.IsChecked = false);
                        }
                        // Takes the first checked current program mode.
                        var strCurrMode = viewModel.CurrentProgramModes.FirstOrDefault(x => x.IsChecked == true);
                        // PHASE shows the phase-shift field, and any other mode shows the
                        // power-factor field. Only the chosen flag is set to true. Neither flag is
                        // set back to false here.
                        if (strCurrMode.Value == CurrentMode.PHASE)
                        {
                            // Phase-shift field shown.
                            viewModel.IsPhaseShiftVisible = true;
                        }
                        else
                        {
                            // Power-factor field shown.
                            viewModel.IsPowerFactorVisible = true;
                        }
                        //Fix for SQR42843: On base of ELoad Mode need set visible
                    }
                }
                //Query for all the Config Settings
                communicationService.Write("inst:coup none");
                // Channel 1 is selected so that the first phase-shift reply belongs to
                // PhaseSelection[0].
                communicationService.Write("inst:nsel 1");
                #region Query Phase Shift

                
                // Per-phase pattern used by the next five groups: channel 1 goes to index 0,
                // channel 2 is read when maxPhases > 1 and channel 3 when maxPhases > 2. With
                // maxPhases 1 only index 0 is updated.
                strCommand = "pons:curr:phase?";
                // Debug trace around the read.
                Debug.WriteLine("PONS:CURR:PHASE - READ (START) Thread ID=" + System.Threading.Thread.CurrentThread.ManagedThreadId.ToString());
                // Channel 1 phase-shift read.
                var loadPhaseShift = communicationService.Read(strCommand);
                // End marker.
                Debug.WriteLine("PONS:CURR:PHASE - READ (END) Thread ID=" + System.Threading.Thread.CurrentThread.ManagedThreadId.ToString());
                // Same acceptance test.
                if (loadPhaseShift.IsOperationSuccessful && !String.IsNullOrEmpty(loadPhaseShift.DeviceValue) && !loadPhaseShift.DeviceValue.Contains("No Error"))
                {
                    // Phase A phase shift.
                    viewModel.PhaseSelection[0].PhaseShift = Double.Parse(loadPhaseShift.DeviceValue,(IFormatProvider)CultureInfo.InvariantCulture);
                }
                //SQr42735: Once the control moved to windoww with multiphase check the len of phases supported.
                //If the device supports multiphase read the phase shift for 3 phases.
                if (maxPhases > 1)
                {
                    // Selects the second channel before the same query is repeated.
                    communicationService.Write("inst:nsel 2");
                    // Debug trace.
                    Debug.WriteLine("PONS:CURR:PHASE - READ (START) Thread ID=" + System.Threading.Thread.CurrentThread.ManagedThreadId.ToString());
                    // strCommand still holds the phase-shift query.
                    loadPhaseShift = communicationService.Read(strCommand);
                    // End marker.
                    Debug.WriteLine("PONS:CURR:PHASE - READ (END) Thread ID=" + System.Threading.Thread.CurrentThread.ManagedThreadId.ToString());
                    // Same acceptance test.
                    if (loadPhaseShift.IsOperationSuccessful && !String.IsNullOrEmpty(loadPhaseShift.DeviceValue) && !loadPhaseShift.DeviceValue.Contains("No Error"))
                    {
                        // Phase B phase shift.
                        viewModel.PhaseSelection[1].PhaseShift = Double.Parse(loadPhaseShift.DeviceValue,(IFormatProvider)CultureInfo.InvariantCulture);
                    }
                }

                // Third phase only for three or more phases.
                if (maxPhases > 2)
                {
                    // Selects channel 3.
                    communicationService.Write("inst:nsel 3");
                    // Debug trace.
                    Debug.WriteLine("PONS:CURR:PHASE - READ (START) Thread ID=" + System.Threading.Thread.CurrentThread.ManagedThreadId.ToString());
                    // Channel 3 phase-shift read.
                    loadPhaseShift = communicationService.Read(strCommand);
                    // End marker.
                    Debug.WriteLine("PONS:CURR:PHASE - READ (END) Thread ID=" + System.Threading.Thread.CurrentThread.ManagedThreadId.ToString());
                    // Same acceptance test.
                    if (loadPhaseShift.IsOperationSuccessful && !String.IsNullOrEmpty(loadPhaseShift.DeviceValue) && !loadPhaseShift.DeviceValue.Contains("No Error"))
                    {
                        // Phase C phase shift.
                        viewModel.PhaseSelection[2].PhaseShift = Double.Parse(loadPhaseShift.DeviceValue,(IFormatProvider)CultureInfo.InvariantCulture);
                    }
                }

                #endregion

                #region Query Power Factor

                
                // The channel is reset to 1 because the phase-shift group may have left channel 2
                // or 3 selected.
                communicationService.Write("inst:coup none");
                // Channel 1 for the first power-factor read.
                communicationService.Write("inst:nsel 1");

                // Power-factor query, read per phase in the same way as phase shift.
                strCommand = "pons:curr:pf?";
                // Debug trace.
                Debug.WriteLine("PONS:CURR:PF - READ (START) Thread ID=" + System.Threading.Thread.CurrentThread.ManagedThreadId.ToString());
                // Channel 1 power factor.
                var powerFactor = communicationService.Read(strCommand);
                // End marker.
                Debug.WriteLine("PONS:CURR:PF - READ (END) Thread ID=" + System.Threading.Thread.CurrentThread.ManagedThreadId.ToString());
                // Same acceptance test.
                if (powerFactor.IsOperationSuccessful && !String.IsNullOrEmpty(powerFactor.DeviceValue) && !powerFactor.DeviceValue.Contains("No Error"))
                {
                    // Phase A power factor.
                    viewModel.PhaseSelection[0].PowerFactor = Double.Parse(powerFactor.DeviceValue,(IFormatProvider)CultureInfo.InvariantCulture);
                }
                // Second phase.
                if (maxPhases > 1)
                {
                    // Selects channel 2.
                    communicationService.Write("inst:nsel 2");
                    
                    // Debug trace.
                    Debug.WriteLine("PONS:CURR:PF - READ (START) Thread ID=" + System.Threading.Thread.CurrentThread.ManagedThreadId.ToString());
                    // Channel 2 power factor.
                    powerFactor = communicationService.Read(strCommand);
                    // End marker.
                    Debug.WriteLine("PONS:CURR:PF - READ (END) Thread ID=" + System.Threading.Thread.CurrentThread.ManagedThreadId.ToString());
                    // Same acceptance test.
                    if (powerFactor.IsOperationSuccessful && !String.IsNullOrEmpty(powerFactor.DeviceValue) && !powerFactor.DeviceValue.Contains("No Error"))
                    {
                        // Phase B power factor.
                        viewModel.PhaseSelection[1].PowerFactor = Double.Parse(powerFactor.DeviceValue,(IFormatProvider)CultureInfo.InvariantCulture);
                    }
                }
                // Third phase.
                if (maxPhases > 2)
                {
                    // Selects channel 3.
                    communicationService.Write("inst:nsel 3");
                    
                    // Debug trace.
                    Debug.WriteLine("PONS:CURR:PF - READ (START) Thread ID=" + System.Threading.Thread.CurrentThread.ManagedThreadId.ToString());
                    // Channel 3 power factor.
                    powerFactor = communicationService.Read(strCommand);
                    // End marker.
                    Debug.WriteLine("PONS:CURR:PF - READ (END) Thread ID=" + System.Threading.Thread.CurrentThread.ManagedThreadId.ToString());
                    // Same acceptance test.
                    if (powerFactor.IsOperationSuccessful && !String.IsNullOrEmpty(powerFactor.DeviceValue) && !powerFactor.DeviceValue.Contains("No Error"))
                    {
                        // Phase C power factor.
                        viewModel.PhaseSelection[2].PowerFactor = Double.Parse(powerFactor.DeviceValue, (IFormatProvider)CultureInfo.InvariantCulture);
                    }
                }

                #endregion

                #region Query Real Power

                
                // Reset to channel 1 again before the real-power group.
                communicationService.Write("inst:coup none");
                // Channel 1.
                communicationService.Write("inst:nsel 1");

                // Real-power query. The result variable ELmode is reused for reactive power below.
                strCommand = "pons:pow:real?";
                // Debug trace.
                Debug.WriteLine("PONS:POW:REAL - READ (START) Thread ID=" + System.Threading.Thread.CurrentThread.ManagedThreadId.ToString());
                // Channel 1 real power.
                var ELmode = communicationService.Read(strCommand);
                // End marker.
                Debug.WriteLine("PONS:POW:REAL - READ (END) Thread ID=" + System.Threading.Thread.CurrentThread.ManagedThreadId.ToString());
                // Same acceptance test.
                if (ELmode.IsOperationSuccessful && !String.IsNullOrEmpty(ELmode.DeviceValue) && !ELmode.DeviceValue.Contains("No Error"))
                {
                    // Phase A active power.
                    viewModel.PhaseSelection[0].ActivePower = Double.Parse(ELmode.DeviceValue,(IFormatProvider)CultureInfo.InvariantCulture);
                }
                
                // Second phase.
                if (maxPhases > 1)
                {
                    // Selects channel 2.
                    communicationService.Write("inst:nsel 2");
                    
                    // Debug trace.
                    Debug.WriteLine("PONS:POW:REAL - READ (START) Thread ID=" + System.Threading.Thread.CurrentThread.ManagedThreadId.ToString());
                    // Channel 2 real power.
                    ELmode = communicationService.Read(strCommand);
                    // End marker.
                    Debug.WriteLine("PONS:POW:REAL - READ (END) Thread ID=" + System.Threading.Thread.CurrentThread.ManagedThreadId.ToString());
                    // Same acceptance test.
                    if (ELmode.IsOperationSuccessful && !String.IsNullOrEmpty(ELmode.DeviceValue) && !ELmode.DeviceValue.Contains("No Error"))
                    {
                        // Phase B active power.
                        viewModel.PhaseSelection[1].ActivePower = Double.Parse(ELmode.DeviceValue,(IFormatProvider)CultureInfo.InvariantCulture);
                    }
                }
                // Third phase.
                if (maxPhases > 2)
                {
                    // Selects channel 3.
                    communicationService.Write("inst:nsel 3");
                    
                    // Debug trace.
                    Debug.WriteLine("PONS:POW:REAL - READ (START) Thread ID=" + System.Threading.Thread.CurrentThread.ManagedThreadId.ToString());
                    // Channel 3 real power.
                    ELmode = communicationService.Read(strCommand);
                    // End marker.
                    Debug.WriteLine("PONS:POW:REAL - READ (END) Thread ID=" + System.Threading.Thread.CurrentThread.ManagedThreadId.ToString());
                    // Same acceptance test.
                    if (ELmode.IsOperationSuccessful && !String.IsNullOrEmpty(ELmode.DeviceValue) && !ELmode.DeviceValue.Contains("No Error"))
                    {
                        // Phase C active power.
                        viewModel.PhaseSelection[2].ActivePower = Double.Parse(ELmode.DeviceValue,(IFormatProvider)CultureInfo.InvariantCulture);
                    }
                }

                #endregion

                #region Query Reactive Power

                
                // Reset to channel 1 before the reactive-power group.
                communicationService.Write("inst:coup none");
                // Channel 1.
                communicationService.Write("inst:nsel 1");

                // Reactive-power query, handled like real power.
                strCommand = "pons:pow:reac?";
                // Debug trace.
                Debug.WriteLine("PONS:POW:REAC - READ (START) Thread ID=" + System.Threading.Thread.CurrentThread.ManagedThreadId.ToString());
                // ELmode is reassigned, so the earlier real-power reply is no longer held.
                ELmode = communicationService.Read(strCommand);
                // End marker.
                Debug.WriteLine("PONS:POW:REAC - READ (END) Thread ID=" + System.Threading.Thread.CurrentThread.ManagedThreadId.ToString());
                // Same acceptance test.
                if (ELmode.IsOperationSuccessful && !String.IsNullOrEmpty(ELmode.DeviceValue) && !ELmode.DeviceValue.Contains("No Error"))
                {
                    // Phase A reactive power.
                    viewModel.PhaseSelection[0].ReactivePower = Double.Parse(ELmode.DeviceValue,(IFormatProvider)CultureInfo.InvariantCulture);
                }
                // Second phase.
                if (maxPhases > 1)
                {
                    // Selects channel 2.
                    communicationService.Write("inst:nsel 2");
                    
                    // Debug trace.
                    Debug.WriteLine("PONS:POW:REAC - READ (START) Thread ID=" + System.Threading.Thread.CurrentThread.ManagedThreadId.ToString());
                    // Channel 2 reactive power.
                    ELmode = communicationService.Read(strCommand);
                    // End marker.
                    Debug.WriteLine("PONS:POW:REAC - READ (END) Thread ID=" + System.Threading.Thread.CurrentThread.ManagedThreadId.ToString());
                    // Same acceptance test.
                    if (ELmode.IsOperationSuccessful && !String.IsNullOrEmpty(ELmode.DeviceValue) && !ELmode.DeviceValue.Contains("No Error"))
                    {
                        // Phase B reactive power.
                        viewModel.PhaseSelection[1].ReactivePower = Double.Parse(ELmode.DeviceValue,(IFormatProvider)CultureInfo.InvariantCulture);
                    }
                }
                // Third phase.
                if (maxPhases > 2)
                {
                    // Selects channel 3.
                    communicationService.Write("inst:nsel 3");
                    
                    // Debug trace.
                    Debug.WriteLine("PONS:POW:REAC - READ (START) Thread ID=" + System.Threading.Thread.CurrentThread.ManagedThreadId.ToString());
                    // Channel 3 reactive power.
                    ELmode = communicationService.Read(strCommand);
                    // End marker.
                    Debug.WriteLine("PONS:POW:REAC - READ (END) Thread ID=" + System.Threading.Thread.CurrentThread.ManagedThreadId.ToString());
                    // Same acceptance test.
                    if (ELmode.IsOperationSuccessful && !String.IsNullOrEmpty(ELmode.DeviceValue) && !ELmode.DeviceValue.Contains("No Error"))
                    {
                        // Phase C reactive power.
                        viewModel.PhaseSelection[2].ReactivePower = Double.Parse(ELmode.DeviceValue,(IFormatProvider)CultureInfo.InvariantCulture);
                    }
                }

                #endregion

                #region Query Load Impedence

                // Impedance is read for channels 1, 2 and 3 in turn, whatever the value of
                // maxPhases.
                communicationService.Write("inst:coup none");
                // Channel 1 for the first impedance read.
                communicationService.Write("inst:nsel 1");
                
                // Impedance query. The reply is a comma-separated list of resistive, inductive and
                // capacitive values.
                strCommand = "pons:imp?";
                // Debug trace.
                Debug.WriteLine("PONS:IMP - READ (START) Thread ID=" + System.Threading.Thread.CurrentThread.ManagedThreadId.ToString());
                // Channel 1 impedance.
                var elmode = communicationService.Read(strCommand);
                // End marker.
                Debug.WriteLine("PONS:IMP - READ (END) Thread ID=" + System.Threading.Thread.CurrentThread.ManagedThreadId.ToString());
                // This reply is accepted on its text alone: it must be non-empty and must not
                // contain "No Error". IsOperationSuccessful is not tested.
                if (!String.IsNullOrEmpty(elmode.DeviceValue) && !elmode.DeviceValue.Contains("No Error"))
                {
                    // Only a comma separates fields. Spaces around fields are left for TryParse,
                    // which allows leading and trailing white space.
                    char[] delimiterChars = { ',' };
                    // For example, "10.5,-1" splits into two fields and "10.5,-1,2e-6" into three.
                    string[] l = elmode.DeviceValue.Split(delimiterChars);
                    // Only two or three fields are used. A single value or more than three values
                    // leaves every phase A load field unchanged.
                    if (l.Count() > 1 && l.Count() <= 3)
                    {
                        double a = 0;
                        // If a field does not parse, TryParse sets it to 0, which the code below
                        // treats as an enabled element with value 0.
                        double.TryParse(l[0], System.Globalization.NumberStyles.Float, CultureInfo.InvariantCulture, out a);

                        double b = 0;
                        // The inductive value, with the same rule on parse failure.
                        double.TryParse(l[1], System.Globalization.NumberStyles.Float, CultureInfo.InvariantCulture, out b);

                        // Stays NaN only when the reply has two fields. A third field that fails
                        // to parse becomes 0, not NaN.
                        double c = double.NaN;
                        // The third field is parsed only if it is present.
                        if (l.Count() > 2) double.TryParse(l[2], System.Globalization.NumberStyles.Float, CultureInfo.InvariantCulture, out c);

                        // Values above -1 enable the element and store the value. Exactly -1
                        // disables it. Anything below -1, or NaN, changes nothing, because both
                        // comparisons are false.
                        if (a > -1)
                        {
                            // R element checked for phase A.
                            viewModel.IscheckRphaseA = true;
                            // The reported resistance is stored.
                            viewModel.ResistiveLoadPhaseA.CurrentValue = a;
                        }
                        else if (a == -1)
                        {
                            // Disabled: the field keeps its current value unless that value is 0
                            // or outside the DeviceContext resistive range. For example, with
                            // limits 1..1000 a current value of 0 is replaced by
                            // viewModel.ResistiveLoad.Max.
                            viewModel.IscheckRphaseA = false;
                            if (viewModel.ResistiveLoadPhaseA.CurrentValue == 0 || viewModel.ResistiveLoadPhaseA.CurrentValue > DeviceContext.Instance.SteadyState.ResistiveLoad.Max || viewModel.ResistiveLoadPhaseA.CurrentValue < DeviceContext.Instance.SteadyState.ResistiveLoad.Min)
                            {
                                // Fallback when the stored value is unusable.
                                viewModel.ResistiveLoadPhaseA.CurrentValue = viewModel.ResistiveLoad.Max;
                            }
                        }

                        // Inductive element, with the same -1 rule.
                        if (b > -1)
                        {
                            // L element checked.
                            viewModel.IscheckLphaseA = true;
                            // The reported inductance is stored.
                            viewModel.InductiveLoadPhaseA.CurrentValue = b;
                        }
                        else if (b == -1)
                        {
                            // Disabled: the inductive bounds come from the view model, not from
                            // DeviceContext.
                            viewModel.IscheckLphaseA = false;
                            if (viewModel.InductiveLoadPhaseA.CurrentValue == 0 || viewModel.InductiveLoadPhaseA.CurrentValue > viewModel.InductiveLoad.Max || viewModel.InductiveLoadPhaseA.CurrentValue < viewModel.InductiveLoad.Min)
                            {
                                // An unusable inductive value is reset to the maximum.
                                viewModel.InductiveLoadPhaseA.CurrentValue = viewModel.InductiveLoad.Max;
                            }
                        }

                        // With two fields c is NaN, so neither branch runs and the capacitive
                        // setting is left as it was.
                        if (c > -1)
                        {
                            // C element checked.
                            viewModel.IscheckCphaseA = true;
                            // The reported capacitance is stored.
                            viewModel.CapacitiveLoadPhaseA.CurrentValue = c;
                        }
                        else if (c == -1)
                        {
                            // Disabled capacitor.
                            viewModel.IscheckCphaseA = false;
                            if (viewModel.CapacitiveLoadPhaseA.CurrentValue == 0 || viewModel.CapacitiveLoadPhaseA.CurrentValue > viewModel.CapacitiveLoad.Max || viewModel.CapacitiveLoadPhaseA.CurrentValue < viewModel.CapacitiveLoad.Min)
                            {
                                // Unlike R and L, an unusable capacitive value is reset to the
                                // minimum, not the maximum.
                                viewModel.CapacitiveLoadPhaseA.CurrentValue = viewModel.CapacitiveLoad.Min;
                            }
                        }
                    }
                }
                // Channel 2 is selected, and the same parsing fills the phase B fields.
                communicationService.Write("inst:nsel 2");
                
                // Debug trace.
                Debug.WriteLine("PONS:IMP - READ (START) Thread ID=" + System.Threading.Thread.CurrentThread.ManagedThreadId.ToString());
                // strCommand still holds the impedance query.
                elmode = communicationService.Read(strCommand);
                // End marker.
                Debug.WriteLine("PONS:IMP - READ (END) Thread ID=" + System.Threading.Thread.CurrentThread.ManagedThreadId.ToString());
                // Same text-only acceptance as channel 1.
                if (!String.IsNullOrEmpty(elmode.DeviceValue) && !elmode.DeviceValue.Contains("No Error"))
                {
                    // Comma delimiter.
                    char[] delimiterChars = { ',' };
                    // Fields for phase B.
                    string[] l = elmode.DeviceValue.Split(delimiterChars);
                    // Two or three fields only.
                    if (l.Count() > 1 && l.Count() <= 3)
                    {
                        double a2 = 0;
                        // A parse failure gives 0.
                        double.TryParse(l[0], System.Globalization.NumberStyles.Float, CultureInfo.InvariantCulture, out a2);

                        double b2 = 0;
                        // A parse failure gives 0.
                        double.TryParse(l[1], System.Globalization.NumberStyles.Float, CultureInfo.InvariantCulture, out b2);

                        // NaN unless a third field is present.
                        double c2 = double.NaN;
                        // The third field is parsed when present.
                        if (l.Count() > 2) double.TryParse(l[2], System.Globalization.NumberStyles.Float, CultureInfo.InvariantCulture, out c2);

                        // Above -1 enables R for phase B.
                        if (a2 > -1)
                        {
                            // R for phase B checked.
                            viewModel.IscheckRphaseB = true;
                            // Value stored.
                            viewModel.ResistiveLoadPhaseB.CurrentValue = a2;
                        }
                        else if (a2 == -1)
                        {
                            // Disabled: the same fallback to ResistiveLoad.Max when the value is 0
                            // or out of range.
                            viewModel.IscheckRphaseB = false;
                            if (viewModel.ResistiveLoadPhaseB.CurrentValue == 0 || viewModel.ResistiveLoadPhaseB.CurrentValue > DeviceContext.Instance.SteadyState.ResistiveLoad.Max || viewModel.ResistiveLoadPhaseB.CurrentValue < DeviceContext.Instance.SteadyState.ResistiveLoad.Min)
                            {
                                // Fallback.
                                viewModel.ResistiveLoadPhaseB.CurrentValue = viewModel.ResistiveLoad.Max;
                            }
                        }

                        // Inductive element, phase B.
                        if (b2 > -1)
                        {
                            // L for phase B checked.
                            viewModel.IscheckLphaseB = true;
                            // Value stored.
                            viewModel.InductiveLoadPhaseB.CurrentValue = b2;
                        }
                        else if (b2 == -1)
                        {
                            // Disabled inductor, phase B.
                            viewModel.IscheckLphaseB = false;
                            if (viewModel.InductiveLoadPhaseB.CurrentValue == 0 || viewModel.InductiveLoadPhaseB.CurrentValue > viewModel.InductiveLoad.Max || viewModel.InductiveLoadPhaseB.CurrentValue < viewModel.InductiveLoad.Min)
                            {
                                // Fallback to the inductive maximum.
                                viewModel.InductiveLoadPhaseB.CurrentValue = viewModel.InductiveLoad.Max;
                            }
                        }

                        // Capacitive element, phase B.
                        if (c2 > -1)
                        {
                            // C for phase B checked.
                            viewModel.IscheckCphaseB = true;
                            // Value stored.
                            viewModel.CapacitiveLoadPhaseB.CurrentValue = c2;
                        }
                        else if (c2 == -1)
                        {
                            // Disabled capacitor, phase B.
                            viewModel.IscheckCphaseB = false;
                            if (viewModel.CapacitiveLoadPhaseB.CurrentValue == 0 || viewModel.CapacitiveLoadPhaseB.CurrentValue > viewModel.CapacitiveLoad.Max || viewModel.CapacitiveLoadPhaseB.CurrentValue < viewModel.CapacitiveLoad.Min)
                            {
                                // Fallback to the capacitive minimum.
                                viewModel.CapacitiveLoadPhaseB.CurrentValue = viewModel.CapacitiveLoad.Min;
                            }
                        }
                    }
                }
                // Channel 3, parsed into the phase C fields by the same rules.
                communicationService.Write("inst:nsel 3");
                
                // Debug trace.
                Debug.WriteLine("PONS:IMP - READ (START) Thread ID=" + System.Threading.Thread.CurrentThread.ManagedThreadId.ToString());
                // Channel 3 impedance.
                elmode = communicationService.Read(strCommand);
                // End marker.
                Debug.WriteLine("PONS:IMP - READ (END) Thread ID=" + System.Threading.Thread.CurrentThread.ManagedThreadId.ToString());
                // Same text-only acceptance.
                if (!String.IsNullOrEmpty(elmode.DeviceValue) && !elmode.DeviceValue.Contains("No Error"))
                {
                    // Comma delimiter.
                    char[] delimiterChars = { ',' };
                    // Fields for phase C.
                    string[] l = elmode.DeviceValue.Split(delimiterChars);
                    // Two or three fields only.
                    if (l.Count() > 1 && l.Count() <= 3)
                    {
                        double a3 = 0;
                        // A parse failure gives 0.
                        double.TryParse(l[0], System.Globalization.NumberStyles.Float, CultureInfo.InvariantCulture, out a3);

                        double b3 = 0;
                        // A parse failure gives 0.
                        double.TryParse(l[1], System.Globalization.NumberStyles.Float, CultureInfo.InvariantCulture, out b3);

                        // NaN unless a third field is present.
                        double c3 = double.NaN;
                        // The third field is parsed when present.
                        if (l.Count() > 2) double.TryParse(l[2], System.Globalization.NumberStyles.Float, CultureInfo.InvariantCulture, out c3);

                        // Above -1 enables R for phase C.
                        if (a3 > -1)
                        {
                            // R for phase C checked.
                            viewModel.IscheckRphaseC = true;
                            // Value stored.
                            viewModel.ResistiveLoadPhaseC.CurrentValue = a3;
                        }
                        else if (a3 == -1)
                        {
                            // Disabled: ResistiveLoad.Max fallback.
                            viewModel.IscheckRphaseC = false;
                            if (viewModel.ResistiveLoadPhaseC.CurrentValue == 0 || viewModel.ResistiveLoadPhaseC.CurrentValue > DeviceContext.Instance.SteadyState.ResistiveLoad.Max || viewModel.ResistiveLoadPhaseC.CurrentValue < DeviceContext.Instance.SteadyState.ResistiveLoad.Min)
                            {
                                // Fallback.
                                viewModel.ResistiveLoadPhaseC.CurrentValue = viewModel.ResistiveLoad.Max;
                            }
                        }

                        // Inductive element, phase C.
                        if (b3 > -1)
                        {
                            // L for phase C checked.
                            viewModel.IscheckLphaseC = true;
                            // Value stored.
                            viewModel.InductiveLoadPhaseC.CurrentValue = b3;
                        }
                        else if (b3 == -1)
                        {
                            // Disabled inductor, phase C.
                            viewModel.IscheckLphaseC = false;
                            if (viewModel.InductiveLoadPhaseC.CurrentValue == 0 || viewModel.InductiveLoadPhaseC.CurrentValue > viewModel.InductiveLoad.Max || viewModel.InductiveLoadPhaseC.CurrentValue < viewModel.InductiveLoad.Min)
                            {
                                // Fallback to the inductive maximum.
                                viewModel.InductiveLoadPhaseC.CurrentValue = viewModel.InductiveLoad.Max;
                            }
                        }

                        // Capacitive element, phase C.
                        if (c3 > -1)
                        {
                            // C for phase C checked.
                            viewModel.IscheckCphaseC = true;
                            // Value stored.
                            viewModel.CapacitiveLoadPhaseC.CurrentValue = c3;
                        }
                        else if (c3 == -1)
                        {
                            // Disabled capacitor, phase C.
                            viewModel.IscheckCphaseC = false;
                            if (viewModel.CapacitiveLoadPhaseC.CurrentValue == 0 || viewModel.CapacitiveLoadPhaseC.CurrentValue > viewModel.CapacitiveLoad.Max || viewModel.CapacitiveLoadPhaseC.CurrentValue < viewModel.CapacitiveLoad.Min)
                            {
                                // Fallback to the capacitive minimum.
                                viewModel.CapacitiveLoadPhaseC.CurrentValue = viewModel.CapacitiveLoad.Min;
                            }
                        }
                    }
                }

                #endregion

                // After the impedance reads channel 3 is selected, so the channels are uncoupled
                // and channel 1 reselected before the sync reads.
                communicationService.Write("inst:coup none");

                // Channel 1 for the first sync-voltage read.
                communicationService.Write("inst:nsel 1");
                #region Query Sync Voltage

                // Sync-voltage query, read per phase into SyncVolt.
                strCommand = "PONS:SYNC:VOLT?";
                // Debug trace.
                Debug.WriteLine("PONS:SYNC:VOLT - READ (START) Thread ID=" + System.Threading.Thread.CurrentThread.ManagedThreadId.ToString());
                // Channel 1 sync voltage.
                var strsyncVolt = communicationService.Read(strCommand);
                // End marker.
                Debug.WriteLine("PONS:SYNC:VOLT - READ (END) Thread ID=" + System.Threading.Thread.CurrentThread.ManagedThreadId.ToString());
                // Same acceptance test.
                if (strsyncVolt.IsOperationSuccessful && !String.IsNullOrEmpty(strsyncVolt.DeviceValue) && !strsyncVolt.DeviceValue.Contains("No Error"))
                {
                    // Phase A sync voltage.
                    viewModel.PhaseSelection[0].SyncVolt = Double.Parse(strsyncVolt.DeviceValue,(IFormatProvider)CultureInfo.InvariantCulture);
                }
                // In the sync groups, "inst:coup none" is written again before each channel
                // change.
                if (maxPhases > 1)
                {
                    // Uncouple before selecting channel 2.
                    communicationService.Write("inst:coup none");

                    // Selects channel 2.
                    communicationService.Write("inst:nsel 2");
                    // Reassigned with the same text.
                    strCommand = "PONS:SYNC:VOLT?";
                    // Debug trace.
                    Debug.WriteLine("PONS:SYNC:VOLT - READ (START) Thread ID=" + System.Threading.Thread.CurrentThread.ManagedThreadId.ToString());
                    // Channel 2 sync voltage.
                    strsyncVolt = communicationService.Read(strCommand);
                    // End marker.
                    Debug.WriteLine("PONS:SYNC:VOLT - READ (END) Thread ID=" + System.Threading.Thread.CurrentThread.ManagedThreadId.ToString());
                    // Same acceptance test.
                    if (strsyncVolt.IsOperationSuccessful && !String.IsNullOrEmpty(strsyncVolt.DeviceValue) && !strsyncVolt.DeviceValue.Contains("No Error"))
                    {
                        // Phase B sync voltage.
                        viewModel.PhaseSelection[1].SyncVolt = Double.Parse(strsyncVolt.DeviceValue,(IFormatProvider)CultureInfo.InvariantCulture);
                    }
                }
                // Third phase.
                if (maxPhases > 2)
                {
                    // Uncouple before selecting channel 3.
                    communicationService.Write("inst:coup none");

                    // Selects channel 3.
                    communicationService.Write("inst:nsel 3");

                    // Same query text.
                    strCommand = "PONS:SYNC:VOLT?";
                    // Debug trace.
                    Debug.WriteLine("PONS:SYNC:VOLT - READ (START) Thread ID=" + System.Threading.Thread.CurrentThread.ManagedThreadId.ToString());
                    // Channel 3 sync voltage.
                    strsyncVolt = communicationService.Read(strCommand);
                    // End marker.
                    Debug.WriteLine("PONS:SYNC:VOLT - READ (END) Thread ID=" + System.Threading.Thread.CurrentThread.ManagedThreadId.ToString());
                    // Same acceptance test.
                    if (strsyncVolt.IsOperationSuccessful && !String.IsNullOrEmpty(strsyncVolt.DeviceValue) && !strsyncVolt.DeviceValue.Contains("No Error"))
                    {
                        // Phase C sync voltage.
                        viewModel.PhaseSelection[2].SyncVolt = Double.Parse(strsyncVolt.DeviceValue,(IFormatProvider)CultureInfo.InvariantCulture);
                    }
                }

                #endregion

                #region Query Sync Phase

                // Back to channel 1 for the sync-phase group.
                communicationService.Write("inst:coup none");

                // Channel 1.
                communicationService.Write("inst:nsel 1");
                
                // Sync-phase query. Its value is stored in SyncPhaseSeq.
                strCommand = "PONS:SYNC:PHASE?";
                // Debug trace.
                Debug.WriteLine("PONS:SYNC:PHASE - READ (START) Thread ID=" + System.Threading.Thread.CurrentThread.ManagedThreadId.ToString());
                // Channel 1 sync phase.
                var strsyncPhase = communicationService.Read(strCommand);
                // End marker.
                Debug.WriteLine("PONS:SYNC:PHASE - READ (END) Thread ID=" + System.Threading.Thread.CurrentThread.ManagedThreadId.ToString());
                // Same acceptance test.
                if (strsyncPhase.IsOperationSuccessful && !String.IsNullOrEmpty(strsyncPhase.DeviceValue) && !strsyncPhase.DeviceValue.Contains("No Error"))
                {
                    // Phase A value.
                    viewModel.PhaseSelection[0].SyncPhaseSeq = Double.Parse(strsyncPhase.DeviceValue,(IFormatProvider)CultureInfo.InvariantCulture);
                }
                // Second phase.
                if (maxPhases > 1)
                {
                    // Uncouple before selecting channel 2.
                    communicationService.Write("inst:coup none");
                    
                    // Selects channel 2.
                    communicationService.Write("inst:nsel 2");
                    // Same query text.
                    strCommand = "PONS:SYNC:PHASE?";
                    // Debug trace.
                    Debug.WriteLine("PONS:SYNC:PHASE - READ (START) Thread ID=" + System.Threading.Thread.CurrentThread.ManagedThreadId.ToString());
                    // Channel 2 sync phase.
                    strsyncPhase = communicationService.Read(strCommand);
                    // End marker.
                    Debug.WriteLine("PONS:SYNC:PHASE - READ (END) Thread ID=" + System.Threading.Thread.CurrentThread.ManagedThreadId.ToString());
                    // Same acceptance test.
                    if (strsyncPhase.IsOperationSuccessful && !String.IsNullOrEmpty(strsyncPhase.DeviceValue) && !strsyncPhase.DeviceValue.Contains("No Error"))
                    {
                        // Phase B value.
                        viewModel.PhaseSelection[1].SyncPhaseSeq = Double.Parse(strsyncPhase.DeviceValue,(IFormatProvider)CultureInfo.InvariantCulture);
                    }
                }
                // Third phase.
                if (maxPhases > 2)
                {
                    // Uncouple before selecting channel 3.
                    communicationService.Write("inst:coup none");
                    
                    // Selects channel 3.
                    communicationService.Write("inst:nsel 3");
                    // Same query text.
                    strCommand = "PONS:SYNC:PHASE?";
                    // Debug trace.
                    Debug.WriteLine("PONS:SYNC:PHASE - READ (START) Thread ID=" + System.Threading.Thread.CurrentThread.ManagedThreadId.ToString());
                    // Channel 3 sync phase.
                    strsyncPhase = communicationService.Read(strCommand);
                    // End marker.
                    Debug.WriteLine("PONS:SYNC:PHASE - READ (END) Thread ID=" + System.Threading.Thread.CurrentThread.ManagedThreadId.ToString());
                    // Same acceptance test.
                    if (strsyncPhase.IsOperationSuccessful && !String.IsNullOrEmpty(strsyncPhase.DeviceValue) && !strsyncPhase.DeviceValue.Contains("No Error"))
                    {
                        // Phase C value.
                        viewModel.PhaseSelection[2].SyncPhaseSeq = Double.Parse(strsyncPhase.DeviceValue, (IFormatProvider)CultureInfo.InvariantCulture);
                    }
                }

                #endregion

                #region Query SyncFreq

                
                // Read once, without a fresh channel selection. The last channel written above is
                // 3 when maxPhases > 2, 2 when maxPhases is 2 and 1 otherwise.
                strCommand = "PONS:SYNC:FREQ?";
                // Debug trace.
                Debug.WriteLine("PONS:SYNC:FREQ?  - READ (START) Thread ID=" + System.Threading.Thread.CurrentThread.ManagedThreadId.ToString());
                // Single sync-frequency read.
                var syncfreq = communicationService.Read(strCommand);
                // End marker.
                Debug.WriteLine("PONS:SYNC:FREQ - READ (END) Thread ID=" + System.Threading.Thread.CurrentThread.ManagedThreadId.ToString());
                // Same acceptance test.
                if (syncfreq.IsOperationSuccessful && !String.IsNullOrEmpty(syncfreq.DeviceValue) && !syncfreq.DeviceValue.Contains("No Error"))
                {
                    // Stored in one SyncFreq value, not per phase.
                    viewModel.SyncFreq.CurrentValue = Double.Parse(syncfreq.DeviceValue, (IFormatProvider)CultureInfo.InvariantCulture);
                }

                #endregion
            }

            #endregion

            #region DSN Functionality


            // Runs whether or not the operating-mode block ran. It needs one specific
            // product-range ID and a visible class selection.
            if (deviceProductRange.ToUpperInvariant() == "SEQUOIA" && viewModel.IsIEC413SelectionVisible)
                {
                    // Class query. The device reports a class number or a word, which is rewritten
                    // into an EUTEMCClass_pons name.
                    strCommand = "pons:iec413:class?";
                    // Read only for that product range with the selection visible.
                    var iec413class = communicationService.Read(strCommand);
                    // Same acceptance test.
                    if (iec413class.IsOperationSuccessful && !String.IsNullOrEmpty(iec413class.DeviceValue) && !iec413class.DeviceValue.Contains("No Error"))
                    {
                        // The checks run one after another. Once "1" is rewritten to "Class1", the
                        // later tests compare "class1" and do not match again.
                        if (iec413class.DeviceValue.ToLower() == "1")
                        {
                            // "1" becomes Class1.
                            iec413class.DeviceValue = "Class1";
                        }
                        // "2" becomes Class2.
                        if (iec413class.DeviceValue.ToLower() == "2")
                        {
                            // Rewritten.
                            iec413class.DeviceValue = "Class2";
                        }
                        // "3" becomes Class3.
                        if (iec413class.DeviceValue.ToLower() == "3")
                        {
                            // Rewritten.
                            iec413class.DeviceValue = "Class3";
                        }
                        // "user" in any case becomes UserX.
                        if (iec413class.DeviceValue.ToLower() == "user")
                        {
                            // To set EUTEMCClass as UserX previously it was just user which is not compatible to enum string value.
                            iec413class.DeviceValue = "UserX";
                        }
                        // "none" in any case becomes None. Any other reply is passed on unchanged.
                        if (iec413class.DeviceValue.ToLower() == "none")
                        {
                            // Rewritten.
                            iec413class.DeviceValue = "None";
                        }
                        // Upper-cased, so "Class1" is converted as "CLASS1".
                        var intValue = Utilities.ParseEnum<EUTEMCClass_pons>(iec413class.DeviceValue.ToUpperInvariant());
                        // Looks up the matching class option.
                        var output = viewModel.IEC413Classes.FirstOrDefault(x => x.Value == intValue);
                        // No match, no change.
                        if (output != null)
                        {
                            // Check the reported class.
                            output.IsChecked = true;
                            // Uncheck the other classes.
                            viewModel.IEC413Classes.Where(x => x.Value != intValue).ToList().ForEach(y => y.IsChecked = false);
                        }
                    }


                }
            #endregion

            #endregion
        }

        #endregion
    }
}
