/*
 * Rebuilds the power-settings view model's option lists from the current device model and the
 * steady-state control view model, then picks default selections and visibility flags. Every list
 * is emptied first and filled again, some from fixed choices and some only where the steady-state
 * view model marks an entry available, enabled or checked. Reference modes, the IEC 413 flag,
 * operating modes, OVP limits, waveform visibility and phase editability depend on the model.
 * Phase handling also writes the shared maxPhases field, and Run is called once the lists and
 * flags are in place. Any exception is logged and rethrown.
 */
using System;
using System.Linq;
using System.Windows;

using NorveRex.Controller;
using NorveRex.PresentationEntities;

using PowerSeries.Common.Enums;
using PowerSeries.Common.Logging;
using PowerSeries.Core.Mvvm;
using PowerSeries.Core.Mvvm.Helpers;
using PowerSeries.DeviceDescription.Entities;
using PowerSeries.Services.DeviceConfigurationService;
using PowerSeries.UiPlugin.Core;

namespace NorveRex.Views
{
    public partial class PowerSettingsViewController : IViewController
    {
        #region IViewController Members

        /// <summary>
        /// Needs a SteadyStateControlViewModel in controller.ViewModels, and non-empty
        /// voltage-range, phase, voltage and operating lists where index 0 is set later; otherwise
        /// a null or index exception reaches the catch.
        /// </summary>
        public void Initialize()
        {
            #region Setting device specific settings
            // On failure the lists stay partly filled, because nothing is rolled back before the
            // exception is rethrown.
            try
            {
                // ProductRangeID is compared case-insensitively below through ToUpperInvariant, so
                // a null value would throw there.
                var deviceModel = DeviceDescriptionController.GetCurrentDeviceModel();
                var modelName = deviceModel.ProductRangeID;

                // Only the SEQUOIA branch of the reference-mode check sets this flag again, so
                // every other model keeps it hidden.
                viewModel.IsIEC413SelectionVisible = false; // Hide IEC 413 Option by default
                // Clearing every list first makes repeated calls rebuild the options rather than
                // append duplicates.
                viewModel.VoltageModes.Clear();
                viewModel.OperatingModes.Clear();
                viewModel.EloadModes.Clear();
                viewModel.ProtectionModes.Clear();
                viewModel.PhaseModes.Clear();
                viewModel.VoltageRanges.Clear();
                viewModel.AlcModes.Clear();
                viewModel.WaveformGroups.Clear();
                viewModel.SenseModes.Clear();
                viewModel.ReferenceModes.Clear();
                viewModel.OutputRelayStates.Clear();
                viewModel.ClockModes.Clear();
                viewModel.PhaseSelection.Clear();
                viewModel.CurrentProgramModes.Clear();

                // The steady-state view model is the source for voltage modes, phase modes and
                // clip levels; it is used without a null check.
                var currentViewModel = controller.ViewModels.FirstOrDefault(x => x is SteadyStateControlViewModel) as SteadyStateControlViewModel;

                // The null-conditional with == true treats a missing AC entry like an unavailable
                // one, so AC is listed only when present and available.
                if (currentViewModel.VoltageModes.FirstOrDefault(x => x.Value == VoltageMode.AC)?.IsAvailable == true)
                    viewModel.VoltageModes.Add(new OptionItem<VoltageMode> { Text = "AC", Value = VoltageMode.AC, IsChecked = true });

                // DC and AC+DC follow the same rule as AC, in the order AC, DC, AC+DC, which
                // decides which one becomes the default at index 0.
                var dc = currentViewModel.VoltageModes.FirstOrDefault(x => x.Value == VoltageMode.DC);
                if (dc != null && dc.IsAvailable)
                    viewModel.VoltageModes.Add(new OptionItem<VoltageMode> { Text = "DC", Value = VoltageMode.DC });

                var acdc = currentViewModel.VoltageModes.FirstOrDefault(x => x.Value == VoltageMode.ACDC);
                if (acdc != null && acdc.IsAvailable)
                    viewModel.VoltageModes.Add(new OptionItem<VoltageMode> { Text = "AC+DC", Value = VoltageMode.ACDC });

                // CC is added first, so it becomes the default protection mode.
                viewModel.ProtectionModes.Add(new OptionItem<ProtectionMode> { Text = "CC", Value = ProtectionMode.CC });
                viewModel.ProtectionModes.Add(new OptionItem<ProtectionMode> { Text = "CV", Value = ProtectionMode.CV });

                viewModel.SenseModes.Add(new OptionItem<SenseMode> { Text = "Internal", Value = SenseMode.Internal });
                viewModel.SenseModes.Add(new OptionItem<SenseMode> { Text = "External", Value = SenseMode.External });

                // When the controller's SEQUOIA check fails, all three reference modes are offered
                // with no further conditions.
                if (!controller.CheckModel("SEQUOIA"))
                {
                    viewModel.ReferenceModes.Add(new OptionItem<ReferenceMode> { Text = "Internal", Value = ReferenceMode.Internal });
                    viewModel.ReferenceModes.Add(new OptionItem<ReferenceMode> { Text = "External", Value = ReferenceMode.External });
                    viewModel.ReferenceModes.Add(new OptionItem<ReferenceMode> { Text = "RPV", Value = ReferenceMode.RPV });
                }
                else
                {
                    //this check has been written for checking sequoia for IFC environment
                    if (DeviceContext.Instance.SteadyState.OperatingMode.Value == OperatingMode.CP &&
                        DeviceContext.Instance.SteadyState.ELoadMode.Value == ELoadMode.CURRENT)
                    {
                        // With CP operating mode and CURRENT eload mode, External is left out, so
                        // only Internal and RPV are offered.
                        viewModel.ReferenceModes.Add(new OptionItem<ReferenceMode> { Text = "Internal", Value = ReferenceMode.Internal });
                        viewModel.ReferenceModes.Add(new OptionItem<ReferenceMode> { Text = "RPV", Value = ReferenceMode.RPV });
                    }
                    else
                    {

                        // Any other mode combination on this branch gets the same three reference
                        // modes as the non-SEQUOIA branch.
                        viewModel.ReferenceModes.Add(new OptionItem<ReferenceMode> { Text = "Internal", Value = ReferenceMode.Internal });
                        viewModel.ReferenceModes.Add(new OptionItem<ReferenceMode> { Text = "External", Value = ReferenceMode.External });
                        viewModel.ReferenceModes.Add(new OptionItem<ReferenceMode> { Text = "RPV", Value = ReferenceMode.RPV });

                    }
                    // The IEC 413 choice shows exactly when this device option is available; the
                    // option is read with no null check.
                    var deviceOption = DeviceContext.Instance.DeviceOptions.FirstOrDefault(x => x.ID == DeviceOptionConfigID.ENABLE_SETUP_IEC413_OPTION.ToString());
                    viewModel.IsIEC413SelectionVisible = deviceOption.IsAvailable;

                }

                // This branch compares the product range string rather than calling CheckModel,
                // and it is the only place OperatingModes is filled, which the same test guards
                // again before OperatingModes[0] is set.
                if (modelName.ToUpperInvariant() == "SEQUOIA")
                {
                    foreach (DeviceEnumValue enumValue in DeviceSettingProvider.Instance.OperatingMode.DeviceSettingEnumaration.AllowedValues)
                    {
                        // Each allowed device value becomes one radio-button option, in the order
                        // of AllowedValues.
                        var operatingMode = enumValue.GetRadioButtonOption<OperatingMode>(DeviceSettingProvider.Instance.OperatingMode, false);
                        viewModel.OperatingModes.Add(operatingMode);
                    }
                }

                // CURRENT comes first, so it becomes the default eload mode.
                viewModel.EloadModes.Add(new OptionItem<ELoadMode> { Text = "CURRENT", Value = ELoadMode.CURRENT });
                viewModel.EloadModes.Add(new OptionItem<ELoadMode> { Text = "POWER", Value = ELoadMode.POWER });
                viewModel.EloadModes.Add(new OptionItem<ELoadMode> { Text = "RLC", Value = ELoadMode.RLC });

                viewModel.CurrentProgramModes.Add(new OptionItem<CurrentMode> { Text = "Phase Shift", Value = CurrentMode.PHASESHIFT });
                viewModel.CurrentProgramModes.Add(new OptionItem<CurrentMode> { Text = "Power Factor", Value = CurrentMode.POWERFACTOR });


                // A phase is listed if enabled, or if disabled but checked; a phase that exists
                // but is neither still raises maxPhases. maxPhases ends at the highest phase
                // present, e.g. SINGLE and THREE present gives 3.
                var phaseOne = currentViewModel.PhaseModes.FirstOrDefault(x => x.Value == PhaseMode.SINGLE);
                if (phaseOne != null)
                {
                    if (phaseOne.IsEnabled)
                        viewModel.PhaseModes.Add(new OptionItem<PONSPhaseMode> { Text = "ONE", Value = PONSPhaseMode.ONE });
                    else if (phaseOne.IsChecked)
                        viewModel.PhaseModes.Add(new OptionItem<PONSPhaseMode> { Text = "ONE", Value = PONSPhaseMode.ONE });

                    maxPhases = 1;
                }

                var phaseTwo = currentViewModel.PhaseModes.FirstOrDefault(x => x.Value == PhaseMode.TWO);
                if (phaseTwo != null)
                {
                    if (phaseTwo.IsEnabled)
                        viewModel.PhaseModes.Add(new OptionItem<PONSPhaseMode> { Text = "TWO", Value = PONSPhaseMode.TWO });
                    else if (phaseTwo.IsChecked)
                        viewModel.PhaseModes.Add(new OptionItem<PONSPhaseMode> { Text = "TWO", Value = PONSPhaseMode.TWO });

                    maxPhases = 2;
                }

                var phaseThree = currentViewModel.PhaseModes.FirstOrDefault(x => x.Value == PhaseMode.THREE);
                if (phaseThree != null)
                {
                    if (phaseThree.IsEnabled)
                        viewModel.PhaseModes.Add(new OptionItem<PONSPhaseMode> { Text = "THREE", Value = PONSPhaseMode.THREE });
                    else if (phaseThree.IsChecked)
                        viewModel.PhaseModes.Add(new OptionItem<PONSPhaseMode> { Text = "THREE", Value = PONSPhaseMode.THREE });

                    maxPhases = 3;
                }


                // LAST is added only when more than one steady-state phase is enabled, e.g. ONE
                // and THREE enabled gives ONE, THREE, LAST.
                var enablePhaseList = currentViewModel.PhaseModes.Where(x => x.IsEnabled == true);
                if (enablePhaseList != null && enablePhaseList.Count() > 1)
                    viewModel.PhaseModes.Add(new OptionItem<PONSPhaseMode> { Text = "LAST", Value = PONSPhaseMode.LAST });

                viewModel.WaveformGroups.Add(new OptionItem<WaveformGroup> { Text = "0", Value = WaveformGroup.WaveformGroup0 });
                viewModel.WaveformGroups.Add(new OptionItem<WaveformGroup> { Text = "1", Value = WaveformGroup.WaveformGroup1 });
                viewModel.WaveformGroups.Add(new OptionItem<WaveformGroup> { Text = "2", Value = WaveformGroup.WaveformGroup2 });
                viewModel.WaveformGroups.Add(new OptionItem<WaveformGroup> { Text = "3", Value = WaveformGroup.WaveformGroup3 });

                viewModel.OutputRelayStates.Add(new OptionItem<OutputRelayState> { Text = "Open", Value = OutputRelayState.Open });
                viewModel.OutputRelayStates.Add(new OptionItem<OutputRelayState> { Text = "Closed", Value = OutputRelayState.Closed });

                viewModel.AlcModes.Add(new OptionItem<AlcMode> { Text = "ON", Value = AlcMode.ON });
                viewModel.AlcModes.Add(new OptionItem<AlcMode> { Text = "OFF", Value = AlcMode.OFF });
                viewModel.AlcModes.Add(new OptionItem<AlcMode> { Text = "REG", Value = AlcMode.REG });

                viewModel.ClockModes.Add(new OptionItem<ClockSourceMode> { Text = "Standard", Value = ClockSourceMode.Standard });
                viewModel.ClockModes.Add(new OptionItem<ClockSourceMode> { Text = "Master", Value = ClockSourceMode.Master });
                viewModel.ClockModes.Add(new OptionItem<ClockSourceMode> { Text = "Auxillary", Value = ClockSourceMode.Auxillary });

                var acVoltageRange = DeviceSettingProvider.Instance.AcVoltageRange;

                var STstatevoltageRanges = controller.SteadyStateViewModel.VoltageRanges;


                // Only Text and Value are copied from the controller's steady-state ranges;
                // IsChecked is not, and the first range is checked below instead. No ranges there
                // means the later VoltageRanges[0] throws.
                foreach (var voltageRange in STstatevoltageRanges)
                {
                    var optionItem = new Options<VoltageRangeMode>();
                    optionItem.Text = voltageRange.Text;
                    optionItem.Value = voltageRange.Value;
                    viewModel.VoltageRanges.Add(optionItem);

                }


                // All three phases start at an angle of 0.
                viewModel.PhaseSelection.Add(new PhaseEntity { Phase = Phase.A, PhaseAngle = 0 });
                viewModel.PhaseSelection.Add(new PhaseEntity { Phase = Phase.B, PhaseAngle = 0 });
                viewModel.PhaseSelection.Add(new PhaseEntity { Phase = Phase.C, PhaseAngle = 0 });

                viewModel.IsOperatingModeVisible = controller.MainViewModel.IsOperatingModeVisible;

                // Defaults are the first entry of each list, e.g. VoltageModes[0] is AC when AC is
                // available, otherwise DC or AC+DC. PhaseModes is empty when no phase is enabled
                // or checked, and then this indexing throws.
                viewModel.VoltageRanges[0].IsChecked = true;
                viewModel.PhaseModes[0].IsChecked = true;
                viewModel.ProtectionModes[0].IsChecked = true;
                viewModel.VoltageModes[0].IsChecked = true;
                // Source mode is the starting state, with grid and every eload sub-mode turned
                // off.
                viewModel.IsSourceMode = true;
                viewModel.IsGridMode = false;
                viewModel.IsEloadMode = false;
                viewModel.IsEloadModeCurr = false;
                viewModel.IsEloadModePwr = false;
                viewModel.IsEloadModeRlc = false;
                viewModel.CurrentProgramModes[0].IsChecked = true;
                viewModel.EloadModes[0].IsChecked = true;
                viewModel.AlcModes[0].IsChecked = true;
                viewModel.WaveformGroups[0].IsChecked = true;

                viewModel.IsFreqVisible = true;
                viewModel.IsWaveFormVisible = false;
                viewModel.IsVoltVisible = true;

                // For AST, the checked range is the first range chosen above. High shows the OVP
                // limit and Low shows the OVP high limit; any other value leaves both flags as
                // they were.
                if (controller.CheckModel("AST"))
                {
                    if (viewModel.VoltageRanges.FirstOrDefault(x => x.IsChecked).Value == VoltageRangeMode.High)
                    {
                        viewModel.IsOVPLimitVisible = true;
                        viewModel.IsOvpHighLimitVisible = false;

                    }
                    else if (viewModel.VoltageRanges.FirstOrDefault(x => x.IsChecked).Value == VoltageRangeMode.Low)
                    {
                        viewModel.IsOVPLimitVisible = false;
                        viewModel.IsOvpHighLimitVisible = true;

                    }
                }
                else
                {
                    // Every model that fails the AST check hides both OVP limits.
                    viewModel.IsOvpHighLimitVisible = false;
                    viewModel.IsOVPLimitVisible = false;
                }
                // Phase shift and power factor fields start hidden even though Phase Shift is the
                // checked current-program mode.
                viewModel.IsPhaseShiftVisible = false;
                viewModel.IsPowerFactorVisible = false;
                viewModel.IsCurrentLimitVisible = true;
                viewModel.IsClockSourceVisible = true;
                viewModel.IsProtectionModeVisible = true;
                viewModel.IsALCVisible = true;

                // SEQUOIA starts on the first allowed operating mode; other models never fill or
                // index that list.
                if (modelName.ToUpperInvariant() == "SEQUOIA")
                {
                    viewModel.OperatingModes[0].IsChecked = true;
                }

                // These four product ranges override the hidden waveform default set above.
                if (modelName.ToUpperInvariant() == "AST" ||
                    modelName.ToUpperInvariant() == "SEQUOIA" ||
                    modelName.ToUpperInvariant() == "TAHOE" ||
                    modelName.ToUpperInvariant() == "TESEQ")
                {
                    viewModel.IsWaveFormVisible = true;
                }
                // Run is called after the lists, defaults and visibility flags are set and before
                // phase editability and clip levels are assigned.
                Run();

                // CSW and IX lock the phase mode; every other product range can edit it.
                if (deviceModel.ProductRangeID.ToUpperInvariant() == "CSW" ||
                    deviceModel.ProductRangeID.ToUpperInvariant() == "IX")
                {
                    viewModel.IsPhaseModeEditable = false;
                }
                else
                {
                    viewModel.IsPhaseModeEditable = true;
                }

                // Clip levels are taken from the steady-state view model found at the start.
                viewModel.ClipLevels = currentViewModel.ClipLevels;
            }
            catch (Exception ex)
            {
                // The bare throw keeps the original stack trace after logging, so callers still
                // see the failure.
                Logger.Log(ex, ex.Message);
                throw;
            }
            #endregion
        }
        #endregion


    }
}
