/*
 * Pushes steady-state settings from DeviceContext.Instance.SteadyState to the instrument as text
 * commands through communicationService, then reads the device's replies back into that same model
 * so it holds what the device reports. ProcessVoltage is the longest path: it trims the phase
 * selection to fit the phase mode and writes the voltage either coupled or phase by phase. It then
 * reads voltage and current back, refreshes the current and regen limits, and runs again if the
 * model voltage changed meanwhile. The frequency and delay methods share one pattern: write,
 * query, clean the reply, round it. The protection and sense methods update the model only when
 * the write reports success. readOperationResult is a class member, not a local, so each read
 * overwrites it.
 */
#region Namespace

using NorveRex.PresentationEntities;
using NorveRex.PresentationEntities.Enums;
using NorveRex.Views;
using PowerSeries.Common.Enums;
using PowerSeries.Communication.Contracts.Exceptions;
using PowerSeries.Core.Mvvm;
using PowerSeries.DeviceDescription.Entities;
using PowerSeries.Services;
using PowerSeries.Services.DeviceConfigurationService;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

#endregion

namespace NorveRex.Controller; 

/// <summary>
/// Controller for all applications.
/// </summary>
public partial class ApplicationController : PropertyChangedBase
{
    #region Public Method(s)

    /// <summary>
    /// Processes the voltage.
    /// </summary>
    public void ProcessVoltage()
    {
        // Marks changes as coming from code and locks the controls while the device is being
        // written. Both exits, the early return on a zero current maximum and the normal end, set
        // the state back to FromUI and unlock the controls.
        this.steadyStateViewModel.SetUserActionState(UserActionValue.FromCode);
        this.UserControlEnableDisable(false);

        var limits = DeviceSettingProvider.Instance.CurrentLimit;
        var voltageCommand = "volt";
        var currentCommand = "curr";
        var regCurrentCommand = "reg:curr";

        // This query is deferred, so each Count() and ToList() below looks at IsChecked again.
        // Unchecking phases in the branches below therefore changes the counts taken after it.
        IEnumerable<PhaseEntity> checkedPhases = DeviceContext.Instance.SteadyState.Phases.Where(x => x.IsChecked);

        // A combination is supported only when the number of checked phases matches the mode: 2
        // for Split, 1 for Single, 3 for Poly. Any other count falls through to the uncoupled,
        // per-phase write.
        bool isPhaseCombinationSupported = false;
        if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.Split)
        {
            // In Split mode B is forced off before counting. For example, with A, B and C checked,
            // B is cleared, the count becomes 2 and the combination is supported.
            var bPhase = checkedPhases.FirstOrDefault(x => x.Phase == Phase.B);
            if (bPhase != null)
                bPhase.IsChecked = false;
            if (checkedPhases.Count() == 2)
                isPhaseCombinationSupported = true;
        }
        else if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.Single)
        {
            // ToList takes a snapshot of the non-A phases before they are unchecked. Afterwards
            // the deferred count can only see A, so Single mode is supported only if A was
            // checked.
            checkedPhases.Where(x => x.Phase != Phase.A).ToList().ForEach(x => { if (x.IsChecked) x.IsChecked = false; });
            if (checkedPhases.Count() == 1)
                isPhaseCombinationSupported = true;
        }
        else if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.Poly)
        {
            if (checkedPhases.Count() == 3)
                isPhaseCombinationSupported = true;
        }

        // Invariant culture always gives '.' as the decimal separator, for example 120.5 becomes
        // "120.5". The same text is compared again at the end to detect a voltage that changed
        // during this call.
        var strVoltValue = DeviceContext.Instance.SteadyState.Voltage.CurrentValue.ToString(CultureInfo.InvariantCulture);

        var deviceModel = DeviceDescriptionController.GetCurrentDeviceModel();
        var productRange = deviceModel.ProductRangeID;
        if (isPhaseCombinationSupported)
        {
            // Coupling all phases lets a single volt command set every phase at once.
            communicationService.Write("inst:coup all");
            var scpiCommand = voltageCommand + " " + strVoltValue;
            communicationService.Write(scpiCommand);

            // A SEQUOIA device whose connection status is Live is read back in one pass with the
            // "all" queries. In every other case each checked phase is selected and queried on its
            // own.
            if (productRange.ToUpperInvariant() == "SEQUOIA" && DeviceContext.Instance.DeviceConnectionStatus.ConnectionStatus == DeviceConnectionStatusMode.Live)
            {
                ReadVolTCurrAll();
            }
            else
            {
                checkedPhases.ToList().ForEach(x =>
                {
                    if (x.IsChecked)
                    {
                        // The phase is selected by the integer value of its enum, and the voltage
                        // and current queries that follow apply to that phase.
                        communicationService.Write("inst:nsel " + ((int)x.Phase).ToString(CultureInfo.InvariantCulture));

                        readOperationResult = communicationService.Read(voltageCommand + "?");
                        // An empty reply leaves the phase's previous voltage as it was; the
                        // current and regen reads below follow the same rule.
                        if (!string.IsNullOrEmpty(readOperationResult.DeviceValue))
                        {
                            x.Voltage = DoubleParse(readOperationResult.DeviceValue);
                        }

                        readOperationResult = communicationService.Read(currentCommand + "?");
                        if (!string.IsNullOrEmpty(readOperationResult.DeviceValue))
                        {
                            x.Current = DoubleParse(readOperationResult.DeviceValue);
                        }

                        // Regen current is queried per phase only for SEQUOIA in AC_DC mode while
                        // the connection status is OFF.
                        if (productRange.ToUpperInvariant() == "SEQUOIA" && DeviceContext.Instance.SteadyState.OperatingMode.Value == OperatingMode.AC_DC && DeviceContext.Instance.DeviceConnectionStatus.ConnectionStatus == DeviceConnectionStatusMode.OFF)
                        {
                            readOperationResult = communicationService.Read(regCurrentCommand + "?");
                            if (!string.IsNullOrEmpty(readOperationResult.DeviceValue))
                            {
                                x.RegenCurrent = DoubleParse(readOperationResult.DeviceValue);
                            }
                        }
                    }
                }
                );
            }
        }
        else
        {
            // Without coupling, every checked phase has to be selected and written separately.
            communicationService.Write("inst:coup none");
            if (productRange.ToUpperInvariant() == "SEQUOIA" && DeviceContext.Instance.DeviceConnectionStatus.ConnectionStatus == DeviceConnectionStatusMode.Live)
            {
                // For a live SEQUOIA device the per-phase writes go through the WPF dispatcher,
                // which runs them synchronously on the UI thread. A single ReadVolTCurrAll call
                // then reads all phases afterwards.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    checkedPhases.ToList().ForEach(x =>
                    {
                        if (x.IsChecked)
                        {
                            communicationService.Write("inst:nsel " + ((int)x.Phase).ToString(CultureInfo.InvariantCulture));

                            var scpiCommand = voltageCommand + " " + strVoltValue;
                            communicationService.Write(scpiCommand);
                        }                        
                    });
                });
                
                ReadVolTCurrAll();
            }
            else
            {
                // Each checked phase is written and then read back at once, with regen current
                // read under the same condition as in the coupled path.
                checkedPhases.ToList().ForEach(x =>
                {                  
                    if (x.IsChecked)
                    {
                        communicationService.Write("inst:nsel " + ((int)x.Phase).ToString(CultureInfo.InvariantCulture));

                        var scpiCommand = voltageCommand + " " + strVoltValue;
                        communicationService.Write(scpiCommand);

                        readOperationResult = communicationService.Read(voltageCommand + "?");
                        if (!string.IsNullOrEmpty(readOperationResult.DeviceValue))
                        {
                            x.Voltage = DoubleParse(readOperationResult.DeviceValue);
                        }

                        readOperationResult = communicationService.Read(currentCommand + "?");
                        if (!string.IsNullOrEmpty(readOperationResult.DeviceValue))
                        {
                            x.Current = DoubleParse(readOperationResult.DeviceValue);
                        }

                        if (productRange.ToUpperInvariant() == "SEQUOIA" && DeviceContext.Instance.SteadyState.OperatingMode.Value == OperatingMode.AC_DC && DeviceContext.Instance.DeviceConnectionStatus.ConnectionStatus == DeviceConnectionStatusMode.OFF)
                        {
                            readOperationResult = communicationService.Read(regCurrentCommand + "?");

                            if (!string.IsNullOrEmpty(readOperationResult.DeviceValue))
                            {
                                x.RegenCurrent = DoubleParse(readOperationResult.DeviceValue);
                            }
                        }
                    }
                }
                );
            }
        }
        
        var currentCommandQuery = limits.DeviceCommunicationSettings[0].ScpiQueryCommand;

        // Ranges other than SEQUOIA and TAHOE use the single "curr?max" query. It is acted on only
        // when the reply text differs from Max formatted in invariant culture. The match is
        // textual: a reply of "20.000" differs from a Max of 20 and triggers the update even
        // though the numbers are equal.
        if (productRange.ToUpperInvariant() != "SEQUOIA" && productRange.ToUpperInvariant() != "TAHOE")
        {
            readOperationResult = communicationService.Read("curr?max");
            if (!string.IsNullOrEmpty(readOperationResult.DeviceValue))
            {
                if (readOperationResult.DeviceValue != DeviceContext.Instance.SteadyState.Current.Max.ToString(CultureInfo.InvariantCulture))
                {
                    double dCurrentMax;
                    // A failed parse leaves dCurrentMax at 0, which triggers the early return
                    // below; the controls are unlocked before it.
                    double.TryParse(readOperationResult.DeviceValue, NumberStyles.Float, CultureInfo.InvariantCulture, out dCurrentMax);
                    DeviceContext.Instance.SteadyState.Current.Max = Math.Round(dCurrentMax, 3);

                    if (dCurrentMax == 0)
                    {
                        this.UserControlEnableDisable(true);
                        this.steadyStateViewModel.SetUserActionState(UserActionValue.FromUI);
                        return;
                    }

                    // The present current is re-read and clamped to the new maximum. For example,
                    // with Max 15.0 and a reply of 18.2, CurrentValue becomes 15.0. Only the model
                    // is clamped; nothing is written back to the device.
                    readOperationResult = communicationService.Read("curr?");
                    double dCurrent;
                    double.TryParse(readOperationResult.DeviceValue, NumberStyles.Float, CultureInfo.InvariantCulture, out dCurrent);
                    DeviceContext.Instance.SteadyState.Current.CurrentValue = Math.Round(dCurrent, 3);                    
                    if (DeviceContext.Instance.SteadyState.Current.CurrentValue > DeviceContext.Instance.SteadyState.Current.Max)
                    {
                        DeviceContext.Instance.SteadyState.Current.CurrentValue = DeviceContext.Instance.SteadyState.Current.Max;
                    }
                }
            }
        }
        else
        {
            // SEQUOIA and TAHOE report two limits, and the smaller one becomes Max. For example,
            // "curr?max" 30 and "curr:high?" 25 give 25. Both replies must be non-empty. A reply
            // that fails to parse reads as 0, and being the smaller value it would become Max.
            readOperationResult = communicationService.Read("curr?max");

            var readOperationResult2 = communicationService.Read("curr:high?");

            if (!string.IsNullOrEmpty(readOperationResult.DeviceValue) && !string.IsNullOrEmpty(readOperationResult2.DeviceValue))
            {
                double dCurrentMax;
                double dCurrentMax2;
                double.TryParse(readOperationResult.DeviceValue, NumberStyles.Float, CultureInfo.InvariantCulture, out dCurrentMax);
                double.TryParse(readOperationResult2.DeviceValue, NumberStyles.Float, CultureInfo.InvariantCulture, out dCurrentMax2);

                if (dCurrentMax2 < dCurrentMax)
                {
                    DeviceContext.Instance.SteadyState.Current.Max = Math.Round(dCurrentMax2, 3);
                }
                else
                {
                    DeviceContext.Instance.SteadyState.Current.Max = Math.Round(dCurrentMax, 3);
                }
            }
        }

        if (productRange.ToUpperInvariant() == "SEQUOIA" && DeviceContext.Instance.SteadyState.OperatingMode.Value == OperatingMode.AC_DC)
        {
            // Regen current limits are refreshed for SEQUOIA in AC_DC mode whatever the connection
            // status. Unlike Current.Max, these values are stored unrounded.
            readOperationResult = communicationService.Read("reg:curr?min");

            if (!string.IsNullOrEmpty(readOperationResult.DeviceValue))
            {
                // A reply that is not a number gives 0, as with the TryParse calls above.
                DeviceContext.Instance.SteadyState.RegenCurrentVal.Min = DoubleParse(readOperationResult.DeviceValue);
            }
            readOperationResult = communicationService.Read("reg:curr?max");
            if (!string.IsNullOrEmpty(readOperationResult.DeviceValue))
            {
                DeviceContext.Instance.SteadyState.RegenCurrentVal.Max = DoubleParse(readOperationResult.DeviceValue);
            }
        }

        // If the model voltage no longer matches the text captured at the start, the method runs
        // again to push the newer value. This repeats until a pass ends with the same value it
        // began with. The nested call unlocks the controls at its own end, and this call does so
        // again afterwards.
        if (strVoltValue != DeviceContext.Instance.SteadyState.Voltage.CurrentValue.ToString(CultureInfo.InvariantCulture))
        {
            ProcessVoltage();
        }

        this.UserControlEnableDisable(true);
        this.steadyStateViewModel.SetUserActionState(UserActionValue.FromUI);
    }

    /// <summary>
    /// Reads voltage for all phases, but only in AC or AC_DC mode. It then reads current for all
    /// phases in every mode, and finally regen current in AC_DC mode. Each reply is a
    /// comma-separated list whose fields map in order onto the first, second and third entries of
    /// Phases.
    /// </summary>
    public void ReadVolTCurrAll()
    {
        if (DeviceContext.Instance.SteadyState.OperatingMode.Value == OperatingMode.AC || DeviceContext.Instance.SteadyState.OperatingMode.Value == OperatingMode.AC_DC)
        {
            var command = "volt?all";
            readOperationResult = communicationService.Read(command);

            // A reply that contains "No Error" is treated as carrying no measurement and leaves
            // the voltages unchanged.
            if (!string.IsNullOrEmpty(readOperationResult.DeviceValue) && !readOperationResult.DeviceValue.Contains("No Error"))
            {
                var p = readOperationResult.DeviceValue.Split(',');
                // Two or three fields fill all three phase entries, and the third is set to 0 when
                // only two arrive. For example, "120.1,119.8" gives 120.1, 119.8 and 0. A single
                // field sets only the first entry, and more than three fields are ignored. A field
                // that fails to parse becomes 0.
                if (p.Count() > 1 && p.Count() <= 3)
                {
                    double val1;
                    double val2;
                    double val3 = 0;
                    double.TryParse(p[0], NumberStyles.Float, CultureInfo.InvariantCulture, out val1);
                    double.TryParse(p[1], NumberStyles.Float, CultureInfo.InvariantCulture, out val2);
                    if (p.Count() > 2)
                        double.TryParse(p[2], NumberStyles.Float, CultureInfo.InvariantCulture, out val3);

                    DeviceContext.Instance.SteadyState.Phases[0].Voltage = val1;
                    DeviceContext.Instance.SteadyState.Phases[1].Voltage = val2;
                    DeviceContext.Instance.SteadyState.Phases[2].Voltage = val3;
                }
                else if (p.Count() == 1)
                {
                    double val1;
                    double.TryParse(p[0], NumberStyles.Float, CultureInfo.InvariantCulture, out val1);

                    DeviceContext.Instance.SteadyState.Phases[0].Voltage = val1;
                }
            }
        }

        var currentCommand = "curr?all";
        // The current reply goes through the same "No Error" check and the same field-count rules
        // as voltage, for example "5.2,4.9,5.0" sets all three currents.
        readOperationResult = communicationService.Read(currentCommand);

        if (!string.IsNullOrEmpty(readOperationResult.DeviceValue) && !readOperationResult.DeviceValue.Contains("No Error"))
        {
            var c = readOperationResult.DeviceValue.Split(',');
            if (c.Count() > 1 && c.Count() <= 3)
            {
                double val1;
                double val2;
                double val3 = 0;
                double.TryParse(c[0], NumberStyles.Float, CultureInfo.InvariantCulture, out val1);
                double.TryParse(c[1], NumberStyles.Float, CultureInfo.InvariantCulture, out val2);
                if (c.Count() > 2)
                    double.TryParse(c[2], NumberStyles.Float, CultureInfo.InvariantCulture, out val3);

                DeviceContext.Instance.SteadyState.Phases[0].Current = val1;
                DeviceContext.Instance.SteadyState.Phases[1].Current = val2;
                DeviceContext.Instance.SteadyState.Phases[2].Current = val3;
            }
            else if (c.Count() == 1)
            {
                double val1;
                double.TryParse(c[0], NumberStyles.Float, CultureInfo.InvariantCulture, out val1);

                DeviceContext.Instance.SteadyState.Phases[0].Current = val1;
            }
        }
        if (DeviceContext.Instance.SteadyState.OperatingMode.Value == OperatingMode.AC_DC)
        {
            // Regen current is read only in AC_DC mode, after voltage and current.
            ReadRegenCurrentAll();
        }
    }

    /// <summary>
    /// Processes the frequency.
    /// </summary>
    public void ProcessFrequency()
    {
        // The write and query commands come from the first communication setting of the Frequency
        // description. Only a successful, non-empty reply overwrites the model. Newlines are
        // stripped, spaces trimmed, and the value rounded to 2 places, for example "60.004\n"
        // becomes 60.0.
        var frequency = DeviceSettingProvider.Instance.Frequency;
        string scpiCommand = frequency.DeviceCommunicationSettings[0].ScpiWriteCommand + " "
                     + DeviceContext.Instance.SteadyState.Frequency.CurrentValue.ToString(CultureInfo.InvariantCulture);
        this.communicationService.Write(scpiCommand);

        var result = communicationService.Read(frequency.DeviceCommunicationSettings[0].ScpiQueryCommand);

        if (result.IsOperationSuccessful && !string.IsNullOrEmpty(result.DeviceValue))
        {
            DeviceContext.Instance.SteadyState.Frequency.CurrentValue =
                Math.Round(DoubleParse(result.DeviceValue.Replace("\n", string.Empty).Trim(new char[] { ' ' })), 2);
        }
    }

    /// <summary>
    /// Processes the sync Frequency.
    /// </summary>
    public void ProcessSyncFrequency()
    {
        // Sync frequency uses a fixed command, and its query is the same command with "?"
        // appended. The reply is cleaned and rounded to 2 places, as in ProcessFrequency.
        var frequency_command_board = "sour:sync:freq";
        string scpiCommand = frequency_command_board + " "
                     + DeviceContext.Instance.SteadyState.SyncSettingsFrequencyVal.CurrentValue.ToString(CultureInfo.InvariantCulture);

        this.communicationService.Write(scpiCommand);
        var result = communicationService.Read(frequency_command_board + "?");
        if (result.IsOperationSuccessful && !string.IsNullOrEmpty(result.DeviceValue))
        {
            DeviceContext.Instance.SteadyState.SyncSettingsFrequencyVal.CurrentValue =
                Math.Round(DoubleParse(result.DeviceValue.Replace("\n", string.Empty).Trim(new char[] { ' ' })), 2);
        }
    }

    /// <summary>
    /// Processes the regen Frequency.
    /// </summary>
    public void ProcessRegenFrequency()
    {
        // Regen frequency follows the same write-then-query pattern, and the value is rounded to 2
        // places.
        var frequency_command_board = "reg:dev:freq";
        string scpiCommand = frequency_command_board + " "
                     + DeviceContext.Instance.SteadyState.RegenFreqVal.CurrentValue.ToString(CultureInfo.InvariantCulture);

        this.communicationService.Write(scpiCommand);

        var result = communicationService.Read(frequency_command_board + "?");
        if (result.IsOperationSuccessful && !string.IsNullOrEmpty(result.DeviceValue))
        {
            DeviceContext.Instance.SteadyState.RegenFreqVal.CurrentValue =
                Math.Round(DoubleParse(result.DeviceValue.Replace("\n", string.Empty).Trim(new char[] { ' ' })), 2);
        }
    }

    /// <summary>
    /// The regen frequency delay is read back rounded to 3 places, for example a reply of "0.12345"
    /// becomes 0.123. A failed or empty read leaves the model value as the user set it.
    /// </summary>
    public void ProcessRegenFreqDelayTime()
    {
        var regenFreqDelayTime = "reg:del:freq";
        string scpiCommand = regenFreqDelayTime + " "
                     + DeviceContext.Instance.SteadyState.RegenFreqDelayVal.CurrentValue.ToString(CultureInfo.InvariantCulture);

        this.communicationService.Write(scpiCommand);

        var result = communicationService.Read(regenFreqDelayTime + "?");
        if (result.IsOperationSuccessful && !string.IsNullOrEmpty(result.DeviceValue))
        {
            DeviceContext.Instance.SteadyState.RegenFreqDelayVal.CurrentValue =
                Math.Round(DoubleParse(result.DeviceValue.Replace("\n", string.Empty).Trim(new char[] { ' ' })), 3);
        }
    }

    /// <summary>
    /// The regen output delay uses the same write, query and 3-place rounding as the frequency
    /// delay.
    /// </summary>
    public void ProcessRegenOutDelayTime()
    {
        var regenOutDelayTime = "reg:del:outp";
        string scpiCommand = regenOutDelayTime + " "
                     + DeviceContext.Instance.SteadyState.RegenOutDelayVal.CurrentValue.ToString(CultureInfo.InvariantCulture);
        this.communicationService.Write(scpiCommand);

        var result = communicationService.Read(regenOutDelayTime + "?");
        if (result.IsOperationSuccessful && !string.IsNullOrEmpty(result.DeviceValue))
        {
            DeviceContext.Instance.SteadyState.RegenOutDelayVal.CurrentValue =
                Math.Round(DoubleParse(result.DeviceValue.Replace("\n", string.Empty).Trim(new char[] { ' ' })), 3);
        }
    }

    public void ProcessOverloadProtectionMode(OptionItem<ProtectionMode> protectionMode)
    {
        // The busy flag is raised before the write and cleared after it, whether or not the write
        // succeeded. The model's protection mode changes only on a successful write; no read-back
        // is made.
        mainViewModel.IsBusy = true;
        var protectionCommand = DeviceSettingProvider.Instance.ProtecionMode.DeviceCommunicationSettings[0].ScpiWriteCommand;
        // The mode goes out as its device value (CCUR or CVUR), as the description gives it.
        var overLoadProtectionCommand = protectionMode.Value.ToDeviceString();

        string scpiCommand = protectionCommand + " " + overLoadProtectionCommand;
        if (this.communicationService.Write(scpiCommand).IsOperationSuccessful)
        {
            DeviceContext.Instance.SteadyState.ProtectionMode.Value = protectionMode.Value;
            DeviceContext.Instance.SteadyState.ProtectionMode.Text = protectionMode.Text;
        }
        mainViewModel.IsBusy = false;
    }

    public void ProcessSenseMode(OptionItem<SenseMode> senseMode)
    {
        var senseModeSetting = DeviceSettingProvider.Instance.SenseMode;
        var senseModeCommand = senseModeSetting.DeviceCommunicationSettings[0].ScpiWriteCommand;
        var offOutputRelayCommand = DeviceSettingProvider.Instance.OutputRelayStatus.DeviceCommunicationSettings[0].ScpiWriteCommand;

        // The output relay is switched off before the sense mode changes. The model records the
        // relay as off only if that write succeeded. The sense mode is still written if switching
        // off the relay failed.
        if (communicationService.Write(offOutputRelayCommand + " 0").IsOperationSuccessful)
        {
            DeviceContext.Instance.SteadyState.OutputRelayState = OutputRelayState.Off;
            mainViewModel.IsOutputRelayOn = false;
        }

        string scpiCommand = senseModeCommand + " " + senseMode.Value.ToDeviceString();
        var result = this.communicationService.Write(scpiCommand);
        // The query reply is not used; the model is updated from the success of the write alone.
        communicationService.Read(senseModeSetting.DeviceCommunicationSettings[0].ScpiQueryCommand); 
        if (result.IsOperationSuccessful)
        {
            DeviceContext.Instance.SteadyState.SenseMode.Value = senseMode.Value;
            DeviceContext.Instance.SteadyState.SenseMode.Text = senseMode.Text;
        }
    }

    #endregion
}
