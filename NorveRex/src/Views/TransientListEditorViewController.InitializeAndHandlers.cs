/*
 * Sets up the transient list editor and keeps its grid in step with device state and user edits.
 * Initialize reads the checked phase mode and the device context to enable phases, show or hide
 * grid columns and set the AC, frequency and waveform flags. The event handlers then adjust column
 * headers, trigger options, the waveform panel and the run flag as edits arrive. Several handlers
 * recompute IsTransientNotRunning from the sum of DwellTime over TransientListItems, so the flag
 * follows whether the list holds any positive total dwell. Cell validation checks typed frequency,
 * voltage, delay and dwell values against hardware limits, and percentage mode is scaled by a
 * steady-state or nominal value first.
 */
using NorveRex.PresentationEntities;
using NorveRex.PresentationEntities.Enums;
using NorveRex.PresentationEntities.TransientListItem;
using PowerSeries.Communication.Contracts;
using PowerSeries.Common;
using PowerSeries.Common.Enums;
using PowerSeries.Common.Logging;
using PowerSeries.Core.Mvvm;
using PowerSeries.Services.DeviceConfigurationService;
using System;
using System.Globalization;
using System.Linq;
using System.Timers;
using System.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using Telerik.Windows.Controls.Navigation;

namespace NorveRex.Views
{
    public partial class TransientListEditorViewController
    {
        /// <summary>
        /// Phase flags are set first because the function-column logic further down reads the
        /// IsChecked values assigned here.
        /// </summary>
        public void Initialize()
        {
            // Takes the first SteadyStateControlViewModel in controller.ViewModels and the first
            // checked option in its PhaseModes; that option's Value decides which of the three
            // phase entries are enabled and checked.
            var phaseMode = ((SteadyStateControlViewModel)controller.ViewModels.FirstOrDefault(x => x is SteadyStateControlViewModel)).PhaseModes.FirstOrDefault(x => x.IsChecked);
            // Polyphase enables and checks all three entries. A mode other than the three tested
            // here leaves the entries as they were.
            if (phaseMode.Value == PowerSeries.Common.Enums.PhaseMode.Polyphase)
            {
                viewModel.Phases[0].IsEnabled = true;
                viewModel.Phases[0].IsChecked = true;
                viewModel.Phases[1].IsEnabled = true;
                viewModel.Phases[1].IsChecked = true;
                viewModel.Phases[2].IsEnabled = true;
                viewModel.Phases[2].IsChecked = true;
            }
            else if (phaseMode.Value == PowerSeries.Common.Enums.PhaseMode.AC_biPhase)
            {
                // Bi-phase keeps entries 0 and 2 and disables and unchecks entry 1.
                viewModel.Phases[0].IsEnabled = true;
                viewModel.Phases[0].IsChecked = true;
                viewModel.Phases[1].IsEnabled = false;
                viewModel.Phases[1].IsChecked = false;
                viewModel.Phases[2].IsEnabled = true;
                viewModel.Phases[2].IsChecked = true;
            }
            else if (phaseMode.Value == PowerSeries.Common.Enums.PhaseMode.SinglePhase)
            {
                // Single phase leaves only entry 0 enabled and checked.
                viewModel.Phases[0].IsEnabled = true;
                viewModel.Phases[0].IsChecked = true;
                viewModel.Phases[1].IsEnabled = false;
                viewModel.Phases[1].IsChecked = false;
                viewModel.Phases[2].IsEnabled = false;
                viewModel.Phases[2].IsChecked = false;
            }

            // When CheckSequoiaEloadCurrentMode is true the grid edits currents, so frequency
            // selection is off and the voltage columns are hidden. Otherwise the current columns
            // are hidden instead, in the else branch.
            if (controller.CheckSequoiaEloadCurrentMode())
            {
                viewModel.IsFrequecySelected = false;
                viewModel.Columns["VoltageA"].IsVisible = false;
                viewModel.Columns["VoltageB"].IsVisible = false;
                viewModel.Columns["VoltageC"].IsVisible = false;

                // In DC the function columns are hidden and IsACMode is cleared, whatever the
                // advanced feature flag says.
                if (DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.DC)
                {
                    viewModel.IsACMode = false;
                    ViewModel.Columns["FunctionA"].IsVisible = false;
                    ViewModel.Columns["FunctionB"].IsVisible = false;
                    ViewModel.Columns["FunctionC"].IsVisible = false;
                }
                else
                {
                    // In AC the function columns are shown only when IsAdvOptFeatEnabled is set.
                    // This branch only sets columns visible, one per checked phase, and hides
                    // none.
                    if (!DeviceContext.Instance.SteadyState.IsAdvOptFeatEnabled)
                    {
                        ViewModel.Columns["FunctionA"].IsVisible = false;
                        ViewModel.Columns["FunctionB"].IsVisible = false;
                        ViewModel.Columns["FunctionC"].IsVisible = false;
                    }
                    else
                    {
                        // Filters by the IsChecked values just assigned from the phase mode; for
                        // example, single phase yields only entry 0, so only one function column
                        // is switched on.
                        var selectedPhase = viewModel.Phases.Where(x => x.IsChecked);

                        if (selectedPhase != null)
                        {
                           selectedPhase.ToList().ForEach(phase =>
                           {
                               if (phase.Value == Phase.A)
                               {
                                   ViewModel.Columns["FunctionA"].IsVisible = true;
                               }
                               else if (phase.Value == Phase.B)
                               {
                                   ViewModel.Columns["FunctionB"].IsVisible = true;
                               }
                               else if (phase.Value == Phase.C)
                               {
                                   ViewModel.Columns["FunctionC"].IsVisible = true;
                               }
                           });
                        }
                    }
                   
                    // Both AC sub-cases end with IsACMode set, whether or not function columns
                    // were shown.
                    viewModel.IsACMode = true;
                }
            }
            else
            {
                // In voltage mode the three current columns are hidden, mirroring the voltage
                // columns hidden in current mode.
                viewModel.Columns["CurrentA"].IsVisible = false;
                viewModel.Columns["CurrentB"].IsVisible = false;
                viewModel.Columns["CurrentC"].IsVisible = false;

                // In DC both frequency selection and AC mode are turned off, along with every
                // function column.
                if (DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.DC)
                {
                    viewModel.IsFrequecySelected = false;
                    viewModel.IsACMode = false;
                    ViewModel.Columns["FunctionA"].IsVisible = false;
                    ViewModel.Columns["FunctionB"].IsVisible = false;
                    ViewModel.Columns["FunctionC"].IsVisible = false;
                }
                else
                {
                    if (!DeviceContext.Instance.SteadyState.IsAdvOptFeatEnabled)
                    {
                        ViewModel.Columns["FunctionA"].IsVisible = false;
                        ViewModel.Columns["FunctionB"].IsVisible = false;
                        ViewModel.Columns["FunctionC"].IsVisible = false;
                    }
                    else
                    {
                        var selectedPhase = viewModel.Phases.Where(x => x.IsChecked);

                        if (selectedPhase != null)
                        {
                            selectedPhase.ToList().ForEach(phase =>
                            {
                                if (phase.Value == Phase.A)
                                {
                                    ViewModel.Columns["FunctionA"].IsVisible = true;
                                }
                                else if (phase.Value == Phase.B)
                                {
                                    ViewModel.Columns["FunctionB"].IsVisible = true;
                                }
                                else if (phase.Value == Phase.C)
                                {
                                    ViewModel.Columns["FunctionC"].IsVisible = true;
                                }
                            });
                        }

                       
                    }
                   
                    // AC voltage mode turns frequency selection on, unlike current mode, which set
                    // it off near the top.
                    viewModel.IsFrequecySelected = true;
                    viewModel.IsACMode = true;
                }
            }

            // A positive total dwell sets the flag true. For example, dwell times 0.5 and 0 sum to
            // 0.5, giving true. An empty list sums to 0, giving false. The same rule is repeated
            // after cell edits and after clearing.
            if (viewModel.TransientListItems.Sum(x => x.DwellTime) > 0)
            {
                viewModel.IsTransientNotRunning = true;
            }
            else
            {
                viewModel.IsTransientNotRunning = false;
            }

            // Waveform availability follows the same IsAdvOptFeatEnabled flag that gates the
            // function columns.
            if (DeviceContext.Instance.SteadyState.IsAdvOptFeatEnabled)
            {
                viewModel.IsWaveformAvailable = true;
            }
            else
            {
                viewModel.IsWaveformAvailable = false;
            }
            // Called after every setting above, so whatever it changes is not overwritten by them
            // within this call.
            DisableFrequencyTransientWhenExternalSync();
        }

        /// <summary>
        /// Recomputes the dwell-based run flag when a cell edit ends, using the same sum rule as
        /// Initialize.
        /// </summary>
        private void TransientGrid_CellEditEnded(object sender, GridViewCellEditEndedEventArgs e)
        {
            // Skips the recompute when the old and new data compare equal.
            if (e.OldData != e.NewData)
            {
                if (viewModel.TransientListItems.Sum(x => x.DwellTime) > 0)
                {
                    viewModel.IsTransientNotRunning = true;
                }
                else
                {
                    viewModel.IsTransientNotRunning = false;
                }
            }
        }

        /// <summary>
        /// Reacts only to IsTimeInCycles and switches the dwell and delay column headers between
        /// cycle and second units.
        /// </summary>
        private void viewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsTimeInCycles")
            {
                if (viewModel.IsTimeInCycles)
                {
                    viewModel.DwellHeader = "Slew Time (cycles)";
                    viewModel.DelayHeader = "Delay (cycles)";
                }
                else
                {
                    viewModel.DwellHeader = "Slew Time (sec)";
                    viewModel.DelayHeader = "Delay (sec)";
                }
            }
        }

        /// <summary>
        /// Transient Header Modes
        /// </summary>
        private void DataModes_ItemPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Runs on any property change of any data-mode item. DataModes[1] checked means
            // percentage units and anything else means absolute units. Current mode rewrites only
            // the current headers, while voltage mode rewrites the frequency and voltage headers.
            if (controller.CheckSequoiaEloadCurrentMode())
            {
                if (viewModel.DataModes[1].IsChecked)
                {
                    viewModel.CurrAHeader = "Current A (%)";
                    viewModel.CurrBHeader = "Current B (%)";
                    viewModel.CurrCHeader = "Current C (%)";
                }
                else
                {
                    viewModel.CurrAHeader = "Current A (Amps)";
                    viewModel.CurrBHeader = "Current B (Amps)";
                    viewModel.CurrCHeader = "Current C (Amps)";
                }
            }
            else
            {
                if (viewModel.DataModes[1].IsChecked)
                {
                    viewModel.FreqHeader = "Frequency (%)";
                    viewModel.VoltAHeader = "Volt A (%)";
                    viewModel.VoltBHeader = "Volt B (%)";
                    viewModel.VoltCHeader = "Volt C (%)";
                }
                else
                {
                    viewModel.FreqHeader = "Frequency (Hz)";
                    viewModel.VoltAHeader = "Volt A (Volts)";
                    viewModel.VoltBHeader = "Volt B (Volts)";
                    viewModel.VoltCHeader = "Volt C (Volts)";
                }
            }
        }

        /// <summary>
        /// Handling view -> Loaded event
        /// </summary>
        private void view_Loaded(object sender, RoutedEventArgs e)
        {
            // Places the waveform controller's graph control in the view and binds it to that
            // controller's view model.
            view.WaveFormContent.Content = viewModel.WaveFormViewController.GraphControl;
            view.WaveFormContent.DataContext = viewModel.WaveFormViewController.ViewModel;

            // Copies each enable/check state onto the waveform phase entry at the same position.
            // The copy runs on the UI dispatcher because these items may be bound to controls.
            var phaseItems = viewModel.Phases.ToList();
            // The waveform view model is cast with as, so its PhaseList is expected to belong to a
            // WaveFormViewModel.
            var waveformPhaseItems = (viewModel.WaveFormViewController.ViewModel as WaveFormViewModel).PhaseList.ToList();
            // Copies only up to the shorter list. For example, 3 editor phases and 2 waveform
            // phases copy entries 0 and 1.
            for (int i = 0; i < Math.Min(phaseItems.Count, waveformPhaseItems.Count); i++)
            {
                // Fresh locals on each pass, so each dispatched lambda copies its own pair of
                // items.
                var x = phaseItems[i];
                var y = waveformPhaseItems[i];
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    y.IsEnabled = x.IsEnabled;
                    y.IsChecked = x.IsChecked;
                });
            }
            // Passes the device's steady-state phase mode to the waveform controller after the
            // phase flags have been copied.
            viewModel.WaveFormViewController.OnPhaseSelection(DeviceContext.Instance.SteadyState.PhaseMode);

            // Waveforms are loaded before the loop below picks a default waveform for each row.
            controller.LoadWaveformsFromDevice();

            // Code to select default waveform on transient grid load
            foreach (var transienstItem in viewModel.TransientListItems)
            {
                // Applies the default waveform to every row already in the list.
                SelectDefaultWaveform(transienstItem);
            }

            // Rebinds the grid so the rows are shown again after the waveform selections above.
            view.TransientGrid.Rebind();
        }

        /// <summary>
        /// Only a change to IsExternalSyncOrRPV re-runs the external sync check, so frequency
        /// settings follow that state.
        /// </summary>
        private void SteadyState_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsExternalSyncOrRPV")
            {
               DisableFrequencyTransientWhenExternalSync();
            }
        }

        /// <summary>
        /// Any checked trigger source becomes SelectedTriggerSource. Manual disables the step
        /// options, while External and GPIBbusGet enable them. An item that becomes unchecked
        /// leaves both values unchanged.
        /// </summary>
        private void TriggerSources_ItemPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (sender is OptionItem<TriggerSource>)
            {
                var triggerMode = sender as OptionItem<TriggerSource>;
                if (triggerMode.IsChecked)
                {
                    viewModel.SelectedTriggerSource = triggerMode;
                }

                if (triggerMode.Value == TriggerSource.Manual)
                {
                    if (triggerMode.IsChecked)
                    {
                        viewModel.IsTriggerStepOptionsEnabled = false;
                    }
                }
                else if (triggerMode.Value == TriggerSource.External)
                {
                    if (triggerMode.IsChecked)
                    {
                        viewModel.IsTriggerStepOptionsEnabled = true;
                    }
                }
                else if (triggerMode.Value == TriggerSource.GPIBbusGet)
                {
                    if (triggerMode.IsChecked)
                    {
                        viewModel.IsTriggerStepOptionsEnabled = true;
                    }
                }
            }
        }

        /// <summary>
        /// Each check parses the new value with the invariant culture. A value that fails to parse
        /// becomes 0 and is checked as 0.
        /// </summary>
        private void TransientGrid_CellValidating(object sender, GridViewCellValidatingEventArgs e)
        {
            if (e.Cell.Column.UniqueName == "Frequency")
            {
                double transientFrequencyValue;
                double.TryParse(e.NewValue.ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out transientFrequencyValue);
                // DataModes[0] means absolute hertz, which must lie within the hardware minimum
                // and maximum.
                if (viewModel.DataModes[0].IsChecked == true)
                {
                    if (transientFrequencyValue < DeviceContext.Instance.HardwareLimit.Frequency.Min || transientFrequencyValue > DeviceContext.Instance.HardwareLimit.Frequency.Max)
                    {
                        e.IsValid = false;
                        e.ErrorMessage = "Frequency: Out of Range";
                    }
                }
                else if (viewModel.DataModes[1].IsChecked == true)
                {
                    // In percentage mode the value is scaled by the steady-state frequency when
                    // IsSteadyState is set, or by NominalFrequency otherwise. For example, 110% of
                    // 60 Hz gives 66 Hz, which is then compared with the hardware limits.
                    if (viewModel.IsSteadyState)
                    {
                        if (transientFrequencyValue / 100 * DeviceContext.Instance.SteadyState.Frequency.CurrentValue < DeviceContext.Instance.HardwareLimit.Frequency.Min)
                        {
                            e.IsValid = false;
                            e.ErrorMessage = "Frequency: Less than Min value";
                        }
                        else if (transientFrequencyValue / 100 * DeviceContext.Instance.SteadyState.Frequency.CurrentValue > DeviceContext.Instance.HardwareLimit.Frequency.Max)
                        {
                            e.IsValid = false;
                            e.ErrorMessage = "Frequency: Greater than Max value";
                        }
                    }
                    else
                    {
                        if (transientFrequencyValue / 100 * viewModel.NominalFrequency < DeviceContext.Instance.HardwareLimit.Frequency.Min)
                        {
                            e.IsValid = false;
                            e.ErrorMessage = "Frequency: Less than Min value";
                        }
                        else if (transientFrequencyValue / 100 * viewModel.NominalFrequency > DeviceContext.Instance.HardwareLimit.Frequency.Max)
                        {
                            e.IsValid = false;
                            e.ErrorMessage = "Frequency: Greater than Max value";
                        }
                    }
                }
            }

            if (e.Cell.Column.UniqueName == "VoltageA" || e.Cell.Column.UniqueName == "VoltageB" || e.Cell.Column.UniqueName == "VoltageC")
            {
                double transientVoltageValue;
                double.TryParse(e.NewValue.ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out transientVoltageValue);
                double range;
                // The voltage range comes from parsing the range-mode text; text that does not
                // parse gives a range of 0.
                double.TryParse(DeviceContext.Instance.SteadyState.VoltageRangeMode.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out range);
                if (viewModel.DataModes[0].IsChecked == true)
                {
                    // Absolute DC accepts values from -range to range, and AC accepts 0 to range.
                    // For example, with range 150, DC allows -150 and AC rejects -5.
                    if (DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.DC)
                    {
                        if (transientVoltageValue > range || transientVoltageValue < -range)
                        {
                            e.IsValid = false;
                            e.ErrorMessage = "Voltage: Out of Range";
                        }
                    }
                    else
                    {
                        if (transientVoltageValue > range || transientVoltageValue < 0)
                        {
                            e.IsValid = false;
                            e.ErrorMessage = "Voltage: Out of Range";
                        }
                    }
                }
                else if (viewModel.DataModes[1].IsChecked == true)
                {
                    // Negative percentages are rejected first. Only the upper bound is then
                    // checked against the scaled value.
                    if (transientVoltageValue < 0)
                    {
                        e.IsValid = false;
                        e.ErrorMessage = "Voltage: Out of Range";
                    }
                    else
                    {
                        // Uses the steady-state voltage of phase index 0, 1 or 2 to match the
                        // column. For example, 120% of 120 V gives 144 V, which passes with range
                        // 150.
                        if (viewModel.IsSteadyState)
                        {
                            double voltage = 0d;
                            if (e.Cell.Column.UniqueName == "VoltageA")
                            {
                                voltage = DeviceContext.Instance.SteadyState.Phases[0].Voltage;
                            }
                            else if (e.Cell.Column.UniqueName == "VoltageB")
                            {
                                voltage = DeviceContext.Instance.SteadyState.Phases[1].Voltage;
                            }

                            if (e.Cell.Column.UniqueName == "VoltageC")
                            {
                                voltage = DeviceContext.Instance.SteadyState.Phases[2].Voltage;
                            }

                            if (transientVoltageValue / 100 * voltage > range)
                            {
                                e.IsValid = false;
                                e.ErrorMessage = "Voltage: more than Voltage range";
                            }
                        }
                        else
                        {
                            // Without steady state the percentage is scaled by NominalVoltage
                            // instead of a per-phase voltage.
                            if (transientVoltageValue / 100 * viewModel.NominalVoltage > range)
                            {
                                e.IsValid = false;
                                e.ErrorMessage = "Voltage: more than Voltage range";
                            }
                        }
                    }
                }
            }

            if (e.Cell.Column.UniqueName == "DelayTime")
            {
                double delayTimeValue;
                double.TryParse(e.NewValue.ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out delayTimeValue);
                // The upper-cased ProductRangeID is matched against three IDs. Those get a 0.00025
                // s minimum and all others get 0.001 s. The result is stored in the shared
                // minDwellTime field and shown in the error message.
                string modelName = DeviceDescriptionController.GetCurrentDeviceModel().ProductRangeID;
                if (modelName.ToUpperInvariant() == "AST" || modelName.ToUpperInvariant() == "SEQUOIA" || modelName.ToUpperInvariant() == "TAHOE")
                {
                    minDwellTime = 0.00025;
                }
                else
                {
                    minDwellTime = 0.001;
                }
                if (delayTimeValue < minDwellTime)
                {
                    e.IsValid = false;
                    e.ErrorMessage = "Time: Out of Range. Minimum Value: " + minDwellTime;
                }
            }

            if (e.Cell.Column.UniqueName == "DwellTime")
            {
                double dwellTimeValue;
                double.TryParse(e.NewValue.ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out dwellTimeValue);
                // The dwell column uses the same model-based minimum as the delay column.
                string modelName = DeviceDescriptionController.GetCurrentDeviceModel().ProductRangeID;
                if (modelName.ToUpperInvariant() == "AST" || modelName.ToUpperInvariant() == "SEQUOIA" || modelName.ToUpperInvariant() == "TAHOE")
                {
                    minDwellTime = 0.00025;
                }
                else
                {
                    minDwellTime = 0.001;
                }
                if (dwellTimeValue < minDwellTime)
                {
                    e.IsValid = false;
                    e.ErrorMessage = "Time: Out of Range. Minimum Value: " + minDwellTime;
                }
            }
        }

        /// <summary>
        /// A checked trigger pulse option becomes SelectedTriggerOptionMode. InstantStop shows the
        /// pulse column, and NoPulse hides it.
        /// </summary>
        private void TriggerPulseModes_ItemPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (sender is OptionItem<TestStandardTriggerOptions>)
            {
                var selectedopt = sender as OptionItem<TestStandardTriggerOptions>;
                if (selectedopt.IsChecked)
                {
                    viewModel.SelectedTriggerOptionMode = selectedopt;
                }

                if (selectedopt.Value == TestStandardTriggerOptions.InstantStop && selectedopt.IsChecked)
                {
                    viewModel.Columns["IsTriggerPulseApplicable"].IsVisible = true;
                }
                if (selectedopt.Value == TestStandardTriggerOptions.NoPulse && selectedopt.IsChecked)
                {
                    viewModel.Columns["IsTriggerPulseApplicable"].IsVisible = false;
                    // NoPulse also clears IsTriggerPulseApplicable on every row, iterating over a
                    // copied list.
                    viewModel.TransientListItems.ToList().ForEach(item => 
                    { 
                          item.IsTriggerPulseApplicable = false; 
                    });
                }
            }
        }
        /// <summary>
        /// Transient Timer
        /// </summary>
        private void transientTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // System.Timers.Timer raises Elapsed on a thread-pool thread by default, so the
            // counter update is sent to the UI dispatcher. The timer stops itself once no
            // Application is present.
            if (Application.Current == null)
            {
                transientTimer.Stop();
                return;
            }
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                // Adds one to the elapsed counter per timer tick.
                viewModel.TransientTimeElapsed = viewModel.TransientTimeElapsed + 1;
            }));

        }
        /// <summary>
        /// Transient Run
        /// </summary>
        private void OnConfirmationWindowClosed(object sender, WindowClosedEventArgs e)
        {
            // A true result starts the run. False, or null when the window closes without a
            // choice, sets IsTransientNotRunning back to true.
            bool? confirmationResponse = e.DialogResult;
            try
            {
                if (confirmationResponse == true)
                {
                    TransientRun();
                }
                else
                {
                    viewModel.IsTransientNotRunning = true;
                }
            }
            catch (System.Exception ex)
            {
                // A failure while starting the run is logged and then handed to OnAbortTransient.
                Logger.Log(ex, ex.Message);
                OnAbortTransient();
            }
        }

        /// <summary>
        /// Clear method on transient Grid
        /// </summary>
        private void OnConfirmationClearTransientWindowClosed(object sender, WindowClosedEventArgs e)
        {
            bool? confirmationResponse = e.DialogResult;
            // Only an explicit true result clears the list.
            if (confirmationResponse == true)
            {
               viewModel.TransientListItems.Clear();
                // With the list emptied the sum is 0, so this sets the flag to false.
                if (viewModel.TransientListItems.Sum(x => x.DwellTime) > 0)
                {
                    viewModel.IsTransientNotRunning = true;
                }
                else
                {
                    viewModel.IsTransientNotRunning = false;
                }
            }
        }
    }
}
