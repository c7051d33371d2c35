/*
 * Reads the instrument's present settings through the communication service and copies them into
 * the shared DeviceContext singleton and the steady-state, configuration and main view models. The
 * voltage-range step first looks for the device's reported range among the existing options. If
 * none matches, it rebuilds that option list from the HV or EHV device description, or for AST
 * products from the device's own min and max replies. The current-limit step picks its queries by
 * product, and for TAHOE and SEQUOIA keeps the lower of the maximum and the high limit. Option and
 * operating-mode reads set availability flags that the menu updates at the end of
 * ReadOperatingSelection then use. The SEQUOIA regen-current read depends on the OperatingMode
 * that ReadOperatingSelection last stored, so running that method first changes what the
 * current-limit step reads.
 */
using NorveRex.PresentationEntities;
using NorveRex.Views;
using PowerSeries.Common;
using PowerSeries.Common.Enums;
using PowerSeries.Communication.Contracts.Exceptions;
using PowerSeries.Core;
using PowerSeries.Core.Mvvm;
using PowerSeries.Core.Mvvm.Helpers;
using PowerSeries.DeviceDescription.Entities;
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
        #region Methods

        private void UpdateSteadyStateContext_VoltRange_AfterDevice()
        {
            // Reads the active voltage range, then makes sure the option list holds an entry for
            // it, and finally refreshes LowVoltageRange and HighVoltageRange from that list.
            var result = communicationService.Read("volt:rang?");
            Double getVoltageRange = 0.0;
            if (!string.IsNullOrEmpty(result.DeviceValue))
            {
                // Newlines and spaces are stripped before parsing; a reply that does not parse
                // leaves getVoltageRange at 0, and that 0 is then matched like any other value.
                Double.TryParse(result.DeviceValue.Replace("\n", string.Empty).Trim(' '), NumberStyles.Float, CultureInfo.InvariantCulture, out getVoltageRange);
            }
            // Options are matched by parsing their Text as a number and comparing exactly, so a
            // reply of "300\n" becomes 300.0 and matches an option whose Text is "300".
            var getVoltRange = this.steadyStateViewModel.VoltageRanges.Where(x => double.Parse(x.Text, CultureInfo.InvariantCulture) == getVoltageRange).FirstOrDefault<PresentationEntities.Options<VoltageRangeMode>>();
            // A match only updates the context's selected range; the option list is left as it is.
            if (getVoltRange != null)
            {
                DeviceContext.Instance.SteadyState.VoltageRangeMode.Value = getVoltRange.Value;
                DeviceContext.Instance.SteadyState.VoltageRangeMode.Text = getVoltRange.Text;
            }
            // No existing option matched, so the list is rebuilt. The HV setting is tried first,
            // and the EHV setting only if the reported value is not among the HV allowed values.
            if (getVoltRange == null&& DeviceSettingProvider.Instance.HvVoltageRange != null)
            {
                if (DeviceSettingProvider.Instance.HvVoltageRange.DeviceSettingEnumaration.AllowedValues.Where(x => double.Parse(x.DeviceValue, CultureInfo.InvariantCulture) == getVoltageRange).FirstOrDefault<PowerSeries.DeviceDescription.Entities.DeviceEnumValue>() != null)
                {
                    // Every change to VoltageRanges in this branch goes through the application
                    // dispatcher, so it runs on the UI thread; Invoke waits until the change is
                    // done.
                    Application.Current.Dispatcher.Invoke(() => { steadyStateViewModel.VoltageRanges.Clear(); });
                    // AST products take their two entries from the device's min and max replies
                    // instead of the description's allowed values.
                    if (DeviceConfigurationService.DeviceDescriptionController.GetCurrentDeviceModel().ProductRangeID.ToUpperInvariant() == "AST")
                    {
                       result = communicationService.Read("volt:rang? min");
                        if (!string.IsNullOrEmpty(result.DeviceValue))
                        {
                            string value = result.DeviceValue;
                            DeviceEnumValue deviceEnumValueTemp = new DeviceEnumValue();
                            deviceEnumValueTemp.ID = "LOW";
                            // The reply is cut at the first '.' or else at the first ',', so
                            // "150.00" and "150,00" both give "150"; a reply with neither is used
                            // whole.
                            if (value.IndexOf('.', 0) > -1)
                            {
                                deviceEnumValueTemp.DeviceValue = value.Substring(0, value.IndexOf('.', 0));
                                deviceEnumValueTemp.Description = value.Substring(0, value.IndexOf('.', 0));

                            }
                            else if (value.IndexOf(',', 0) > -1)
                            {
                                deviceEnumValueTemp.DeviceValue = value.Substring(0, value.IndexOf(',', 0));
                                deviceEnumValueTemp.Description = value.Substring(0, value.IndexOf(',', 0));

                            }
                            else
                            {
                                deviceEnumValueTemp.DeviceValue = result.DeviceValue;
                                deviceEnumValueTemp.Description = result.DeviceValue;
                            }

                            // The entry is built against the HV setting and left unchecked, so
                            // nothing in the rebuilt list is selected.
                            var voltageRangeItem = Utilities.GetRadioButtonOption<VoltageRangeMode>(deviceEnumValueTemp, DeviceSettingProvider.Instance.HvVoltageRange);
                            voltageRangeItem.IsChecked = false;
                            Application.Current.Dispatcher.Invoke(() => { steadyStateViewModel.VoltageRanges.Add(voltageRangeItem); });
                        }

                        // Same handling as the min reply above, but the entry gets the ID "HIGH".
                        result = communicationService.Read("volt:rang? max");
                        if (!string.IsNullOrEmpty(result.DeviceValue))
                        {
                            string value = result.DeviceValue;
                            DeviceEnumValue deviceEnumValueTemp = new DeviceEnumValue();
                            deviceEnumValueTemp.ID = "HIGH";
                            if (value.IndexOf('.', 0) > -1)
                            {
                                deviceEnumValueTemp.DeviceValue = value.Substring(0, value.IndexOf('.', 0));
                                deviceEnumValueTemp.Description = value.Substring(0, value.IndexOf('.', 0));

                            }
                            else if (value.IndexOf(',', 0) > -1)
                            {
                                deviceEnumValueTemp.DeviceValue = value.Substring(0, value.IndexOf(',', 0));
                                deviceEnumValueTemp.Description = value.Substring(0, value.IndexOf(',', 0));

                            }
                            else
                            {
                                deviceEnumValueTemp.DeviceValue = result.DeviceValue;
                                deviceEnumValueTemp.Description = result.DeviceValue;
                            }
                            var voltageRangeItem = Utilities.GetRadioButtonOption<VoltageRangeMode>(deviceEnumValueTemp, DeviceSettingProvider.Instance.HvVoltageRange);
                            voltageRangeItem.IsChecked = false;
                            Application.Current.Dispatcher.Invoke(() => { steadyStateViewModel.VoltageRanges.Add(voltageRangeItem); });
                        }
                    }
                    else
                    {
                        // Outside AST, one unchecked entry is added for each HV allowed value, in
                        // description order.
                        foreach (var item in DeviceSettingProvider.Instance.HvVoltageRange.DeviceSettingEnumaration.AllowedValues)
                        {
                            var voltageRangeItem = Utilities.GetRadioButtonOption<VoltageRangeMode>(item, DeviceSettingProvider.Instance.HvVoltageRange);
                            voltageRangeItem.IsChecked = false;
                            Application.Current.Dispatcher.Invoke(() => { steadyStateViewModel.VoltageRanges.Add(voltageRangeItem); });
                        }
                    }
                }
                else if (DeviceSettingProvider.Instance.EHvVoltageRange != null && DeviceSettingProvider.Instance.EHvVoltageRange.DeviceSettingEnumaration.AllowedValues.Where(x => double.Parse(x.DeviceValue, CultureInfo.InvariantCulture) == getVoltageRange).FirstOrDefault<PowerSeries.DeviceDescription.Entities.DeviceEnumValue>() != null)
                {
                    Application.Current.Dispatcher.Invoke(() => { steadyStateViewModel.VoltageRanges.Clear(); });
                    // OpMode follows the current AC, DC or ACDC voltage mode and stays null for
                    // any other mode; only the AST entries below use it.
                    DeviceSetting OpMode = null; ;
                    switch (DeviceContext.Instance.SteadyState.VoltageMode.Value)
                    {
                        case VoltageMode.AC:
                            OpMode = DeviceSettingProvider.Instance.AcVoltageRange;
                            break;
                        case VoltageMode.DC:
                            OpMode = DeviceSettingProvider.Instance.DcVoltageRange;
                            break;
                        case VoltageMode.ACDC:
                            OpMode = DeviceSettingProvider.Instance.AcDcVoltageRange;
                            break;
                        default:
                            break;
                    }
                    if (DeviceConfigurationService.DeviceDescriptionController.GetCurrentDeviceModel().ProductRangeID.ToUpperInvariant() == "AST")
                    {
                        result = communicationService.Read("volt:rang? min");
                        if (!string.IsNullOrEmpty(result.DeviceValue))
                        {
                            // The reply is cut to its whole part, as in the HV branch; one that
                            // is not a number gives 0 for this entry.
                            double temp = 0; int HVS_Min_Range;
                            double.TryParse(result.DeviceValue, NumberStyles.Float, CultureInfo.InvariantCulture, out temp);
                            // The cast drops the fraction rather than rounding, so a reply of
                            // "600.9" gives 600 and the entry text "600".
                            HVS_Min_Range = (int)temp;
                            var voltageRangeItem = Utilities.GetRadioButtonOption<VoltageRangeMode>(new DeviceEnumValue() { ID = "LOW", DeviceValue = HVS_Min_Range.ToString(), Description = HVS_Min_Range.ToString() }, OpMode);
                            voltageRangeItem.IsChecked = false;
                            steadyStateViewModel.VoltageRanges.Add(voltageRangeItem);
                        }

                        result = communicationService.Read("volt:rang? max");
                        if (!string.IsNullOrEmpty(result.DeviceValue))
                        {
                            // Same handling as the min reply, giving the "HIGH" entry.
                            double temp = 0; int HVS_Max_Range;
                            double.TryParse(result.DeviceValue, NumberStyles.Float, CultureInfo.InvariantCulture, out temp);
                            HVS_Max_Range = (int)temp;
                            var voltageRangeItem = Utilities.GetRadioButtonOption<VoltageRangeMode>(new DeviceEnumValue() { ID = "HIGH", DeviceValue = HVS_Max_Range.ToString(), Description = HVS_Max_Range.ToString() }, OpMode);
                            voltageRangeItem.IsChecked = false;
                            steadyStateViewModel.VoltageRanges.Add(voltageRangeItem);
                        }
                    }
                    else
                    {
                        // Outside AST, the entries come from the EHV allowed values, one unchecked
                        // entry per value.
                        foreach (var item in DeviceSettingProvider.Instance.EHvVoltageRange.DeviceSettingEnumaration.AllowedValues)
                        {
                            var voltageRangeItem = Utilities.GetRadioButtonOption<VoltageRangeMode>(item, DeviceSettingProvider.Instance.HvVoltageRange);
                            voltageRangeItem.IsChecked = false;
                            Application.Current.Dispatcher.Invoke(() => { steadyStateViewModel.VoltageRanges.Add(voltageRangeItem); });
                        }
                    }
                }
            }

            // This runs whether or not the list was rebuilt. If no entry has the L or H value, the
            // matching property keeps whatever it held before.
            var range = steadyStateViewModel.VoltageRanges.FirstOrDefault(x => x.Value == VoltageRangeMode.L);
            if (range != null)
            {
                LowVoltageRange = range.Text;
            }
            var high = steadyStateViewModel.VoltageRanges.FirstOrDefault(x => x.Value == VoltageRangeMode.H);
            if (high != null)
            {
                HighVoltageRange = high.Text;
            }
        }

        private void UpdateSteadyStateContext_CurrentLimit_AfterDevice()
        {
            // Reads the device's maximum current and stores it in the context, rounded to three
            // decimals; the queries used depend on the product range.
            string productRangeId = (DeviceConfigurationService.DeviceDescriptionController.GetCurrentDeviceModel().ProductRangeID);

            // Products other than SEQUOIA and TAHOE take this branch; those two use the high/low
            // limit path.
            if (productRangeId.ToUpperInvariant() != "SEQUOIA" && productRangeId.ToUpperInvariant() != "TAHOE")
            {
                var result = communicationService.Read("curr?max");
                if (!string.IsNullOrEmpty(result.DeviceValue))
                {
                    // The reply is compared as text with the stored max written in invariant
                    // culture. With a stored 10 the text is "10", so a reply of "10.000" still
                    // gets parsed, and stores 10 again. A reply that does not parse stores 0.
                    if (result.DeviceValue != DeviceContext.Instance.SteadyState.Current.Max.ToString(CultureInfo.InvariantCulture))
                    {
                        double tempArm = 0.0;
                        Double.TryParse(result.DeviceValue, NumberStyles.Float, CultureInfo.InvariantCulture, out tempArm);
                        // Rounding to three places turns a reply of 12.34567 into 12.346.
                        DeviceContext.Instance.SteadyState.Current.Max = Math.Round(tempArm, 3);
                    }
                }
            }
            else if(productRangeId.ToUpperInvariant() == "TAHOE" || productRangeId.ToUpperInvariant() == "SEQUOIA")
            {
                string result = "";
                string valCurLimitHigh = "";
                string valCurLimitLow = "";
                // Both sides are cast to int so two different enum types can be compared; only the
                // Offline state makes three separate reads.
                if ((int)DeviceContext.Instance.DeviceConnectionStatus.ConnectionStatus ==(int) PresentationEntities.Enums.DeviceConnectionStatusMode.Offline)
                {
                    result = ReadFromDevice("curr?max");
                    valCurLimitHigh = ReadFromDevice("curr:high?");
                    valCurLimitLow= ReadFromDevice("curr:low?");
                }
                else
                {
                    // A connected device answers the three queries in one round trip, split on ';'
                    // into max, high and low in that order; offline each is read on its own. A
                    // missing part reads as empty.
                    string[] commands = ReadFromDevice("curr?max;:curr:high?;:curr:low?").Split(';');
                    result = commands[0];
                    valCurLimitHigh = commands.Length > 1 ? commands[1] : "";
                    valCurLimitLow = commands.Length > 2 ? commands[2] : "";
                }
                // Max is updated only when all three replies are non-empty; otherwise the stored
                // max stays as it was.
                if (!string.IsNullOrEmpty(result) && !string.IsNullOrEmpty(valCurLimitHigh) && !string.IsNullOrEmpty(valCurLimitLow))
                {
                    double tempCurLimitOriginalMax, tempCurLimitHigh, tempCurLimitLow;
                    tempCurLimitOriginalMax = 0.0;
                    tempCurLimitHigh = 0.0;
                    tempCurLimitLow = 0.0;
                    Double.TryParse(result, NumberStyles.Float, CultureInfo.InvariantCulture, out tempCurLimitOriginalMax);
                    Double.TryParse(valCurLimitHigh, NumberStyles.Float, CultureInfo.InvariantCulture, out tempCurLimitHigh);
                    Double.TryParse(valCurLimitLow, NumberStyles.Float, CultureInfo.InvariantCulture, out tempCurLimitLow);

                    // The smaller of the two values wins: a high limit of 8 with a max of 10
                    // stores 8, a high limit of 12 stores 10, and equal values store the max.
                    if (tempCurLimitHigh < tempCurLimitOriginalMax)
                    {
                        DeviceContext.Instance.SteadyState.Current.Max = Math.Round(tempCurLimitHigh, 3);
                    }
                    else
                    {
                        DeviceContext.Instance.SteadyState.Current.Max = Math.Round(tempCurLimitOriginalMax, 3);
                    }
                }
                // Regen current bounds are read only for SEQUOIA in SinkGridSim mode, as last
                // stored by ReadOperatingSelection.
                if (productRangeId.ToUpperInvariant() == "SEQUOIA" && DeviceContext.Instance.SteadyState.OperatingMode.Value == PowerSeries.Common.Enums.OperatingMode.SinkGridSim)
                {
                    //get reg:curr:min
                    result = ReadFromDevice("reg:curr?min");
                    if (!string.IsNullOrEmpty(result))
                    {
                        // A reply that is not a number gives 0, as with the TryParse calls above.
                        DeviceContext.Instance.SteadyState.RegenCurrentVal.Min = DoubleParse(result);
                    }
                    //get reg:curr:max
                    result = ReadFromDevice("reg:curr?max");
                    if (!string.IsNullOrEmpty(result))
                    {
                        DeviceContext.Instance.SteadyState.RegenCurrentVal.Max = DoubleParse(result);
                    }
                }
            }                
        }

        /// <summary>
        /// Updates the option-driven flags in the steady-state context, and the legacy-model text,
        /// from the device's option list.
        /// </summary>
        public void ReadDeviceConfigOptions()
        {
            // The shared option list is handed to the communication service first; every lookup
            // below searches that list by option ID.
            communicationService.ReadDeviceOptions(DeviceContext.Instance.DeviceOptions);
            // The advanced-feature flag is true only when option 4 is present and available; a
            // missing option counts as unavailable.
            var option = DeviceContext.Instance.DeviceOptions.FirstOrDefault(x => x.ID == PowerSeries.DeviceDescription.Entities.DeviceOptionConfigID.DeviceOptionConfig4.ToString());
            if (option != null)
            {
                if (option.IsAvailable)
                {
                    DeviceContext.Instance.SteadyState.IsAdvOptFeatEnabled = true;
                }
                else
                    DeviceContext.Instance.SteadyState.IsAdvOptFeatEnabled = false;
            }
            else
                DeviceContext.Instance.SteadyState.IsAdvOptFeatEnabled = false;

            // For SEQUOIA and TAHOE, option 36's availability is overwritten from the firmware
            // revision, so a revision containing "-4" turns it on whatever the device reported.
            if (GetDeviceModel() == "SEQUOIA" || GetDeviceModel() == "TAHOE")
            {
                var regenOption = DeviceContext.Instance.DeviceOptions.FirstOrDefault(x => x.ID == PowerSeries.DeviceDescription.Entities.DeviceOptionConfigID.DeviceOptionConfig36.ToString());
                if (DeviceContext.Instance.DeviceInfo.FirmWareRevision.Contains("-4"))
                {
                    regenOption.IsAvailable = true;
                }
                else
                {
                    regenOption.IsAvailable = false;
                }
            }
            var legacyOption = DeviceContext.Instance.DeviceOptions.FirstOrDefault(x => x.ID == PowerSeries.DeviceDescription.Entities.DeviceOptionConfigID.DeviceOptionConfig31.ToString());
            // The legacy flag follows option 31 the same way as option 4 above; the legacy model
            // is read only when the option is available.
            if (legacyOption != null)
            {
                if (legacyOption.IsAvailable)
                {
                    DeviceContext.Instance.SteadyState.IsLegacyOptionEnabled = true;

                    var legacyOptionValue = communicationService.Read("SYST:LEG?");
                    if (!string.IsNullOrEmpty(legacyOptionValue.DeviceValue))
                    {
                        // Only the exact replies "1" and "ON" count as legacy mode being on; any
                        // other reply leaves the model and option text unchanged.
                        if (legacyOptionValue.DeviceValue == "1" || legacyOptionValue.DeviceValue == "ON")
                        {
                            legacyOptionValue = communicationService.Read("SYST:LEG:MOD?");
                            if (!string.IsNullOrEmpty(legacyOptionValue.DeviceValue))
                            {
                                DeviceContext.Instance.DeviceInfo.LegacyModel = legacyOptionValue.DeviceValue;
                                var Opt = configurationViewModel.DeviceOptions.FirstOrDefault(x => x.ID == PowerSeries.DeviceDescription.Entities.DeviceOptionConfigID.DeviceOptionConfig31.ToString());
                                // The model is appended as " : model" only when the text has no
                                // ':' yet, so repeated calls do not append it twice.
                                if (!Opt.Text.Contains(":"))
                                    Opt.Text = Opt.Text + " : " + DeviceContext.Instance.DeviceInfo.LegacyModel;
                            }
                        }
                    }
                }
                else
                    DeviceContext.Instance.SteadyState.IsLegacyOptionEnabled = false;
            }
            else
                DeviceContext.Instance.SteadyState.IsLegacyOptionEnabled = false;
        }

        /// <summary>
        /// Resets the operating-mode flags, reads the mode for SEQUOIA, then refreshes the menus
        /// from the resulting state.
        /// </summary>
        public void ReadOperatingSelection()
        {
            string productRangeId = (DeviceConfigurationService.DeviceDescriptionController.GetCurrentDeviceModel().ProductRangeID);
            // The flags are reset first so every call starts from the same state; products other
            // than SEQUOIA keep these reset values except IsSourceSinkAvailable.
            mainViewModel.IsOperatingModeVisible = false;
            DeviceContext.Instance.SteadyState.ELoadMode.IsAvailable = false;
            DeviceContext.Instance.SteadyState.IsSourceSinkAvailable = false;
            DeviceContext.Instance.SteadyState.IsEloadCurrentAvailable = false;
            DeviceContext.Instance.SteadyState.OperatingModeStr = string.Empty;
            DeviceContext.Instance.SteadyState.EloadModeStr = string.Empty;

            if (productRangeId.ToUpperInvariant() == "SEQUOIA")
            {
                MainViewModel.IsOperatingModeVisible = true;
                // The reply is lower-cased before comparing. A reply that is non-empty but matches
                // none of the three modes leaves OperatingMode.Value unchanged and the reset flags
                // in place.
                var result = communicationService.Read("sour:prog:mode?");
                if (!string.IsNullOrEmpty(result.DeviceValue))
                {
                    if (result.DeviceValue.ToLower() == "sinkeload")
                    {
                        DeviceContext.Instance.SteadyState.OperatingMode.Value = OperatingMode.SinkEloadSim;
                        DeviceContext.Instance.SteadyState.OperatingModeStr = "SINK ELoad";
                        DeviceContext.Instance.SteadyState.ELoadMode.IsAvailable = true;
                        mainViewModel.IsOperatingModeVisible = true;
                        DeviceContext.Instance.SteadyState.IsSourceSinkAvailable = false;
                    }
                    else if (result.DeviceValue.ToLower() == "powersupply")
                    {
                        DeviceContext.Instance.SteadyState.OperatingMode.Value = OperatingMode.SourceMode;
                        DeviceContext.Instance.SteadyState.OperatingModeStr = "Source Mode";
                        DeviceContext.Instance.SteadyState.ELoadMode.IsAvailable = false;
                        mainViewModel.IsOperatingModeVisible = true;
                        configurationViewModel.IsReferenceModeVisible = true;
                        DeviceContext.Instance.SteadyState.IsSourceSinkAvailable = true;
                    }
                    else if (result.DeviceValue.ToLower() == "sinkgridsim")
                    {
                        DeviceContext.Instance.SteadyState.OperatingMode.Value = OperatingMode.SinkGridSim;
                        DeviceContext.Instance.SteadyState.OperatingModeStr = "SINK Grid Simulator";
                        DeviceContext.Instance.SteadyState.ELoadMode.IsAvailable = false;
                        MainViewModel.IsOperatingModeVisible = true;
                        configurationViewModel.IsReferenceModeVisible = true;
                        DeviceContext.Instance.SteadyState.IsSourceSinkAvailable = true;
                    }
                }
                else
                {
                    // An empty reply is treated as source mode, but unlike the "powersupply" reply
                    // it leaves source/sink unavailable.
                    DeviceContext.Instance.SteadyState.OperatingMode.Value = OperatingMode.SourceMode;
                    DeviceContext.Instance.SteadyState.OperatingModeStr = "Source Mode";
                    DeviceContext.Instance.SteadyState.ELoadMode.IsAvailable = false;
                    DeviceContext.Instance.SteadyState.IsSourceSinkAvailable = false;
                }
                // The ELoad sub-mode is read only after the "sinkeload" reply set ELoadMode
                // available; of the three sub-modes, only constant current shows the reference
                // mode and the ELoad current.
                if (DeviceContext.Instance.SteadyState.ELoadMode.IsAvailable)
                {
                    result = communicationService.Read("sour:prog:eload:mode?");
                    if (!string.IsNullOrEmpty(result.DeviceValue))
                    {
                        if (result.DeviceValue.ToLower() == "imp")
                        {
                            DeviceContext.Instance.SteadyState.ELoadMode.Value = ELoadMode.PowerRLC;
                            DeviceContext.Instance.SteadyState.EloadModeStr = "PARALLEL RLC (RMS)";
                            configurationViewModel.IsReferenceModeVisible = false;
                            DeviceContext.Instance.SteadyState.IsEloadCurrentAvailable = false;
                        }
                        else if (result.DeviceValue.ToLower() == "curr")
                        {
                            DeviceContext.Instance.SteadyState.ELoadMode.Value = ELoadMode.ConstantCurrent;
                            DeviceContext.Instance.SteadyState.EloadModeStr = "RMS Current Prog";
                            configurationViewModel.IsReferenceModeVisible = true;
                            DeviceContext.Instance.SteadyState.IsEloadCurrentAvailable = true;
                        }
                        else if (result.DeviceValue.ToLower() == "pow")
                        {
                            DeviceContext.Instance.SteadyState.ELoadMode.Value = ELoadMode.Constantpower;
                            DeviceContext.Instance.SteadyState.EloadModeStr = "RMS Power Prog";
                            configurationViewModel.IsReferenceModeVisible = false;
                            DeviceContext.Instance.SteadyState.IsEloadCurrentAvailable = false;
                        }
                    }
                }
                // This runs after the mode and ELoad flags are set, so it sees the values just
                // read.
                DisableACDCOptionInEloadMode();
            }
            else
            {
                // Every product other than SEQUOIA has source/sink available.
                DeviceContext.Instance.SteadyState.IsSourceSinkAvailable = true;
            }
            // The menu updates run for every product and come last, after all the availability
            // flags above are final.
            UpdateMenuItemsBasedonDeviceOptions();
            UpdateMenuWhenFrequencyModeIsSetExternal();
        }

        public void ReadVIrefMode()
        {
            // The reference-mode refresh runs on the UI thread, and the caller waits for it to
            // finish.
            Application.Current.Dispatcher.Invoke(() => { configurationViewModel.VoltAndCurrReferenceMode(); });
        }

        public void CloseScreenMain(String screentoclose)
        {
            // The screen named by screentoclose is closed on the UI thread through the main view
            // model; Invoke returns only after that call ends.
            Application.Current.Dispatcher.Invoke(() => { mainViewModel.CloseScreen(screentoclose); });
        }

        #endregion
    }
}
