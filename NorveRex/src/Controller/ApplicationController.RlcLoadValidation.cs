/*
 * Computes the expected resistive, inductive, capacitive and total load currents for each active
 * phase from the sync voltages, the sync frequency and the configured R, L and C values, and
 * stores them in the shared steady-state context. It also stores the device's reported maximum
 * current for each phase. UpdateSyncVoltValues and ReadSyncFrequency are called before the sync
 * voltages and frequency are taken from the context. Single-phase mode handles phase A only.
 * Three-phase mode repeats the same steps for phases B and C and selects each channel before
 * querying its maximum. Any other phase mode leaves every stored value unchanged.
 */
using System;
using PowerSeries.Common.Enums;
using PowerSeries.Communication.Contracts.Exceptions;
using PowerSeries.Core.Mvvm;
using PowerSeries.Core.Mvvm.Extensions;
using PowerSeries.Services;
using Telerik.Windows.Controls;
using Telerik.Reporting;
using NorveRex.PresentationEntities;

namespace NorveRex.Controller
{
    public partial class ApplicationController : PropertyChangedBase
    {
        #region ValidateRLCLoad
        /// <summary>
        /// All results are written into DeviceContext.Instance.SteadyState rather than returned, so
        /// callers read them from there once this returns. The total is computed from the unrounded
        /// parts before any value is truncated to three decimals.
        /// </summary>
        public void ValidateRLCload()
        {
            // These calls must come first, because the sync phases and frequency are read from the
            // context on the next lines.
            UpdateSyncVoltValues();
            ReadSyncFrequency();
            // Entries 0, 1 and 2 supply the voltages for phases A, B and C, so three-phase mode
            // needs at least three entries or the indexing throws.
            var syncsetting = DeviceContext.Instance.SteadyState.SyncPhases;
            double phase1synvolt,phase2synvolt, phase3synvolt; 
            // Both reactance formulas use this frequency. A zero value makes the inductive current
            // infinite and the capacitive current zero.
            double sirs_freq = DeviceContext.Instance.SteadyState.SyncSettingsFrequencyVal.CurrentValue;
            // Only the 1-phase and 3-phase 4-wire modes are handled here.
            if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.Config_4Wire_1Phase)
            {
                phase1synvolt = syncsetting[0].SyncVolt;
                if (DeviceContext.Instance.SteadyState.IscheckRphaseA == true)
                {
                    // Resistive current is V / R, for example 230 / 100 = 2.3. A zero resistance
                    // gives infinity under double division rather than an exception.
                    DeviceContext.Instance.SteadyState.Eload_RLC_PhaseA_R_CURR = phase1synvolt/ DeviceContext.Instance.SteadyState.ResistiveLoadPhaseA.CurrentValue ;
                }
                else
                {
                    DeviceContext.Instance.SteadyState.Eload_RLC_PhaseA_R_CURR = 0.000;
                }
                // The inductive current is computed only when phase A's L box is checked and the
                // voltage mode is VRangeL. Otherwise it is 0 even if L is checked. L is scaled by
                // 10^-3, so with V = 120, f = 60 and L = 100 the result is 120 / (2π·60·0.1) = 120
                // / 37.699 ≈ 3.183.
                if (DeviceContext.Instance.SteadyState.IscheckLphaseA == true && DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.VRangeL)
                {
                    // IL =  v/2π*f*L
                    DeviceContext.Instance.SteadyState.Eload_RLC_PhaseA_L_CURR = phase1synvolt / (2*Math.PI*sirs_freq* DeviceContext.Instance.SteadyState.InductiveLoadPhaseA.CurrentValue * Math.Pow(10,-3) );


                }
                else
                {
                    DeviceContext.Instance.SteadyState.Eload_RLC_PhaseA_L_CURR = 0.000;
                }
                // Dividing V by 1/(2πfC) is the same as V·2πfC, with C scaled by 10^-6. With V =
                // 120, f = 60 and C = 100 the result is 120·0.037699 ≈ 4.524. A zero C makes the
                // divisor infinite and the current 0. The same VRangeL gate applies as for L.
                if (DeviceContext.Instance.SteadyState.IscheckCphaseA == true && DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.VRangeL )
                {
                    // Ic = v * 2π*f*C
                    DeviceContext.Instance.SteadyState.Eload_RLC_PhaseA_C_CURR = phase1synvolt / (1/(2* Math.PI * sirs_freq * DeviceContext.Instance.SteadyState.CapacitiveLoadPhaseA.CurrentValue*Math.Pow(10,-6) ));



                }
                else
                {
                    DeviceContext.Instance.SteadyState.Eload_RLC_PhaseA_C_CURR = 0.000;
                }
                // Inductive and capacitive currents oppose each other, so only their difference
                // adds to the resistive part in quadrature. With R = 2.4, L = 3.183 and C = 4.524
                // the total is √(5.76 + 1.798) ≈ 2.749.
                DeviceContext.Instance.SteadyState.Eload_RLC_PhaseA_Total_CURR = Math.Sqrt(Math.Pow(DeviceContext.Instance.SteadyState.Eload_RLC_PhaseA_R_CURR, 2) + Math.Pow(DeviceContext.Instance.SteadyState.Eload_RLC_PhaseA_L_CURR - DeviceContext.Instance.SteadyState.Eload_RLC_PhaseA_C_CURR, 2));
                // readOperationResult is a shared field that is overwritten by each query. No
                // channel is selected here, unlike in the three-phase loop.
                readOperationResult = communicationService.Read("curr?max");
                if (string.IsNullOrEmpty(readOperationResult.DeviceValue) == false)
                {
                    // An empty or null reply skips this assignment, so the previous maximum stays
                    // in the context.
                    DeviceContext.Instance.SteadyState.Eload_RLC_PhaseA_Max_CURR = DoubleParse(readOperationResult.DeviceValue);

                }
                //FOR TRUNCATING THE DOUBT VALUE TO 3 DIGITS TO ACCURATE VALUES (0.85)
                DeviceContext.Instance.SteadyState.Eload_RLC_PhaseA_R_CURR = Math.Truncate(DeviceContext.Instance.SteadyState.Eload_RLC_PhaseA_R_CURR * 1000) / 1000;
                // Like the R value just above, this is cut toward zero rather than rounded. For
                // example, 0.8509 becomes 0.850 and −1.2345 becomes −1.234.
                DeviceContext.Instance.SteadyState.Eload_RLC_PhaseA_L_CURR = Math.Truncate(DeviceContext.Instance.SteadyState.Eload_RLC_PhaseA_L_CURR * 1000) / 1000;
                DeviceContext.Instance.SteadyState.Eload_RLC_PhaseA_C_CURR = Math.Truncate(DeviceContext.Instance.SteadyState.Eload_RLC_PhaseA_C_CURR * 1000) / 1000;
                DeviceContext.Instance.SteadyState.Eload_RLC_PhaseA_Total_CURR = Math.Truncate(DeviceContext.Instance.SteadyState.Eload_RLC_PhaseA_Total_CURR * 1000) / 1000;
                // The device-reported maximum is truncated the same way, so every displayed value
                // keeps at most three decimals.
                DeviceContext.Instance.SteadyState.Eload_RLC_PhaseA_Max_CURR = Math.Truncate(DeviceContext.Instance.SteadyState.Eload_RLC_PhaseA_Max_CURR * 1000) / 1000;
            }
            else if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.Config_4Wire_3Phase)
            {
                // All three sync voltages are taken up front. Phase A, B and C calculations each
                // use their own voltage below.
                phase1synvolt = syncsetting[0].SyncVolt;
                phase2synvolt = syncsetting[1].SyncVolt;
                phase3synvolt = syncsetting[2].SyncVolt;

                phase1synvolt = syncsetting[0].SyncVolt;
                // Phase A follows the same steps as the single-phase branch, using the phase A
                // check flags and load values.
                if (DeviceContext.Instance.SteadyState.IscheckRphaseA == true)
                {
                    DeviceContext.Instance.SteadyState.Eload_RLC_PhaseA_R_CURR = phase1synvolt / DeviceContext.Instance.SteadyState.ResistiveLoadPhaseA.CurrentValue;
                }
                else
                {
                    DeviceContext.Instance.SteadyState.Eload_RLC_PhaseA_R_CURR = 0.000;
                }
                if (DeviceContext.Instance.SteadyState.IscheckLphaseA == true && DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.VRangeL)
                {
                    // IL =  v/2π*f*L
                    DeviceContext.Instance.SteadyState.Eload_RLC_PhaseA_L_CURR = phase1synvolt / (2 * Math.PI * sirs_freq * DeviceContext.Instance.SteadyState.InductiveLoadPhaseA.CurrentValue * Math.Pow(10, -3));
                }
                else
                {
                    DeviceContext.Instance.SteadyState.Eload_RLC_PhaseA_L_CURR = 0.000;
                }
                if (DeviceContext.Instance.SteadyState.IscheckCphaseA == true && DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.VRangeL)
                {
                    // Ic = v * 2π*f*C
                    DeviceContext.Instance.SteadyState.Eload_RLC_PhaseA_C_CURR = phase1synvolt / (1 / (2 * Math.PI * sirs_freq * DeviceContext.Instance.SteadyState.CapacitiveLoadPhaseA.CurrentValue * Math.Pow(10, -6)));
                }
                else
                {
                    DeviceContext.Instance.SteadyState.Eload_RLC_PhaseA_C_CURR = 0.000;
                }
                // The total is computed before any truncation, so it uses the full-precision
                // component currents.
                DeviceContext.Instance.SteadyState.Eload_RLC_PhaseA_Total_CURR = Math.Sqrt(Math.Pow(DeviceContext.Instance.SteadyState.Eload_RLC_PhaseA_R_CURR, 2) + Math.Pow(DeviceContext.Instance.SteadyState.Eload_RLC_PhaseA_L_CURR - DeviceContext.Instance.SteadyState.Eload_RLC_PhaseA_C_CURR, 2));


                // Phase B uses its own R, L and C check flags and loads with the second sync
                // voltage. L and C stay under the same VRangeL gate.
                if (DeviceContext.Instance.SteadyState.IscheckRphaseB == true)
                {
                    DeviceContext.Instance.SteadyState.Eload_RLC_PhaseB_R_CURR = phase2synvolt / DeviceContext.Instance.SteadyState.ResistiveLoadPhaseB.CurrentValue;
                }
                else
                {
                    DeviceContext.Instance.SteadyState.Eload_RLC_PhaseB_R_CURR = 0.000;
                }
                if (DeviceContext.Instance.SteadyState.IscheckLphaseB == true && DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.VRangeL)
                {
                    // IL =  v/2π*f*L
                    DeviceContext.Instance.SteadyState.Eload_RLC_PhaseB_L_CURR = phase2synvolt / (2 * Math.PI * sirs_freq * DeviceContext.Instance.SteadyState.InductiveLoadPhaseB.CurrentValue * Math.Pow(10, -3));
                }
                else
                {
                    DeviceContext.Instance.SteadyState.Eload_RLC_PhaseB_L_CURR = 0.000;
                }
                if (DeviceContext.Instance.SteadyState.IscheckCphaseB == true && DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.VRangeL)
                {
                    // Ic = v * 2π*f*C
                    DeviceContext.Instance.SteadyState.Eload_RLC_PhaseB_C_CURR = phase2synvolt / (1 / (2 * Math.PI * sirs_freq * DeviceContext.Instance.SteadyState.CapacitiveLoadPhaseB.CurrentValue * Math.Pow(10, -6)));
                }
                else
                {
                    DeviceContext.Instance.SteadyState.Eload_RLC_PhaseB_C_CURR = 0.000;
                }
                // Same quadrature sum as phase A, using phase B's currents only.
                DeviceContext.Instance.SteadyState.Eload_RLC_PhaseB_Total_CURR = Math.Sqrt(Math.Pow(DeviceContext.Instance.SteadyState.Eload_RLC_PhaseB_R_CURR, 2) + Math.Pow(DeviceContext.Instance.SteadyState.Eload_RLC_PhaseB_L_CURR - DeviceContext.Instance.SteadyState.Eload_RLC_PhaseB_C_CURR, 2));



                // Phase C mirrors phase B, using the third sync voltage and the phase C flags and
                // loads.
                if (DeviceContext.Instance.SteadyState.IscheckRphaseC == true)
                {
                    DeviceContext.Instance.SteadyState.Eload_RLC_PhaseC_R_CURR = phase3synvolt / DeviceContext.Instance.SteadyState.ResistiveLoadPhaseC.CurrentValue;
                }
                else
                {
                    DeviceContext.Instance.SteadyState.Eload_RLC_PhaseC_R_CURR = 0.000;
                }
                if (DeviceContext.Instance.SteadyState.IscheckLphaseC == true && DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.VRangeL)
                {
                    // IL =  v/2π*f*L
                    DeviceContext.Instance.SteadyState.Eload_RLC_PhaseC_L_CURR = phase3synvolt / (2 * Math.PI * sirs_freq * DeviceContext.Instance.SteadyState.InductiveLoadPhaseC.CurrentValue * Math.Pow(10, -3));
                }
                else
                {
                    DeviceContext.Instance.SteadyState.Eload_RLC_PhaseC_L_CURR = 0.000;
                }
                if (DeviceContext.Instance.SteadyState.IscheckCphaseC == true && DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.VRangeL)
                {
                    // Ic = v * 2π*f*C
                    DeviceContext.Instance.SteadyState.Eload_RLC_PhaseC_C_CURR = phase3synvolt / (1 / (2 * Math.PI * sirs_freq * DeviceContext.Instance.SteadyState.CapacitiveLoadPhaseC.CurrentValue * Math.Pow(10, -6)));
                }
                else
                {
                    DeviceContext.Instance.SteadyState.Eload_RLC_PhaseC_C_CURR = 0.000;
                }
                // Phase C's total is also taken from untruncated parts.
                DeviceContext.Instance.SteadyState.Eload_RLC_PhaseC_Total_CURR = Math.Sqrt(Math.Pow(DeviceContext.Instance.SteadyState.Eload_RLC_PhaseC_R_CURR, 2) + Math.Pow(DeviceContext.Instance.SteadyState.Eload_RLC_PhaseC_L_CURR - DeviceContext.Instance.SteadyState.Eload_RLC_PhaseC_C_CURR, 2));


                // Each pass writes the selection command with index i before the max-current
                // query. The replies for i = 1, 2 and 3 are therefore stored to phases A, B and C
                // in that order.
                for (int i = 1; i <= 3; i++)
                {
                    // The channel number is appended as text, giving commands for channels 1 to 3.
                    communicationService.Write("inst:nsel " + i);
                    readOperationResult = communicationService.Read("curr?max");
                    // An empty reply for a channel leaves that phase's earlier maximum in place,
                    // while the other channels still update.
                    if (string.IsNullOrEmpty(readOperationResult.DeviceValue) == false)
                    {
                        if (i == 1)
                        {
                            DeviceContext.Instance.SteadyState.Eload_RLC_PhaseA_Max_CURR = DoubleParse(readOperationResult.DeviceValue);
                        }
                        else if (i == 2)
                        {
                            DeviceContext.Instance.SteadyState.Eload_RLC_PhaseB_Max_CURR = DoubleParse(readOperationResult.DeviceValue);
                        }
                        else if (i == 3)
                        {
                            DeviceContext.Instance.SteadyState.Eload_RLC_PhaseC_Max_CURR = DoubleParse(readOperationResult.DeviceValue);
                        }

                    }
                }

                //FOR TRUNCATING THE DOUBT VALUE TO 3 DIGITS TO ACCURATE VALUES (0.850000053) 

                DeviceContext.Instance.SteadyState.Eload_RLC_PhaseA_R_CURR = Math.Truncate(DeviceContext.Instance.SteadyState.Eload_RLC_PhaseA_R_CURR * 1000) / 1000;
                // Truncation runs only after all reads, so the maxima from the loop are cut to
                // three decimals along with the computed currents.
                DeviceContext.Instance.SteadyState.Eload_RLC_PhaseA_L_CURR = Math.Truncate(DeviceContext.Instance.SteadyState.Eload_RLC_PhaseA_L_CURR * 1000) / 1000;
                DeviceContext.Instance.SteadyState.Eload_RLC_PhaseA_C_CURR = Math.Truncate(DeviceContext.Instance.SteadyState.Eload_RLC_PhaseA_C_CURR * 1000) / 1000;
                DeviceContext.Instance.SteadyState.Eload_RLC_PhaseA_Total_CURR = Math.Truncate(DeviceContext.Instance.SteadyState.Eload_RLC_PhaseA_Total_CURR * 1000) / 1000;
                DeviceContext.Instance.SteadyState.Eload_RLC_PhaseA_Max_CURR = Math.Truncate(DeviceContext.Instance.SteadyState.Eload_RLC_PhaseA_Max_CURR * 1000) / 1000;

                // Phase B values get the same truncation toward zero as phase A.
                DeviceContext.Instance.SteadyState.Eload_RLC_PhaseB_R_CURR = Math.Truncate(DeviceContext.Instance.SteadyState.Eload_RLC_PhaseB_R_CURR * 1000) / 1000;
                DeviceContext.Instance.SteadyState.Eload_RLC_PhaseB_L_CURR = Math.Truncate(DeviceContext.Instance.SteadyState.Eload_RLC_PhaseB_L_CURR * 1000) / 1000;
                DeviceContext.Instance.SteadyState.Eload_RLC_PhaseB_C_CURR = Math.Truncate(DeviceContext.Instance.SteadyState.Eload_RLC_PhaseB_C_CURR * 1000) / 1000;
                DeviceContext.Instance.SteadyState.Eload_RLC_PhaseB_Total_CURR = Math.Truncate(DeviceContext.Instance.SteadyState.Eload_RLC_PhaseB_Total_CURR * 1000) / 1000;
                DeviceContext.Instance.SteadyState.Eload_RLC_PhaseB_Max_CURR = Math.Truncate(DeviceContext.Instance.SteadyState.Eload_RLC_PhaseB_Max_CURR * 1000) / 1000;

                // Phase C values are truncated last.
                DeviceContext.Instance.SteadyState.Eload_RLC_PhaseC_R_CURR = Math.Truncate(DeviceContext.Instance.SteadyState.Eload_RLC_PhaseC_R_CURR * 1000) / 1000;
                DeviceContext.Instance.SteadyState.Eload_RLC_PhaseC_L_CURR = Math.Truncate(DeviceContext.Instance.SteadyState.Eload_RLC_PhaseC_L_CURR * 1000) / 1000;
                DeviceContext.Instance.SteadyState.Eload_RLC_PhaseC_C_CURR = Math.Truncate(DeviceContext.Instance.SteadyState.Eload_RLC_PhaseC_C_CURR * 1000) / 1000;
                DeviceContext.Instance.SteadyState.Eload_RLC_PhaseC_Total_CURR = Math.Truncate(DeviceContext.Instance.SteadyState.Eload_RLC_PhaseC_Total_CURR * 1000) / 1000;
                DeviceContext.Instance.SteadyState.Eload_RLC_PhaseC_Max_CURR = Math.Truncate(DeviceContext.Instance.SteadyState.Eload_RLC_PhaseC_Max_CURR * 1000) / 1000;
            }
        }
        #endregion
    }
}
