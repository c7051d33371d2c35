/*
 * Runs the output-sequencer screen. Three grids, one per phase, hold steps that are checked
 * against device limits. Steps are saved to and loaded from tab-separated .seq files. A singleton
 * controller owns one shared view and view model and wires commands and grid validation to
 * handlers. Measuring runs on a worker thread: it selects the output for the active tab, writes
 * each step's setpoints, waits the dwell time, reads the results back and marks each step PASS or
 * FAIL, then applies the end-of-test options. An abort flag shared with the worker stops a run,
 * and messenger messages keep phase enables and the frequency column in step with the steady-state
 * settings.
 */
namespace NorveRex.Views
{
    using NorveRex.Controller;
    using NorveRex.PresentationEntities;
    using PowerSeries.Common.Enums;
    using PowerSeries.Communication.Contracts.Exceptions;
    using PowerSeries.Core.Mvvm;
    using PowerSeries.Core.Mvvm.Extensions;
    using PowerSeries.Core.Mvvm.Messanger;
    using PowerSeries.Services;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Windows;
    using System.Windows.Threading;
    using NorveRex.Views.OutputSequencer;
    using Telerik.Windows.Controls;
    using NorveRex.Views.OutputSequencer.Report;
    using Telerik.Reporting;
    using System.Drawing.Printing;
    using System.Threading.Tasks;
    using Microsoft.Win32;
    using Unity;

    /// <summary>
    /// Only one instance exists, created by the static constructor. The view and view model are
    /// static fields, so the instance and its View and ViewModel properties all reach the same
    /// screen objects.
    /// </summary>
    public class OutputSeqViewController
    {
        private static OutputSeqControl view;
        private static OutputSeqViewModel viewModel;
        private ApplicationController controller;
        /// <summary>
        /// Resolved by registration name in the constructor. Every device write and query of a run
        /// goes through it.
        /// </summary>
        private readonly DeviceCommunicationService communicationService;
        /// <summary>
        /// Replaced on each PrintReport call, so it only holds the latest report.
        /// </summary>
        private OutputSeqReport outputSequencerReport;
        /// <summary>
        /// Abort request flag. AbortMeasureData sets it from a pool thread, and the measuring
        /// worker and the Countdown timer poll it. MeasureData clears it at the start of a run, and
        /// each abort branch in MeasurePhaseData clears it again after handling it.
        /// </summary>
        private bool isAborted;

        public static readonly OutputSeqViewController Instance;

        /// <summary>
        /// The order here is required. The instance constructor assigns commands on viewModel and
        /// subscribes to the grids of view, so both must exist before Instance is created. The
        /// DataContext is set once, for the life of the process.
        /// </summary>
        static OutputSeqViewController()
        {
            view = new OutputSeqControl();
            viewModel = new OutputSeqViewModel();
            view.DataContext = viewModel;
            OutputSeqViewController.Instance = new OutputSeqViewController();
        }

        private OutputSeqViewController()
        {
            // Both services are looked up by name in the shared Unity container. The as casts give
            // null when the resolved object has another type, and the controller is used on the
            // very next lines.
            object deviceCommunicationService = NorveRex.PresentationEntities.DeviceContext.Instance.UnityContainer.Resolve(
                 typeof(DeviceCommunicationService), "DeviceCommunicationService");
            this.communicationService = deviceCommunicationService as DeviceCommunicationService;
            object appController = NorveRex.PresentationEntities.DeviceContext.Instance.UnityContainer.Resolve(
                 typeof(ApplicationController), "ApplicationController");
            this.controller = appController as ApplicationController;
            this.controller.RegisterViewModel(viewModel);
            // Each command pairs an execute handler with a CanExecute handler. Every CanExecute
            // handler in this class returns true, so no command disables itself, and all handlers
            // ignore their string argument.
            viewModel.MeasureCommand = new RelayCommand<string>(
                (commandArgument) =>
                {
                    this.MeasureCommandHandler(commandArgument);
                },
                (commandArgument) =>
                {
                    return this.CanMeasureCommandHandler(commandArgument);
                }
            );

            viewModel.AbortCommand = new RelayCommand<string>(
               (commandArgument) =>
               {
                   this.AbortCommandHandler(commandArgument);
               },
               (commandArgument) =>
               {
                   return this.CanAbortCommandHandler(commandArgument);
               }
           );

            viewModel.AddStepCommand = new RelayCommand<string>(
               (commandArgument) =>
               {
                   this.AddStepCommandHandler(commandArgument);
               },
               (commandArgument) =>
               {
                   return this.CanAddStepCommandHandler(commandArgument);
               }
           );

            viewModel.DeleteStepCommand = new RelayCommand<string>(
               (commandArgument) =>
               {
                   this.DeleteStepCommandHandler(commandArgument);
               },
               (commandArgument) =>
               {
                   return this.CanDeleteStepCommandHandler(commandArgument);
               }
           );

            viewModel.ClearMeasDataCommand = new RelayCommand<string>(
               (commandArgument) =>
               {
                   this.ClearMeasDataCommandHandler(commandArgument);
               },
               (commandArgument) =>
               {
                   return this.CanClearMeasDataCommandHandler(commandArgument);
               }
           );

            viewModel.OpenCommand = new RelayCommand<string>(
                (commandArgument) =>
                {
                    this.OpenCommandHandler(commandArgument);
                },
                (commandArgument) =>
                {
                    return this.CanOpenCommandHandler(commandArgument);
                }
            );

            viewModel.SaveCommand = new RelayCommand<string>(
                (commandArgument) =>
                {
                    this.SaveCommandHandler(commandArgument);
                },
                (commandArgument) =>
                {
                    return this.CanSaveCommandHandler(commandArgument);
                }
            );

            // The print command runs PrintReport on the thread pool, and PrintReport marshals all
            // of its work back to the dispatcher.
            viewModel.PrintCommand = new RelayCommand<string>(
                (commandParamter) =>
                {
                    this.OnPrintCommand(commandParamter);
                },
                (commandArgument) =>
                {
                    return this.CanOnPrintCommandHandler(commandArgument);
                }
            );

            // All three grids share one validation handler. It tells cells apart only by column
            // UniqueName, so the grids must use the same column names: Frequency, Voltage and
            // Current.
            view.GridPhaseA.CellValidating += this.GridPhase_CellValidating;
            view.GridPhaseB.CellValidating += this.GridPhase_CellValidating;
            view.GridPhaseC.CellValidating += this.GridPhase_CellValidating;
            // After startup, these subscriptions keep the phase enables and the frequency column
            // in line with the steady-state settings. LoadInitialData applies the same rules once
            // from the current state.
            Messenger.Default.Register<PhaseModeMessage>(this, this.phaseModeChanged);
            Messenger.Default.Register<SteadyStateVoltageModeMessage>(this, this.voltageModes_Selected);
        }

        /// <summary>
        /// Call this only after a SteadyStateControlViewModel is registered with the controller and
        /// has a checked phase mode, because LoadInitialData reads both. Each call also discards
        /// every step in all three phases.
        /// </summary>
        public void Initialize()
        {
            this.LoadInitialData();
        }

        /// <summary>
        /// Runs before the grid commits an edited cell. Setting IsValid to false rejects the value
        /// and shows ErrorMessage. Text that does not parse leaves the parsed value at 0, and that
        /// 0 is then range-checked like a typed 0.
        /// </summary>
        private void GridPhase_CellValidating(object sender, GridViewCellValidatingEventArgs e)
        {
            if (e.Cell.Column.UniqueName == "Frequency")
            {
                double existingVolt = 0;
                // Parsing uses the invariant culture with NumberStyles.Float, so "50.5" gives
                // 50.5. "50,5" does not parse and counts as 0.
                double.TryParse(e.NewValue.ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out existingVolt);

                // Both bounds are inclusive: a value equal to the hardware Min or Max passes.
                if (existingVolt < DeviceContext.Instance.HardwareLimit.Frequency.Min || existingVolt > DeviceContext.Instance.HardwareLimit.Frequency.Max)
                {
                    e.IsValid = false;
                    e.ErrorMessage = "Frequency: Out of Range";
                }
            }

            if (e.Cell.Column.UniqueName == "Voltage")
            {
                double existingVolt = 0;
                double.TryParse(e.NewValue.ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out existingVolt);
                double vrange;
                // The voltage bound is the number shown as the selected range text; for example, a
                // range shown as "300" gives 300. If that text is not a number, vrange stays 0 and
                // only 0 V passes.
                double.TryParse(DeviceContext.Instance.SteadyState.VoltageRangeMode.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out vrange);
                // DC accepts both signs and AC accepts only non-negative values. With vrange 300,
                // DC accepts -250 but AC rejects it, and both modes reject 310.
                if (DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.DC)
                {
                    if (existingVolt > vrange || existingVolt < -vrange)
                    {
                        e.IsValid = false;
                        e.ErrorMessage = "Voltage: Out of Range";
                    }
                }
                else if (existingVolt > vrange || existingVolt < 0)
                {
                    e.IsValid = false;
                    e.ErrorMessage = "Voltage: Out of Range";
                }
            }

            if (e.Cell.Column.UniqueName == "Current")
            {
                double existingCurrent = 0;
                double.TryParse(e.NewValue.ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out existingCurrent);

                // Current is checked against the steady-state current limits, not the hardware
                // limits used for frequency.
                if (existingCurrent < DeviceContext.Instance.SteadyState.Current.Min || existingCurrent > DeviceContext.Instance.SteadyState.Current.Max)
                {
                    e.IsValid = false;
                    e.ErrorMessage = "Current: Out of Range";
                }
            }
        }

        /// <summary>
        /// Builds the start state from the current settings. The phase enables come from the
        /// checked phase mode of the steady-state view model, the frequency column from the device
        /// voltage mode, and each phase gets one new blank step.
        /// </summary>
        private void LoadInitialData()
        {
            // This needs both a registered SteadyStateControlViewModel and one checked phase mode.
            // Without either, there is no phase mode to read.
            Options<PhaseMode> phmode = ((SteadyStateControlViewModel)this.controller.ViewModels.FirstOrDefault(x => x is SteadyStateControlViewModel)).PhaseModes.FirstOrDefault(x => x.IsChecked);
            // Three-phase enables A, B and C, and two-phase enables A and C. Any other mode
            // enables A only. Both message handlers below apply the same mapping.
            if (phmode.Value == PhaseMode.ThreePhase)
            {
                viewModel.IsPhaseAEnabled = true;
                viewModel.IsPhaseBEnabled = true;
                viewModel.IsPhaseCEnabled = true;
            }
            else if (phmode.Value == PhaseMode.TwoPhase)
            {
                viewModel.IsPhaseAEnabled = true;
                viewModel.IsPhaseBEnabled = false;
                viewModel.IsPhaseCEnabled = true;
            }
            else
            {
                viewModel.IsPhaseAEnabled = true;
                viewModel.IsPhaseBEnabled = false;
                viewModel.IsPhaseCEnabled = false;
            }

            if (DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.DC)
            {
                viewModel.IsFrequencyAvailable = false;
            }
            else
            {
                viewModel.IsFrequencyAvailable = true;
            }

            // A grid export writes the visible columns only, so a DC sequence is saved without
            // the frequency column.
            foreach (RadGridView grid in new[] { view.GridPhaseA, view.GridPhaseB, view.GridPhaseC })
            {
                grid.Columns["Frequency"].IsVisible = viewModel.IsFrequencyAvailable;
            }

            // New collections replace the old ones instead of being cleared, so any earlier list
            // references no longer reach the grids. One blank step gives each grid a row to edit.
            viewModel.OutputSequencerCollectionPhaseA = new ObservableCollectionEx<OutputSequencerStep>();
            viewModel.OutputSequencerCollectionPhaseA.Add(new OutputSequencerStep());
            viewModel.OutputSequencerCollectionPhaseB = new ObservableCollectionEx<OutputSequencerStep>();
            viewModel.OutputSequencerCollectionPhaseB.Add(new OutputSequencerStep());
            viewModel.OutputSequencerCollectionPhaseC = new ObservableCollectionEx<OutputSequencerStep>();
            viewModel.OutputSequencerCollectionPhaseC.Add(new OutputSequencerStep());
        }

        /// <summary>
        /// The blocking Dispatcher.Invoke changes the enable flags on the UI thread, whatever
        /// thread published the message. A null message changes nothing.
        /// </summary>
        private void phaseModeChanged(PhaseModeMessage message)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (message != null)
                {
                    if (message.PhaseMode.Value == PhaseMode.ThreePhase)
                    {
                        viewModel.IsPhaseAEnabled = true;
                        viewModel.IsPhaseBEnabled = true;
                        viewModel.IsPhaseCEnabled = true;
                    }
                    else if (message.PhaseMode.Value == PhaseMode.TwoPhase)
                    {
                        viewModel.IsPhaseAEnabled = true;
                        viewModel.IsPhaseBEnabled = false;
                        viewModel.IsPhaseCEnabled = true;
                    }
                    else
                    {
                        viewModel.IsPhaseAEnabled = true;
                        viewModel.IsPhaseBEnabled = false;
                        viewModel.IsPhaseCEnabled = false;
                    }
                }
            });
        }

        /// <summary>
        /// Takes DC or AC from the message, but takes the phase mode from DeviceContext.
        /// LoadInitialData takes it from the steady-state view model instead.
        /// </summary>
        private void voltageModes_Selected(SteadyStateVoltageModeMessage message)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (message != null)
                {
                    if (message.VoltageMode.Value == VoltageMode.DC)
                    {
                        viewModel.IsFrequencyAvailable = false;
                    }
                    else
                    {
                        viewModel.IsFrequencyAvailable = true;
                    }

                    // Keeps the grid columns matched to the mode. A later save then writes 23
                    // fields per DC row and 24 per AC row, which is what UpdateSequenceData
                    // expects.
                    foreach (RadGridView grid in new[] { view.GridPhaseA, view.GridPhaseB, view.GridPhaseC })
                    {
                        grid.Columns["Frequency"].IsVisible = viewModel.IsFrequencyAvailable;
                    }
                    if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.ThreePhase)
                    {
                        viewModel.IsPhaseAEnabled = true;
                        viewModel.IsPhaseBEnabled = true;
                        viewModel.IsPhaseCEnabled = true;
                    }
                    else if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.TwoPhase)
                    {
                        viewModel.IsPhaseAEnabled = true;
                        viewModel.IsPhaseBEnabled = false;
                        viewModel.IsPhaseCEnabled = true;
                    }
                    else
                    {
                        viewModel.IsPhaseAEnabled = true;
                        viewModel.IsPhaseBEnabled = false;
                        viewModel.IsPhaseCEnabled = false;
                    }
                }
            });
        }

        private bool CanMeasureCommandHandler(string commandArgument)
        {
            return true;
        }

        /// <summary>
        /// The await lets the command return at once, so the UI thread stays free while MeasureData
        /// blocks on device I/O and one-second sleeps.
        /// </summary>
        private async void MeasureCommandHandler(string commandArgument)
        {
            await Task.Run(() =>
            {
                this.MeasureData();
            });
        }
  
        /// <summary>
        /// Runs one sequence for the active tab on a worker thread. The UI changes go through
        /// Dispatcher.Invoke at Send priority, which blocks until they are applied. So the busy
        /// state is shown before any device command is sent, and cleared only after the end-of-test
        /// actions. The active tab's measured values are cleared first, so old results never mix
        /// with new ones.
        /// </summary>
        private void MeasureData()
        {
            // An abort pressed while no sequence ran must not stop this one.
            this.isAborted = false;
            Application.Current.Dispatcher.Invoke(() =>
            {
                DeviceContext.Instance.IsDeviceBusy = true;
                this.controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy");
                viewModel.IsSequenceNotRunning = false;
                viewModel.MessageText = "Sequence Running...";
            }, DispatcherPriority.Send);

            string cmd = string.Empty;
            this.ClearMeasurementData();
            // Tab index 0, 1 or 2 selects output 1, 2 or 3 with :INST:NSEL after :INST:COUP ALL.
            // The output relay is then switched on before the first step. Any other index runs no
            // steps, but the end-of-test actions below still run.
            switch (viewModel.SelectedTabIndex)
            {
                case 0:
                    cmd = ":INST:COUP ALL";
                    this.communicationService.Write(cmd);
                    cmd = ":INST:NSEL 1";
                    this.communicationService.Write(cmd);
                    this.controller.MakeOutputRelayOnOff(true, true);
                    this.MeasurePhaseData(viewModel.OutputSequencerCollectionPhaseA);
                    break;
                case 1:
                    cmd = ":INST:COUP ALL";
                    this.communicationService.Write(cmd);
                    cmd = ":INST:NSEL 2";
                    this.communicationService.Write(cmd);
                    this.controller.MakeOutputRelayOnOff(true, true);
                    this.MeasurePhaseData(viewModel.OutputSequencerCollectionPhaseB);
                    break;
                case 2:
                    cmd = ":INST:COUP ALL";
                    this.communicationService.Write(cmd);
                    cmd = ":INST:NSEL 3";
                    this.communicationService.Write(cmd);
                    this.controller.MakeOutputRelayOnOff(true, true);
                    this.MeasurePhaseData(viewModel.OutputSequencerCollectionPhaseC);
                    break;
                default:
                    break;
            }
            
            // These options run however MeasurePhaseData returned: after a full run, an abort, a
            // stop on the first failing step, or a caught exception. Options are found by exact
            // Text, so these strings must match the option texts in the view model.
            if (viewModel.EndOfTestOptions.FirstOrDefault(x => x.Text == "Output Off").IsChecked)
            {
                this.controller.MakeOutputRelayOnOff(false, true);
            }

            // Save opens its dialog on the UI thread from this worker, and cancelling skips the
            // save. Print Report is handled inside MeasurePhaseData, so the report is built before
            // the output is switched off and before the data is saved.
            if (viewModel.EndOfTestOptions.FirstOrDefault(x => x.Text == "Save Data").IsChecked)
            {
                this.SaveSequenceData();
            }            
            // The busy state is cleared and Sequence Completed is shown even after an abort or a
            // stop on failure.
            Application.Current.Dispatcher.Invoke(() =>
            {
                DeviceContext.Instance.IsDeviceBusy = false;
                this.controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy");
                viewModel.IsSequenceNotRunning = true;
                viewModel.MessageText = "Sequence Completed...";
            }, DispatcherPriority.Send);
        }

      
        /// <summary>
        /// Shows a per-second countdown while the worker dwells. A DispatcherTimer ticks on the
        /// thread that created it, so MeasurePhaseData calls this inside Dispatcher.Invoke. The
        /// timer only updates the text through ts. The worker's own Sleep loop sets how long a step
        /// actually lasts.
        /// </summary>
        private void Countdown(Int32 count, TimeSpan interval, Action<Int32> ts)
        {
            var dt = new DispatcherTimer();
            dt.Interval = interval;
            // Trace for count 3: the first call shows 3, then the ticks show 2, 1 and 0. The
            // fourth tick finds count at 0 and stops, so the timer lives about four intervals.
            dt.Tick += delegate (object _, EventArgs a)
            {
                // When the timer sees an abort, it also writes abort to the device and marks the
                // sequence as not running. It then stops without calling ts again.
                if (this.isAborted)
                {
                    this.communicationService.Write("abort");
                    viewModel.IsSequenceNotRunning = true;
                    dt.Stop();
                    return;
                }
                if (count-- == 0)
                {
                    dt.Stop();
                    return;
                }
                ts(count);
            };
            // The first call comes before Start, so the full count shows at once instead of after
            // one interval.
            ts(count);
            dt.Start();
        }

        /// <summary>
        /// Writes each enabled phase grid into one file, in the order A, B, C. LoadSequenceData
        /// reads phases back in that order and splits them at lines containing "Dwell(s)", so the
        /// header rows must stay on.
        /// </summary>
        private void SaveSequenceData()
        {
            string format = "seq";
            // The format call builds "Sequencer files (*.seq)|*.seq|All files (*.*)|*.*".
            // FilterIndex is 1-based, so 1 preselects the .seq filter.
            SaveFileDialog dialog = new SaveFileDialog()
            {
                DefaultExt = format,
                Filter = string.Format("{1} files (*.{0})|*.{0}|All files (*.*)|*.*", format, "Sequencer"),
                FilterIndex = 1
            };

            // Cancelling the dialog writes nothing. The dialog and the grid export touch UI
            // elements, so they run on the dispatcher. This method can be reached from the worker
            // thread through MeasureData.
            if (Application.Current.Dispatcher.Invoke(() => dialog.ShowDialog()).GetValueOrDefault() == true)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    // OpenFile on a SaveFileDialog creates or truncates the chosen file. Each
                    // enabled grid then appends to the same stream with its own header row, and
                    // the using block closes the file after the last export.
                    using (Stream stream = dialog.OpenFile())
                    {
                        // Only enabled phases are written. A three-phase file holds three
                        // sections, a two-phase file holds A then C, and a single-phase file holds
                        // A only.
                        if (viewModel.IsPhaseAEnabled)
                        {
                            view.GridPhaseA.Export(stream, new GridViewExportOptions()
                            {
                                Format = ExportFormat.Text,
                                ShowColumnHeaders = true,
                                ShowColumnFooters = false,
                                ShowGroupFooters = false,
                            });
                        }
                        if (viewModel.IsPhaseBEnabled)
                        {
                            view.GridPhaseB.Export(stream, new GridViewExportOptions()
                            {
                                Format = ExportFormat.Text,
                                ShowColumnHeaders = true,
                                ShowColumnFooters = false,
                                ShowGroupFooters = false,
                            });
                        }
                        if (viewModel.IsPhaseCEnabled)
                        {
                            view.GridPhaseC.Export(stream, new GridViewExportOptions()
                            {
                                Format = ExportFormat.Text,
                                ShowColumnHeaders = true,
                                ShowColumnFooters = false,
                                ShowGroupFooters = false,
                            });
                        }
                    }                    
                });
            }
        }
        /// <summary>
        /// Replaces all three phase lists with the contents of a .seq file. The first line is a
        /// header. Data rows follow, and each later line containing "Dwell(s)" starts the next phase:
        /// first A, then B (C in two-phase mode), then C. Phase C takes every remaining line.
        /// </summary>
        private void LoadSequenceData()
        {
            string line;
            string format = "seq";
            OpenFileDialog dialog = new OpenFileDialog()
            {
                DefaultExt = format,
                Filter = string.Format("{1} files (*.{0})|*.{0}|All files (*.*)|*.*", format, "Sequencer"),
                FilterIndex = 1
            };
            
            // Cancelling changes nothing. After OK, all three lists are cleared, even for phases
            // the file does not contain, and those lists stay empty.
            if (dialog.ShowDialog().GetValueOrDefault() == true)
            {
                viewModel.OutputSequencerCollectionPhaseA.Clear();
                viewModel.OutputSequencerCollectionPhaseB.Clear();
                viewModel.OutputSequencerCollectionPhaseC.Clear();         
                
                // ReadLine returns null at the end of the file, and each loop below ends on that
                // null.
                StreamReader file = new StreamReader(dialog.FileName);
                line = file.ReadLine();
                
                // An empty file leaves all three lists empty.
                if (line != null)
                {
                    // In DC mode, a header with an F(Hz) column means the file was saved in AC
                    // mode. It is rejected with an alert, and the lists stay cleared. In AC mode a
                    // DC file is accepted, and UpdateSequenceData gives its rows frequency 0.
                    if (DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.DC)
                    {
                        if (line.Contains("F(Hz)"))
                        {
                            RadWindow.Alert(new DialogParameters
                            {
                                Content = "Invalid Sequence file",
                                Owner = Application.Current.MainWindow
                            });
                            return;
                        }
                    }                   
                    line = file.ReadLine();
                    while (line != null && !line.Contains("Dwell(s)"))
                    {
                        // Invoke blocks until the step is added. So the captured line variable
                        // still holds this row when the lambda runs, before the next ReadLine
                        // replaces it.
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            this.UpdateSequenceData(line, viewModel.OutputSequencerCollectionPhaseA);
                        });
                        line = file.ReadLine();
                    }
                    // Skips the header that ended the first section. A null here means the file
                    // held only one section.
                    line = file.ReadLine();
                    if (line != null)
                    {
                        while (line != null && !line.Contains("Dwell(s)"))
                        {
                            Application.Current.Dispatcher.Invoke(() =>
                            {
                                // In two-phase mode the second section is phase C's.
                                this.UpdateSequenceData(line, !viewModel.IsPhaseBEnabled && viewModel.IsPhaseCEnabled ? viewModel.OutputSequencerCollectionPhaseC : viewModel.OutputSequencerCollectionPhaseB);
                            });
                            line = file.ReadLine();
                        }
                        // Skips the header that ended the second section, so only data rows reach
                        // phase C.
                        line = file.ReadLine();
                        if (line != null)
                        {
                            while (line != null)
                            {
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    this.UpdateSequenceData(line, viewModel.OutputSequencerCollectionPhaseC);
                                });
                                line = file.ReadLine();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Parses one tab-separated row into a step. Quotes and backslashes are stripped first. The
        /// fields are read by fixed position 0 to 23, so the column order must match the saved grid
        /// layout exactly; for example, position 18 is PowerFactorHigh and position 21 is
        /// PowerHigh. A row with fewer than 23 fields, or a field that is not a number, throws.
        /// OpenCommandHandler reports that as a load error.
        /// </summary>
        private void UpdateSequenceData(string line, ObservableCollectionEx<OutputSequencerStep> steps)
        {
            // Removing quote marks means a field saved as "12.5" with its quotes is read as 12.5.
            line = line.Replace("\"", "");
            line = line.Replace("\\", "");
            // StringSplitOptions.None keeps empty fields. Two tabs in a row still take a position,
            // so the later fields keep their indices.
            string[] strLine = line.Split(new string[] { "\t" }, StringSplitOptions.None);
            // A DC sequence is saved without the frequency column; its steps get frequency 0.
            if (strLine.Length == 23)
            {
                // For example, a 23-field DC row becomes 24 fields with "0" in front, so index 1
                // is the voltage, as in an AC row. A 24-field row is used as it is.
                strLine = new[] { "0" }.Concat(strLine).ToArray();
            }

            // Measured values and the two status texts are read back too, so a loaded file shows
            // the results it was saved with.
            steps.Add(new OutputSequencerStep()
            {
                FrequencyProgrammed = Convert.ToDouble(strLine[0], CultureInfo.InvariantCulture),
                VoltProgrammaed = Convert.ToDouble(strLine[1], CultureInfo.InvariantCulture),
                CurrentLimitProgrammed = Convert.ToDouble(strLine[2], CultureInfo.InvariantCulture),
                DwellTime = Convert.ToDouble(strLine[3], CultureInfo.InvariantCulture),
                FreqLimitLow = Convert.ToDouble(strLine[4], CultureInfo.InvariantCulture),
                FreqMeasured = Convert.ToDouble(strLine[5], CultureInfo.InvariantCulture),
                FreqLimitHigh = Convert.ToDouble(strLine[6], CultureInfo.InvariantCulture),
                VoltLimitLow = Convert.ToDouble(strLine[7], CultureInfo.InvariantCulture),
                VoltMeasured = Convert.ToDouble(strLine[8], CultureInfo.InvariantCulture),
                VoltLimitHigh = Convert.ToDouble(strLine[9], CultureInfo.InvariantCulture),
                CurrentLimitLow = Convert.ToDouble(strLine[10], CultureInfo.InvariantCulture),
                CurrentMeasured = Convert.ToDouble(strLine[11], CultureInfo.InvariantCulture),
                CurrentLimitHigh = Convert.ToDouble(strLine[12], CultureInfo.InvariantCulture),
                CurrentPeakLow = Convert.ToDouble(strLine[13], CultureInfo.InvariantCulture),
                CurrentPeakMeasured = Convert.ToDouble(strLine[14], CultureInfo.InvariantCulture),
                CurrentPeakHigh = Convert.ToDouble(strLine[15], CultureInfo.InvariantCulture),
                PowerLow = Convert.ToDouble(strLine[16], CultureInfo.InvariantCulture),
                PowerMeasured = Convert.ToDouble(strLine[17], CultureInfo.InvariantCulture),
                PowerFactorHigh = Convert.ToDouble(strLine[18], CultureInfo.InvariantCulture),
                PowerFactorLow = Convert.ToDouble(strLine[19], CultureInfo.InvariantCulture),
                PowerFactorMeasured = Convert.ToDouble(strLine[20], CultureInfo.InvariantCulture),
                PowerHigh = Convert.ToDouble(strLine[21], CultureInfo.InvariantCulture),
                LowLimitStatus = strLine[22],
                HighLimitStatus = strLine[23]
            });
        }

        /// <summary>
        /// Runs every step of one phase in order, in repeated passes while loop mode stays ticked.
        /// For each step it starts the countdown, adjusts the voltage range if enabled, writes the
        /// setpoints and waits out the dwell. It then reads frequency (AC only), voltage, current,
        /// peak current, power and power factor, and compares each with its limits. Any exception
        /// ends the run with no message and no report, and MeasureData then carries on with the
        /// end-of-test options.
        /// </summary>
        private void MeasurePhaseData(ObservableCollectionEx<OutputSequencerStep> OutputSequencerCollection)
        {
            try
            {
                string setValue = string.Empty;
                ReadOperationResult result;
                int j;
                // Auto range and Print Report are read once per run. Loop mode is read again after
                // each pass.
                bool isLoopMode = viewModel.ExecutionOptions.FirstOrDefault(x => x.Text == "Run in Loop Mode").IsChecked;
                bool isAutoRangeChange = viewModel.ExecutionOptions.FirstOrDefault(x => x.Text == "Auto Vrange change").IsChecked;
                bool isPrintReport = viewModel.EndOfTestOptions.FirstOrDefault(x => x.Text == "Print Report").IsChecked;
                do
                {                      
                    // Count is tested on every iteration, so steps added or removed in the grid
                    // during a run change how many steps run.
                    for (int row = 0; row < OutputSequencerCollection.Count; row++)
                    {
                        // Each abort check between stages does the same thing. It sends abort to
                        // the device, clears the flag so the next run starts clean, marks the
                        // sequence as not running and returns without the report.
                        if (this.isAborted)
                        {
                            this.communicationService.Write("abort");
                            this.isAborted = false;
                            viewModel.IsSequenceNotRunning = true;
                            return;
                        }

                        // The dwell text is taken before the dispatch, so the message shows the
                        // value as typed, for example 2.7.
                        string strDwell = OutputSequencerCollection[row].DwellTime.ToString();
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            // The list can change on the UI thread between the loop test and this
                            // dispatched call, so the index is checked again before the step is
                            // read.
                            if (row < OutputSequencerCollection.Count)
                            {
                                // Convert.ToInt32 rounds to the nearest whole number, and ties go
                                // to the even one: 2.5 gives 2 and 2.7 gives 3. The dwell loop
                                // below uses the same conversion, so the countdown and the real
                                // wait agree.
                                this.Countdown(Convert.ToInt32(OutputSequencerCollection[row].DwellTime), TimeSpan.FromSeconds(1),
                                    new Action<Int32>(cur => viewModel.MessageText = "Executing " + cur + " of " + strDwell + " second(s) of step " + (row + 1) + "   "));
                            }
                        });

                        if (this.isAborted)
                        {
                            this.communicationService.Write("abort");
                            this.isAborted = false;
                            viewModel.IsSequenceNotRunning = true;
                            return;
                        }
                        if (isAutoRangeChange)
                        {
                            // check Vrange 
                            setValue = "VOLT:RANG?";
                            result = this.communicationService.Read(setValue);

                            if (OutputSequencerCollection[row].VoltProgrammaed > Convert.ToDouble(result.DeviceValue, CultureInfo.InvariantCulture))
                            {
                                this.controller.MakeOutputRelayOnOff(false, true);
                                Options<VoltageRangeMode> high = ((SteadyStateControlViewModel)this.controller.ViewModels.FirstOrDefault(x => x is SteadyStateControlViewModel)).VoltageRanges.FirstOrDefault(x => x.Value == VoltageRangeMode.HIGH);
                                setValue = "VOLT:RANG " + high.Text;
                                this.communicationService.Write(setValue);
                                this.controller.MakeOutputRelayOnOff(true, true);
                            }
                        }
                        if (this.isAborted)
                        {
                            this.communicationService.Write("abort");
                            this.isAborted = false;
                            viewModel.IsSequenceNotRunning = true;
                            return;
                        }
                        // write programed values
                        if (DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.DC)
                        {
                            setValue = "VOLT:DC " + OutputSequencerCollection[row].VoltProgrammaed.ToString(CultureInfo.InvariantCulture) + ";:CURR " + OutputSequencerCollection[row].CurrentLimitProgrammed.ToString(CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            setValue = "FREQ " + OutputSequencerCollection[row].FrequencyProgrammed.ToString(CultureInfo.InvariantCulture) + ";:VOLT:AC " + OutputSequencerCollection[row].VoltProgrammaed.ToString(CultureInfo.InvariantCulture) + ";:CURR " + OutputSequencerCollection[row].CurrentLimitProgrammed.ToString(CultureInfo.InvariantCulture);
                        }
                        // For example, an AC step with 60 Hz, 120 V and 5 A sends "FREQ
                        // 60;:VOLT:AC 120;:CURR 5", and a DC step with 24 V and 2 A sends "VOLT:DC
                        // 24;:CURR 2". The invariant culture keeps a dot as the decimal separator,
                        // and the semicolons send all setpoints in one write.
                        this.communicationService.Write(setValue);
                        if (this.isAborted)
                        {
                            this.communicationService.Write("abort");
                            this.isAborted = false;
                            viewModel.IsSequenceNotRunning = true;
                            return;
                        }
                        // Waits in whole seconds and checks the abort flag before each sleep, so
                        // an abort is seen within about a second. DwellTime 2.7 gives three
                        // sleeps, and a DwellTime of 0 or less skips the wait.
                        for (j = 0; !this.isAborted; j++)
                        {
                            if (j >= Convert.ToInt32(OutputSequencerCollection[row].DwellTime))
                            {
                                break;
                            }
                            System.Threading.Thread.Sleep(1000);
                        }
                        if (this.isAborted)
                        {
                            this.communicationService.Write("abort");
                            this.isAborted = false;
                            viewModel.IsSequenceNotRunning = true;
                            return;
                        }
                        // Both statuses start as PASS for each step. Any reading below its low
                        // limit sets LowLimitStatus to FAIL, and any reading above its high limit
                        // sets HighLimitStatus to FAIL. No later check sets PASS again, so one
                        // breach decides the step. The separate IsValid flags show which quantity
                        // failed.
                        OutputSequencerCollection[row].LowLimitStatus = "PASS";
                        OutputSequencerCollection[row].HighLimitStatus = "PASS";
                        // In DC mode no frequency is read. FreqMeasured keeps its cleared value,
                        // and IsValidFreqLimit is left as it was.
                        if (DeviceContext.Instance.SteadyState.VoltageMode.Value != VoltageMode.DC)
                        {
                            setValue = "MEAS:FREQ?";
                            result = this.communicationService.Read(setValue);
                            double freqmeas;
                            // A reply that does not parse leaves the value at 0, which is then
                            // compared like a real reading. With FreqLimitLow at 59, a failed read
                            // gives 0 and sets LowLimitStatus to FAIL.
                            double.TryParse(result.DeviceValue, NumberStyles.Float, CultureInfo.InvariantCulture, out freqmeas);
                            OutputSequencerCollection[row].FreqMeasured = freqmeas;
                            OutputSequencerCollection[row].IsValidFreqLimit = true;

                            if (OutputSequencerCollection[row].FreqMeasured < OutputSequencerCollection[row].FreqLimitLow)
                            {
                                OutputSequencerCollection[row].LowLimitStatus = "FAIL";
                                OutputSequencerCollection[row].IsValidFreqLimit = false;
                            }

                            if (OutputSequencerCollection[row].FreqMeasured > OutputSequencerCollection[row].FreqLimitHigh)
                            {
                                OutputSequencerCollection[row].HighLimitStatus = "FAIL";
                                OutputSequencerCollection[row].IsValidFreqLimit = false;
                            }
                        }                                             
                        if (this.isAborted)
                        {
                            this.communicationService.Write("abort");
                            this.isAborted = false;
                            viewModel.IsSequenceNotRunning = true;
                            return;
                        }

                        // voltage
                        if (DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.DC)
                        {
                            setValue = "MEAS:VOLT:DC?";
                        }
                        else
                        {
                            setValue = "MEAS:VOLT:AC?";
                        }
                        // Voltage, current and power choose their DC or AC query from the device
                        // mode at the time of each step.
                        result = this.communicationService.Read(setValue);
                        double voltmeas;
                        double.TryParse(result.DeviceValue, NumberStyles.Float, CultureInfo.InvariantCulture, out voltmeas);
                        OutputSequencerCollection[row].VoltMeasured = voltmeas;
                        OutputSequencerCollection[row].IsValidVoltLimit = true;

                        if (OutputSequencerCollection[row].VoltMeasured < OutputSequencerCollection[row].VoltLimitLow)
                        {
                            OutputSequencerCollection[row].LowLimitStatus = "FAIL";
                            OutputSequencerCollection[row].IsValidVoltLimit = false;
                        }

                        if (OutputSequencerCollection[row].VoltMeasured > OutputSequencerCollection[row].VoltLimitHigh)
                        {
                            OutputSequencerCollection[row].HighLimitStatus = "FAIL";
                            OutputSequencerCollection[row].IsValidVoltLimit = false;
                        }
                        if (this.isAborted)
                        {
                            this.communicationService.Write("abort");
                            this.isAborted = false;
                            viewModel.IsSequenceNotRunning = true;
                            return;
                        }

                        // current
                        if (DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.DC)
                        {
                            setValue = "MEAS:CURR:DC?";
                        }
                        else
                        {
                            setValue = "MEAS:CURR:AC?";
                        }
                        result = this.communicationService.Read(setValue);
                        double currmeas;
                        double.TryParse(result.DeviceValue, NumberStyles.Float, CultureInfo.InvariantCulture, out currmeas);
                        OutputSequencerCollection[row].CurrentMeasured = currmeas;
                        OutputSequencerCollection[row].IsValidCurrentLimit = true;
                        if (OutputSequencerCollection[row].CurrentMeasured < OutputSequencerCollection[row].CurrentLimitLow)
                        {
                            OutputSequencerCollection[row].LowLimitStatus = "FAIL";
                            OutputSequencerCollection[row].IsValidCurrentLimit = false;
                        }
                        if (OutputSequencerCollection[row].CurrentMeasured > OutputSequencerCollection[row].CurrentLimitHigh)
                        {
                            OutputSequencerCollection[row].HighLimitStatus = "FAIL";
                            OutputSequencerCollection[row].IsValidCurrentLimit = false;
                        }
                        if (this.isAborted)
                        {
                            this.communicationService.Write("abort");
                            this.isAborted = false;
                            viewModel.IsSequenceNotRunning = true;
                            return;
                        }
                        // current peak
                        setValue = "MEAS:CURR:AMPL:MAX?";
                        // The peak current query is the same in both voltage modes.
                        result = this.communicationService.Read(setValue);
                        double currpeakmeas;
                        double.TryParse(result.DeviceValue, NumberStyles.Float, CultureInfo.InvariantCulture, out currpeakmeas);
                        OutputSequencerCollection[row].CurrentPeakMeasured = currpeakmeas;
                        OutputSequencerCollection[row].IsValidCurrentPeakLimit = true;
                        if (OutputSequencerCollection[row].CurrentPeakMeasured < OutputSequencerCollection[row].CurrentPeakLow)
                        {
                            OutputSequencerCollection[row].LowLimitStatus = "FAIL";
                            OutputSequencerCollection[row].IsValidCurrentPeakLimit = false;
                        }
                        if (OutputSequencerCollection[row].CurrentPeakMeasured > OutputSequencerCollection[row].CurrentPeakHigh)
                        {
                            OutputSequencerCollection[row].HighLimitStatus = "FAIL";
                            OutputSequencerCollection[row].IsValidCurrentPeakLimit = false;
                        }
                        if (this.isAborted)
                        {
                            this.communicationService.Write("abort");
                            this.isAborted = false;
                            viewModel.IsSequenceNotRunning = true;
                            return;
                        }
                        // power
                        if (DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.DC)
                        {
                            setValue = "MEAS:POW:DC?";
                        }
                        else
                        {
                            setValue = "MEAS:POW:AC?";
                        }
                        result = this.communicationService.Read(setValue);
                        double powmeas;
                        double.TryParse(result.DeviceValue, NumberStyles.Float, CultureInfo.InvariantCulture, out powmeas);
                        OutputSequencerCollection[row].PowerMeasured = powmeas;
                        OutputSequencerCollection[row].IsValidPowerLimit = true;
                        if (OutputSequencerCollection[row].PowerMeasured < OutputSequencerCollection[row].PowerLow)
                        {
                            OutputSequencerCollection[row].LowLimitStatus = "FAIL";
                            OutputSequencerCollection[row].IsValidPowerLimit = false;
                        }
                        if (OutputSequencerCollection[row].PowerMeasured > OutputSequencerCollection[row].PowerHigh)
                        {
                            OutputSequencerCollection[row].HighLimitStatus = "FAIL";
                            OutputSequencerCollection[row].IsValidPowerLimit = false;
                        }
                        if (this.isAborted)
                        {
                            this.communicationService.Write("abort");
                            this.isAborted = false;
                            viewModel.IsSequenceNotRunning = true;
                            return;
                        }
                        // Power factor
                        setValue = "MEAS:POW:AC:PFAC?";
                        // The power factor uses the AC query even in DC mode.
                        result = this.communicationService.Read(setValue);
                        double pfmeas;
                        double.TryParse(result.DeviceValue, NumberStyles.Float, CultureInfo.InvariantCulture, out pfmeas);
                        OutputSequencerCollection[row].PowerFactorMeasured = pfmeas;
                        OutputSequencerCollection[row].IsValidPowerFactorLimit = true;
                        if (OutputSequencerCollection[row].PowerFactorMeasured < OutputSequencerCollection[row].PowerFactorLow)
                        {
                            OutputSequencerCollection[row].LowLimitStatus = "FAIL";
                            OutputSequencerCollection[row].IsValidPowerFactorLimit = false;
                        }
                        if (OutputSequencerCollection[row].PowerFactorMeasured > OutputSequencerCollection[row].PowerFactorHigh)
                        {
                            OutputSequencerCollection[row].HighLimitStatus = "FAIL";
                            OutputSequencerCollection[row].IsValidPowerFactorLimit = false;
                        }
                        // With this option, the first step with any FAIL ends the run at once. The
                        // remaining steps, further loop passes and the report are skipped, and
                        // MeasureData still applies the end-of-test options.
                        if (viewModel.ExecutionOptions.FirstOrDefault(x => x.Text == "Abort Test on any Fail").IsChecked)
                        {
                            if (OutputSequencerCollection[row].LowLimitStatus == "FAIL" || OutputSequencerCollection[row].HighLimitStatus == "FAIL")
                            {
                                return;
                            }
                        }
                    }

                    // Reading the option again means unticking loop mode during a run ends it
                    // after the current pass. Only an abort stops a run in the middle of a pass.
                    isLoopMode = viewModel.ExecutionOptions.FirstOrDefault(x => x.Text == "Run in Loop Mode").IsChecked;
                } while (isLoopMode);

                // The report is printed only when every pass finished without an abort, a stop on
                // failure or an exception.
                if (isPrintReport)
                {
                    this.PrintReport();
                }
            }
            catch (Exception)
            {
            }
        }

        private bool CanAbortCommandHandler(string commandArgument)
        {
            return true;
        }

        /// <summary>
        /// Only sets the flag, from a pool thread. A running sequence notices it at its next check,
        /// which may wait until a device read in progress returns. If no sequence is running, the
        /// flag stays set until the next MeasureData clears it.
        /// </summary>
        private async void AbortCommandHandler(string commandArgument)
        {
            await Task.Run(() =>
            {
                this.AbortMeasureData();
            });
        }

        private void AbortMeasureData()
        {
            this.isAborted = true;
        }

        private bool CanAddStepCommandHandler(string commandArgument)
        {
            return true;
        }

        /// <summary>
        /// Inserts a blank step after the selected row of the active tab. With no selection, the
        /// new step goes at position 1, after the first row, or first in an empty grid.
        /// </summary>
        private void AddStepCommandHandler(string commandArgument)
        {
            switch (viewModel.SelectedTabIndex)
            {
                case 0:
                    int indexA = 0;
                    if (view.GridPhaseA.SelectedItem as OutputSequencerStep != null)
                    {
                        // IndexOf returns -1 when the selected item is not in this list, so the
                        // new step then goes first. For example, a selection at index 2 of five
                        // rows puts the new step at index 3.
                        indexA = viewModel.OutputSequencerCollectionPhaseA.IndexOf(view.GridPhaseA.SelectedItem as OutputSequencerStep);
                    }
                    // Math.Min keeps the position within 0..Count. With an empty list and no
                    // selection, position 1 becomes 0.
                    viewModel.OutputSequencerCollectionPhaseA.Insert(Math.Min(indexA + 1, viewModel.OutputSequencerCollectionPhaseA.Count), new OutputSequencerStep());
                    break;
                case 1:
                    int indexB = 0;
                    if (view.GridPhaseB.SelectedItem as OutputSequencerStep != null)
                    {
                        indexB = viewModel.OutputSequencerCollectionPhaseB.IndexOf(view.GridPhaseB.SelectedItem as OutputSequencerStep);
                    }
                    viewModel.OutputSequencerCollectionPhaseB.Insert(Math.Min(indexB + 1, viewModel.OutputSequencerCollectionPhaseB.Count), new OutputSequencerStep());
                    break;
                case 2:
                    int indexC = 0;
                    if (view.GridPhaseC.SelectedItem as OutputSequencerStep != null)
                    {
                        indexC = viewModel.OutputSequencerCollectionPhaseC.IndexOf(view.GridPhaseC.SelectedItem as OutputSequencerStep);
                    }
                    viewModel.OutputSequencerCollectionPhaseC.Insert(Math.Min(indexC + 1, viewModel.OutputSequencerCollectionPhaseC.Count), new OutputSequencerStep());
                    break;
                default:
                    break;
            }            
        }

        private bool CanDeleteStepCommandHandler(string commandArgument)
        {
            return true;
        }

        /// <summary>
        /// Removes the step holding the current cell of the active tab, which can differ from the
        /// selected row. If the current cell's item is not a step in that list, nothing is removed.
        /// Removing the last step leaves an empty grid, and a run on it performs no steps.
        /// </summary>
        private void DeleteStepCommandHandler(string commandArgument)
        {
            switch (viewModel.SelectedTabIndex)
            {
                case 0:
                    if (viewModel.OutputSequencerCollectionPhaseA.Contains(view.GridPhaseA.CurrentCellInfo.Item as OutputSequencerStep))
                    {
                        viewModel.OutputSequencerCollectionPhaseA.Remove(view.GridPhaseA.CurrentCellInfo.Item as OutputSequencerStep);
                    }
                    break;
                case 1:
                    if (viewModel.OutputSequencerCollectionPhaseB.Contains(view.GridPhaseB.CurrentCellInfo.Item as OutputSequencerStep))
                    {
                        viewModel.OutputSequencerCollectionPhaseB.Remove(view.GridPhaseB.CurrentCellInfo.Item as OutputSequencerStep);
                    }
                    break;
                case 2:
                    if (viewModel.OutputSequencerCollectionPhaseC.Contains(view.GridPhaseC.CurrentCellInfo.Item as OutputSequencerStep))
                    {
                        viewModel.OutputSequencerCollectionPhaseC.Remove(view.GridPhaseC.CurrentCellInfo.Item as OutputSequencerStep);
                    }
                    break;
                default:
                    break;
            }            
        }

        private bool CanClearMeasDataCommandHandler(string commandArgument)
        {
            return true;
        }

        /// <summary>
        /// The answer arrives later in OnConfirmationClearTransientWindowClosed, so this method
        /// returns before the user chooses.
        /// </summary>
        private void ClearMeasDataCommandHandler(string commandArgument)
        {
            string msg = "Are you sure you want to clear the measurement data?";
            DialogParameters parameters = new DialogParameters
            {
                Content = msg,
                OkButtonContent = "Yes",
                CancelButtonContent = "No",
            };
            parameters.Closed += OnConfirmationClearTransientWindowClosed;
            parameters.Owner = Application.Current.MainWindow;
            RadWindow.Confirm(parameters);
        }

        private void OnConfirmationClearTransientWindowClosed(object sender, WindowClosedEventArgs e)
        {
            // DialogResult is a nullable bool. Only Yes (true) clears the data; No or closing the
            // window keeps it.
            if (e.DialogResult == true)
            {
                this.ClearMeasurementData();
            }
        }

        /// <summary>
        /// Clears results on the active tab only. Measured values go to 0, every IsValid flag goes
        /// to true and both statuses become empty. Programmed values, limits and dwell times stay.
        /// Called after a confirmed clear and at the start of every run.
        /// </summary>
        private void ClearMeasurementData()
        {
            switch (viewModel.SelectedTabIndex)
            {
                case 0:
                    foreach (OutputSequencerStep step in viewModel.OutputSequencerCollectionPhaseA)
                    {
                        step.CurrentMeasured = 0;
                        step.IsValidCurrentLimit = true;
                        step.VoltMeasured = 0;
                        step.IsValidVoltLimit = true;
                        step.FreqMeasured = 0;
                        step.IsValidFreqLimit = true;
                        step.CurrentPeakMeasured = 0;
                        step.IsValidCurrentPeakLimit = true;
                        step.PowerFactorMeasured = 0;
                        step.IsValidPowerFactorLimit = true;
                        step.PowerMeasured = 0;
                        step.IsValidPowerLimit = true;
                        step.HighLimitStatus = string.Empty;
                        step.LowLimitStatus = string.Empty;
                    }
                    break;
                case 1:
                    foreach (OutputSequencerStep step in viewModel.OutputSequencerCollectionPhaseB)
                    {
                        step.CurrentMeasured = 0;
                        step.IsValidCurrentLimit = true;
                        step.VoltMeasured = 0;
                        step.IsValidVoltLimit = true;
                        step.FreqMeasured = 0;
                        step.IsValidFreqLimit = true;
                        step.CurrentPeakMeasured = 0;
                        step.IsValidCurrentPeakLimit = true;
                        step.PowerFactorMeasured = 0;
                        step.IsValidPowerFactorLimit = true;
                        step.PowerMeasured = 0;
                        step.IsValidPowerLimit = true;
                        step.HighLimitStatus = string.Empty;
                        step.LowLimitStatus = string.Empty;
                    }
                    break;
                case 2:
                    foreach (OutputSequencerStep step in viewModel.OutputSequencerCollectionPhaseC)
                    {
                        step.CurrentMeasured = 0;
                        step.IsValidCurrentLimit = true;
                        step.VoltMeasured = 0;
                        step.IsValidVoltLimit = true;
                        step.FreqMeasured = 0;
                        step.IsValidFreqLimit = true;
                        step.CurrentPeakMeasured = 0;
                        step.IsValidCurrentPeakLimit = true;
                        step.PowerFactorMeasured = 0;
                        step.IsValidPowerFactorLimit = true;
                        step.PowerMeasured = 0;
                        step.IsValidPowerLimit = true;
                        step.HighLimitStatus = string.Empty;
                        step.LowLimitStatus = string.Empty;
                    }
                    break;
                default:
                    break;
            }
           
        }

        private bool CanOpenCommandHandler(string commandArgument)
        {
            return true;
        }

        private void OpenCommandHandler(string commandArgument)
        {
            try
            {
                // Any exception while loading ends the load with one alert. This covers an
                // unreadable file, a row with too few fields or a field that is not a number. Rows
                // added before the failure stay in the lists.
                this.LoadSequenceData();
            }
            catch (Exception)
            {
                RadWindow.Alert(new DialogParameters
                {
                    Content = "Error loading sequence file",
                    Owner = Application.Current.MainWindow
                });
            }
        }

        private bool CanSaveCommandHandler(string commandArgument)
        {
            return true;
        }

        /// <summary>
        /// Runs on the UI thread, so the Dispatcher.Invoke calls inside SaveSequenceData run inline
        /// here.
        /// </summary>
        private void SaveCommandHandler(string commandArgument)
        {
            this.SaveSequenceData();
        }

        /// <summary>
        /// PrintReport does all its work through the dispatcher, so the pool thread only waits for
        /// it to finish.
        /// </summary>
        private async void OnPrintCommand(string commandParamter)
        {
            await Task.Run(() =>
            {
                this.PrintReport();
            });
        }

        private bool CanOnPrintCommandHandler(string commandArgument)
        {
            return true;
        }

        /// <summary>
        /// Builds a new report on each call and shows it in the view's report viewer, after
        /// switching to the report tab. Pages are set to A3 landscape.
        /// </summary>
        private void PrintReport()
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                view.tabReport.IsSelected = true;
                this.outputSequencerReport = new OutputSeqReport();
                ObjectDataSource objectDataSourceDetail = new ObjectDataSource();

                this.outputSequencerReport.PageSettings.Landscape = true;
                this.outputSequencerReport.PageSettings.PaperKind = PaperKind.A3;
                
                // Header values are read from the device context when the report is built, not
                // when the sequence was measured.
                viewModel.OutputSeqReportSource.OutputFreq = DeviceContext.Instance.SteadyState.Frequency.CurrentValue;
                viewModel.OutputSeqReportSource.Model = DeviceContext.Instance.DeviceInfo.Model;

                viewModel.OutputSeqReportSource.VoltageRange = Convert.ToDouble(DeviceContext.Instance.SteadyState.VoltageRangeMode.Text, CultureInfo.InvariantCulture);
                viewModel.OutputSeqReportSource.SerialNo = DeviceContext.Instance.DeviceInfo.SerialNo;
                viewModel.OutputSeqReportSource.VoltMode = DeviceContext.Instance.SteadyState.VoltageMode.Value.ToString(CultureInfo.InvariantCulture);
                viewModel.OutputSeqReportSource.TestedBy = viewModel.TestedBy;
                viewModel.OutputSeqReportSource.EUT = viewModel.EUT;
                viewModel.OutputSeqReportSource.Comment = viewModel.Comment;
                RadTabItem item = (RadTabItem)view.radTab.SelectedItem;
                viewModel.OutputSeqReportSource.Phase = item.Header.ToString();

                // A tab index outside 0..2 leaves the step collection from the previous report in
                // place.
                switch (viewModel.SelectedTabIndex)
                {
                    case 0:
                        viewModel.OutputSeqReportSource.OutputSequencerReportCollection = viewModel.OutputSequencerCollectionPhaseA;
                        break;
                    case 1:
                        viewModel.OutputSeqReportSource.OutputSequencerReportCollection = viewModel.OutputSequencerCollectionPhaseB;
                        break;
                    case 2:
                        viewModel.OutputSeqReportSource.OutputSequencerReportCollection = viewModel.OutputSequencerCollectionPhaseC;
                        break;
                    default:
                        break;
                }
               
                // The report binds to a list holding one record. ViewModel returns the same static
                // view model used above.
                objectDataSourceDetail.DataSource = new List<OutputSequencerReportSource> { this.ViewModel.OutputSeqReportSource } ;
                this.outputSequencerReport.DataSource = objectDataSourceDetail;
                InstanceReportSource instanceReportSource = new InstanceReportSource();
                instanceReportSource.ReportDocument = this.outputSequencerReport;
                view.ReportViewer1.ReportSource = instanceReportSource;
                view.ReportViewer1.RefreshReport();
            });
        }

        /// <summary>
        /// The private setter would replace the shared view model for the whole class, but the
        /// view's DataContext keeps the object set in the static constructor.
        /// </summary>
        public OutputSeqViewModel ViewModel
        {
            get
            {
                return viewModel;
            }

            private set
            {
                viewModel = value;
            }
        }

        public OutputSeqControl View
        {
            get
            {
                return view;
            }

            private set
            {
                view = value;
            }
        }

        /// <summary>
        /// Returns the class name, "OutputSeqViewController".
        /// </summary>
        public string Name
        {
            get
            {
                return typeof(OutputSeqViewController).Name;
            }
        }

        public string ViewName
        {
            get
            {
                return "Output Sequencer";
            }
        }
    }
}
