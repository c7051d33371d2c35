/*
 * Builds comma-separated lists of frequency points, frequency slew rates and per-phase voltage
 * slew rates for a sequence of transient items, one item per call, by appending to StringBuilders
 * the caller owns. Each point is either an absolute entry or a percentage of a nominal or live
 * device value, chosen by the first data mode and the steady-state flag. A slew rate is the
 * absolute change from the previous point divided by the item's dwell time, rounded to three
 * decimals. "MAX," is written when that change is zero or the item is not a sweep. The previous
 * point comes from device readings for the item at startPhaseIndex; for later items it comes from
 * re-parsing what the value builders already hold. The slew methods therefore depend on the value
 * builders being filled before they are called.
 */
using System.Text;
using NorveRex.PresentationEntities.Enums;
using NorveRex.PresentationEntities.TransientListItem;
using PowerSeries.Core.Mvvm;
using Telerik.ReportViewer.Wpf;
using Telerik.Windows.Controls;
using System;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.ComponentModel.Design;
using System.Windows.Controls;
using ComboBox = System.Windows.Controls.ComboBox;
using Telerik.Reporting;
using System.IO;
using NorveRex.PresentationEntities;
using Telerik.Windows.Controls.GridView;
using Window = System.Windows.Window;
using System.Windows.Shapes;
using Telerik.Windows.Controls.Docking;
using Path = System.IO.Path;

namespace NorveRex.Views.TestStandards.AirbusABD010018.Switching_Transients
{
    public partial class AirbusABD010018SwitchingTransientsViewController
    {
        #region -- PRIVATE MEMBER METHODS --

        /// <summary>
        /// Appends the frequency slew entry or entries for one item to frequencySlewBuilder;
        /// frequencyBuilder is only read here, to find the frequency a sweep starts from.
        /// </summary>
        private void CreateFrequencySlewRateList(StringBuilder frequencyBuilder, StringBuilder frequencySlewBuilder, TransientListItem item)
        {
            double frequencyValue = 0;

            // Snapshot of the deviceFrequency field; the first sweep entry measures its change
            // from this value.
            var deviceFrequencyValue = deviceFrequency;

            // Only sweeps get a computed rate; every other type is written as MAX in the else
            // branch at the end.
            if(item.TransientType == TransientType.FrequencySweep || item.TransientType == TransientType.VoltageFrequencySweep)
            {
                if(viewModel.DataModes[0].IsChecked)
                {
                    frequencyValue = item.Frequency.Value;
                }
                else
                {
                    // In percentage mode this target always scales NominalFrequency, whatever the
                    // steady-state flag, e.g. 400 at 98 gives 392.
                    frequencyValue = viewModel.NominalFrequency * item.Frequency.Value / 100;
                }

                // The entry at startPhaseIndex has no earlier list value to compare against, so it
                // starts from the device or nominal frequency instead of parsing the builder.
                if (viewModel.TransientListItems.IndexOf(item) == startPhaseIndex) // -- Step 1 Entry --
                {
                    if (viewModel.DataModes[0].IsChecked)
                    {
                        // Example: device at 400, target 360, DwellTime 4 gives |400 - 360| / 4 =
                        // 10.
                        frequencyValue = Math.Round(Math.Abs(deviceFrequencyValue - frequencyValue) / item.DwellTime, 3);

                        // A zero rate means the frequency does not change, and it is written as
                        // the MAX keyword rather than as a zero rate.
                        if(frequencyValue <= 0)
                        {
                            frequencySlewBuilder.Append("MAX,");
                        }
                        else
                        {
                            frequencySlewBuilder.Append(frequencyValue.ToString(CultureInfo.InvariantCulture) + ",");
                        }                        
                    }
                    else
                    {
                        if(viewModel.IsSteadyState)
                        {
                            // In steady state the sweep begins at the deviceFrequency snapshot.
                            frequencyValue = Math.Round(Math.Abs(deviceFrequencyValue - frequencyValue) / item.DwellTime, 3);
                        }
                        else // Transient Mode
                        {
                            // In transient mode the sweep begins at nominal. Example: nominal 400,
                            // target 392 (98 percent), DwellTime 2 gives 4.
                            frequencyValue = Math.Round(Math.Abs(viewModel.NominalFrequency - frequencyValue) / item.DwellTime, 3);
                        }

                        // Continuing that example, 4 becomes 3.9. A zero rate stays 0 and becomes
                        // MAX, and Math.Abs keeps a rate below 0.1 positive, e.g. 0.05 stays 0.05.
                        frequencyValue = frequencyValue > 0 ? Math.Round(Math.Abs(frequencyValue - 0.1), 3) : 0; // Minus 0.1 to stay within NGat limits.

                        if(frequencyValue <= 0)
                        {
                            frequencySlewBuilder.Append("MAX,");
                        }
                        else
                        {
                            frequencySlewBuilder.Append(frequencyValue.ToString(CultureInfo.InvariantCulture) + ",");
                        }
                    }
                }
                else // -- Rest of the entries --
                {
                    // Every appended value ends with a comma, so the split ends with an empty
                    // element and Count-2 is the last value appended. Count-3 is the one before
                    // it, which is the previous entry's frequency when this item's own point was
                    // already appended. Removing the "LIST:FREQ " prefix keeps the first value
                    // parseable.
                    var frequencyValues = frequencyBuilder.ToString().Replace("LIST:FREQ ", string.Empty).Split(',');

                    if (frequencyValues != null)
                    {
                        var frequency = 0.0;

                        // If parsing fails, TryParse sets frequency to 0, so the rate becomes the
                        // target itself divided by the dwell time.
                        double.TryParse(frequencyValues[frequencyValues.Count() - 3],
                            NumberStyles.Float,
                            CultureInfo.InvariantCulture, out frequency);

                        // Example: previous 400, target 360, DwellTime 4 gives 10.
                        frequencyValue = Math.Round(Math.Abs(frequencyValue - frequency) / item.DwellTime, 3);

                        if (frequencyValue <= 0)
                        {
                            frequencySlewBuilder.Append("MAX,");
                        }
                        else
                        {
                            frequencySlewBuilder.Append(frequencyValue.ToString(CultureInfo.InvariantCulture) + ",");
                        }
                    }
                }
            }
            else
            {
                // Surge-or-sag types add two frequency points in CreateFrequencyList, and the two
                // MAX entries keep this list aligned with them.
                if (item.TransientType == TransientType.VoltageSurgeOrSag || item.TransientType == TransientType.FrequencySurgeOrSag )
                {                    
                    frequencySlewBuilder.Append("MAX,MAX,");                    
                }
                else
                {
                    // Steps, delays and dropouts change frequency at maximum rate.
                    frequencySlewBuilder.Append("MAX,");
                }                
            }
        }

        /// <summary>
        /// Appends the frequency point or points for one item to frequencyBuilder, each formatted
        /// with two decimals in invariant culture. Most types add one point and surge-or-sag types
        /// add two. Delay and surge-or-sag types read back the builder's own last value.
        /// </summary>
        private void CreateFrequencyList(StringBuilder frequencyBuilder, TransientListItem item)
        {
            double frequencyValue = 0;

            if (item.TransientType == TransientType.FrequencySweep || item.TransientType == TransientType.VoltageFrequencySweep
                || item.TransientType == TransientType.VoltageFrequencyStep || item.TransientType == TransientType.FrequencyStep)
            {                
                // In absolute mode an empty cell falls back to the live device frequency, e.g. 400
                // gives "400.00,".
                if (viewModel.DataModes[0].IsChecked)
                {
                    frequencyBuilder.Append((item.Frequency == null ? DeviceContext.Instance.SteadyState.Frequency.CurrentValue.ToString("0.00", CultureInfo.InvariantCulture) : item.Frequency.Value.ToString("0.00", CultureInfo.InvariantCulture)) + ",");
                }
                else
                {
                    // In percentage mode, steady state scales the live device frequency and
                    // transient mode scales nominal. Example: live 400 at 98 gives 392.00. An empty
                    // cell keeps the live frequency.
                    if(item.Frequency == null)
                    {
                        frequencyValue = DeviceContext.Instance.SteadyState.Frequency.CurrentValue;
                    }
                    else if(viewModel.IsSteadyState)
                    {
                        frequencyValue = DeviceContext.Instance.SteadyState.Frequency.CurrentValue * (item.Frequency.Value / 100);
                    }
                    else
                    {
                        frequencyValue = viewModel.NominalFrequency * (item.Frequency.Value / 100);
                    }

                    frequencyBuilder.Append(frequencyValue.ToString("0.00", CultureInfo.InvariantCulture) + ",");
                }                
            }
            else if(item.TransientType == TransientType.FrequencySurgeOrSag)
            {
                // -- Get Last Frequency Previous Value--
                var previousFrequencyValue = string.Empty;

                // Same split as in the slew method: Count-2 is the last value appended, which
                // becomes the frequency to return to after the surge or sag.
                var frequencyValues = frequencyBuilder.ToString().Replace("LIST:FREQ ", string.Empty).Split(',');

                if (frequencyValues != null)
                {
                    if(viewModel.TransientListItems.IndexOf(item) == startPhaseIndex)
                    {
                        // The first entry returns to the deviceFrequency field instead of to a
                        // list value.
                        previousFrequencyValue = deviceFrequency.ToString("0.00", CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        previousFrequencyValue = frequencyValues[frequencyValues.Count() - 2];
                    }
                }

                // The surge or sag level is computed the same way as a step or sweep point above.
                if (viewModel.DataModes[0].IsChecked)
                {
                    frequencyBuilder.Append((item.Frequency == null ? DeviceContext.Instance.SteadyState.Frequency.CurrentValue.ToString("0.00", CultureInfo.InvariantCulture) : item.Frequency.Value.ToString("0.00", CultureInfo.InvariantCulture)) + ",");
                }
                else
                {
                    if(item.Frequency == null)
                    {
                        frequencyValue = DeviceContext.Instance.SteadyState.Frequency.CurrentValue;
                    }
                    else if(viewModel.IsSteadyState)
                    {
                        frequencyValue = DeviceContext.Instance.SteadyState.Frequency.CurrentValue * (item.Frequency.Value / 100);
                    }
                    else
                    {
                        frequencyValue = viewModel.NominalFrequency * (item.Frequency.Value / 100);
                    }

                    frequencyBuilder.Append(frequencyValue.ToString("0.00", CultureInfo.InvariantCulture) + ",");
                }

                // The second point restores the previous frequency, e.g. a sag to 360 from 400
                // appends "360.00,400.00,".
                frequencyBuilder.Append(previousFrequencyValue.ToString(CultureInfo.InvariantCulture) + ",");
            }
            else if(item.TransientType == TransientType.Delay)
            {
                // A delay holds the current frequency: the deviceFrequency field for the first
                // entry, otherwise a repeat of the last value appended.
                if(viewModel.TransientListItems.IndexOf(item) == startPhaseIndex)
                {
                    frequencyBuilder.Append(deviceFrequency.ToString("0.00", CultureInfo.InvariantCulture) + ",");
                }
                else
                {
                    var frequencyValues = frequencyBuilder.ToString().Replace("LIST:FREQ ", string.Empty).Split(',');

                    if (frequencyValues != null)
                    {
                        frequencyBuilder.Append(frequencyValues[frequencyValues.Count() - 2] + ",");
                    }
                }
            }
            else if(item.TransientType == TransientType.VoltageSurgeOrSag)
            {
                // A voltage surge or sag adds two points with unchanged frequency, matching the
                // two MAX entries CreateFrequencySlewRateList writes for this type.
                if(viewModel.TransientListItems.IndexOf(item) == startPhaseIndex)
                {
                    var deviceFrequencyValue = deviceFrequency.ToString("0.00", CultureInfo.InvariantCulture);
                    frequencyBuilder.Append(deviceFrequencyValue + "," + deviceFrequencyValue + ",");
                }
                else
                {
                    var frequencyValues = frequencyBuilder.ToString().Replace("LIST:FREQ ", string.Empty).Split(',');

                    if (frequencyValues != null)
                    {
                        // The last appended frequency is written twice, e.g. "400.00,400.00,".
                        var frequencyValue1 = frequencyValues[frequencyValues.Count() - 2];
                        frequencyBuilder.Append(frequencyValue1 + "," + frequencyValue1 + ",");
                    }
                }
            }
            else // -- Dropouts --
            {
                // Any type not handled above holds the deviceFrequency field as its single point.
                frequencyBuilder.Append(deviceFrequency.ToString("0.00", CultureInfo.InvariantCulture) + ",");
            }
        }

        /// <summary>
        /// Appends the voltage slew entry or entries for one item to each phase's slew builder, in
        /// the same way CreateFrequencySlewRateList handles frequency. The three voltage value
        /// builders are only read, to find each phase's starting voltage.
        /// </summary>
        private void CreateVoltageSlewList(StringBuilder voltABuilder, StringBuilder voltASlewBuilder, StringBuilder voltBBuilder, StringBuilder voltBSlewBuilder,
            StringBuilder voltCBuilder, StringBuilder voltCSlewBuilder, TransientListItem item)
        {
            double voltageA = 0;

            double voltageB = 0;

            double voltageC = 0;

            if (item.TransientType == TransientType.VoltageSweep || item.TransientType == TransientType.VoltageFrequencySweep)
            {
                // In absolute mode an empty cell keeps the phase at its device voltage, so its
                // change from the device voltage is zero.
                if(viewModel.DataModes[0].IsChecked)
                {
                    voltageA = (item.VoltageA == null ? deviceVoltageA : item.VoltageA.Value);
                    voltageB = (item.VoltageB == null ? deviceVoltageB : item.VoltageB.Value);
                    voltageC = (item.VoltageC == null ? deviceVoltageC : item.VoltageC.Value);
                }
                else if(viewModel.IsSteadyState)
                {
                    // Percentage modes treat an empty cell as 0 percent, which gives a target of 0
                    // volts. Steady state scales the device voltage and transient mode scales
                    // NominalVoltageTran, e.g. 115 at 50 gives 57.5.
                    voltageA = deviceVoltageA * ((item.VoltageA == null ? 0 : item.VoltageA.Value) / 100);
                    voltageB = deviceVoltageB * ((item.VoltageB == null ? 0 : item.VoltageB.Value) / 100);
                    voltageC = deviceVoltageC * ((item.VoltageC == null ? 0 : item.VoltageC.Value) / 100);
                }
                else
                {
                    voltageA = viewModel.NominalVoltageTran * ((item.VoltageA == null ? 0 : item.VoltageA.Value) / 100);
                    voltageB = viewModel.NominalVoltageTran * ((item.VoltageB == null ? 0 : item.VoltageB.Value) / 100);
                    voltageC = viewModel.NominalVoltageTran * ((item.VoltageC == null ? 0 : item.VoltageC.Value) / 100);
                }
                
                // The first entry measures each phase from its device voltage, or from
                // NominalVoltageTran in transient percentage mode.
                if (viewModel.TransientListItems.IndexOf(item) == startPhaseIndex) // -- Step 1 Entry --
                {
                    // A phase's rate is computed only when DeviceContext reports that phase as
                    // non-null.
                    if(DeviceContext.Instance.SteadyState.Phases[0] != null)
                    {
                        if (viewModel.DataModes[0].IsChecked)
                        {
                            // Example: device 115, target 100, DwellTime 0.5 gives |100 - 115| /
                            // 0.5 = 30.
                            voltageA = Math.Round(Math.Abs(voltageA - deviceVoltageA) / item.DwellTime, 3);
                        }
                        else if(viewModel.IsSteadyState)
                        {
                            voltageA = Math.Round(Math.Abs(voltageA - deviceVoltageA) / item.DwellTime, 3);
                        }
                        else
                        {
                            voltageA = Math.Round(Math.Abs(voltageA - viewModel.NominalVoltageTran) / item.DwellTime, 3);
                        }
                    }

                    if (DeviceContext.Instance.SteadyState.Phases[1] != null)
                    {
                        if (viewModel.DataModes[0].IsChecked)
                        {
                            voltageB = Math.Round(Math.Abs(voltageB - deviceVoltageB) / item.DwellTime, 3);
                        }
                        else if(viewModel.IsSteadyState)
                        {
                            voltageB = Math.Round(Math.Abs(voltageB - deviceVoltageB) / item.DwellTime, 3);
                        }
                        else
                        {
                            voltageB = Math.Round(Math.Abs(voltageB - viewModel.NominalVoltageTran) / item.DwellTime, 3);
                        }

                    }

                    if (DeviceContext.Instance.SteadyState.Phases[2] != null)
                    {
                        if (viewModel.DataModes[0].IsChecked)
                        {
                            voltageC = Math.Round(Math.Abs(voltageC - deviceVoltageC) / item.DwellTime, 3);
                        }
                        else if(viewModel.IsSteadyState)
                        {
                            voltageC = Math.Round(Math.Abs(voltageC - deviceVoltageC) / item.DwellTime, 3);
                        }
                        else
                        {
                            voltageC = Math.Round(Math.Abs(voltageC - viewModel.NominalVoltageTran) / item.DwellTime, 3);
                        }
                    }

                    // A zero rate means the phase does not change and is written as MAX. Unlike
                    // frequency, no 0.1 is subtracted from voltage rates.
                    if (voltageA <= 0)
                    {
                        voltASlewBuilder.Append("MAX,");
                    }
                    else
                    {
                        voltASlewBuilder.Append(voltageA.ToString(CultureInfo.InvariantCulture) + ",");
                    }

                    if (voltageB <= 0)
                    {
                        voltBSlewBuilder.Append("MAX,");
                    }
                    else
                    {
                        voltBSlewBuilder.Append(voltageB.ToString(CultureInfo.InvariantCulture) + ",");
                    }

                    if (voltageC <= 0)
                    {
                        voltCSlewBuilder.Append("MAX,");
                    }
                    else
                    {
                        voltCSlewBuilder.Append(voltageC.ToString(CultureInfo.InvariantCulture) + ",");
                    }
                }
                else // -- Rest of the Transients --
                {
                    // Each phase reads its own builder. After "LIST:VOLT " is removed, element
                    // Count-3 of the split is the previous entry's voltage, provided the current
                    // target is already the last value appended.
                    var voltageValues = voltABuilder.ToString().Replace("LIST:VOLT ", string.Empty).Split(',');

                    if (voltageValues != null)
                    {
                        var voltage = 0.0;

                        // If parsing fails, voltage stays 0 and the rate becomes the target
                        // divided by the dwell time.
                        double.TryParse(voltageValues[voltageValues.Count() - 3],
                            NumberStyles.Float,
                            CultureInfo.InvariantCulture, out voltage);

                        // Example: previous 115, target 100, DwellTime 0.5 gives 30.
                        voltageA = Math.Round(Math.Abs(voltageA - voltage) / item.DwellTime, 3);

                        if (voltageA <= 0)
                        {
                            voltASlewBuilder.Append("MAX,");
                        }
                        else
                        {
                            voltASlewBuilder.Append(voltageA.ToString(CultureInfo.InvariantCulture) + ",");
                        }
                    }

                    // Phase B repeats the phase A steps against its own builder, so each phase's
                    // rate depends only on its own previous voltage.
                    voltageValues = voltBBuilder.ToString().Replace("LIST:VOLT ", string.Empty).Split(',');

                    if (voltageValues != null)
                    {
                        var voltage = 0.0;

                        double.TryParse(voltageValues[voltageValues.Count() - 3],
                            NumberStyles.Float,
                            CultureInfo.InvariantCulture, out voltage);

                        voltageB = Math.Round(Math.Abs(voltageB - voltage) / item.DwellTime, 3);

                        if (voltageB <= 0)
                        {
                            voltBSlewBuilder.Append("MAX,");
                        }
                        else
                        {
                            voltBSlewBuilder.Append(voltageB.ToString(CultureInfo.InvariantCulture) + ",");
                        }
                    }

                    voltageValues = voltCBuilder.ToString().Replace("LIST:VOLT ", string.Empty).Split(',');

                    if (voltageValues != null)
                    {
                        var voltage = 0.0;

                        double.TryParse(voltageValues[voltageValues.Count() - 3],
                            NumberStyles.Float,
                            CultureInfo.InvariantCulture, out voltage);

                        voltageC = Math.Round(Math.Abs(voltageC - voltage) / item.DwellTime, 3);

                        if (voltageC <= 0)
                        {
                            voltCSlewBuilder.Append("MAX,");
                        }
                        else
                        {
                            voltCSlewBuilder.Append(voltageC.ToString(CultureInfo.InvariantCulture) + ",");
                        }
                    }
                }
            }
            else
            {                
                // Surge-or-sag types get two MAX entries per phase, matching the two points these
                // types add to the frequency list.
                if(item.TransientType == TransientType.VoltageSurgeOrSag || item.TransientType == TransientType.FrequencySurgeOrSag)
                {
                    voltASlewBuilder.Append("MAX,MAX,");
                    voltBSlewBuilder.Append("MAX,MAX,");
                    voltCSlewBuilder.Append("MAX,MAX,");
                }
                else
                {
                    // All other non-sweep types change voltage at maximum rate on every phase.
                    voltASlewBuilder.Append("MAX,");
                    voltBSlewBuilder.Append("MAX,");
                    voltCSlewBuilder.Append("MAX,");
                }                
            }
        }
        #endregion
    }
}
