/*
 * Reads per-phase regen current, phase angle, power factor, active power and reactive power from
 * the device through communicationService, with one query string per quantity. Each reply is split
 * on commas and parsed with the invariant culture. Two or three fields fill three phases and a
 * single field fills only the first phase. Any other count, or a reply that is empty or contains
 * "No Error", changes nothing. The Update methods also copy the selected phase's value into a
 * shared SteadyState value, setting UserActionState to FromCode around that write and to FromUI
 * after it, and every method overwrites the shared readOperationResult field.
 */
#region Reference Directives

using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Threading;

using Unity;

using NorveRex.PresentationEntities;
using NorveRex.Views;

using PowerSeries.Common;
using PowerSeries.Communication.Contracts.Exceptions;
using PowerSeries.Core.Mvvm;
using PowerSeries.DeviceDescription;
using PowerSeries.Services;

#endregion //Reference Directives

namespace NorveRex.Controller
{
    public partial class ApplicationController
    {
        /// <summary>
        /// Refreshes the regen current of every phase from one device query and copies the selected
        /// phase's value into RegenCurrentVal. The selected phase is resolved before the read, so
        /// the choice is fixed by the time the reply is parsed.
        /// </summary>
        public void UpdateRegenCurrent()
        {
            string regenCurrentAll = "reg:curr?all";

            // The selected phase is the last one in Phases order with IsChecked set, so if several
            // are checked the latest one wins. When none is checked, the first phase is checked
            // here and the lookup is repeated, which then returns that first phase.
            var phaseEntity = steadyStateViewModel.SteadyState.Phases.LastOrDefault(x => x.IsChecked);
            if (phaseEntity == null)
            {
                steadyStateViewModel.SteadyState.Phases.FirstOrDefault().IsChecked = true;
                phaseEntity = steadyStateViewModel.SteadyState.Phases.LastOrDefault(x => x.IsChecked);
            }

            // The reply is stored in the shared readOperationResult field, replacing whatever an
            // earlier read left there.
            readOperationResult = communicationService.Read(regenCurrentAll);
            // A reply that is null, empty, or contains the text "No Error" anywhere is skipped
            // entirely, and all phase values stay as they were.
            if (!string.IsNullOrEmpty(readOperationResult.DeviceValue) && 
                !readOperationResult.DeviceValue.Contains("No Error"))
            {
                var regenCurrents = readOperationResult.DeviceValue.Split(',');

                // Split always returns at least one element, so the two branches below cover every
                // non-empty reply except one with four or more fields, which is ignored. Example:
                // "1.5,2.25" gives two fields, so this branch runs.
                if (regenCurrents.Count() > 1 && regenCurrents.Count() <= 3)
                {
                    double rp1;
                    double.TryParse(regenCurrents[0],
                    NumberStyles.Float, CultureInfo.InvariantCulture, out rp1);

                    double rp2;
                    double.TryParse(regenCurrents[1],
                    NumberStyles.Float, CultureInfo.InvariantCulture, out rp2);

                    double rp3;
                    // With only two fields, ElementAtOrDefault(2) yields null, TryParse fails and
                    // rp3 becomes 0, so for "1.5,2.25" phase three is written as 0. Any field that
                    // fails to parse likewise becomes 0 instead of throwing.
                    double.TryParse(regenCurrents.ElementAtOrDefault(2),
                    NumberStyles.Float, CultureInfo.InvariantCulture, out rp3);

                    // Writes straight into three DeviceContext phases, so Phases must hold at
                    // least three entries whenever the device returns two or three fields.
                    DeviceContext.Instance.SteadyState.Phases[0].RegenCurrent = rp1;
                    DeviceContext.Instance.SteadyState.Phases[1].RegenCurrent = rp2;
                    DeviceContext.Instance.SteadyState.Phases[2].RegenCurrent = rp3;

                    // The CurrentValue write is bracketed by FromCode before it and FromUI after
                    // it. Anything that reads IsUserActionRegenCurrentVal during the assignment
                    // therefore sees FromCode, and moving the write outside this bracket would
                    // change that.
                    DeviceContext.Instance.SteadyState.UserActionState.IsUserActionRegenCurrentVal = UserActionValue.FromCode;

                    // Phase A takes the first field and B the second. Any other phase falls to the
                    // else branch and takes the third, even when the reply had only two fields and
                    // rp3 is 0.
                    if (phaseEntity.Phase == Phase.A)
                    {
                        DeviceContext.Instance.SteadyState.RegenCurrentVal.CurrentValue = rp1;
                    }
                    else if (phaseEntity.Phase == Phase.B)
                    {
                        DeviceContext.Instance.SteadyState.RegenCurrentVal.CurrentValue = rp2;
                    }
                    else
                    {
                        DeviceContext.Instance.SteadyState.RegenCurrentVal.CurrentValue = rp3;
                    }

                    // Sets the flag back to FromUI so it reads FromUI again once this method's
                    // write is done.
                    DeviceContext.Instance.SteadyState.UserActionState.IsUserActionRegenCurrentVal = UserActionValue.FromUI;
                }
                else if (regenCurrents.Count() == 1)
                {
                    // A single field is taken as the only phase. It goes into Phases[0] and into
                    // RegenCurrentVal regardless of which phase is selected, so reply "0.8" sets
                    // both to 0.8.
                    double rp1;
                    double.TryParse(regenCurrents[0],
                    NumberStyles.Float, CultureInfo.InvariantCulture, out rp1);

                    DeviceContext.Instance.SteadyState.Phases[0].RegenCurrent = rp1;

                    DeviceContext.Instance.SteadyState.UserActionState.IsUserActionRegenCurrentVal = UserActionValue.FromCode;

                    DeviceContext.Instance.SteadyState.RegenCurrentVal.CurrentValue = rp1;

                    DeviceContext.Instance.SteadyState.UserActionState.IsUserActionRegenCurrentVal = UserActionValue.FromUI;
                }
            }
        }

        /// <summary>
        /// Uses the same query and parsing as UpdateRegenCurrent but stores only the per-phase
        /// RegenCurrent values. It does not touch the selected phase, IsChecked, RegenCurrentVal or
        /// its user-action flag.
        /// </summary>
        public void ReadRegenCurrentAll()
        {
            string regenCurrentAll = "reg:curr?all";

            readOperationResult = communicationService.Read(regenCurrentAll);

            if (!string.IsNullOrEmpty(readOperationResult.DeviceValue) &&
                  !readOperationResult.DeviceValue.Contains("No Error"))
            {
                var regenCurrents = readOperationResult.DeviceValue.Split(',');

                // The same field-count rules apply. Two or three fields fill three phases, with a
                // missing third field read as 0; one field fills only Phases[0]; four or more are
                // ignored.
                if (regenCurrents.Count() > 1 && regenCurrents.Count() <= 3)
                {
                    double rp1;
                    double.TryParse(regenCurrents[0],
                    NumberStyles.Float, CultureInfo.InvariantCulture, out rp1);

                    double rp2;
                    double.TryParse(regenCurrents[1],
                    NumberStyles.Float, CultureInfo.InvariantCulture, out rp2);

                    double rp3;
                    double.TryParse(regenCurrents.ElementAtOrDefault(2),
                    NumberStyles.Float, CultureInfo.InvariantCulture, out rp3);

                    // These writes go to DeviceContext.Instance phases, the same place
                    // UpdateRegenCurrent fills.
                    DeviceContext.Instance.SteadyState.Phases[0].RegenCurrent = rp1;
                    DeviceContext.Instance.SteadyState.Phases[1].RegenCurrent = rp2;
                    DeviceContext.Instance.SteadyState.Phases[2].RegenCurrent = rp3;
                }
                else if (regenCurrents.Count() == 1)
                {
                    double rp1;
                    double.TryParse(regenCurrents[0],
                    NumberStyles.Float, CultureInfo.InvariantCulture, out rp1);

                    DeviceContext.Instance.SteadyState.Phases[0].RegenCurrent = rp1;
                }
            }
        }

        #region Phase Angle

        /// <summary>
        /// Reads all phase angles with one query and follows the same flow as UpdateRegenCurrent,
        /// apart from the property names and how an unlisted selected phase is handled below.
        /// </summary>
        public void UpdatePhaseShiftValues()
        {
            string phaseShiftCurrentAll = "curr:phase?all";

            // Resolves the selected phase before the read, checking the first phase if none is
            // checked.
            var phaseEntity = steadyStateViewModel.SteadyState.Phases.LastOrDefault(x => x.IsChecked);
            if (phaseEntity == null)
            {
                steadyStateViewModel.SteadyState.Phases.FirstOrDefault().IsChecked = true;
                phaseEntity = steadyStateViewModel.SteadyState.Phases.LastOrDefault(x => x.IsChecked);
            }

            readOperationResult = communicationService.Read(phaseShiftCurrentAll);
            if (!string.IsNullOrEmpty(readOperationResult.DeviceValue) &&
                !readOperationResult.DeviceValue.Contains("No Error"))
            {
                var phaseAngles = readOperationResult.DeviceValue.Split(',');

                // Example: reply "0,120,240" parses to ps1 0, ps2 120 and ps3 240, and each value
                // goes into the matching phase's PhaseShift.
                if (phaseAngles.Count() > 1 && phaseAngles.Count() <= 3)
                {
                    double ps1;
                    double.TryParse(phaseAngles[0],
                    NumberStyles.Float, CultureInfo.InvariantCulture, out ps1);

                    double ps2;
                    double.TryParse(phaseAngles[1],
                    NumberStyles.Float, CultureInfo.InvariantCulture, out ps2);

                    double ps3;
                    // A two-field reply leaves ps3 at 0 through the failed parse of null.
                    double.TryParse(phaseAngles.ElementAtOrDefault(2),
                    NumberStyles.Float, CultureInfo.InvariantCulture, out ps3);

                    DeviceContext.Instance.SteadyState.Phases[0].PhaseShift = ps1;
                    DeviceContext.Instance.SteadyState.Phases[1].PhaseShift = ps2;
                    DeviceContext.Instance.SteadyState.Phases[2].PhaseShift = ps3;

                    DeviceContext.Instance.SteadyState.UserActionState.IsUserActionPhaseShiftVal = UserActionValue.FromCode;

                    // Unlike the regen version, each phase is tested explicitly. A selected phase
                    // that is not A, B or C leaves PhaseShiftVal unchanged, although the flag is
                    // still set to FromCode and back around it.
                    if (phaseEntity.Phase == Phase.A)
                    {
                        DeviceContext.Instance.SteadyState.PhaseShiftVal.CurrentValue = ps1;
                    }
                    else if (phaseEntity.Phase == Phase.B)
                    {
                        DeviceContext.Instance.SteadyState.PhaseShiftVal.CurrentValue = ps2;
                    }
                    else if (phaseEntity.Phase == Phase.C)
                    {
                        DeviceContext.Instance.SteadyState.PhaseShiftVal.CurrentValue = ps3;
                    }

                    DeviceContext.Instance.SteadyState.UserActionState.IsUserActionPhaseShiftVal = UserActionValue.FromUI;
                }
                else if (phaseAngles.Count() == 1)
                {
                    // One field sets Phases[0] and PhaseShiftVal, whichever phase is selected.
                    double ps1;
                    double.TryParse(phaseAngles[0],
                    NumberStyles.Float, CultureInfo.InvariantCulture, out ps1);

                    DeviceContext.Instance.SteadyState.Phases[0].PhaseShift = ps1;

                    DeviceContext.Instance.SteadyState.UserActionState.IsUserActionPhaseShiftVal = UserActionValue.FromCode;

                    DeviceContext.Instance.SteadyState.PhaseShiftVal.CurrentValue = ps1;

                    DeviceContext.Instance.SteadyState.UserActionState.IsUserActionPhaseShiftVal = UserActionValue.FromUI;
                }
            }
        }

        /// <summary>
        /// Reads all power factors with one query and follows the same flow as
        /// UpdatePhaseShiftValues. It writes PowerFactor on each DeviceContext phase and copies the
        /// selected phase's value into SteadyState.PowerFactor.
        /// </summary>
        public void UpdatePowerFactorValues()
        {
            string powerFactorCurrentAll = "curr:pf?all";

            var phaseEntity = steadyStateViewModel.SteadyState.Phases.LastOrDefault(x => x.IsChecked);
            if (phaseEntity == null)
            {
                steadyStateViewModel.SteadyState.Phases.FirstOrDefault().IsChecked = true;
                phaseEntity = steadyStateViewModel.SteadyState.Phases.LastOrDefault(x => x.IsChecked);
            }

            // Replies are parsed by the same rules as the other readers. Empty or "No Error"
            // replies are skipped, two or three fields fill three phases, one field fills the
            // first, and more are ignored.
            readOperationResult = communicationService.Read(powerFactorCurrentAll);
            if (!string.IsNullOrEmpty(readOperationResult.DeviceValue) &&
                !readOperationResult.DeviceValue.Contains("No Error"))
            {
                var powerFactors = readOperationResult.DeviceValue.Split(',');

                if (powerFactors.Count() > 1 && powerFactors.Count() <= 3)
                {
                    double pf1;
                    double.TryParse(powerFactors[0],
                    NumberStyles.Float, CultureInfo.InvariantCulture, out pf1);

                    double pf2;
                    double.TryParse(powerFactors[1],
                    NumberStyles.Float, CultureInfo.InvariantCulture, out pf2);

                    double pf3;
                    double.TryParse(powerFactors.ElementAtOrDefault(2),
                    NumberStyles.Float, CultureInfo.InvariantCulture, out pf3);

                    DeviceContext.Instance.SteadyState.Phases[0].PowerFactor = pf1;
                    DeviceContext.Instance.SteadyState.Phases[1].PowerFactor = pf2;
                    DeviceContext.Instance.SteadyState.Phases[2].PowerFactor = pf3;

                    // The flag property is IsUserActionPoweFactorVal, and it stays at FromCode
                    // only for the CurrentValue write below.
                    DeviceContext.Instance.SteadyState.UserActionState.IsUserActionPoweFactorVal = UserActionValue.FromCode;

                    // Phase C is tested explicitly, so any other selected phase leaves
                    // PowerFactor.CurrentValue as it was.
                    if (phaseEntity.Phase == Phase.A)
                    {
                        DeviceContext.Instance.SteadyState.PowerFactor.CurrentValue = pf1;
                    }
                    else if (phaseEntity.Phase == Phase.B)
                    {
                        DeviceContext.Instance.SteadyState.PowerFactor.CurrentValue = pf2;
                    }
                    else if (phaseEntity.Phase == Phase.C)
                    {
                        DeviceContext.Instance.SteadyState.PowerFactor.CurrentValue = pf3;
                    }

                    DeviceContext.Instance.SteadyState.UserActionState.IsUserActionPoweFactorVal = UserActionValue.FromUI;
                }
                else if (powerFactors.Count() == 1)
                {
                    double pf1;
                    double.TryParse(powerFactors[0],
                        NumberStyles.Float, CultureInfo.InvariantCulture, out pf1);

                    DeviceContext.Instance.SteadyState.Phases[0].PowerFactor = pf1;

                    DeviceContext.Instance.SteadyState.UserActionState.IsUserActionPoweFactorVal = UserActionValue.FromCode;

                    // With one field the value goes to the shared PowerFactor regardless of the
                    // selection. For example, reply "0.95" sets both Phases[0].PowerFactor and
                    // PowerFactor.CurrentValue to 0.95.
                    DeviceContext.Instance.SteadyState.PowerFactor.CurrentValue = pf1;

                    DeviceContext.Instance.SteadyState.UserActionState.IsUserActionPoweFactorVal = UserActionValue.FromUI;
                }
            }
        }

        #endregion // Phase Angle

        #region APC

        /// <summary>
        /// Reads active power for all phases and writes it into the view model's phases, not into
        /// DeviceContext.Instance. It sets no CurrentValue or user-action flag and does not resolve
        /// a selected phase.
        /// </summary>
        private void ReadActivePowerAll()
        {
            string activePowerAll = "sour:pow:real?all";

            readOperationResult = communicationService.Read(activePowerAll);

            if (!string.IsNullOrEmpty(readOperationResult.DeviceValue) &&
                !readOperationResult.DeviceValue.Contains("No Error"))
            {
                var activePowers = readOperationResult.DeviceValue.Split(',');

                // Two or three fields fill ActivePower on three view-model phases, with a missing
                // third field becoming 0. A single field fills only the first phase.
                if (activePowers.Count() > 1 && activePowers.Count() <= 3)
                {
                    double asp1;
                    double.TryParse(activePowers[0],
                    NumberStyles.Float, CultureInfo.InvariantCulture, out asp1);

                    double asp2;
                    double.TryParse(activePowers[1],
                    NumberStyles.Float, CultureInfo.InvariantCulture, out asp2);

                    double asp3;
                    double.TryParse(activePowers.ElementAtOrDefault(2),
                    NumberStyles.Float, CultureInfo.InvariantCulture, out asp3);

                    steadyStateViewModel.SteadyState.Phases[0].ActivePower = asp1;
                    steadyStateViewModel.SteadyState.Phases[1].ActivePower = asp2;
                    steadyStateViewModel.SteadyState.Phases[2].ActivePower = asp3;
                }
                else if (activePowers.Count() == 1)
                {
                    double asp1;
                    double.TryParse(activePowers[0],
                    NumberStyles.Float, CultureInfo.InvariantCulture, out asp1);

                    steadyStateViewModel.SteadyState.Phases[0].ActivePower = asp1;
                }
            }
        }

        /// <summary>
        /// Works like ReadActivePowerAll for reactive power, using its own query and writing
        /// ReactivePower on the view-model phases only.
        /// </summary>
        private void ReadReactivePowerAll()
        {
            string reactivePowerAll = "sour:pow:reac?all";

            readOperationResult = communicationService.Read(reactivePowerAll);

            if (!string.IsNullOrEmpty(readOperationResult.DeviceValue) &&
                !readOperationResult.DeviceValue.Contains("No Error"))
            {
                var reactivePowers = readOperationResult.DeviceValue.Split(',');

                if (reactivePowers.Count() > 1 && reactivePowers.Count() <= 3)
                {
                    double asr1;
                    double.TryParse(reactivePowers[0],
                    NumberStyles.Float, CultureInfo.InvariantCulture, out asr1);

                    double asr2;
                    double.TryParse(reactivePowers[1],
                    NumberStyles.Float, CultureInfo.InvariantCulture, out asr2);

                    double asr3;
                    double.TryParse(reactivePowers.ElementAtOrDefault(2),
                    NumberStyles.Float, CultureInfo.InvariantCulture, out asr3);

                    // Example: "10,-5" writes 10 and -5 to the first two phases and 0 to the
                    // third, because the absent third field fails to parse.
                    steadyStateViewModel.SteadyState.Phases[0].ReactivePower = asr1;
                    steadyStateViewModel.SteadyState.Phases[1].ReactivePower = asr2;
                    steadyStateViewModel.SteadyState.Phases[2].ReactivePower = asr3;
                }
                else if (reactivePowers.Count() == 1)
                {
                    double asr1;
                    double.TryParse(reactivePowers[0],
                    NumberStyles.Float, CultureInfo.InvariantCulture, out asr1);

                    steadyStateViewModel.SteadyState.Phases[0].ReactivePower = asr1;
                }
            }
        }

        #endregion //APC

        #region Source Eload

        /// <summary>
        /// Runs two device reads in sequence, active power and then reactive power. Each read
        /// stores per-phase values on the view-model phases and copies the selected phase's value
        /// into the matching DeviceContext SteadyState value. The reactive read runs whether or not
        /// the active read produced usable data.
        /// </summary>
        public void UpdateEloadPowerValues()
        {
            #region Active Power

            string activePowerAll = "sour:pow:real?all";

            // The selected phase is resolved once here and reused by the reactive-power section,
            // so both copied values come from the same phase.
            var phaseEntity = steadyStateViewModel.SteadyState.Phases.LastOrDefault(x => x.IsChecked);
            if (phaseEntity == null)
            {
                steadyStateViewModel.SteadyState.Phases.FirstOrDefault().IsChecked = true;
                phaseEntity = steadyStateViewModel.SteadyState.Phases.LastOrDefault(x => x.IsChecked);
            }

            readOperationResult = communicationService.Read(activePowerAll);
            if (!string.IsNullOrEmpty(readOperationResult.DeviceValue) &&
                !readOperationResult.DeviceValue.Contains("No Error"))
            {
                var activePowers = readOperationResult.DeviceValue.Split(',');

                if (activePowers.Count() > 1 && activePowers.Count() <= 3)
                {
                    double asp1;
                    double.TryParse(activePowers[0],
                    NumberStyles.Float, CultureInfo.InvariantCulture, out asp1);

                    double asp2;
                    double.TryParse(activePowers[1],
                    NumberStyles.Float, CultureInfo.InvariantCulture, out asp2);

                    double asp3;
                    double.TryParse(activePowers.ElementAtOrDefault(2),
                    NumberStyles.Float, CultureInfo.InvariantCulture, out asp3);

                    // Per-phase values are written through steadyStateViewModel, whereas the
                    // selected value below is written through DeviceContext.Instance.
                    steadyStateViewModel.SteadyState.Phases[0].ActivePower = asp1;
                    steadyStateViewModel.SteadyState.Phases[1].ActivePower = asp2;
                    steadyStateViewModel.SteadyState.Phases[2].ActivePower = asp3;

                    DeviceContext.Instance.SteadyState.UserActionState.IsUserActionActivePowerVal = UserActionValue.FromCode;

                    // As in UpdateRegenCurrent, any phase other than A or B takes the third field
                    // through the else branch.
                    if (phaseEntity.Phase == Phase.A)
                    {
                        DeviceContext.Instance.SteadyState.ActivePower.CurrentValue = asp1;
                    }
                    else if (phaseEntity.Phase == Phase.B)
                    {
                        DeviceContext.Instance.SteadyState.ActivePower.CurrentValue = asp2;
                    }
                    else
                    {
                        DeviceContext.Instance.SteadyState.ActivePower.CurrentValue = asp3;
                    }

                    // The IsUserActionActivePowerVal flag is back at FromUI before the reactive
                    // query starts.
                    DeviceContext.Instance.SteadyState.UserActionState.IsUserActionActivePowerVal = UserActionValue.FromUI;
                }
                else if (activePowers.Count() == 1)
                {
                    double asp1;
                    double.TryParse(activePowers[0],
                    NumberStyles.Float, CultureInfo.InvariantCulture, out asp1);

                    steadyStateViewModel.SteadyState.Phases[0].ActivePower = asp1;

                    DeviceContext.Instance.SteadyState.UserActionState.IsUserActionActivePowerVal = UserActionValue.FromCode;

                    // One field sets both the first phase and ActivePower.CurrentValue, ignoring
                    // the selected phase.
                    DeviceContext.Instance.SteadyState.ActivePower.CurrentValue = asp1;

                    DeviceContext.Instance.SteadyState.UserActionState.IsUserActionActivePowerVal = UserActionValue.FromUI;
                }
            }

            #endregion // Active Power

            #region Reactive Power

            // This second query's reply is parsed on its own, independent of what the active-power
            // reply contained.
            string reactivePowerAll = "sour:pow:reac?all";

            // readOperationResult is overwritten again here, so after this method it holds the
            // reactive-power reply, not the active-power one.
            readOperationResult = communicationService.Read(reactivePowerAll);
            if (!string.IsNullOrEmpty(readOperationResult.DeviceValue) &&
                !readOperationResult.DeviceValue.Contains("No Error"))
            {
                var reactivePowers = readOperationResult.DeviceValue.Split(',');

                if (reactivePowers.Count() > 1 && reactivePowers.Count() <= 3)
                {
                    double asr1;
                    double.TryParse(reactivePowers[0],
                    NumberStyles.Float, CultureInfo.InvariantCulture, out asr1);

                    double asr2;
                    double.TryParse(reactivePowers[1],
                    NumberStyles.Float, CultureInfo.InvariantCulture, out asr2);

                    double asr3;
                    double.TryParse(reactivePowers.ElementAtOrDefault(2),
                    NumberStyles.Float, CultureInfo.InvariantCulture, out asr3);

                    steadyStateViewModel.SteadyState.Phases[0].ReactivePower = asr1;
                    steadyStateViewModel.SteadyState.Phases[1].ReactivePower = asr2;
                    steadyStateViewModel.SteadyState.Phases[2].ReactivePower = asr3;

                    DeviceContext.Instance.SteadyState.UserActionState.IsUserActionReactivePowerVal = UserActionValue.FromCode;

                    // Uses the phaseEntity chosen in the active-power section. Phases other than A
                    // and B take the third field.
                    if (phaseEntity.Phase == Phase.A)
                    {
                        DeviceContext.Instance.SteadyState.ReactivePower.CurrentValue = asr1;
                    }
                    else if (phaseEntity.Phase == Phase.B)
                    {
                        DeviceContext.Instance.SteadyState.ReactivePower.CurrentValue = asr2;
                    }
                    else
                    {
                        DeviceContext.Instance.SteadyState.ReactivePower.CurrentValue = asr3;
                    }

                    DeviceContext.Instance.SteadyState.UserActionState.IsUserActionReactivePowerVal = UserActionValue.FromUI;
                }
                else if (reactivePowers.Count() == 1)
                {
                    double asr1;
                    double.TryParse(reactivePowers[0],
                    NumberStyles.Float, CultureInfo.InvariantCulture, out asr1);

                    // Only the first view-model phase is written when the device returns a single
                    // field.
                    steadyStateViewModel.SteadyState.Phases[0].ReactivePower = asr1;

                    DeviceContext.Instance.SteadyState.UserActionState.IsUserActionReactivePowerVal = UserActionValue.FromCode;

                    // A single-field reply sets ReactivePower.CurrentValue from the first field
                    // whatever phase is selected, still between the FromCode and FromUI settings.
                    DeviceContext.Instance.SteadyState.ReactivePower.CurrentValue = asr1;

                    DeviceContext.Instance.SteadyState.UserActionState.IsUserActionReactivePowerVal = UserActionValue.FromUI;
                }
            }

            #endregion // Reactive Power
        }

        #endregion Source Eload
    }
}
