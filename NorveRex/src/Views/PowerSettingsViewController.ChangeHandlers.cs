/*
 * Keeps the power-on settings view model consistent when the user changes the operating mode,
 * phase mode, voltage mode, voltage range or e-load mode, by recomputing which fields are visible
 * and which limits apply. Each option-list handler acts only when the sender is the matching
 * OptionItem type and has just become checked. It then reads the other lists' checked items with
 * FirstOrDefault. Five of the six option handlers finish by calling ChangeCurrentLimit or
 * UpdateVoltageRangeValuesFromSteadyState. The range and voltage-mode handlers wrap
 * ChangeCurrentLimit between setting and clearing the shared IsVoltageOrRangeModeChanged flag.
 * Numeric setting handlers copy a new CurrentValue into every checked phase, and the two device
 * commands run their transfer on a thread-pool task.
 */
using NorveRex.Controller;
using NorveRex.PresentationEntities;
using PowerSeries.Common.Enums;
using PowerSeries.DeviceDescription;
using PowerSeries.Services;
using PowerSeries.UiPlugin.Core;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace NorveRex.Views
{
    public partial class PowerSettingsViewController : IViewController
    {
        #region Event functions

        #region Common functions
        /// <summary>
        /// Recomputes the current limit when Voltage changes, but only when
        /// IsUserActionForVoltageChange reports FromUI, so voltage values set from code do not
        /// trigger it. The checked range and phase mode can be null if nothing is checked, and both
        /// are passed on unchanged.
        /// </summary>
        private void viewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Voltage")
            {
                if (IsUserActionForVoltageChange == UserActionValue.FromUI)
                {
                    OptionItem<VoltageRangeMode> vrModel = viewModel.VoltageRanges.FirstOrDefault(x => x.IsChecked);
                    OptionItem<PONSPhaseMode> selectedPhaseMode = viewModel.PhaseModes.FirstOrDefault(x => x.IsChecked);
                    ChangeCurrentLimit(vrModel, selectedPhaseMode);
                }
            }
        }
        /// <summary>
        /// Runs for any property change on a phase-mode option. It acts only when the option is
        /// checked, so an option that is being unchecked is ignored. Each mode sets which phase
        /// columns are visible and sets maxPhases: Single shows A (1), Split shows A and C (2),
        /// ThreePhase shows A, B and C (3). Split leaves IsPhaseAngleVisible as it was.
        /// </summary>
        private void PhaseModes_ItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (sender is OptionItem<PONSPhaseMode>)
            {
                OptionItem<PONSPhaseMode> option = sender as OptionItem<PONSPhaseMode>;
                if (option.IsChecked)
                {
                    OptionItem<OperatingMode> operatingModesSelection = viewModel.OperatingModes.FirstOrDefault(x => x.IsChecked);
                    OptionItem<VoltageMode> VoltageModesSelection = viewModel.VoltageModes.FirstOrDefault(x => x.IsChecked);
                    if (option.Value == PONSPhaseMode.Single)
                    {
                        viewModel.IsPhaseAVisible = true;
                        viewModel.IsPhaseBVisible = false;
                        viewModel.IsPhaseCVisible = false;

                        // For the SEQUOIA model, single phase hides the phase angle only when an
                        // operating mode is checked and it is not Eload. For every other model it
                        // is hidden unconditionally. With SEQUOIA in Eload, or with no operating
                        // mode checked, IsPhaseAngleVisible keeps its previous value.
                        if (controller.CheckModel("SEQUOIA") && operatingModesSelection != null && operatingModesSelection.Value != OperatingMode.Eload) //Sequoia doesn't hide phase angle for E-load mode
                            viewModel.IsPhaseAngleVisible = false;
                        else if (!controller.CheckModel("SEQUOIA")) //checking for all other models (anzio etc)
                            viewModel.IsPhaseAngleVisible = false;

                        maxPhases = 1;
                    }
                    else if (option.Value == PONSPhaseMode.Split)
                    {
                        viewModel.IsPhaseAVisible = true;
                        viewModel.IsPhaseBVisible = false;
                        viewModel.IsPhaseCVisible = true;

                        maxPhases = 2;
                    }
                    else if (option.Value == PONSPhaseMode.ThreePhase)
                    {
                        viewModel.IsPhaseAVisible = true;
                        viewModel.IsPhaseBVisible = true;
                        viewModel.IsPhaseCVisible = true;

                        // In three-phase the angle is shown unless DC is the checked voltage mode.
                        // For SEQUOIA this rule is applied only when a non-Eload operating mode is
                        // checked; otherwise the flag is left as it was.
                        if (controller.CheckModel("SEQUOIA"))
                        {
                            if (operatingModesSelection != null && operatingModesSelection.Value != OperatingMode.Eload)//Sequoia doesn't hide phase angle for E-load mode
                            {
                                if (VoltageModesSelection.Value == VoltageMode.DC)
                                    viewModel.IsPhaseAngleVisible = false;
                                else
                                    viewModel.IsPhaseAngleVisible = true;
                            }
                        }

                        //Anzio hides phaseangle only when dc is selected in Source and Grid mode.
                        else if (VoltageModesSelection.Value == VoltageMode.DC)//checking for all other models (anzio etc)
                        {
                            viewModel.IsPhaseAngleVisible = false;
                        }
                        else
                        {
                            viewModel.IsPhaseAngleVisible = true;
                        }

                        maxPhases = 3;
                    }

                    // Once visibility is settled, the current limit is recomputed for the new
                    // phase mode. The e-load limits are refreshed only when the steady-state
                    // operating mode string is non-empty.
                    var selectedRange = viewModel.VoltageRanges.FirstOrDefault(x => x.IsChecked);
                    ChangeCurrentLimit(selectedRange, option);
                    if (DeviceContext.Instance.SteadyState.OperatingModeStr != string.Empty)
                        UpdateEloadParameterLimits(option);
                }
            }
        }
        /// <summary>
        /// Handles a newly checked voltage range. The option's display text is parsed as an
        /// invariant-culture number and becomes the VoltageLimit maximum, with the minimum fixed at
        /// 0. For example, a range labelled "300" gives 0 to 300. If the text does not parse,
        /// TryParse leaves outV at 0, so the maximum becomes 0.
        /// </summary>
        private void VoltageRanges_ItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (sender is OptionItem<VoltageRangeMode>)
            {
                // The product range ID is fetched before the IsChecked test, so it is read on
                // every property change of a range option, checked or not.
                var productRangeID = DeviceConfigurationService.DeviceDescriptionController.GetCurrentDeviceModel().ProductRangeID;
                OptionItem<VoltageRangeMode> option = sender as OptionItem<VoltageRangeMode>;
                if (option.IsChecked)
                {
                    double outV;
                    viewModel.VoltageLimit.Min = 0;
                    double.TryParse(option.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out outV);
                    viewModel.VoltageLimit.Max = outV;

                    var phaseModesSelection = viewModel.PhaseModes.FirstOrDefault(x => x.IsChecked);

                    // Only for product range "AST" do the OVP fields follow the range: L shows the
                    // plain OVP limit and H shows the high OVP limit. Any other range value leaves
                    // both flags unchanged.
                    if (productRangeID.ToUpperInvariant() == "AST")
                    {
                        if (option.Value == VoltageRangeMode.L)
                        {
                            viewModel.IsOVPLimitVisible = true;
                            viewModel.IsOvpHighLimitVisible = false;
                        }
                        else if (option.Value == VoltageRangeMode.H)
                        {
                            viewModel.IsOVPLimitVisible = false;
                            viewModel.IsOvpHighLimitVisible = true;
                        }
                    }

                    // The shared flag is true only for the duration of this ChangeCurrentLimit
                    // call and is reset to false right after, so calls from other handlers see it
                    // as false.
                    IsVoltageOrRangeModeChanged = true;
                    ChangeCurrentLimit(option, phaseModesSelection);
                    IsVoltageOrRangeModeChanged = false;
                }
            }
        }
        /// <summary>
        /// Handles a newly checked voltage mode. It first informs the device, then reloads range
        /// values, then recomputes the current limit with the flag set.
        /// </summary>
        private void VoltageModes_ItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (sender is OptionItem<VoltageMode>)
            {
                OptionItem<VoltageMode> option = sender as OptionItem<VoltageMode>;
                if (option.IsChecked)
                {
                    // The device is told about the new mode before any local values change. Every
                    // "+" is stripped from the option text, so "AC+DC" is sent as "pons:volt:mode
                    // ACDC" and "AC" as "pons:volt:mode AC".
                    communicationService.Write("pons:volt:mode " + option.Text.Replace("+", ""));
                    // Range values are reloaded for the new mode before the checked range is read,
                    // so ChangeCurrentLimit works from the updated ranges.
                    UpdateVoltageRangeValuesFromSteadyState(option.Value);
                    var selectedRange = viewModel.VoltageRanges.FirstOrDefault(x => x.IsChecked);
                    var phaseModesSelection = viewModel.PhaseModes.FirstOrDefault(x => x.IsChecked);

                    IsVoltageOrRangeModeChanged = true;
                    ChangeCurrentLimit(selectedRange, phaseModesSelection);
                    IsVoltageOrRangeModeChanged = false;

                }
            }
        }
        /// <summary>
        /// On a newly checked operating mode, it first resets the shared visibility flags to the
        /// Source/Grid defaults. It then applies mode-specific changes, and in Eload it overrides
        /// most of those defaults. Frequency starts visible only when the checked voltage mode is
        /// AC.
        /// </summary>
        private void OperatingModes_ItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (sender is OptionItem<OperatingMode>)
            {
                OptionItem<OperatingMode> option = sender as OptionItem<OperatingMode>;
                if (option.IsChecked)
                {
                    OptionItem<PONSPhaseMode> selectedPhaseMode = viewModel.PhaseModes.FirstOrDefault(x => x.IsChecked);
                    OptionItem<VoltageMode> selectedVoltageMode = viewModel.VoltageModes.FirstOrDefault(x => x.IsChecked);
                    if (selectedVoltageMode.Value == VoltageMode.AC)
                        viewModel.IsFreqVisible = true;
                    else
                        viewModel.IsFreqVisible = false;
                    viewModel.IsVoltVisible = true;

                    viewModel.IsOVPLimitVisible = false;
                    viewModel.IsOvpHighLimitVisible = false;
                    viewModel.IsClockSourceVisible = true;
                    viewModel.IsALCVisible = true;
                    viewModel.IsProtectionModeVisible = true;
                    viewModel.IsCurrentLimitVisible = true;
                    viewModel.IsPhaseShiftVisible = false;
                    viewModel.IsPowerFactorVisible = false;

                    // Source and Grid both hide the phase angle when the phase mode is Single or
                    // the voltage mode is DC, and show it otherwise. Source tests only the phase
                    // mode for null; Grid tests both.
                    if (option.Value == OperatingMode.Source)
                    {
                        viewModel.IsSourceMode = true;
                        viewModel.IsGridMode = false;
                        viewModel.IsEloadMode = false;
                        // This call appears in every branch, so AC+DC is disabled on entering
                        // Eload and enabled again on leaving it.
                        DisableACDCOptionInEloadMode();

                        if (selectedPhaseMode != null)
                            viewModel.IsPhaseAngleVisible = (selectedPhaseMode.Value == PONSPhaseMode.Single || selectedVoltageMode.Value == VoltageMode.DC) ? false : true;
                    }
                    else if (option.Value == OperatingMode.Grid)
                    {
                        viewModel.IsSourceMode = false;
                        viewModel.IsGridMode = true;
                        viewModel.IsEloadMode = false;
                        DisableACDCOptionInEloadMode();

                        if (selectedPhaseMode != null && selectedVoltageMode != null)
                            viewModel.IsPhaseAngleVisible = (selectedPhaseMode.Value == PONSPhaseMode.Single || selectedVoltageMode.Value == VoltageMode.DC) ? false : true;
                    }
                    else if (option.Value == OperatingMode.Eload)
                    {
                        viewModel.IsSourceMode = false;
                        viewModel.IsGridMode = false;
                        viewModel.IsEloadMode = true;
                        DisableACDCOptionInEloadMode();
                    }

                    // Eload hides voltage, frequency, OVP, clock source, protection, current limit
                    // and the phase fields, but keeps ALC visible. In the current e-load sub-mode
                    // the current limit comes back and the waveform shows only for AC. A Resistive
                    // current program then shows phase shift, and any other program mode shows
                    // power factor.
                    if (viewModel.IsEloadMode)
                    {

                        viewModel.IsFreqVisible = false;
                        viewModel.IsVoltVisible = false;

                        viewModel.IsOVPLimitVisible = false;
                        viewModel.IsOvpHighLimitVisible = false;
                        viewModel.IsClockSourceVisible = false;
                        viewModel.IsALCVisible = true;
                        viewModel.IsProtectionModeVisible = false;

                        viewModel.IsCurrentLimitVisible = false;
                        viewModel.IsPhaseAngleVisible = false;
                        viewModel.IsPhaseShiftVisible = false;
                        viewModel.IsPowerFactorVisible = false;
                        viewModel.IsWaveFormVisible = false;

                        if (viewModel.IsEloadModeCurr)
                        {
                            viewModel.IsCurrentLimitVisible = true;
                            if (viewModel.VoltageModes.FirstOrDefault(x => x.IsChecked).Value == VoltageMode.AC)
                                viewModel.IsWaveFormVisible = true;
                            else
                                viewModel.IsWaveFormVisible = false;

                            if (viewModel.CurrentProgramModes.FirstOrDefault(x => x.IsChecked).Value == CurrentMode.Resistive)
                            {
                                viewModel.IsPhaseShiftVisible = true;
                                viewModel.IsPowerFactorVisible = false;
                            }
                            else
                            {
                                viewModel.IsPowerFactorVisible = true;
                                viewModel.IsPhaseShiftVisible = false;
                            }
                        }
                    }

                    // Range values are reloaded for whichever voltage mode is checked at this
                    // point. That can be AC if DisableACDCOptionInEloadMode has just replaced a
                    // checked AC+DC.
                    UpdateVoltageRangeValuesFromSteadyState(
                        viewModel.VoltageModes.FirstOrDefault(x => x.IsChecked).Value
                        );
                }
            }
        }

        /// <summary>
        /// Finds the AC+DC voltage mode by its display text and makes it unavailable in Eload. If
        /// it was checked, it is unchecked and the option with text "AC" is checked in its place,
        /// and then it is disabled. Outside Eload it is only re-enabled and its checked state is
        /// left alone. If no option has the text "AC+DC", nothing changes.
        /// </summary>
        public void DisableACDCOptionInEloadMode()
        {
            var ACDCoption = viewModel.VoltageModes.FirstOrDefault(x => x.Text == "AC+DC");
            if (viewModel.IsEloadMode)
            {
                if (ACDCoption != null)
                {
                    if (ACDCoption.IsChecked)
                    {
                        ACDCoption.IsChecked = false;
                        viewModel.VoltageModes.FirstOrDefault(x => x.Text == "AC").IsChecked = true;
                    }
                    ACDCoption.IsEnabled = false;
                }
            }
            else if (ACDCoption != null)
            {
                ACDCoption.IsEnabled = true;
            }
        }

        /// <summary>
        /// Copies the new sync voltage CurrentValue into each checked entry of PhaseSelection, so
        /// one edit applies to every selected phase while unchecked phases keep their own values.
        /// ToList iterates over a snapshot of the collection.
        /// </summary>
        private void SyncVoltage_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (sender is PowerSourceSettingRange && e.PropertyName == "CurrentValue")
            {
                PowerSourceSettingRange option = sender as PowerSourceSettingRange;
                var phaseTypeSelection = viewModel.PhaseSelection;
                viewModel.PhaseSelection.ToList().ForEach(x =>
                {
                    if (x.IsChecked) x.SyncVolt = option.CurrentValue;
                });
            }
        }
        /// <summary>
        /// Same per-phase copy as the sync voltage handler, writing the value into PhaseShift of
        /// each checked phase.
        /// </summary>
        private void PhaseShift_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (sender is PowerSourceSettingRange && e.PropertyName == "CurrentValue")
            {
                PowerSourceSettingRange option = sender as PowerSourceSettingRange;
                var phaseTypeSelection = viewModel.PhaseSelection;
                viewModel.PhaseSelection.ToList().ForEach(x =>
                {
                    if (x.IsChecked) x.PhaseShift = option.CurrentValue;
                });
            }
        }
        /// <summary>
        /// Same per-phase copy, writing into PowerFactor. Only CurrentValue changes are copied;
        /// other property notifications from the range are ignored.
        /// </summary>
        private void PowerFactor_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (sender is PowerSourceSettingRange && e.PropertyName == "CurrentValue")
            {
                PowerSourceSettingRange option = sender as PowerSourceSettingRange;
                var phaseTypeSelection = viewModel.PhaseSelection;
                viewModel.PhaseSelection.ToList().ForEach(x =>
                {
                    if (x.IsChecked) x.PowerFactor = option.CurrentValue;
                });
            }
        }
        /// <summary>
        /// Same per-phase copy, writing the new value into ActivePower of each checked phase.
        /// </summary>
        private void ActivePower_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (sender is PowerSourceSettingRange && e.PropertyName == "CurrentValue")
            {
                PowerSourceSettingRange option = sender as PowerSourceSettingRange;
                var phaseTypeSelection = viewModel.PhaseSelection;
                viewModel.PhaseSelection.ToList().ForEach(x =>
                {
                    if (x.IsChecked) x.ActivePower = option.CurrentValue;
                });
            }
        }
        /// <summary>
        /// Same per-phase copy, writing the new value into ReactivePower of each checked phase.
        /// </summary>
        private void ReactivePower_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (sender is PowerSourceSettingRange && e.PropertyName == "CurrentValue")
            {
                PowerSourceSettingRange option = sender as PowerSourceSettingRange;
                var phaseTypeSelection = viewModel.PhaseSelection;
                viewModel.PhaseSelection.ToList().ForEach(x =>
                {
                    if (x.IsChecked) x.ReactivePower = option.CurrentValue;
                });
            }
        }
        /// <summary>
        /// Same per-phase copy, writing the new value into SyncPhaseSeq of each checked phase.
        /// </summary>
        private void SyncPhase_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (sender is PowerSourceSettingRange && e.PropertyName == "CurrentValue")
            {
                PowerSourceSettingRange option = sender as PowerSourceSettingRange;
                viewModel.PhaseSelection.ToList().ForEach(x =>
                {
                    if (x.IsChecked) x.SyncPhaseSeq = option.CurrentValue;
                });
            }
        }
        #endregion

        #region Eload functions
        private void PhaseSelection_ItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }
        /// <summary>
        /// Sets exactly one of the three e-load sub-mode flags and shows the fields that sub-mode
        /// needs. RLC and Power hide current limit, power factor and waveform; Power also hides
        /// phase shift, while RLC leaves it as it was. Current shows current limit and waveform and
        /// chooses phase shift or power factor from the current program mode.
        /// </summary>
        private void EloadModes_ItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (sender is OptionItem<ELoadMode>)
            {
                OptionItem<ELoadMode> option = sender as OptionItem<ELoadMode>;
                if (option.IsChecked)
                {
                    if (option.Value == ELoadMode.RLC)
                    {
                        viewModel.IsEloadModeCurr = false;
                        viewModel.IsEloadModePwr = false;
                        viewModel.IsEloadModeRlc = true;

                        viewModel.IsCurrentLimitVisible = false;
                        viewModel.IsPowerFactorVisible = false;
                        viewModel.IsWaveFormVisible = false;
                    }
                    else if (option.Value == ELoadMode.Power)
                    {
                        viewModel.IsEloadModeCurr = false;
                        viewModel.IsEloadModePwr = true;
                        viewModel.IsEloadModeRlc = false;

                        viewModel.IsCurrentLimitVisible = false;
                        viewModel.IsPhaseShiftVisible = false;
                        viewModel.IsPowerFactorVisible = false;
                        viewModel.IsWaveFormVisible = false;
                    }
                    else if (option.Value == ELoadMode.CurrenT)
                    {
                        viewModel.IsEloadModeCurr = true;
                        viewModel.IsEloadModePwr = false;
                        viewModel.IsEloadModeRlc = false;

                        viewModel.IsCurrentLimitVisible = true;
                        // Here the waveform is shown for any voltage mode. The operating-mode
                        // handler shows it only for AC.
                        viewModel.IsWaveFormVisible = true;

                        if (viewModel.CurrentProgramModes.FirstOrDefault(x => x.IsChecked).Value == CurrentMode.Resistive)
                        {
                            viewModel.IsPhaseShiftVisible = true;
                            viewModel.IsPowerFactorVisible = false;
                        }
                        else
                        {
                            viewModel.IsPowerFactorVisible = true;
                            viewModel.IsPhaseShiftVisible = false;
                        }
                    }

                    // Range values are refreshed after every sub-mode change, using the checked
                    // voltage mode.
                    UpdateVoltageRangeValuesFromSteadyState(
                        viewModel.VoltageModes.FirstOrDefault(x => x.IsChecked).Value
                        );
                }
            }
        }
        /// <summary>
        /// Switches between phase shift for Resistive and power factor for ConstantPower. Any other
        /// current mode leaves both flags unchanged. The handler does not check whether the e-load
        /// current sub-mode is active.
        /// </summary>
        private void CurrentProgramModes_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (sender is OptionItem<CurrentMode>)
            {
                OptionItem<CurrentMode> option = sender as OptionItem<CurrentMode>;
                if (option.IsChecked)
                {
                    if (option.Value == CurrentMode.Resistive)
                    {
                        viewModel.IsPhaseShiftVisible = true;
                        viewModel.IsPowerFactorVisible = false;

                    }
                    else if (option.Value == CurrentMode.ConstantPower)
                    {
                        viewModel.IsPowerFactorVisible = true;
                        viewModel.IsPhaseShiftVisible = false;
                    }
                }
            }
        }
        #endregion 

        #region Command functions

        /// <summary>
        /// The command parameter is ignored. The save runs on a thread-pool thread through
        /// Task.Run, so the calling thread is not held while the device is written. Because the
        /// method is async void, the caller cannot await completion.
        /// </summary>
        async void OnDownloadToDeviceCommand(string commandParamter)
        {
            await Task.Run(() => SaveRalvaLixSetttingsToDevice());
        }

        /// <summary>
        /// Reads the settings back from the device on a thread-pool thread, in the same way the
        /// download command writes them.
        /// </summary>
        async void OnLoadFromDeviceCommand(string commandParamter)
        {
            await Task.Run(() => GetRalvaLixSettingsFromDevice());
        }

        void OnVoltageValueChangedCommand(string commandParamter)
        {
        }

        #endregion

        #endregion


        #region Public Properties

        /// <summary>
        /// The setter casts with as, so assigning anything that is not a PowerSettingsViewModel
        /// stores null in viewModel.
        /// </summary>
        public IViewModel ViewModel
        {
            get
            {
                return viewModel;
            }
            private set
            {
                viewModel = value as PowerSettingsViewModel;
            }
        }

        /// <summary>
        /// The setter likewise stores null unless the value is a PowerSettingsControl.
        /// </summary>
        public IView View
        {
            get
            {
                return view;
            }
            private set
            {
                view = value as PowerSettingsControl;
            }
        }

        /// <summary>
        /// Returns the controller's type name, "PowerSettingsViewController".
        /// </summary>
        public string Name
        {
            get { return typeof(PowerSettingsViewController).Name; }
        }

        /// <summary>
        /// Fixed display title of the view.
        /// </summary>
        public string ViewName
        {
            get { return "Power On Settings"; }
        }
        #endregion

        void SaveRalvaLixSettings()
        {

        }
    }
}
