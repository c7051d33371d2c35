/*
 * Refreshes the power settings view model for a given voltage mode: it fills in the minimum and
 * maximum voltage range texts, then sets which controls are enabled or visible. The range texts
 * come from the configuration file's allowed values when the device is offline, in DC mode and of
 * the Sequoia or Tahoe product range. Otherwise they come from range queries sent through the
 * communication service. After that, blocks keyed on voltage mode, IsEloadMode, IsEloadModeCurr
 * and product range set the user range, frequency, waveform, phase angle, sync-limit visibility
 * and IsACMode flags. The blocks run in order, so a later block can overwrite a flag an earlier
 * one set.
 */
namespace NorveRex.Views
{
    using NorveRex.Controller;
    using NorveRex.PresentationEntities;
    using PowerSeries.Common.Enums;
    using PowerSeries.DeviceDescription.Entities;
    using PowerSeries.Services;
    using PowerSeries.UiPlugin.Core;
    using System;
    using System.Linq;
    using Telerik.Windows.Controls;

    /// <summary>
    ///     Controller for the PowerSettings View
    /// </summary>
    public partial class PowerSettingsViewController : IViewController
    {
        /// <summary>
        /// Updates the state of the power settings view model based on the voltage mode
        /// </summary>
        /// <param name="voltageMode">The voltage mode.</param>
        private void UpdateVoltageRangeValuesFromSteadyState(VoltageMode voltageMode)
        {
            // The product range ID is read once and compared in upper case throughout, so "Tahoe"
            // and "TAHOE" take the same branches.
            string productRangeID = DeviceConfigurationService.DeviceDescriptionController.GetCurrentDeviceModel().ProductRangeID;
            var minimumRange = viewModel.VoltageRanges.FirstOrDefault(x => x.Value == VoltageRangeMode.Minimum);
            var maximumRange = viewModel.VoltageRanges.FirstOrDefault(x => x.Value == VoltageRangeMode.Maximum);
            var userRange = viewModel.VoltageRanges.FirstOrDefault(x => x.Value == VoltageRangeMode.User);
            // The checked phase mode is used later to decide whether the phase angle shows for the
            // four listed product ranges in AC and AC_DC modes.
            var phaseMode = viewModel.PhaseModes.FirstOrDefault(x => x.IsChecked);


            // For sequoia and tahoe in DC mode when not connected, the values are read from the configuration file
            if (voltageMode == VoltageMode.DC && 
                (productRangeID.ToUpperInvariant() == "SEQUOIA" || productRangeID.ToUpperInvariant() == "TAHOE") &&
                DeviceContext.Instance.DeviceConnectionStatus.ConnectionStatus == PresentationEntities.Enums.DeviceConnectionStatusMode.Offline)
            {
                // The minimum and maximum entries are looked up by the enum member names, so each
                // allowed value's ID must equal "Minimum" or "Maximum" to match.
                var configFileSetting = DeviceSettingProvider.Instance.GetUserLimitStateSetting(DeviceSettingIDInConfigFile.ACOffset);
                var minValue = configFileSetting.DeviceSettingEnumaration.AllowedValues.FirstOrDefault(x => x.ID == nameof(VoltageRangeMode.Minimum));
                var maxValue = configFileSetting.DeviceSettingEnumaration.AllowedValues.FirstOrDefault(x => x.ID == nameof(VoltageRangeMode.Maximum));

                // Both texts are written only if both entries exist and both carry a value, so a
                // half-filled configuration leaves the current range texts unchanged.
                if (minValue != null && maxValue != null && minValue.DeviceValue != null && maxValue.DeviceValue != null)
                {
                    minimumRange.Text = minValue.DeviceValue;
                    maximumRange.Text = maxValue.DeviceValue;
                }
            }
            else
            {
                // Otherwise get the values from the device
                var minRange = communicationService.Read("pons:vrange?min");
                if (!string.IsNullOrEmpty(minRange.DeviceValue))
                {
                    // A reply that contains "No Error" is not copied into the range text, and an
                    // empty reply is skipped too, so in both cases the text shown before stays.
                    if (!minRange.DeviceValue.Contains("No Error"))
                    {
                        minimumRange.Text = minRange.DeviceValue;
                    }
                }

                // The maximum is queried separately, so a failed or empty minimum reply does not
                // stop the maximum from updating.
                var maxRange = communicationService.Read("pons:vrange?max");
                if (!string.IsNullOrEmpty(maxRange.DeviceValue))
                {
                    if (!maxRange.DeviceValue.Contains("No Error"))
                    {
                        maximumRange.Text = maxRange.DeviceValue;
                    }
                }
            }

            // The user range is enabled only in AC mode with eload mode off; eload mode disables
            // it for every voltage mode.
            if (userRange != null)
            {
                if (viewModel.IsEloadMode)
                {
                    userRange.IsEnabled = false;
                    if (voltageMode == VoltageMode.DC)
                    {
                        // Only DC clears IsACMode here; eload AC mode sets it to true later in the
                        // eload branch.
                        viewModel.IsACMode = false;
                    }
                }
                else if (voltageMode == VoltageMode.AC)
                {
                    userRange.IsEnabled = true;
                }
                else if (voltageMode == VoltageMode.AC_DC)
                {
                    userRange.IsEnabled = false;
                }
                else if (voltageMode == VoltageMode.DC)
                {
                    userRange.IsEnabled = false;
                    viewModel.IsACMode = false;
                }
            }

            // Outside eload mode, frequency shows in AC and AC_DC and IsACMode is true only in AC.
            // Waveform and phase angle are touched only for the four listed product ranges, so
            // other ranges keep their earlier values.
            if (!viewModel.IsEloadMode)
            {
                if (voltageMode == VoltageMode.AC)
                {
                    viewModel.IsFreqVisible = true;
                    viewModel.IsACMode = true;
                    if (productRangeID.ToUpperInvariant() == "AST" ||
                         productRangeID.ToUpperInvariant() == "SEQUOIA" ||
                         productRangeID.ToUpperInvariant() == "TAHOE" || productRangeID.ToUpperInvariant() == "PRIVONEX")
                    {
                        viewModel.IsWaveFormVisible = true;
                       
                        // For example, AC mode on product range "Tahoe" with Single checked shows
                        // the waveform but hides the phase angle; any other checked phase mode
                        // shows both.
                        if (phaseMode.Value == PONSPhaseMode.Single)
                        {
                            viewModel.IsPhaseAngleVisible = false;
                        }
                        else
                        {
                            viewModel.IsPhaseAngleVisible = true;
                        }
                    }
                }
                else if (voltageMode == VoltageMode.AC_DC)
                {
                    viewModel.IsFreqVisible = true;                   
                    viewModel.IsACMode = false;
                    if (productRangeID.ToUpperInvariant() == "AST" ||
                                               productRangeID.ToUpperInvariant() == "SEQUOIA" ||
                                               productRangeID.ToUpperInvariant() == "TAHOE" || productRangeID.ToUpperInvariant() == "PRIVONEX")
                    {
                        viewModel.IsWaveFormVisible = true;
                        if (phaseMode.Value == PONSPhaseMode.Single)
                        {
                            viewModel.IsPhaseAngleVisible = false;
                        }
                        else
                        {
                            viewModel.IsPhaseAngleVisible = true;
                        }
                    }
                }
                else if (voltageMode == VoltageMode.DC)
                {
                    viewModel.IsFreqVisible = false;
                    viewModel.IsACMode = false;
                    if (productRangeID.ToUpperInvariant() == "AST" ||
                                               productRangeID.ToUpperInvariant() == "SEQUOIA" ||
                                               productRangeID.ToUpperInvariant() == "TAHOE" || productRangeID.ToUpperInvariant() == "PRIVONEX")
                    {
                        viewModel.IsWaveFormVisible = false;                      
                    }
                    // Phase angle is hidden in DC for every product range, while the waveform flag
                    // is changed only for the listed ones.
                    viewModel.IsPhaseAngleVisible = false;
                }

                // Sync frequency and sync phase limits never show outside eload mode.
                viewModel.IsSyncFreqLimitVisible = false;
                viewModel.IsSyncPhaseLimitVisible = false;
                
            }
            else
            {
                // In eload mode, frequency and phase angle are always hidden. AC_DC matches
                // neither branch below, so it leaves the sync-limit flags and IsACMode as they
                // were.
                viewModel.IsFreqVisible = false;
                viewModel.IsPhaseAngleVisible = false; 
                if (voltageMode == VoltageMode.AC)
                {
                    viewModel.IsSyncFreqLimitVisible = true;
                    viewModel.IsSyncPhaseLimitVisible = true;
                    viewModel.IsACMode = true;
                }
                else if (voltageMode == VoltageMode.DC)
                {
                    viewModel.IsSyncFreqLimitVisible = false;
                    viewModel.IsSyncPhaseLimitVisible = false;
                    viewModel.IsACMode = false;
                }
            }

            // This block runs after the ones above and sets waveform visibility again from
            // IsEloadModeCurr, so it also applies in eload mode, where the earlier branch does not
            // set the waveform flag.
            if (viewModel.IsEloadModeCurr)
            {
                if (voltageMode == VoltageMode.AC)
                {
                    if (productRangeID.ToUpperInvariant() == "AST" ||
                        productRangeID.ToUpperInvariant() == "SEQUOIA" ||
                        productRangeID.ToUpperInvariant() == "TAHOE" ||
                        productRangeID.ToUpperInvariant() == "PRIVONEX")
                    {
                        viewModel.IsWaveFormVisible = true;
                    }
                    // Both returns end the method, which has no more steps after this block
                    // anyway.
                    return;
                }
                else if (voltageMode == VoltageMode.DC)
                {
                    if (productRangeID.ToUpperInvariant() == "AST" ||
                        productRangeID.ToUpperInvariant() == "SEQUOIA" ||
                        productRangeID.ToUpperInvariant() == "TAHOE" ||
                        productRangeID.ToUpperInvariant() == "PRIVONEX")
                    {
                        viewModel.IsWaveFormVisible = false;
                    }
                    return;
                }
                else if (voltageMode == VoltageMode.AC_DC)
                {
                    if (productRangeID.ToUpperInvariant() == "AST" ||
                        productRangeID.ToUpperInvariant() == "SEQUOIA" ||
                        productRangeID.ToUpperInvariant() == "TAHOE" ||
                        productRangeID.ToUpperInvariant() == "PRIVONEX")
                    {
                        // AC_DC shows the waveform just as AC does, but only for the four listed
                        // product ranges.
                        viewModel.IsWaveFormVisible = true;
                    }
                }
            }
        }
    }
}
