/*
 * Sends one voltage-protection or regeneration setpoint from DeviceContext.Instance.SteadyState to
 * the instrument through communicationService, then reads each selected phase's value back into
 * that phase's entity. Every method follows the same path: filter a phase-selection collection to
 * its checked entries, uncheck phases the current PhaseMode does not use, decide whether the
 * remaining selection covers every phase of that mode, and then either couple all channels and
 * write once or uncouple them and write phase by phase. Replies are parsed with DoubleParse and
 * stored on the phase entity only when non-empty. The regen OVP and UVP methods first compare the
 * new value against the opposite limit last stored per phase and stop with a status-bar message if
 * the pair would be inverted.
 */
using NorveRex.PresentationEntities;
using NorveRex.PresentationEntities.Enums;
using NorveRex.Views;
using PowerSeries.Common;
using PowerSeries.Common.Enums;
using PowerSeries.Communication.Contracts;
using PowerSeries.Communication.Contracts.Exceptions;
using PowerSeries.Core.Mvvm;
using PowerSeries.DeviceDescription;
using PowerSeries.Services;
using PowerSeries.Services.DeviceConfigurationService;
using System;
using System.Globalization;
using System.Linq;
using System.Timers;
using System.Windows;
using System.Windows.Controls;

namespace NorveRex.Controller
{
    public partial class ApplicationController : PropertyChangedBase
    {
        /// <summary>
        /// Process and Send OVP Limit Value to Device for configured phases(A, B, C).
        /// </summary>
        public void ProcessOvpLimit()
        {
            ReadOperationResult readOperationResult;
            // The same prefix builds both the setting command ("prefix value") and, with "?"
            // appended, the query used to read the value back.
            string ovpCommand = "sour:volt:prot:lev";
            // This is a deferred LINQ query, so every later Count() or ToList() re-runs the
            // filter; phases unchecked during the pruning below drop out of the counts and loops
            // that follow. Materializing it here would leave unchecked phases in those counts.
            var checkedPhases = DeviceContext.Instance.SteadyState.OvpPhases.Where(x => x.IsChecked == true);
            bool isOkToWriteCommand = false;
            // Two-phase mode never uses phase B, so B is unchecked in the stored selection as well
            // as skipped here.
            if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.Two)
            {
                var phaseToRemove = checkedPhases.FirstOrDefault(x => x.Phase == Phase.B);
                if (phaseToRemove != null)
                {
                    phaseToRemove.IsChecked = false;
                }

                // Count() re-filters after B is unchecked. Example: A, B and C checked gives 2, so
                // the coupled path runs; only A and B checked gives 1, so the per-phase path
                // writes to A alone.
                if (checkedPhases.Count() == 2)
                {
                    isOkToWriteCommand = true;
                }
            }
            else if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.One)
            {
                // ToList() takes a snapshot of the non-A phases first, so the filter is not being
                // enumerated while the IsChecked values it tests are changed.
                checkedPhases.Where(x => x.Phase != Phase.A).ToList().ForEach(x =>
                {
                    if (x.IsChecked)
                    {
                        x.IsChecked = false;
                    }
                });

                // Example: A and C checked leaves A after C is unchecked, count 1, coupled path.
                // Only C checked leaves 0, and the else branch then sends just the uncouple
                // command and nothing else.
                if (checkedPhases.Count() == 1)
                {
                    isOkToWriteCommand = true;
                }
            }
            else if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.Three)
            {
                // No pruning in three-phase mode; only a full selection of three takes the coupled
                // path, and any smaller subset is written phase by phase.
                if (checkedPhases.Count() == 3)
                {
                    isOkToWriteCommand = true;
                }
            }
            // Invariant culture keeps a period as the decimal separator whatever the PC's regional
            // settings, so a value of 1.5 is sent as "1.5", never "1,5".
            string strOvpValue = DeviceContext.Instance.SteadyState.OverVoltageProtectionVal.CurrentValue.ToString(CultureInfo.InvariantCulture);
            if (isOkToWriteCommand == true)
            {
                // Coupled path: the value is written once after coupling all channels, and the
                // loop only selects each checked phase to query it, so each Ovp holds what the
                // device reports for that phase.
                communicationService.Write("inst:coup all");
                string ovpCommadToSend = ovpCommand + " " + strOvpValue;
                communicationService.Write(ovpCommadToSend);
                checkedPhases.ToList().ForEach(x =>
                {
                    if (x.IsChecked)
                    {
                        // The numeric value of the Phase enum is what is sent as the channel
                        // number to inst:nsel.
                        int ovpSelectedPhase = (int)x.Phase;
                        communicationService.Write("inst:nsel " + ovpSelectedPhase.ToString(CultureInfo.InvariantCulture));
                        readOperationResult = communicationService.Read(ovpCommand + "?");
                        // A null or empty reply leaves the phase's previous Ovp in place instead
                        // of passing it to DoubleParse.
                        if (!string.IsNullOrEmpty(readOperationResult.DeviceValue))
                        {
                            x.Ovp = DoubleParse(readOperationResult.DeviceValue);
                        }
                    }
                });
            }
            else
            {
                //Send none(0) to orignal device
                communicationService.Write("inst:coup none");
                // Uncoupled path: for each phase the order is select, write, query, because both
                // the write and the query act on whichever channel inst:nsel selected last.
                checkedPhases.ToList().ForEach(x =>
                {
                    if (x.IsChecked)
                    {
                        int ovpSelectedPhase = (int)x.Phase;
                        communicationService.Write("inst:nsel " + ovpSelectedPhase.ToString(CultureInfo.InvariantCulture));
                        string ovpCommadToSend = ovpCommand + " " + strOvpValue;
                        communicationService.Write(ovpCommadToSend);
                        readOperationResult = communicationService.Read(ovpCommand + "?");
                        if (!string.IsNullOrEmpty(readOperationResult.DeviceValue))
                        {
                            x.Ovp = DoubleParse(readOperationResult.DeviceValue);
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Process and Send UVP Limit Value to Device for configured phases(A, B, C).
        /// </summary>
        public void ProcessUvpLimit()
        {
            ReadOperationResult readOperationResult;
            // Same flow as ProcessOvpLimit, but with the under-voltage command,
            // UnderVoltageProtectionVal as the source and Uvp as the read-back target.
            string uvpCommand = "sour:volt:prot:under";
            // Uses the same OvpPhases selection as ProcessOvpLimit, so phases unchecked by the
            // pruning here are also unchecked for the OVP path.
            var checkedPhases = DeviceContext.Instance.SteadyState.OvpPhases.Where(x => x.IsChecked == true);
            bool isOkToWriteCommand = false;
            if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.Two)
            {
                var phaseToRemove = checkedPhases.FirstOrDefault(x => x.Phase == Phase.B);
                if (phaseToRemove != null)
                {
                    phaseToRemove.IsChecked = false;
                }

                // Re-filtered count after B is unchecked; exactly two remaining phases select the
                // coupled write.
                if (checkedPhases.Count() == 2)
                {
                    isOkToWriteCommand = true;
                }
            }
            else if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.One)
            {
                checkedPhases.Where(x => x.Phase != Phase.A).ToList().ForEach(x =>
                {
                    if (x.IsChecked)
                    {
                        x.IsChecked = false;
                    }
                });

                // Exactly one remaining phase, which after pruning can only be A, selects the
                // coupled write; zero falls to the uncouple-only path.
                if (checkedPhases.Count() == 1)
                {
                    isOkToWriteCommand = true;
                }
            }
            else if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.Three)
            {
                if (checkedPhases.Count() == 3)
                {
                    isOkToWriteCommand = true;
                }
            }
            // Formatted with invariant culture for the same reason as the OVP value, so the device
            // always receives a period as decimal separator.
            string strUvpValue = DeviceContext.Instance.SteadyState.UnderVoltageProtectionVal.CurrentValue.ToString(CultureInfo.InvariantCulture);
            if (isOkToWriteCommand == true)
            {
                // With coupling set to all, a single write carries the value and the loop below
                // only reads it back per phase.
                communicationService.Write("inst:coup all");
                string uvpCommadToSend = uvpCommand + " " + strUvpValue;
                communicationService.Write(uvpCommadToSend);
                checkedPhases.ToList().ForEach(x =>
                {
                    if (x.IsChecked)
                    {
                        int uvpSelectedPhase = (int)x.Phase;
                        communicationService.Write("inst:nsel " + uvpSelectedPhase.ToString(CultureInfo.InvariantCulture));
                        readOperationResult = communicationService.Read(uvpCommand + "?");
                        if (!string.IsNullOrEmpty(readOperationResult.DeviceValue))
                        {
                            x.Uvp = DoubleParse(readOperationResult.DeviceValue);
                        }
                    }
                });
            }
            else
            {
                // With no checked phases, this uncouple command is the only thing sent.
                communicationService.Write("inst:coup none");
                checkedPhases.ToList().ForEach(x =>
                {
                    if (x.IsChecked)
                    {
                        int uvpSelectedPhase = (int)x.Phase;
                        communicationService.Write("inst:nsel " + uvpSelectedPhase.ToString(CultureInfo.InvariantCulture));
                        string uvpCommadToSend = uvpCommand + " " + strUvpValue;
                        communicationService.Write(uvpCommadToSend);
                        // Read back right after this phase's write, while its channel is still the
                        // selected one.
                        readOperationResult = communicationService.Read(uvpCommand + "?");
                        if (!string.IsNullOrEmpty(readOperationResult.DeviceValue))
                        {
                            x.Uvp = DoubleParse(readOperationResult.DeviceValue);
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Process and processes Regen Current
        /// </summary>
        public void ProcessRegenCurrent()
        {
            ReadOperationResult readOperationResult;
            string regenCurrentCommand = "reg:curr";
            // Regen current uses the general Phases selection, not OvpPhases or
            // RegenPhaseSelection, so its pruning affects a different set of checkboxes.
            var checkedPhases = DeviceContext.Instance.SteadyState.Phases.Where(x => x.IsChecked == true);
            bool isOkToWriteCommand = false;
            if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.Two)
            {
                var phaseToRemove = checkedPhases.FirstOrDefault(x => x.Phase == Phase.B);
                if (phaseToRemove != null)
                {
                    phaseToRemove.IsChecked = false;
                }

                // After B is removed in two-phase mode, two remaining phases mean the coupled
                // write is used.
                if (checkedPhases.Count() == 2)
                {
                    isOkToWriteCommand = true;
                }
            }
            else if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.One)
            {
                checkedPhases.Where(x => x.Phase != Phase.A).ToList().ForEach(x =>
                {
                    if (x.IsChecked)
                    {
                        x.IsChecked = false;
                    }
                });

                // Only phase A can survive one-phase pruning, so a count of 1 means A is checked.
                if (checkedPhases.Count() == 1)
                {
                    isOkToWriteCommand = true;
                }
            }
            else if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.Three)
            {
                if (checkedPhases.Count() == 3)
                {
                    isOkToWriteCommand = true;
                }
            }
            // Invariant culture keeps the decimal point fixed for the device command.
            string strRegenCurrentValue = DeviceContext.Instance.SteadyState.RegenCurrentVal.CurrentValue.ToString(CultureInfo.InvariantCulture);
            // The product range ID is fetched once before branching and upper-cased in both
            // comparisons below, so "Sequoia" and "SEQUOIA" both match.
            var productCode = PowerSeries.Services.DeviceConfigurationService.DeviceDescriptionController
                              .GetCurrentDeviceModel().ProductRangeID;
            if (isOkToWriteCommand == true)
            {
                communicationService.Write("inst:coup all");
                string regenCurrentCommadToSend = regenCurrentCommand + " " + strRegenCurrentValue;
                communicationService.Write(regenCurrentCommadToSend);
                // For that product range while the connection is Live, ReadRegenCurrentAll is
                // called in place of the per-phase read-back loop; in every other case the values
                // are read back phase by phase as in the protection methods.
                if (productCode.ToUpperInvariant() == "SEQUOIA"
                    && DeviceContext.Instance.DeviceConnectionStatus.ConnectionStatus
                    == DeviceConnectionStatusMode.Live)
                {
                    ReadRegenCurrentAll();
                }
                else
                {
                    // Per-phase read-back after the single coupled write; each phase is selected
                    // before its query.
                    checkedPhases.ToList().ForEach(x =>
                    {
                        if (x.IsChecked)
                        {
                            int regenCurrentSelectedPhase = (int)x.Phase;
                            communicationService.Write("inst:nsel " + regenCurrentSelectedPhase.ToString(CultureInfo.InvariantCulture));
                            readOperationResult = communicationService.Read(regenCurrentCommand + "?");
                            if (!string.IsNullOrEmpty(readOperationResult.DeviceValue))
                            {
                                x.RegenCurrent = DoubleParse(readOperationResult.DeviceValue);
                            }
                        }
                    });
                }
            }
            else
            {
                // Uncoupling first makes each following write apply only to the channel selected
                // just before it.
                communicationService.Write("inst:coup none");
                if (productCode.ToUpperInvariant() == "SEQUOIA"
                    && DeviceContext.Instance.DeviceConnectionStatus.ConnectionStatus
                    == DeviceConnectionStatusMode.Live)
                {
                    // Dispatcher.Invoke runs the per-phase writes synchronously on the UI thread
                    // and returns only after they finish, so ReadRegenCurrentAll below starts
                    // after every write has been sent. This branch does no per-phase reads of its
                    // own.
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        checkedPhases.ToList().ForEach(x =>
                        {
                            if (x.IsChecked)
                            {
                                int regenCurrentSelectedPhase = (int)x.Phase;
                                communicationService.Write("inst:nsel " + regenCurrentSelectedPhase.ToString(CultureInfo.InvariantCulture));
                                string regenCurrentCommadToSend = regenCurrentCommand + " " + strRegenCurrentValue;
                                communicationService.Write(regenCurrentCommadToSend);
                            }
                        });
                    }));
                    ReadRegenCurrentAll();
                }
                else
                {
                    // Default uncoupled path: select, write and query each checked phase in turn,
                    // storing the parsed reply in RegenCurrent.
                    checkedPhases.ToList().ForEach(x =>
                    {
                        if (x.IsChecked)
                        {
                            int regenCurrentSelectedPhase = (int)x.Phase;
                            communicationService.Write("inst:nsel " + regenCurrentSelectedPhase.ToString(CultureInfo.InvariantCulture));
                            string regenCurrentCommadToSend = regenCurrentCommand + " " + strRegenCurrentValue;
                            communicationService.Write(regenCurrentCommadToSend);
                            readOperationResult = communicationService.Read(regenCurrentCommand + "?");
                            if (!string.IsNullOrEmpty(readOperationResult.DeviceValue))
                            {
                                x.RegenCurrent = DoubleParse(readOperationResult.DeviceValue);
                            }
                        }
                    });
                }
            }
        }

        /// <summary>
        /// Process Regen OVP Limit Value to Device for configured phases.
        /// </summary>
        public void ProcessRegenOVP()
        {
            ReadOperationResult readOperationResult;
            string regenOVPCommand = "reg:over:volt";
            // The regen limits use RegenPhaseSelection, shared by this method and ProcessRegenUVP.
            var checkedPhases = DeviceContext.Instance.SteadyState.RegenPhaseSelection.Where(x => x.IsChecked == true);
            bool isOkToWriteCommand = false;
            bool OvpLessthanUVP = false;
            // Checks the new OVP against the RegenUVP last stored on each checked phase, typically
            // by ProcessRegenUVP's read-back. It runs before mode pruning, so a phase such as B in
            // two-phase mode is still tested. Example: new OVP 40 with phase A at RegenUVP 45
            // stops here; OVP equal to UVP passes.
            checkedPhases.ToList().ForEach(x =>
            {
                if (x.IsChecked && DeviceContext.Instance.SteadyState.RegenOvpVal.CurrentValue < x.RegenUVP) OvpLessthanUVP = true;
            });
            if (OvpLessthanUVP)
            {
                NotifyToStatusBar("Value not set, OVP set cannot be less than UVP");
                // Returns before any command is sent and before the selection is pruned, so
                // nothing on the device or in IsChecked changes.
                return;
            }
            if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.Two)
            {
                var phaseToRemove = checkedPhases.FirstOrDefault(x => x.Phase == Phase.B);
                if (phaseToRemove != null)
                {
                    phaseToRemove.IsChecked = false;
                }
                // Re-filtered after unchecking B; two remaining phases give the coupled write.
                if (checkedPhases.Count() == 2)
                {
                    isOkToWriteCommand = true;
                }
            }
            else if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.One)
            {
                checkedPhases.Where(x => x.Phase != Phase.A).ToList().ForEach(x =>
                {
                    if (x.IsChecked)
                    {
                        x.IsChecked = false;
                    }
                });
                // One surviving phase, necessarily A, gives the coupled write.
                if (checkedPhases.Count() == 1)
                {
                    isOkToWriteCommand = true;
                }
            }
            else if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.Three)
            {
                if (checkedPhases.Count() == 3)
                {
                    isOkToWriteCommand = true;
                }
            }
            // Formatted only after validation passes, with invariant culture for the device.
            string strRegenOVPValue = DeviceContext.Instance.SteadyState.RegenOvpVal.CurrentValue.ToString(CultureInfo.InvariantCulture);
            if (isOkToWriteCommand == true)
            {
                // Coupled path: one write of the value, then each checked phase is selected and
                // queried to refresh its RegenOVP.
                communicationService.Write("inst:coup all");
                string regenOVPCommadToSend = regenOVPCommand + " " + strRegenOVPValue;
                communicationService.Write(regenOVPCommadToSend);
                checkedPhases.ToList().ForEach(x =>
                {
                    if (x.IsChecked)
                    {
                        int regenOVPSelectedPhase = (int)x.Phase;
                        communicationService.Write("inst:nsel " + regenOVPSelectedPhase.ToString(CultureInfo.InvariantCulture));
                        readOperationResult = communicationService.Read(regenOVPCommand + "?");
                        if (!string.IsNullOrEmpty(readOperationResult.DeviceValue))
                        {
                            x.RegenOVP = DoubleParse(readOperationResult.DeviceValue);
                        }
                    }
                });
            }
            else
            {
                // Uncoupled path: each checked phase is selected, written and queried in that
                // order; RegenOVP changes only on a non-empty reply.
                communicationService.Write("inst:coup none");
                checkedPhases.ToList().ForEach(x =>
                {
                    if (x.IsChecked)
                    {
                        int regenOVPSelectedPhase = (int)x.Phase;
                        communicationService.Write("inst:nsel " + regenOVPSelectedPhase.ToString(CultureInfo.InvariantCulture));
                        string regenOVPCommadToSend = regenOVPCommand + " " + strRegenOVPValue;
                        communicationService.Write(regenOVPCommadToSend);
                        readOperationResult = communicationService.Read(regenOVPCommand + "?");
                        if (!string.IsNullOrEmpty(readOperationResult.DeviceValue))
                        {
                            x.RegenOVP = DoubleParse(readOperationResult.DeviceValue);
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Process Regen UVP Limit Value to Device for configured phases.
        /// </summary>
        public void ProcessRegenUVP()
        {
            ReadOperationResult readOperationResult;
            string regenUVPCommand = "reg:und:volt";
            // Shares RegenPhaseSelection with ProcessRegenOVP, so the two limits are checked
            // against each other on the same phases.
            var checkedPhases = DeviceContext.Instance.SteadyState.RegenPhaseSelection.Where(x => x.IsChecked == true);
            bool isOkToWriteCommand = false;
            bool UvpGreaterthanOvp = false;
            // Mirror of the OVP check: compares the new UVP with each checked phase's stored
            // RegenOVP before pruning. Example: new UVP 60 with phase C at RegenOVP 55 stops; UVP
            // equal to OVP passes.
            checkedPhases.ToList().ForEach(x =>
            {
                if (x.IsChecked && DeviceContext.Instance.SteadyState.RegenUvpVal.CurrentValue > x.RegenOVP) UvpGreaterthanOvp = true;
            });
            if (UvpGreaterthanOvp)
            {
                NotifyToStatusBar("Value not set, UVP set cannot be greater than OVP");
                // Leaves without sending anything or changing any IsChecked value.
                return;
            }
            if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.Two)
            {
                var phaseToRemove = checkedPhases.FirstOrDefault(x => x.Phase == Phase.B);
                if (phaseToRemove != null)
                {
                    phaseToRemove.IsChecked = false;
                }
                // Two remaining phases after B is unchecked select the coupled write.
                if (checkedPhases.Count() == 2)
                {
                    isOkToWriteCommand = true;
                }
            }
            else if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.One)
            {
                checkedPhases.Where(x => x.Phase != Phase.A).ToList().ForEach(x =>
                {
                    if (x.IsChecked)
                    {
                        x.IsChecked = false;
                    }
                });
                // One remaining phase, A, selects the coupled write; none selects the
                // uncouple-only path.
                if (checkedPhases.Count() == 1)
                {
                    isOkToWriteCommand = true;
                }
            }
            else if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.Three)
            {
                if (checkedPhases.Count() == 3)
                {
                    isOkToWriteCommand = true;
                }
            }
            // Invariant culture keeps a period as the decimal separator in the command.
            string strRegenUVPValue = DeviceContext.Instance.SteadyState.RegenUvpVal.CurrentValue.ToString(CultureInfo.InvariantCulture);
            if (isOkToWriteCommand == true)
            {
                // Coupled path: the value is written once and each checked phase is then only
                // selected and queried.
                communicationService.Write("inst:coup all");
                string regenUVPCommadToSend = regenUVPCommand + " " + strRegenUVPValue;
                communicationService.Write(regenUVPCommadToSend);
                checkedPhases.ToList().ForEach(x =>
                {
                    if (x.IsChecked)
                    {
                        int regenUVPSelectedPhase = (int)x.Phase;
                        communicationService.Write("inst:nsel " + regenUVPSelectedPhase.ToString(CultureInfo.InvariantCulture));
                        readOperationResult = communicationService.Read(regenUVPCommand + "?");
                        if (!string.IsNullOrEmpty(readOperationResult.DeviceValue))
                        {
                            x.RegenUVP = DoubleParse(readOperationResult.DeviceValue);
                        }
                    }
                });
            }
            else
            {
                // Uncoupled path: per phase the order is select, write, query, so each write lands
                // on the channel just selected.
                communicationService.Write("inst:coup none");
                checkedPhases.ToList().ForEach(x =>
                {
                    if (x.IsChecked)
                    {
                        int regenUVPSelectedPhase = (int)x.Phase;
                        communicationService.Write("inst:nsel " + regenUVPSelectedPhase.ToString(CultureInfo.InvariantCulture));
                        string regenUVPCommadToSend = regenUVPCommand + " " + strRegenUVPValue;
                        communicationService.Write(regenUVPCommadToSend);
                        readOperationResult = communicationService.Read(regenUVPCommand + "?");
                        if (!string.IsNullOrEmpty(readOperationResult.DeviceValue))
                        {
                            // A non-empty reply replaces RegenUVP, which ProcessRegenOVP later
                            // compares against.
                            x.RegenUVP = DoubleParse(readOperationResult.DeviceValue);
                        }
                    }
                });
            }
        }
    }
}
