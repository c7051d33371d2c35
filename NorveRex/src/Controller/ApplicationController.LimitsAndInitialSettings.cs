/*
 * Reads the device's operating limits and starting state through the communication service into
 * the shared DeviceContext and DeviceSettingProvider singletons, and decides which configuration
 * controls are shown. ReadLimits queries the source mode and the voltage, current, frequency and
 * phase limits. It mirrors them into provider DeviceValue strings, then calls UpdateSettings and
 * refreshes the configuration view. ReadInitialSettings reads the communicable settings of the
 * initial-state function and copies the parsed values into both InitialState and SteadyState.
 * Per-phase reads first select a phase with "inst:nsel", and for three and split phase they run
 * between "inst:coup none" and "inst:coup all".
 */
using NorveRex.PresentationEntities;
using NorveRex.Views;
using PowerSeries.Common.Enums;
using PowerSeries.Communication.Contracts.Exceptions;
using PowerSeries.Core.Mvvm;
using PowerSeries.Core.Mvvm.Helpers;
using PowerSeries.DeviceDescription.Entities;
using PowerSeries.Services;
using System;
using System.Globalization;
using System.Linq;

namespace NorveRex.Controller
{
    /// <summary>
    /// Controller to all aplication functions.
    /// <br>This class also contains the method to configure 
    /// the menus.</br>
    /// </summary>
    public partial class ApplicationController : PropertyChangedBase
    {
        /// <summary>
        /// Read min and max limits from device.
        /// </summary>
        public void ReadLimits()
        {
            // Blocks the calling thread for half a second before the first query, so ReadLimits
            // must not be called on a thread that has to stay responsive.
            System.Threading.Thread.Sleep(500);

            ReadOperationResult readOperationResult;

            // The product range ID is upper-cased before comparing, so any casing of the range
            // name takes this branch. Every other range takes the else branch, which has no E-load
            // handling.
            if (DeviceConfigurationService.DeviceDescriptionController.GetCurrentDeviceModel().ProductRangeID.ToUpperInvariant() == "SEQUOIA")
            {
                // When an E-load mode exists, the frequency, voltage, sense-line, clock-sync and
                // UVP controls are hidden. Reference-mode visibility is left as it was here and is
                // decided by the AC checks below.
                if (DeviceContext.Instance.SteadyState.ELoadMode.IsAvailable)
                {
                    this.configurationViewModel.IsFreqUserLimitVisible = false;
                    this.configurationViewModel.IsVoltageUserLimitVisible = false;
                    this.configurationViewModel.IsSenseLineVisible = false;
                    this.configurationViewModel.IsClockSyncVisible = false;
                    this.configurationViewModel.IsUvpUserLimitVisible = false;
                }
                else
                {
                    this.configurationViewModel.IsFreqUserLimitVisible = true;
                    this.configurationViewModel.IsVoltageUserLimitVisible = true;
                    this.configurationViewModel.IsSenseLineVisible = true;
                    this.configurationViewModel.IsClockSyncVisible = true;
                    this.configurationViewModel.IsUvpUserLimitVisible = false;
                    this.configurationViewModel.IsReferenceModeVisible = true;
                }

                // The three AC checks below can each run at most once, and only one of them can
                // match for a given E-load value. In any non-AC operating mode none of them runs,
                // so reference-mode visibility keeps whatever the block above set.
                if (DeviceContext.Instance.SteadyState.ELoadMode.Value == ELoadMode.On
                    && DeviceContext.Instance.SteadyState.OperatingMode.Value == OperatingMode.AC)
                {
                    // With the E-load on in AC, RLC limits are refreshed and the reference mode is
                    // hidden. The values come from UpdateRLCLimits rather than the phase and
                    // power-factor queries below.
                    this.UpdateRLCLimits();
                    this.configurationViewModel.IsReferenceModeVisible = false;
                }

                if (DeviceContext.Instance.SteadyState.ELoadMode.Value == ELoadMode.Power
                    && DeviceContext.Instance.SteadyState.OperatingMode.Value == OperatingMode.AC)
                {
                    this.configurationViewModel.IsReferenceModeVisible = false;
                    this.UpdateEloadPowerLimits();
                }

                // In plain AC with the E-load off, the phase-shift and power-factor ranges are
                // read from the device.
                if (DeviceContext.Instance.SteadyState.OperatingMode.Value == OperatingMode.AC && DeviceContext.Instance.SteadyState.ELoadMode.Value == ELoadMode.Off)
                {
                    this.configurationViewModel.IsReferenceModeVisible = true;

                    // Makes sure one current mode is checked by checking the first one. This
                    // assumes CurrentModes holds at least one entry, because FirstOrDefault on an
                    // empty list yields null.
                    if (DeviceContext.Instance.SteadyState.CurrentModes.FirstOrDefault(x => x.IsChecked) == null)
                    {
                        DeviceContext.Instance.SteadyState.CurrentModes.FirstOrDefault().IsChecked = true;
                    }

                    // Each min or max query only overwrites its bound when the reply is non-empty.
                    // A non-numeric reply makes Double.Parse throw a FormatException, which leaves
                    // ReadLimits partway through.
                    readOperationResult = this.communicationService.Read("curr:phase?min");

                    if (!string.IsNullOrEmpty(readOperationResult.DeviceValue))
                    {
                        DeviceContext.Instance.SteadyState.PhaseShiftVal.Min = Double.Parse(readOperationResult.DeviceValue, CultureInfo.InvariantCulture);
                    }

                    readOperationResult = this.communicationService.Read("curr:phase?max");

                    if (!string.IsNullOrEmpty(readOperationResult.DeviceValue))
                    {
                        DeviceContext.Instance.SteadyState.PhaseShiftVal.Max = Double.Parse(readOperationResult.DeviceValue, CultureInfo.InvariantCulture);
                    }

                    readOperationResult = this.communicationService.Read("curr:pf?min");

                    if (!string.IsNullOrEmpty(readOperationResult.DeviceValue))
                    {
                        DeviceContext.Instance.SteadyState.PowerFactor.Min = Double.Parse(readOperationResult.DeviceValue, CultureInfo.InvariantCulture);
                    }

                    readOperationResult = this.communicationService.Read("curr:pf?max");

                    if (!string.IsNullOrEmpty(readOperationResult.DeviceValue))
                    {
                        DeviceContext.Instance.SteadyState.PowerFactor.Max = Double.Parse(readOperationResult.DeviceValue, CultureInfo.InvariantCulture);
                    }
                }
            }
            else
            {
                // Non-Sequoia devices always show these controls. The reference mode is shown only
                // if the provider defines a VoltageReferenceMode setting.
                this.configurationViewModel.IsFreqUserLimitVisible = true;
                this.configurationViewModel.IsVoltageUserLimitVisible = true;
                this.configurationViewModel.IsSenseLineVisible = true;
                this.configurationViewModel.IsClockSyncVisible = true;
                this.configurationViewModel.IsUvpUserLimitVisible = false;

                if (DeviceSettingProvider.Instance.VoltageReferenceMode != null)
                {
                    this.configurationViewModel.IsReferenceModeVisible = true;
                }
                else
                {
                    this.configurationViewModel.IsReferenceModeVisible = false;
                }

            }

            // The source mode is read on every device. It decides whether voltage limits come from
            // the range queries (AUTO_RANGE) or from "lim:volt?".
            readOperationResult = this.communicationService.Read("source:mode?");

            DeviceContext.Instance.SteadyState.VoltageMode.Value = Utilities.ParseEnum<VoltageMode>(readOperationResult.DeviceValue);
            // Writes the parsed enum back to the provider in device form, so the provider holds
            // the normalised value rather than the raw reply.
            DeviceSettingProvider.Instance.VoltageMode.DeviceValue = DeviceContext.Instance.SteadyState.VoltageMode.Value.ToDeviceString();

            // In AUTO_RANGE the voltage limits come straight from the range min and max, and
            // frequency is marked unavailable.
            if (DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.AUTO_RANGE)
            {
                readOperationResult = this.communicationService.Read("volt:rang? min");
                if (!string.IsNullOrEmpty(readOperationResult.DeviceValue))
                {
                    DeviceContext.Instance.HardwareLimit.Voltage.Min = Double.Parse(readOperationResult.DeviceValue, CultureInfo.InvariantCulture);
                }

                readOperationResult = this.communicationService.Read("volt:rang? max");
                if (!string.IsNullOrEmpty(readOperationResult.DeviceValue))
                {
                    DeviceContext.Instance.HardwareLimit.Voltage.Max = Double.Parse(readOperationResult.DeviceValue, CultureInfo.InvariantCulture);
                }

                // The provider keeps hardware limits as one "min,max" string. For example, min 0
                // and max 300 give "0,300".
                DeviceSettingProvider.Instance.VoltageHardwareLimit.DeviceValue = DeviceContext.Instance.HardwareLimit.Voltage.Min + "," + DeviceContext.Instance.HardwareLimit.Voltage.Max;
                DeviceContext.Instance.SteadyState.IsFrequencyAvailable = false;
            }
            else
            {
                // "lim:volt?" may return one field or a comma list. A null reply is treated as a
                // single empty field.
                string[] voltageLimits = new string[0];
                // Split always returns at least one element. So a reply without a comma, an empty
                // reply and a null reply all take the one-field path.
                readOperationResult = this.communicationService.Read("lim:volt?");
                voltageLimits = (readOperationResult.DeviceValue ?? string.Empty).Split(',');

                // With a single field, the bounds are fetched with separate range min and max
                // queries instead.
                if (voltageLimits.Count() == 1)
                {
                    readOperationResult = this.communicationService.Read("volt:rang? min");
                    if (!string.IsNullOrEmpty(readOperationResult.DeviceValue))
                    {
                        DeviceContext.Instance.HardwareLimit.Voltage.Min = Double.Parse(readOperationResult.DeviceValue, CultureInfo.InvariantCulture);
                    }

                    readOperationResult = this.communicationService.Read("volt:rang? max");
                    if (!string.IsNullOrEmpty(readOperationResult.DeviceValue))
                    {
                        DeviceContext.Instance.HardwareLimit.Voltage.Max = Double.Parse(readOperationResult.DeviceValue, CultureInfo.InvariantCulture);
                    }

                    DeviceSettingProvider.Instance.VoltageHardwareLimit.DeviceValue = DeviceContext.Instance.HardwareLimit.Voltage.Min + "," + DeviceContext.Instance.HardwareLimit.Voltage.Max;
                }
                else if (voltageLimits.Count() > 1 && voltageLimits.Count() <= 3)
                {
                    double minVoltageValue;
                    double.TryParse(voltageLimits[0], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out minVoltageValue);

                    double nominalMaxVoltageValue;
                    double.TryParse(voltageLimits[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out nominalMaxVoltageValue);

                    DeviceContext.Instance.HardwareLimit.Voltage.Min = minVoltageValue;
                    DeviceContext.Instance.HardwareLimit.Voltage.Max = nominalMaxVoltageValue;
                    DeviceSettingProvider.Instance.VoltageHardwareLimit.DeviceValue = DeviceContext.Instance.HardwareLimit.Voltage.Min + "," + DeviceContext.Instance.HardwareLimit.Voltage.Max;

                    // A third field other than the exact text "0" turns on the extra HV range. For
                    // example, "0,300,600" gives min 0, max 300 and HvXv 600, and the provider
                    // string becomes "0,300,600".
                    if (voltageLimits.Count() == 3 && voltageLimits.LastOrDefault() != "0")
                    {
                        double hvHxMaxVoltageValue;
                        double.TryParse(voltageLimits[2], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out hvHxMaxVoltageValue);

                        DeviceContext.Instance.HardwareLimit.Voltage.IsHVHXRangeApplicable = true;
                        DeviceContext.Instance.HardwareLimit.Voltage.HvXvValue = hvHxMaxVoltageValue;
                        DeviceSettingProvider.Instance.VoltageHardwareLimit.DeviceValue = DeviceContext.Instance.HardwareLimit.Voltage.Min + "," + DeviceContext.Instance.HardwareLimit.Voltage.Max + "," + hvHxMaxVoltageValue;
                    }
                }

                // Frequency is offered only when the steady-state reference mode is RMS, using
                // whatever value SteadyState holds when this runs.
                if (DeviceContext.Instance.SteadyState.VoltageReferenceMode.Value == VoltageReferenceMode.RMS)
                {
                    DeviceContext.Instance.SteadyState.IsFrequencyAvailable = true;
                }
                else
                {
                    DeviceContext.Instance.SteadyState.IsFrequencyAvailable = false;
                }
            }

            // The current limit is a single maximum. The minimum is pinned to 0, and the provider
            // string stores the maximum in invariant form.
            readOperationResult = this.communicationService.Read("lim:curr?");

            if (!string.IsNullOrEmpty(readOperationResult.DeviceValue))
            {
                DeviceContext.Instance.HardwareLimit.Current.Min = 0;
                DeviceContext.Instance.HardwareLimit.Current.Max = Double.Parse(readOperationResult.DeviceValue, CultureInfo.InvariantCulture);
                DeviceSettingProvider.Instance.CurrentHardwareLimit.DeviceValue = DeviceContext.Instance.HardwareLimit.Current.Max.ToString(CultureInfo.InvariantCulture);
            }

            // The frequency limits are read on every device, whatever the voltage mode.
            readOperationResult = this.communicationService.Read("lim:freq?");

            // This follows the same one-field or list pattern as the voltage limits. Only the
            // first two fields are used, and a null reply is treated as a single empty field.
            string[] frequencyLimits = (readOperationResult.DeviceValue ?? string.Empty).Split(',');

            // Same one-field fallback as voltage, using "lim:freq? min" and "lim:freq? max". A
            // reply with four or more fields leaves the frequency limits unchanged.
            if (frequencyLimits.Count() == 1)
            {
                readOperationResult = this.communicationService.Read("lim:freq? min");
                if (!string.IsNullOrEmpty(readOperationResult.DeviceValue))
                {
                    DeviceContext.Instance.HardwareLimit.Frequency.Min = Double.Parse(readOperationResult.DeviceValue, CultureInfo.InvariantCulture);
                }

                readOperationResult = this.communicationService.Read("lim:freq? max");
                if (!string.IsNullOrEmpty(readOperationResult.DeviceValue))
                {
                    DeviceContext.Instance.HardwareLimit.Frequency.Max = Double.Parse(readOperationResult.DeviceValue, CultureInfo.InvariantCulture);
                }

                DeviceSettingProvider.Instance.FrequencyHardwareLimit.DeviceValue = DeviceContext.Instance.HardwareLimit.Frequency.Min + "," + DeviceContext.Instance.HardwareLimit.Frequency.Max;
            }
            else if (frequencyLimits.Count() > 1 && frequencyLimits.Count() <= 3)
            {
                // A third frequency field, if present, is ignored. An unparsable field becomes 0.
                double minFrequencyValue;
                double.TryParse(frequencyLimits[0], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out minFrequencyValue);

                double maxFrequencyValue;
                double.TryParse(frequencyLimits[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out maxFrequencyValue);

                DeviceContext.Instance.HardwareLimit.Frequency.Min = minFrequencyValue;
                DeviceContext.Instance.HardwareLimit.Frequency.Max = maxFrequencyValue;
                DeviceSettingProvider.Instance.FrequencyHardwareLimit.DeviceValue = DeviceContext.Instance.HardwareLimit.Frequency.Min + "," + DeviceContext.Instance.HardwareLimit.Frequency.Max;
            }

            //Phase shift Limit
            readOperationResult = this.communicationService.Read("lim:phase?");
            // The phase limit is stored as a parsed number in SteadyState.PhaseAngle, and as the
            // raw reply text in the provider.
            if (!string.IsNullOrEmpty(readOperationResult.DeviceValue))
            {
                DeviceContext.Instance.SteadyState.PhaseAngle = Double.Parse(readOperationResult.DeviceValue, CultureInfo.InvariantCulture);
                DeviceSettingProvider.Instance.PhaseAngleHardwareLimit.DeviceValue = readOperationResult.DeviceValue;
            }

            // The provider is updated only after all limits above have been written. Then the
            // configuration view is refreshed from that state, so these two calls must stay last
            // and in this order.
            DeviceSettingProvider.Instance.UpdateSettings();
            this.configurationViewModel.UpdateUIAfterDeviceReadOperation();
        }

        /// <summary>
        /// Gets the max current derating percentage.
        /// </summary>
        /// <returns>The Max current derating in percentage.</returns>
        public double GetMaxCurrDeratingPercentage()
        {
            // Delegates entirely to the communication service. Nothing is cached here.
            return this.communicationService.GetMaxCurrentDeratingPercentage();
        }

        /// <summary>
        /// Reads from device.
        /// </summary>
        /// <param name="command">SCPI command.</param>
        /// <returns>Returns string property of the device value.</returns>
        public string ReadFromDevice(string command)
        {
            // Returns the raw reply text. A null or empty reply becomes string.Empty, so callers
            // never receive null from this method.
            ReadOperationResult result = this.communicationService.Read(command);

            if (!string.IsNullOrEmpty(result.DeviceValue))
            {
                return result.DeviceValue;
            }

            return string.Empty;
        }

        /// <summary>
        /// Writes to device.
        /// </summary>
        /// <param name="command">SCPI command.</param>
        public void WriteToDevice(string command)
        {
            // Sends the command as is. No reply is read and no state here is updated.
            this.communicationService.Write(command);
        }

        /// <summary>
        /// Read initial settings
        /// </summary>
        public void ReadInitialSettings()
        {
            // Takes the device function with ID "InitialStateID" and reads only its communicable
            // settings. This assumes that function exists, since FirstOrDefault would otherwise
            // yield null before DeviceSettings is accessed.
            var settings = DeviceContext.Instance.DeviceFunctions.FirstOrDefault(x => x.ID == "InitialStateID").DeviceSettings.Where(x => x.IsCommunicable).ToList();

            // The returned list is used below only for the clock source. The other values are
            // taken from DeviceSettingProvider properties.
            var deviceSettings = this.communicationService.ReadSettings(settings);

            // Voltage mode, phase mode and output relay state are parsed from provider text.
            // Voltage mode and relay state are also copied into SteadyState, and phase mode only
            // into InitialState.
            DeviceContext.Instance.InitialState.VoltageMode = Utilities.ParseEnum<VoltageMode>(DeviceSettingProvider.Instance.VoltageMode.DeviceValue);
            DeviceContext.Instance.SteadyState.VoltageMode.Value = DeviceContext.Instance.InitialState.VoltageMode;

            DeviceContext.Instance.InitialState.PhaseMode = Utilities.ParseEnum<PhaseMode>(DeviceSettingProvider.Instance.PhaseMode.DeviceValue);
            DeviceContext.Instance.InitialState.OutputRelayState = Utilities.ParseEnum<OutputRelayState>(DeviceSettingProvider.Instance.OutputRelayStatus.DeviceValue);
            DeviceContext.Instance.SteadyState.OutputRelayState = DeviceContext.Instance.InitialState.OutputRelayState;


            double voltageValue = DeviceContext.Instance.SteadyState.Voltage.CurrentValue;
            // On a successful parse, InitialState.Voltage takes the device value. On failure it
            // keeps its earlier value. In both cases the line after the if/else copies
            // InitialState.Voltage into the steady state.
            if (Double.TryParse(DeviceSettingProvider.Instance.Voltage.DeviceValue, NumberStyles.Float, CultureInfo.InvariantCulture, out voltageValue))
            {
                DeviceContext.Instance.InitialState.Voltage = voltageValue;
            }
            else
            {
                DeviceContext.Instance.SteadyState.Voltage.CurrentValue = DeviceContext.Instance.SteadyState.Voltage.CurrentValue;
            }
            DeviceContext.Instance.SteadyState.Voltage.CurrentValue = DeviceContext.Instance.InitialState.Voltage;

            double value;
            // A failed parse sets value to 0, so an unreadable current limit yields an initial and
            // steady current of 0.
            Double.TryParse(DeviceSettingProvider.Instance.CurrentLimit.DeviceValue, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value);
            DeviceContext.Instance.InitialState.Current = value;
            DeviceContext.Instance.SteadyState.Current.CurrentValue = DeviceContext.Instance.InitialState.Current; 

            Double.TryParse(DeviceSettingProvider.Instance.Frequency.DeviceValue, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value);
            // The initial frequency is taken from DoubleParse. The steady-state copy is rounded to
            // two decimals, so 50.004 becomes 50.0.
            DeviceContext.Instance.InitialState.Frequency = DoubleParse(DeviceSettingProvider.Instance.Frequency.DeviceValue);
            DeviceContext.Instance.SteadyState.Frequency.CurrentValue = Math.Round(DeviceContext.Instance.InitialState.Frequency, 2);

            // Only "0" or "CCUR" map to CCUR. Any other text, including null, gives CVUR.
            DeviceContext.Instance.InitialState.ProtectionMode = DeviceSettingProvider.Instance.ProtecionMode.DeviceValue == "0" || DeviceSettingProvider.Instance.ProtecionMode.DeviceValue == "CCUR" ? ProtectionMode.CCUR : ProtectionMode.CVUR;

            // ALC, sense and voltage reference modes are optional. When the provider has no such
            // setting, both InitialState and SteadyState keep their earlier values.
            if (DeviceSettingProvider.Instance.AlcMode != null)
            {
                DeviceContext.Instance.InitialState.AlMode = Utilities.ParseEnum<AlcMode>(DeviceSettingProvider.Instance.AlcMode.DeviceValue);
                DeviceContext.Instance.SteadyState.AlcMode.Value = DeviceContext.Instance.InitialState.AlMode;
            }

            if (DeviceSettingProvider.Instance.SenseMode != null)
            {
                DeviceContext.Instance.InitialState.SenseMode = Utilities.ParseEnum<SenseMode>(DeviceSettingProvider.Instance.SenseMode.DeviceValue);
                DeviceContext.Instance.SteadyState.SenseMode.Value = DeviceContext.Instance.InitialState.SenseMode;
            }

            if (DeviceSettingProvider.Instance.VoltageReferenceMode != null)
            {
                DeviceContext.Instance.InitialState.VoltageReferenceMode = Utilities.ParseEnum<VoltageReferenceMode>(DeviceSettingProvider.Instance.VoltageReferenceMode.DeviceValue);
                DeviceContext.Instance.SteadyState.VoltageReferenceMode.Value = DeviceContext.Instance.InitialState.VoltageReferenceMode;
            }

            // The clock source is looked up only in the list just read, and is skipped when that
            // list has no "ClockSource_ID" entry. Only InitialState is updated.
            DeviceSetting clockSource = deviceSettings.FirstOrDefault(x => x.ID == "ClockSource_ID");
            if (clockSource != null)
            {
                DeviceContext.Instance.InitialState.ClockSourceMode = Utilities.ParseEnum<ClockSourceMode>(clockSource.DeviceValue);
            }
        }

        /// <summary>
        /// Reads DC Offset values
        /// </summary>
        /// <param name="phaseEntity">Phase entity</param>
        public void ReadDCOffsetValues(PhaseEntity phaseEntity)
        {
            // The DC-offset query command is the first communication setting of the provider's
            // DCOffset setting. Nothing is read when that setting is absent or the voltage mode is
            // not DC.
            DeviceSetting dcOffsetSetting = DeviceSettingProvider.Instance.DCOffset;
            string dcOffsetCommand = string.Empty;
            if (dcOffsetSetting != null)
            {
                dcOffsetCommand = dcOffsetSetting.DeviceCommunicationSettings[0].ScpiQueryCommand;
            }

            if (dcOffsetSetting != null && DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.DC)
            {
                // Selects the phase on the device by the integer value of its Phase enum. This
                // selection stays in effect for the reads that follow.
                string command = "inst:nsel " + ((int)phaseEntity.Phase).ToString(CultureInfo.InvariantCulture);
                this.communicationService.Write(command);

                // Read DC offset value
                this.readOperationResult = this.communicationService.Read(dcOffsetCommand);
                if (!string.IsNullOrEmpty(this.readOperationResult.DeviceValue) && !this.readOperationResult.DeviceValue.Contains("No Error"))
                {
                    double value = 0;
                    Double.TryParse(this.readOperationResult.DeviceValue, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value);
                    phaseEntity.DcOffset = value;
                }

                // obtain SCPI for max
                this.readOperationResult = this.communicationService.Read("volt:offs?max");
                if (!string.IsNullOrEmpty(this.readOperationResult.DeviceValue) && !this.readOperationResult.DeviceValue.Contains("No Error"))
                {
                    double value = 0;
                    Double.TryParse(this.readOperationResult.DeviceValue, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value);
                    // The maximum offset is rounded to two decimals, so 12.345 becomes 12.35.
                    phaseEntity.DcOffsetMax = Math.Round(value, 2);
                }

                this.readOperationResult = this.communicationService.Read("volt:offs?min");
                if (!string.IsNullOrEmpty(this.readOperationResult.DeviceValue) && !this.readOperationResult.DeviceValue.Contains("No Error"))
                {
                    double value = 0;
                    Double.TryParse(this.readOperationResult.DeviceValue, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value);
                    // The minimum is set as the negated stored maximum, for example -12.35 for a
                    // max of 12.35, and only when the min query returns usable text. The parsed
                    // min reply itself is not assigned.
                    phaseEntity.DcOffsetMin = phaseEntity.DcOffsetMax * -1;
                }
            }
        }

        /// <summary>
        /// Reads DC source voltage of the given phase
        /// </summary>
        public void ReadDCSourceCurrent(PhaseEntity phaseEntity)
        {
            // Select Phase
            string command = "inst:nsel " + ((int)phaseEntity.Phase).ToString(CultureInfo.InvariantCulture);
            // Selects the phase, then reads its DC voltage with "volt:dc?". The entity is left
            // unchanged for empty or "No Error" replies.
            this.communicationService.Write(command);

            // Read DC Voltage
            this.readOperationResult = this.communicationService.Read("volt:dc?");
            if (!string.IsNullOrEmpty(this.readOperationResult.DeviceValue) && !this.readOperationResult.DeviceValue.Contains("No Error"))
            {
                // Uses the last checked phase in the steady-state view model. If none is checked,
                // the first phase is checked and used, which assumes that list is not empty.
                var steadyStatePhase = steadyStateViewModel.SteadyState.Phases.LastOrDefault(x => x.IsChecked);
                if (steadyStatePhase == null)
                {
                    steadyStateViewModel.SteadyState.Phases.FirstOrDefault().IsChecked = true;
                    steadyStatePhase = steadyStateViewModel.SteadyState.Phases.FirstOrDefault();
                }

                double value = 0;
                Double.TryParse(this.readOperationResult.DeviceValue, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value);
                // The phase voltage is rounded to two decimals. An unparsable reply gives 0.
                phaseEntity.Voltage = Math.Round(value, 2);

                // The flag is set to FromCode while the steady-state voltage is assigned and put
                // back to FromUI afterwards. This only happens inside this branch, so a skipped
                // reply leaves the flag untouched.
                DeviceContext.Instance.SteadyState.UserActionState.IsVoltageChangedByUserAction = UserActionValue.FromCode;
                if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.SINGLE)
                {
                    // In single-phase mode the overall voltage follows view-model phase 0, but
                    // only when more than one phase exists. In other modes it follows this phase
                    // only if it is the selected one.
                    if (steadyStateViewModel.SteadyState.Phases.Count > 1)
                    {
                        DeviceContext.Instance.SteadyState.Voltage.CurrentValue = Math.Round(steadyStateViewModel.SteadyState.Phases[0].Voltage, 2);
                    }
                }
                else if (phaseEntity.Phase == steadyStatePhase.Phase)
                {
                    DeviceContext.Instance.SteadyState.Voltage.CurrentValue = phaseEntity.Voltage;
                }

                DeviceContext.Instance.SteadyState.UserActionState.IsVoltageChangedByUserAction = UserActionValue.FromUI;
            }
        }

        /// <summary>
        /// Read phase control settings
        /// </summary>
        public void ReadPhaseControlSettings()
        {
            // Three-phase reads every phase with coupling switched off, then restores coupling to
            // all. So the per-phase reads happen only while the device is uncoupled.
            if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.THREE)
            {
                this.communicationService.Write("inst:coup none");

                DeviceContext.Instance.SteadyState.Phases.ToList().ForEach(phase => { ReadPhaseSettings(phase); });

                this.communicationService.Write("inst:coup all");
            }
            else if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.SPLIT)
            {
                this.communicationService.Write("inst:coup none");

                // Split phase reads every phase except B, which is not queried and is forced to 0
                // V.
                DeviceContext.Instance.SteadyState.Phases.ToList().ForEach(phase => { if (phase.Phase != Phase.B) { ReadPhaseSettings(phase); } else { phase.Voltage = 0; } });

                this.communicationService.Write("inst:coup all");
            }
            else if (DeviceContext.Instance.SteadyState.Phases.Count > 0)
            {
                // For single phase voltage of phase B and phase C should be 0
                ReadPhaseSettings(DeviceContext.Instance.SteadyState.Phases[0]);
                // Every phase after the first that exists is set to 0.
                for (int i = 1; i < DeviceContext.Instance.SteadyState.Phases.Count; i++)
                {
                    // Every phase after the first that exists is set to 0 V without a device
                    // query.
                    DeviceContext.Instance.SteadyState.Phases[i].Voltage = 0;
                }
            }
        }
    }
}
