/*
 * Drives the command macro panel: an editable list of device command lines that can be loaded from
 * and saved to text files, stepped one row at a time, or run in order, optionally looping. Buttons
 * reach the handlers through RelayCommands wired in the constructor. Plain lines go to the device
 * through SendCommand, and lines starting with # are macro directives (delay, halt, stop-on-error,
 * read, write, prompt, input, save) interpreted here. The view, view model and controller are
 * shared state, and the grid selection marks the row being executed. SelectNextCommand moves that
 * selection on after each executed row.
 */
using Microsoft.Win32;
using NorveRex.Controller;
using NorveRex.PresentationEntities;
using PowerSeries.Core.Mvvm;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using Telerik.Windows.Controls;

namespace NorveRex.Views
{
    /// <summary>
    /// One shared instance, Instance, is created by the static constructor; view and view model are
    /// static, so every instance works on the same panel.
    /// </summary>
    public class CommandMacrosViewController
    {
        /// <summary>
        /// Static, so the grid read by the insert, delete, move and run code is the same control
        /// for all instances.
        /// </summary>
        private static CommandMacrosControl view = new CommandMacrosControl();
        private static CommandMacrosViewModel viewModel = new CommandMacrosViewModel();
        /// <summary>
        /// Resolved in the constructor; every device command and error query in this class goes
        /// through it.
        /// </summary>
        private ApplicationController controller;
        private int newEntryIndex = 1;
        public static readonly CommandMacrosViewController Instance;
        /// <summary>
        /// Set by a #STOP directive and cleared at the start of SendCommand and RunCommandList.
        /// While it is set, read, write and save directives query syst:error? after their device
        /// call.
        /// </summary>
        private bool bStopOnError;

        /// <summary>
        /// Command text held between an #INPUT directive and OnClosed, which appends the user's
        /// answer to it and sends it.
        /// </summary>
        private string inputCommand = string.Empty;

        /// <summary>
        /// The last value a stepped #READ or #SAVE read, appended by the next stepped #WRITE.
        /// </summary>
        private string readString = string.Empty;

        /// <summary>
        /// Static field initializers run first, so view and viewModel exist before the DataContext
        /// is bound and Instance is built; Instance's constructor then wires its commands onto the
        /// already bound view model.
        /// </summary>
        static CommandMacrosViewController()
        {
            view.DataContext = viewModel;
            Instance = new CommandMacrosViewController();
        }

        /// <summary>
        /// Each call re-registers the shared view model, replaces its commands and adds another
        /// Loaded handler to the shared view.
        /// </summary>
        public CommandMacrosViewController()
        {
            // Resolve the controller
            controller = DeviceContext.Instance.UnityContainer.Resolve(typeof(ApplicationController), "ApplicationController") as ApplicationController;
            // The controller comes from the Unity container under the name ApplicationController;
            // if the resolve or the cast yields null, this call throws.
            controller.RegisterViewModel(this.ViewModel);

            // Setup commands.
            ViewModel.NewFileCommand = new RelayCommand<string>((param) =>
            {
                this.OnExecuteNew();
            },
            (param) => { return this.CanExecuteNewCommand(); });

            // Every button command pairs a handler with a can-execute check; for the string-typed
            // commands the parameter is not passed on.
            ViewModel.OpenFileCommand = new RelayCommand<string>((param) =>
            {
                this.OnExecuteOpen();
            },
            (param) => { return this.CanExecuteOpenCommand(); });

            ViewModel.SaveCommand = new RelayCommand<string>((param) =>
            {
                this.OnExecuteSave();
            },
            (param) => { return this.CanExecuteSaveCommand(); });

            ViewModel.SaveAsCommand = new RelayCommand<string>((param) =>
            {
                this.OnExecuteSaveAs();
            },
            (param) => { return this.CanExecuteSaveAsCommand(); });

            ViewModel.RunCommand = new RelayCommand<string>((param) =>
            {
                this.OnExecuteRun();
            },
            (param) => { return this.CanExecuteRunCommand(); });

            ViewModel.AbortCommand = new RelayCommand<string>((param) =>
            {
                this.OnExecuteAbort();
            },
            (param) => { return this.CanExecuteAbortCommand(); });

            ViewModel.MoveUpCommand = new RelayCommand<string>((param) =>
            {
                this.OnExecuteMoveUp();
            },
            (param) => { return this.CanExecuteMoveUpCommand(); });

            ViewModel.MoveDownCommand = new RelayCommand<string>((param) =>
            {
                this.OnExecuteMoveDown();
            },
            (param) => { return this.CanExecuteMoveDownCommand(); });

            ViewModel.StepCommand = new RelayCommand<string>((param) =>
            {
                this.OnExecuteStepCommand();
            },
            (param) => { return this.CanExecuteStepCommand(); });

            // Insert, insert-below and delete are typed on a row, but their handlers act on the
            // grid's current cell row instead of the argument.
            ViewModel.InsertCommand = new RelayCommand<commands>((commandArgument) =>
            {
                OnInsertCommand(commandArgument);
            },
            (commandArgument) => { return this.CanInsertCommand(commandArgument); });

            ViewModel.InsertBelowCommand = new RelayCommand<commands>((commandArgument) =>
            {
                OnInsertBelowCommand(commandArgument);
            },
            (commandArgument) => { return this.CanInsertBelowCommand(commandArgument); });


            ViewModel.DeleteCommand = new RelayCommand<commands>((commandArgument) =>
            {
                OnDeleteCommand(commandArgument);
            },
            (commandArgument) => { return this.CanDeleteCommand(commandArgument); });

            // Loaded clears the response text whenever the view is loaded.
            view.Loaded += view_Loaded;
        }

        public void Initialize()
        {
        }

        private void view_Loaded(object sender, RoutedEventArgs e)
        {
            viewModel.ResponseString = string.Empty;
        }

        /// <summary>
        /// All can-execute checks in this class return true, so command availability never changes
        /// through CanExecute.
        /// </summary>
        private bool CanInsertCommand(commands commands)
        {
            return true;
        }

        /// <summary>
        /// Inserts a NewEntry row above the grid's current row. Example: current row at index 2
        /// gives a new row at 2 and pushes the current row to 3. Index 0, a row not found (-1) or
        /// no current row all insert at the top.
        /// </summary>
        public void OnInsertCommand(commands commands)
        {
            if (view.commandListBox.CurrentCellInfo.Item != null)
            {
                int index = viewModel.CommandItems.IndexOf(view.commandListBox.CurrentCellInfo.Item as commands);
                if (index > 0)
                {
                    viewModel.CommandItems.Insert(index, new commands { ScpiCommand = "NewEntry" });
                }
                else
                {
                    viewModel.CommandItems.Insert(0, new commands { ScpiCommand = "NewEntry" });
                }
            }
            else
            {
                viewModel.CommandItems.Insert(0, new commands { ScpiCommand = "NewEntry" });
            }
        }

        private bool CanInsertBelowCommand(commands commands)
        {
            return true;
        }

        /// <summary>
        /// Inserts a NewEntry row just below the current row. Example: current at 2 gives a new row
        /// at 3. With no current row the index stays 0, so the row goes to position 1; a current
        /// row not found gives -1 and position 0; an empty list gets position 0.
        /// </summary>
        public void OnInsertBelowCommand(commands commands)
        {
            int index = 0;
            if (view.commandListBox.CurrentCellInfo.Item != null)
            {
                index = viewModel.CommandItems.IndexOf(view.commandListBox.CurrentCellInfo.Item as commands);
            }

            if (viewModel.CommandItems.Count > 0)
            {
                viewModel.CommandItems.Insert(index + 1, new commands { ScpiCommand = "NewEntry" });
            }
            else
            {
                viewModel.CommandItems.Insert(0, new commands { ScpiCommand = "NewEntry" });
            }
        }

        private bool CanDeleteCommand(commands commands)
        {
            return true;
        }

        /// <summary>
        /// Removes the grid's current row, doing nothing when there is none or it is no longer in
        /// the list.
        /// </summary>
        public void OnDeleteCommand(commands commands)
        {
            if (view.commandListBox.CurrentCellInfo.Item != null && viewModel.CommandItems.Contains(view.commandListBox.CurrentCellInfo.Item as commands))
            {
                viewModel.CommandItems.Remove(view.commandListBox.CurrentCellInfo.Item as commands);
            }
        }

        private bool CanExecuteStepCommand()
        {
            return true;
        }

        /// <summary>
        /// Only asks for confirmation; the list is cleared in OnDialogClosed once the dialog
        /// closes.
        /// </summary>
        public void OnExecuteNew()
        {
            string msg = "Are you sure that you want to clear the command macro list";
            DialogParameters param = new DialogParameters
            {
                Content = msg,
                OkButtonContent = "OK",
                CancelButtonContent = "Cancel"
            };
            param.Closed += OnDialogClosed;
            param.Owner = Application.Current.MainWindow;
            RadWindow.Confirm(param);
        }

        /// <summary>
        /// Clears on OK only; Cancel or closing the window (DialogResult false or null) keeps the
        /// list. SelectedFile is left as is, so a later Save still writes to the previously chosen
        /// file.
        /// </summary>
        private void OnDialogClosed(object sender, WindowClosedEventArgs e)
        {
            if (e.DialogResult == true)
            {
                if (viewModel.CommandItems != null)
                {
                    viewModel.CommandItems.Clear();
                }
            }
        }

        /// <summary>
        /// Replaces the list with the lines of a chosen file, one row per line, and remembers the
        /// path for Save.
        /// </summary>
        public void OnExecuteOpen()
        {
            // Create OpenFileDialog 
            var dlg = new OpenFileDialog();
            dlg.Filter = "Text Files (.txt)|*.txt|All Files (*.*)|*.*";
            dlg.FilterIndex = 1;
            dlg.Multiselect = true;
            // Cancelling is detected by the File.Exists test below rather than by the dialog's
            // return value. With several files selected, FileName holds the first.
            dlg.ShowDialog();

            // Get the selected file name and load its lines
            if (File.Exists(dlg.FileName))
            {
                viewModel.SelectedFile = dlg.FileName;
                Stream fileStream = dlg.OpenFile();
                using (StreamReader reader = new StreamReader(fileStream))
                {
                    if (viewModel.CommandItems != null)
                    {
                        viewModel.CommandItems.Clear();
                    }

                    int i = 1;
                    while (!reader.EndOfStream)
                    {
                        if (viewModel.CommandItems == null)
                        {
                            viewModel.CommandItems = new ObservableCollection<commands>();
                        }

                        // Every line, including blank ones, becomes a row.
                        string scpiCommand = reader.ReadLine();
                        if (viewModel.CommandItems.Contains(view.commandListBox.CurrentCellInfo.Item as commands))
                        {
                            for (int j = 0; j < i; j++)
                            {
                                scpiCommand += " ";
                            }

                            viewModel.CommandItems.Add(new commands { ScpiCommand = scpiCommand });
                            i++;
                        }
                        else
                        {
                            viewModel.CommandItems.Add(new commands { ScpiCommand = scpiCommand });
                        }
                    }
                }
                fileStream.Close();
            }
        }

        /// <summary>
        /// Writes each row's text as one line to SelectedFile, overwriting it, in the format
        /// OnExecuteOpen reads back. A null path goes to OnExecuteSaveAs; an empty path writes
        /// nothing.
        /// </summary>
        public void OnExecuteSave()
        {
            if (viewModel.SelectedFile != string.Empty)
            {
                if (viewModel.SelectedFile != null)
                {
                    // Create a file to write to.
                    using (StreamWriter sw = new StreamWriter(viewModel.SelectedFile))
                    {
                        if (viewModel.CommandItems != null)
                        {
                            foreach (commands item in viewModel.CommandItems)
                            {
                                sw.WriteLine(item.ScpiCommand);
                            }
                        }
                        sw.Close();
                    }
                }
                else
                {
                    OnExecuteSaveAs();
                }
            }
        }

        /// <summary>
        /// Asks for a .txt path and, on OK only, stores it as SelectedFile and writes the rows
        /// there, one per line, replacing any existing content.
        /// </summary>
        public void OnExecuteSaveAs()
        {
            // Configure save file dialog box
            Microsoft.Win32.SaveFileDialog dlg = new Microsoft.Win32.SaveFileDialog();
            dlg.DefaultExt = ".txt"; // Default file extension
            dlg.Filter = "Command Macro file (*.txt)|*.txt"; // Filter files by extension
            dlg.ValidateNames = true;

            // Show save file dialog box
            bool? result = dlg.ShowDialog();
            // Process save file dialog box results
            if (result == true)
            {
                viewModel.SelectedFile = dlg.FileName;
                if (viewModel.SelectedFile != null)
                {
                    // Create a file to write to.
                    using (StreamWriter sw = new StreamWriter(viewModel.SelectedFile))
                    {
                        if (viewModel.CommandItems != null)
                        {
                            foreach (commands item in viewModel.CommandItems)
                            {
                                sw.WriteLine(item.ScpiCommand);
                            }
                        }

                        sw.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Executes only the selected row through SendCommand, which also moves the selection on,
        /// so repeated Step presses walk down the list and wrap to the top. The call runs
        /// synchronously on the UI dispatcher at Background priority, and its result is dropped.
        /// </summary>
        public void OnExecuteStepCommand()
        {
            System.Windows.Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, new Action(
                delegate
                {
                    SendCommand();
                }));
        }

        /// <summary>
        /// Does nothing for an empty list. The busy flag is set before the run and cleared in
        /// finally, so an exception from a row still releases it and re-enables the controls.
        /// </summary>
        public void OnExecuteRun()
        {
            if (viewModel.CommandItems.Count > 0)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    DeviceContext.Instance.IsDeviceBusy = true;
                    this.controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy");
                    viewModel.ResponseString = string.Empty;
                }, DispatcherPriority.Send);

                try
                {
                    viewModel.Aborted = false;
                    viewModel.IsControlsEnabled = false;
                    // In loop mode the whole list repeats until Abort sets Aborted or Loop is
                    // cleared, either by the user or by RunCommandList after a failed plain row.
                    if (viewModel.Loop)
                    {
                        while (!viewModel.Aborted)
                        {
                            if (!viewModel.Loop)
                            {
                                break;
                            }

                            RunCommandList();
                        }
                    }
                    else
                    {
                        RunCommandList();
                    }
                }
                finally
                {
                    viewModel.IsControlsEnabled = true;

                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        DeviceContext.Instance.IsDeviceBusy = false;
                        this.controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy");
                    }, DispatcherPriority.Send);
                }
            }
        }

        /// <summary>
        /// Only raises the flag. RunCommandList checks it before starting each row, and the loop
        /// condition checks it between passes, so a row already in progress finishes.
        /// </summary>
        public void OnExecuteAbort()
        {
            viewModel.Aborted = true;
        }

        public void OnExecuteMoveUp()
        {
            MoveUp();
        }

        public void OnExecuteMoveDown()
        {
            MoveDown();
        }

        private bool CanExecuteMoveUpCommand()
        {
            return true;
        }

        private bool CanExecuteAbortCommand()
        {
            return true;
        }

        private bool CanExecuteRunCommand()
        {
            return true;
        }

        private bool CanExecuteSaveAsCommand()
        {
            return true;
        }

        private bool CanExecuteSaveCommand()
        {
            return true;
        }

        private bool CanExecuteOpenCommand()
        {
            return true;
        }

        private bool CanExecuteNewCommand()
        {
            return true;
        }

        private bool CanExecuteMoveDownCommand()
        {
            return true;
        }

        /// <summary>
        /// Both properties expose the static shared objects, so the private setters would replace
        /// them for every instance.
        /// </summary>
        public CommandMacrosViewModel ViewModel
        {
            get { return viewModel; }
            private set { viewModel = value; }
        }

        public CommandMacrosControl View
        {
            get { return view; }
            private set { view = value; }
        }

        public string Name
        {
            get { return typeof(CommandMacrosViewController).Name; }
        }

        public string ViewName
        {
            get { return "Command Macro Control"; }
        }

        /// <summary>
        /// Moves the selected row up one place. It removes the row and inserts a new commands item
        /// with the same text, then selects that new item. Example: the row at 3 is removed and
        /// re-created at 2. Nothing happens with no selection or when the row is already first.
        /// </summary>
        public void MoveUp()
        {
            if (ViewModel.SelectedCommand == null || viewModel.CommandItems.IndexOf(view.commandListBox.CurrentCellInfo.Item as commands) == 0)
            {
                return;
            }

            string temp = (view.commandListBox.CurrentItem as commands).ScpiCommand;
            int index = viewModel.CommandItems.IndexOf(view.commandListBox.CurrentCellInfo.Item as commands);
            viewModel.CommandItems.Remove(view.commandListBox.CurrentCellInfo.Item as commands);
            viewModel.CommandItems.Insert(index - 1, new commands { ScpiCommand = temp });
            ViewModel.SelectedCommand = viewModel.CommandItems[index - 1];
        }

        /// <summary>
        /// Moves the current row down one place in the same remove-and-reinsert way. Example: in a
        /// 4-row list, the row at 1 is removed (leaving 3) and re-created at 2, after its former
        /// neighbour. The last row, or no selection, is left alone. Selection is then handed to
        /// SelectNextCommand.
        /// </summary>
        public void MoveDown()
        {
            if (ViewModel.SelectedCommand == null || viewModel.CommandItems.IndexOf(view.commandListBox.CurrentCellInfo.Item as commands) >= viewModel.CommandItems.Count - 1)
            {
                return;
            }

            string temp = (view.commandListBox.CurrentItem as commands).ScpiCommand;
            int index = viewModel.CommandItems.IndexOf(view.commandListBox.CurrentCellInfo.Item as commands);
            viewModel.CommandItems.Remove(view.commandListBox.CurrentCellInfo.Item as commands);
            ViewModel.CommandItems.Insert(index + 1, new commands { ScpiCommand = temp });
            this.SelectNextCommand();
        }

        /// <summary>
        /// Executes the selected row and advances the selection. It returns false only when error
        /// text comes back while ErrorCheck or the stop flag is set. With no selected row it
        /// returns true and does nothing.
        /// </summary>
        public bool SendCommand()
        {
            bool result = true;
            string errorString = null;
            string command = null;
            string[] subStrings = null;
            // Reset on every call, so a #STOP earlier in a run is no longer in effect after a
            // plain row is sent through here.
            this.bStopOnError = false;

            if (ViewModel.SelectedCommand != null)
            {
                // Text from the first apostrophe on is dropped and surrounding spaces are trimmed.
                // Example: "meas:volt? 'supply" becomes "meas:volt?". Directives below are split
                // from the full line instead, and a leading space makes the # test fail.
                subStrings = ViewModel.SelectedCommand.ScpiCommand.Split(new[] { '\'' });
                command = subStrings[0].TrimStart(' ');
                command = command.TrimEnd(' ');

                if (ViewModel.SelectedCommand.ScpiCommand.StartsWith("#"))
                {
                    // Splitting on space, '(' and ',' lets forms like '#DELAY 2' and
                    // '#READ(query)' both yield the keyword first. A closing ')' stays on the last
                    // piece and is trimmed where used.
                    char[] splitOperators = { ' ', '(', ',' };
                    subStrings = ViewModel.SelectedCommand.ScpiCommand.Split(splitOperators);
                    switch (subStrings[0].ToUpperInvariant())
                    {
                        // Seconds, parsed with invariant culture, are turned into milliseconds and
                        // the running thread sleeps. Example: '#DELAY 1.5' sleeps 1500 ms.
                        case "#DELAY":
                            if (subStrings.Count() > 1)
                            {
                                System.Threading.Thread.Sleep((int)Convert.ToInt32(Convert.ToDouble(subStrings[1], CultureInfo.InvariantCulture) * 1000));
                            }

                            break;

                        case "#STOP":
                            {
                                this.bStopOnError = true;
                                break;
                            }

                        // Example: '#READ(meas:volt?)' sends 'meas:volt?' as a query and keeps the
                        // reply in readString for a later #WRITE.
                        case "#READ":
                            {
                                if (subStrings.Length > 1)
                                {
                                    readString = controller.SendScpiCommandToDevice((subStrings[1]).TrimEnd(')'));

                                    // With the stop flag set, the device error queue is read so
                                    // the check after the switch can fail the step.
                                    if (this.bStopOnError)
                                    {
                                        errorString = null;
                                        errorString = controller.SendCommandMacroToDevice("syst:error?", false);
                                    }
                                }

                                break;
                            }

                        // Example: after a read returned '5.0', '#WRITE(volt)' sends 'volt 5.0'.
                        // The controller's reply then replaces readString, so a second #WRITE
                        // appends that reply rather than the read value.
                        case "#WRITE":
                            {
                                if (subStrings.Length > 1)
                                {
                                    // Appends the value read by an earlier step to the command.
                                    readString = controller.SendCommandMacroToDevice((subStrings[1]).TrimEnd(')') + " " + readString, false);
                                    if (this.bStopOnError)
                                    {
                                        errorString = null;
                                        errorString = controller.SendCommandMacroToDevice("syst:error?", false);
                                    }
                                }

                                break;
                            }

                        // Joins every piece after the keyword with spaces and shows it in an alert
                        // owned by the main window.
                        case "#PROMPT":
                            {
                                if (subStrings.Length > 1)
                                {
                                    string msg = string.Empty;
                                    for (int i = 1; i < subStrings.Count(); i++)
                                    {
                                        msg = msg + subStrings[i] + " ";
                                    }

                                    DialogParameters param = new DialogParameters
                                    {
                                        Content = msg.TrimEnd(')'),
                                        Owner = Application.Current.MainWindow
                                    };

                                    RadWindow.Alert(param);
                                }

                                break;
                            }

                        // The pieces between the keyword and the last one form the prompt text,
                        // and the last piece, minus ')', is the command kept in inputCommand.
                        // Example: '#INPUT Level,volt)' gives prompt 'Level ' and command 'volt'.
                        // The answer is sent from OnClosed, so errorString stays null for this
                        // step.
                        case "#INPUT":
                            {
                                if (subStrings.Length > 1)
                                {
                                    string msg = string.Empty;
                                    for (int i = 1; i < subStrings.Count() - 1; i++)
                                    {
                                        msg = msg + subStrings[i] + " ";
                                    }

                                    this.inputCommand = subStrings[subStrings.Count() - 1].TrimEnd(')');

                                    RadWindow.Prompt(msg, this.OnClosed, string.Empty);
                                }

                                break;
                            }

                        // Needs a path and a query. Example: '#SAVE log.txt,meas:volt?)' sends
                        // 'meas:volt?', keeps the reply in readString, and appends 'meas:volt?'
                        // followed directly by the reply as one line to log.txt, creating it if
                        // missing. A path containing a space, comma or '(' splits into more
                        // pieces.
                        case "#SAVE":
                            {
                                if (subStrings.Length > 2)
                                {
                                    readString = controller.SendScpiCommandToDevice((subStrings[2]).TrimEnd(')'));
                                    using (FileStream fs = new FileStream(subStrings[1], FileMode.Append, FileAccess.Write))
                                    using (StreamWriter writer = new StreamWriter(fs))
                                    {
                                        writer.WriteLine(subStrings[2].TrimEnd(')') + readString);
                                    }


                                    if (this.bStopOnError)
                                    {
                                        errorString = null;
                                        errorString = controller.SendCommandMacroToDevice("syst:error?", false);
                                    }
                                }

                                break;
                            }
                    }
                }
                else
                {
                    // Plain lines are sent with the ErrorCheck setting; the returned string is
                    // treated as error text below, with null or empty meaning success.
                    errorString = controller.SendCommandMacroToDevice(command, ViewModel.ErrorCheck);
                }

                // With the stop flag set, a failure returns false silently; otherwise ErrorCheck
                // shows the error text in an alert and returns false. A false result ends a run in
                // RunCommandList.
                if (ViewModel.ErrorCheck || this.bStopOnError)
                {
                    if (errorString != null && errorString != string.Empty)
                    {
                        if (this.bStopOnError)
                        {
                            result = false;
                        }
                        else
                        {
                            if (ViewModel.ErrorCheck)
                            {
                                DialogParameters param = new DialogParameters
                                {
                                    Content = errorString,
                                    Owner = Application.Current.MainWindow
                                };

                                RadWindow.Alert(param);
                                result = false;
                            }
                        }
                    }
                }

                // Runs even after a failure, so the selection then sits on the row after the
                // failing one.
                SelectNextCommand();
            }

            return result;
        }

        /// <summary>
        /// Plays the list once, in order. Each row is processed inside a synchronous
        /// Dispatcher.Invoke, so device calls, delays and dialogs run on the UI thread one row at a
        /// time. Directives work as in SendCommand, but #HALT is added, readValue replaces
        /// readString, and stop-on-error reacts only to error text containing 'failed'. Adding or
        /// removing rows meanwhile makes the collection's enumerator throw.
        /// </summary>
        private void RunCommandList()
        {
            // Set by #HALT, a 'failed' error or a false SendCommand result, and captured by the
            // dispatched delegates; the check at the next row ends the pass.
            bool bLoopBreak = false;
            // Carries a #READ or #SAVE reply to the next #WRITE within this pass only; it starts
            // empty on each pass.
            string readValue = string.Empty;
            this.bStopOnError = false;

            if (view.commandListBox.Items.Count > 0)
            {
                // Highlight the first command
                System.Windows.Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, new Action(
                delegate
                {
                    if (view.commandListBox.Items.Count > 0)
                    {
                        view.commandListBox.SelectedItem = view.commandListBox.Items[0];
                    }
                }));

                // Send each command to the device
                foreach (commands item in viewModel.CommandItems)
                {
                    // Selection is set before the abort and halt checks, so after a stop the grid
                    // highlights the row that was not run.
                    ViewModel.SelectedCommand = item;

                    if (viewModel.Aborted)
                    {
                        break;
                    }

                    if (bLoopBreak)
                    {
                        break;
                    }

                    System.Windows.Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, new Action(
                    delegate
                    {
                        if (item.ScpiCommand.StartsWith("#"))
                        {

                            char[] splitOperators = { ' ', '(', ',' };
                            string[] subStrings = item.ScpiCommand.Split(splitOperators);
                            switch (subStrings[0].ToUpperInvariant())
                            {
                                case "#DELAY":
                                    if (subStrings.Count() > 1)
                                    {
                                        System.Threading.Thread.Sleep((int)Convert.ToInt32(Convert.ToDouble(subStrings[1], CultureInfo.InvariantCulture) * 1000));
                                    }

                                    break;

                                // Ends this pass after the current row; in loop mode OnExecuteRun
                                // starts the list again unless Loop or Aborted has changed.
                                case "#HALT":
                                    {
                                        bLoopBreak = true;
                                        break;
                                    }

                                // Stays on for the rest of the pass until a plain row calls
                                // SendCommand, which clears it.
                                case "#STOP":
                                    {
                                        this.bStopOnError = true;
                                        break;
                                    }

                                case "#READ":
                                    {
                                        if (subStrings.Length > 1)
                                        {
                                            readValue = controller.SendScpiCommandToDevice((subStrings[1]).TrimEnd(')'));

                                            if (this.bStopOnError)
                                            {
                                                string errorString = null;
                                                errorString = controller.SendCommandMacroToDevice("syst:error?", false);
                                                // Only error text containing 'failed', in any letter
                                                // case, stops the pass; other error text is ignored
                                                // here.
                                                if (errorString != null && errorString.ToLowerInvariant().Contains("failed"))
                                                {
                                                    bLoopBreak = true;
                                                }
                                            }
                                        }

                                        break;
                                    }

                                case "#WRITE":
                                    {
                                        if (subStrings.Length > 1)
                                        {
                                            readValue = controller.SendCommandMacroToDevice((subStrings[1]).TrimEnd(')') + " " + readValue, false);

                                            if (this.bStopOnError)
                                            {
                                                string errorString = null;
                                                errorString = controller.SendCommandMacroToDevice("syst:error?", false);
                                                if (errorString != null && errorString.ToLowerInvariant().Contains("failed"))
                                                {
                                                    bLoopBreak = true;
                                                }
                                            }
                                        }

                                        break;
                                    }

                                case "#PROMPT":
                                    {
                                        if (subStrings.Length > 1)
                                        {
                                            string msg = string.Empty;
                                            for (int i = 1; i < subStrings.Count(); i++)
                                            {
                                                msg = msg + subStrings[i] + " ";
                                            }

                                            DialogParameters param = new DialogParameters
                                            {
                                                Content = msg.TrimEnd(')'),
                                                Owner = Application.Current.MainWindow
                                            };

                                            RadWindow.Alert(param);
                                        }

                                        break;
                                    }

                                case "#INPUT":
                                    {
                                        if (subStrings.Length > 1)
                                        {
                                            string msg = string.Empty;
                                            for (int i = 1; i < subStrings.Count() - 1; i++)
                                            {
                                                msg = msg + subStrings[i] + " ";
                                            }

                                            this.inputCommand = subStrings[subStrings.Count() - 1].TrimEnd(')');

                                            RadWindow.Prompt(msg, this.OnClosed, string.Empty);
                                        }

                                        break;
                                    }

                                case "#SAVE":
                                    {
                                        if (subStrings.Length > 2)
                                        {
                                            readValue = controller.SendScpiCommandToDevice((subStrings[2]).TrimEnd(')'));
                                            using (FileStream fs = new FileStream(subStrings[1], FileMode.Append, FileAccess.Write))
                                            using (StreamWriter writer = new StreamWriter(fs))
                                            {
                                                writer.WriteLine(subStrings[2].TrimEnd(')') + readValue);
                                            }

                                            if (this.bStopOnError)
                                            {
                                                string errorString = null;
                                                errorString = controller.SendCommandMacroToDevice("syst:error?", false);
                                                if (errorString != null && errorString.ToLowerInvariant().Contains("failed"))
                                                {
                                                    bLoopBreak = true;
                                                }
                                            }
                                        }

                                        break;
                                    }
                            }

                            // Directive rows advance the selection here; plain rows are advanced
                            // inside SendCommand.
                            this.SelectNextCommand();
                        }
                        else
                        {
                            // A false result ends the pass and clears Loop, so a looping run also
                            // stops.
                            bool bResult = this.SendCommand();
                            if (bResult != true)
                            {
                                bLoopBreak = true;
                                viewModel.Loop = false;
                            }
                        }
                    }));
                }
            }
        }

        /// <summary>
        /// Runs when the #INPUT prompt closes. A non-null answer is appended after a space to
        /// inputCommand and sent without error checking. Example: command 'volt' and answer '3'
        /// send 'volt 3'.
        /// </summary>
        private void OnClosed(object sender, WindowClosedEventArgs e)
        {
            if (e.PromptResult != null)
            {
                controller.SendCommandMacroToDevice(this.inputCommand + " " + e.PromptResult.ToString(System.Globalization.CultureInfo.InvariantCulture), false);
            }
        }

        /// <summary>
        /// Moves the selection one row down, scrolls it into view, and wraps to the first row after
        /// the last. Example: with 3 rows and index 2 selected, index+1 equals 3, so row 0 is
        /// selected through the grid. With nothing selected the first row is chosen, if there is
        /// one.
        /// </summary>
        private void SelectNextCommand()
        {
            System.Windows.Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, new Action(
            delegate
            {
                if (viewModel.SelectedCommand != null)
                {
                    int index = viewModel.CommandItems.IndexOf(viewModel.SelectedCommand);
                    if ((index + 1) == view.commandListBox.Items.Count)
                    {
                        view.commandListBox.SelectedItem = viewModel.CommandItems[0];
                        view.commandListBox.ScrollIndexIntoView(0);
                    }
                    else
                    {
                        ViewModel.SelectedCommand = viewModel.CommandItems[index + 1];
                        view.commandListBox.ScrollIndexIntoView(index + 1);
                    }
                }
                else
                {
                    if (viewModel.CommandItems.Count > 0)
                    {
                        ViewModel.SelectedCommand = viewModel.CommandItems[0];
                    }
                }
            }));
        }
    }
}
