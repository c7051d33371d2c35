/*
 * Reacts to selection changes on the switching-transients screen and builds the command text for
 * downloading permutations to the device. A change of transparency test (figure or table) sets
 * which tabs show, refills the test-type list, and reloads the grid rows from an INI file for that
 * table under defaultDirectory. Phase-mode and voltage-mode messages, and the view's Loaded event,
 * copy state from the shared DeviceContext.Instance.SteadyState into viewModel.
 * UpdateActualPhasesForDcOffset saves the DC offsets of the checked phases, and
 * UpdateToDefaultModeAndTransValues later writes them back with the saved voltage mode and
 * frequency. DownloadWaveformsToDevice marks the device busy, shows a progress command, and calls
 * AddPermutations on a worker thread for every cycle, checked phase and grid row.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Xml.Serialization;
using Unity;
using NorveRex.Controller;
using NorveRex.PresentationEntities;
using NorveRex.Views.TestStandards.AirbusABD010018;
using NorveRex.Views.TestStandards.AirbusABD010018.Permutations;
using PowerSeries.Common.Enums;
using Telerik.Windows.Controls;

namespace NorveRex.Views.TestStandards.AirbusABD010018.Switching_Transients
{
    public partial class AirbusABD010018SwitchingTransientsViewController
    {
        #region Methods
        /// <summary>
        /// To Update the Base model for selection of Transparency Tests
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TransparencyTests_ItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The handler expects the sender to be the OptionItem whose property changed. Only a
            // checked item becomes the selected test and triggers UpdateTransientsView.
            OptionItem item = sender as OptionItem;
            // When an item is unchecked, for example the previous choice losing its check, it is
            // not selected again. The tab and visibility updates below still run.
            if (item.IsChecked)
            {
                viewModel.SelectedTranparencyTest = item;
                UpdateTransientsView();
            }
            VisibilityOfTabs();

            // The transient-type control's visibility depends on the second entry of
            // TransparencyTests by its position, not by its text. The list must therefore hold at
            // least two items.
            if (viewModel.TransparencyTests[1].IsChecked){
                viewModel.IsTransTypeVisible = true;
            }
            else {
                viewModel.IsTransTypeVisible = false;
            }
            
            view.GraphTabControl[0].IsSelected = true;

            // Holds five slots, one for each of the keys Time1 to Time5 read from an INI section
            // and passed to MakeCollectionWithIniValues.
            string[] iniRead = new string[5];

            // At most one of the four branches runs, chosen by the text of the checked test. If no
            // text matches, only the tab and visibility updates above take effect. Each branch
            // does the same steps: set the frequency visibility, replace TestTypeCollection with
            // that table's list, select its first entry, rebuild the graphs from the current grid
            // rows, then reload the grid rows from the table's INI file.
            if (viewModel.TransparencyTests.Any(x => x.Text.Equals("Figure A") && x.IsChecked == true))
            {
                viewModel.IsFrequenciesVisible = false;
                viewModel.TestTypeCollection.Clear();
                foreach (var timeItem in viewModel.TestTimesList)
                {
                    viewModel.TestTypeCollection.Add(timeItem);
                }
                // Index 0 requires TestTimesList to be non-empty. Selecting the first entry means
                // the IsNullOrEmpty check below passes unless that entry is itself empty.
                viewModel.SelectedTestType = viewModel.TestTypeCollection[0];

                bEditItem = true;
                // The graphs are built from the grid rows that are still in place, before the grid
                // is reloaded from the INI file further down.
                viewModel.TransientGraphDataCollection.Clear();
                foreach (TransientGridStruct transientStruct in viewModel.TransientGridData)
                {
                    // setTransientStep turns one grid row into its graph points. Each row adds one
                    // PermutationsGraph named "Graph".
                    List<TransientGraph> plotData = setTransientStep(transientStruct);
                    viewModel.TransientGraphDataCollection.Add(new PermutationsGraph() { Name = "Graph", ReportGraphDataPoints = plotData });
                   
                }
                // filePath and ini are fields, so this choice of file stays in place after the
                // handler returns, and InitGrid sets them again.
                filePath = defaultDirectory + "\\ABD010018_TransTableA.ini";
                ini = new IniFile(filePath);
                if (!string.IsNullOrEmpty(viewModel.SelectedTestType))
                {
                    // The section number is the 1-based position of the selected type. For
                    // example, the third entry gives index 2, which becomes 3, so the keys Time1
                    // to Time5 are read from section "TransientType3".
                    int timeIndex = viewModel.TestTypeCollection.IndexOf(viewModel.SelectedTestType);
                    timeIndex++;
                    for (int j = 0; j < iniRead.Length; j++)
                    {
                        iniRead[j] = ini.IniReadValue("TransientType" + timeIndex.ToString(CultureInfo.InvariantCulture), "Time" + (j + 1).ToString(CultureInfo.InvariantCulture));
                    }
                    // The grid collection is emptied and refilled in place rather than replaced,
                    // so anything holding a reference to it sees the new rows.
                    viewModel.TransientGridData.Clear();
                    foreach (TransientGridStruct t in MakeCollectionWithIniValues(iniRead))
                    {
                        viewModel.TransientGridData.Add(t);
                    }
                }
            }
            else if (viewModel.TransparencyTests.Any(x => x.Text.Equals("Figure B:Table 1.1") && x.IsChecked == true))
            {
                viewModel.IsFrequenciesVisible = false;
                viewModel.TestTypeCollection.Clear();
                foreach (var timeItem in viewModel.Tab11TransientsList)
                {
                    viewModel.TestTypeCollection.Add(timeItem);
                }
                viewModel.SelectedTestType = viewModel.TestTypeCollection[0];

                bEditItem = true;
                viewModel.TransientGraphDataCollection.Clear();
                foreach (TransientGridStruct transientStruct in viewModel.TransientGridData)
                {
                    List<TransientGraph> plotData = setTransientStep(transientStruct);
                    viewModel.TransientGraphDataCollection.Add(new PermutationsGraph() { Name = "Graph", ReportGraphDataPoints = plotData });

                }
                filePath = defaultDirectory + "\\ABD010018_TransTable11.ini";
                ini = new IniFile(filePath);

                if (!string.IsNullOrEmpty(viewModel.SelectedTestType))
                {
                    for (int j = 0; j < iniRead.Length; j++)
                    {
                        // Unlike Figure A and Table 2, Table 1.1 builds the section name from the
                        // selected test-type text itself, not from its position in the list.
                        iniRead[j] = ini.IniReadValue("TransientType" + viewModel.SelectedTestType, "Time" + (j + 1).ToString(CultureInfo.InvariantCulture));
                    }
                    viewModel.TransientGridData.Clear();
                    foreach (TransientGridStruct t in MakeCollectionWithIniValues(iniRead))
                    {
                        viewModel.TransientGridData.Add(t);
                    }
                }
            }
            else if (viewModel.TransparencyTests.Any(x => x.Text.Equals("Figure B:Table 1.2") && x.IsChecked == true))
            {
                viewModel.IsFrequenciesVisible = false;
                viewModel.TestTypeCollection.Clear();
                foreach (var timeItem in viewModel.Tab12TransientsList)
                {
                    viewModel.TestTypeCollection.Add(timeItem);
                }
                viewModel.SelectedTestType = viewModel.TestTypeCollection[0];

                bEditItem = true;
                viewModel.TransientGraphDataCollection.Clear();
                foreach (TransientGridStruct transientStruct in viewModel.TransientGridData)
                {
                    List<TransientGraph> plotData = setTransientStep(transientStruct);
                    viewModel.TransientGraphDataCollection.Add(new PermutationsGraph() { Name = "Graph", ReportGraphDataPoints = plotData });

                }
                filePath = defaultDirectory + "\\ABD010018_TransTable12.ini";
                ini = new IniFile(filePath);

                if (!string.IsNullOrEmpty(viewModel.SelectedTestType))
                {
                    for (int j = 0; j < iniRead.Length; j++)
                    {
                        // Like Table 1.1, the section name is "TransientType" followed by the
                        // selected test-type text.
                        iniRead[j] = ini.IniReadValue("TransientType" + viewModel.SelectedTestType, "Time" + (j + 1).ToString(CultureInfo.InvariantCulture));
                    }
                    viewModel.TransientGridData.Clear();
                    foreach (TransientGridStruct t in MakeCollectionWithIniValues(iniRead))
                    {
                        viewModel.TransientGridData.Add(t);
                    }
                }
            }
            else if (viewModel.TransparencyTests.Any(x => x.Text.Equals("Figure B:Table 2") && x.IsChecked == true))
            {
                // Only Table 2 shows the frequency inputs, and only Table 2 reads FreqF1 and
                // FreqF2 from its INI file.
                viewModel.IsFrequenciesVisible = true;
                viewModel.TestTypeCollection.Clear();
                foreach (var timeItem in viewModel.Tab2TransientsList)
                {
                    viewModel.TestTypeCollection.Add(timeItem);
                }
                viewModel.SelectedTestType = viewModel.TestTypeCollection[0];

                bEditItem = true;
                viewModel.TransientGraphDataCollection.Clear();
                foreach (TransientGridStruct transientStruct in viewModel.TransientGridData)
                {
                    List<TransientGraph> plotData = setTransientStep(transientStruct);
                    viewModel.TransientGraphDataCollection.Add(new PermutationsGraph() { Name = "Graph", ReportGraphDataPoints = plotData });

                }
                filePath = defaultDirectory + "\\ABD010018_TransTable2.ini";
                ini = new IniFile(filePath);

                if (!string.IsNullOrEmpty(viewModel.SelectedTestType))
                {
                    int timeIndex = viewModel.TestTypeCollection.IndexOf(viewModel.SelectedTestType);
                    timeIndex++;
                    for (int j = 0; j < iniRead.Length; j++)
                    {
                        iniRead[j] = ini.IniReadValue("TransientType" + timeIndex.ToString(CultureInfo.InvariantCulture), "Time" + (j + 1).ToString(CultureInfo.InvariantCulture));
                    }

                    viewModel.Frequency1 = ini.IniReadValue("TransientType" + timeIndex.ToString(CultureInfo.InvariantCulture), "FreqF1");
                    viewModel.Frequency2 = ini.IniReadValue("TransientType" + timeIndex.ToString(CultureInfo.InvariantCulture), "FreqF2");

                    viewModel.TransientGridData.Clear();
                    foreach (TransientGridStruct t in MakeCollectionWithIniValues(iniRead))
                    {
                        viewModel.TransientGridData.Add(t);
                    }
                }
            }
        }
        /// <summary>
        /// For Handling the phase selection.
        /// </summary>
        /// <param name="message"></param>
        private void phaseModes_Selected(PhaseModeMessage message)
        {
            // A null message is ignored.
            if (message != null)
            {
                SetPhaseVisibility();
            }
        }

        /// <summary>
        /// Static, so it uses the shared viewModel and the device's current phase mode. It has
        /// three branches: Single, Three, and any other mode.
        /// </summary>
        private static void SetPhaseVisibility()
        {
            if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.Single)
            {
                // Every pass writes the same fixed indices, so the result is one fixed pattern:
                // the first entry is checked and enabled, the second is unchecked and disabled,
                // and the third is unchecked but enabled. At least three phase entries are needed.
                foreach (var phase in viewModel.Phases)
                {
                    viewModel.Phases[0].IsChecked = true;
                    viewModel.Phases[1].IsChecked = false;
                    viewModel.Phases[2].IsChecked = false;
                    viewModel.Phases[0].IsEnabled = true;
                    viewModel.Phases[1].IsEnabled = false;
                    viewModel.Phases[2].IsEnabled = true;
                }
            }
            else if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.Three)
            {
                // Three-phase mode checks and enables every phase entry.
                foreach (var phase in viewModel.Phases)
                {
                    phase.IsChecked = true;
                    phase.IsEnabled = true;
                }
            }
            else
            {
                // Any other mode leaves only the first entry checked and enabled, and the other
                // two unchecked and disabled. At least three entries are needed.
                viewModel.Phases[0].IsChecked = true;
                viewModel.Phases[1].IsChecked = false;
                viewModel.Phases[2].IsChecked = false;
                viewModel.Phases[0].IsEnabled = true;
                viewModel.Phases[1].IsEnabled = false;
                viewModel.Phases[2].IsEnabled = false;
            }
        }
        /// <summary>
        /// For Handling the selection of Voltag Modes.
        /// </summary>
        /// <param name="message"></param>
        private void voltageModes_Selected(SteadyStateVoltageModeMessage message)
        {
            if (message != null)
            {
                // Dispatcher.Invoke runs the block on the application's dispatcher thread, and the
                // caller waits until it ends. GetTestsList runs before the columns are updated.
                App.Current.Dispatcher.Invoke((Action)(() =>
                {
                    viewModel.GetTestsList();
                    UpdateVoltageModesForTransients(message);
                }));
            }
            
        }

        /// <summary>
        /// To Update Selected voltagemode in Transientsview based on Voltage Mode Message
        /// </summary>
        /// <param name="message"></param>
        public void UpdateVoltageModesForTransients(SteadyStateVoltageModeMessage message)
        {
             // A null message changes nothing.
             if (message != null)
            {
                // DC mode clears both frequency and AC flags and hides all three Function columns,
                // whatever phases are checked.
                if (message.VoltageMode.Value == VoltageMode.DC)
                {
                    viewModel.IsFrequecySelected = false;
                    viewModel.IsACMode = false;
                    viewModel.TransientColumns["FunctionA"].IsVisible = false;
                    viewModel.TransientColumns["FunctionB"].IsVisible = false;
                    viewModel.TransientColumns["FunctionC"].IsVisible = false;
                }
                else
                {
                    viewModel.IsFrequecySelected = true;
                    viewModel.IsACMode = true;
                    // AC mode first hides all three columns, then shows the column of each checked
                    // phase, but only when IsAdvOptFeatEnabled is set. For example, with A and C
                    // checked and the feature on, FunctionA and FunctionC show and FunctionB stays
                    // hidden. With the feature off, all three stay hidden.
                    viewModel.TransientColumns["FunctionA"].IsVisible = false;
                    viewModel.TransientColumns["FunctionB"].IsVisible = false;
                    viewModel.TransientColumns["FunctionC"].IsVisible = false;

                    viewModel.Phases.Where(x => x.IsChecked).ToList().ForEach(phase =>
                    {
                        if ((phase.Value == Phase.A) && (DeviceContext.Instance.SteadyState.IsAdvOptFeatEnabled))
                        {
                            viewModel.TransientColumns["FunctionA"].IsVisible = true;
                        }
                        if ((phase.Value == Phase.B) && (DeviceContext.Instance.SteadyState.IsAdvOptFeatEnabled))
                        {
                            viewModel.TransientColumns["FunctionB"].IsVisible = true;
                        }
                        if ((phase.Value == Phase.C) && (DeviceContext.Instance.SteadyState.IsAdvOptFeatEnabled))
                        {
                            viewModel.TransientColumns["FunctionC"].IsVisible = true;
                        }
                    });
                }
            }
        }

        /// <summary>
        /// Occurs when View gets Loaded
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void view_Loaded(object sender, RoutedEventArgs e)
        {
            // The waveform controller's graph control is placed in the view, and its view model is
            // bound, before the phases are synced.
            view.WaveFormContent.Content = viewModel.WaveFormViewController.GraphControl;
            view.WaveFormContent.DataContext = viewModel.WaveFormViewController.ViewModel;
            viewModel.WaveFormViewController.UpdateUIBasedOnTransientinACDCMode(false);

            // For each phase entry on this screen, copies its enabled and checked state to the
            // entry in the waveform view model's PhaseList with the same Value. Each copy runs
            // through Dispatcher.Invoke. The cast assumes the waveform controller's ViewModel is a
            // WaveFormViewModel.
            viewModel.Phases.ToList().ForEach(x =>
            {
                (viewModel.WaveFormViewController.ViewModel as WaveFormViewModel).PhaseList.ToList().ForEach(y =>
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        if (y.Value == x.Value)
                        {
                            y.IsEnabled = x.IsEnabled;
                            y.IsChecked = x.IsChecked;
                        }
                    });
                    
                });
            });
            // The waveform controller is told about the device's phase mode after the per-phase
            // flags are copied.
            viewModel.WaveFormViewController.OnPhaseSelection(DeviceContext.Instance.SteadyState.PhaseMode);
            viewModel.IsStartBtnEnabled = true;
            // Invariant culture formats the voltage and frequency with '.' as the decimal
            // separator on any locale.
            viewModel.NominalVoltage = DeviceContext.Instance.SteadyState.Voltage.CurrentValue.ToString(CultureInfo.InvariantCulture);
            // Any mode other than DC is treated as AC: the phases are shown and the device
            // frequency is displayed. DC hides the phases and shows the text "DC" in place of a
            // frequency.
            if (DeviceContext.Instance.SteadyState.VoltageMode.Value != VoltageMode.DC)
            {
                viewModel.IsPhasesVisible = true;
                viewModel.IsACVoltageMode = true;
                viewModel.IsDCVoltageMode = false;
                viewModel.Frequency = DeviceContext.Instance.SteadyState.Frequency.CurrentValue.ToString(CultureInfo.InvariantCulture);
            }
            else
            {
                viewModel.IsPhasesVisible = false;
                viewModel.IsACVoltageMode = false;
                viewModel.IsDCVoltageMode = true;
                viewModel.Frequency = "DC";
            }
            // Each transient list item gets its default waveform before the grid is rebound and
            // the transients view is refreshed.
            foreach (var item in viewModel.TransientListItems)
            {
                SelectDefaultWaveform(item);
            }
            view.TransientGrid.Rebind();
            UpdateTransientsView();
        }

        /// <summary>
        /// Update into default Voltage mode and 
        /// </summary>
        public void UpdateToDefaultModeAndTransValues()
        {
            // Checks the voltage option that matches ActualSelectedVoltageMode. Options that are
            // already checked are not unchecked here. Then the saved mode, the saved frequency and
            // the saved DC offsets are written back to DeviceContext.
            controller.SteadyStateViewModel.VoltageModes.ToList().ForEach(voltMode =>
            {
                if (voltMode.Value == ActualSelectedVoltageMode)
                {
                    voltMode.IsChecked = true;
                }
            });
            DeviceContext.Instance.SteadyState.VoltageMode.Value = ActualSelectedVoltageMode;
            DeviceContext.Instance.SteadyState.Frequency.CurrentValue = ActualSelectedFrequeny;
            // ActualPhaseDCOffset is filled by UpdateActualPhasesForDcOffset. Unless that has run,
            // the dictionary holds whatever it last held, and may be empty.
            foreach (KeyValuePair<Phase, double> item in ActualPhaseDCOffset)
            {
                // Enumerable.First throws InvalidOperationException if no device phase matches the
                // saved key.
                PhaseEntity phase = DeviceContext.Instance.SteadyState.Phases.First(x => x.Phase == item.Key);
                if (phase != null)
                {
                    phase.DcOffset = item.Value;
                }
            }
        }

        /// <summary>
        /// To Update the Selected phase with DCoffset.
        /// </summary>
        public void UpdateActualPhasesForDcOffset()
        {
            KeyValuePair<Phase, double> currentPhaseKVP;
            double phaseValue = 0;
            // The snapshot is rebuilt from scratch on every call. Only checked phases are
            // recorded, each keyed by its Phase with the device's current DcOffset. The
            // ContainsKey guard keeps the first entry if a phase value appears twice.
            ActualPhaseDCOffset.Clear();
            foreach (OptionItem<Phase> phase in viewModel.Phases)
            {
                if (phase.IsChecked)
                {
                    phaseValue = DeviceContext.Instance.SteadyState.Phases.First(x => x.Phase == phase.Value).DcOffset;
                    currentPhaseKVP = new KeyValuePair<Phase, double>(phase.Value, phaseValue);
                    if (!ActualPhaseDCOffset.ContainsKey(currentPhaseKVP.Key))
                    {
                        ActualPhaseDCOffset.Add(currentPhaseKVP.Key, currentPhaseKVP.Value);
                    }
                }
            }
        }

        /// <summary>
        /// To set the visibility of the tabcontrol based on Transient Test selection 
        /// </summary>
        private void VisibilityOfTabs()
        {
            // Figure A shows all five tabs; Table 1.1 and Table 1.2 show the first four; Table 2
            // shows only the first. The expander reads "Permutation Data" for Figure A and Table
            // 1.1, and "Waveform Data" for Table 1.2 and Table 2. If no text matches, all of these
            // stay as they were.
            if(viewModel.TransparencyTests.Any(x=>x.Text.Equals("Figure A") && x.IsChecked == true))
            {
                viewModel.IsTab1Visible=viewModel.IsTab2Visible=viewModel.IsTab3Visible=viewModel.IsTab4Visible=viewModel.IsTab5Visible=true;
                viewModel.SecondExpanderText = "Permutation Data";
            }
            else if(viewModel.TransparencyTests.Any(x=>x.Text.Equals("Figure B:Table 1.1") && x.IsChecked == true))
            {
                viewModel.IsTab1Visible=viewModel.IsTab2Visible=viewModel.IsTab3Visible=viewModel.IsTab4Visible=true;
                viewModel.IsTab5Visible = false;
                viewModel.SecondExpanderText = "Permutation Data";
            }
            else if (viewModel.TransparencyTests.Any(x => x.Text.Equals("Figure B:Table 1.2") && x.IsChecked == true))
            {
                viewModel.IsTab1Visible = viewModel.IsTab2Visible = viewModel.IsTab3Visible = viewModel.IsTab4Visible = true;
                viewModel.IsTab5Visible = false;
                viewModel.SecondExpanderText = "Waveform Data";
            }
            else if (viewModel.TransparencyTests.Any(x => x.Text.Equals("Figure B:Table 2") && x.IsChecked == true))
            {
                viewModel.IsTab1Visible = true;
                viewModel.IsTab2Visible = false; viewModel.IsTab3Visible = false; viewModel.IsTab4Visible = false; viewModel.IsTab5Visible = false;
                viewModel.SecondExpanderText = "Waveform Data";
            }
        }

        /// <summary>
        /// Marks the device busy and adds a progress command to the message box on the UI thread.
        /// It then builds the permutation text on a thread-pool task. The finally block clears the
        /// busy flag and removes the progress command whether the build succeeds or throws.
        /// </summary>
        public async Task DownloadWaveformsToDevice(string filepath)
        {
            try
            {
                DeviceContext.Instance.IsDeviceBusy = true;
                Application.Current.Dispatcher.Invoke(() =>
                {
                    // Append returns a new sequence, so CommandsSource is assigned again. Send is
                    // the highest dispatcher priority, so the entry is added before lower-priority
                    // work already queued.
                    IsFrequencyInRangeMessageBox.CommandsSource = IsFrequencyInRangeMessageBox.CommandsSource
                     .Append(new UiCommand
                     {
                         Name = "Downloading Waveforms…"
                     });
                }, DispatcherPriority.Send);

                // Collects text across every AddPermutations call, which extends it through its
                // ref parameter.
                string permCommands = string.Empty;
                await Task.Run(() =>
                {
                    // Runs on the worker thread before any permutation is built.
                    controller.SteadyStateViewModel.FileLoadVerifier.WriteIndividualWaveformstoDevice(true);
                    SwitchingTestExecutionController switchingTestExecutionController = new SwitchingTestExecutionController();
                    // The grid rows are copied to a list first, so the loops below work on a fixed
                    // set of rows.
                    List<TransientGridStruct> transientCollection = viewModel.TransientGridData.ToList();
                    int totalTranscients = 0;

                    // Cycle count: 40 for Figure A, 5 for any of the Figure B tables, and 0
                    // otherwise, in which case no permutation is built.
                    if (viewModel.TransparencyTests.Any(x => x.Text.Equals("Figure A") && x.IsChecked == true))
                    {
                        totalTranscients = 40;
                    }
                    else if (viewModel.TransparencyTests.Any(x => x.Text.Equals("Figure B:Table 1.1") && x.IsChecked == true)
                        || viewModel.TransparencyTests.Any(x => x.Text.Equals("Figure B:Table 1.2") && x.IsChecked == true)
                        || viewModel.TransparencyTests.Any(x => x.Text.Equals("Figure B:Table 2") && x.IsChecked == true))
                            {
                                totalTranscients = 5;
                            }

                        // The loops nest as cycle, then checked phase, then grid row. For example,
                        // 5 cycles, 2 checked phases and 3 rows give 30 AddPermutations calls.
                        // Each row passes its Test1, Transient and IsActive1 values.
                        for (int i = 0; i < totalTranscients; i++)
                        {
                            foreach (var phase in viewModel.Phases.Where(phase => phase.IsChecked == true))
                            {
                                foreach (var transientStruct in transientCollection)
                                {
                                    AddPermutations(ref permCommands, i, phase.Value, transientStruct.Test1,Convert.ToDouble(transientStruct.Transient), Convert.ToDouble(viewModel.Frequency1), Convert.ToDouble(viewModel.Frequency2), transientStruct.IsActive1);
                                }
                            }
                        } 
                });
            }
            catch (FileNotFoundException ex)
            {
                throw ex;
            }
            finally
            {
                // Runs on success and on failure alike, so the device is never left marked busy by
                // this method.
                DeviceContext.Instance.IsDeviceBusy = false;
                Application.Current.Dispatcher.Invoke((Action)(() =>
                {
                    // Filters out the progress entry by its name, undoing the Append made at the
                    // start.
                    IsFrequencyInRangeMessageBox.CommandsSource = IsFrequencyInRangeMessageBox.CommandsSource
                   .Where(x => x.Name != "Downloading Waveforms…");
                }), DispatcherPriority.Send);
            }
        }

        /// <summary>
        /// To Add the permutations in Transients
        /// </summary>
        /// <param name="cli"></param>
        /// <param name="cycle"></param>
        /// <param name="phase"></param>
        /// <param name="testType"></param>
        /// <param name="transient"></param>
        /// <param name="frequencyFrom"></param>
        /// <param name="frequencyTo"></param>
        /// <param name="isActive"></param>
        private void AddPermutations(ref string cli, int cycle, Phase phase, string testType, double transient, double frequencyFrom, double frequencyTo, bool isActive)
        {
            
            // Inactive rows leave cli unchanged. For active rows, the three selected waveform
            // names are first resolved to their numeric Waveform values in WaveFormCollection.
            if(isActive)
            { 
                double aWaveform = viewModel.WaveFormCollection.Where(x => x.WaveformName.Equals(viewModel.SelectedWaveformA)).FirstOrDefault().Waveform;
                double bWaveform = viewModel.WaveFormCollection.Where(x => x.WaveformName.Equals(viewModel.SelectedWaveformB)).FirstOrDefault().Waveform;
                double cWaveform = viewModel.WaveFormCollection.Where(x => x.WaveformName.Equals(viewModel.SelectedWaveformC)).FirstOrDefault().Waveform;

                string commandLine = cli;

                // Keeps the active list items whose TestType matches and whose Cycle text equals
                // the 1-based cycle. For example, cycle 0 matches items whose Cycle is "1". The
                // phase is checked inside the loop.
                viewModel.TransientListItems.Where(x => x.TestType == testType && x.IsActive && x.Cycle.Equals((cycle + 1).ToString(CultureInfo.InvariantCulture))).ToList()
                   .ForEach(cycleTest =>
                   {
                       if (cycleTest.Phase.Equals(phase))
                       {
                           string phaseOptInitParams = string.Empty;

                           double freqVoltageChangeInMicroSec = cycleTest.FreqVoltChangeInMicroSec;
                           double voltDCToMicroSec = cycleTest.VoltageChangeInMicroSec;
                           double waveformChangeInMicroSec = cycleTest.WaveformChangeInMicroSec;
                           double phaseChangeInMicroSec = cycleTest.PhaseChangeInMicroSec;
                           // User phase options are set only when not in DC voltage mode. The text
                           // for the permutation command below is built either way.
                           if ((DeviceContext.Instance.SteadyState.Phases.First(x => x.Phase == phase)) != null && viewModel.IsDCVoltageMode == false)
                           {

                               double phaseAngle = (DeviceContext.Instance.SteadyState.Phases.First(x => x.Phase == phase)).PhaseAngle;

                               string waveFormToBeUsed = String.Empty;

                               // When IsACMode is false, the A waveform is used for every phase.
                               // When it is true, each phase uses its own selection. A phase other
                               // than A, B or C leaves the waveform text empty.
                               switch (viewModel.IsACMode)
                               {
                                   case false:
                                       waveFormToBeUsed = aWaveform.ToString(CultureInfo.InvariantCulture);
                                       break;
                                   case true:
                                       switch (phase)
                                       {
                                           case Phase.A:
                                               waveFormToBeUsed = aWaveform.ToString(CultureInfo.InvariantCulture);
                                               break;
                                           case Phase.B:
                                               waveFormToBeUsed = bWaveform.ToString(CultureInfo.InvariantCulture);
                                               break;
                                           case Phase.C:
                                               waveFormToBeUsed = cWaveform.ToString(CultureInfo.InvariantCulture);
                                               break;
                                           default:
                                               break;
                                       }
                                       break;
                                   default:
                                       break;
                               }
                               
                               // The parameters are joined with ARG_DELIMITER in a fixed order:
                               // phase angle, frequency/voltage change, voltage change, waveform,
                               // waveform change, phase change. Each number is formatted in
                               // invariant culture.
                               phaseOptInitParams = phaseAngle.ToString(CultureInfo.InvariantCulture)
                                                  + PowerSeriesConstants.ARG_DELIMITER + freqVoltageChangeInMicroSec.ToString(CultureInfo.InvariantCulture)
                                                  + PowerSeriesConstants.ARG_DELIMITER + voltDCToMicroSec.ToString(CultureInfo.InvariantCulture)
                                                  + PowerSeriesConstants.ARG_DELIMITER + waveFormToBeUsed
                                                  + PowerSeriesConstants.ARG_DELIMITER + waveformChangeInMicroSec.ToString(CultureInfo.InvariantCulture)
                                                  + PowerSeriesConstants.ARG_DELIMITER + phaseChangeInMicroSec.ToString(CultureInfo.InvariantCulture);

                               UserDefinedFunctionsUtility.ConfigUserPhaseOptions(phase, phaseOptInitParams);
                           }

                           // Each matching item passes the text built so far to SendPermCommand
                           // and keeps the text it returns, so the matches accumulate in list
                           // order.
                           commandLine = PermutationsCommand.SendPermCommand(commandLine, transient, frequencyFrom, frequencyTo, phase, controller.SteadyStateViewModel,
                                                               cycleTest.Cycle, cycleTest.TestType);

                       }
                   });

                // CLI_DELIMITER is added once for each active call, even when no list item
                // matched.
                cli = commandLine + PowerSeriesConstants.CLI_DELIMITER;
            }
               

        }
        /// <summary>
        /// InitGrid
        /// </summary>
        private void InitGrid()
        {
            // Reloads the grid rows only when Figure A is checked, using the same 1-based section
            // number as the selection handler. Any other test leaves the grid as it is. The
            // filePath and ini fields are overwritten.
            string[] iniRead = new string[5];

            if (viewModel.TransparencyTests.Any(x => x.Text.Equals("Figure A") && x.IsChecked == true))
            {
                filePath = defaultDirectory + "\\ABD010018_TransTableA.ini";
                ini = new IniFile(filePath);

                if (!string.IsNullOrEmpty(viewModel.SelectedTestType))
                {
                    int timeIndex = viewModel.TestTypeCollection.IndexOf(viewModel.SelectedTestType);
                    timeIndex++;
                    for (int j = 0; j < iniRead.Length; j++)
                    {
                        iniRead[j] = ini.IniReadValue("TransientType" + timeIndex.ToString(CultureInfo.InvariantCulture), "Time" + (j + 1).ToString(CultureInfo.InvariantCulture));
                    }
                    viewModel.TransientGridData.Clear();
                    foreach (TransientGridStruct t in MakeCollectionWithIniValues(iniRead))
                    {
                        viewModel.TransientGridData.Add(t);
                    }
                }
            }

        }
        #endregion
    }
}
