/*
 * Sends sync voltage, sync phase, phase-shift and power-factor settings to the instrument, and
 * reads impedance and power limits back into the shared DeviceContext steady-state model. The
 * write methods share one pattern. A deferred query of checked phases is pruned by phase mode, and
 * the remaining count decides between two paths: coupled channels ("inst:coup all", one write) or
 * uncoupled channels ("inst:coup none", one write per selected phase). After that, each checked
 * phase is selected with "inst:nsel" and read back into its entry. SimuPhaseShiftCal and SimuPfCal
 * convert between power factor and angle, and the phase-shift and power-factor writers use them to
 * send the companion value unless the device is a live SEQUOIA, where ReadPhaseShiftAndPfAll does
 * the read-back. The limit readers only overwrite a Min or Max when the device answers with
 * non-empty text.
 */
using NorveRex.PresentationEntities;
using NorveRex.PresentationEntities.Enums;
using PowerSeries.Communication.Contracts.Exceptions;
using PowerSeries.Core.Mvvm;
using PowerSeries.Services;
using PowerSeries.Services.DeviceConfigurationService;
using System;
using System.Globalization;
using System.Linq;
using System.Windows;

namespace NorveRex.Controller
{
    public partial class ApplicationController : PropertyChangedBase
    {
        /// <summary>
        /// Writes the sync voltage setting to the checked sync phases and stores each phase's
        /// read-back in its SyncVolt.
        /// </summary>
        public void ProcessSyncVoltage()
        {
            ReadOperationResult readOperationResult;
            string syncVoltCommand = "sour:sync:volt";
            // Get checked phases (A=1, B=2, C=3)
            var checkedPhases = DeviceContext.Instance.SteadyState.SyncPhases.Where(x => x.IsChecked);
            // Stays false for any phase mode not handled below, which sends control to the
            // uncoupled path.
            bool isPhaseConfigValid = false;
            // In single phase, phase B is cleared and the setup is valid only if exactly two
            // phases stay checked. For example, A, B and C checked gives 3; B is cleared, Count()
            // re-runs and gives 2.
            if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PowerSeries.Common.Enums.PhaseMode.SinglePhase)
            {
                var phaseBtoDeselect = checkedPhases.FirstOrDefault(x => x.Phase == Phase.B);
                if (phaseBtoDeselect != null)
                {
                    phaseBtoDeselect.IsChecked = false;  // For Sequoia, phase B cannot be ON when the PhaseMode is Single Phase
                }
                if (checkedPhases.Count() == 2) isPhaseConfigValid = true;
            }
            else if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PowerSeries.Common.Enums.PhaseMode.DualPhase)
            {
                // In dual phase, every checked phase other than A is cleared, so only A entries
                // can still be counted. With A unchecked the count is 0, and the uncoupled path
                // runs with nothing to write.
                checkedPhases.Where(x => x.Phase != Phase.A).ToList().ForEach(x => { if (x.IsChecked) { x.IsChecked = false; } });  // For Sequoia, phase A has to be ON when the PhaseMode is Dual Phase
                if (checkedPhases.Count() == 1) isPhaseConfigValid = true;
            }
            else if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PowerSeries.Common.Enums.PhaseMode.ThreePhase)
            {
                // Three phase needs all three checked, and nothing is cleared here.
                if (checkedPhases.Count() == 3) isPhaseConfigValid = true;
            }
            // Invariant culture keeps a decimal point in the command text whatever the UI locale,
            // so 120.5 is sent as "120.5" and never as "120,5".
            string strSyncVoltValue = DeviceContext.Instance.SteadyState.SyncSettingsVoltageVal.CurrentValue.ToString(CultureInfo.InvariantCulture);
            // In the coupled path a single write reaches all channels, and then each phase is only
            // selected and queried.
            if (isPhaseConfigValid)
            {
                communicationService.Write("inst:coup all");
                var strCmd = syncVoltCommand + " " + strSyncVoltValue;
                communicationService.Write(strCmd);
                // ToList snapshots the checked set before looping. Each phase is selected by its
                // numeric enum value before the query, so the reply belongs to that phase.
                checkedPhases.ToList().ForEach((x) =>
                {
                    if (x.IsChecked)
                    {
                        communicationService.Write("inst:nsel " + ((int)x.Phase).ToString(CultureInfo.InvariantCulture));
                        readOperationResult = communicationService.Read(syncVoltCommand + "?");
                        // An empty reply leaves the stored SyncVolt unchanged.
                        if (!string.IsNullOrEmpty(readOperationResult.DeviceValue)) x.SyncVolt = DoubleParse(readOperationResult.DeviceValue);
                    }
                });
            }
            else
            {
                //In any other case, Apply the individual phase with individual sync volts
                communicationService.Write("inst:coup none");
                // In the uncoupled path each checked phase is selected, written and read back in
                // turn, so the same value is sent once per phase. With no phase checked, only the
                // coupling command goes out.
                checkedPhases.ToList().ForEach((x) =>
                {
                    if (x.IsChecked)
                    {
                        communicationService.Write("inst:nsel " + ((int)x.Phase).ToString(CultureInfo.InvariantCulture));
                        var strCmd = syncVoltCommand + " " + strSyncVoltValue;
                        communicationService.Write(strCmd);
                        readOperationResult = communicationService.Read(syncVoltCommand + "?");
                        if (!string.IsNullOrEmpty(readOperationResult.DeviceValue)) x.SyncVolt = DoubleParse(readOperationResult.DeviceValue);
                    }
                });
            }
        }
        /// <summary>
        /// Same flow as ProcessSyncVoltage, but sends the value from SyncSettingsPhaseVal and
        /// stores the read-backs in SyncPhaseSeq.
        /// </summary>
        public void ProcessSyncPhase()
        {
            ReadOperationResult readOperationResult;
            string syncPhaseCommand = "sour:sync:phas";
            // Get checked phases (A=1, B=2, C=3)
            var checkedPhases = DeviceContext.Instance.SteadyState.SyncPhases.Where(x => x.IsChecked);
            bool isPhaseConfigValid = false;
            if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PowerSeries.Common.Enums.PhaseMode.SinglePhase)
            {
                var phaseBtoDeselect = checkedPhases.FirstOrDefault(x => x.Phase == Phase.B);
                if (phaseBtoDeselect != null)
                {
                    phaseBtoDeselect.IsChecked = false;  // For Sequoia, phase B cannot be ON when the PhaseMode is Single Phase
                }
                if (checkedPhases.Count() == 2) isPhaseConfigValid = true;
            }
            else if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PowerSeries.Common.Enums.PhaseMode.DualPhase)
            {
                checkedPhases.Where(x => x.Phase != Phase.A).ToList().ForEach(x => { if (x.IsChecked) { x.IsChecked = false; } });  // For Sequoia, phase A has to be ON when the PhaseMode is Dual Phase
                if (checkedPhases.Count() == 1) isPhaseConfigValid = true;
            }
            else if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PowerSeries.Common.Enums.PhaseMode.ThreePhase)
            {
                if (checkedPhases.Count() == 3) isPhaseConfigValid = true;
            }
            // Formatted with invariant culture so the decimal separator sent to the device is
            // always a point.
            string strSyncPhaseValue = DeviceContext.Instance.SteadyState.SyncSettingsPhaseVal.CurrentValue.ToString(CultureInfo.InvariantCulture);
            if (isPhaseConfigValid)
            {
                // In the coupled path a single write applies the value to every channel before the
                // per-phase read-back.
                communicationService.Write("inst:coup all");
                var strCmd = syncPhaseCommand + " " + strSyncPhaseValue;
                communicationService.Write(strCmd);
                checkedPhases.ToList().ForEach((x) =>
                {
                    if (x.IsChecked)
                    {
                        communicationService.Write("inst:nsel " + ((int)x.Phase).ToString(CultureInfo.InvariantCulture));
                        readOperationResult = communicationService.Read(syncPhaseCommand + "?");
                        // An empty reply leaves SyncPhaseSeq as it was.
                        if (!string.IsNullOrEmpty(readOperationResult.DeviceValue)) x.SyncPhaseSeq = DoubleParse(readOperationResult.DeviceValue);
                    }
                });
            }
            else
            {
                communicationService.Write("inst:coup none");
                // In the uncoupled path each checked phase is selected, written and queried in
                // turn.
                checkedPhases.ToList().ForEach((x) =>
                {
                    if (x.IsChecked)
                    {
                        var intPhase = (int)x.Phase;
                        communicationService.Write("inst:nsel " + intPhase.ToString(CultureInfo.InvariantCulture));
                        var strCmd = syncPhaseCommand + " " + strSyncPhaseValue;
                        communicationService.Write(strCmd);
                        readOperationResult = communicationService.Read(syncPhaseCommand + "?");
                        if (!string.IsNullOrEmpty(readOperationResult.DeviceValue)) x.SyncPhaseSeq = DoubleParse(readOperationResult.DeviceValue);
                        //In any other case, Apply the individual phase with individual sync phase
                    }
                });
            }
        }
        /// <summary>
        /// Reads the impedance lower and upper limits as comma-separated lists and stores them in
        /// the resistive, inductive and capacitive load ranges. Min is read before Max, and each is
        /// skipped when the reply is empty.
        /// </summary>
        public void UpdateRLCLimits()
        {
            ReadOperationResult readOperationResult = communicationService.Read("imp?min");
            if (!string.IsNullOrEmpty(readOperationResult.DeviceValue))
            {
                // Split always returns at least one element, so the branches below cover one, two
                // or three fields. A reply with more than three fields changes nothing.
                string[] limitValue = readOperationResult.DeviceValue.Split(',');
                // Two or three fields are taken in the order R, L, C. For example, "10,0.5,2" sets
                // ResistiveLoad.Min 10, InductiveLoad.Min 0.5 and CapacitiveLoad.Min 2, while
                // "10,0.5" leaves CapacitiveLoad.Min as it was.
                if (limitValue.Count() > 1 && limitValue.Count() <= 3)
                {
                    // The TryParse result is ignored, so a field that is not a number under
                    // invariant culture becomes 0 and is still stored as the limit.
                    double.TryParse(limitValue[0], NumberStyles.Float, CultureInfo.InvariantCulture, out double rLow);
                    double.TryParse(limitValue[1], NumberStyles.Float, CultureInfo.InvariantCulture, out double lLow);
                    DeviceContext.Instance.SteadyState.ResistiveLoad.Min = rLow;
                    DeviceContext.Instance.SteadyState.InductiveLoad.Min = lLow;
                    if (limitValue.Count() > 2)
                    {
                        double.TryParse(limitValue[2], NumberStyles.Float, CultureInfo.InvariantCulture, out double cLow);
                        DeviceContext.Instance.SteadyState.CapacitiveLoad.Min = cLow;
                    }
                }
                else if (limitValue.Count() == 1)
                {
                    // A single field sets only the resistive bound. For example, "5" sets
                    // ResistiveLoad.Min to 5 and leaves the other loads alone.
                    double.TryParse(limitValue[0], NumberStyles.Float, CultureInfo.InvariantCulture, out double rLow);
                    DeviceContext.Instance.SteadyState.ResistiveLoad.Min = rLow;
                }
            }
            // Same parsing for the upper limits; here rLow, lLow and cLow hold the values stored
            // into Max.
            readOperationResult = communicationService.Read("imp?max");
            if (!string.IsNullOrEmpty(readOperationResult.DeviceValue))
            {
                string[] limitValue = readOperationResult.DeviceValue.Split(',');
                if (limitValue.Count() > 1 && limitValue.Count() <= 3)
                {
                    double.TryParse(limitValue[0], NumberStyles.Float, CultureInfo.InvariantCulture, out double rLow);
                    double.TryParse(limitValue[1], NumberStyles.Float, CultureInfo.InvariantCulture, out double lLow);
                    DeviceContext.Instance.SteadyState.ResistiveLoad.Max = rLow;
                    DeviceContext.Instance.SteadyState.InductiveLoad.Max = lLow;
                    if (limitValue.Count() > 2)
                    {
                        double.TryParse(limitValue[2], NumberStyles.Float, CultureInfo.InvariantCulture, out double cLow);
                        DeviceContext.Instance.SteadyState.CapacitiveLoad.Max = cLow;
                    }
                }
                else if (limitValue.Count() == 1)
                {
                    // A single-field reply sets only ResistiveLoad.Max.
                    double.TryParse(limitValue[0], NumberStyles.Float, CultureInfo.InvariantCulture, out double rLow);
                    DeviceContext.Instance.SteadyState.ResistiveLoad.Max = rLow;
                }
            }
        }
        /// <summary>
        /// Reads the active and reactive power minimum and maximum in four separate queries. An
        /// empty reply leaves that bound unchanged.
        /// </summary>
        public void UpdateEloadPowerLimits()
        {
            ReadOperationResult readOperationResult = communicationService.Read("sour:pow:real? min");
            if (!string.IsNullOrEmpty(readOperationResult.DeviceValue))
            {
                // double.Parse throws FormatException on non-numeric text, which ends the method
                // and leaves the later bounds unread.
                DeviceContext.Instance.SteadyState.ActivePower.Min = double.Parse(readOperationResult.DeviceValue, CultureInfo.InvariantCulture);
            }
            readOperationResult = communicationService.Read("sour:pow:real? max");
            if (!string.IsNullOrEmpty(readOperationResult.DeviceValue))
            {
                DeviceContext.Instance.SteadyState.ActivePower.Max = double.Parse(readOperationResult.DeviceValue, CultureInfo.InvariantCulture);
            }
            readOperationResult = communicationService.Read("sour:pow:reac? min");
            if (!string.IsNullOrEmpty(readOperationResult.DeviceValue))
            {
                DeviceContext.Instance.SteadyState.ReactivePower.Min = double.Parse(readOperationResult.DeviceValue, CultureInfo.InvariantCulture);
            }
            readOperationResult = communicationService.Read("sour:pow:reac? max");
            if (!string.IsNullOrEmpty(readOperationResult.DeviceValue))
            {
                DeviceContext.Instance.SteadyState.ReactivePower.Max = double.Parse(readOperationResult.DeviceValue, CultureInfo.InvariantCulture);
            }
        }
        /// <summary>
        /// Converts a power factor to a phase angle in degrees: acos of |PF| in radians, converted
        /// to degrees, given the sign of the PF and rounded to two decimals. For example, "0.5"
        /// gives 60 and returns "60", and "-0.866" gives about 30.0029, rounds to 30 and returns
        /// "-30". A magnitude above 1 makes Math.Acos return NaN, so the result is "NaN", and
        /// non-numeric text throws FormatException.
        /// </summary>
        public string SimuPhaseShiftCal(string PfValue)
        {
            double returnValue = 0.0;
            returnValue = Math.Acos(Math.Abs(Double.Parse(PfValue, CultureInfo.InvariantCulture))) * 180 / Math.PI;
            // The sign is applied separately because acos of a value from 0 to 1 always lies
            // between 0 and 90 degrees.
            if (Double.Parse(PfValue, CultureInfo.InvariantCulture) < 0)
                returnValue = -1 * returnValue;
            returnValue = Math.Round(returnValue, 2);
            return returnValue.ToString(CultureInfo.InvariantCulture);
        }
        /// <summary>
        /// Converts an angle in degrees to a power factor: cos of |angle|, given the sign of the
        /// angle and rounded to six decimals. For example, "60" gives 0.5000000000000001, which
        /// rounds to 0.5 and returns "0.5", and "-60" returns "-0.5". The rounding removes such
        /// floating-point tails before the text is used in a command.
        /// </summary>
        public string SimuPfCal(string strPhaseShiftValue)
        {
            double returnValue = 0.0;
            returnValue = Math.Cos((Math.Abs(Double.Parse(strPhaseShiftValue, CultureInfo.InvariantCulture)) * Math.PI) / 180);
            // Cosine is even, so the sign must be applied here for a negative angle to give a
            // negative PF, matching SimuPhaseShiftCal.
            if (Double.Parse(strPhaseShiftValue, CultureInfo.InvariantCulture) < 0)
                returnValue = -1 * returnValue;
            returnValue = Math.Round(returnValue, 6);
            return returnValue.ToString(CultureInfo.InvariantCulture);
        }
        /// <summary>
        /// Writes the phase-shift setting to the checked load phases (Phases, not SyncPhases) and
        /// reads back both phase shift and power factor. Phase validity is decided the same way as
        /// in the sync methods.
        /// </summary>
        public void ProcessPhaseShiftLimit()
        {
            ReadOperationResult readOperationResult;
            string phaseShiftCommand = "curr:phase";
            string pfCommand = "curr:pf";
            // A deferred query, so Count() below sees phases unchecked by the mode rules.
            var checkedPhases = DeviceContext.Instance.SteadyState.Phases.Where(x => x.IsChecked);
            bool isPhaseConfigValid = false;
            if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PowerSeries.Common.Enums.PhaseMode.SinglePhase)
            {
                var phaseBtoDeselect = checkedPhases.FirstOrDefault(x => x.Phase == Phase.B);
                if (phaseBtoDeselect != null)
                {
                    phaseBtoDeselect.IsChecked = false;  // For Sequoia, phase B cannot be ON when the PhaseMode is Single Phase
                }
                if (checkedPhases.Count() == 2) isPhaseConfigValid = true;
            }
            else if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PowerSeries.Common.Enums.PhaseMode.DualPhase)
            {
                checkedPhases.Where(x => x.Phase != Phase.A).ToList().ForEach(x => { if (x.IsChecked) { x.IsChecked = false; } });  // For Sequoia, phase A has to be ON when the PhaseMode is Dual Phase
                if (checkedPhases.Count() == 1) isPhaseConfigValid = true;
            }
            else if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PowerSeries.Common.Enums.PhaseMode.ThreePhase)
            {
                if (checkedPhases.Count() == 3) isPhaseConfigValid = true;
            }
            // The same invariant-culture text is used in the command and as input to SimuPfCal,
            // which parses it with invariant culture too.
            string strPhaseShiftValue = DeviceContext.Instance.SteadyState.PhaseShiftVal.CurrentValue.ToString(CultureInfo.InvariantCulture);
            // The product range, together with the live connection status, chooses between
            // read-back through ReadPhaseShiftAndPfAll and the per-phase path that also writes a
            // computed PF.
            string DeviceName = DeviceDescriptionController.GetCurrentDeviceModel().ProductRangeID;

            if (isPhaseConfigValid)
            {
                // In the coupled path the angle is written once for all channels.
                communicationService.Write("inst:coup all");
                var strCmd = phaseShiftCommand + " " + strPhaseShiftValue;
                communicationService.Write(strCmd);
                // For a live SEQUOIA no companion power factor is written here;
                // ReadPhaseShiftAndPfAll follows directly.
                if (DeviceName.ToUpperInvariant() == "SEQUOIA" && DeviceContext.Instance.DeviceConnectionStatus.ConnectionStatus == DeviceConnectionStatusMode.Live)
                {
                    ReadPhaseShiftAndPfAll();
                }
                else
                {
                    // Otherwise the matching PF is computed from the same angle, so 60 becomes
                    // "curr:pf 0.5", and it is sent through WriteWithoutUpdatingBusMonitor instead
                    // of Write.
                    var strPfCmd = pfCommand + " " + SimuPfCal(strPhaseShiftValue);
                    communicationService.WriteWithoutUpdatingBusMonitor(strPfCmd);
                    // Each checked phase is selected, and then PhaseShift and PowerFactor are
                    // refreshed from the replies. An empty reply leaves that value unchanged.
                    checkedPhases.ToList().ForEach((x) =>
                    {
                        if (x.IsChecked)
                        {
                            communicationService.Write("inst:nsel " + ((int)x.Phase).ToString(CultureInfo.InvariantCulture));
                            readOperationResult = communicationService.Read(phaseShiftCommand + "?");
                            if (!string.IsNullOrEmpty(readOperationResult.DeviceValue)) x.PhaseShift = DoubleParse(readOperationResult.DeviceValue);
                            readOperationResult = communicationService.Read(pfCommand + "?");
                            if (!string.IsNullOrEmpty(readOperationResult.DeviceValue)) x.PowerFactor = DoubleParse(readOperationResult.DeviceValue);
                        }
                    });
                }
            }
            else
            {
                // In the uncoupled path values go to each checked phase separately.
                communicationService.Write("inst:coup none");
                if (DeviceName.ToUpperInvariant() == "SEQUOIA" && DeviceContext.Instance.DeviceConnectionStatus.ConnectionStatus == DeviceConnectionStatusMode.Live)
                {
                    // The per-phase writes run synchronously on the application dispatcher thread.
                    // ReadPhaseShiftAndPfAll starts only after Invoke returns, so every write is
                    // finished before the read-back.
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        checkedPhases.ToList().ForEach((x) =>
                        {
                            if (x.IsChecked)
                            {
                                communicationService.Write("inst:nsel " + ((int)x.Phase).ToString(CultureInfo.InvariantCulture));
                                var strCmd = phaseShiftCommand + " " + strPhaseShiftValue;
                                communicationService.Write(strCmd);
                            }
                        });
                    }));
                    ReadPhaseShiftAndPfAll();
                }
                else
                {
                    // Per phase: select, write the angle and read it back, then write and read the
                    // computed PF. The PF write always follows the angle write for the same
                    // selected phase.
                    checkedPhases.ToList().ForEach((x) =>
                    {
                        if (x.IsChecked)
                        {
                            communicationService.Write("inst:nsel " + ((int)x.Phase).ToString(CultureInfo.InvariantCulture));
                            var strCmd = phaseShiftCommand + " " + strPhaseShiftValue;
                            communicationService.Write(strCmd);
                            readOperationResult = communicationService.Read(phaseShiftCommand + "?");
                            if (!string.IsNullOrEmpty(readOperationResult.DeviceValue)) x.PhaseShift = DoubleParse(readOperationResult.DeviceValue);
                            var strPfCmd = pfCommand + " " + SimuPfCal(strPhaseShiftValue);
                            communicationService.WriteWithoutUpdatingBusMonitor(strPfCmd);
                            readOperationResult = communicationService.Read(pfCommand + "?");
                            if (!string.IsNullOrEmpty(readOperationResult.DeviceValue)) x.PowerFactor = DoubleParse(readOperationResult.DeviceValue);
                        }
                    });
                }
            }
        }
        /// <summary>
        /// Writes the power-factor setting to the checked load phases and reads back PF and phase
        /// shift. It mirrors ProcessPhaseShiftLimit with the roles swapped, taking the companion
        /// angle from SimuPhaseShiftCal.
        /// </summary>
        public void ProcessPowerFactor()
        {
            ReadOperationResult readOperationResult;
            string Command = "curr:pf";
            string PhaseShiftCmd = "curr:phase";
            var checkedPhases = DeviceContext.Instance.SteadyState.Phases.Where(x => x.IsChecked);
            bool isPhaseConfigValid = false;
            if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PowerSeries.Common.Enums.PhaseMode.SinglePhase)
            {
                var phaseBtoDeselect = checkedPhases.FirstOrDefault(x => x.Phase == Phase.B);
                if (phaseBtoDeselect != null)
                {
                    phaseBtoDeselect.IsChecked = false;  // For Sequoia, phase B cannot be ON when the PhaseMode is Single Phase
                }
                if (checkedPhases.Count() == 2) isPhaseConfigValid = true;
            }
            else if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PowerSeries.Common.Enums.PhaseMode.DualPhase)
            {
                checkedPhases.Where(x => x.Phase != Phase.A).ToList().ForEach(x => { if (x.IsChecked) { x.IsChecked = false; } });  // For Sequoia, phase A has to be ON when the PhaseMode is Dual Phase
                if (checkedPhases.Count() == 1) isPhaseConfigValid = true;
            }
            else if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PowerSeries.Common.Enums.PhaseMode.ThreePhase)
            {
                if (checkedPhases.Count() == 3) isPhaseConfigValid = true;
            }
            // The value passes through text, TryParse and rounding to six decimals before it is
            // sent, so 0.86602540 becomes "0.866025". If the text does not parse, DPF stays 0 and
            // "0" is sent.
            string strValue = DeviceContext.Instance.SteadyState.PowerFactor.CurrentValue.ToString(CultureInfo.InvariantCulture);

            var DPF = 0.0;
            double.TryParse(strValue, NumberStyles.Float, CultureInfo.InvariantCulture, out DPF);
            DPF = Math.Round(DPF, 6);
            strValue = DPF.ToString(CultureInfo.InvariantCulture);
            string DeviceName = DeviceDescriptionController.GetCurrentDeviceModel().ProductRangeID;

            if (isPhaseConfigValid)
            {
                communicationService.Write("inst:coup all");
                var strCmd = Command + " " + strValue;
                // In the coupled path one PF write covers all channels.
                communicationService.Write(strCmd);
                if (DeviceName.ToUpperInvariant() == "SEQUOIA" && DeviceContext.Instance.DeviceConnectionStatus.ConnectionStatus == DeviceConnectionStatusMode.Live)
                {
                    ReadPhaseShiftAndPfAll();
                }
                else
                {
                    // For a device that is not a live SEQUOIA, the matching angle is derived from
                    // the rounded PF, so "0.5" gives "curr:phase 60".
                    var strPhaseShiftCmd = PhaseShiftCmd + " " + SimuPhaseShiftCal(strValue);
                    communicationService.WriteWithoutUpdatingBusMonitor(strPhaseShiftCmd);
                    checkedPhases.ToList().ForEach((x) =>
                    {
                        if (x.IsChecked)
                        {
                            communicationService.Write("inst:nsel " + ((int)x.Phase).ToString(CultureInfo.InvariantCulture));
                            // PF is read before phase shift, and empty replies keep the stored
                            // values.
                            readOperationResult = communicationService.Read(Command + "?");
                            if (!string.IsNullOrEmpty(readOperationResult.DeviceValue)) x.PowerFactor = DoubleParse(readOperationResult.DeviceValue);
                            readOperationResult = communicationService.Read(PhaseShiftCmd + "?");
                            if (!string.IsNullOrEmpty(readOperationResult.DeviceValue)) x.PhaseShift = DoubleParse(readOperationResult.DeviceValue);
                        }
                    });
                }
            }
            else
            {
                communicationService.Write("inst:coup none");
                if (DeviceName.ToUpperInvariant() == "SEQUOIA" && DeviceContext.Instance.DeviceConnectionStatus.ConnectionStatus == DeviceConnectionStatusMode.Live)
                {
                    // The writes run synchronously on the dispatcher thread and finish before
                    // ReadPhaseShiftAndPfAll runs.
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        checkedPhases.ToList().ForEach((x) =>
                        {
                            if (x.IsChecked)
                            {
                                communicationService.Write("inst:nsel " + ((int)x.Phase).ToString(CultureInfo.InvariantCulture));
                                var strCmd = Command + " " + strValue;
                                communicationService.Write(strCmd);
                            }
                        });
                    }));
                    ReadPhaseShiftAndPfAll();
                }
                else
                {
                    // Per phase: select, write the PF and read it back, then write and read the
                    // derived angle for that same phase.
                    checkedPhases.ToList().ForEach((x) =>
                    {
                        if (x.IsChecked)
                        {
                            communicationService.Write("inst:nsel " + ((int)x.Phase).ToString(CultureInfo.InvariantCulture));
                            var strCmd = Command + " " + strValue;
                            communicationService.Write(strCmd);
                            readOperationResult = communicationService.Read(Command + "?");
                            if (!string.IsNullOrEmpty(readOperationResult.DeviceValue)) x.PowerFactor = DoubleParse(readOperationResult.DeviceValue);
                            var strPhaseShiftCmd = PhaseShiftCmd + " " + SimuPhaseShiftCal(strValue);
                            communicationService.WriteWithoutUpdatingBusMonitor(strPhaseShiftCmd);
                            readOperationResult = communicationService.Read(PhaseShiftCmd + "?");
                            if (!string.IsNullOrEmpty(readOperationResult.DeviceValue)) x.PhaseShift = DoubleParse(readOperationResult.DeviceValue);
                        }
                    });
                }
            }
        }
    }
} //end of namespace
