/*
 * Copies the device's hardware limits and user limits into the view model's limit entries after
 * the device has been read. UpdateUIwithHardwareLimitsAfterDeviceRead fills the voltage, frequency
 * and impedance/resistance hardware entries from DeviceContext.Instance.HardwareLimit and decides
 * whether the extra-high voltage entry is enabled. It then calls ChangeHardwareCurrentLimit, which
 * works out the current limit from settings when offline and takes the device maximum otherwise.
 * UpdateUserLimitsAfterDeviceRead sends text queries through controller for the AST, SEQUOIA and
 * TAHOE product ranges and uses settings for all others. All three methods read the shared
 * DeviceContext.Instance and DeviceSettingProvider.Instance singletons, so those must already hold
 * the values from the device read.
 */
using System;
using System.Globalization;
using System.Linq;
using NorveRex.Controller;
using NorveRex.PresentationEntities;
using PowerSeries.Communication.Contracts;
using PowerSeries.Core.Mvvm.Extensions;
using PowerSeries.DeviceDescription.Entities;
using PowerSeries.Services;


namespace NorveRex.Views {
    public partial class ConfigurationViewModel : BaseViewModel {
        /// <summary>
        /// Each hardware entry is found by its Type; the three voltage entries are null-checked, so
        /// a missing entry is skipped rather than filled.
        /// </summary>
        public void UpdateUIwithHardwareLimitsAfterDeviceRead() {
            var model = DeviceConfigurationService.DeviceDescriptionController.GetCurrentDeviceModel();
            var name = model.ProductRangeID;
            var voltageHardwareLimitLow = VoltageHardwareLimits.FirstOrDefault(x => x.Type == HardwareLimitType.LOW);
            var voltageHardwareLimitHigh = VoltageHardwareLimits.FirstOrDefault(x => x.Type == HardwareLimitType.HIGH);
            var voltageHardwareLimitHvxv = VoltageHardwareLimits.FirstOrDefault(x => x.Type == HardwareLimitType.XTRAHIGH);
            if (voltageHardwareLimitLow != null) {
                voltageHardwareLimitLow.Value = DeviceContext.Instance.HardwareLimit.Voltage.Min;
                voltageHardwareLimitLow.IsEnabled = true;
            }

            if (voltageHardwareLimitHigh != null) {
                voltageHardwareLimitHigh.Value = DeviceContext.Instance.HardwareLimit.Voltage.Max;
                voltageHardwareLimitHigh.IsEnabled = true;
            }
            // The extra-high entry starts out disabled, so it stays disabled unless the device
            // reports the HV range as applicable in the block below.
            if(voltageHardwareLimitHvxv != null)
            {
                voltageHardwareLimitHvxv.IsEnabled = false;
            }

            // Value is set before the product-range checks, so a disabled extra-high entry still
            // holds HvXvValue. Example: range "Sequoia" (compared upper-cased), operating mode AC,
            // model name ending in "2", voltage mode without switch leaves the entry enabled; the
            // same model ending in "1" disables it.
            if (voltageHardwareLimitHvxv != null && DeviceContext.Instance.HardwareLimit.Voltage.IsHVHXRangeApplicable) {
                voltageHardwareLimitHvxv.IsEnabled = true;
                voltageHardwareLimitHvxv.Value = DeviceContext.Instance.HardwareLimit.Voltage.HvXvValue;
                // SEQUOIA: DC mode always disables the entry; AC and AC_DC check the model name
                // suffix and then the two switch voltage modes; any other operating mode leaves it
                // enabled.
                if (name.ToUpperInvariant() == "SEQUOIA") {
                    if (DeviceContext.Instance.SteadyState.OperatingMode.Value == PowerSeries.Common.Enums.OperatingMode.DC)
                    {
                        voltageHardwareLimitHvxv.IsEnabled = false;
                    }
                    else if (DeviceContext.Instance.SteadyState.OperatingMode.Value == PowerSeries.Common.Enums.OperatingMode.AC ||
                             DeviceContext.Instance.SteadyState.OperatingMode.Value == PowerSeries.Common.Enums.OperatingMode.AC_DC) {
                        if (model.Name.EndsWith("1"))
                        {
                            voltageHardwareLimitHvxv.IsEnabled = false;
                        }
                        else if (DeviceContext.Instance.SteadyState.VoltageMode.Value == PowerSeries.Common.Enums.VoltageMode.AC_WITH_SWITCH ||
                                 DeviceContext.Instance.SteadyState.VoltageMode.Value == PowerSeries.Common.Enums.VoltageMode.AC_DC_WITH_SWITCH) {
                            voltageHardwareLimitHvxv.IsEnabled = false;
                        }
                    }
                } else if (name.ToUpperInvariant() == "TAHOE") {
                    if (model.Name.EndsWith("1"))
                    {
                        voltageHardwareLimitHvxv.IsEnabled = false;
                    }
                    else if (DeviceContext.Instance.SteadyState.VoltageMode.Value == PowerSeries.Common.Enums.VoltageMode.AC_WITH_SWITCH ||
                             DeviceContext.Instance.SteadyState.VoltageMode.Value == PowerSeries.Common.Enums.VoltageMode.AC_DC_WITH_SWITCH) {
                        voltageHardwareLimitHvxv.IsEnabled = false;
                    }
                } else {
                    if (DeviceContext.Instance.SteadyState.VoltageMode.Value == PowerSeries.Common.Enums.VoltageMode.AC_WITH_SWITCH) {
                        voltageHardwareLimitHvxv.IsEnabled = false;
                    }
                    else {
                        voltageHardwareLimitHvxv.IsEnabled = true;
                    }
                }
            }

            var frequencyHardwareLimit = FrequencyHardwareLimits.FirstOrDefault(x => x.Category == HardwareLimitCateory.FREQ);
            // Both frequency assignments dereference FirstOrDefault directly, so
            // FrequencyHardwareLimits must contain a HIGH and a LOW entry before this runs.
            FrequencyHardwareLimits.FirstOrDefault(x => x.Type == HardwareLimitType.HIGH).Value = DeviceContext.Instance.HardwareLimit.Frequency.Max;
            FrequencyHardwareLimits.FirstOrDefault(x => x.Type == HardwareLimitType.LOW).Value = DeviceContext.Instance.HardwareLimit.Frequency.Min;

            // The current limit depends on the connection status, so it is delegated to
            // ChangeHardwareCurrentLimit rather than read from the device here.
            this.ChangeHardwareCurrentLimit();

            // Impedance/resistance limits are rounded to two decimals with Math.Round's default
            // midpoint-to-even rule, e.g. 12.3456 becomes 12.35.
            if (DeviceContext.SteadyState.IsImpedanceResistanceAvailable) {
                var imprLow = ImpedanceResistanceHardwareLimits.FirstOrDefault(x => x.Type == HardwareLimitType.LOW);
                var imprHigh = ImpedanceResistanceHardwareLimits.FirstOrDefault(x => x.Type == HardwareLimitType.HIGH);
                imprLow.Value = Math.Round(DeviceContext.Instance.HardwareLimit.ImpedanceResistance.Min,2);
                imprHigh.Value = Math.Round(DeviceContext.Instance.HardwareLimit.ImpedanceResistance.Max,2);
            }
        }

        /// <summary>
        /// Sets CurrentHardwareLimits.Value. When offline, it derives the value from the power
        /// rating, the LOW AC voltage range and a derating percentage from controller. In any other
        /// status, it copies the device's reported current maximum.
        /// </summary>
        public void ChangeHardwareCurrentLimit()
        {
            if (DeviceContext.Instance.DeviceConnectionStatus.ConnectionStatus == PresentationEntities.Enums.DeviceConnectionStatusMode.Offline)
            {
                // When offline without a MaxCurrentAtVoltagePercentage setting, nothing is
                // assigned and the previous value stays.
                if (DeviceSettingProvider.Instance.MaxCurrentAtVoltagePercentage != null) {
                    double maxAt300VPer = controller.GetMaxCurrDeratingPercentage();
                    DeviceEnumValue low = DeviceSettingProvider.Instance.AcVoltageRange.DeviceSettingEnumaration.AllowedValues.FirstOrDefault(x => x.ID == "LOW");
                    // opt3 is true when Option_3 is absent from DeviceOptions or present but not
                    // available.
                    var curOption = DeviceContext.Instance.DeviceOptions.FirstOrDefault(x => x.ID == Convert.ToString(DeviceOptionConfigID.Option_3));
                    bool opt3 = false;
                    if(curOption == null)
                    {
                        opt3 = true;
                    }
                    if(curOption != null && !curOption.IsAvailable)
                    {
                        opt3 = true;
                    }
                    // Power divided by the LOW range voltage, scaled by the percentage and rounded
                    // to one decimal. Example: PowerRating 3, LOW value "150", percentage 80 gives
                    // 3000 / 150 = 20, times 0.8 = 16.0.
                    double thisReading = Math.Round(((PowerRating * 1000) / double.Parse(low.DeviceValue, CultureInfo.InvariantCulture)) * (maxAt300VPer * 0.01), 1);

                    // THREE is checked before TWO, so a device allowing both divides by 3.
                    // Example: 16.0 becomes 5.3 for THREE, 8.0 for TWO only, and stays 16.0 if
                    // neither is allowed.
                    if (opt3)
                    {
                        if (DeviceSettingProvider.Instance.PhaseMode.DeviceSettingEnumaration.AllowedValues.FirstOrDefault(x => x.ID.ToUpperInvariant() == "THREE") != null) {
                            thisReading = Math.Round(thisReading / 3, 1);
                        } else if (DeviceSettingProvider.Instance.PhaseMode.DeviceSettingEnumaration.AllowedValues.FirstOrDefault(x => x.ID.ToUpperInvariant() == "TWO") != null) {
                            thisReading = Math.Round(thisReading / 2, 1);
                        }
                    }

                    CurrentHardwareLimits.Value = thisReading;
                }
            }
            else
            {
                // Any status other than Offline takes the device-reported current maximum
                // directly.
                CurrentHardwareLimits.Value = DeviceContext.Instance.HardwareLimit.Current.Max;
            }
        }

        /// <summary>
        /// Fills frequency, AC voltage, AC current and DC voltage user-limit entries. The AC part
        /// comes from device queries for AST, SEQUOIA and TAHOE, and from settings for other
        /// product ranges. The DC part always comes from the user-limit state settings.
        /// </summary>
        public void UpdateUserLimitsAfterDeviceRead() {
            var acVoltageRange = DeviceSettingProvider.Instance.AcVoltageRange;
            var frequencyHwLimits = DeviceSettingProvider.Instance.FrequencyHardwareLimit;
            // Entries are looked up by RangeMode and may be null; the frequency entries are
            // null-checked in the query branch, but the AC voltage and current entries are used
            // without checks.
            var frequencyLowRange = FrequencyUserLimits.FirstOrDefault(x => x.RangeMode == RangeMode.Low);
            var frequencyHighRange = FrequencyUserLimits.FirstOrDefault(x => x.RangeMode == RangeMode.High);
            var acVoltageLowRange = AcVoltageUserLimits.FirstOrDefault(x => x.RangeMode == RangeMode.Low);
            var acVoltageHighRange = AcVoltageUserLimits.FirstOrDefault(x => x.RangeMode == RangeMode.High);
            var acCurrentLowRange = AcCurrentUserLimits.FirstOrDefault(x => x.RangeMode == RangeMode.Low);
            var acCurrentHighRange = AcCurrentUserLimits.FirstOrDefault(x => x.RangeMode == RangeMode.High);
           
            var dcNegativeVoltageLowRange = DcNegativeVoltageUserLimits.FirstOrDefault(x => x.RangeMode == RangeMode.Low);
            var dcNegativeVoltageHighRange = DcNegativeVoltageUserLimits.FirstOrDefault(x => x.RangeMode == RangeMode.High);

            var dcVoltageLowRange = DcVoltageUserLimits.FirstOrDefault(x => x.RangeMode == RangeMode.Low);
            var dcVoltageHighRange = DcVoltageUserLimits.FirstOrDefault(x => x.RangeMode == RangeMode.High);

            var model = DeviceConfigurationService.DeviceDescriptionController.GetCurrentDeviceModel();
            var name = model.ProductRangeID;
            // Each quantity is queried three times: minimum, current value and maximum. Min and
            // max go through TryParse, so an unparsable reply leaves 0.
            if (name.ToUpperInvariant() == "AST" || name.ToUpperInvariant() == "SEQUOIA" || name.ToUpperInvariant() == "TAHOE") {
                var freqLowMin = controller.ReadFromDevice("freq:low?min");
                var freqLow = controller.ReadFromDevice("freq:low?");
                var freqLowMax = controller.ReadFromDevice("freq:low?max");
                double freqLowRangeMin;
                double freqLowRangeMax;
                double.TryParse(freqLowMin, NumberStyles.Float, CultureInfo.InvariantCulture, out freqLowRangeMin);
                double.TryParse(freqLowMax, NumberStyles.Float, CultureInfo.InvariantCulture, out freqLowRangeMax);
                if (frequencyLowRange != null) {
                    frequencyLowRange.Min = freqLowRangeMin;
                    frequencyLowRange.Max = freqLowRangeMax;
                    // A null or empty reply gives a current value of 0; a non-empty reply goes
                    // through double.Parse and must be an invariant-culture number.
                    if (!string.IsNullOrEmpty(freqLow)) {
                        frequencyLowRange.CurrentValue = double.Parse(freqLow, CultureInfo.InvariantCulture);
                    } else {
                        frequencyLowRange.CurrentValue = 0;
                    }
                }
                var freqHighMin = controller.ReadFromDevice("freq:high?min");
                var freqHigh = controller.ReadFromDevice("freq:high?");
                var freqHighMax = controller.ReadFromDevice("freq:high?max");
                double freqHighRangeMin;
                double freqHighRangeMax;
                double.TryParse(freqHighMin, NumberStyles.Float, CultureInfo.InvariantCulture, out freqHighRangeMin);
                double.TryParse(freqHighMax, NumberStyles.Float, CultureInfo.InvariantCulture, out freqHighRangeMax);
                if (frequencyHighRange != null) {
                    frequencyHighRange.Min = freqHighRangeMin;
                    frequencyHighRange.Max = freqHighRangeMax;
                    if (!string.IsNullOrEmpty(freqHigh)) {
                        frequencyHighRange.CurrentValue = double.Parse(freqHigh, CultureInfo.InvariantCulture);
                    } else {
                        frequencyHighRange.CurrentValue = 0;
                    }
                }
                var vLowMin = controller.ReadFromDevice("volt:low?min");
                var vLow = controller.ReadFromDevice("volt:low?");
                var vLowMax = controller.ReadFromDevice("volt:low?max");
                double volLowMinRange;
                double volLowRange;
                double volLowMaxRange;
                double.TryParse(vLowMin, NumberStyles.Float, CultureInfo.InvariantCulture, out volLowMinRange);
                double.TryParse(vLowMax, NumberStyles.Float, CultureInfo.InvariantCulture, out volLowMaxRange);
                string vHighMin;
                string vHigh;
                string vHighMax;
                // When offline with three voltage ranges, and the third is HV_EXTRAHIGH and
                // checked, the high current value and maximum both come from that range's Text.
                // The minimum is still queried.
                if (DeviceContext.Instance.DeviceConnectionStatus.ConnectionStatus == PresentationEntities.Enums.DeviceConnectionStatusMode.Offline) {
                    if (this.SteadyStateViewModel.VoltageRanges.Count == 3 && this.SteadyStateViewModel.VoltageRanges[2].Value == PowerSeries.Common.Enums.VoltageRangeMode.HV_EXTRAHIGH && this.SteadyStateViewModel.VoltageRanges[2].IsChecked) {
                        var r = this.SteadyStateViewModel.VoltageRanges[2].Text;
                        vHighMin = controller.ReadFromDevice("volt:high?min");
                        vHigh = r.ToString();
                        vHighMax = r.ToString();
                    } else {
                        vHighMin = controller.ReadFromDevice("volt:high?min");
                        vHigh = controller.ReadFromDevice("volt:high?");
                        vHighMax = controller.ReadFromDevice("volt:high?max");
                    }
                } else {
                    vHighMin = controller.ReadFromDevice("volt:high?min");
                    vHigh = controller.ReadFromDevice("volt:high?");
                    vHighMax = controller.ReadFromDevice("volt:high?max");
                }


                double volHighMinRange;
                double volHighMaxRange;
                double volHighRange;
                double.TryParse(vHighMin, NumberStyles.Float, CultureInfo.InvariantCulture, out volHighMinRange);
                double.TryParse(vHighMax, NumberStyles.Float, CultureInfo.InvariantCulture, out volHighMaxRange);
                // The low and high current readings are parsed here after the high strings are
                // settled; unparsable text yields 0.
                double.TryParse(vLow, NumberStyles.Float, CultureInfo.InvariantCulture, out volLowRange);
                double.TryParse(vHigh, NumberStyles.Float, CultureInfo.InvariantCulture, out volHighRange);
                // SEQUOIA and TAHOE give both AC voltage entries one shared range, picked by
                // VoltageRangeMode: LOW uses the low limits, while HIGH or OPT uses the high
                // limits. Other modes leave min and max unchanged. Current values still take the
                // low and high readings.
                if (name.ToUpperInvariant() == "SEQUOIA" || name.ToUpperInvariant() == "TAHOE") {
                    if (this.SteadyState.VoltageRangeMode.Value == PowerSeries.Common.Enums.VoltageRangeMode.LOW) {
                        acVoltageLowRange.Max = volLowMaxRange;
                        acVoltageLowRange.Min = volLowMinRange;
                        acVoltageHighRange.Max = volLowMaxRange;
                        acVoltageHighRange.Min = volLowMinRange;
                    }

                    if (this.SteadyState.VoltageRangeMode.Value == PowerSeries.Common.Enums.VoltageRangeMode.HIGH || this.SteadyState.VoltageRangeMode.Value == PowerSeries.Common.Enums.VoltageRangeMode.OPT) {
                        acVoltageLowRange.Max = volHighMaxRange;
                        acVoltageLowRange.Min = volHighMinRange;
                        acVoltageHighRange.Max = volHighMaxRange;
                        acVoltageHighRange.Min = volHighMinRange;
                    }

                    acVoltageLowRange.CurrentValue = volLowRange;
                    acVoltageHighRange.CurrentValue = volHighRange;

                    // Both AC current entries span 0 up to the parsed "curr?max" reply, or up to 0
                    // if that reply cannot be parsed.
                    double maxCurr;
                    var maxCRead = controller.ReadFromDevice("curr?max");
                    double.TryParse(maxCRead, NumberStyles.Float, CultureInfo.InvariantCulture, out maxCurr);
                    acCurrentLowRange.Min = 0;
                    acCurrentLowRange.Max = maxCurr;

                    acCurrentHighRange.Min = 0;
                    acCurrentHighRange.Max = maxCurr;
                } else {
                    // AST maps the low readings to the low entry and the high readings to the high
                    // entry; AC current limits are left untouched.
                    acVoltageLowRange.Max = volLowMaxRange;
                    acVoltageLowRange.Min = volLowMinRange;
                    acVoltageLowRange.CurrentValue = volLowRange;
                    acVoltageHighRange.Max = volHighMaxRange;
                    
                    acVoltageHighRange.Min = volHighMinRange;
                    acVoltageHighRange.CurrentValue = volHighRange;
                }
            } else {
                // Only the frequency maxima are set: the low entry's Max becomes the hardware
                // minimum and the high entry's Max the hardware maximum. Minima and current values
                // are not changed.
                frequencyLowRange.Max = DeviceContext.Instance.HardwareLimit.Frequency.Min;
                frequencyHighRange.Max = DeviceContext.Instance.HardwareLimit.Frequency.Max;

                // The AC voltage setting's MinValue and MaxValue become the upper bounds of the
                // low and high entries, both starting at 0 with the current value at the bound.
                var volSetting = GetAcVoltageUserLimit();
                acVoltageLowRange.Max = double.Parse(volSetting.MinValue, CultureInfo.InvariantCulture);
                acVoltageLowRange.Min = 0;
                acVoltageLowRange.CurrentValue = acVoltageLowRange.Max;
                acVoltageHighRange.Max = double.Parse(volSetting.MaxValue, CultureInfo.InvariantCulture);
                acVoltageHighRange.Min = 0;
                acVoltageHighRange.CurrentValue = acVoltageHighRange.Max;
            }

            // The DC blocks run for every product range. Both negative entries read
            // VOLT_LIM_NEG_LO_STA and both positive entries read VOLT_LIM_HI_LO_STA, with MinValue
            // for the low entry and MaxValue for the high one.
            var volNLow = DeviceSettingProvider.Instance.GetUserLimitStateSetting(DeviceSettingIDInConfigFile.VOLT_LIM_NEG_LO_STA);
            var volLow = DeviceSettingProvider.Instance.GetUserLimitStateSetting(DeviceSettingIDInConfigFile.VOLT_LIM_HI_LO_STA);
            // Negative ranges are capped at 0 with the parsed setting as Min, and start at that
            // Min. Example: MinValue "-150" gives -150 to 0, with current value -150.
            if (dcNegativeVoltageLowRange != null) {
                dcNegativeVoltageLowRange.Max = 0;
                dcNegativeVoltageLowRange.Min = double.Parse(volNLow.MinValue, CultureInfo.InvariantCulture);
                dcNegativeVoltageLowRange.CurrentValue = dcNegativeVoltageLowRange.Min;
            }

            if (dcNegativeVoltageHighRange != null) {
                dcNegativeVoltageHighRange.Max = 0;
                dcNegativeVoltageHighRange.Min = double.Parse(volNLow.MaxValue, CultureInfo.InvariantCulture);
                dcNegativeVoltageHighRange.CurrentValue = dcNegativeVoltageHighRange.Min;
            }

            // Positive DC ranges start at 0 with the parsed setting as Max, and start at that Max.
            // Example: MinValue "60" gives 0 to 60, with current value 60.
            if (dcVoltageLowRange != null) {
                dcVoltageLowRange.Max = double.Parse(volLow.MinValue, CultureInfo.InvariantCulture);
                dcVoltageLowRange.Min = 0;
                dcVoltageLowRange.CurrentValue = dcVoltageLowRange.Max;
            }

            if (dcVoltageHighRange != null) {
                dcVoltageHighRange.Max = double.Parse(volLow.MaxValue, CultureInfo.InvariantCulture);
                dcVoltageHighRange.Min = 0;
                dcVoltageHighRange.CurrentValue = dcVoltageHighRange.Max;
            }
        }
    }
}
