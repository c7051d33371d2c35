/*
 * Reads instrument limits and present values over communicationService and writes them into the
 * shared DeviceContext.Instance.SteadyState model: sync voltage, phase and frequency limits, regen
 * protection limits, per-phase regen OVP/UVP, sync phase values and measured phase voltages. Most
 * queries reuse the readOperationResult field, and an empty reply leaves the previously stored
 * value untouched. The per-phase reads send "inst:coup" and "inst:nsel" commands first, so the
 * instrument's coupling and selected phase change as a side effect. ReadRegenControlLimits writes
 * "inst:coup all" on its normal exit, and SynsettingReadLimits calls the sync refresh methods only
 * after the limits they depend on are stored.
 */
using System;
using System.Linq;
using System.Threading;
using PowerSeries.Common.Enums;
using PowerSeries.Communication.Contracts.Exceptions;
using PowerSeries.Core.Mvvm;
using PowerSeries.Services;
using NorveRex.PresentationEntities;
using NorveRex.Views;

namespace NorveRex.Controller
{
    public partial class ApplicationController : PropertyChangedBase
    {
        /// <summary>
        /// Blocks the calling thread, queries the sync voltage range, and in AC mode also the phase
        /// and frequency ranges, then calls the refresh methods. Values are parsed with
        /// Double.Parse and there is no catch here, so a non-numeric reply or a communication
        /// failure propagates to the caller and leaves the remaining limits unread.
        /// </summary>
        public void SynsettingReadLimits()
        {
            // Fixed one-second wait before the first query; every call pays it.
            System.Threading.Thread.Sleep(1000);
            readOperationResult = communicationService.Read("sync:volt?min");
            if (!string.IsNullOrEmpty(readOperationResult.DeviceValue))
            {
                // A reply prefixed with "+/-" gives a magnitude, and Substring(3) removes those
                // three characters. For "+/-10.5" the stored string becomes "10.5", so the
                // negative DC range gets Max -10.5 and the positive DC range gets Min 10.5.
                // Because DeviceValue was overwritten, the following line also sets
                // SyncSettingsVoltageVal.Min to 10.5.
                if (readOperationResult.DeviceValue.Contains("+/-"))
                {
                    readOperationResult.DeviceValue = readOperationResult.DeviceValue.Substring(3, readOperationResult.DeviceValue.Length - 3);
                    DeviceContext.Instance.SteadyState.DCNegSyncSettingsVoltageVal.Max = -1 * Double.Parse(readOperationResult.DeviceValue, System.Globalization.CultureInfo.InvariantCulture);
                    DeviceContext.Instance.SteadyState.DCPosSyncSettingsVoltageVal.Min = Double.Parse(readOperationResult.DeviceValue, System.Globalization.CultureInfo.InvariantCulture);
                }
                DeviceContext.Instance.SteadyState.SyncSettingsVoltageVal.Min = Double.Parse(readOperationResult.DeviceValue, System.Globalization.CultureInfo.InvariantCulture);
            }
            readOperationResult = communicationService.Read("sync:volt?max");
            if (!string.IsNullOrEmpty(readOperationResult.DeviceValue))
            {
                // The max query must run after the min query: with a "+/-" prefix, for example
                // "+/-250", it sets the negative DC Min to -250, the positive DC Max to 250, and
                // overwrites SyncSettingsVoltageVal.Min with -250, so together with the Max below
                // the range becomes -250 to 250.
                if (readOperationResult.DeviceValue.Contains("+/-"))
                {
                    readOperationResult.DeviceValue = readOperationResult.DeviceValue.Substring(3, readOperationResult.DeviceValue.Length - 3);
                    DeviceContext.Instance.SteadyState.DCNegSyncSettingsVoltageVal.Min = -1 * Double.Parse(readOperationResult.DeviceValue, System.Globalization.CultureInfo.InvariantCulture);
                    DeviceContext.Instance.SteadyState.DCPosSyncSettingsVoltageVal.Max = Double.Parse(readOperationResult.DeviceValue, System.Globalization.CultureInfo.InvariantCulture);
                    DeviceContext.Instance.SteadyState.SyncSettingsVoltageVal.Min = Double.Parse(readOperationResult.DeviceValue, System.Globalization.CultureInfo.InvariantCulture) * -1;
                }
                DeviceContext.Instance.SteadyState.SyncSettingsVoltageVal.Max = Double.Parse(readOperationResult.DeviceValue, System.Globalization.CultureInfo.InvariantCulture);
            }
            // Phase and frequency limits and their value refreshes are only read in AC mode; in
            // other modes just the voltage values are refreshed below.
            if (DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.AC)
            {
                readOperationResult = communicationService.Read("sync:phase?min");
                if (!string.IsNullOrEmpty(readOperationResult.DeviceValue))
                {
                    DeviceContext.Instance.SteadyState.SyncSettingsPhaseVal.Min = Double.Parse(readOperationResult.DeviceValue, System.Globalization.CultureInfo.InvariantCulture);
                }
                readOperationResult = communicationService.Read("sync:phase?max");
                if (!string.IsNullOrEmpty(readOperationResult.DeviceValue))
                {
                    DeviceContext.Instance.SteadyState.SyncSettingsPhaseVal.Max = Double.Parse(readOperationResult.DeviceValue, System.Globalization.CultureInfo.InvariantCulture);
                }
                readOperationResult = communicationService.Read("sync:freq?min");
                if (!string.IsNullOrEmpty(readOperationResult.DeviceValue))
                {
                    DeviceContext.Instance.SteadyState.SyncSettingsFrequencyVal.Min = Double.Parse(readOperationResult.DeviceValue, System.Globalization.CultureInfo.InvariantCulture);
                }
                readOperationResult = communicationService.Read("sync:freq?max");
                if (!string.IsNullOrEmpty(readOperationResult.DeviceValue))
                {
                    DeviceContext.Instance.SteadyState.SyncSettingsFrequencyVal.Max = Double.Parse(readOperationResult.DeviceValue, System.Globalization.CultureInfo.InvariantCulture);
                }
                UpdateSyncPhaseValues();
                ReadSyncFrequency();
            }
            UpdateSyncVoltValues();
        }

        /// <summary>
        /// Queries each regen limit as a min/max pair, copies the frequency delay range to the
        /// output delay range, refreshes per-phase OVP/UVP for the current phase mode, then
        /// refreshes the frequency and delay values. Any exception is logged and swallowed, so
        /// limits stored before the failure stay in effect and the later steps are skipped.
        /// </summary>
        public void ReadRegenControlLimits()
        {
            try
            {
                // Half-second wait before the first query, blocking the calling thread.
                System.Threading.Thread.Sleep(500);
                readOperationResult = communicationService.Read("reg:over:volt?min");
                if (!string.IsNullOrEmpty(readOperationResult.DeviceValue))
                {
                    DeviceContext.Instance.SteadyState.RegenOvpVal.Min = Double.Parse(readOperationResult.DeviceValue, System.Globalization.CultureInfo.InvariantCulture);
                }
                readOperationResult = communicationService.Read("reg:over:volt?max");
                if (!string.IsNullOrEmpty(readOperationResult.DeviceValue))
                {
                    DeviceContext.Instance.SteadyState.RegenOvpVal.Max = Double.Parse(readOperationResult.DeviceValue, System.Globalization.CultureInfo.InvariantCulture);
                }
                readOperationResult = communicationService.Read("reg:und:volt?min");
                if (!string.IsNullOrEmpty(readOperationResult.DeviceValue))
                {
                    DeviceContext.Instance.SteadyState.RegenUvpVal.Min = Double.Parse(readOperationResult.DeviceValue, System.Globalization.CultureInfo.InvariantCulture);
                }
                readOperationResult = communicationService.Read("reg:und:volt?max");
                if (!string.IsNullOrEmpty(readOperationResult.DeviceValue))
                {
                    DeviceContext.Instance.SteadyState.RegenUvpVal.Max = Double.Parse(readOperationResult.DeviceValue, System.Globalization.CultureInfo.InvariantCulture);
                }
                readOperationResult = communicationService.Read("reg:dev:freq?min");
                if (!string.IsNullOrEmpty(readOperationResult.DeviceValue))
                {
                    // The device minimum is kept in RegenFreqValMin while the range itself is
                    // forced to start at 0.
                    DeviceContext.Instance.SteadyState.RegenFreqValMin = Double.Parse(readOperationResult.DeviceValue, System.Globalization.CultureInfo.InvariantCulture);
                    DeviceContext.Instance.SteadyState.RegenFreqVal.Min = 0;
                }
                readOperationResult = communicationService.Read("reg:dev:freq?max");
                if (!string.IsNullOrEmpty(readOperationResult.DeviceValue))
                {
                    DeviceContext.Instance.SteadyState.RegenFreqVal.Max = Double.Parse(readOperationResult.DeviceValue, System.Globalization.CultureInfo.InvariantCulture);
                }
                readOperationResult = communicationService.Read("reg:del:freq?min");
                if (!string.IsNullOrEmpty(readOperationResult.DeviceValue))
                {
                    DeviceContext.Instance.SteadyState.RegenFreqDelayVal.Min = Double.Parse(readOperationResult.DeviceValue, System.Globalization.CultureInfo.InvariantCulture);
                }
                readOperationResult = communicationService.Read("reg:del:freq?max");
                if (!string.IsNullOrEmpty(readOperationResult.DeviceValue))
                {
                    DeviceContext.Instance.SteadyState.RegenFreqDelayVal.Max = Double.Parse(readOperationResult.DeviceValue, System.Globalization.CultureInfo.InvariantCulture);
                }
                // Runs after both delay queries, so the output delay range mirrors whatever the
                // frequency delay range holds now, including older values if a reply was empty.
                DeviceContext.Instance.SteadyState.RegenOutDelayVal.Min = DeviceContext.Instance.SteadyState.RegenFreqDelayVal.Min;
                DeviceContext.Instance.SteadyState.RegenOutDelayVal.Max = DeviceContext.Instance.SteadyState.RegenFreqDelayVal.Max;
                // Three-phase mode enables all three flags and turns coupling off so each
                // "inst:nsel" in UpdateRegenOvpUvpValues addresses one phase alone, then reads
                // every entry of RegenPhaseSelection. Single-phase mode, with at least one phase
                // present, reads only the first entry. Any other mode skips the per-phase reads.
                if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.ThreePhase)
                {
                    DeviceContext.Instance.SteadyState.IsTwoPhase = true;
                    DeviceContext.Instance.SteadyState.IsSinglePhase = true;
                    DeviceContext.Instance.SteadyState.IsThreePhase = true;
                    communicationService.Write("inst:coup none");
                    DeviceContext.Instance.SteadyState.RegenPhaseSelection.ToList().ForEach(phase =>
                    {
                        UpdateRegenOvpUvpValues(phase);
                    });
                }
                else if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.SinglePhase && DeviceContext.Instance.SteadyState.Phases.Count > 0)
                {
                    DeviceContext.Instance.SteadyState.IsTwoPhase = false;
                    DeviceContext.Instance.SteadyState.IsSinglePhase = true;
                    DeviceContext.Instance.SteadyState.IsThreePhase = false;
                    UpdateRegenOvpUvpValues(DeviceContext.Instance.SteadyState.RegenPhaseSelection[0]);
                }
                // Coupling is set back to all whichever branch ran, including single-phase where
                // it was not turned off.
                communicationService.Write("inst:coup all");
                UpdateRegenFreqValues();
                UpdateRegenFreqDelayValues();
                UpdateRegenOutDelayValues();
            }
            catch (Exception ex)
            {
                PowerSeries.Common.Logging.Logger.Log(ex, ex.Message);
            }
        }

        /// <summary>
        /// Selects the given phase on the instrument, then reads its OVP and UVP, rounds them to
        /// two decimals and stores them on the PhaseEntity. The shared CurrentValue is updated only
        /// for the phase the UI shows: in single-phase mode from RegenPhaseSelection[0], otherwise
        /// only when this phase is the last checked one.
        /// </summary>
        private void UpdateRegenOvpUvpValues(PresentationEntities.PhaseEntity phase)
        {
            string command = string.Empty;
            // The last checked entry decides which phase drives the displayed value; if nothing is
            // checked the first entry is checked so a phase is always selected.
            PresentationEntities.PhaseEntity tempPhase = DeviceContext.Instance.SteadyState.RegenPhaseSelection.LastOrDefault(x => x.IsChecked == true);
            if (tempPhase == null)
            {
                DeviceContext.Instance.SteadyState.RegenPhaseSelection.FirstOrDefault().IsChecked = true;
                tempPhase = DeviceContext.Instance.SteadyState.RegenPhaseSelection.LastOrDefault(x => x.IsChecked == true);
            }
            // The instrument phase number is the integer value of the Phase enum member, formatted
            // invariantly for the command.
            int phaseNumber = ((int)phase.Phase);
            command = "inst:nsel " + phaseNumber.ToString(System.Globalization.CultureInfo.InvariantCulture);
            communicationService.Write(command);
            string value = "reg:over:volt?";
            readOperationResult = communicationService.Read(value);
            {
                // A reply containing "No Error" is treated as carrying no value. If TryParse
                // fails, regenOvp stays 0 and 0 is stored.
                if (!string.IsNullOrEmpty(readOperationResult.DeviceValue) && !readOperationResult.DeviceValue.Contains("No Error"))
                {
                    double regenOvp = 0;
                    Double.TryParse(readOperationResult.DeviceValue, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out regenOvp);
                    phase.RegenOVP = Math.Round(regenOvp, 2);
                    // The flag is set to FromCode while CurrentValue is assigned and set to FromUI
                    // immediately afterwards, so only this assignment happens in the FromCode
                    // state.
                    DeviceContext.Instance.SteadyState.UserActionState.IsUserActionRegenSettingsOVPVal = UserActionValue.FromCode;
                    // In single-phase mode the displayed value is copied from the first selection
                    // entry, and only when the view model's Phases count exceeds one; the phase
                    // argument is not compared here.
                    if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.SinglePhase)
                    {
                        if (steadyStateViewModel.SteadyState.Phases.Count > 1)
                        {
                            DeviceContext.Instance.SteadyState.RegenOvpVal.CurrentValue = Math.Round(DeviceContext.Instance.SteadyState.RegenPhaseSelection[0].RegenOVP, 2);
                        }
                    }
                    else if (phase.Phase == tempPhase.Phase)
                    {
                        DeviceContext.Instance.SteadyState.RegenOvpVal.CurrentValue = phase.RegenOVP;
                    }
                    DeviceContext.Instance.SteadyState.UserActionState.IsUserActionRegenSettingsOVPVal = UserActionValue.FromUI;
                }
            }
            value = "reg:und:volt?";
            readOperationResult = communicationService.Read(value);
            // Same handling as the OVP reply: "No Error" replies are skipped, parse failures store
            // 0, and the displayed value follows the same single-phase or last-checked rule.
            if (!string.IsNullOrEmpty(readOperationResult.DeviceValue) && !readOperationResult.DeviceValue.Contains("No Error"))
            {
                double RegenUvp = 0;
                Double.TryParse(readOperationResult.DeviceValue, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out RegenUvp);
                phase.RegenUVP = Math.Round(RegenUvp, 2);
                DeviceContext.Instance.SteadyState.UserActionState.IsUserActionRegenSettingsUVPVal = UserActionValue.FromCode;
                if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.SinglePhase)
                {
                    if (steadyStateViewModel.SteadyState.Phases.Count > 1)
                    {
                        DeviceContext.Instance.SteadyState.RegenUvpVal.CurrentValue = Math.Round(DeviceContext.Instance.SteadyState.RegenPhaseSelection[0].RegenUVP, 2);
                    }
                }
                else if (phase.Phase == tempPhase.Phase)
                {
                    DeviceContext.Instance.SteadyState.RegenUvpVal.CurrentValue = phase.RegenUVP;
                }
                DeviceContext.Instance.SteadyState.UserActionState.IsUserActionRegenSettingsUVPVal = UserActionValue.FromUI;
            }
        }

        /// <summary>
        /// Sets which SyncPhases are checked for the current phase mode, picks coupling all or none
        /// depending on whether the expected number of phases is checked, then reads the sync phase
        /// of each checked phase into SyncPhaseSeq.
        /// </summary>
        public void UpdateSyncPhaseValues()
        {
            string syncPhaseCommand = "sour:sync:phas";

            // This local shadows the readOperationResult field, so these reads never change the
            // shared field.
            ReadOperationResult readOperationResult;
            // tmpPhases is a deferred LINQ query, so each later Count() or ToList() re-evaluates
            // the current IsChecked values rather than a snapshot.
            var tmpPhases = DeviceContext.Instance.SteadyState.SyncPhases.Where(x => x.IsChecked == true);
            // In single-phase mode with nothing checked, the first sync phase is checked so at
            // least one phase is read.
            if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.SinglePhase && tmpPhases.Count() == 0)
            {
                DeviceContext.Instance.SteadyState.SyncPhases[0].IsChecked = true;
                tmpPhases = DeviceContext.Instance.SteadyState.SyncPhases.Where(x => x.IsChecked == true);
            }

            bool isSetSyncPhase = false;

            if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.TwoPhase)
            {
                DeviceContext.Instance.SteadyState.IsTwoPhase = false;
                DeviceContext.Instance.SteadyState.IsSinglePhase = true;
                DeviceContext.Instance.SteadyState.IsThreePhase = true;
                // Two-phase mode unchecks phase B. Since the query is re-evaluated, the count
                // below already excludes B: with A, B and C checked, B is removed, the count is 2
                // and coupling all is used.
                PresentationEntities.PhaseEntity tmpPhase = tmpPhases.FirstOrDefault(x => x.Phase == PresentationEntities.Phase.B);
                if (null != tmpPhase)
                {
                    tmpPhase.IsChecked = false;
                }
                if (2 == tmpPhases.Count()) isSetSyncPhase = true;
            }
            else if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.SinglePhase)
            {
                DeviceContext.Instance.SteadyState.IsTwoPhase = false;
                DeviceContext.Instance.SteadyState.IsSinglePhase = true;
                DeviceContext.Instance.SteadyState.IsThreePhase = false;
                // Single-phase mode unchecks every phase except A, so the count is 1 only when A
                // was checked; otherwise it drops to 0 and the uncoupled branch runs with no phase
                // to read.
                tmpPhases.Where(x => x.Phase != PresentationEntities.Phase.A).ToList().ForEach(x =>
                {
                    if (x.IsChecked == true)
                    {
                        x.IsChecked = false;
                    }
                });
                if (1 == tmpPhases.Count()) isSetSyncPhase = true;
            }
            else if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.ThreePhase)
            {
                DeviceContext.Instance.SteadyState.IsTwoPhase = true;
                DeviceContext.Instance.SteadyState.IsSinglePhase = true;
                DeviceContext.Instance.SteadyState.IsThreePhase = true;
                // Three-phase mode replaces the query with the whole collection and checks every
                // entry, so the count of 3 depends only on the collection holding exactly three
                // phases.
                tmpPhases = DeviceContext.Instance.SteadyState.SyncPhases;
                tmpPhases.ToList().ForEach(x =>
                {
                    x.IsChecked = true;
                });
                if (3 == tmpPhases.Count()) isSetSyncPhase = true;
            }
            // Both branches select and read each checked phase the same way; they differ only in
            // the coupling command sent first.
            if (isSetSyncPhase)
            {
                communicationService.Write("inst:coup all");
                tmpPhases.ToList().ForEach(x =>
                {
                    if (x.IsChecked == true)
                    {
                        int phaseNumber = ((int)x.Phase);
                        communicationService.Write("inst:nsel " + phaseNumber.ToString(System.Globalization.CultureInfo.InvariantCulture));
                        readOperationResult = communicationService.Read(syncPhaseCommand + "?");
                        if (!string.IsNullOrEmpty(readOperationResult.DeviceValue))
                        {
                            // The reply is converted with DoubleParse, not Double.Parse, and an
                            // empty reply leaves the previous SyncPhaseSeq.
                            x.SyncPhaseSeq = DoubleParse(readOperationResult.DeviceValue);
                        }
                    }
                });
            }
            else
            {
                communicationService.Write("inst:coup none");
                tmpPhases.ToList().ForEach(x =>
                {
                    if (x.IsChecked == true)
                    {
                        int phaseNumber = ((int)x.Phase);
                        communicationService.Write("inst:nsel " + phaseNumber.ToString(System.Globalization.CultureInfo.InvariantCulture));
                        readOperationResult = communicationService.Read(syncPhaseCommand + "?");
                        if (!string.IsNullOrEmpty(readOperationResult.DeviceValue))
                        {
                            x.SyncPhaseSeq = DoubleParse(readOperationResult.DeviceValue);
                        }
                    }
                });
            }
        }


        /// <summary>
        /// Reads all phase voltages with one "volt?all" query and splits the reply on commas. For
        /// "120.1,119.8,120.3" the three values go to Phases[0], [1] and [2]; with two values only
        /// the first two phases are set, with one value only Phases[0], and with more than three
        /// nothing is written. An entry that fails to parse is stored as 0, and Phases must hold at
        /// least as many entries as the reply has values.
        /// </summary>
        public void ReadcurrentValuesAll()
        {
            string value = "volt?all";
            readOperationResult = communicationService.Read(value);
            {
                if (!string.IsNullOrEmpty(readOperationResult.DeviceValue) && !readOperationResult.DeviceValue.Contains("No Error"))
                {
                    string[] readVoltGet = readOperationResult.DeviceValue.Split(',');
                    if (readVoltGet.Count() > 1 && readVoltGet.Count() <= 3)
                    {
                        double phaseAVoltage = 0.0;
                        Double.TryParse(readVoltGet[0], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out phaseAVoltage);
                        double phaseBVoltage = 0.0;
                        Double.TryParse(readVoltGet[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out phaseBVoltage);
                        double phaseCVoltage = 0.0;
                        if (readVoltGet.Count() > 2)
                        {
                            Double.TryParse(readVoltGet[2], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out phaseCVoltage);
                        }
                        DeviceContext.Instance.SteadyState.Phases[0].Voltage = phaseAVoltage;
                        DeviceContext.Instance.SteadyState.Phases[1].Voltage = phaseBVoltage;
                        if (readVoltGet.Count() > 2)
                        {
                            DeviceContext.Instance.SteadyState.Phases[2].Voltage = phaseCVoltage;
                        }
                    }
                    else if (readVoltGet.Count() == 1)
                    {
                        double phaseAVoltage = 0.0;
                        Double.TryParse(readVoltGet[0], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out phaseAVoltage);
                        DeviceContext.Instance.SteadyState.Phases[0].Voltage = phaseAVoltage;
                    }
                }
            }
        }
    }
}
