/*
 * Sends the steady-state load and power settings held in DeviceContext to the instrument as SCPI
 * text through communicationService, and reads the results back. Each method first fits the phase
 * check boxes to the current PhaseMode: Single keeps only phase A and Dual clears B. It then
 * chooses between one coupled write after "inst:coup all" and a loop that selects each checked
 * phase with "inst:nsel n" and writes to it. Readbacks pass through the shared readOperationResult
 * member into the phase models. On a live connection to one product range, the power methods skip
 * the per-phase readback and call UpdateEloadPowerLimits, ReadActivePowerAll and
 * ReadReactivePowerAll instead.
 */
using System;
using System.Globalization;
using System.IO.Ports;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Windows;

using NorveRex.Controller;
using NorveRex.PresentationEntities;
using NorveRex.PresentationEntities.Enums;
using NorveRex.Views;

using PowerSeries.Common.Enums;
using PowerSeries.Communication.Contracts.Exceptions;
using PowerSeries.Core.Mvvm;
using PowerSeries.Services;
using PowerSeries.UiPlugin.Core;

using Telerik.Windows.Controls.GridView;

namespace NorveRex.Controller
{
    public partial class ApplicationController : PropertyChangedBase
    {
        /// <summary>
        /// Builds an R, L and C string for each of phases A, B and C and sends them with "imp". A
        /// coupled write is used only when the checked phases and their values allow it; otherwise
        /// each phase is written on its own. Each checked phase is then queried with "imp?" and the
        /// reply is stored in steadyStateViewModel's matching phase entry.
        /// </summary>
        public void ProcessRLCload()
        {
            // Each of the nine strings is set below, either to the formatted value or to "-1". The
            // coupling checks later compare these strings, not the numbers.
            string strResistValueA = string.Empty;
            string strResistValueB = string.Empty;
            string strResistValueC = string.Empty;

            string strInductValueA = string.Empty;
            string strInductValueB = string.Empty;
            string strInductValueC = string.Empty;

            string strCapValueA = string.Empty;
            string strCapValueB = string.Empty;
            string strCapValueC = string.Empty;

            if (DeviceContext.Instance.SteadyState.IscheckRphaseA)
            {
                // The invariant culture keeps the decimal point a dot whatever the UI culture is,
                // so 2.5 goes out as "2.5" and never as "2,5".
                strResistValueA = DeviceContext.Instance.SteadyState.ResistiveLoadPhaseA.CurrentValue.ToString(CultureInfo.InvariantCulture);
            }
            else
            {
                // "-1" is sent for a value whose check box is cleared. Because the comparisons are
                // done on strings, two cleared phases count as equal and can still allow a coupled
                // write.
                strResistValueA = "-1";
            }

            if (DeviceContext.Instance.SteadyState.IscheckRphaseB)
            {
                strResistValueB = DeviceContext.Instance.SteadyState.ResistiveLoadPhaseB.CurrentValue.ToString(CultureInfo.InvariantCulture);
            }
            else
            {
                strResistValueB = "-1";
            }

            if (DeviceContext.Instance.SteadyState.IscheckRphaseC)
            {
                strResistValueC = DeviceContext.Instance.SteadyState.ResistiveLoadPhaseC.CurrentValue.ToString(CultureInfo.InvariantCulture);
            }
            else
            {
                strResistValueC = "-1";
            }

            if (DeviceContext.Instance.SteadyState.IscheckLphaseA)
            {
                strInductValueA = DeviceContext.Instance.SteadyState.InductiveLoadPhaseA.CurrentValue.ToString(CultureInfo.InvariantCulture);
            }
            else
            {
                strInductValueA = "-1";
            }

            if (DeviceContext.Instance.SteadyState.IscheckLphaseB)
            {
                strInductValueB = DeviceContext.Instance.SteadyState.InductiveLoadPhaseB.CurrentValue.ToString(CultureInfo.InvariantCulture);
            }
            else
            {
                strInductValueB = "-1";
            }

            if (DeviceContext.Instance.SteadyState.IscheckLphaseC)
            {
                strInductValueC = DeviceContext.Instance.SteadyState.InductiveLoadPhaseC.CurrentValue.ToString(CultureInfo.InvariantCulture);
            }
            else
            {
                strInductValueC = "-1";
            }

            if (DeviceContext.Instance.SteadyState.IscheckCphaseA)
            {
                strCapValueA = DeviceContext.Instance.SteadyState.CapacitiveLoadPhaseA.CurrentValue.ToString(CultureInfo.InvariantCulture);
            }
            else
            {
                strCapValueA = "-1";
            }

            if (DeviceContext.Instance.SteadyState.IscheckCphaseB)
            {
                strCapValueB = DeviceContext.Instance.SteadyState.CapacitiveLoadPhaseB.CurrentValue.ToString(CultureInfo.InvariantCulture);
            }
            else
            {
                strCapValueB = "-1";
            }

            if (DeviceContext.Instance.SteadyState.IscheckCphaseC)
            {
                strCapValueC = DeviceContext.Instance.SteadyState.CapacitiveLoadPhaseC.CurrentValue.ToString(CultureInfo.InvariantCulture);
            }
            else
            {
                strCapValueC = "-1";
            }
            var productRangeId = DeviceConfigurationService.DeviceDescriptionController.GetCurrentDeviceModel().ProductRangeID;

            string ScpiCommand = "imp";

            // checkedPhases is a deferred LINQ query, so every Count() or FirstOrDefault() runs
            // the IsChecked filter again. The unchecking done below therefore shows up in the
            // counts that follow it.
            var checkedPhases = DeviceContext.Instance.SteadyState.Phases.Where(x => x.IsChecked);
            bool success = false;
            if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.Dual)
            {
                // In Dual mode phase B is cleared, so it never counts toward the two checked
                // phases that coupling requires.
                var phaseB = checkedPhases.FirstOrDefault(x => x.Phase == Phase.B);
                if (phaseB != null)
                {
                    phaseB.IsChecked = false;
                }

                // A coupled write also needs A and C to match: R, L and C in LPN mode, only R otherwise.
                if (checkedPhases.Count() == 2 && strResistValueA == strResistValueC &&
                    (DeviceContext.Instance.SteadyState.VoltageMode.Value != VoltageMode.LPN || (strInductValueA == strInductValueC && strCapValueA == strCapValueC)))
                {
                    // Example: in LV mode with R "10" on A and "10" on C, the write is coupled. In
                    // LPN mode with L "0.5" on A and "0.6" on C, the check fails and the values go
                    // out per phase.
                    success = true;
                }
            }
            else if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.Single)
            {
                // Every checked phase other than A is unchecked, so the count of 1 is met only
                // when A itself is still checked.
                checkedPhases.Where(x => x.Phase != Phase.A).ToList().ForEach(x =>
                {
                    if (x.IsChecked)
                    {
                        x.IsChecked = false;
                    }
                });
                if (checkedPhases.Count()== 1)
                {
                    success = true;
                }
            }
            else if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.Three)
            {
                // Three-phase coupling needs all three phases checked. In LPN mode R, L and C must
                // all be equal across phases; in LV mode only R is compared. Any other voltage
                // mode leaves success false.
                if (DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.LPN)
                {
                    if (checkedPhases.Count() == 3)
                    {
                        // Example: R "5", "5", "5" with a different L on one phase fails this
                        // test, and every phase is then written separately.
                        if (strResistValueA == strResistValueB && strResistValueB == strResistValueC && strInductValueA == strInductValueB && strInductValueB == strInductValueC && strCapValueA == strCapValueB && strCapValueB == strCapValueC)
                        {
                            success = true;
                        }
                    }
                }
                else if (DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.LV)
                {
                    if (checkedPhases.Count() == 3)
                    {
                        if (strResistValueA == strResistValueB && strResistValueB == strResistValueC)
                        {
                            success = true;
                        }
                    }
                }
            }

            // Coupled path: a single write carrying phase A's strings covers all the targets,
            // because the other checked phases were just shown to hold equal strings.
            if (success)
            {
                // Coupling is switched on only around the single write and is set back to none
                // before the per-phase readback loop.
                this.communicationService.Write("inst:coup all");

                string WriteCommand = string.Empty;
                // LPN mode sends the R,L,C triple, for example "imp 10,0.002,-1" when C is
                // cleared. LV mode sends R alone, for example "imp 10".
                if (DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.LPN)
                {
                    WriteCommand = ScpiCommand + " " + strResistValueA + "," + strInductValueA + "," + strCapValueA;
                }
                else if (DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.LV)
                {
                    WriteCommand = ScpiCommand + " " + strResistValueA;
                }

                this.communicationService.Write(WriteCommand);

                this.communicationService.Write("inst:coup none");

                // ToList takes a snapshot of the filtered phases. The Phase value serves both as
                // the channel number for "inst:nsel" and, minus one, as the index into the view
                // model's Phases. For example, phase number 2 sends "inst:nsel 2" and updates
                // Phases[1].
                checkedPhases.ToList().ForEach(x =>
                {
                    int index = 0;
                    if (x.IsChecked)
                    {
                        int phaseNumber = (int)x.Phase;
                        index = phaseNumber - 1;

                        this.communicationService.Write("inst:nsel " + phaseNumber.ToString(CultureInfo.InvariantCulture));

                        // readOperationResult is a member of the class rather than a local, so
                        // each read here overwrites the value other methods see.
                        readOperationResult = this.communicationService.Read(ScpiCommand + "?");

                        if (!string.IsNullOrEmpty(readOperationResult.DeviceValue))
                        {
                            string[] array = readOperationResult.DeviceValue.Split(',');
                            // A reply of two or three comma-separated fields fills R, L and C,
                            // with C left at 0 when only two arrive. A single field sets only R.
                            // Four or more fields change nothing. Example: "10,0.002" gives R=10,
                            // L=0.002, C=0.
                            if (array.Count() > 1 && array.Count() <= 3)
                            {
                                // TryParse writes 0 to its out value on failure, so an unparsable
                                // field is stored as 0 instead of throwing.
                                double resist = 0; double.TryParse(array[0], NumberStyles.Float, CultureInfo.InvariantCulture, out resist);
                                double induct = 0; double.TryParse(array[1], NumberStyles.Float, CultureInfo.InvariantCulture, out induct);
                                double cap = 0; if (array.Count() > 2) { double.TryParse(array[2], NumberStyles.Float, CultureInfo.InvariantCulture, out cap); }

                                // The index comes from the Phase value, not from the position in
                                // checkedPhases, so it has to fall within the view model's Phases
                                // list.
                                steadyStateViewModel.SteadyState.Phases[index].ResistiveLoad = resist;
                                steadyStateViewModel.SteadyState.Phases[index].InductiveLoad = induct;
                                steadyStateViewModel.SteadyState.Phases[index].CapacitiveLoad = cap;
                            }
                            else if (array.Count() == 1)
                            {
                                double resist = 0; double.TryParse(array[0], NumberStyles.Float, CultureInfo.InvariantCulture, out resist);
                                // Only R is updated here; the existing L and C values stay as they
                                // were.
                                steadyStateViewModel.SteadyState.Phases[index].ResistiveLoad = resist;
                            }
                        }
                    }
                });
            }
            else
            {
                // Per-phase path: coupling is set to none, and each checked phase is selected,
                // written with its own strings and read back straight away.
                communicationService.Write("inst:coup none");

                checkedPhases.ToList().ForEach(x =>
                {
                    if (x.IsChecked)
                    {
                        int phaseNumber = (int)x.Phase;
                        int index = 0;
                        index = phaseNumber - 1;

                        communicationService.Write("inst:nsel " + phaseNumber.ToString(CultureInfo.InvariantCulture));

                        string WriteCommand = string.Empty;
                        // Phase numbers 1, 2 and 3 take the A, B and C strings. Example:
                        // three-phase LV mode with R values 10, 10 and 12 sends "imp 10", "imp 10"
                        // and "imp 12" after "inst:nsel 1", "inst:nsel 2" and "inst:nsel 3".
                        if (DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.LPN)
                        {
                            if (phaseNumber == 1)
                            {
                                WriteCommand = ScpiCommand + " " + strResistValueA + "," + strInductValueA + "," + strCapValueA;
                            }
                            else if (phaseNumber == 2)
                            {
                                WriteCommand = ScpiCommand + " " + strResistValueB + "," + strInductValueB + "," + strCapValueB;
                            }
                            else if (phaseNumber == 3)
                            {
                                WriteCommand = ScpiCommand + " " + strResistValueC + "," + strInductValueC + "," + strCapValueC;
                            }
                        }
                        else if (DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.LV)
                        {
                            if (phaseNumber == 1)
                            {
                                WriteCommand = ScpiCommand + " " + strResistValueA;
                            }
                            else if (phaseNumber == 2)
                            {
                                WriteCommand = ScpiCommand + " " + strResistValueB;
                            }
                            else if (phaseNumber == 3)
                            {
                                WriteCommand = ScpiCommand + " " + strResistValueC;
                            }
                        }
                        this.communicationService.Write(WriteCommand);

                        // The query follows each phase's own write, and its reply is parsed by the
                        // same field-count rules as in the coupled path.
                        readOperationResult = this.communicationService.Read(ScpiCommand + "?");

                        if (!string.IsNullOrEmpty(readOperationResult.DeviceValue))
                        {
                            string[] array = readOperationResult.DeviceValue.Split(',');

                            if (array.Count() > 1 && array.Count() <= 3)
                            {
                                double resist = 0; double.TryParse(array[0], NumberStyles.Float, CultureInfo.InvariantCulture, out resist);
                                double induct = 0; double.TryParse(array[1], NumberStyles.Float, CultureInfo.InvariantCulture, out induct);
                                double cap = 0; if (array.Count() > 2) { double.TryParse(array[2], NumberStyles.Float, CultureInfo.InvariantCulture, out cap); }

                                steadyStateViewModel.SteadyState.Phases[index].ResistiveLoad = resist;
                                steadyStateViewModel.SteadyState.Phases[index].InductiveLoad = induct;
                                steadyStateViewModel.SteadyState.Phases[index].CapacitiveLoad = cap;
                            }
                            else if (array.Count() == 1)
                            {
                                double resist = 0; double.TryParse(array[0], NumberStyles.Float, CultureInfo.InvariantCulture, out resist);
                                steadyStateViewModel.SteadyState.Phases[index].ResistiveLoad = resist;
                            }
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Sends the single ActivePower value with "sour:pow:real" to the checked phases, either
        /// coupled or once per phase. Unlike ProcessRLCload there is only one value to compare, so
        /// the choice depends only on which phases stay checked once the PhaseMode rules have run.
        /// </summary>
        public void ProcessActivePower()
        {
            string ScpiCommand = "sour:pow:real";
            
            // This query is deferred as in ProcessRLCload, so the unchecking below changes the
            // later Count() results.
            var checkedPhases = DeviceContext.Instance.SteadyState.Phases.Where(x => x.IsChecked);
            bool success = false;
            if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.Dual)
            {
                var phaseB = checkedPhases.FirstOrDefault(x => x.Phase == Phase.B);
                if (phaseB != null)
                {
                    phaseB.IsChecked = false;
                }

                // Example: with A, B and C checked in Dual mode, clearing B leaves a count of 2
                // and the write is coupled.
                if (checkedPhases.Count() == 2)
                {
                    success = true;
                }
            }
            else if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.Single)
            {
                checkedPhases.Where(x => x.Phase != Phase.A).ToList().ForEach(x =>
                {
                    if (x.IsChecked)
                    {
                        x.IsChecked = false;
                    }
                });
                // Success needs phase A still checked once every other phase has been cleared.
                if (checkedPhases.Count() == 1)
                {
                    success = true;
                }
            }
            else if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.Three)
            {
                // Three-phase mode needs all three phases checked; the voltage mode plays no part
                // here.
                if (checkedPhases.Count() == 3)
                {
                    success = true;
                }
            }

            // The value is formatted once with the invariant culture and reused by every write
            // below.
            string strPowValue = DeviceContext.Instance.SteadyState.ActivePower.CurrentValue.ToString(CultureInfo.InvariantCulture);
            // The ID is upper-cased before the comparison below, so the letter case of the stored
            // ID does not affect which branch runs.
            var productRangeId = DeviceConfigurationService.DeviceDescriptionController.GetCurrentDeviceModel().ProductRangeID;
           
            if (success)
            {
                communicationService.Write("inst:coup all");
            
                string command = ScpiCommand + " " + strPowValue;
                communicationService.Write(command);

                // For that product range on a live connection, the per-phase readback is replaced
                // by the power-limit update and the two read-all calls. Otherwise each checked
                // phase is selected and queried with "sour:pow:real?".
                if (productRangeId.ToUpperInvariant() == "SEQUOIA" &&
                    DeviceContext.Instance.DeviceConnectionStatus.ConnectionStatus == DeviceConnectionStatusMode.Live)
                {
                    UpdateEloadPowerLimits();
                    ReadActivePowerAll();
                    ReadReactivePowerAll();
                }
                else
                {
                    checkedPhases.ToList().ForEach(x =>
                    {
                        if (x.IsChecked)
                        {
                            int phaseNumber = (int) x.Phase;

                            communicationService.Write("inst:nsel " + phaseNumber.ToString(CultureInfo.InvariantCulture));

                            readOperationResult = this.communicationService.Read(ScpiCommand + "?");

                            if (!string.IsNullOrEmpty(readOperationResult.DeviceValue))
                            {
                                // DoubleParse converts the reply into ActivePower on the
                                // DeviceContext phase object itself, not on the view model list
                                // that ProcessRLCload updates.
                                x.ActivePower = DoubleParse(readOperationResult.DeviceValue);
                            }
                        }
                    });
                }
            }
            else
            {
                // Per-phase path: coupling is set to none and the same power value is written to
                // each checked phase in turn.
                communicationService.Write("inst:coup none");

                if (productRangeId.ToUpperInvariant() == "SEQUOIA" && DeviceContext.Instance.DeviceConnectionStatus.ConnectionStatus == DeviceConnectionStatusMode.Live)
                {
                    // Dispatcher.Invoke runs the write loop on the UI thread and blocks until it
                    // finishes, so the three calls below start only after every checked phase has
                    // been written.
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        checkedPhases.ToList().ForEach(x =>
                        {
                            if (x.IsChecked)
                            {
                                int phaseNumber = (int)x.Phase;

                                communicationService.Write("inst:nsel " + phaseNumber.ToString(CultureInfo.InvariantCulture));

                                string command = ScpiCommand + " " + strPowValue;
                                communicationService.Write(command);
                            }
                        });
                    }));

                    // These calls run once after the whole loop, not once per phase.
                    UpdateEloadPowerLimits();
                    ReadActivePowerAll();
                    ReadReactivePowerAll();
                }
                else
                {
                    checkedPhases.ToList().ForEach(x =>
                    {
                        if (x.IsChecked)
                        {
                            int phaseNumber = (int)x.Phase;

                            communicationService.Write("inst:nsel " + phaseNumber.ToString(CultureInfo.InvariantCulture));

                            string command = ScpiCommand + " " + strPowValue;
                            communicationService.Write(command);

                            // Each write is read back at once with the query form of the same
                            // command, and the reply updates that phase's ActivePower.
                            readOperationResult = this.communicationService.Read(ScpiCommand + "?");

                            if (!string.IsNullOrEmpty(readOperationResult.DeviceValue))
                            {
                                x.ActivePower = DoubleParse(readOperationResult.DeviceValue);
                            }
                        }
                    });
                }
            }
        }

        /// <summary>
        /// Does the same for the ReactivePower value using "sour:pow:reac": the same PhaseMode
        /// normalisation, the same choice between coupled and per-phase writes, and the same
        /// refresh calls for a live connection to that product range. Readbacks land in each
        /// phase's ReactivePower.
        /// </summary>
        public void ProcessReactivePower()
        {
            string ScpiCommand = "sour:pow:reac";

            var checkedPhases = DeviceContext.Instance.SteadyState.Phases.Where(x => x.IsChecked);
            bool success = false;
            if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.Dual)
            {
                var phaseB = checkedPhases.FirstOrDefault(x => x.Phase == Phase.B);
                if (phaseB != null)
                {
                    phaseB.IsChecked = false;
                }

                // Because the query is deferred, B's unchecking above is already left out of this
                // count.
                if (checkedPhases.Count() == 2)
                {
                    success = true;
                }
            }
            else if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.Single)
            {
                checkedPhases.Where(x => x.Phase != Phase.A).ToList().ForEach(x =>
                {
                    if (x.IsChecked)
                    {
                        x.IsChecked = false;
                    }
                });
                if (checkedPhases.Count() == 1)
                {
                    success = true;
                }
            }
            else if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.Three)
            {
                if (checkedPhases.Count() == 3)
                {
                    success = true;
                }
            }

            // This is formatted once with the invariant culture and shared by the coupled write
            // and every per-phase write.
            string strPowValue = DeviceContext.Instance.SteadyState.ReactivePower.CurrentValue.ToString(CultureInfo.InvariantCulture);
            var productRangeId = DeviceConfigurationService.DeviceDescriptionController.GetCurrentDeviceModel().ProductRangeID;
            if (success)
            {
                communicationService.Write("inst:coup all");
               
                string command = ScpiCommand + " " + strPowValue;
                communicationService.Write(command);

                // On a live connection to that product range, the refresh calls stand in for the
                // per-phase "sour:pow:reac?" queries.
                if (productRangeId.ToUpperInvariant() == "SEQUOIA" &&
                    DeviceContext.Instance.DeviceConnectionStatus.ConnectionStatus == DeviceConnectionStatusMode.Live)
                {
                    UpdateEloadPowerLimits();
                    ReadActivePowerAll();
                    ReadReactivePowerAll();
                }
                else
                {
                    checkedPhases.ToList().ForEach(x =>
                    {
                        if (x.IsChecked)
                        {
                            int phaseNumber = (int) x.Phase;

                            communicationService.Write("inst:nsel " + phaseNumber.ToString(CultureInfo.InvariantCulture));

                            readOperationResult = this.communicationService.Read(ScpiCommand + "?");

                            if (!string.IsNullOrEmpty(readOperationResult.DeviceValue))
                            {
                                // A null or empty reply leaves the phase's ReactivePower
                                // unchanged.
                                x.ReactivePower = DoubleParse(readOperationResult.DeviceValue);
                            }
                        }
                    });
                }
            }
            else
            {
                communicationService.Write("inst:coup none");

                if (productRangeId.ToUpperInvariant() == "SEQUOIA" && DeviceContext.Instance.DeviceConnectionStatus.ConnectionStatus == DeviceConnectionStatusMode.Live)
                {
                    // The writes are marshalled to the UI thread and finish before the three
                    // refresh calls below run.
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        checkedPhases.ToList().ForEach(x =>
                        {
                            if (x.IsChecked)
                            {
                                int phaseNumber = (int)x.Phase;

                                communicationService.Write("inst:nsel " + phaseNumber.ToString(CultureInfo.InvariantCulture));

                                string command = ScpiCommand + " " + strPowValue;
                                communicationService.Write(command);
                            }
                        });
                    }));

                    UpdateEloadPowerLimits();
                    ReadActivePowerAll();
                    ReadReactivePowerAll();
                }
                else
                {
                    checkedPhases.ToList().ForEach(x =>
                    {
                        if (x.IsChecked)
                        {
                            int phaseNumber = (int)x.Phase;

                            communicationService.Write("inst:nsel " + phaseNumber.ToString(CultureInfo.InvariantCulture));

                            string command = ScpiCommand + " " + strPowValue;
                            communicationService.Write(command);

                            // The query comes straight after that phase's write and before the
                            // next "inst:nsel", so the reply belongs to the phase just selected.
                            readOperationResult = this.communicationService.Read(ScpiCommand + "?");

                            if (!string.IsNullOrEmpty(readOperationResult.DeviceValue))
                            {
                                x.ReactivePower = DoubleParse(readOperationResult.DeviceValue);
                            }
                        }
                    });
                }
            }
        }
    }
}
