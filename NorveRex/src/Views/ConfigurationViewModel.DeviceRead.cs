/*
 * Refreshes the configuration view's option lists and limit entries after a device read, copying
 * values from the shared DeviceContext singleton into the view's checkable items. The eight
 * user-action flags are set to FromCode while selections change and set back to FromUI at the end,
 * so the method must run to completion for them to be restored. For three product ranges it
 * queries the device for the clock source and the current limits. For the other ranges it works
 * out which clock modes are available from the LKSID option and DeviceSettingProvider.
 * UpdateUIwithHardwareLimitsAfterDeviceRead and UpdateVoltageLimits are called partway through.
 */
using System;
using System.Globalization;
using System.Linq;
using NorveRex.Controller;
using NorveRex.PresentationEntities;
using PowerSeries.Common.Enums;
using PowerSeries.Communication.Contracts.Exceptions;
using PowerSeries.Services.DeviceConfigurationService;

namespace NorveRex.Views
{
    public partial class ConfigurationViewModel : BaseViewModel
    {
        /// <summary>
        /// Expects ClockModes to hold Line, External and Auto entries, and each of the frequency,
        /// AC voltage and AC current limit lists to hold Low and High entries, because those
        /// lookups are used without null checks on the paths that reach them.
        /// </summary>
        public void UpdateUIAfterDeviceReadOperation()
        {
            // There is no try/finally around the body, so an exception anywhere below leaves these
            // flags at FromCode.
            DeviceContext.Instance.SteadyState.UserActionState.IsUserActionForTHDCalculationMode = UserActionValue.FromCode;
            DeviceContext.Instance.SteadyState.UserActionState.IsUserActionForRemoteInhibitLevel = UserActionValue.FromCode;
            DeviceContext.Instance.SteadyState.UserActionState.IsUserActionForRemoteInhibitMode = UserActionValue.FromCode;
            DeviceContext.Instance.SteadyState.UserActionState.IsUserActionForClockSyncMode = UserActionValue.FromCode;
            DeviceContext.Instance.SteadyState.UserActionState.IsUserActionForSenseMode = UserActionValue.FromCode;
            DeviceContext.Instance.SteadyState.UserActionState.IsUserActionForVoltageReferenceMode = UserActionValue.FromCode;
            DeviceContext.Instance.SteadyState.UserActionState.IsUserActionForTransientMode = UserActionValue.FromCode;
            DeviceContext.Instance.SteadyState.UserActionState.IsUserActionForOutputTriggerMode = UserActionValue.FromCode;

            ReadOperationResult result;
            // The range ID is upper-cased before every comparison below, so "Tahoe" and "TAHOE"
            // take the same branch.
            var productRange = DeviceDescriptionController.GetCurrentDeviceModel().ProductRangeID;

            // An option with no matching ID in DeviceContext keeps its previous IsChecked value;
            // if IDs repeat, FirstOrDefault takes the first match.
            foreach (var op in this.DeviceOptions)
            {
                var option = DeviceContext.Instance.DeviceOptions.FirstOrDefault(x => x.ID == op.ID);
                if (option != null)
                {
                    op.IsChecked = option.IsAvailable;
                }
            }

            // One of the three listed ranges: the clock source is asked of the device directly
            // instead of being derived from options.
            if (productRange.ToUpperInvariant() == "SEQUOIA" || productRange.ToUpperInvariant() == "AST" || productRange.ToUpperInvariant() == "TAHOE")
            {
                var query = "pons:cloc?";
                // If the read fails, or the reply is empty or contains "No Error", the clock modes
                // are left exactly as they were.
                result = this.communicationService.Read(query);
                if (result.IsOperationSuccessful)
                {
                    if (!string.IsNullOrEmpty(result.DeviceValue) && !result.DeviceValue.Contains("No Error"))
                    {
                        // The reply is upper-cased before parsing, so a reply of "modex" parses to
                        // ClockSourceMode.MODEX.
                        var code = PowerSeries.Core.Mvvm.Helpers.Utilities.ParseEnum<ClockSourceMode>(result.DeviceValue.ToUpperInvariant());

                        // MODEX and MODEP are handled the same way: Line is disabled, External and
                        // Auto are enabled, and a checked Line moves its check to External. Any
                        // code other than the three handled here changes nothing.
                        if (code == ClockSourceMode.MODEX)
                        {
                            this.ClockModes.FirstOrDefault(x => x.Value == FrequencyMode.Line).IsEnabled = false;
                            this.ClockModes.FirstOrDefault(x => x.Value == FrequencyMode.External).IsEnabled = true;
                            this.ClockModes.FirstOrDefault(x => x.Value == FrequencyMode.Auto).IsEnabled = true;

                            if (this.ClockModes.FirstOrDefault(x => x.Value == FrequencyMode.Line).IsChecked)
                            {
                                this.ClockModes.FirstOrDefault(x => x.Value == FrequencyMode.Line).IsChecked = false;
                                this.ClockModes.FirstOrDefault(x => x.Value == FrequencyMode.External).IsChecked = true;
                            }
                        }
                        else if (code == ClockSourceMode.MODEP)
                        {
                            this.ClockModes.FirstOrDefault(x => x.Value == FrequencyMode.Line).IsEnabled = false;
                            this.ClockModes.FirstOrDefault(x => x.Value == FrequencyMode.External).IsEnabled = true;
                            this.ClockModes.FirstOrDefault(x => x.Value == FrequencyMode.Auto).IsEnabled = true;

                            if (this.ClockModes.FirstOrDefault(x => x.Value == FrequencyMode.Line).IsChecked)
                            {
                                this.ClockModes.FirstOrDefault(x => x.Value == FrequencyMode.Line).IsChecked = false;
                                this.ClockModes.FirstOrDefault(x => x.Value == FrequencyMode.External).IsChecked = true;
                            }
                        }
                        else if (code == ClockSourceMode.MODOFF)
                        {
                            // MODOFF reverses this: Auto is disabled instead of Line, and a
                            // checked Auto moves its check to External.
                            this.ClockModes.FirstOrDefault(x => x.Value == FrequencyMode.Auto).IsEnabled = false;
                            this.ClockModes.FirstOrDefault(x => x.Value == FrequencyMode.Line).IsEnabled = true;
                            this.ClockModes.FirstOrDefault(x => x.Value == FrequencyMode.External).IsEnabled = true;

                            if (this.ClockModes.FirstOrDefault(x => x.Value == FrequencyMode.Auto).IsChecked)
                            {
                                this.ClockModes.FirstOrDefault(x => x.Value == FrequencyMode.Auto).IsChecked = false;
                                this.ClockModes.FirstOrDefault(x => x.Value == FrequencyMode.External).IsChecked = true;
                            }
                        }
                    }
                }
            }
            else
            {
                // When the LKSID option is available, Line is enabled and Auto disabled.
                // Otherwise, if a clock sync setting exists, the reverse applies. If neither
                // holds, the enabled states are left unchanged.
                var opt = DeviceContext.Instance.DeviceOptions.FirstOrDefault(x => x.ID == "LKSID");
                if (opt != null && opt.IsAvailable)
                {
                    this.ClockModes.FirstOrDefault(x => x.Value == FrequencyMode.Line).IsEnabled = true;
                    var fapClockMode = this.ClockModes.FirstOrDefault(x => x.Value == FrequencyMode.Auto);
                    if (fapClockMode != null)
                    {
                        fapClockMode.IsEnabled = false;
                    }
                }
                else if (DeviceSettingProvider.Instance.ClockSyncMode != null)
                {
                    this.ClockModes.FirstOrDefault(x => x.Value == FrequencyMode.Line).IsEnabled = false;
                    var fapClockMode = this.ClockModes.FirstOrDefault(x => x.Value == FrequencyMode.Auto);
                    if (fapClockMode != null)
                    {
                        fapClockMode.IsEnabled = true;
                    }
                }

                if (DeviceSettingProvider.Instance.ClockSyncMode != null)
                {
                    // Clears every check first, then checks the entry whose Value matches the
                    // steady-state clock sync mode, falling back to External. After this exactly
                    // one entry is checked.
                    this.ClockModes.ToList().ForEach(x => x.IsChecked = false);

                    if (this.ClockModes.FirstOrDefault(x => x.Value == this.SteadyState.ClockSyncMode.Value) != null)
                    {
                        this.ClockModes.FirstOrDefault(x => x.Value == this.SteadyState.ClockSyncMode.Value).IsChecked = true;
                    }
                    else
                    {
                        this.ClockModes.FirstOrDefault(x => x.Value == FrequencyMode.External).IsChecked = true;
                    }
                }
            }

            // Radio-group pattern repeated for several lists below: find the entry whose Text
            // equals the steady-state value's ToString(), uncheck all the others, then check it.
            // If nothing matches, the list is left untouched rather than cleared.
            var remoteInhibitMode = this.RemoteInhibitModes.FirstOrDefault(x => x.Text == DeviceContext.Instance.SteadyState.RemoteInhibitStateMode.Value.ToString());
            if (remoteInhibitMode != null)
            {
                this.RemoteInhibitModes.Where(x => x != remoteInhibitMode).ToList().ForEach(x => x.IsChecked = false);
                remoteInhibitMode.IsChecked = true;
            }

            var remoteInhibitLevel = this.RemoteInhibitLevels.FirstOrDefault(x => x.Text == DeviceContext.Instance.SteadyState.RemoteInhibitStateLevel.Value.ToString());
            if (remoteInhibitLevel != null)
            {
                this.RemoteInhibitLevels.Where(x => x != remoteInhibitLevel).ToList().ForEach(x => x.IsChecked = false);
                remoteInhibitLevel.IsChecked = true;
            }


            var XloadState = this.XloadStates.FirstOrDefault(x => x.Text == DeviceContext.Instance.SteadyState.XloadState.Value.ToString());

            if (XloadState != null)
            {
                this.XloadStates.Where(x => x != XloadState).ToList().ForEach(x => x.IsChecked = false);
                XloadState.IsChecked = true;
            }

            var EHFState = this.EHFStates.FirstOrDefault(x => x.Text == DeviceContext.Instance.SteadyState.EHFState.Value.ToString());

            // The EHF selection is synced only when isEHF_OptionVisible is set; otherwise the EHF
            // list keeps its old state even when a match exists.
            if (EHFState != null && isEHF_OptionVisible)
            {
                this.EHFStates.Where(x => x != EHFState).ToList().ForEach(x => x.IsChecked = false);
                EHFState.IsChecked = true;
            }

            var thdCalculationMode = this.THDCalculationModes.FirstOrDefault(x => x.Text == DeviceContext.Instance.SteadyState.THDCalculationMode.Value.ToString());
            if (thdCalculationMode != null)
            {
                this.THDCalculationModes.Where(x => x != thdCalculationMode).ToList().ForEach(x => x.IsChecked = false);
                thdCalculationMode.IsChecked = true;
            }

            // Sense and voltage reference modes are matched on Value, not on Text as in the lists
            // above.
            var senseMode = this.SenseModes.FirstOrDefault(x => x.Value == DeviceContext.Instance.SteadyState.SenseMode.Value);
            if (senseMode != null)
            {
                this.SenseModes.Where(x => x != senseMode).ToList().ForEach(x => x.IsChecked = false);
                senseMode.IsChecked = true;
            }

            var voltRefMode = this.VoltageReferenceModes.FirstOrDefault(x => x.Value == DeviceContext.Instance.SteadyState.VoltageReferenceMode.Value);
            if (voltRefMode != null)
            {
                this.VoltageReferenceModes.Where(x => x != voltRefMode).ToList().ForEach(x => x.IsChecked = false);
                voltRefMode.IsChecked = true;
            }

            // Runs before the user-limit entries below are adjusted.
            this.UpdateUIwithHardwareLimitsAfterDeviceRead();

            var dcNegativeLunits = this.DcNegativeVoltageUserLimits.FirstOrDefault(x => x.RangeMode == RangeMode.Low);
            var dcNegativeHunits = this.DcNegativeVoltageUserLimits.FirstOrDefault(x => x.RangeMode == RangeMode.High);

            var dcVoltageLunits = DcVoltageUserLimits.FirstOrDefault(x => x.RangeMode == RangeMode.Low);
            var dcVoltageHunits = DcVoltageUserLimits.FirstOrDefault(x => x.RangeMode == RangeMode.High);

            // Tests whether the VoltageModes list contains a Dc or Ac_Dc entry at all, not which
            // mode is selected. All four DC user-limit entries are then enabled or disabled
            // together, and missing entries are skipped.
            if (SteadyStateViewModel.VoltageModes.FirstOrDefault(x => x.Value == VoltageMode.Dc || x.Value == VoltageMode.Ac_Dc) != null)
            {
                if (dcNegativeLunits != null)
                {
                    dcNegativeLunits.IsEnabled = true;
                }
                if (dcNegativeHunits != null)
                {
                    dcNegativeHunits.IsEnabled = true;
                }
                if (dcVoltageLunits != null)
                {
                    dcVoltageLunits.IsEnabled = true;
                }
                if (dcVoltageHunits != null)
                {
                    dcVoltageHunits.IsEnabled = true;
                }
            }
            else
            {
                if (dcNegativeLunits != null)
                {
                    dcNegativeLunits.IsEnabled = false;
                }
                if (dcNegativeHunits != null)
                {
                    dcNegativeHunits.IsEnabled = false;
                }
                if (dcVoltageLunits != null)
                {
                    dcVoltageLunits.IsEnabled = false;
                }
                if (dcVoltageHunits != null)
                {
                    dcVoltageHunits.IsEnabled = false;
                }
            }


            //PowerSourceSetting frequency
            var frequencyLunits = FrequencyUserLimits.FirstOrDefault(x => x.RangeMode == RangeMode.Low);
            var frequencyHunits = FrequencyUserLimits.FirstOrDefault(x => x.RangeMode == RangeMode.High);
            // Low entry: when its Max differs from the hardware Max, both Max and CurrentValue
            // become the hardware Min. With hardware limits 45 to 500 and a low Max of 400, Max
            // and CurrentValue both become 45.
            if (frequencyLunits.Max != DeviceContext.Instance.HardwareLimit.Frequency.Max)
            {
                frequencyLunits.Max = DeviceContext.Instance.HardwareLimit.Frequency.Min;
                frequencyLunits.CurrentValue = DeviceContext.Instance.HardwareLimit.Frequency.Min;
            }

            // High entry: when its Max differs from the hardware Max, both Max and CurrentValue
            // are set to that hardware Max.
            if (frequencyHunits.Max != DeviceContext.Instance.HardwareLimit.Frequency.Max)
            {
                frequencyHunits.Max = DeviceContext.Instance.HardwareLimit.Frequency.Max;
                frequencyHunits.CurrentValue = DeviceContext.Instance.HardwareLimit.Frequency.Max;
            }


            //PowerSourceSetting voltage
            var voltageLunits = this.AcVoltageUserLimits.FirstOrDefault(x => x.RangeMode == RangeMode.Low);
            var voltageHunits = this.AcVoltageUserLimits.FirstOrDefault(x => x.RangeMode == RangeMode.High);
            var currentLunits = this.AcCurrentUserLimits.FirstOrDefault(x => x.RangeMode == RangeMode.Low);
            var currentHunits = this.AcCurrentUserLimits.FirstOrDefault(x => x.RangeMode == RangeMode.High);

            // The same low/high rule is applied to AC voltage only for ranges outside the three;
            // those three get their current limits from the device below.
            if (productRange.ToUpperInvariant() != "AST" && productRange.ToUpperInvariant() != "SEQUOIA" && productRange.ToUpperInvariant() != "TAHOE")
            {
                if (voltageLunits.Max != DeviceContext.Instance.HardwareLimit.Voltage.Max)
                {
                    voltageLunits.Max = DeviceContext.Instance.HardwareLimit.Voltage.Min;
                    voltageLunits.CurrentValue = DeviceContext.Instance.HardwareLimit.Voltage.Min;
                }

                if (voltageHunits.Max != DeviceContext.Instance.HardwareLimit.Voltage.Max)
                {
                    voltageHunits.Max = DeviceContext.Instance.HardwareLimit.Voltage.Max;
                    voltageHunits.CurrentValue = DeviceContext.Instance.HardwareLimit.Voltage.Max;
                }
            }

            // Runs for every product range, after the voltage entries may have been reset.
            this.UpdateVoltageLimits();
            if (productRange.ToUpperInvariant() == "SEQUOIA" || productRange.ToUpperInvariant() == "AST" || productRange.ToUpperInvariant() == "TAHOE")
            {
                string tempvange = "";
                string tempCurrentMax = "";
                string tempCurrentHigh = "";
                string tempCurrentLow = "";
                // In simulation each value is read with a separate call and the voltage range
                // reply is discarded. Otherwise one compound query is sent and its reply is split
                // on ';', which needs at least four parts for the indexing below.
                if (DeviceContext.Instance.DeviceConnectionStatus.ConnectionStatus == PresentationEntities.Enums.DeviceConnectionStatusMode.Simulation)
                {
                    this.controller.ReadFromDevice("volt:rang?");
                    tempCurrentMax = this.controller.ReadFromDevice("curr?max");
                    tempCurrentHigh = this.controller.ReadFromDevice("curr:high?");
                    tempCurrentLow = this.controller.ReadFromDevice("curr:low?");
                }
                else
                {
                    string[] blocks = this.controller.ReadFromDevice("volt:rang?;:curr?max;:curr:high?;:curr:low?").Split(';');

                    tempvange = blocks[0];
                    tempCurrentMax = blocks[1];
                    tempCurrentHigh = blocks[2];
                    tempCurrentLow = blocks[3];
                }

                double currenmax;
                // A reply that fails to parse leaves the value at 0, because TryParse writes 0 to
                // its out argument on failure. The invariant culture makes "12.5" read as 12.5
                // whatever the machine's locale.
                double.TryParse(tempCurrentMax, NumberStyles.Float, CultureInfo.InvariantCulture, out currenmax);
                double currenhigh;
                double.TryParse(tempCurrentHigh, NumberStyles.Float, CultureInfo.InvariantCulture, out currenhigh);
                double currenlow;
                double.TryParse(tempCurrentLow, NumberStyles.Float, CultureInfo.InvariantCulture, out currenlow);


                // Both current entries share the range 0 to the device's maximum current.
                currentLunits.Min = 0;
                currentHunits.Min = 0;


                currentLunits.Max = currenmax;
                currentHunits.Max = currenmax;


                // The high value is capped at the maximum. With max 20, a high reading of 25 gives
                // 20 and 15 gives 15; when they are equal, either branch gives the same value.
                if (currenmax > currenhigh)
                {
                    currentHunits.CurrentValue = currenhigh;
                }
                else
                {
                    currentHunits.CurrentValue = currenmax;
                }

                // The low value is used only if it is non-negative and strictly below the maximum,
                // otherwise 0. With max 20, a low reading of 5 gives 5, while -1 or 20 give 0.
                if (currenmax > currenlow && currenlow >= 0)
                {
                    currentLunits.CurrentValue = currenlow;
                }
                else
                {
                    currentLunits.CurrentValue = 0;
                }
            }

            if (DeviceSettingProvider.Instance.TransientMode != null)
            {
                // Wrapped in its own FromCode/FromUI pair, so the transient flag is already FromUI
                // before the final block runs.
                DeviceContext.Instance.SteadyState.UserActionState.IsUserActionForTransientMode = UserActionValue.FromCode;

                // Both sides are compared as upper-cased strings, so enum names that differ only
                // in case still match.
                var transientMode = this.TransientModes.FirstOrDefault(x => x.Value.ToString().ToUpperInvariant() == DeviceContext.Instance.SteadyState.TransientMode.Value.ToString().ToUpperInvariant());
                if (transientMode != null)
                {
                    this.TransientModes.Where(x => x != transientMode).ToList().ForEach(x => x.IsChecked = false);
                    transientMode.IsChecked = true;
                }

                DeviceContext.Instance.SteadyState.UserActionState.IsUserActionForTransientMode = UserActionValue.FromUI;
            }

            if (DeviceSettingProvider.Instance.OutputTriggerMode != null)
            {
                DeviceContext.Instance.SteadyState.UserActionState.IsUserActionForOutputTriggerMode = UserActionValue.FromCode;

                // Same upper-cased string match and FromCode/FromUI wrapping as the transient
                // mode, applied to the output trigger list.
                var outputTriggerMode = this.OutputTriggerModes.FirstOrDefault(x => x.Value.ToString().ToUpperInvariant() == DeviceContext.Instance.SteadyState.OutputTriggerMode.Value.ToString().ToUpperInvariant());
                if (outputTriggerMode != null)
                {
                    this.OutputTriggerModes.Where(x => x != outputTriggerMode).ToList().ForEach(x => x.IsChecked = false);
                    outputTriggerMode.IsChecked = true;
                }

                DeviceContext.Instance.SteadyState.UserActionState.IsUserActionForOutputTriggerMode = UserActionValue.FromUI;
            }

            if (DeviceSettingProvider.Instance.RelayHoldOffTime != null)
            {
                // Math.Round with no mode rounds halves to even, so 2.5 becomes 2 and 3.5 becomes
                // 4.
                RelayHoldoffTime = Math.Round(DeviceContext.SteadyState.RelayHoldOffTime);
            }

            // Returns all eight flags to FromUI, undoing the FromCode markings made at the start
            // of the method.
            DeviceContext.Instance.SteadyState.UserActionState.IsUserActionForTHDCalculationMode = UserActionValue.FromUI;
            DeviceContext.Instance.SteadyState.UserActionState.IsUserActionForRemoteInhibitLevel = UserActionValue.FromUI;
            DeviceContext.Instance.SteadyState.UserActionState.IsUserActionForRemoteInhibitMode = UserActionValue.FromUI;
            DeviceContext.Instance.SteadyState.UserActionState.IsUserActionForClockSyncMode = UserActionValue.FromUI;
            DeviceContext.Instance.SteadyState.UserActionState.IsUserActionForSenseMode = UserActionValue.FromUI;
            DeviceContext.Instance.SteadyState.UserActionState.IsUserActionForVoltageReferenceMode = UserActionValue.FromUI;
            DeviceContext.Instance.SteadyState.UserActionState.IsUserActionForTransientMode = UserActionValue.FromUI;
            DeviceContext.Instance.SteadyState.UserActionState.IsUserActionForOutputTriggerMode = UserActionValue.FromUI;
        }
    }
}
