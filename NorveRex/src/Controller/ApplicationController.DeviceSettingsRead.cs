/*
 * Reads the connected device's configuration into the shared DeviceContext and then refreshes the
 * steady-state and main view models from it. ReadDeviceSettingsFromDeviceAndUpdateUI drives the
 * sequence. ReadFromDeviceAndUpdateDeviceContext aborts activity, waits on a live connection for
 * pending operations to finish, and reads options, waveforms, settings and phase control.
 * UpdateDeviceContext then derives hardware limits and the voltage range options. View-model
 * collections are changed inside Application.Current.Dispatcher.Invoke, so the device I/O can run
 * off the UI thread. The product range ID (SEQUOIA, TAHOE or AST) selects which settings are
 * skipped and how voltage ranges are built.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows;

using NorveRex.PresentationEntities;
using NorveRex.PresentationEntities.Enums;
using NorveRex.Views;

using PowerSeries.Common;
using PowerSeries.Common.Enums;
using PowerSeries.Common.Logging;
using PowerSeries.Communication.Contracts.Exceptions;
using PowerSeries.Core.Mvvm;
using PowerSeries.Core.Mvvm.Helpers;
using PowerSeries.DeviceDescription.Entities;
using PowerSeries.Services;
using PowerSeries.Services.DeviceConfigurationService;


namespace NorveRex.Controller
{
    public partial class ApplicationController : PropertyChangedBase
    {
        #region [ Device Hardware Initialise ]

        /// <summary>
        /// Runs the full read followed by the UI refresh. Device I/O runs on the calling thread,
        /// and view-model updates are marshalled to the dispatcher. Any exception is logged and
        /// rethrown to the caller. The finally block returns the user action state to FromUI on
        /// both the success and the error path.
        /// </summary>
        public void ReadDeviceSettingsFromDeviceAndUpdateUI()
        {
            try
            {
                // Set to FromCode before the read, because the read path itself changes the
                // steady-state view model: it rebuilds VoltageRanges and raises the SteadyState
                // notification.
                steadyStateViewModel.SetUserActionState(UserActionValue.FromCode);
                ReadFromDeviceAndUpdateDeviceContext();
                Application.Current.Dispatcher.Invoke(() =>
                {
                    // Set again inside the dispatcher callback, and once more after
                    // SetDCOffsetLabelText. UpdateUISettings therefore runs with FromCode whatever
                    // state the preceding call leaves behind.
                    steadyStateViewModel.SetUserActionState(UserActionValue.FromCode);
                    steadyStateViewModel.SetDCOffsetLabelText();
                    steadyStateViewModel.SetUserActionState(UserActionValue.FromCode);
                    steadyStateViewModel.UpdateUISettings();
                    mainViewModel.UpdateUI();
                    // The connection string comes from the communication service's hardware
                    // interface name, not from the device settings.
                    DeviceContext.Instance.DeviceConnectionStatus.ConnectionString = this.communicationService.GetDeviceHardwareInterfaceName();
                    mainViewModel.DeviceInfo = DeviceContext.Instance.DeviceInfo;
                    // The menu, source-mode and clip-level updates read the DeviceContext filled
                    // by the read above, so they must stay after it.
                    UpdateMenuItemsBasedonDeviceOptions();
                    UpdateMenuWhenFrequencyModeIsSetExternal();
                    UpdateSourceModesSelectedInConfiguration();
                    UpdateClipLevels();
                    // Restored to FromUI once the UI is refreshed. The finally block repeats this
                    // for the exception path.
                    steadyStateViewModel.SetUserActionState(UserActionValue.FromUI);
                });
            }
            catch (Exception ex)
            {
                Logger.Log(ex, ex.Message);
                throw;
            }
            finally
            {
                steadyStateViewModel.SetUserActionState(UserActionValue.FromUI);
            }
        }

        /// <summary>
        /// Reads the operating selection and limits first. It then reads every communicable setting
        /// of the "SteadyStateID" device function, minus a product-specific skip list, and
        /// refreshes DeviceSettingProvider from the result.
        /// </summary>
        public void OnlyReadDeviceSettingsFromDevice()
        {
            var productRangeID = DeviceDescriptionController.GetCurrentDeviceModel().ProductRangeID;
            ReadOperatingSelection();
            ReadLimits();
            var variableDeviceSettings = DeviceContext.Instance.DeviceFunctions.FirstOrDefault(x => x.ID == "SteadyStateID").DeviceSettings
                .Where(x => x.IsCommunicable).ToList();
            // For SEQUOIA the skip list depends on the operating mode. ConstantVoltage skips the
            // current reference and ALC modes. ConstantCurrent also skips the protection mode and
            // delay. ConstantPower skips the protection settings plus the voltage reference and
            // ALC modes. Any other mode leaves this part of the list empty.
            if (productRangeID.ToUpperInvariant() == "SEQUOIA")
            {
                string[] sequoiavSettings = new string[0];

                if (DeviceContext.Instance.SteadyState.OperatingMode.Value == OperatingMode.ConstantVoltage)
                {
                    sequoiavSettings = new[] { "CurrentReferenceMode_ID", "CurrentAlcMode_ID" };
                }

                if (DeviceContext.Instance.SteadyState.OperatingMode.Value == OperatingMode.ConstantCurrent)
                {
                    sequoiavSettings = new[] { "ProtectionMode_ID", "CurrentProtectionDelay_ID", "CurrentReferenceMode_ID", "CurrentAlcMode_ID" };
                }

                if (DeviceContext.Instance.SteadyState.OperatingMode.Value == OperatingMode.ConstantPower)
                {
                    sequoiavSettings = new[] { "ProtectionMode_ID", "CurrentProtectionDelay_ID", "VoltageReferenceMode_ID", "AlcMode_ID" };
                }


                // These nine IDs are always skipped for SEQUOIA. In ConstantCurrent, for example,
                // 4 + 9 = 13 IDs are removed.
                string[] commonSequoiavSettings = { "ActivePower_ID", "ReactivePower_ID", "PhaseShift_ID", "Resistance_ID", "Inductance_ID", "Capacitance_ID", "OperatingMode_ID", "ELoadMode_ID", "EHF_ID", };

                sequoiavSettings = sequoiavSettings.ToList().Concat(commonSequoiavSettings.ToList()).ToArray();

                // Each pass removes every setting whose ID matches. An ID that is not in the list
                // changes nothing.
                foreach (var settingToSkip in sequoiavSettings)
                {
                    variableDeviceSettings = variableDeviceSettings.Where(x => x.ID != settingToSkip).ToList();
                }
            }
            else if (productRangeID.ToUpperInvariant() == "TAHOE")
            {
                // TAHOE skips only EHF_ID. Any other product range reads the full communicable
                // list.
                string[] tahoeSettings = { "EHF_ID" };

                foreach (var settingToSkip in tahoeSettings)
                {
                    variableDeviceSettings = variableDeviceSettings.Where(x => x.ID != settingToSkip).ToList();
                }
            }
            // All remaining settings are read in one call. UpdateDeviceContext later reads values
            // through DeviceSettingProvider.Instance, so this refresh comes before it in
            // ReadFromDeviceAndUpdateDeviceContext.
            communicationService.ReadSettings(variableDeviceSettings);
            DeviceSettingProvider.Instance.UpdateSettings();
        }

        /// <summary>
        /// Sends the IEEE 488.2 "*OPC?" query. A reply of "1" or "+1" counts as complete. Any other
        /// reply, including an empty one, returns false.
        /// </summary>
        public bool CheckifPendingOperationsCompleted()
        {
            var readResult = this.readOperationResult;
            readResult = this.communicationService.Read("*OPC?");
            return readResult.DeviceValue == "1" || readResult.DeviceValue == "+1";
        }

        /// <summary>
        /// Read from device and update device context.
        /// </summary>
        public void ReadFromDeviceAndUpdateDeviceContext()
        {
            // "abort" is written whatever the connection status is.
            this.communicationService.Write("abort");
            // On a live connection, the method polls until the device reports that pending
            // operations are complete. The check comes before each 100 ms sleep, so even an
            // immediate "1" costs one sleep. The loop has no attempt limit and ends only when the
            // check returns true.
            if (DeviceContext.Instance.DeviceConnectionStatus.ConnectionStatus == DeviceConnectionStatusMode.Live)
            {
                var readyTopendLoadConfig = false;
                do
                {
                    readyTopendLoadConfig = this.CheckifPendingOperationsCompleted();
                    Thread.Sleep(100);
                }
                while (readyTopendLoadConfig != true);
            }
            // Device options are read before IsAdvOptFeatEnabled is tested below.
            ReadDeviceConfigOptions();
            if (DeviceContext.Instance.SteadyState.IsAdvOptFeatEnabled)
            {
                // Sets the measurement array mode, then loads waveforms synchronously on the
                // dispatcher thread.
                communicationService.Write("meas:array:mode asc");
                Application.Current.Dispatcher.Invoke(() =>
                {
                    this.LoadWaveformsFromDevice();
                });
            }
            // Settings must be read and the provider refreshed before UpdateDeviceContext derives
            // limits and ranges from them.
            OnlyReadDeviceSettingsFromDevice();
            UpdateDeviceContext();

            var productRangeID = DeviceDescriptionController.GetCurrentDeviceModel().ProductRangeID;
            // SEQUOIA and TAHOE on a live connection use the all-command read. Every other product
            // range, and any connection that is not live, uses ReadPhaseControlSettings.
            if ((productRangeID.ToUpperInvariant() == "SEQUOIA" || productRangeID.ToUpperInvariant() == "TAHOE") &&
                DeviceContext.Instance.DeviceConnectionStatus.ConnectionStatus == DeviceConnectionStatusMode.Live)
            {
                ReadPhaseControlSettingsAllCommandLiveMode();
            }
            else
            {
                ReadPhaseControlSettings();
            }

            steadyStateViewModel.NotifyProperty("SteadyState");
        }

        /// <summary>
        /// Update DeviceContext after Device Read.
        /// </summary>
        private void UpdateDeviceContext()
        {
            // The steps run in a fixed order. Steady-state values other than range and limits come
            // first, then voltage hardware limits and range options, then the voltage range
            // selection. User limits from the configuration view model follow, but only when the
            // connection is not live. Current, frequency and voltage limits come last.
            UpdateSteadyStateContextExceptVoltRange_CurrLim_Freq_Volt_AfterDeviceRead();
            UpdateDeviceContext_Voltage_HardwareLimits_And_VoltageRanges_AfterDeviceRead();
            UpdateSteadyStateContext_VoltRange_AfterDevice();
            if (DeviceContext.Instance.DeviceConnectionStatus.ConnectionStatus != DeviceConnectionStatusMode.Live)
            {
                this.configurationViewModel.UpdateUserLimitsAfterDeviceRead();
            }
            UpdateSteadyStateContext_CurrLim_Freq_Volt_Limits_AfterDeviceRead();
            // TryParse sets its output to 0 when parsing fails. An unreadable min or max therefore
            // becomes a 0 hardware limit, not an exception.
            if (DeviceContext.Instance.SteadyState.IsImpedanceResistanceAvailable)
            {
                double dMin = 0;
                double dMax = 0;
                Double.TryParse(
                    DeviceSettingProvider.Instance.ImpedanceResistanceMin.DeviceValue,
                    NumberStyles.Float,
                    CultureInfo.InvariantCulture,
                    out dMin);
                Double.TryParse(
                     DeviceSettingProvider.Instance.ImpedanceResistanceMax.DeviceValue,
                     NumberStyles.Float,
                     CultureInfo.InvariantCulture,
                     out dMax);
                DeviceContext.Instance.HardwareLimit.ImpedanceResistance.Min = dMin;
                DeviceContext.Instance.HardwareLimit.ImpedanceResistance.Max = dMax;
            }
        }

        /// <summary>
        /// Chooses the range setting that matches the current VoltageMode. The voltage hardware Min
        /// comes from that setting's LOW allowed value and Max from its HIGH value. For example,
        /// LOW "150" and HIGH "300" give Min 150 and Max 300. The method then rebuilds
        /// VoltageRanges and decides whether the HVHX range applies.
        /// </summary>
        private void UpdateDeviceContext_Voltage_HardwareLimits_And_VoltageRanges_AfterDeviceRead()
        {
            var voltageHardwareLimit = DeviceSettingProvider.Instance.VoltageHardwareLimit;
            DeviceSetting voltageRange = null;
            switch (DeviceContext.Instance.SteadyState.VoltageMode.Value)
            {
                case VoltageMode.AC:
                    voltageRange = DeviceSettingProvider.Instance.AcVoltageRange;
                    break;
                case VoltageMode.DC:
                    voltageRange = DeviceSettingProvider.Instance.DcVoltageRange;
                    break;
                case VoltageMode.ACDC:
                    voltageRange = DeviceSettingProvider.Instance.AcDcVoltageRange;
                    break;
            }

            // This local is shared between the dispatcher lambda and the limit query further down.
            ReadOperationResult readOperationResult = null;
            DeviceEnumValue lowVoltageSetting = voltageRange.DeviceSettingEnumaration.AllowedValues.FirstOrDefault(x => x.ID == "LOW");
            DeviceEnumValue highVoltageSetting = voltageRange.DeviceSettingEnumaration.AllowedValues.FirstOrDefault(x => x.ID == "HIGH");
            DeviceContext.Instance.HardwareLimit.Voltage.Min = double.Parse(lowVoltageSetting.DeviceValue, CultureInfo.InvariantCulture.NumberFormat);
            DeviceContext.Instance.HardwareLimit.Voltage.Max = double.Parse(highVoltageSetting.DeviceValue, CultureInfo.InvariantCulture.NumberFormat);

            var productDetail = DeviceDescriptionController.GetCurrentDeviceModel();
            var productRange = productDetail.ProductRangeID;
            // Invoke is synchronous, so VoltageRanges is fully rebuilt before the hardware-limit
            // checks that follow run on this thread.
            Application.Current.Dispatcher.Invoke(() =>
            {
                this.steadyStateViewModel.VoltageRanges.Clear();

                // For AST, the min and max ranges are queried directly. Each reply keeps only the
                // text before the first '.', or before the first ',' if there is no '.', and
                // otherwise the whole reply. For example, "150.00" becomes "150" and "300,0"
                // becomes "300". An empty reply adds no option.
                if (productRange.ToUpperInvariant() == "AST")
                {
                    readOperationResult = this.communicationService.Read("volt:rang? min");
                    if (!string.IsNullOrEmpty(readOperationResult.DeviceValue))
                    {
                        var readvoltstring = readOperationResult.DeviceValue;
                        var lowVoltageSettingV = new DeviceEnumValue();
                        lowVoltageSettingV.ID = "LOW";
                        if (readvoltstring.IndexOf('.', 0) > -1)
                        {
                            lowVoltageSettingV.DeviceValue = readvoltstring.Substring(0, readvoltstring.IndexOf('.', 0));
                            lowVoltageSettingV.Description = readvoltstring.Substring(0, readvoltstring.IndexOf('.', 0));
                        }
                        else if (readvoltstring.IndexOf(',', 0) > -1)
                        {
                            lowVoltageSettingV.DeviceValue = readvoltstring.Substring(0, readvoltstring.IndexOf(',', 0));
                            lowVoltageSettingV.Description = readvoltstring.Substring(0, readvoltstring.IndexOf(',', 0));
                        }
                        else
                        {
                            lowVoltageSettingV.DeviceValue = readOperationResult.DeviceValue;
                            lowVoltageSettingV.Description = readOperationResult.DeviceValue;
                        }

                        // The option uses the LOW or HIGH ID with the selected range setting and
                        // is added unchecked.
                        var option = Utilities.GetRadioButtonOption<VoltageRangeMode>(lowVoltageSettingV, voltageRange, true);
                        option.IsChecked = false;
                        this.steadyStateViewModel.VoltageRanges.Add(option);
                    }

                    readOperationResult = this.communicationService.Read("volt:rang? max");
                    if (!string.IsNullOrEmpty(readOperationResult.DeviceValue))
                    {
                        var readvoltstring = readOperationResult.DeviceValue;
                        var highVoltageSettingV = new DeviceEnumValue();
                        highVoltageSettingV.ID = "HIGH";
                        if (readvoltstring.IndexOf('.', 0) > -1)
                        {
                            highVoltageSettingV.DeviceValue = readvoltstring.Substring(0, readvoltstring.IndexOf('.', 0));
                            highVoltageSettingV.Description = readvoltstring.Substring(0, readvoltstring.IndexOf('.', 0));
                        }
                        else if (readvoltstring.IndexOf(',', 0) > -1)
                        {
                            highVoltageSettingV.DeviceValue = readvoltstring.Substring(0, readvoltstring.IndexOf(',', 0));
                            highVoltageSettingV.Description = readvoltstring.Substring(0, readvoltstring.IndexOf(',', 0));
                        }
                        else
                        {
                            highVoltageSettingV.DeviceValue = readOperationResult.DeviceValue;
                            highVoltageSettingV.Description = readOperationResult.DeviceValue;
                        }

                        var option = Utilities.GetRadioButtonOption<VoltageRangeMode>(highVoltageSettingV, voltageRange, true);
                        option.IsChecked = false;
                        this.steadyStateViewModel.VoltageRanges.Add(option);
                    }
                }
                else if (productRange.ToUpperInvariant() == "SEQUOIA")
                {
                    // The flag is overwritten on every iteration, so its final value comes from
                    // the last allowed value. With exactly three allowed values, the flag is set
                    // to true. An option whose text parses to 0, or fails to parse, is removed and
                    // sets the flag to false. Texts "150","300","0" end with the flag false. Texts
                    // "0","150","300" end with it true. Any other count leaves it false.
                    DeviceContext.Instance.HardwareLimit.Voltage.IsHVHXRangeApplicable = false;
                    foreach (var vRange in voltageRange.DeviceSettingEnumaration.AllowedValues)
                    {
                        var option = Utilities.GetRadioButtonOption<VoltageRangeMode>(vRange, voltageRange, true);
                        option.IsChecked = false;
                        double value;
                        Double.TryParse(option.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
                        this.steadyStateViewModel.VoltageRanges.Add(option);

                        if (voltageRange.DeviceSettingEnumaration.AllowedValues.Count == 3)
                        {
                            DeviceContext.Instance.HardwareLimit.Voltage.IsHVHXRangeApplicable = true;

                            if (value == 0)
                            {
                                this.steadyStateViewModel.VoltageRanges.Remove(option);
                                DeviceContext.Instance.HardwareLimit.Voltage.IsHVHXRangeApplicable = false;
                            }
                        }
                        else
                        {
                            DeviceContext.Instance.HardwareLimit.Voltage.IsHVHXRangeApplicable = false;
                        }
                    }
                }
                else if (productRange.ToUpperInvariant() == "TAHOE")
                {
                    // Gives the same result as the SEQUOIA branch. The flag is only reset at the
                    // start of each iteration instead of once before the loop.
                    foreach (var vRange in voltageRange.DeviceSettingEnumaration.AllowedValues)
                    {
                        var option = Utilities.GetRadioButtonOption<VoltageRangeMode>(vRange, voltageRange, true);
                        option.IsChecked = false;
                        double value;
                        Double.TryParse(option.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
                        this.steadyStateViewModel.VoltageRanges.Add(option);
                        DeviceContext.Instance.HardwareLimit.Voltage.IsHVHXRangeApplicable = false;

                        if (voltageRange.DeviceSettingEnumaration.AllowedValues.Count == 3)
                        {
                            DeviceContext.Instance.HardwareLimit.Voltage.IsHVHXRangeApplicable = true;

                            if (value == 0)
                            {
                                DeviceContext.Instance.HardwareLimit.Voltage.IsHVHXRangeApplicable = false;
                                this.steadyStateViewModel.VoltageRanges.Remove(option);
                            }
                        }
                        else
                        {
                            DeviceContext.Instance.HardwareLimit.Voltage.IsHVHXRangeApplicable = false;
                        }
                    }
                }
                else
                {
                    // Other product ranges add every allowed value and leave IsHVHXRangeApplicable
                    // untouched here.
                    foreach (var vRange in voltageRange.DeviceSettingEnumaration.AllowedValues)
                    {
                        var option = Utilities.GetRadioButtonOption<VoltageRangeMode>(vRange, voltageRange, true);
                        option.IsChecked = false;
                        this.steadyStateViewModel.VoltageRanges.Add(option);
                    }
                }
            });

            // When the provider has no voltage hardware limit setting, "lim:volt?" is queried
            // directly. A reply with exactly three comma-separated fields marks HVHX as applicable
            // and stores the third field. For example, "150,300,600" gives HvXvValue 600. Here the
            // flag can only be raised, never cleared.
            if (voltageHardwareLimit == null)
            {
                readOperationResult = this.communicationService.Read("lim:volt?");
                if (!string.IsNullOrEmpty(readOperationResult.DeviceValue))
                {
                    string[] limArray = readOperationResult.DeviceValue.Split(',');

                    if (limArray.Count() == 3)
                    {
                        double value = 0;
                        double.TryParse(limArray[2], NumberStyles.Float, CultureInfo.InvariantCulture, out value);
                        DeviceContext.Instance.HardwareLimit.Voltage.IsHVHXRangeApplicable = true;
                        DeviceContext.Instance.HardwareLimit.Voltage.HvXvValue = value;
                    }
                }
            }
            else
            {
                // With a stored setting, the same three-field rule applies, but only in AC mode
                // and only when the last field is not the literal "0". "150,300,0" leaves the flag
                // as the range loop left it.
                if (!string.IsNullOrEmpty(voltageHardwareLimit.DeviceValue))
                {
                    string[] limArray = voltageHardwareLimit.DeviceValue.Split(',');

                    if (limArray.Count() == 3 &&
                        DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.AC &&
                        limArray.LastOrDefault() != "0")
                    {
                        double value = 0;
                        double.TryParse(limArray.LastOrDefault(), NumberStyles.Float, CultureInfo.InvariantCulture, out value);
                        DeviceContext.Instance.HardwareLimit.Voltage.IsHVHXRangeApplicable = true;
                        DeviceContext.Instance.HardwareLimit.Voltage.HvXvValue = value;
                    }
                }
            }

            // The HVHX option's text becomes HvXvValue truncated toward zero, so 600.7 shows as
            // "600". If no option has the HVHX value, nothing changes.
            if (DeviceContext.Instance.HardwareLimit.Voltage.IsHVHXRangeApplicable)
            {
                var HvXv = this.steadyStateViewModel.VoltageRanges.FirstOrDefault(x => x.Value == VoltageRangeMode.HVHX);
                if (HvXv != null)
                {
                    HvXv.Text = ((int)DeviceContext.Instance.HardwareLimit.Voltage.HvXvValue).ToString(CultureInfo.InvariantCulture);
                }
            }
        }
        #endregion
    }
}
