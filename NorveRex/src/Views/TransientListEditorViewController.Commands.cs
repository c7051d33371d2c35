/*
 * Runs the transient list editor's commands and reacts to phase and voltage-mode changes.
 * Phase-option changes and voltage-mode messages are handled synchronously on the UI dispatcher.
 * There they show or hide the per-phase Voltage, Current and Function grid columns, tell the
 * waveform view which phase was selected, and set which phase each list row applies to. Run, save,
 * open, read, write, abort and report commands start their work on thread-pool Task objects and
 * return at once. The run keeps a cancellation token source in a field that abort later cancels.
 * Row insert and delete act on the grid's current row and then recompute IsTransientNotRunning
 * from the total dwell time.
 */
namespace NorveRex.Views
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Security.Permissions;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows;
    using NorveRex.Controller;
    using NorveRex.PresentationEntities;
    using NorveRex.PresentationEntities.Enums;
    using NorveRex.PresentationEntities.TransientListItem;
    using PowerSeries.Common.Enums;
    using PowerSeries.Common.Logging;
    using PowerSeries.Services;
    using Telerik.Windows.Controls;
    using Telerik.Windows.Controls.GridView;

    public partial class TransientListEditorViewController
    {
        /// <summary>
        /// Handles a property change on a phase option by acting on that option's checked state.
        /// e.PropertyName is not inspected, so a change to any property of the option repeats the
        /// same updates. The body runs synchronously on the UI dispatcher because it changes grid
        /// columns and row properties. The three phase branches have the same shape and differ only
        /// in the column names and the row flag they set.
        /// </summary>
        private void Phases_ItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                // Columns may not exist yet; without this guard the name lookups below would throw
                // on a null collection.
                if (viewModel.Columns == null)
                {
                    return;
                }

                // Senders that are not phase options are ignored.
                if (sender is OptionItem<Phase>)
                {
                    var phaseItem = sender as OptionItem<Phase>;
                    if (phaseItem.Value == Phase.A)
                    {
                        if (phaseItem.IsChecked)
                        {
                            // In e-load current mode the phase's level column is its Current
                            // column; otherwise it is its Voltage column. Only one of the two is
                            // touched, so the other keeps whatever visibility it had before.
                            if (controller.CheckSequoiaEloadCurrentMode())
                            {
                                viewModel.Columns["CurrentA"].IsVisible = true;
                            }
                            else
                            {
                                viewModel.Columns["VoltageA"].IsVisible = true;
                            }

                            // The Function column is shown only when the advanced option feature
                            // is enabled.
                            if (DeviceContext.Instance.SteadyState.IsAdvOptFeatEnabled)
                            {
                                viewModel.Columns["FunctionA"].IsVisible = true;
                            }

                            // The waveform view is told about the selection before the DC check
                            // below, with true when checked and false when unchecked.
                            viewModel.WaveFormViewController.OnIndividualPhaseSelection(phaseItem.Value, true);
                            // This check runs after the Function column may have been shown, so in
                            // DC mode FunctionA ends hidden whatever the feature flag says.
                            if (DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.Dc)
                            {
                                viewModel.Columns["FunctionA"].IsVisible = false;
                            }

                            if (viewModel.TransientListItems != null)
                            {
                                // Checking A makes A the only applicable phase on every row and
                                // clears B and C. Checking B afterwards therefore leaves rows
                                // applicable to B alone, even while A stays checked.
                                foreach (var t in viewModel.TransientListItems)
                                {
                                    t.IsPhaseAApplicable = true;
                                    t.IsPhaseBApplicable = false;
                                    t.IsPhaseCApplicable = false;
                                }
                            }
                        }
                        else
                        {
                            if (controller.CheckSequoiaEloadCurrentMode())
                            {
                                viewModel.Columns["CurrentA"].IsVisible = false;
                            }
                            else
                            {
                                viewModel.Columns["VoltageA"].IsVisible = false;
                            }

                            // Unchecking hides the Function column whether or not the feature is
                            // enabled.
                            viewModel.Columns["FunctionA"].IsVisible = false;

                            viewModel.WaveFormViewController.OnIndividualPhaseSelection(phaseItem.Value, false);

                            if (viewModel.TransientListItems != null)
                            {
                                // Unchecking a phase clears all three applicability flags on every
                                // row, not only A's.
                                foreach (var t in viewModel.TransientListItems)
                                {
                                    t.IsPhaseAApplicable = false;
                                    t.IsPhaseBApplicable = false;
                                    t.IsPhaseCApplicable = false;
                                }
                            }
                        }
                    }
                    else if (phaseItem.Value == Phase.B)
                    {
                        // Same steps as phase A, using the B columns and the B row flag.
                        if (phaseItem.IsChecked)
                        {
                            if (controller.CheckSequoiaEloadCurrentMode())
                            {
                                viewModel.Columns["CurrentB"].IsVisible = true;
                            }
                            else
                            {
                                viewModel.Columns["VoltageB"].IsVisible = true;
                            }

                            if (DeviceContext.Instance.SteadyState.IsAdvOptFeatEnabled)
                            {
                                viewModel.Columns["FunctionB"].IsVisible = true;
                            }

                            viewModel.WaveFormViewController.OnIndividualPhaseSelection(phaseItem.Value, true);

                            // As for A, DC mode leaves FunctionB hidden even if it was just shown.
                            if (DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.Dc)
                            {
                                viewModel.Columns["FunctionB"].IsVisible = false;
                            }

                            if (viewModel.TransientListItems != null)
                            {
                                foreach (var t in viewModel.TransientListItems)
                                {
                                    t.IsPhaseAApplicable = false;
                                    t.IsPhaseBApplicable = true;
                                    t.IsPhaseCApplicable = false;
                                }
                            }
                        }
                        else
                        {
                            if (controller.CheckSequoiaEloadCurrentMode())
                            {
                                viewModel.Columns["CurrentB"].IsVisible = false;
                            }
                            else
                            {
                                viewModel.Columns["VoltageB"].IsVisible = false;
                            }

                            viewModel.Columns["FunctionB"].IsVisible = false;
                            viewModel.WaveFormViewController.OnIndividualPhaseSelection(phaseItem.Value, false);

                            if (viewModel.TransientListItems != null)
                            {
                                foreach (var t in viewModel.TransientListItems)
                                {
                                    t.IsPhaseAApplicable = false;
                                    t.IsPhaseBApplicable = false;
                                    t.IsPhaseCApplicable = false;
                                }
                            }
                        }
                    }
                    else if (phaseItem.Value == Phase.C)
                    {
                        // Same steps as phase A, using the C columns and the C row flag.
                        if (phaseItem.IsChecked)
                        {
                            if (controller.CheckSequoiaEloadCurrentMode())
                            {
                                viewModel.Columns["CurrentC"].IsVisible = true;
                            }
                            else
                            {
                                viewModel.Columns["VoltageC"].IsVisible = true;
                            }

                            if (DeviceContext.Instance.SteadyState.IsAdvOptFeatEnabled)
                            {
                                viewModel.Columns["FunctionC"].IsVisible = true;
                            }

                            viewModel.WaveFormViewController.OnIndividualPhaseSelection(phaseItem.Value, true);

                            // As for A, DC mode leaves FunctionC hidden even if it was just shown.
                            if (DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.Dc)
                            {
                                viewModel.Columns["FunctionC"].IsVisible = false;
                            }

                            if (viewModel.TransientListItems != null)
                            {
                                foreach (var t in viewModel.TransientListItems)
                                {
                                    t.IsPhaseAApplicable = false;
                                    t.IsPhaseBApplicable = false;
                                    t.IsPhaseCApplicable = true;
                                }
                            }
                        }
                        else
                        {
                            if (controller.CheckSequoiaEloadCurrentMode())
                            {
                                viewModel.Columns["CurrentC"].IsVisible = false;
                            }
                            else
                            {
                                viewModel.Columns["VoltageC"].IsVisible = false;
                            }

                            viewModel.Columns["FunctionC"].IsVisible = false;
                            viewModel.WaveFormViewController.OnIndividualPhaseSelection(phaseItem.Value, false);

                            if (viewModel.TransientListItems != null)
                            {
                                foreach (var t in viewModel.TransientListItems)
                                {
                                    t.IsPhaseAApplicable = false;
                                    t.IsPhaseBApplicable = false;
                                    t.IsPhaseCApplicable = false;
                                }
                            }
                        }
                    }
                }
            });
        }

        /// <summary>
        /// Applies a steady-state voltage-mode message on the UI dispatcher; a null message changes
        /// nothing. DC mode turns off both the frequency flag and the AC-mode flag and hides every
        /// Function column. Any other mode sets AC mode, sets the frequency flag unless e-load
        /// current mode is active, and then rebuilds the Function columns.
        /// </summary>
        private void voltageModes_Selected(SteadyStateVoltageModeMessage message)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (message != null)
                {
                    if (message.VoltageMode.Value == VoltageMode.Dc)
                    {
                        viewModel.IsFrequecySelected = false;
                        viewModel.IsACMode = false;

                        viewModel.Columns["FunctionA"].IsVisible = false;
                        viewModel.Columns["FunctionB"].IsVisible = false;
                        viewModel.Columns["FunctionC"].IsVisible = false;
                    }
                    else
                    {
                        // Outside DC, the frequency flag stays off while e-load current mode is
                        // active.
                        if (this.controller.CheckSequoiaEloadCurrentMode())
                        {
                            viewModel.IsFrequecySelected = false;
                        }
                        else
                        {
                            viewModel.IsFrequecySelected = true;
                        }

                        viewModel.IsACMode = true;

                        // All three Function columns are hidden first and then shown again only
                        // for checked phases, so an unchecked phase does not keep its column.
                        // Example: with A and C checked and the feature enabled, FunctionA and
                        // FunctionC end visible and FunctionB hidden. With the feature off, all
                        // three stay hidden.
                        viewModel.Columns["FunctionA"].IsVisible = false;
                        viewModel.Columns["FunctionB"].IsVisible = false;
                        viewModel.Columns["FunctionC"].IsVisible = false;

                        // ToList takes a snapshot of the checked phases before the loop runs.
                        viewModel.Phases.Where(x => x.IsChecked).ToList().ForEach(phase =>
                        {
                            if (phase.Value == Phase.A)
                            {
                                if (DeviceContext.Instance.SteadyState.IsAdvOptFeatEnabled)
                                {
                                    viewModel.Columns["FunctionA"].IsVisible = true;
                                }
                            }

                            if (phase.Value == Phase.B)
                            {
                                if (DeviceContext.Instance.SteadyState.IsAdvOptFeatEnabled)
                                {
                                    viewModel.Columns["FunctionB"].IsVisible = true;
                                }
                            }

                            if (phase.Value == Phase.C)
                            {
                                if (DeviceContext.Instance.SteadyState.IsAdvOptFeatEnabled)
                                {
                                    viewModel.Columns["FunctionC"].IsVisible = true;
                                }
                            }
                        });
                    }
                }
            });
        }

        #region RUN_TRANSIENT

        /// <summary>
        /// Determines whether this instance can ran transient command handler the specified command argument.
        /// </summary>
        /// <param name="commandArgument">The command argument.</param>
        /// <returns>
        ///   <c>true</c> if this instance can ran transient command handler the specified command argument; otherwise, <c>false</c>.
        /// </returns>
        private bool CanRanTransientCommandHandler(string commandArgument)
        {
            // The command is always allowed; this check never disables it.
            return true;
        }

        /// <summary>
        /// Transient Run Transient
        /// Refreshes the specified comand argument.
        /// </summary>
        /// <param name="commandArgument">The comand argument.</param>
        private void RunTransientCommandHandler(string commandArgument)
        {
            try
            {
                // The flag is cleared before the worker starts, so it is already off when
                // OnRunTransientList begins.
                viewModel.IsTransientNotRunning = false;
                // Each run gets a new token source. AbortTransientCommandHandler cancels whichever
                // source this field holds, so it reaches the latest run.
                runTransientAbortTokenSource = new CancellationTokenSource();
                // Passing the token means a cancel that arrives before the task is scheduled stops
                // it from running at all. Once OnRunTransientList is running, the token does not
                // interrupt the task by itself.
                runTransientTask = new System.Threading.Tasks.Task(this.OnRunTransientList, runTransientAbortTokenSource.Token);
                runTransientTask.Start();
                // The flag is set back when the user declines the run, when the run ends and on
                // abort.
            }
            catch (Exception)
            {
                // Only failures while creating or starting the task land here; exceptions thrown
                // inside OnRunTransientList stay on the task. The status is set to restart before
                // the abort routine runs on this same thread.
                controller.SetFMStatusToRestart();
                OnAbortTransient();
            }
        }
        #endregion

        #region SAVE

        /// <summary>
        /// Determines whether this instance can save command handler the specified command argument.
        /// </summary>
        /// <param name="commandArgument">The command argument.</param>
        /// <returns>
        ///   <c>true</c> if this instance can save command handler the specified command argument; otherwise, <c>false</c>.
        /// </returns>
        private bool CanSaveCommandHandler(string commandArgument)
        {
            // Saving is always allowed by this check.
            return true;
        }

        /// <summary>
        /// Saves the command handler.
        /// </summary>
        /// <param name="commandArgument">The command argument.</param>
        private void SaveCommandHandler(string commandArgument)
        {
            // ExecuteSaveFileDialog runs on a thread-pool task, so this handler returns before
            // saving ends, and any failure inside it stays on the task.
            Task task = new Task(this.ExecuteSaveFileDialog);
            task.Start();
        }
        #endregion

        #region OPEN

        /// <summary>
        /// Determines whether this instance can open command handler the specified command argument.
        /// </summary>
        /// <param name="commandArgument">The command argument.</param>
        /// <returns>
        ///   <c>true</c> if this instance can open command handler the specified command argument; otherwise, <c>false</c>.
        /// </returns>
        private bool CanOpenCommandHandler(string commandArgument)
        {
            // Opening is always allowed by this check.
            return true;
        }

        /// <summary>
        /// Opens the command handler.
        /// </summary>
        /// <param name="commandArgument">The command argument.</param>
        private void OpenCommandHandler(string commandArgument)
        {
            try
            {
                // ExecuteOpenFileDialog runs on a thread-pool task and the handler returns at
                // once.
                Task task = new Task(this.ExecuteOpenFileDialog);
                task.Start();
            }
            catch (Exception exception)
            {
                // The status bar message and the log entry happen only when creating or starting
                // the task throws. Errors inside the dialog routine are not caught here.
                controller.NotifyToStatusBar("Open file failed");
                Logger.Log(exception, exception.Message);
            }
        }
        #endregion

        #region CLEAR

        /// <summary>
        /// Determines whether this instance can clear command handler the specified command argument.
        /// </summary>
        /// <param name="commandArgument">The command argument.</param>
        /// <returns>
        ///   <c>true</c> if this instance can clear command handler the specified command argument; otherwise, <c>false</c>.
        /// </returns>
        private bool CanInsertAboveCommandHandler(TransientListItem commandArgument)
        {
            // Insert above, insert below, delete and clear are always allowed by these checks.
            return true;
        }

        private bool CanInsertBelowCommandHandler(TransientListItem commandArgument)
        {
            return true;
        }

        private bool CanDeleteCommandHandler(TransientListItem commandArgument)
        {
            return true;
        }

        private bool CanClearCommandHandler(string commandArgument)
        {
            return true;
        }

        /// <summary>
        /// Clears the command handler.
        /// </summary>
        /// <param name="commandArgument">The command argument.</param>
        private void ClearCommandHandler(string commandArgument)
        {
            // The question goes through a Telerik confirm dialog whose buttons read Yes and No in
            // place of OK and Cancel.
            string message = "Are you sure you want to delete the Transient List?";

            DialogParameters dialogParameters = new DialogParameters
            {
                Content = message,
                OkButtonContent = "Yes",
                CancelButtonContent = "No",
            };
            // OnConfirmationClearTransientWindowClosed receives the answer. It is attached before
            // the dialog opens, and the main window is set as the dialog's owner.
            dialogParameters.Closed += this.OnConfirmationClearTransientWindowClosed;
            dialogParameters.Owner = Application.Current.MainWindow;
            // RadWindow.Confirm waits for the answer and returns after the Closed handler has run.
            RadWindow.Confirm(dialogParameters);
            // The file path is then cleared whatever the answer, so choosing No still leaves the
            // list with no file path.
            viewModel.Filepath = string.Empty;
        }

        /// <summary>
        /// Determines whether this instance can abort transient command handler the specified command argument.
        /// </summary>
        /// <param name="commandArgument">The command argument.</param>
        /// <returns>
        ///   <c>true</c> if this instance can abort transient command handler the specified command argument; otherwise, <c>false</c>.
        /// </returns>
        private bool CanAbortTransientCommandHandler(string commandArgument)
        {
            // Abort is always allowed by this check.
            return true;
        }

        /// <summary>
        /// Aborts the transient command handler.
        /// </summary>
        /// <param name="commandArgument">The command argument.</param>
        private void AbortTransientCommandHandler(string commandArgument)
        {
            // The run's token is cancelled first, then OnAbortTransient runs on its own worker
            // task, so the handler returns at once. If the run task has not started yet, this
            // cancel keeps it from running.
            runTransientAbortTokenSource.Cancel();
            System.Threading.Tasks.Task task = new System.Threading.Tasks.Task(OnAbortTransient);
            task.Start();
        }


        /// <summary>
        /// Determines whether this instance can read source list command handler the specified command argument.
        /// </summary>
        /// <param name="commandArgument">The command argument.</param>
        /// <returns>
        ///   <c>true</c> if this instance can read source list command handler the specified command argument; otherwise, <c>false</c>.
        /// </returns>
        private bool CanReadSourceListCommandHandler(string commandArgument)
        {
            return true;
        }

        /// <summary>
        /// Reads the source list command handler.
        /// </summary>
        /// <param name="commandArgument">The command argument.</param>
        private void ReadSourceListCommandHandler(string commandArgument)
        {
            // ReadTransientSourceList runs on a worker task, off the UI thread.
            Task task = new Task(ReadTransientSourceList);
            task.Start();
        }
        #endregion

        #region WRITE

        /// <summary>
        /// Determines whether this instance can write source list command handler the specified command argument.
        /// </summary>
        /// <param name="commandArgument">The command argument.</param>
        /// <returns>
        ///   <c>true</c> if this instance can write source list command handler the specified command argument; otherwise, <c>false</c>.
        /// </returns>
        private bool CanWriteSourceListCommandHandler(string commandArgument)
        {
            // Writing is always allowed by this check.
            return true;
        }

        /// <summary>
        /// Writes the source list command handler.
        /// </summary>
        /// <param name="commandArgument">The command argument.</param>
        private void WriteSourceListCommandHandler(string commandArgument)
        {
            // Writing the list to the source reads the device and counts the blocks as a run does, then goes
            // through TransientListExecutionInitialize, on a worker task.
            Task task = new Task(() =>
            {
                // Both calls run in order on the same task, so TransientListExecutionInitialize
                // starts only after ReadSourceLevelsAndCountBlocks has returned.
                ReadSourceLevelsAndCountBlocks();
                TransientListExecutionInitialize();
            });
            task.Start();
        }
        #endregion

        /// <summary>
        /// Removes the row under the grid's current cell; the command argument is not used. Nothing
        /// is removed when no cell is current or its item is not in the list. IsTransientNotRunning
        /// then follows the total dwell time of the rows that remain. Example: dwell times 0.5 and
        /// 1 sum to 1.5 and set it true. An empty list or all-zero dwell times sum to 0 and set it
        /// false.
        /// </summary>
        private void DeleteCommandHandler(TransientListItem commandArgument)
        {
            //returns the current value of the cell being edited.
            if (view.TransientGrid.CurrentCellInfo.Item != null
                && viewModel.TransientListItems.Contains(view.TransientGrid.CurrentCellInfo.Item as TransientListItem))
            {
                viewModel.TransientListItems.Remove(view.TransientGrid.CurrentCellInfo.Item as TransientListItem);
            }

            if (viewModel.TransientListItems.Sum(x => x.DwellTime) > 0)
            {
                viewModel.IsTransientNotRunning = true;
            }
            else
            {
                viewModel.IsTransientNotRunning = false;
            }
        }

        /// <summary>
        /// Inserts a new row above the grid's current row. IndexOf gives -1 when the current item
        /// is not a row of this list and 0 for the first row, and both cases insert at index 0.
        /// Example: with the current row at index 2, the new row takes index 2 and the old row
        /// moves to 3.
        /// </summary>
        private void InsertAboveCommandHandler(TransientListItem commandArgument)
        {
            //handles the event of row insert  
            TransientListItem itemInserted = new TransientListItem();
            if (view.TransientGrid.CurrentCellInfo.Item != null)
            {
                int rowIndex = viewModel.TransientListItems.IndexOf(view.TransientGrid.CurrentCellInfo.Item as TransientListItem);
                if (rowIndex > 0)
                {
                    viewModel.TransientListItems.Insert(rowIndex, itemInserted);
                }
                else
                {
                    viewModel.TransientListItems.Insert(0, itemInserted);
                }
            }
            else
            {
                viewModel.TransientListItems.Insert(0, itemInserted);
            }

            // SelectDefaultWaveform is applied to the new row after it is already in the list.
            SelectDefaultWaveform(itemInserted);

            // The same dwell-time rule as delete decides the flag, now counting the new row.
            if (viewModel.TransientListItems.Sum(x => x.DwellTime) > 0)
            {
                viewModel.IsTransientNotRunning = true;
            }
            else
            {
                viewModel.IsTransientNotRunning = false;
            }
        }

        /// <summary>
        /// Inserts below the current row, at IndexOf plus 1. Example: a current row at index 2 puts
        /// the new row at 3. If the current item is not in the list, IndexOf gives -1 and the row
        /// lands at 0, the same place as when no cell is current.
        /// </summary>
        private void InsertBelowCommandHandler(TransientListItem commandArgument)
        {
            //handles the event of row insert  
            TransientListItem itemInserted = new TransientListItem();
            if (view.TransientGrid.CurrentCellInfo.Item != null)
            {
                int rowIndex = viewModel.TransientListItems.IndexOf(view.TransientGrid.CurrentCellInfo.Item as TransientListItem);
                viewModel.TransientListItems.Insert(rowIndex + 1, itemInserted);
            }
            else
            {
                viewModel.TransientListItems.Insert(0, itemInserted);
            }

            SelectDefaultWaveform(itemInserted);

            if (viewModel.TransientListItems.Sum(x => x.DwellTime) > 0)
            {
                viewModel.IsTransientNotRunning = true;
            }
            else
            {
                viewModel.IsTransientNotRunning = false;
            }
        }

        #region SHOW_REPORT_TAB

        /// <summary>
        /// Shows the report tab command handler.
        /// </summary>
        private void ShowReportTabCommandHandler()
        {
            //View the generated report
            Task task = new Task(this.ShowReport);
            // ShowReport runs on a worker task and the handler returns at once.
            task.Start();
        }

        /// <summary>
        /// Determines whether this instance can execute show report tab command handler.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if this instance can execute show report tab command handler; otherwise, <c>false</c>.
        /// </returns>
        public bool CanExecuteShowReportTabCommandHandler()
        {
            // Showing the report tab is always allowed by this check.
            return true;
        }
        #endregion

        #region SHOW_REPORT

        /// <summary>
        /// Shows the report command handler.
        /// </summary>
        private void ShowReportCommandHandler()
        {
            // TestReport runs on a worker task and the handler returns at once.
            Task task = new Task(this.TestReport);
            task.Start();
        }

        /// <summary>
        /// Determines whether this instance [can execute show report command].
        /// </summary>
        /// <returns>
        ///   <c>true</c> if this instance [can execute show report command]; otherwise, <c>false</c>.
        /// </returns>
        private bool CanExecuteShowReportCommand()
        {
            // Showing the report is always allowed by this check.
            return true;
        }
        #endregion

        /// <summary>
        /// Disable frequency transient when external sync.
        /// </summary>
        public void DisableFrequencyTransientWhenExternalSync()
        {
            // Rebuilds each row's list of allowed transient types for the current mode. In e-load
            // current mode the choice depends on IsEloadCurrentDisabled. Otherwise IsFreqDisabled
            // is checked first, then IsVoltDisabled split by AC or DC voltage mode, and any other
            // case restores all types.
            if (controller.CheckSequoiaEloadCurrentMode())
            {
                if (!viewModel.SteadyState.IsEloadCurrentDisabled) 
                {
                    // ToList snapshots the rows. Each row is updated through a synchronous
                    // dispatcher call, so the changes happen one row at a time on the UI thread
                    // even when this method is called from a worker thread.
                    viewModel.TransientListItems.ToList().ForEach(x =>
                    {
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            x.GetTransientTypesInEloadCurrent();
                            
                        // If the row's current type is not among the new choices, it is reset to
                        // the value of the Empty entry. Example: a row whose type is missing from
                        // the list built by GetTransientTypesInEloadCurrent becomes
                        // TransientType.Empty, while a row whose type is still offered keeps it.
                        if (x.TransientTypes.FirstOrDefault(y => y.Value == x.TransientType) == null)
                        {
                            x.TransientType = x.TransientTypes.FirstOrDefault(y => y.Value == TransientType.Empty).Value;
                        }
                        });
                    });
                }
                else if (viewModel.SteadyState.IsEloadCurrentDisabled)
                {
                    viewModel.TransientListItems.ToList().ForEach(x =>
                    {
                        Application.Current.Dispatcher.Invoke(() =>
                        {                       
                            // With the e-load current disabled, rows get the same type list as the
                            // DC branch below, where the voltage reference is disabled.
                            x.GetTransientTypesInVoltExternalandDCMode();
                            if (x.TransientTypes.FirstOrDefault(y => y.Value == x.TransientType) == null)
                            {
                                x.TransientType = x.TransientTypes.FirstOrDefault(y => y.Value == TransientType.Empty).Value;
                            }
                        });
                    });
                }
            }
            else
            {
                // A disabled frequency reference takes precedence over a disabled voltage
                // reference.
                if (viewModel.SteadyState.IsFreqDisabled)
                {
                    viewModel.TransientListItems.ToList().ForEach(x =>
                    {
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            x.GetTransientTypesInFreqExternal();
                            if (x.TransientTypes.FirstOrDefault(y => y.Value == x.TransientType) == null)
                            {
                                // Only rows whose type was reset lose their Frequency; rows that
                                // keep their type also keep their frequency value.
                                x.TransientType = x.TransientTypes.FirstOrDefault(y => y.Value == TransientType.Empty).Value;
                                //frequency will no longer be displayed on UI after this
                                x.Frequency = null;
                            }
                        });
                    });
                }
                else if (viewModel.SteadyState.IsVoltDisabled && DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.Ac)
                {
                    // With the voltage reference disabled in AC mode, rows get the
                    // voltage-external type list, with the same reset rule.
                    viewModel.TransientListItems.ToList().ForEach(x =>
                    {
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            x.GetTransientTypesInVoltageExternal();
                            if (x.TransientTypes.FirstOrDefault(y => y.Value == x.TransientType) == null)
                            {
                                x.TransientType = x.TransientTypes.FirstOrDefault(y => y.Value == TransientType.Empty).Value;
                            }
                        });
                    });
                }
                else if (viewModel.SteadyState.IsVoltDisabled && DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.Dc)
                {
                    // In DC mode with the voltage reference disabled, rows get the list shared
                    // with the disabled e-load branch.
                    viewModel.TransientListItems.ToList().ForEach(x =>
                    {
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            x.GetTransientTypesInVoltExternalandDCMode();
                            if (x.TransientTypes.FirstOrDefault(y => y.Value == x.TransientType) == null)
                            {
                                x.TransientType = x.TransientTypes.FirstOrDefault(y => y.Value == TransientType.Empty).Value;
                            }
                        });
                    });
                }
                else
                {
                    // No restriction applies here: every row gets the full set of types, and no
                    // row's TransientType or Frequency is reset.
                    viewModel.TransientListItems.ToList().ForEach(x =>
                    {
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            x.GetAllTransientTypes();
                        });
                    });
                }
            }
        }
    }
}
