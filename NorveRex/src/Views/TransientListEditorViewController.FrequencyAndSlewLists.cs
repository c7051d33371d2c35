/*
 * Builds the comma-separated frequency and slew-rate fields of list commands, one transient list
 * item per call, by appending to StringBuilders passed in by the caller. Each method appends one
 * entry per list step the item takes. Surge and sag types take two steps, the excursion and then
 * the return, so the builders keep the same number of entries. Earlier entries are read back by
 * removing the "LIST:FREQ ", "LIST:VOLT " or "LIST:CURR " prefix and splitting on commas. A slew
 * call therefore needs this item's level already appended to the matching level builder. Levels
 * are absolute when the first data mode is checked, and otherwise are percentages of the
 * steady-state or nominal value.
 */
using System;
using Telerik.Windows.Controls;
using PowerSeries.DeviceDescription;
using NorveRex.PresentationEntities;
using PowerSeries.Communication.Contracts;
using Unity;
using NorveRex.PresentationEntities.Enums;
using System.Linq;
using System.Text;
using System.Globalization;
using System.Windows.Forms;
using TransientListItem = NorveRex.PresentationEntities.TransientListItem;

namespace NorveRex.Views
{
    public partial class TransientListEditorViewController
    {
        /// <summary>
        /// Appends this item's frequency entries, each ending in a comma. Because of that trailing
        /// comma, Split's last element is empty and Count() - 2 is the last value appended. For
        /// example, "LIST:FREQ 60.00,66.00," splits into ["60.00", "66.00", ""], and Count() - 2
        /// gives "66.00". Sweeps and steps append one entry, surge or sag types append two, Delay
        /// repeats the last entry, and any other type appends the device frequency.
        /// </summary>
        private void CreateFrequencyList(StringBuilder frequencyBuilder, TransientListItem.TransientListItem item)
        {
            // Only the percentage branches use this value. The absolute branches format the item
            // or steady-state value directly.
            double tempFreq = 0;
            if (item.TransientType == TransientType.FrequencySweep ||
                item.TransientType == TransientType.VoltageFrequencySweep ||
                item.TransientType == TransientType.VoltageFrequencyStep ||
                item.TransientType == TransientType.FrequencyStep)
            {
                // In absolute mode a missing frequency falls back to the steady-state frequency,
                // formatted with one decimal here and two elsewhere.
                if (viewModel.DataModes[0].IsChecked)
                {
                    frequencyBuilder.Append((item.Frequency.HasValue
                        ? item.Frequency.Value.ToString("0.00", CultureInfo.InvariantCulture)
                        : DeviceContext.Instance.SteadyState.Frequency.CurrentValue.ToString("0.0", CultureInfo.InvariantCulture)) + ",");
                }
                else
                {
                    // In percentage mode the value scales the steady-state frequency, or the
                    // nominal frequency when IsSteadyState is off. For example, a nominal 60 Hz at
                    // 110 gives 66.00. A missing percentage uses the steady-state frequency
                    // itself, not 0 %.
                    if (!item.Frequency.HasValue)
                        tempFreq = DeviceContext.Instance.SteadyState.Frequency.CurrentValue;
                    else if (viewModel.IsSteadyState)
                        tempFreq = DeviceContext.Instance.SteadyState.Frequency.CurrentValue *
                                   (item.Frequency.Value / 100.0);
                    else
                        tempFreq = viewModel.NominalFrequency *
                                   (item.Frequency.Value / 100.0);

                    frequencyBuilder.Append(tempFreq.ToString("0.00", CultureInfo.InvariantCulture) + ",");
                }
            }
            else if (item.TransientType == TransientType.FrequencySurgeOrSag)
            {
                // A frequency surge or sag appends its new frequency followed by the frequency
                // before it, so the list returns to where it started.
                string prevFreq = string.Empty;
                string[] freqArr = frequencyBuilder.ToString().Replace("LIST:FREQ ", string.Empty).Split(',');
                if (freqArr != null)
                {
                    // The first item has no earlier entry to read back, so the device frequency
                    // serves as its previous value.
                    if (viewModel.TransientListItems.IndexOf(item) == firstItemIndex)
                    {
                        prevFreq = deviceFrequency.ToString("0.00", CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        // Later items take the last value already in the builder. This needs at
                        // least one entry to be present, otherwise the index is -1.
                        prevFreq = freqArr[freqArr.Count() - 2];
                    }
                }

                if (viewModel.DataModes[0].IsChecked)
                {
                    frequencyBuilder.Append((item.Frequency != null
                            ? item.Frequency.Value.ToString("0.00", CultureInfo.InvariantCulture)
                            : DeviceContext.Instance.SteadyState.Frequency.CurrentValue.ToString("0.00", CultureInfo.InvariantCulture)) +
                        ",");
                }
                else
                {
                    if (!item.Frequency.HasValue)
                        tempFreq = DeviceContext.Instance.SteadyState.Frequency.CurrentValue;
                    else if (viewModel.IsSteadyState)
                        tempFreq = DeviceContext.Instance.SteadyState.Frequency.CurrentValue *
                                   (item.Frequency.Value / 100.0);
                    else
                        tempFreq = viewModel.NominalFrequency *
                                   (item.Frequency.Value / 100.0);

                    frequencyBuilder.Append(tempFreq.ToString("0.00", CultureInfo.InvariantCulture) + ",");
                }

                // prevFreq is already a string, so ToString returns it unchanged.
                frequencyBuilder.Append(prevFreq.ToString(CultureInfo.InvariantCulture) + ",");
            }
            else if (item.TransientType == TransientType.Delay)
            {
                // Delay holds the frequency where it is. The first item returns early with the
                // device frequency, so the read-back below never runs on an empty list.
                if (viewModel.TransientListItems.IndexOf(item) == firstItemIndex)
                {
                    frequencyBuilder.Append(deviceFrequency.ToString("0.00", CultureInfo.InvariantCulture) + ",");
                    return;
                }

                string[] freqArr = frequencyBuilder.ToString().Replace("LIST:FREQ ", string.Empty).Split(',');
                if (freqArr != null)
                    frequencyBuilder.Append(freqArr[freqArr.Count() - 2] + ",");
            }
            else if (item.TransientType == TransientType.VoltageSurgeOrSag)
            {
                // A voltage surge or sag takes two list steps, so the frequency gets two equal
                // entries to stay aligned with the voltage list.
                if (viewModel.TransientListItems.IndexOf(item) == firstItemIndex)
                {
                    string freq = deviceFrequency.ToString("0.0", CultureInfo.InvariantCulture);
                    frequencyBuilder.Append(freq + "," + freq + ",");
                    return;
                }

                string[] freqArr = frequencyBuilder.ToString().Replace("LIST:FREQ ", string.Empty).Split(',');
                if (freqArr != null)
                {
                    // The last frequency entry is repeated for both steps of the voltage surge or
                    // sag.
                    string prevFreq = freqArr[freqArr.Count() - 2];
                    frequencyBuilder.Append(prevFreq + "," + prevFreq + ",");
                }
            }
            else
            {
                // Any other transient type runs at the device frequency, not at the previous
                // entry.
                frequencyBuilder.Append(deviceFrequency.ToString("0.00", CultureInfo.InvariantCulture) + ",");
            }
        }

        /// <summary>
        /// Appends slew rates for phases A, B and C. For sweeps the rate is the distance from the
        /// previous level divided by the dwell in seconds (DwellTime, or DwellTime / deviceFrequency
        /// with Time Cycles checked), rounded to 3 decimals. For example, 230 V to 115 V over 2 s
        /// gives 57.5. The voltage builders are read back here, so this item's voltage
        /// must already be appended before this call.
        /// </summary>
        private void CreateVoltageSlewList(StringBuilder voltABuilder, StringBuilder voltASlewBuilder, StringBuilder voltBBuilder, StringBuilder voltBSlewBuilder,
            StringBuilder voltCBuilder, StringBuilder voltCSlewBuilder, TransientListItem.TransientListItem item)
        {
            // These first hold the target levels for each phase. For sweeps they are then
            // overwritten with the rate.
            double tempVoltA = 0;
            double tempVoltB = 0;
            double tempVoltC = 0;
            double dwellSeconds = viewModel.IsTimeInCycles ? item.DwellTime / deviceFrequency : item.DwellTime;

            if (item.TransientType == TransientType.VoltageSweep || item.TransientType == TransientType.VoltageFrequencySweep)
            {
                // In absolute mode a missing phase value keeps the device's present voltage for
                // that phase.
                if (viewModel.DataModes[0].IsChecked)
                {
                    tempVoltA = item.VoltageA.HasValue ? item.VoltageA.Value : deviceVoltageA;
                    tempVoltB = item.VoltageB.HasValue ? item.VoltageB.Value : deviceVoltageB;
                    tempVoltC = item.VoltageC.HasValue ? item.VoltageC.Value : deviceVoltageC;
                }
                else
                {
                    // In percentage mode a missing value counts as 0 %. For example, 50 of a 230 V
                    // steady-state phase gives 115 V.
                    if (viewModel.IsSteadyState)
                    {
                        tempVoltA = deviceVoltageA * ((item.VoltageA.HasValue ? item.VoltageA.Value : 0.0) / 100.0);
                        tempVoltB = deviceVoltageB * ((item.VoltageB.HasValue ? item.VoltageB.Value : 0.0) / 100.0);
                        tempVoltC = deviceVoltageC * ((item.VoltageC.HasValue ? item.VoltageC.Value : 0.0) / 100.0);
                    }
                    else
                    {
                        tempVoltA = viewModel.NominalVoltage * ((item.VoltageA.HasValue ? item.VoltageA.Value : 0.0) / 100.0);
                        tempVoltB = viewModel.NominalVoltage * ((item.VoltageB.HasValue ? item.VoltageB.Value : 0.0) / 100.0);
                        tempVoltC = viewModel.NominalVoltage * ((item.VoltageC.HasValue ? item.VoltageC.Value : 0.0) / 100.0);
                    }
                }

                // The first item measures its rate from the starting level. That is the device
                // voltage in absolute mode or steady-state percentage mode, and the nominal
                // voltage otherwise. For example, nominal 120 V at 50 gives 60 V. A dwell of 3
                // cycles at 60 Hz is 0.05 s, so the rate is |60 - 120| / 0.05 = 1200.
                if (viewModel.TransientListItems.IndexOf(item) == firstItemIndex)
                {
                    // Each phase is converted only when the steady state has an entry for that
                    // phase.
                    if (DeviceContext.Instance.SteadyState.Phases[0] != null)
                    {
                        if (viewModel.DataModes[0].IsChecked)
                        {
                            tempVoltA = Math.Round(Math.Abs(tempVoltA - deviceVoltageA) / (dwellSeconds), 3);
                        }
                        else
                        {
                            if (viewModel.IsSteadyState)
                                tempVoltA = Math.Round(Math.Abs(tempVoltA - deviceVoltageA) / (dwellSeconds), 3);
                            else
                                tempVoltA = Math.Round(Math.Abs(tempVoltA - viewModel.NominalVoltage) / (dwellSeconds), 3);
                        }
                    }
                    if (DeviceContext.Instance.SteadyState.Phases[1] != null)
                    {
                        if (viewModel.DataModes[0].IsChecked)
                        {
                            tempVoltB = Math.Round(Math.Abs(tempVoltB - deviceVoltageB) / (dwellSeconds), 3);
                        }
                        else
                        {
                            if (viewModel.IsSteadyState)
                                tempVoltB = Math.Round(Math.Abs(tempVoltB - deviceVoltageB) / (dwellSeconds), 3);
                            else
                                tempVoltB = Math.Round(Math.Abs(tempVoltB - viewModel.NominalVoltage) / (dwellSeconds), 3);
                        }
                    }
                    if (DeviceContext.Instance.SteadyState.Phases[2] != null)
                    {
                        if (viewModel.DataModes[0].IsChecked)
                        {
                            tempVoltC = Math.Round(Math.Abs(tempVoltC - deviceVoltageC) / (dwellSeconds), 3);
                        }
                        else
                        {
                            if (viewModel.IsSteadyState)
                                tempVoltC = Math.Round(Math.Abs(tempVoltC - deviceVoltageC) / (dwellSeconds), 3);
                            else
                                tempVoltC = Math.Round(Math.Abs(tempVoltC - viewModel.NominalVoltage) / (dwellSeconds), 3);
                        }
                    }

                    // A computed rate of zero or less, for example when the level does not change,
                    // is written as MAX.
                    if (tempVoltA <= 0)
                        voltASlewBuilder.Append("MAX,");
                    else
                        voltASlewBuilder.Append(tempVoltA.ToString(CultureInfo.InvariantCulture) + ",");

                    if (tempVoltB <= 0)
                        voltBSlewBuilder.Append("MAX,");
                    else
                        voltBSlewBuilder.Append(tempVoltB.ToString(CultureInfo.InvariantCulture) + ",");

                    if (tempVoltC <= 0)
                        voltCSlewBuilder.Append("MAX,");
                    else
                        voltCSlewBuilder.Append(tempVoltC.ToString(CultureInfo.InvariantCulture) + ",");
                }
                else
                {
                    // Later items measure from the previous item's level, read back from each
                    // phase's voltage builder. Count() - 1 is the empty element after the trailing
                    // comma and Count() - 2 is this item's own voltage, so Count() - 3 is the
                    // level before it. For example, "LIST:VOLT 230,115," gives "230".
                    double tempIndVal = 0;
                    string[] voltArr = voltABuilder.ToString().Replace("LIST:VOLT ", string.Empty).Split(',');
                    if (voltArr != null)
                    {
                        // If parsing fails, TryParse sets tempIndVal to 0, so the rate is then
                        // measured from 0.
                        double.TryParse(voltArr[voltArr.Count() - 3], NumberStyles.Float, CultureInfo.InvariantCulture, out tempIndVal);
                        tempVoltA = Math.Round(Math.Abs(tempVoltA - tempIndVal) / (dwellSeconds), 3);

                        if (tempVoltA <= 0)
                            voltASlewBuilder.Append("MAX,");
                        else
                            voltASlewBuilder.Append(tempVoltA.ToString(CultureInfo.InvariantCulture) + ",");
                    }

                    // Phase B repeats the same read-back against its own builder. tempIndVal is
                    // reused, but TryParse overwrites it each time.
                    voltArr = voltBBuilder.ToString().Replace("LIST:VOLT ", string.Empty).Split(',');
                    if (voltArr != null)
                    {
                        double.TryParse(voltArr[voltArr.Count() - 3], NumberStyles.Float, CultureInfo.InvariantCulture, out tempIndVal);
                        tempVoltB = Math.Round(Math.Abs(tempVoltB - tempIndVal) / (dwellSeconds), 3);

                        if (tempVoltB <= 0)
                            voltBSlewBuilder.Append("MAX,");
                        else
                            voltBSlewBuilder.Append(tempVoltB.ToString(CultureInfo.InvariantCulture) + ",");
                    }

                    voltArr = voltCBuilder.ToString().Replace("LIST:VOLT ", string.Empty).Split(',');
                    if (voltArr != null)
                    {
                        double.TryParse(voltArr[voltArr.Count() - 3], NumberStyles.Float, CultureInfo.InvariantCulture, out tempIndVal);
                        tempVoltC = Math.Round(Math.Abs(tempVoltC - tempIndVal) / (dwellSeconds), 3);

                        if (tempVoltC <= 0)
                            voltCSlewBuilder.Append("MAX,");
                        else
                            voltCSlewBuilder.Append(tempVoltC.ToString(CultureInfo.InvariantCulture) + ",");
                    }
                }
            }
            else if (item.TransientType == TransientType.VoltageSurgeOrSag || item.TransientType == TransientType.FrequencySurgeOrSag)
            {
                // Voltage and frequency surge or sag both take two list steps, so each phase gets
                // two MAX entries to stay aligned with the level lists.
                voltASlewBuilder.Append("MAX,MAX,");
                voltBSlewBuilder.Append("MAX,MAX,");
                voltCSlewBuilder.Append("MAX,MAX,");
            }
            else
            {
                // Every other type changes its voltage in one step at maximum slew.
                voltASlewBuilder.Append("MAX,");
                voltBSlewBuilder.Append("MAX,");
                voltCSlewBuilder.Append("MAX,");
            }
        }

        /// <summary>
        /// Same scheme as the voltage slews, for current. A current sweep gets rates computed from
        /// the current builders, which must already hold this item's current. A current surge or
        /// sag gets two MAX entries, and any other type gets one.
        /// </summary>
        private void CreateCurrentSlewList(StringBuilder currABuilder, StringBuilder currASlewBuilder, StringBuilder currBBuilder, StringBuilder currBSlewBuilder,
            StringBuilder currCBuilder, StringBuilder currCSlewBuilder, TransientListItem.TransientListItem item)
        {
            double tempCurrA = 0;
            double tempCurrB = 0;
            double tempCurrC = 0;
            // A sweep's rate is per second, so a dwell in cycles is turned into seconds by the sync
            // frequency, as CreateTimeList does in current mode.
            double dwellSeconds = viewModel.IsTimeInCycles ? item.DwellTime / DeviceContext.Instance.SteadyState.SyncSettingsFrequencyVal.CurrentValue : item.DwellTime;

            if (item.TransientType == TransientType.CurrentSweep)
            {
                if (viewModel.DataModes[0].IsChecked)
                {
                    // In absolute mode a missing phase value keeps the device's present current
                    // for that phase.
                    tempCurrA = item.CurrentA.HasValue ? item.CurrentA.Value : deviceCurrentA;
                    tempCurrB = item.CurrentB.HasValue ? item.CurrentB.Value : deviceCurrentB;
                    tempCurrC = item.CurrentC.HasValue ? item.CurrentC.Value : deviceCurrentC;
                }
                else
                {
                    // In percentage mode a missing value counts as 0 %. For example, 40 of a 10 A
                    // device current gives 4 A.
                    if (viewModel.IsSteadyState)
                    {
                        tempCurrA = deviceCurrentA * ((item.CurrentA.HasValue ? item.CurrentA.Value : 0.0) / 100.0);
                        tempCurrB = deviceCurrentB * ((item.CurrentB.HasValue ? item.CurrentB.Value : 0.0) / 100.0);
                        tempCurrC = deviceCurrentC * ((item.CurrentC.HasValue ? item.CurrentC.Value : 0.0) / 100.0);
                    }
                    else
                    {
                        tempCurrA = viewModel.NominalCurrent * ((item.CurrentA.HasValue ? item.CurrentA.Value : 0.0) / 100.0);
                        tempCurrB = viewModel.NominalCurrent * ((item.CurrentB.HasValue ? item.CurrentB.Value : 0.0) / 100.0);
                        tempCurrC = viewModel.NominalCurrent * ((item.CurrentC.HasValue ? item.CurrentC.Value : 0.0) / 100.0);
                    }
                }

                // The first item measures from the device current, or from the nominal current
                // when percentages are not relative to the steady state. For example, going from
                // 10 A to 4 A over 0.5 s gives |4 - 10| / 0.5 = 12.
                if (viewModel.TransientListItems.IndexOf(item) == firstItemIndex)
                {
                    // Each phase is converted only when the steady state has an entry for that
                    // phase.
                    if (DeviceContext.Instance.SteadyState.Phases[0] != null)
                    {
                        if (viewModel.DataModes[0].IsChecked)
                        {
                            tempCurrA = Math.Round(Math.Abs(tempCurrA - deviceCurrentA) / (dwellSeconds), 3);
                        }
                        else
                        {
                            if (viewModel.IsSteadyState)
                                tempCurrA = Math.Round(Math.Abs(tempCurrA - deviceCurrentA) / (dwellSeconds), 3);
                            else
                                tempCurrA = Math.Round(Math.Abs(tempCurrA - viewModel.NominalCurrent) / (dwellSeconds), 3);
                        }
                    }
                    if (DeviceContext.Instance.SteadyState.Phases[1] != null)
                    {
                        if (viewModel.DataModes[0].IsChecked)
                        {
                            tempCurrB = Math.Round(Math.Abs(tempCurrB - deviceCurrentB) / (dwellSeconds), 3);
                        }
                        else
                        {
                            if (viewModel.IsSteadyState)
                                tempCurrB = Math.Round(Math.Abs(tempCurrB - deviceCurrentB) / (dwellSeconds), 3);
                            else
                                tempCurrB = Math.Round(Math.Abs(tempCurrB - viewModel.NominalCurrent) / (dwellSeconds), 3);
                        }
                    }
                    if (DeviceContext.Instance.SteadyState.Phases[2] != null)
                    {
                        if (viewModel.DataModes[0].IsChecked)
                        {
                            tempCurrC = Math.Round(Math.Abs(tempCurrC - deviceCurrentC) / (dwellSeconds), 3);
                        }
                        else
                        {
                            if (viewModel.IsSteadyState)
                                tempCurrC = Math.Round(Math.Abs(tempCurrC - deviceCurrentC) / (dwellSeconds), 3);
                            else
                                tempCurrC = Math.Round(Math.Abs(tempCurrC - viewModel.NominalCurrent) / (dwellSeconds), 3);
                        }
                    }

                    // A rate of zero or less is written as MAX, as for voltage.
                    if (tempCurrA <= 0)
                        currASlewBuilder.Append("MAX,");
                    else
                        currASlewBuilder.Append(tempCurrA.ToString(CultureInfo.InvariantCulture) + ",");

                    if (tempCurrB <= 0)
                        currBSlewBuilder.Append("MAX,");
                    else
                        currBSlewBuilder.Append(tempCurrB.ToString(CultureInfo.InvariantCulture) + ",");

                    if (tempCurrC <= 0)
                        currCSlewBuilder.Append("MAX,");
                    else
                        currCSlewBuilder.Append(tempCurrC.ToString(CultureInfo.InvariantCulture) + ",");
                }
                else
                {
                    // Later items take the previous level from Count() - 3 of each current
                    // builder, because this item's own current sits at Count() - 2. If parsing
                    // fails, the level defaults to 0.
                    double tempIndVal = 0;
                    string[] currArr = currABuilder.ToString().Replace("LIST:CURR ", string.Empty).Split(',');
                    if (currArr != null)
                    {
                        double.TryParse(currArr[currArr.Count() - 3], NumberStyles.Float, CultureInfo.InvariantCulture, out tempIndVal);
                        tempCurrA = Math.Round(Math.Abs(tempCurrA - tempIndVal) / (dwellSeconds), 3);

                        if (tempCurrA <= 0)
                            currASlewBuilder.Append("MAX,");
                        else
                            currASlewBuilder.Append(tempCurrA.ToString(CultureInfo.InvariantCulture) + ",");
                    }

                    // Phase B repeats the read-back against its own builder. tempIndVal is
                    // overwritten by TryParse each time.
                    currArr = currBBuilder.ToString().Replace("LIST:CURR ", string.Empty).Split(',');
                    if (currArr != null)
                    {
                        double.TryParse(currArr[currArr.Count() - 3], NumberStyles.Float, CultureInfo.InvariantCulture, out tempIndVal);
                        tempCurrB = Math.Round(Math.Abs(tempCurrB - tempIndVal) / (dwellSeconds), 3);

                        if (tempCurrB <= 0)
                            currBSlewBuilder.Append("MAX,");
                        else
                            currBSlewBuilder.Append(tempCurrB.ToString(CultureInfo.InvariantCulture) + ",");
                    }

                    // Phase C repeats the read-back against its own builder.
                    currArr = currCBuilder.ToString().Replace("LIST:CURR ", string.Empty).Split(',');
                    if (currArr != null)
                    {
                        double.TryParse(currArr[currArr.Count() - 3], NumberStyles.Float, CultureInfo.InvariantCulture, out tempIndVal);
                        tempCurrC = Math.Round(Math.Abs(tempCurrC - tempIndVal) / (dwellSeconds), 3);

                        if (tempCurrC <= 0)
                            currCSlewBuilder.Append("MAX,");
                        else
                            currCSlewBuilder.Append(tempCurrC.ToString(CultureInfo.InvariantCulture) + ",");
                    }
                }
            }
            else if (item.TransientType == TransientType.CurrentSurgeOrSag)
            {
                // The two MAX entries match the two steps a current surge or sag adds to the
                // current lists.
                currASlewBuilder.Append("MAX,MAX,");
                currBSlewBuilder.Append("MAX,MAX,");
                currCSlewBuilder.Append("MAX,MAX,");
            }
            else
            {
                // Every other type changes its current in one step at maximum slew.
                currASlewBuilder.Append("MAX,");
                currBSlewBuilder.Append("MAX,");
                currCSlewBuilder.Append("MAX,");
            }
        }
    }
}
