/*
 * Works out the bounds the power settings view model enforces for current, OVP, sync settings and
 * Eload parameters. ReadPonsLimits is the entry point. After a fixed pause it sets the OVP bounds
 * from the voltage range labels. When an operating mode string is present it queries the sync and
 * Eload limits from the device, and it then rescales the current limit for the checked phase
 * wiring. Device replies arrive as text from communicationService.Read and are parsed with the
 * invariant culture, and for most queries a failed, empty or "No Error" reply leaves the previous
 * bound in place. Eload limits are cached in EloadLimits, so a call given a phase mode reuses
 * whatever the last device query stored.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using NorveRex.Controller;
using NorveRex.PresentationEntities;
using PowerSeries.Common.Enums;
using PowerSeries.Communication.Contracts.Exceptions;
using PowerSeries.Services;
using PowerSeries.UiPlugin.Core;
using System.Threading;


namespace NorveRex.Views
{
    public partial class PowerSettingsViewController : IViewController
    {
        /// <summary>
        /// Sets CurrentLimitRange.Max by scaling the device current maximum for the chosen wiring
        /// against DeviceContext's phase count, then re-applies the voltage and current limit
        /// against the new bounds. voltageRange is accepted but not read here.
        /// </summary>
        private void ChangeCurrentLimit(OptionItem<VoltageRangeMode> voltageRange, OptionItem<PONSPhaseMode> phaseMode)
        {
            // When this provider value is null the whole method does nothing, so the range,
            // voltage and current limit all keep their old values.
            if (DeviceSettingProvider.Instance.MaxCurrentAtVoltagePercentage != null)
            {
                // Starting value before any scaling, taken from the steady-state current maximum
                // in DeviceContext.
                double current = DeviceContext.Instance.SteadyState.Current.Max;

                 if(phaseMode!= null)
                 {

                    // In Series wiring the maximum is multiplied by the number of phases. A phase
                    // mode that matches none of the three branches leaves current unscaled and
                    // unrounded.
                    if (phaseMode.Value == PONSPhaseMode.Series)
                    {
                        if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.ThreePhases)
                        {
                            // Example: a maximum of 10.4 becomes Math.Round(31.2) = 31.
                            current = Math.Round(current * 3);                        
                        }
                        else if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.TwoPhases)
                        {
                            current = Math.Round(current * 2);                    
                        }
                        else if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.SinglePhase)
                        {
                            current = Math.Round(current);                        
                        }
                    }
                    else if (phaseMode.Value == PONSPhaseMode.Split)
                    {
                       // In Split wiring three and two phases keep the maximum as is (only
                       // rounded), and single phase halves it.
                       if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.ThreePhases)
                        {
                            current = Math.Round(current * 1);
                        }
                       else if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.TwoPhases)
                       {
                           current = Math.Round(current);                     
                       }
                       else if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.SinglePhase)
                       {
                           // Math.Round uses round-half-to-even by default, so a maximum of 5
                           // gives 2.5, which rounds to 2, not 3.
                           current = Math.Round(current / 2);                        
                       }
                   }
                    else if (phaseMode.Value == PONSPhaseMode.Parallel)
                    {
                        // In Parallel wiring three phases keep the maximum, and single phase
                        // divides it by three, e.g. 10 gives Math.Round(3.33) = 3.
                        if(DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.ThreePhases)
                        {
                            current = Math.Round(current);
                        }
                        else if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.TwoPhases)
                       {
                           current = Math.Round(current * 0);                      
                       }
                       else if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.SinglePhase)
                        {
                            current = Math.Round(current / 3);                        
                        }
                    }                                        
                 }       
                 
                // Written before the voltage and current limit are re-applied below, so the checks
                // that follow compare against the new maximum.
                viewModel.CurrentLimitRange.Max = current;

                // Marks the following Voltage assignments as coming from code rather than the
                // user. It is set back to FromUI afterwards, so the two assignments must stay in
                // this order around the block.
                IsUserActionForVoltageChange = UserActionValue.FromCode;
                // Only after a voltage or range mode change is the voltage clamped down to
                // VoltageLimit.Max; otherwise it is re-assigned unchanged.
                if (IsVoltageOrRangeModeChanged)
                {

                    if (viewModel.Voltage > viewModel.VoltageLimit.Max)
                    {
                        viewModel.Voltage = viewModel.VoltageLimit.Max;
                    }
                    else
                    {
                        // Re-assigning the same value sends it back through the Voltage setter, so
                        // it is handled again under the FromCode flag.
                        viewModel.Voltage = viewModel.Voltage;
                    }
                }
                else
                {
                    viewModel.Voltage = viewModel.Voltage;
                }
                IsUserActionForVoltageChange = UserActionValue.FromUI;
                
                // A current limit above the new maximum is reset to 0, not clamped to the maximum.
                // For example, a limit of 40 against a maximum of 31 becomes 0.
                if (viewModel.CurrentLimit >
                    viewModel.CurrentLimitRange.Max)
                {
                    viewModel.CurrentLimit = 0;
                }
                else
                {
                    // Within range, the value is re-assigned so that it passes through the
                    // CurrentLimit setter again.
                    viewModel.CurrentLimit = viewModel.CurrentLimit;
                }
            }
        }

        /// <summary>
        /// Sets the OVP bounds for both voltage ranges to 0 up to 115% of the range's label value.
        /// For example, an LRange label of "100" gives a maximum of about 115.
        /// </summary>
        private void UpdateOVPMinAndMax()
        {
            viewModel.OvpLrangeLimits.Min = 0;
            // Both LRange and HRange entries must exist and their Text must parse as a number in
            // the current culture, or the lookup or double.Parse throws.
            var vod = viewModel.VoltageRanges.FirstOrDefault(X => X.Value == VoltageRangeMode.LRange);
            viewModel.OvpLrangeLimits.Max = double.Parse(vod.Text) * 1.15;
            viewModel.OvpHrangeLimits.Min = 0;
            vod = viewModel.VoltageRanges.FirstOrDefault(X => X.Value == VoltageRangeMode.HRange);
            viewModel.OvpHrangeLimits.Max = double.Parse(vod.Text) * 1.15;
        }
        
        /// <summary>
        /// Queries the minimum and then the maximum of sync voltage, phase and frequency, one
        /// device read each. Each bound is written only when its own read is accepted, so one
        /// failed query leaves only that bound stale.
        /// </summary>
        private void UpdateSyncSettingsLimits()
        {
            var command = "PONS:SYNC:VOLT? MIN";
            var resultSend = communicationService.Read(command);
            // A reply is accepted only if the read succeeded, the text is non-empty and it does
            // not contain "No Error". An accepted reply that is not a number makes double.Parse
            // throw.
            if (resultSend.IsOperationSuccessful && !string.IsNullOrEmpty(resultSend.DeviceValue) && !resultSend.DeviceValue.Contains("No Error"))
            {
                viewModel.SyncVoltage.Min =
                    double.Parse(resultSend.DeviceValue, CultureInfo.InvariantCulture);
            }
            
              command = "PONS:SYNC:PHAS? MIN";
              resultSend = communicationService.Read(command);
              if (resultSend.IsOperationSuccessful && !string.IsNullOrEmpty(resultSend.DeviceValue) && !resultSend.DeviceValue.Contains("No Error"))
              {           
                viewModel.SyncPhase.Min =
                    double.Parse(resultSend.DeviceValue, CultureInfo.InvariantCulture);    
              }

            command = "PONS:SYNC:FREQ? MIN";
            resultSend = communicationService.Read(command);
            if (resultSend.IsOperationSuccessful && !string.IsNullOrEmpty(resultSend.DeviceValue) && !resultSend.DeviceValue.Contains("No Error"))
            {              
                viewModel.SyncFreq.Min =
                    double.Parse(resultSend.DeviceValue, CultureInfo.InvariantCulture);
            }

             command = "PONS:SYNC:VOLT? MAX";
             resultSend = communicationService.Read(command);
             if (resultSend.IsOperationSuccessful && !string.IsNullOrEmpty(resultSend.DeviceValue) && !resultSend.DeviceValue.Contains("No Error"))
             {
                 viewModel.SyncVoltage.Max =
                     double.Parse(resultSend.DeviceValue, CultureInfo.InvariantCulture);
             }
             
            command = "PONS:SYNC:PHAS? MAX";
            resultSend = communicationService.Read(command);
            if (resultSend.IsOperationSuccessful && !string.IsNullOrEmpty(resultSend.DeviceValue) && !resultSend.DeviceValue.Contains("No Error"))
            {
                viewModel.SyncPhase.Max =
                    double.Parse(resultSend.DeviceValue, CultureInfo.InvariantCulture);
            }


             command = "PONS:SYNC:FREQ? MAX";
             resultSend = communicationService.Read(command);
             if (resultSend.IsOperationSuccessful && !string.IsNullOrEmpty(resultSend.DeviceValue) && !resultSend.DeviceValue.Contains("No Error"))
             {
                 viewModel.SyncFreq.Max =
                     double.Parse(resultSend.DeviceValue, CultureInfo.InvariantCulture);
             }
        }

        /// <summary>
        /// Fills the view model's resistive, inductive, capacitive, active and reactive power
        /// bounds. Given a phase mode, it uses the cached EloadLimits. Given null, it first
        /// refreshes that cache from the device and then resolves the checked phase mode itself.
        /// </summary>
        private void UpdateEloadParameterLimits(OptionItem<PONSPhaseMode> phaseMode)
        {
            // All ten bounds start at 0 and are overwritten from EloadLimits in either branch.
            double max=0, min=0, IndMax=0, IndMin=0, CapMax=0, CapMin=0, ActPowMax=0, ActPowMin=0, RactPowMax =0, RactPowMin = 0;
            // This branch makes no device reads, so its values are only as recent as the last call
            // made with null.
            if(phaseMode!=null)
            {
                max = EloadLimits.ResistanceMaxQ;
                min = EloadLimits.ResistanceMinQ;
                IndMax = EloadLimits.InductanceMaxQ;
                IndMin = EloadLimits.InductanceMinQ;
                CapMax = EloadLimits.CapacitanceMaxQ;
                CapMin = EloadLimits.CapacitanceMinQ;
                ActPowMax = EloadLimits.ActivePowerMaxQ;
                ActPowMin = EloadLimits.ActivePowerMinQ;
                RactPowMax = EloadLimits.ReactivePowerMaxQ;
                RactPowMin = EloadLimits.ReactivePowerMinQ;
            }
            else 
            {
                // The impedance queries check only for a non-empty reply, not
                // IsOperationSuccessful or "No Error" as the power queries below do.
                var ReadResult = communicationService.Read("pons:imp?min");
                if (!string.IsNullOrEmpty(ReadResult.DeviceValue))
                {
                    var options = ReadResult.DeviceValue.Split(new char[] {','});
                    // The reply must have two or three comma-separated fields. Index 2 is read
                    // only when present; otherwise the cached capacitance limit is kept.
                    if (options.Count() > 1 && options.Count() <= 3)
                    {
                        // If a field fails to parse, TryParse sets its out value to 0, so a
                        // malformed resistance or inductance field stores 0 in the cache.
                        double Res; double.TryParse(options[0], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out Res);
                        double Ind; double.TryParse(options[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out Ind);
                        double Cap = EloadLimits.CapacitanceMinQ;
                        // An unparseable third field also leaves Cap at 0, not at the cached value
                        // it started with.
                        if (options.Count() > 2) double.TryParse(options[2], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out Cap);

                        // The cache is written even when the new values are 0, so later calls
                        // given a phase mode see them.
                        EloadLimits.ResistanceMinQ = Res;
                        EloadLimits.InductanceMinQ = Ind;
                        EloadLimits.CapacitanceMinQ = Cap;
                    }
                }

                ReadResult = communicationService.Read("pons:imp?max");
                if (!string.IsNullOrEmpty(ReadResult.DeviceValue))
                {
                    var options = ReadResult.DeviceValue.Split(new char[] { ',' });
                    if (options.Count() > 1 && options.Count() <= 3)
                    {
                        double Res; double.TryParse(options[0], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out Res);
                        double Ind; double.TryParse(options[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out Ind);
                        double Cap = EloadLimits.CapacitanceMaxQ;
                        if (options.Count() > 2) double.TryParse(options[2], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out Cap);

                        EloadLimits.ResistanceMaxQ = Res;
                        EloadLimits.InductanceMaxQ = Ind;
                        EloadLimits.CapacitanceMaxQ = Cap;
                    }
                }

                // The power limits follow the same acceptance test as the sync queries. A rejected
                // reply keeps the cached value, which is then loaded below.
                var command = "PONS:POW:REAL? MIN";
                ReadResult = communicationService.Read(command);
                if (ReadResult.IsOperationSuccessful && !string.IsNullOrEmpty(ReadResult.DeviceValue) && !ReadResult.DeviceValue.Contains("No Error"))
                {
                    EloadLimits.ActivePowerMinQ = double.Parse(ReadResult.DeviceValue, CultureInfo.InvariantCulture);
                }

                command = "PONS:POW:REAC? MIN";
                ReadResult = communicationService.Read(command);
                if (ReadResult.IsOperationSuccessful && !string.IsNullOrEmpty(ReadResult.DeviceValue) && !ReadResult.DeviceValue.Contains("No Error"))
                {
                    EloadLimits.ReactivePowerMinQ =double.Parse(ReadResult.DeviceValue, CultureInfo.InvariantCulture);   
                 }
                
                command = "PONS:POW:REAL? MAX";
                ReadResult = communicationService.Read(command);
                if (ReadResult.IsOperationSuccessful && !string.IsNullOrEmpty(ReadResult.DeviceValue) && !ReadResult.DeviceValue.Contains("No Error"))
                {
                    EloadLimits.ActivePowerMaxQ = double.Parse(ReadResult.DeviceValue, CultureInfo.InvariantCulture);
                }

                command = "PONS:POW:REAC? MAX";
                ReadResult = communicationService.Read(command);
                if (ReadResult.IsOperationSuccessful && !string.IsNullOrEmpty(ReadResult.DeviceValue) && !ReadResult.DeviceValue.Contains("No Error"))
                {
                    EloadLimits.ReactivePowerMaxQ =double.Parse(ReadResult.DeviceValue, CultureInfo.InvariantCulture);
                }

                // Loads the bounds from the cache after the refresh, so each field combines fresh
                // and kept values depending on which reads were accepted.
                max = EloadLimits.ResistanceMaxQ;
                min = EloadLimits.ResistanceMinQ;
                IndMax = EloadLimits.InductanceMaxQ;
                IndMin = EloadLimits.InductanceMinQ;
                CapMax = EloadLimits.CapacitanceMaxQ;
                CapMin = EloadLimits.CapacitanceMinQ;
                ActPowMax = EloadLimits.ActivePowerMaxQ;
                ActPowMin = EloadLimits.ActivePowerMinQ;
                RactPowMax = EloadLimits.ReactivePowerMaxQ;
                RactPowMin = EloadLimits.ReactivePowerMinQ;            
            }

            // Scaling happens only when the view model has phase modes; otherwise the raw limits
            // are used.
            if (viewModel.PhaseModes != null)
            {
                // On the device-query path the wiring comes from the checked phase mode item.
                if (phaseMode == null)
                    phaseMode = viewModel.PhaseModes.FirstOrDefault(x => x.IsChecked);

                // Series with three or two phases divides resistance and inductance by the phase
                // count and multiplies capacitance and both powers by it. Series single phase is
                // left unscaled.
                if (phaseMode.Value == PONSPhaseMode.Series)
                {
                    if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.ThreePhases)
                    {
                        // Example: a cached resistance maximum of 250 becomes 83.333 after the /3
                        // and the rounding below.
                        max = max / 3;
                        min = min / 3;
                        IndMax = IndMax / 3;
                        IndMin = IndMin / 3;
                        CapMax = CapMax * 3;
                        CapMin = CapMin * 3;
                        ActPowMax = ActPowMax * 3;
                        ActPowMin = ActPowMin * 3;
                        RactPowMax = RactPowMax * 3;
                        RactPowMin = RactPowMin * 3;
                    }
                    else if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.TwoPhases)
                    {
                        max = max / 2;
                        min = min / 2;
                        IndMax = IndMax / 2;
                        IndMin = IndMin / 2;
                        CapMax = CapMax * 2;
                        CapMin = CapMin * 2;
                        ActPowMax =ActPowMax * 2;
                        ActPowMin = ActPowMin * 2;
                        RactPowMax =RactPowMax * 2;
                        RactPowMin = RactPowMin * 2;
                    }
                }
                else if (phaseMode.Value == PONSPhaseMode.Parallel)
                {
                    // Parallel scales only for single phase, in the opposite direction to Series:
                    // resistance and inductance ×3, capacitance and powers /3. Split wiring is
                    // never scaled here.
                    if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.SinglePhase)
                    {
                        max = max * 3;
                        min = min * 3;
                        IndMax = IndMax * 3;
                        IndMin = IndMin * 3;
                        CapMax = CapMax / 3;
                        CapMin = CapMin / 3;
                        ActPowMax = ActPowMax / 3;
                        ActPowMin = ActPowMin / 3;
                        RactPowMax = RactPowMax / 3;
                        RactPowMin = RactPowMin / 3;
                    }
                }                                
            }

            // Rounding to three decimals happens after scaling, so a very small capacitance can
            // show as 0 in the view model.
            viewModel.ResistiveLoad.Max = Math.Round(max, 3);
            viewModel.ResistiveLoad.Min = Math.Round(min, 3);
            viewModel.InductiveLoad.Max = Math.Round(IndMax, 3);
            viewModel.InductiveLoad.Min = Math.Round(IndMin, 3);
            viewModel.CapacitiveLoad.Max = Math.Round(CapMax, 3);
            viewModel.CapacitiveLoad.Min = Math.Round(CapMin, 3);
            viewModel.ActivePower.Max = Math.Round(ActPowMax, 3);
            viewModel.ActivePower.Min = Math.Round(ActPowMin, 3);
            viewModel.ReactivePower.Max = Math.Round(RactPowMax, 3);
            viewModel.ReactivePower.Min = Math.Round(RactPowMin, 3);
        }

        /// <summary>
        /// Refreshes every limit in this class on the calling thread. The device reads and the
        /// sleep block it for their full duration.
        /// </summary>
        public void ReadPonsLimits()
        {
            // Fixed two-second wait before the first read, blocking the caller.
            Thread.Sleep(2000);

            UpdateOVPMinAndMax();

            // With an empty operating mode string, the sync and Eload bounds are not queried and
            // keep their previous values.
            if (DeviceContext.Instance.SteadyState.OperatingModeStr != string.Empty)
            {
                UpdateSyncSettingsLimits();
                // Passing null forces the device re-query and makes the method pick the checked
                // phase mode itself.
                UpdateEloadParameterLimits(null);
            }

            // The phase wiring passed in is the checked item. With none
            // checked it is null and the current max stays unscaled.
            ChangeCurrentLimit(viewModel.VoltageRanges.FirstOrDefault(x => x.IsChecked), viewModel.PhaseModes.FirstOrDefault(x=>x.IsChecked));
        }
    }
}
