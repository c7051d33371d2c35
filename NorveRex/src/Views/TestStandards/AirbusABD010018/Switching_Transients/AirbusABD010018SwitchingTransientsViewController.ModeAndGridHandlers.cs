/*
 * Keeps the Airbus ABD0100.1.8 switching-transients screen in step with the device and with its
 * tables. Phase option changes show or hide the per-phase grid columns, set which phase each
 * transient row applies to, and mirror phase states into the waveform view.
 * UpdateModeAndTransValues pushes a test-number setting (voltage mode, frequency, voltage, DC
 * offset) into the shared DeviceContext steady state. SaveDefaultModeAndTransValues records the
 * current mode and frequency in controller fields. Grid edits are range-checked per cell and
 * bounded in total per transparency test, and a new test type reloads the grid rows from an INI
 * table through the shared filePath and ini fields.
 */
using NorveRex.Controller;
using NorveRex.PresentationEntities;
using NorveRex.PresentationEntities.TransientListItem;
using NorveRex.Views;
using PowerSeries.Common.Enums;
using PowerSeries.Communication.Contracts;
using PowerSeries.Services;
using Telerik.Reporting;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Input;


namespace NorveRex.Views.TestStandards.AirbusABD010018.Switching_Transients
{
    public partial class AirbusABD010018SwitchingTransientsViewController
    {
        /// <summary>
        /// Handles property changes of the phase option items and reshapes the transient grid
        /// around the phase that just changed. Senders of any other type are ignored, and nothing
        /// happens until TransientColumns exists. The whole body runs synchronously on the UI
        /// dispatcher.
        /// </summary>
        public void UpdateTransientsOnPhaseChange(object sender, PropertyChangedEventArgs e)
        {
            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                if (viewModel.TransientColumns == null) return;
                {
                    if (sender is OptionItem<Phase>)
                    {
                        OptionItem<Phase> option = sender as OptionItem<Phase>;
                        if (option.Value == Phase.A)
                        {
                            // Checking a phase shows its voltage column and, with advanced options
                            // on, its function column. The DC test that follows hides the function
                            // column again, so in DC mode only the voltage column appears.
                            if (option.IsChecked == true)
                            {
                                viewModel.TransientColumns["VoltageA"].IsVisible = true;
                                if (DeviceContext.Instance.SteadyState.IsAdvOptFeatEnabled == true)
                                {
                                    viewModel.TransientColumns["FunctionA"].IsVisible = true;
                                }
                                viewModel.WaveFormViewController.OnIndividualPhaseSelection(option.Value, true);
                                if(DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.DC) viewModel.TransientColumns["FunctionA"].IsVisible = false;
                                
                                if (viewModel.TransientListItems != null)
                                {
                                    // Every transient row is made applicable to this phase alone,
                                    // so the rows follow the last phase checked rather than all
                                    // checked phases.
                                    foreach (TransientListItem tli in viewModel.TransientListItems)
                                    {
                                        tli.IsPhaseAApplicable = true;
                                        tli.IsPhaseBApplicable = false;
                                        tli.IsPhaseCApplicable = false;
                                    }
                                }

                            }
                            else
                            {
                                // Unchecking hides both columns of the phase and clears all three
                                // applicability flags on every row, even if other phases are still
                                // checked.
                                viewModel.TransientColumns["VoltageA"].IsVisible = false;
                                viewModel.TransientColumns["FunctionA"].IsVisible = false;
                                viewModel.WaveFormViewController.OnIndividualPhaseSelection(option.Value, false);
                                if (viewModel.TransientListItems != null)
                                {
                                    foreach (TransientListItem tli in viewModel.TransientListItems)
                                    {
                                        tli.IsPhaseAApplicable = false;
                                        tli.IsPhaseBApplicable = false;
                                        tli.IsPhaseCApplicable = false;
                                    }
                                }
                            }

                        }
                        else if (option.Value == Phase.B)
                        {
                            if (option.IsChecked == true)
                            {
                                viewModel.TransientColumns["VoltageB"].IsVisible = true;
                                if (DeviceContext.Instance.SteadyState.IsAdvOptFeatEnabled == true)
                                {
                                    viewModel.TransientColumns["FunctionB"].IsVisible = true;
                                }
                                viewModel.WaveFormViewController.OnIndividualPhaseSelection(option.Value, true);
                                if (DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.DC) viewModel.TransientColumns["FunctionB"].IsVisible = false;
                                if (viewModel.TransientListItems != null)
                                {
                                    foreach (TransientListItem tli in viewModel.TransientListItems)
                                    {
                                        tli.IsPhaseAApplicable = false;
                                        tli.IsPhaseBApplicable = true;
                                        tli.IsPhaseCApplicable = false;
                                    }
                                }

                            }
                            else
                            {
                                viewModel.TransientColumns["VoltageB"].IsVisible = false;
                                viewModel.TransientColumns["FunctionB"].IsVisible = false;
                                if (viewModel.TransientListItems != null)
                                {
                                    foreach (TransientListItem tli in viewModel.TransientListItems)
                                    {
                                        tli.IsPhaseAApplicable = false;
                                        tli.IsPhaseBApplicable = false;
                                        tli.IsPhaseCApplicable = false;
                                    }
                                }
                            }
                        }
                        else if (option.Value == Phase.C)
                        {
                            if (option.IsChecked == true)
                            {
                                viewModel.TransientColumns["VoltageC"].IsVisible = true;
                                if (DeviceContext.Instance.SteadyState.IsAdvOptFeatEnabled == true)
                                {
                                    viewModel.TransientColumns["FunctionC"].IsVisible = true;
                                }
                                if (DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.DC) viewModel.TransientColumns["FunctionC"].IsVisible = false;
                                if (viewModel.TransientListItems != null)
                                {
                                    foreach (TransientListItem tli in viewModel.TransientListItems)
                                    {
                                        tli.IsPhaseAApplicable = false;
                                        tli.IsPhaseBApplicable = false;
                                        tli.IsPhaseCApplicable = true;
                                    }
                                }

                            }
                            else
                            {
                                viewModel.TransientColumns["VoltageC"].IsVisible = false;
                                viewModel.TransientColumns["FunctionC"].IsVisible = false;
                                if (viewModel.TransientListItems != null)
                                {
                                    foreach (TransientListItem tli in viewModel.TransientListItems)
                                    {
                                        tli.IsPhaseAApplicable = false;
                                        tli.IsPhaseBApplicable = false;
                                        tli.IsPhaseCApplicable = false;
                                    }
                                }
                            }
                        }

                        // After the per-phase change, each waveform phase item takes IsEnabled and
                        // IsChecked from the view-model phase with the same Value, and then the
                        // waveform controller is refreshed for the device's current phase mode.
                        // The inner Dispatcher.Invoke is already on the UI thread here, so it runs
                        // inline.
                        viewModel.Phases.ToList().ForEach(x =>
                        {
                            (viewModel.WaveFormViewController.ViewModel as WaveFormViewModel).PhaseList.ToList().ForEach(y =>
                            {
                                Application.Current.Dispatcher.Invoke(new Action(() =>
                                {
                                    if (y.Value == x.Value)
                                    {
                                        y.IsEnabled = x.IsEnabled;
                                        y.IsChecked = x.IsChecked;
                                    }
                                }));
                            });
                        });
                        viewModel.WaveFormViewController.OnPhaseSelection(DeviceContext.Instance.SteadyState.PhaseMode);
                    }

                }
            }));
        }

        /// <summary>
        /// Stores the device's present voltage mode and frequency in ActualSelectedVoltageMode and
        /// ActualSelectedFrequeny, then refreshes the per-phase DC offset state through
        /// UpdateActualPhasesForDcOffset. UpdateModeAndTransValues writes over these same device
        /// values.
        /// </summary>
        public void SaveDefaultModeAndTransValues()
        {
            this.ActualSelectedVoltageMode = DeviceContext.Instance.SteadyState.VoltageMode.Value;
            this.ActualSelectedFrequeny = DeviceContext.Instance.SteadyState.Frequency.CurrentValue;
            UpdateActualPhasesForDcOffset();
        }

        public void UpdateModeAndTransValues()
        {
            // Without a selected transparency test there is nothing to apply, and the method
            // returns early.
            string selectedTransTest = string.Empty;
            if (viewModel.SelectedTranparencyTest != null)
            {
                selectedTransTest = viewModel.SelectedTranparencyTest.Text;
            }
            else
            {
                return;
            }
            // Only Figure B:Table 1.2 and Figure B:Table 2 drive device settings; every other test
            // leaves the device unchanged.
            if (selectedTransTest == "Figure B:Table 1.2" || selectedTransTest == "Figure B:Table 2")
            {
                TestNumberDeviceSetting selectedDeviceSettings;
                var test = viewModel.SelectedN_Option.Value;
                // A setting that is already chosen wins. Otherwise it is looked up in
                // TestNumberDeviceSettings by Selected_N_Option, then by Selected_T_Option, and
                // stored in SelectedTestDeviceSetting so later calls skip the lookup.
                if (viewModel.SelectedTestDeviceSetting != null)
                {
                    selectedDeviceSettings = viewModel.SelectedTestDeviceSetting;
                }
                else
                {
                    selectedDeviceSettings = viewModel.TestNumberDeviceSettings.FirstOrDefault(x => x.Key == viewModel.Selected_N_Option).Value.FirstOrDefault(y => y.Key == viewModel.Selected_T_Option).Value;
                                        viewModel.SelectedTestDeviceSetting = selectedDeviceSettings;
                }
                if (selectedDeviceSettings != null)
                {
                    // The matching voltage-mode option is checked in the steady-state view. Then
                    // the device voltage mode is set and the user-action state is marked FromUI.
                    controller.SteadyStateViewModel.VoltageModes.ToList().ForEach(voltMode =>
                    {
                        if (voltMode.Value == selectedDeviceSettings.VoltageMode)
                        { voltMode.IsChecked = true; }
                    });


                    DeviceContext.Instance.SteadyState.VoltageMode.Value = selectedDeviceSettings.VoltageMode;
                    controller.SteadyStateViewModel.SetUserActionState(UserActionValue.FromUI);

                    // The frequency is written only for N1 to N6. Other N options keep the device
                    // frequency but still receive the voltage and DC offset below.
                    if (ViewModel.Selected_N_Option == N_OptionsEnum.N1 || ViewModel.Selected_N_Option == N_OptionsEnum.N2 || ViewModel.Selected_N_Option == N_OptionsEnum.N3 || ViewModel.Selected_N_Option == N_OptionsEnum.N4 || ViewModel.Selected_N_Option == N_OptionsEnum.N5 || ViewModel.Selected_N_Option == N_OptionsEnum.N6)
                    {
                        try
                        {
                            // When the target frequency is above 16 but the device lower limit is
                            // below 16, the lower limit is first raised to 16 through the
                            // communication service. Min is updated only if that write succeeds.
                            if (DeviceContext.Instance.SteadyState.Frequency.Min < 16 && selectedDeviceSettings.Frequency > 16)
                            {
                                int value = 16;
                                var response = communicationService.Write("freq:low " + value.ToString());
                                if (response.IsOperationSuccessful == true)
                                {
                                    DeviceContext.Instance.SteadyState.Frequency.Min = value;
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                        }
                        // Failures of the lower-limit step are swallowed, so the frequency is
                        // still set here either way.
                        DeviceContext.Instance.SteadyState.Frequency.CurrentValue = selectedDeviceSettings.Frequency;
                    }
                    // ACVoltage is applied whatever the N option.
                    DeviceContext.Instance.SteadyState.Voltage.CurrentValue = selectedDeviceSettings.ACVoltage;
                    // Each phase named in ActualPhaseDCOffset is looked up among the device
                    // phases. Checked phases get the setting's DC offset and a SINE waveform, and
                    // unchecked ones get an empty waveform name.
                    foreach (var item in ActualPhaseDCOffset)
                    {
                        PhaseEntity phase = DeviceContext.Instance.SteadyState.Phases.First(x => x.Phase == item.Key);
                        if (phase != null && phase.IsChecked == true)
                        {
                            // The DC offset change is flagged FromCode while it is made and the
                            // flag then returns to FromUI, so changes made by code can be told
                            // apart from user edits.
                            DeviceContext.Instance.SteadyState.UserActionState.IsDCOffsetChangedByUserAction = UserActionValue.FromCode;
                            phase.DcOffset = selectedDeviceSettings.DCOffsetPhase;
                            phase.WaveformName = "SINE";
                            DeviceContext.Instance.SteadyState.UserActionState.IsDCOffsetChangedByUserAction = UserActionValue.FromUI;
                        }
                        else if (phase != null)
                        {
                            phase.WaveformName = String.Empty;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the stored setting for the N and T pair. If N is missing, its table is empty or
        /// T is missing, it returns a new default TestNumberDeviceSetting instead of a failed
        /// lookup.
        /// </summary>
        public TestNumberDeviceSetting GetTestNumberDeviceSettings(N_OptionsEnum N_value, T_InterruptEnum T_value)
        {
            TestNumberDeviceSetting testNumberDeviceSettings = new TestNumberDeviceSetting();
            if (viewModel.TestNumberDeviceSettings.ContainsKey(N_value) && viewModel.TestNumberDeviceSettings[N_value].Values != null
                && viewModel.TestNumberDeviceSettings[N_value].Values.Count > 0
                    && viewModel.TestNumberDeviceSettings[N_value].ContainsKey(T_value))
            {
                testNumberDeviceSettings = viewModel.TestNumberDeviceSettings[N_value][T_value];
            }

            return testNumberDeviceSettings;
        }

        /// <summary>
        /// Checks edited cells of the transient grid: Duration and Fall must lie between 1 and
        /// 5000, Rise between 1 and 100, and other columns are not checked. A null new value
        /// passes. Text that is not an integer fails to parse, leaves tempValue at 0 and is
        /// rejected, and so are 5001 for Duration and 101 for Rise.
        /// </summary>
        private void rgvTransientGrid_CellValidating(object sender, Telerik.Windows.Controls.GridViewCellValidatingEventArgs e)
        {
            int tempValue;

            if (((Telerik.Windows.Controls.GridView.GridViewCellBase)e.Cell).Column.UniqueName == "Duration")
            {
                if (e.NewValue != null)
                {
                    int.TryParse(e.NewValue.ToString(), System.Globalization.NumberStyles.Integer, CultureInfo.InvariantCulture, out tempValue);
                    if (tempValue < 1 || tempValue > 5000)
                    {
                        e.IsValid = false;
                        e.ErrorMessage = "The value must be between 1 and 5000.";
                    }
                }
            }
            else if (((Telerik.Windows.Controls.GridView.GridViewCellBase)e.Cell).Column.UniqueName == "Fall")
            {
                if (e.NewValue != null)
                {
                    int.TryParse(e.NewValue.ToString(), System.Globalization.NumberStyles.Integer, CultureInfo.InvariantCulture, out tempValue);
                    if (tempValue < 1 || tempValue > 5000)
                    {
                        e.IsValid = false;
                        e.ErrorMessage = "The value must be between 1 and 5000.";
                    }
                }
            }
            else if (((Telerik.Windows.Controls.GridView.GridViewCellBase)e.Cell).Column.UniqueName == "Rise")
            {
                if (e.NewValue != null)
                {
                    int.TryParse(e.NewValue.ToString(), System.Globalization.NumberStyles.Integer, CultureInfo.InvariantCulture, out tempValue);
                    if (tempValue < 1 || tempValue > 100)
                    {
                        e.IsValid = false;
                        e.ErrorMessage = "The value must be between 1 and 100.";
                    }
                }
            }
        }

        /// <summary>
        /// Once a row edit is committed, the row's total time is bounded by the checked
        /// transparency test and the row's graph is rebuilt.
        /// </summary>
        private void rgvTransientGrid_RowEditEnded(object sender, GridViewRowEditEndedEventArgs e)
        {
            TransientGridStruct model = (TransientGridStruct)e.EditedItem;

            int duration = 0, fall = 0, rise = 0;

            int.TryParse(model.Duration.ToString(CultureInfo.InvariantCulture), System.Globalization.NumberStyles.Integer, CultureInfo.InvariantCulture, out duration);
            int.TryParse(model.Fall.ToString(CultureInfo.InvariantCulture), System.Globalization.NumberStyles.Integer, CultureInfo.InvariantCulture, out fall);
            int.TryParse(model.Rise.ToString(CultureInfo.InvariantCulture), System.Globalization.NumberStyles.Integer, CultureInfo.InvariantCulture, out rise);

            // The effective time is the sum of the three values; for example, Duration 5000, Fall
            // 100 and Rise 100 give 5200.
            int effectiveTime = duration + fall + rise;

            // Figure A allows at most 5140 and the Figure B tables at most 10100, so 5200 is
            // rolled back under Figure A but kept under Table 1.1. The first checked test in this
            // order decides, and with none checked there is no bound. A rolled-back row gets its
            // old values back and its graph is not redrawn.
            if (viewModel.TransparencyTests.Any(x => x.Text.Equals("Figure A") && x.IsChecked == true))
            {
                if (effectiveTime > 5140)
                {
                    model.Duration = (int)e.OldValues["Duration"];
                    model.Fall = (int)e.OldValues["Fall"];
                    model.Rise = (int)e.OldValues["Rise"];
                    return;
                }
            }
            else if (viewModel.TransparencyTests.Any(x => x.Text.Equals("Figure B:Table 1.1") && x.IsChecked == true))
            {
                if (effectiveTime > 10100)
                {
                    model.Duration = (int)e.OldValues["Duration"];
                    model.Fall = (int)e.OldValues["Fall"];
                    model.Rise = (int)e.OldValues["Rise"];
                    return;
                }
            }
            else if (viewModel.TransparencyTests.Any(x => x.Text.Equals("Figure B:Table 1.2") && x.IsChecked == true))
            {
                if (effectiveTime > 10100)
                {
                    model.Duration = (int)e.OldValues["Duration"];
                    model.Fall = (int)e.OldValues["Fall"];
                    model.Rise = (int)e.OldValues["Rise"];
                    return;
                }
            }
            else if (viewModel.TransparencyTests.Any(x => x.Text.Equals("Figure B:Table 2") && x.IsChecked == true))
            {
                if (effectiveTime > 10100)
                {
                    model.Duration = (int)e.OldValues["Duration"];
                    model.Fall = (int)e.OldValues["Fall"];
                    model.Rise = (int)e.OldValues["Rise"];
                    return;
                }
            }
            // RowNumber is 1-based, so row 1 updates graph entry 0 and selects the first graph
            // tab. Both collections need an entry for every grid row.
            bEditItem = true;
            int rowNumber = model.RowNumber;
            List<TransientGraph> ReportGraphDataPoints = setTransientStep(model);
            viewModel.TransientGraphDataCollection[rowNumber - 1].ReportGraphDataPoints = ReportGraphDataPoints;
            view.GraphTabControl[rowNumber - 1].IsSelected = true;
        }

        // property change for updating all on selectedTestType for all figure
        private void viewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only SelectedTestType changes are handled. The checked transparency test picks the
            // INI table, Time1 to Time5 of one TransientType section fill arrT, and the grid rows
            // are rebuilt from those five values.
            if (e.PropertyName == "SelectedTestType")
            {
                string[] arrT = new string[5];
                int selectedValue;

                if (viewModel.TransparencyTests.Any(x => x.Text.Equals("Figure A") && x.IsChecked == true))
                {
                    // Figure A and Table 2 name the section by the 1-based position of the
                    // selected type in TestTypeCollection, so the second entry reads
                    // TransientType2. A type missing from the collection gives IndexOf -1 and
                    // reads TransientType0.
                    filePath = defaultDirectory + "\\ABD010018_TransTableA.ini";
                    ini = new IniFile(filePath);
                    {
                        // filePath and ini are replaced even when no type is selected, but in that
                        // case the grid is left as it was.
                        if (!string.IsNullOrEmpty(viewModel.SelectedTestType))
                        {
                            selectedValue = viewModel.TestTypeCollection.IndexOf(viewModel.SelectedTestType);
                            selectedValue++;
                            for (int j = 0; j < arrT.Length; j++)
                            {
                                arrT[j] = ini.IniReadValue("TransientType" + selectedValue.ToString(CultureInfo.InvariantCulture), "Time" + (j + 1).ToString(CultureInfo.InvariantCulture));
                            }
                            // The grid collection is cleared and refilled item by item, so the
                            // same TransientGridData instance is kept.
                            viewModel.TransientGridData.Clear();
                            Collection<TransientGridStruct> transientCollection = MakeCollectionWithIniValues(arrT);
                            foreach (TransientGridStruct transient in transientCollection)
                                viewModel.TransientGridData.Add(transient);
                        }
                    }
                }
                else if (viewModel.TransparencyTests.Any(x => x.Text.Equals("Figure B:Table 1.1") && x.IsChecked == true))
                {
                    filePath = defaultDirectory + "\\ABD010018_TransTable11.ini";
                    ini = new IniFile(filePath);
                    {
                        if (!string.IsNullOrEmpty(viewModel.SelectedTestType))
                        {


                            for (int j = 0; j < arrT.Length; j++)
                            {
                                // Tables 1.1 and 1.2 append the selected type text itself to the
                                // section name instead of its position.
                                arrT[j] = ini.IniReadValue("TransientType" + viewModel.SelectedTestType, "Time" + (j + 1).ToString(CultureInfo.InvariantCulture));
                            }
                            viewModel.TransientGridData.Clear();
                            Collection<TransientGridStruct> transientCollection = MakeCollectionWithIniValues(arrT);
                            foreach (TransientGridStruct transient in transientCollection)
                                viewModel.TransientGridData.Add(transient);
                        }
                    }
                }
                else if (viewModel.TransparencyTests.Any(x => x.Text.Equals("Figure B:Table 1.2") && x.IsChecked == true))
                {
                    filePath = defaultDirectory + "\\ABD010018_TransTable12.ini";
                    ini = new IniFile(filePath);
                    {
                        if (!string.IsNullOrEmpty(viewModel.SelectedTestType))
                        {

                            for (int j = 0; j < arrT.Length; j++)
                            {
                                arrT[j] = ini.IniReadValue("TransientType" + viewModel.SelectedTestType, "Time" + (j + 1).ToString(CultureInfo.InvariantCulture));
                            }
                            viewModel.TransientGridData.Clear();
                            Collection<TransientGridStruct> transientCollection = MakeCollectionWithIniValues(arrT);
                            foreach (TransientGridStruct transient in transientCollection)
                                viewModel.TransientGridData.Add(transient);
                        }
                    }
                }
                else
                {
                    // Any other case, including no checked test at all, falls back to the Table 2
                    // file.
                    filePath = defaultDirectory + "\\ABD010018_TransTable2.ini";
                    ini = new IniFile(filePath);
                    {
                        if (!string.IsNullOrEmpty(viewModel.SelectedTestType))
                        {
                            selectedValue = viewModel.TestTypeCollection.IndexOf(viewModel.SelectedTestType);
                            selectedValue++;
                            for (int j = 0; j < arrT.Length; j++)
                            {
                                arrT[j] = ini.IniReadValue("TransientType" + selectedValue.ToString(CultureInfo.InvariantCulture), "Time" + (j + 1).ToString(CultureInfo.InvariantCulture));
                            }
                            // Table 2 sections also hold FreqF1 and FreqF2, which are read into
                            // Frequency1 and Frequency2 before the grid is refilled.
                            viewModel.Frequency1 = ini.IniReadValue("TransientType" + selectedValue.ToString(CultureInfo.InvariantCulture), "FreqF1");
                            viewModel.Frequency2 = ini.IniReadValue("TransientType" + selectedValue.ToString(CultureInfo.InvariantCulture), "FreqF2");
                            viewModel.TransientGridData.Clear();
                            Collection<TransientGridStruct> transientCollection = MakeCollectionWithIniValues(arrT);
                            foreach (TransientGridStruct transient in transientCollection)
                                viewModel.TransientGridData.Add(transient);
                        }
                    }
                }
            }
        }
    }
}
