/*
 * Reads measurement and protection settings from the instrument over the communication service and
 * copies the replies into the shared DeviceContext steady-state model. Each reader sends a query
 * string, checks that a reply came back, parses it with the invariant culture and writes it into a
 * phase entry or a protection range. The protection and sync readers first make the checked-phase
 * list agree with the current phase mode and pick a coupling command. They then address each
 * checked phase in turn with a selection write before querying it, so every phase read depends on
 * the selection write just before it.
 */
using System;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Timers;
using System.Windows;
using System.Windows.Forms;
using PowerSeries.Core.Mvvm.Extensions;
using Unity;
using PowerSeries.Common.Enums;
using PowerSeries.Communication.Contracts.Exceptions;
using PowerSeries.Core.Mvvm;
using PowerSeries.DeviceDescription;
using PowerSeries.Services;
using NorveRex;
using NorveRex.PresentationEntities;
using NorveRex.Views;
using Form = System.Windows.Forms.Form;


namespace NorveRex.Controller
{
    public partial class ApplicationController : PropertyChangedBase
    {
        /// <summary>
        /// Fills PhaseShift and then PowerFactor for up to three phases from two comma-separated
        /// replies, one per quantity. Each quantity is handled on its own, so a bad or empty
        /// phase-shift reply does not stop the power-factor read.
        /// </summary>
        private void ReadPhaseShiftAndPfAll()
        {
            var getPhaseShiftAllCommand = "curr:phase?all";
            // The reply is kept in the shared readOperationResult field, so after this method it
            // holds the power-factor reply, not this one.
            readOperationResult = communicationService.Read(getPhaseShiftAllCommand);

            // An empty reply or one containing the text No Error is not treated as data, and the
            // phase values are left unchanged.
            if (!string.IsNullOrEmpty(readOperationResult.DeviceValue) &&
                !readOperationResult.DeviceValue.Contains("No Error"))
            {
                var phaseShifts = readOperationResult.DeviceValue.Split(',');
                // Two or three fields fill phases A, B and optionally C. More than three fields
                // matches neither branch and nothing is written. Example: "12.5,-3,0.75" sets the
                // three shifts to 12.5, -3 and 0.75.
                if (phaseShifts.Count() > 1 && phaseShifts.Count() <= 3)
                {
                    // TryParse results are ignored, so a field that fails to parse is stored as 0
                    // rather than skipped.
                    double.TryParse(phaseShifts[0], NumberStyles.Float, CultureInfo.InvariantCulture,
                        out var phase1PhaseShift);
                    double.TryParse(phaseShifts[1], NumberStyles.Float, CultureInfo.InvariantCulture,
                        out var phase2PhaseShift);
                    // With only two fields, null is passed here, which makes TryParse give 0. That
                    // value is only stored when a third field exists.
                    double.TryParse(phaseShifts.Count() > 2 ? phaseShifts[2] : null, NumberStyles.Float, CultureInfo.InvariantCulture,
                        out var phase3PhaseShift);

                    DeviceContext.Instance.SteadyState.Phases[0].PhaseShift = phase1PhaseShift;
                    DeviceContext.Instance.SteadyState.Phases[1].PhaseShift = phase2PhaseShift;
                    if (phaseShifts.Count() > 2)
                    {
                        DeviceContext.Instance.SteadyState.Phases[2].PhaseShift = phase3PhaseShift;
                    }
                }
                else if(phaseShifts.Count() == 1)
                {
                    // A single field updates only the first phase and leaves the other phase
                    // entries as they were.
                    double.TryParse(phaseShifts[0], NumberStyles.Float, CultureInfo.InvariantCulture,
                        out var phase1PhaseShift);
                   
                    DeviceContext.Instance.SteadyState.Phases[0].PhaseShift = phase1PhaseShift;
                }
            }

            var getPowerFactorAllCommand = "curr:pf?all";
            // Same parsing rules as the phase-shift block above, applied to PowerFactor.
            readOperationResult = communicationService.Read(getPowerFactorAllCommand);

            if (!string.IsNullOrEmpty(readOperationResult.DeviceValue) &&
                !readOperationResult.DeviceValue.Contains("No Error"))
            {
                var powerFactors = readOperationResult.DeviceValue.Split(',');
                // Example: "0.98,0.97" sets the power factor of the first two phases and leaves
                // the third untouched.
                if (powerFactors.Count() > 1 && powerFactors.Count() <= 3)
                {

                    double.TryParse(powerFactors[0], NumberStyles.Float, CultureInfo.InvariantCulture,
                        out var phase1PowerFactor);
                    double.TryParse(powerFactors[1], NumberStyles.Float, CultureInfo.InvariantCulture,
                        out var phase2PowerFactor);
                    double.TryParse(powerFactors.Count() > 2 ? powerFactors[2] : null, NumberStyles.Float, CultureInfo.InvariantCulture,
                        out var phase3PowerFactor);

                    DeviceContext.Instance.SteadyState.Phases[0].PowerFactor = phase1PowerFactor;
                    DeviceContext.Instance.SteadyState.Phases[1].PowerFactor = phase2PowerFactor;
                    if (powerFactors.Count() > 2)
                    {
                        DeviceContext.Instance.SteadyState.Phases[2].PowerFactor = phase3PowerFactor;
                    }
                }
                else if (powerFactors.Count() == 1)
                {
                    double.TryParse(powerFactors[0], NumberStyles.Float, CultureInfo.InvariantCulture,
                        out var phase1PowerFactor);
                    DeviceContext.Instance.SteadyState.Phases[0].PowerFactor = phase1PowerFactor;
                }

            }
        }

        /// <summary>
        /// Refreshes protection limits only for the two product ranges matched below, compared
        /// without regard to case; any other range does nothing. The current thread blocks for half
        /// a second before the model is looked up.
        /// </summary>
        public void UpdateProtectionLimits()
        {
            Thread.Sleep(500);
            var modelDesription = DeviceConfigurationService.DeviceDescriptionController.GetCurrentDeviceModel();
            // Model series
            var modelSeries = modelDesription.ProductRangeID;
            if (modelSeries.ToUpperInvariant() == "SEQUOIA")
            {
                UpdateOvpValues();
            }
            else if (modelSeries.ToUpperInvariant() == "TAHOE")
            {
                UpdateOvpValues();
            }
        }
        /// <summary>
        /// Reads the over-voltage limit range, makes the OVP phase selection fit the phase mode,
        /// then reads the set level of each checked phase into its Ovp and into the shared
        /// OverVoltageProtectionVal.CurrentValue.
        /// </summary>
        public void UpdateOvpValues()
        {
            // double.Parse throws on a non-numeric reply, unlike the TryParse calls above, so a
            // malformed min or max reply ends the method before any phase is read.
            ReadOperationResult result = communicationService.Read("sour:volt:prot:lev?min");
            if (!string.IsNullOrEmpty(result.DeviceValue))
            {
                DeviceContext.Instance.SteadyState.OverVoltageProtectionVal.Min = double.Parse(result.DeviceValue, CultureInfo.InvariantCulture);
            }
            result = communicationService.Read("sour:volt:prot:lev?max");
            if (!string.IsNullOrEmpty(result.DeviceValue))
            {
                DeviceContext.Instance.SteadyState.OverVoltageProtectionVal.Max = double.Parse(result.DeviceValue, CultureInfo.InvariantCulture);
            }

            string ovpCommand = "sour:volt:prot:lev";

            // This is a deferred LINQ query. Every Count, FirstOrDefault or ToList on it re-reads
            // IsChecked, so the later checks see boxes changed in between.
            var checkedItems = DeviceContext.Instance.SteadyState.OvpPhases.Where(x => x.IsChecked == true);
            // In one-phase mode with nothing checked, the first entry is checked so that at least
            // one phase is queried.
            if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.onePhase &&
                checkedItems.Count() == 0)
            {
                DeviceContext.Instance.SteadyState.OvpPhases[0].IsChecked = true;
                checkedItems =
                    DeviceContext.Instance.SteadyState.OvpPhases.Where(x => x.IsChecked == true);
            }

            // Set only when the checked count after adjustment matches the mode: 2 for bi-phase, 1
            // for one-phase, 3 for three-phase. A mode outside these three leaves it false and
            // keeps the selection as it is.
            var areAllSelected = false;
            if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.biPhase)
            {
                DeviceContext.Instance.SteadyState.IsTwoPhase = false;
                DeviceContext.Instance.SteadyState.IsSinglePhase = true;
                DeviceContext.Instance.SteadyState.IsThreePhase = true;

                // Bi-phase never queries phase B. Example: A, B and C checked; B is unchecked, the
                // query re-evaluates to A and C, the count is 2, and coupling is set to all. With
                // only A and B checked the count becomes 1, so coupling is none.
                var phaseB = checkedItems.FirstOrDefault(x => x.Phase == Phase.B);

                if (phaseB != null)
                {
                    phaseB.IsChecked = false;
                }

                if (checkedItems.Count() == 2)
                {
                    areAllSelected = true;
                }
            }
            else if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.onePhase)
            {
                DeviceContext.Instance.SteadyState.IsTwoPhase = false;
                DeviceContext.Instance.SteadyState.IsSinglePhase = true;
                DeviceContext.Instance.SteadyState.IsThreePhase = false;

                // Unchecks every checked phase other than A. The count below then re-evaluates to
                // 1 if A is checked, or to 0 if not.
                checkedItems.Where(x => x.Phase != Phase.A).ToList().ForEach(x =>
                {
                    if (x.IsChecked)
                    {
                        x.IsChecked = false;
                    }
                });
                if (checkedItems.Count() == 1)
                {
                    areAllSelected = true;
                }
            }
            else if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.threePhase)
            {
                DeviceContext.Instance.SteadyState.IsTwoPhase = true;
                DeviceContext.Instance.SteadyState.IsSinglePhase = true;
                DeviceContext.Instance.SteadyState.IsThreePhase = true;

                // Three-phase mode replaces the filter with the whole collection and checks every
                // entry, so the count test depends only on how many entries the collection holds.
                checkedItems = DeviceContext.Instance.SteadyState.OvpPhases;
                checkedItems.ToList().ForEach(x =>
                {
                    x.IsChecked = true;
                });
                if (checkedItems.Count() == 3)
                {
                    areAllSelected = true;
                }
            }

            // Both branches run the same per-phase loop. They differ only in the coupling command
            // written first.
            if (areAllSelected)
            {
                this.communicationService.Write("inst:coup all");
                checkedItems.ToList().ForEach(x =>
                {
                    if (x.IsChecked)
                    {
                        // The enum value of the phase is sent as the channel number, and the
                        // following query returns that channel's level.
                        var phaseSelectionCode = (int)x.Phase;
                        this.communicationService.Write("inst:nsel " + phaseSelectionCode.ToString(CultureInfo.InvariantCulture));
                        // result is captured by the lambda and overwritten on each pass, so after
                        // the loop it holds the last phase's reply.
                        result = communicationService.Read(ovpCommand + "?");
                        if (!string.IsNullOrEmpty(result.DeviceValue))
                        {
                            x.Ovp = DoubleParse(result.DeviceValue);
                            // The assignment to CurrentValue is wrapped in FromCode and then
                            // FromUI, so anything reacting to that value during the set sees the
                            // FromCode state. With several phases checked, CurrentValue ends up
                            // holding the last phase's level.
                            steadyStateViewModel.SetUserActionState(
                                NorveRex.PresentationEntities.UserActionValue.FromCode);
                            DeviceContext.Instance.SteadyState.OverVoltageProtectionVal.CurrentValue = x.Ovp;
                            steadyStateViewModel.SetUserActionState(
                                NorveRex.PresentationEntities.UserActionValue.FromUI);
                        }
                    }
                });
            }
            else
            {
                this.communicationService.Write("inst:coup none");
                checkedItems.ToList().ForEach(x =>
                {
                    if (x.IsChecked)
                    {
                        var phaseSelectionCode = (int)x.Phase;
                        this.communicationService.Write("inst:nsel " + phaseSelectionCode.ToString(CultureInfo.InvariantCulture));
                        result = communicationService.Read(ovpCommand + "?");
                        if (!string.IsNullOrEmpty(result.DeviceValue))
                        {
                            x.Ovp = DoubleParse(result.DeviceValue);
                            steadyStateViewModel.SetUserActionState(
                                NorveRex.PresentationEntities.UserActionValue.FromCode);
                            DeviceContext.Instance.SteadyState.OverVoltageProtectionVal.CurrentValue = x.Ovp;
                            steadyStateViewModel.SetUserActionState(
                                NorveRex.PresentationEntities.UserActionValue.FromUI);
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Works like UpdateOvpValues for the under-voltage limit: it reads the min and max range,
        /// then fills each checked phase's Uvp. It does not set a shared current value or change
        /// the user-action state.
        /// </summary>
        public void UpdateUvpValues()
        {           
            ReadOperationResult result = communicationService.Read("sour:volt:prot:under?min");
            if (!string.IsNullOrEmpty(result.DeviceValue))
            {
                // As with OVP, a reply that is not a number throws here and stops the method.
                DeviceContext.Instance.SteadyState.UnderVoltageProtectionVal.Min = double.Parse(result.DeviceValue, CultureInfo.InvariantCulture);
            }
            result = communicationService.Read("sour:volt:prot:under?max");
            if (!string.IsNullOrEmpty(result.DeviceValue))
            {
                DeviceContext.Instance.SteadyState.UnderVoltageProtectionVal.Max = double.Parse(result.DeviceValue, CultureInfo.InvariantCulture);
            }

            string uvpCommand = "sour:volt:prot:under";

            // Phase selection and mode adjustment use OvpPhases, so the same check boxes decide
            // both the OVP and UVP reads, and the boxes changed here affect both.
            var checkedItems = DeviceContext.Instance.SteadyState.OvpPhases.Where(x => x.IsChecked == true);
            if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.onePhase &&
                checkedItems.Count() == 0)
            {
                DeviceContext.Instance.SteadyState.OvpPhases[0].IsChecked = true;
                checkedItems =
                    DeviceContext.Instance.SteadyState.OvpPhases.Where(x => x.IsChecked == true);
            }

            var areAllSelected = false;
            if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.biPhase)
            {
                DeviceContext.Instance.SteadyState.IsTwoPhase = false;
                DeviceContext.Instance.SteadyState.IsSinglePhase = true;
                DeviceContext.Instance.SteadyState.IsThreePhase = true;

                // Same bi-phase rule as the OVP reader: phase B is unchecked and the re-evaluated
                // count must be 2 for coupling all.
                var phaseB = checkedItems.FirstOrDefault(x => x.Phase == Phase.B);

                if (phaseB != null)
                {
                    phaseB.IsChecked = false;
                }

                if (checkedItems.Count() == 2)
                {
                    areAllSelected = true;
                }
            }
            else if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.onePhase)
            {
                DeviceContext.Instance.SteadyState.IsTwoPhase = false;
                DeviceContext.Instance.SteadyState.IsSinglePhase = true;
                DeviceContext.Instance.SteadyState.IsThreePhase = false;

                // One-phase keeps only phase A checked, and coupling all needs A itself to be
                // checked.
                checkedItems.Where(x => x.Phase != Phase.A).ToList().ForEach(x =>
                {
                    if (x.IsChecked)
                    {
                        x.IsChecked = false;
                    }
                });
                if (checkedItems.Count() == 1)
                {
                    areAllSelected = true;
                }
            }
            else if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.threePhase)
            {
                DeviceContext.Instance.SteadyState.IsTwoPhase = true;
                DeviceContext.Instance.SteadyState.IsSinglePhase = true;
                DeviceContext.Instance.SteadyState.IsThreePhase = true;

                // Every OvpPhases entry is checked and each one is queried in turn.
                checkedItems = DeviceContext.Instance.SteadyState.OvpPhases;
                checkedItems.ToList().ForEach(x =>
                {
                    x.IsChecked = true;
                });
                if (checkedItems.Count() == 3)
                {
                    areAllSelected = true;
                }
            }

            if (areAllSelected)
            {
                this.communicationService.Write("inst:coup all");
                checkedItems.ToList().ForEach(x =>
                {
                    if (x.IsChecked)
                    {
                        // Selection must come before the query, because the query reads whichever
                        // channel was selected last.
                        var phaseSelectionCode = (int)x.Phase;
                        this.communicationService.Write("inst:nsel " + phaseSelectionCode.ToString(CultureInfo.InvariantCulture));
                        result = communicationService.Read(uvpCommand + "?");
                        if (!string.IsNullOrEmpty(result.DeviceValue))
                        {
                            x.Uvp = DoubleParse(result.DeviceValue);
                        }


                    }
                });
            }
            else
            {
                this.communicationService.Write("inst:coup none");
                checkedItems.ToList().ForEach(x =>
                {
                    if (x.IsChecked)
                    {
                        var phaseSelectionCode = (int)x.Phase;
                        this.communicationService.Write("inst:nsel " + phaseSelectionCode.ToString(CultureInfo.InvariantCulture));
                        result = communicationService.Read(uvpCommand + "?");
                        if (!string.IsNullOrEmpty(result.DeviceValue))
                        {
                            x.Uvp = DoubleParse(result.DeviceValue);
                        }

                    }
                });
            }
        }


        /// <summary>
        /// Reads the sync voltage of each phase checked in SyncPhases. It uses the same phase-mode
        /// adjustment and coupling choice as the protection readers, but reads no min or max range
        /// and writes only each phase's SyncVolt.
        /// </summary>
        public void UpdateSyncVoltValues()
        {
            ReadOperationResult result;
            string syncVoltCommand = "sour:sync:volt";
            // SyncPhases is a separate selection from OvpPhases, so changes made here do not
            // affect the protection reads.
            var checkedItems = DeviceContext.Instance.SteadyState.SyncPhases.Where(x => x.IsChecked == true);
            if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.onePhase &&
                checkedItems.Count() == 0)
            {
                // If one-phase mode has no sync phase checked, the first entry is checked so the
                // loop still queries a phase.
                DeviceContext.Instance.SteadyState.SyncPhases[0].IsChecked = true;
                checkedItems =
                    DeviceContext.Instance.SteadyState.SyncPhases.Where(x => x.IsChecked == true);
            }

            var areAllSelected = false;
            if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.biPhase)
            {
                DeviceContext.Instance.SteadyState.IsTwoPhase = false;
                DeviceContext.Instance.SteadyState.IsSinglePhase = true;
                DeviceContext.Instance.SteadyState.IsThreePhase = true;

                // In bi-phase mode phase B is unchecked. Because the query is deferred, the count
                // that follows no longer includes B.
                var phaseB = checkedItems.FirstOrDefault(x => x.Phase == Phase.B);

                if (phaseB != null)
                {
                    phaseB.IsChecked = false;
                }

                if (checkedItems.Count() == 2)
                {
                    areAllSelected = true;
                }
            }
            else if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.onePhase)
            {
                DeviceContext.Instance.SteadyState.IsTwoPhase = false;
                DeviceContext.Instance.SteadyState.IsSinglePhase = true;
                DeviceContext.Instance.SteadyState.IsThreePhase = false;

                // ToList makes a list of the other checked phases before they are unchecked. A
                // checked phase A keeps the count at 1.
                checkedItems.Where(x => x.Phase != Phase.A).ToList().ForEach(x =>
                {
                    if (x.IsChecked)
                    {
                        x.IsChecked = false;
                    }
                });
                if (checkedItems.Count() == 1)
                {
                    areAllSelected = true;
                }
            }
            else if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.threePhase)
            {
                DeviceContext.Instance.SteadyState.IsTwoPhase = true;
                DeviceContext.Instance.SteadyState.IsSinglePhase = true;
                DeviceContext.Instance.SteadyState.IsThreePhase = true;

                // Unlike the other modes, every sync phase is checked, including ones the user
                // left unchecked.
                checkedItems = DeviceContext.Instance.SteadyState.SyncPhases;
                checkedItems.ToList().ForEach(x =>
                {
                    x.IsChecked = true;
                });
                if (checkedItems.Count() == 3)
                {
                    areAllSelected = true;
                }
            }

            if (areAllSelected)
            {
                // With coupling all, each checked phase is still selected and queried one after
                // another.
                this.communicationService.Write("inst:coup all");
                checkedItems.ToList().ForEach(x =>
                {
                    if (x.IsChecked)
                    {
                        var phaseSelectionCode = (int)x.Phase;
                        this.communicationService.Write("inst:nsel " + phaseSelectionCode.ToString(CultureInfo.InvariantCulture));
                        result = communicationService.Read(syncVoltCommand + "?");
                        if (!string.IsNullOrEmpty(result.DeviceValue))
                        {
                            // DoubleParse turns the reply into the stored value. Its handling of
                            // bad input is defined in that helper, not here.
                            x.SyncVolt = DoubleParse(result.DeviceValue);
                        }


                    }
                });
            }
            else
            {
                // The uncoupled path runs the same per-phase select-then-query sequence as the
                // coupled one.
                this.communicationService.Write("inst:coup none");
                checkedItems.ToList().ForEach(x =>
                {
                    if (x.IsChecked)
                    {
                        var phaseSelectionCode = (int)x.Phase;
                        this.communicationService.Write("inst:nsel " + phaseSelectionCode.ToString(CultureInfo.InvariantCulture));
                        result = communicationService.Read(syncVoltCommand + "?");
                        if (!string.IsNullOrEmpty(result.DeviceValue))
                        {
                            x.SyncVolt = DoubleParse(result.DeviceValue);
                        }

                    }
                });
            }
        }
    }
}
