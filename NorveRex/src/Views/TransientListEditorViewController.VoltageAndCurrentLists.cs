/*
 * Builds the per-phase list values for a transient sequence: for each transient item it appends
 * comma-terminated voltage or current entries to three StringBuilders, one per phase, each
 * formatted with one decimal in invariant culture. Callers pass the same builders for every item
 * in list order, because surge/sag, delay and frequency items read back the last value already
 * written to the builder. Both methods share class fields with the rest of the editor: the last
 * stored per-phase strings (voltage_A…, current_A…), the slew_time and slewtime flags they clear,
 * firstItemIndex, and the device steady-state values used as defaults.
 */
using NorveRex.PresentationEntities;
using NorveRex.PresentationEntities.Enums;
using NorveRex.PresentationEntities.TransientListItem;
using System;
using System.Globalization;
using System.Linq;
using System.Text;

namespace NorveRex.Views
{
    public partial class TransientListEditorViewController
    {
        /// <summary>
        /// Picks one branch by transient type and appends one entry per phase, or two for a voltage
        /// surge/sag and for a frequency surge/sag after the first step. Values come from the item,
        /// from the device steady-state voltage, from the view model's nominal voltage, or from the
        /// builder's previous last entry.
        /// </summary>
        private void CreateVoltageList(StringBuilder voltABuilder, StringBuilder voltBBuilder, StringBuilder voltCBuilder,
                                      TransientListItem item)
        {
            // Only the percent-mode ramp branch below assigns these; elsewhere they stay 0 and are
            // not written.
            double volta = 0;
            double voltb = 0;
            double voltc = 0;
            // When any phase has a value and the item is not a surge/sag, all three phase values
            // are kept as strings in fields. A null phase becomes an empty string through
            // Convert.ToString's object overload, and those empty strings are what the later != ""
            // tests check. Items with no voltage at all leave the fields as an earlier item set
            // them, so a later delay or slew step can reuse them.
            if(item.VoltageA!=null||item.VoltageB!=null||item.VoltageC!=null ){
                if (item.TransientType != TransientType.VoltageSurgeOrSag)
                {
                    voltage_A = Convert.ToString(item.VoltageA);
                    voltage_B = Convert.ToString(item.VoltageB);
                    voltage_C = Convert.ToString(item.VoltageC);
                }
            }

            // A surge/sag takes two list entries per phase: the level during the event, then the
            // level to return to afterwards.
            if(item.TransientType == TransientType.VoltageSurgeOrSag)
            {
                string pha = string.Empty;
                string phb = string.Empty;
                string phc = string.Empty;
                string totalVoltA = string.Empty;
                string totalVoltB = string.Empty;
                string totalVoltC = string.Empty;

                // With the first data mode checked the item's value is written as given, and a
                // missing phase falls back to the device steady-state voltage.
                if (viewModel.DataModes[0].IsChecked)
                {
                    totalVoltA = (item.VoltageA == null ? deviceVoltageA : item.VoltageA.Value).ToString("0.0", CultureInfo.InvariantCulture);

                    totalVoltB = (item.VoltageB == null ? deviceVoltageB : item.VoltageB.Value).ToString("0.0", CultureInfo.InvariantCulture);

                    totalVoltC = (item.VoltageC == null ? deviceVoltageC : item.VoltageC.Value).ToString("0.0", CultureInfo.InvariantCulture);
                }
                else
                {
                    // Otherwise the item's value is a percentage of a base voltage: the device
                    // steady-state voltage when IsSteadyState is set, else the nominal voltage. A
                    // missing phase counts as 0 % and gives "0.0".
                    if (viewModel.IsSteadyState)
                    {
                        totalVoltA = (deviceVoltageA
                                      *((item.VoltageA == null ? 0 : item.VoltageA.Value)/100)).ToString("0.0", CultureInfo.InvariantCulture);
                        totalVoltB = (deviceVoltageB
                                      *((item.VoltageB == null ? 0 : item.VoltageB.Value)/100)).ToString("0.0", CultureInfo.InvariantCulture);
                        totalVoltC = (deviceVoltageC
                                      *((item.VoltageC == null ? 0 : item.VoltageC.Value)/100)).ToString("0.0", CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        // For example, NominalVoltage 230 and VoltageA 50 give 230 * (50 / 100) =
                        // 115, written as "115.0".
                        totalVoltA = (viewModel.NominalVoltage*((item.VoltageA == null ? 0 : item.VoltageA.Value)/100)).ToString("0.0", CultureInfo.InvariantCulture);
                        totalVoltB = (viewModel.NominalVoltage
                                      *((item.VoltageB == null ? 0 : item.VoltageB.Value)/100)).ToString("0.0", CultureInfo.InvariantCulture);
                        totalVoltC = (viewModel.NominalVoltage
                                      *((item.VoltageC == null ? 0 : item.VoltageC.Value)/100)).ToString("0.0", CultureInfo.InvariantCulture);
                    }
                }

                // On the first step there is no earlier entry, so the return level comes from the
                // steady state instead of from the builder.
                if (viewModel.TransientListItems.IndexOf(item) == firstItemIndex)
                {
                    // A phase absent from the steady state keeps pha empty, so its builder gets an
                    // empty field followed by a comma.
                    if (DeviceContext.Instance.SteadyState.Phases[0] != null)
                    {
                        if (viewModel.DataModes[0].IsChecked)
                        {
                            pha = deviceVoltageA.ToString("0.0", CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            // Outside the first data mode, the return level follows the same base
                            // as the percentage above, device voltage or nominal voltage, but at
                            // 100 %.
                            if (viewModel.IsSteadyState)
                            {
                                pha = deviceVoltageA.ToString("0.0", CultureInfo.InvariantCulture);
                            }
                            else
                            {
                                pha = viewModel.NominalVoltage.ToString("0.0", CultureInfo.InvariantCulture);
                            }
                        }
                    }

                    if (DeviceContext.Instance.SteadyState.Phases[1] != null)
                    {
                        if (viewModel.DataModes[0].IsChecked)
                        {
                            phb = deviceVoltageB.ToString("0.0", CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            if (viewModel.IsSteadyState)
                            {
                                phb = deviceVoltageB.ToString("0.0", CultureInfo.InvariantCulture);
                            }
                            else
                            {
                                phb = viewModel.NominalVoltage.ToString("0.0", CultureInfo.InvariantCulture);
                            }
                        }
                    }

                    if (DeviceContext.Instance.SteadyState.Phases[2] != null)
                    {
                        if (viewModel.DataModes[0].IsChecked)
                        {
                            phc = deviceVoltageC.ToString("0.0", CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            if (viewModel.IsSteadyState)
                            {
                                phc = deviceVoltageC.ToString("0.0", CultureInfo.InvariantCulture);
                            }
                            else
                            {
                                phc = viewModel.NominalVoltage.ToString("0.0", CultureInfo.InvariantCulture);
                            }
                        }
                    }
                }
                else
                {
                    // Takes the last entry already in the builder as the return level. Because
                    // each entry ends with a comma, Split leaves an empty final element and the
                    // real last value sits at Count - 2; for example "LIST:VOLT 120.0,230.0,"
                    // gives ["120.0","230.0",""] and picks "230.0". This requires at least one
                    // value already written, and must run before the appends below, or it would
                    // return this item's own level.
                    var valArray = voltABuilder.ToString().Replace("LIST:VOLT ", string.Empty).Split(',');
                    if (valArray != null)
                    {
                        pha = valArray[valArray.Count() - 2];
                    }
                    if ((valArray = valArray = voltBBuilder.ToString().Replace("LIST:VOLT ", string.Empty).Split(',')) != null)
                    {
                        phb = valArray[valArray.Count() - 2];
                    }
                    if ((valArray = valArray = voltCBuilder.ToString().Replace("LIST:VOLT ", string.Empty).Split(',')) != null)
                    {
                        phc = valArray[valArray.Count() - 2];
                    }
                }

                // Order matters: the event level goes first and the return level second, so the
                // next item's read-back sees the return level as the last value.
                voltABuilder.Append(totalVoltA + ",");
                voltBBuilder.Append(totalVoltB + ",");
                voltCBuilder.Append(totalVoltC + ",");

                voltABuilder.Append(pha + ",");
                voltBBuilder.Append(phb + ",");
                voltCBuilder.Append(phc + ",");
              
            }
            else if (item.TransientType == TransientType.VoltageDrop ||
                     item.TransientType == TransientType.VoltageFrequencyStep ||
                     item.TransientType == TransientType.VoltageFrequencySweep ||
                     item.TransientType == TransientType.VoltageStep ||item.TransientType == TransientType.VoltageSweep)
            {
                // Ramp-type steps write a single entry per phase.
                if (viewModel.DataModes[0].IsChecked)
                {
                    
                    string valueA = (item.VoltageA == null ? deviceVoltageA : item.VoltageA.Value).ToString("0.0", CultureInfo.InvariantCulture);

                    string valueB = (item.VoltageB == null ? deviceVoltageB : item.VoltageB.Value).ToString("0.0", CultureInfo.InvariantCulture);

                    string valueC = (item.VoltageC == null ? deviceVoltageC : item.VoltageC.Value).ToString("0.0", CultureInfo.InvariantCulture);
                    // While slewtime is false, a drop in this mode sets the fallback value of
                    // every phase to "0".
                    if (item.TransientType == TransientType.VoltageDrop)
                    {
                        if (slewtime == false)
                        {
                            valueA = "0";
                            valueB = "0";
                            valueC = "0";
                        }
                    }
                    // When slew_time is set, the stored string of each phase is used if it is not
                    // empty, otherwise the value computed above. The stored value is rounded to 3
                    // decimals and then formatted to one, so 12.34567 becomes 12.346 and is
                    // written as "12.3".
                    if (slew_time == true)
                    {
                        if (voltage_A != "")
                        {
                            double doubleVall = Convert.ToDouble(voltage_A);
                            voltABuilder.Append(Math.Round(doubleVall, 3).ToString("0.0", CultureInfo.InvariantCulture) + ",");                           
                        }
                        else
                        {
                            voltABuilder.Append(valueA + ",");
                        }
                        if (voltage_B != "")
                        {
                            double doubleVall = Convert.ToDouble(voltage_B);
                            voltBBuilder.Append(Math.Round(doubleVall, 3).ToString("0.0", CultureInfo.InvariantCulture) + ",");
                        }
                        else
                        {
                            voltBBuilder.Append(valueB + ",");
                        }
                        if (voltage_C != "")
                        {
                            double doubleVall = Convert.ToDouble(voltage_C);
                            voltCBuilder.Append(Math.Round(doubleVall, 3).ToString("0.0", CultureInfo.InvariantCulture) + ",");
                        }
                        else
                        {
                            voltCBuilder.Append(valueC + ",");
                        }
                        // Clearing the flag limits the stored-value path to this one item; later
                        // ramp items take the else branch until slew_time is set again.
                        // CreateCurrentList reads and clears the same field.
                        slew_time = false;
                    }
                    else
                    {
                        voltABuilder.Append(valueA + ",");
                        voltBBuilder.Append(valueB + ",");
                        voltCBuilder.Append(valueC + ",");
                        // slewtime is cleared after a plain write, so from the next drop on the
                        // fallback value is "0" again until it is set.
                        slewtime = false;
                    }
                    
                    
                }
                

                else
                {
                    // In percent mode a drop always writes 0.0 for every phase and ignores
                    // slewtime, slew_time and the item's values.
                    if (item.TransientType == TransientType.VoltageDrop)
                    {
                        volta =
                            voltb =
                            voltc = 0;
                    }
                    else
                    {
                        if (viewModel.IsSteadyState)
                        {
                            // Same percentage rule as in the surge/sag branch: the device
                            // steady-state voltage times the item's percentage, with a missing
                            // phase counting as 0.
                            volta = deviceVoltageA*((item.VoltageA == null ? 0 : item.VoltageA.Value)/100);
                            voltb = deviceVoltageB*((item.VoltageB == null ? 0 : item.VoltageB.Value)/100);
                            voltc = deviceVoltageC*((item.VoltageC == null ? 0 : item.VoltageC.Value)/100);
                        }
                        else
                        {
                            volta = viewModel.NominalVoltage*((item.VoltageA == null ? 0 : item.VoltageA.Value)/100);
                            voltb = viewModel.NominalVoltage*((item.VoltageB == null ? 0 : item.VoltageB.Value)/100);
                            voltc = viewModel.NominalVoltage*((item.VoltageC == null ? 0 : item.VoltageC.Value)/100);
                        }
                    }
                    // Each phase gets exactly one entry here, so these builders stay in step with
                    // the other ramp branches.
                    voltABuilder.Append(volta.ToString("0.0", CultureInfo.InvariantCulture) + ",");
                    voltBBuilder.Append(voltb.ToString("0.0", CultureInfo.InvariantCulture) + ",");
                    voltCBuilder.Append(voltc.ToString("0.0", CultureInfo.InvariantCulture) + ",");

                }
            }

             

            else if (item.TransientType == TransientType.Delay||item.TransientType == TransientType.FrequencySweep||item.TransientType ==TransientType.FrequencyStep || item.TransientType==
                             TransientType.FrequencySurgeOrSag)
            {
                // Delay and frequency-only steps do not change voltage. On the first step they
                // write the steady-state voltage, but only for phases present in the steady state,
                // and twice for a frequency surge/sag, which takes two list entries.
                if (viewModel.TransientListItems.IndexOf(item) == firstItemIndex)
                {
                    if (DeviceContext.Instance.SteadyState.Phases[0] != null)
                    {
                        voltABuilder.Append(deviceVoltageA.ToString("0.0", CultureInfo.InvariantCulture) + ",");
                        if (item.TransientType == TransientType.FrequencySurgeOrSag)
                        {
                            voltABuilder.Append(deviceVoltageA.ToString("0.0", CultureInfo.InvariantCulture) + ",");
                        }
                    }

                    if (DeviceContext.Instance.SteadyState.Phases[1] != null)
                    {
                        voltBBuilder.Append(deviceVoltageB.ToString("0.0", CultureInfo.InvariantCulture) + ",");
                        if (item.TransientType == TransientType.FrequencySurgeOrSag)
                        {
                            voltBBuilder.Append(deviceVoltageB.ToString("0.0", CultureInfo.InvariantCulture) + ",");
                        }
                    }

                    if (DeviceContext.Instance.SteadyState.Phases[2] != null)
                    {
                        voltCBuilder.Append(deviceVoltageC.ToString("0.0", CultureInfo.InvariantCulture) + ",");
                        if (item.TransientType == TransientType.FrequencySurgeOrSag)
                        {
                            voltCBuilder.Append(deviceVoltageC.ToString("0.0", CultureInfo.InvariantCulture) + ",");
                        }
                    }
                }
                else
                {

                    // After the first step, a delay holds the voltage: the stored string of each
                    // phase if present, else the item's value or the device voltage. When this
                    // item carries voltages, the fields were just set from it at the top of the
                    // method; when it carries none, they still hold an earlier item's values.
                    if (item.TransientType == TransientType.Delay)
                    {
                        if (voltage_A != "")
                        {
                            double doubleVall = Convert.ToDouble(voltage_A);
                            voltABuilder.Append(Math.Round(doubleVall, 3).ToString("0.0", CultureInfo.InvariantCulture) + ",");
                        }
                        else if (voltage_A == "")
                        {
                            string value1 = (item.VoltageA == null ? deviceVoltageA : item.VoltageA.Value).ToString("0.0", CultureInfo.InvariantCulture);
                            voltABuilder.Append(value1 + ",");
                        }
                        if (voltage_B != "")
                        {
                            double doubleVall = Convert.ToDouble(voltage_B);
                            voltBBuilder.Append(Math.Round(doubleVall, 3).ToString("0.0", CultureInfo.InvariantCulture) + ",");
                        }
                        else if (voltage_B == "")
                        {
                            string value2 = (item.VoltageB == null ? deviceVoltageB : item.VoltageB.Value).ToString("0.0", CultureInfo.InvariantCulture);
                            voltBBuilder.Append(value2 + ",");
                        }
                        if (voltage_C != "")
                        {
                            double doubleVall = Convert.ToDouble(voltage_C);
                            voltCBuilder.Append(Math.Round(doubleVall, 3).ToString("0.0", CultureInfo.InvariantCulture) + ",");
                        }
                        else if (voltage_C == "")
                        {
                            string value3 = (item.VoltageC == null ? deviceVoltageC : item.VoltageC.Value).ToString("0.0", CultureInfo.InvariantCulture);
                            voltCBuilder.Append(value3 + ",");
                        }
                    }
                    else
                    {
                    // Frequency-only steps after the first repeat the builder's last voltage
                    // entry, read at Count - 2 as in the surge/sag branch, so voltage stays flat
                    // while frequency changes. A frequency surge/sag appends it twice because it
                    // uses two list entries.
                    var valArray = voltABuilder.ToString().Replace("LIST:VOLT ", string.Empty).Split(',');
                    if (valArray != null)
                    {
                        voltABuilder.Append(valArray[valArray.Count() - 2] + ",");
                        if (item.TransientType == TransientType.FrequencySurgeOrSag)
                        {
                            voltABuilder.Append(valArray[valArray.Count() - 2] + ",");
                        }
                    }
                    // The same last-entry read for phase B, done on phase B's own builder, so each
                    // phase repeats its own previous value.
                    if (
                        (valArray =
                         valArray = voltBBuilder.ToString().Replace("LIST:VOLT ", string.Empty).Split(',')) != null)
                    {
                        voltBBuilder.Append(valArray[valArray.Count() - 2] + ",");
                        if (item.TransientType == TransientType.FrequencySurgeOrSag)
                        {
                            voltBBuilder.Append(valArray[valArray.Count() - 2] + ",");
                        }
                    }
                    if (
                        (valArray =
                         valArray = voltCBuilder.ToString().Replace("LIST:VOLT ", string.Empty).Split(',')) != null)
                    {
                        voltCBuilder.Append(valArray[valArray.Count() - 2] + ",");
                        if (item.TransientType == TransientType.FrequencySurgeOrSag)
                        {
                            voltCBuilder.Append(valArray[valArray.Count() - 2] + ",");
                        }
                    }
                    }

                }

            }

            else
            {
                // Any other transient type writes the item's value for each phase, or the device
                // steady-state voltage when a phase is null, with no percentage scaling.
                voltABuilder.Append((item.VoltageA == null
                                         ? deviceVoltageA.ToString("0.0", CultureInfo.InvariantCulture)
                                         : item.VoltageA.Value.ToString("0.0", CultureInfo.InvariantCulture)) + ",");
                voltBBuilder.Append((item.VoltageB == null
                                         ? deviceVoltageB.ToString("0.0", CultureInfo.InvariantCulture)
                                         : item.VoltageB.Value.ToString("0.0", CultureInfo.InvariantCulture)) + ",");
                voltCBuilder.Append((item.VoltageC == null
                                         ? deviceVoltageC.ToString("0.0", CultureInfo.InvariantCulture)
                                         : item.VoltageC.Value.ToString("0.0", CultureInfo.InvariantCulture)) + ",");
            }
        }
        /// <summary>
        /// Mirrors CreateVoltageList for current, using the "LIST:CURR " prefix, deviceCurrent
        /// values and NominalCurrent. It has no delay or frequency branch, so those steps fall
        /// through to the default write at the end.
        /// </summary>
        private void CreateCurrentList(StringBuilder currABuilder, StringBuilder currBBuilder, StringBuilder currCBuilder,
                                       TransientListItem item)
        {
            // Only the percent-mode ramp branch assigns these; elsewhere they remain 0 and are not
            // written.
            double curra = 0;
            double currb = 0;
            double currc = 0;
            // Stores all three phase currents as strings unless the item is a current surge/sag,
            // with a null phase stored as an empty string. Items without any current leave the
            // previous strings in place for a later slew step.
            if (item.CurrentA != null || item.CurrentB != null || item.CurrentC != null)
            {
                if (item.TransientType != TransientType.CurrentSurgeOrSag)
                {
                    current_A = Convert.ToString(item.CurrentA);
                    current_B = Convert.ToString(item.CurrentB);
                    current_C = Convert.ToString(item.CurrentC);
                }
            }
            // A current surge/sag writes two entries per phase: the event level first, then the
            // level to return to.
            if (item.TransientType == TransientType.CurrentSurgeOrSag)
            {
                string pha = string.Empty;
                string phb = string.Empty;
                string phc = string.Empty;
                string totalCurrA = string.Empty;
                string totalCurrB = string.Empty;
                string totalCurrC = string.Empty;
                // In the first data mode, null phases fall back to the device steady-state
                // current.
                if (viewModel.DataModes[0].IsChecked)
                {
                    totalCurrA = (item.CurrentA == null ? deviceCurrentA : item.CurrentA.Value).ToString("0.0", CultureInfo.InvariantCulture);

                    totalCurrB = (item.CurrentB == null ? deviceCurrentB : item.CurrentB.Value).ToString("0.0", CultureInfo.InvariantCulture);

                    totalCurrC = (item.CurrentC == null ? deviceCurrentC : item.CurrentC.Value).ToString("0.0", CultureInfo.InvariantCulture);
                }
                else
                {
                    if (viewModel.IsSteadyState)
                    {
                        // Percent mode: deviceCurrentA 10 with CurrentA 150 gives 10 * (150 / 100)
                        // = 15, written as "15.0"; a missing phase gives "0.0".
                        totalCurrA = (deviceCurrentA*((item.CurrentA == null ? 0 : item.CurrentA.Value)/100)).ToString("0.0", CultureInfo.InvariantCulture);
                        totalCurrB = (deviceCurrentB*((item.CurrentB == null ? 0 : item.CurrentB.Value)/100)).ToString("0.0", CultureInfo.InvariantCulture);
                        totalCurrC = (deviceCurrentC*((item.CurrentC == null ? 0 : item.CurrentC.Value)/100)).ToString("0.0", CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        totalCurrA = (viewModel.NominalCurrent
                                      *((item.CurrentA == null ? 0 : item.CurrentA.Value)/100)).ToString("0.0", CultureInfo.InvariantCulture);
                        totalCurrB = (viewModel.NominalCurrent
                                      *((item.CurrentB == null ? 0 : item.CurrentB.Value)/100)).ToString("0.0", CultureInfo.InvariantCulture);
                        totalCurrC = (viewModel.NominalCurrent
                                      *((item.CurrentC == null ? 0 : item.CurrentC.Value)/100)).ToString("0.0", CultureInfo.InvariantCulture);
                    }
                }
                // The first step takes its return level from the steady state, at 100 % of device
                // or nominal current. A phase missing from the steady state leaves an empty field.
                if (viewModel.TransientListItems.IndexOf(item) == firstItemIndex)
                {
                    if (DeviceContext.Instance.SteadyState.Phases[0] != null)
                    {
                        if (viewModel.DataModes[0].IsChecked)
                        {
                            pha = deviceCurrentA.ToString("0.0", CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            if (viewModel.IsSteadyState)
                            {
                                pha = deviceCurrentA.ToString("0.0", CultureInfo.InvariantCulture);
                            }
                            else
                            {
                                pha = viewModel.NominalCurrent.ToString("0.0", CultureInfo.InvariantCulture);
                            }
                        }
                    }

                    if (DeviceContext.Instance.SteadyState.Phases[1] != null)
                    {
                        if (viewModel.DataModes[0].IsChecked)
                        {
                            phb = deviceCurrentB.ToString("0.0", CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            if (viewModel.IsSteadyState)
                            {
                                phb = deviceCurrentB.ToString("0.0", CultureInfo.InvariantCulture);
                            }
                            else
                            {
                                phb = viewModel.NominalCurrent.ToString("0.0", CultureInfo.InvariantCulture);
                            }
                        }
                    }

                    if (DeviceContext.Instance.SteadyState.Phases[2] != null)
                    {
                        if (viewModel.DataModes[0].IsChecked)
                        {
                            phc = deviceCurrentC.ToString("0.0", CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            if (viewModel.IsSteadyState)
                            {
                                phc = deviceCurrentC.ToString("0.0", CultureInfo.InvariantCulture);
                            }
                            else
                            {
                                phc = viewModel.NominalCurrent.ToString("0.0", CultureInfo.InvariantCulture);
                            }
                        }
                    }
                }
                else
                {
                    // Reads the previous last current value at Count - 2, since the trailing comma
                    // leaves an empty final element. This needs at least one value already in the
                    // builder and has to happen before this item's own appends.
                    var valArray = currABuilder.ToString().Replace("LIST:CURR ", string.Empty).Split(',');
                    if (valArray != null)
                    {
                        pha = valArray[valArray.Count() - 2];
                    }
                    if ((valArray = valArray = currBBuilder.ToString().Replace("LIST:CURR ", string.Empty).Split(',')) != null)
                    {
                        phb = valArray[valArray.Count() - 2];
                    }
                    if ((valArray = valArray = currCBuilder.ToString().Replace("LIST:CURR ", string.Empty).Split(',')) != null)
                    {
                        phc = valArray[valArray.Count() - 2];
                    }
                }

                // The event level is appended before the return level, so the next read-back finds
                // the return level last.
                currABuilder.Append(totalCurrA + ",");
                currBBuilder.Append(totalCurrB + ",");
                currCBuilder.Append(totalCurrC + ",");

                currABuilder.Append(pha + ",");
                currBBuilder.Append(phb + ",");
                currCBuilder.Append(phc + ",");
            }
            else if (item.TransientType == TransientType.CurrentDrop || item.TransientType == TransientType.CurrentStep || item.TransientType == TransientType.CurrentSweep)
            {
                // Current ramp steps write one entry per phase; null phases fall back to the
                // device current.
                if (viewModel.DataModes[0].IsChecked)
                {
                    string valueA = (item.CurrentA == null ? deviceCurrentA : item.CurrentA.Value).ToString("0.0", CultureInfo.InvariantCulture);

                    string valueB = (item.CurrentB == null ? deviceCurrentB : item.CurrentB.Value).ToString("0.0", CultureInfo.InvariantCulture);

                    string valueC = (item.CurrentC == null ? deviceCurrentC : item.CurrentC.Value).ToString("0.0", CultureInfo.InvariantCulture);
                    // While slewtime is false, a current drop in this mode uses "0" as the
                    // fallback for every phase.
                    if (item.TransientType == TransientType.CurrentDrop)
                    {
                        if (slewtime == false)
                        {
                            valueA = "0";
                            valueB = "0";
                            valueC = "0";
                        }
                    }
                    // slew_time is the same field CreateVoltageList clears, so whichever method
                    // handles a matching ramp item first consumes it. Non-empty stored strings are
                    // rounded to 3 decimals and written with one decimal place.
                    if (slew_time == true)
                    {
                        if (current_A != "")
                        {
                            double doubleVall = Convert.ToDouble(current_A);
                            currABuilder.Append(Math.Round(doubleVall, 3).ToString("0.0", CultureInfo.InvariantCulture) + ",");
                        }
                        else
                        {
                            currABuilder.Append(valueA + ",");
                        }
                        if (current_B != "")
                        {
                            double doubleVall = Convert.ToDouble(current_B);
                            currBBuilder.Append(Math.Round(doubleVall, 3).ToString("0.0", CultureInfo.InvariantCulture) + ",");
                        }
                        else
                        {
                            currBBuilder.Append(valueB + ",");
                        }
                        if (current_C != "")
                        {
                            double doubleVall = Convert.ToDouble(current_C);
                            currCBuilder.Append(Math.Round(doubleVall, 3).ToString("0.0", CultureInfo.InvariantCulture) + ",");
                        }
                        else
                        {
                            currCBuilder.Append(valueC + ",");
                        }
                        slew_time = false;
                    }
                    else
                    {
                        currABuilder.Append(valueA + ",");
                        currBBuilder.Append(valueB + ",");
                        currCBuilder.Append(valueC + ",");
                        // The plain write clears slewtime, so the next drop falls back to "0"
                        // until the flag is set again.
                        slewtime = false;
                    }
                  

                }
               
                else
                {
                    // In percent mode a current drop writes 0.0 for all phases regardless of the
                    // flags and the item's values.
                    if (item.TransientType == TransientType.CurrentDrop)
                    {
                        curra =
                            currb =
                            currc = 0;
                    }
                    else
                    {
                        if (viewModel.IsSteadyState)
                        {
                            // Each phase is the device steady-state current times the item's
                            // percentage; a null phase counts as 0 %.
                            curra = deviceCurrentA*((item.CurrentA == null ? 0 : item.CurrentA.Value)/100);
                            currb = deviceCurrentB*((item.CurrentB == null ? 0 : item.CurrentB.Value)/100);
                            currc = deviceCurrentC*((item.CurrentC == null ? 0 : item.CurrentC.Value)/100);
                        }
                        else
                        {
                            curra = viewModel.NominalCurrent*((item.CurrentA == null ? 0 : item.CurrentA.Value)/100);
                            currb = viewModel.NominalCurrent*((item.CurrentB == null ? 0 : item.CurrentB.Value)/100);
                            currc = viewModel.NominalCurrent*((item.CurrentC == null ? 0 : item.CurrentC.Value)/100);
                        }
                    }
                    // One entry per phase keeps the three current builders the same length.
                    currABuilder.Append(curra.ToString("0.0", CultureInfo.InvariantCulture) + ",");
                    currBBuilder.Append(currb.ToString("0.0", CultureInfo.InvariantCulture) + ",");
                    currCBuilder.Append(currc.ToString("0.0", CultureInfo.InvariantCulture) + ",");

                }
            }
            else
            {
                // Every other transient type, including delays and frequency-only steps, writes
                // the item's current or the device steady-state current for a null phase, one
                // entry per phase.
                currABuilder.Append((item.CurrentA == null
                                         ? deviceCurrentA.ToString("0.0", CultureInfo.InvariantCulture)
                                         : item.CurrentA.Value.ToString("0.0", CultureInfo.InvariantCulture)) + ",");
                currBBuilder.Append((item.CurrentB == null
                                         ? deviceCurrentB.ToString("0.0", CultureInfo.InvariantCulture)
                                         : item.CurrentB.Value.ToString("0.0", CultureInfo.InvariantCulture)) + ",");
                currCBuilder.Append((item.CurrentC == null
                                        ? deviceCurrentC.ToString("0.0", CultureInfo.InvariantCulture)
                                        : item.CurrentC.Value.ToString("0.0", CultureInfo.InvariantCulture)) + ",");
            }
        }
    }
}
