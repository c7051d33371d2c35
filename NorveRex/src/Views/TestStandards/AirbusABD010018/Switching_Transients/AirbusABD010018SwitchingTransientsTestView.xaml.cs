/*
 * Checks the device's steady state against the chosen test setting, starts and aborts a
 * transient-list run on background tasks, clears the list after a confirmation, and saves the list
 * to a .trl text file. A run is started through RunTransientTaskFunc, either from the run command
 * or after the update-data confirmation. That method creates the cancellation source that the
 * abort handler later cancels, so abort needs a run to have been started first.
 * IsTransientNotRunning is set false when a run starts and true by a UI-thread continuation when
 * it ends. Saving goes from a worker task onto the dispatcher, so the dialog and all file writes
 * run on the UI thread.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Microsoft.Win32;
using NorveRex.PresentationEntities;
using NorveRex.PresentationEntities.TransientListItem;
using NorveRex.PresentationEntities.TransientListItem.Txt;
using PowerSeries.Common.Logging;
using Telerik.Windows.Controls;

namespace NorveRex.Views.TestStandards.AirbusABD010018.Switching_Transients
{
    public partial class AirbusABD010018SwitchingTransientsViewController
    {
        #region Public Methods

        /// <summary>
        /// Returns true only when the device's steady-state voltage mode, its frequency and the DC
        /// offset of every phase all equal the values in the chosen test device setting. The
        /// setting used is the one already selected; if none is selected, it is looked up by the N
        /// option and then the T option and stored in SelectedTestDeviceSetting.
        /// </summary>
        public bool IsTransientRunningValid()
        {
            bool isParameterValid = false;
            bool isVoltageMode = false;
            bool isFrequency = false;
            bool isDcOffset = false;

            TestNumberDeviceSetting testNumberDeviceSetting;

            if (viewModel.SelectedTestDeviceSetting != null)
            {
                // use selected value if set first
                testNumberDeviceSetting = viewModel.SelectedTestDeviceSetting;
            }
            else
            {
                // Two-level lookup: the outer entry is matched by Selected_N_Option, then the
                // inner entry by Selected_T_Option.
                testNumberDeviceSetting = viewModel.TestNumberDeviceSettings.FirstOrDefault(x => x.Key == viewModel.Selected_N_Option).Value.FirstOrDefault(y => y.Key == viewModel.Selected_T_Option).Value;
                // Because the result is stored here, later changes of the N or T option are not
                // used by this method until SelectedTestDeviceSetting is null again.
                viewModel.SelectedTestDeviceSetting = testNumberDeviceSetting;
            }


            if (DeviceContext.Instance.SteadyState.VoltageMode.Value == testNumberDeviceSetting.VoltageMode)
            {
                isVoltageMode = true;
            }

            if (DeviceContext.Instance.SteadyState.Frequency.CurrentValue == testNumberDeviceSetting.Frequency)
            {
                isFrequency = true;
            }

            // The first phase that is null or has a different DcOffset sets the flag false and
            // stops the loop, so the flag ends true only if every phase matches. If Phases is
            // empty, the loop never runs and the flag keeps its initial false, so the whole check
            // fails.
            foreach (PhaseEntity phaseEntity in DeviceContext.Instance.SteadyState.Phases)
            {
                if ((object)phaseEntity != null && phaseEntity.DcOffset == testNumberDeviceSetting.DCOffsetPhase)
                {
                    isDcOffset = true;
                }
                else
                {
                    isDcOffset = false;
                    break;
                }
            }

            // All three checks must pass; for example, matching mode and frequency with one phase
            // offset different still returns false.
            if (isVoltageMode && isFrequency && isDcOffset)
            {
                isParameterValid = true;
            }
            else
            {
                isParameterValid = false;
            }
            return isParameterValid;

        }

        /// <summary>
        /// Only exceptions thrown while creating and starting the task reach this catch; an
        /// exception raised inside OnRunTransientList stays on the task and does not come here. On
        /// such a start failure, the FM status is set to restart and the abort routine runs on this
        /// thread.
        /// </summary>
        private void RunTransientCommandHandler(string commandArgument)
        {
            try
            {
                RunTransientTaskFunc();
            }
            catch (Exception)
            {
                controller.SetFMStatusToRestart();
                OnAbortTransient();
            }
        }


        /// <summary>
        /// Starts the run on a new task with a fresh cancellation source; the abort handler cancels
        /// this source. The task is not awaited; IsTransientNotRunning is set back to true by a
        /// continuation when the run ends.
        /// </summary>
        public void RunTransientTaskFunc()
        {
            // Set before the task starts, so the view shows the run as active at once.
            viewModel.IsTransientNotRunning = false;
            runTransientAbortTokenSource = new CancellationTokenSource();
            runTransientTask = new Task(OnRunTransientList, runTransientAbortTokenSource.Token);
            runTransientTask.Start();
            // ContinueWith without options runs after the task ends in any state (completed,
            // cancelled or faulted). Dispatcher.Invoke performs the flag write on the UI thread.
            runTransientTask.ContinueWith(t => Application.Current.Dispatcher.Invoke((Action)(() => viewModel.IsTransientNotRunning = true)));
        }

        #region Functions

        /// <summary>
        /// Closed handler for the update-data confirmation. DialogResult is a nullable bool, so
        /// only an explicit OK (true) goes on; cancel or closing the window (false or null) does
        /// nothing. The mode and transient values are updated before RunTransientTaskFunc, so they
        /// are in place when the run task is created.
        /// </summary>
        public void OnConfirmationUpdateDataWinowTransient(object sender, WindowClosedEventArgs e)
        {
            if (e.DialogResult == true)
            {
                UpdateModeAndTransValues();
                RunTransientTaskFunc();
            }
        }
        #endregion
        /// <summary>
        /// Shows a Yes/No confirmation; the list is cleared only in
        /// OnConfirmationClearTransientWindowClosed, once the dialog closes.
        /// </summary>
        private void ClearTransientCommandHandler(string commandArgument)
        {
            var message = "Are you sure you want to delete the Transient List?";
            var parameters = new DialogParameters
            {
                Content = message,
                OkButtonContent = "Yes",
                CancelButtonContent = "No"
            };
            // The Closed handler is attached before Confirm is called, so the closing of this
            // dialog is caught.
            parameters.Closed += OnConfirmationClearTransientWindowClosed;
            parameters.Owner = Application.Current.MainWindow;
            RadWindow.Confirm(parameters);
            // The file path is cleared whatever the user picked.
            viewModel.Filepath = string.Empty;
        }

        private void OnConfirmationClearTransientWindowClosed(object sender, WindowClosedEventArgs e)
        {
            // Only Yes (DialogResult true) clears the list; No or closing leaves both the list and
            // the flag unchanged.
            if (e.DialogResult == true)
            {
                viewModel.TransientListItems.Clear();
                // Right after Clear the list is empty, so the sum is 0 and the else branch runs,
                // leaving IsTransientNotRunning false. For example, a list with dwell times 100
                // and 200 sums to 0 here, not 300.
                var totalDwellTime = viewModel.TransientListItems.Sum(x => x.DwellTime);

                if (totalDwellTime > 0)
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
        /// Cancels the token source of the latest RunTransientTaskFunc call, then runs
        /// OnAbortTransient on its own task, so the command handler returns without waiting for it.
        /// </summary>
        private void AbortTransientCommandHandler(string commandArgument)
        {
            runTransientAbortTokenSource.Cancel();
            var stopWindow = new Task(OnAbortTransient);
            stopWindow.Start();
        }


        /// <summary>
        /// The run, abort, clear, save and open commands are always enabled: each of the five Can
        /// handlers returns true.
        /// </summary>
        private bool CanRanTransientCommandHandler(string commandArgument)
        {
            return true;
        }

        private bool CanAbortTransientCommandHandler(string commandArgument)
        {
            return true;
        }

        private bool CanClearTransientCommandHandler(string commandArgument)
        {
            return true;
        }
        private bool CanSaveCommandHandler(string commandArgument)
        {
            return true;

        }

        /// <summary>
        /// Starts the save on a worker task, but ExecuteSaveFileDialogTransient hands all its work
        /// back to the UI thread, so the worker only waits on Dispatcher.Invoke.
        /// </summary>
        private void SaveTransientCommandHandler(string commandArgument)
        {
            var task = new Task(ExecuteSaveFileDialogTransient);
            task.Start();

        }
        private bool CanOpenCommandHandler(string commandArgument)
        {
            return true;
        }
        /// <summary>
        /// Writes the transient list as lines of text. The lines are an empty version line, a
        /// settings line of seven values, the starting phase angle, a line of 17 per-field counts,
        /// and then one line of 17 quoted values for each transient item.
        /// </summary>
        private void ExecuteSaveFileDialogTransient()
        {

            Application.Current.Dispatcher.Invoke((Action)(() =>
            {
                SaveFileDialog saveFileDialog = new SaveFileDialog();
                saveFileDialog.DefaultExt = ".trl";
                saveFileDialog.Filter = "Transient List (*.trl)|*.trl";
                // ShowDialog returns a nullable bool; cancel or close gives false, and then
                // nothing is written.
                var result = saveFileDialog.ShowDialog();

                if (result == true)
                {
                    var fileName = saveFileDialog.FileName;
                    // The file is created if missing and emptied if it holds data, because every
                    // later write is an append; without emptying, saving over an older list would
                    // add to its end. These steps sit outside the try, so their errors do not
                    // reach the status bar message.
                    if (!File.Exists(fileName))
                    {
                        File.Create(fileName).Close();
                    }
                    FileInfo fileInfo = new FileInfo(fileName);
                    if (fileInfo.Length > 0)
                    {
                        File.WriteAllText(fileName, string.Empty);
                    }
                    try
                    {
                        #region Write Version

                        // The StringBuilder is never filled, so the first line of the file is
                        // empty.
                        var version = new StringBuilder();
                        File.AppendAllText(fileName, version.ToString() + Environment.NewLine);


                        #endregion

                        #region Write Data to File

                        // Settings line, comma-separated: repeat count, a fixed "1", one flag per
                        // phase (1 checked, 0 not), and one flag per start phase angle mode (-1
                        // checked, 0 not). For example, repeat count 3, phases 0 and 1 checked,
                        // phase 2 not, and only mode 0 checked gives "3,1,1,1,0,-1,0".
                        var options = new string[7];
                        var settingsValues = new StringBuilder();

                        options[0] = ViewModel.RepeatCount.ToString(CultureInfo.InvariantCulture);
                        options[1] = "1";

                        options[2] = ViewModel.Phases[0].IsChecked.Equals(true) ? "1" : "0";
                        options[3] = ViewModel.Phases[1].IsChecked.Equals(true) ? "1" : "0";
                        options[4] = ViewModel.Phases[2].IsChecked.Equals(true) ? "1" : "0";

                        options[5] = viewModel.StartPhaseAngleModes[0].IsChecked.Equals(true) ? "-1" : "0";
                        options[6] = viewModel.StartPhaseAngleModes[1].IsChecked.Equals(true) ? "-1" : "0";

                        // Commas go only between entries, so seven values give six commas and no
                        // trailing comma.
                        for (var i = 0; i < options.Length; i++)
                        {
                            settingsValues.Append(options[i]);

                            if (i < options.Length - 1)
                            {
                                settingsValues.Append(",");
                            }

                        }
                        File.AppendAllText(fileName, settingsValues.ToString() + Environment.NewLine);

                        #endregion

                        #region Write CompleteArbStateLength

                        var completeArbStateLength = new StringBuilder();

                        _ = ViewModel.StartingphaseAngle;
                        // Invariant culture writes a dot as the decimal separator on any machine
                        // locale, so for example 90.5 is always written as "90.5".
                        completeArbStateLength.Append(ViewModel.StartingphaseAngle.ToString(CultureInfo.InvariantCulture));
                        File.AppendAllText(fileName, completeArbStateLength.ToString() + Environment.NewLine);
                        #endregion

                        #region Write Transient Properties
                        var transientStateProperties = new StringBuilder();
                        // One slot per field of the value lines that follow, joined into a single
                        // comma-separated line of 17 integers.
                        var count = new int[17];

                        #region Set Counters for Transient Type
                        int dwellTimeCount = 0;
                        int delayTimeCount = 0;
                        int frequencyCount = 0;
                        int frequencySlewCount = 0;
                        int voltageACount = 0;
                        int voltageSlewACount = 0;
                        int functionACount = 0;
                        int voltageBCount = 0;
                        int voltageSlewBCount = 0;
                        int functionBCount = 0;
                        int voltageCCount = 0;
                        int voltageSlewCCount = 0;
                        int functionCCount = 0;
                        int repeatCount = 0;
                        int timingControlCount = 0;
                        int startPhaseAngleCount = 0;
                        #endregion
                        foreach (TransientListItem transientItem in ViewModel.TransientListItems)
                        {

                            // This slot is overwritten with each item's TransientType as an
                            // integer, so after the loop it holds the last item's type, not a
                            // count.
                            count[(int)TxtIndex.OperatingMode] = (int)transientItem.TransientType;
                            // Each other slot holds a running counter that goes up for items whose
                            // field is set (non-zero, non-null or true), so after the loop it
                            // equals the number of such items. For example, dwell times 100, 0 and
                            // 50 give 2. An empty list leaves all 17 slots at 0.
                            count[(int)TxtIndex.DwellTimeMs] = (int)(transientItem.DwellTime != 0 ? ++dwellTimeCount : dwellTimeCount);
                            count[(int)TxtIndex.DelayTimeMs] = (int)(transientItem.DelayTime != 0 ? ++delayTimeCount : delayTimeCount);
                            count[(int)TxtIndex.FrequencyHz] = (int)(transientItem.Frequency != null ? ++frequencyCount : frequencyCount);
                            count[(int)TxtIndex.FrequencySlew] = (int)(transientItem.FrequencySlew != 0 ? ++frequencySlewCount : frequencySlewCount);
                            count[(int)TxtIndex.VoltageA] = (int)(transientItem.VoltageA != null ? ++voltageACount : voltageACount);
                            count[(int)TxtIndex.VoltageSlewA] = (int)(transientItem.VoltageSlewA != 0 ? ++voltageSlewACount : voltageSlewACount);
                            count[(int)TxtIndex.FunctionA] = (int)(transientItem.FunctionA != null ? ++functionACount : functionACount);
                            count[(int)TxtIndex.VoltageB] = (int)(transientItem.VoltageB != null ? ++voltageBCount : voltageBCount);
                            count[(int)TxtIndex.VoltageSlewB] = (int)(transientItem.VoltageSlewB != 0 ? ++voltageSlewBCount : voltageSlewBCount);
                            count[(int)TxtIndex.FunctionB] = (int)(transientItem.FunctionB != null ? ++functionBCount : functionBCount);
                            count[(int)TxtIndex.VoltageC] = (int)(transientItem.VoltageC != null ? ++voltageCCount : voltageCCount);
                            count[(int)TxtIndex.VoltageSlewC] = (int)(transientItem.VoltageSlewC != 0 ? ++voltageSlewCCount : voltageSlewCCount);
                            count[(int)TxtIndex.FunctionC] = (int)(transientItem.FunctionC != null ? ++functionCCount : functionCCount);
                            count[(int)TxtIndex.Repeat] = (int)(transientItem.Repeat != 0 ? ++repeatCount : repeatCount);
                            count[(int)TxtIndex.IsTriggerPulseApplicable] = (int)(transientItem.IsTriggerPulseApplicable ? ++timingControlCount : timingControlCount);
                            // Slot 16 is addressed by number and counts the items that have a
                            // StartPhase.
                            count[16] = (int)(transientItem.StartPhase != null ? ++startPhaseAngleCount : startPhaseAngleCount);
                        }

                        for (int i = 0; i < count.Length; i++)
                        {
                            transientStateProperties.Append(count[i].ToString(CultureInfo.InvariantCulture));

                            if (i < count.Length - 1)
                            {
                                transientStateProperties.Append(",");
                            }

                        }
                        File.AppendAllText(fileName, transientStateProperties.ToString() + Environment.NewLine);

                        #endregion

                        #region Write Values for Transient State
                        #region Experimental
                        // Each item becomes one line of 17 fields, in the same slot order as the
                        // counts line.
                        var transientStateValues = new string[17];
                        var transientStateBuilder = new StringBuilder();

                        foreach (TransientListItem transientItem in ViewModel.TransientListItems)
                        {
                            // A field is written in double quotes when it is set and as nothing
                            // when it is zero or null, so an unset field shows as two adjacent
                            // commas. OperatingMode is written as the enum's name in quotes unless
                            // its numeric value is negative, in which case it is empty.
                            transientStateValues[(int)TxtIndex.OperatingMode] = ((int)transientItem.TransientType) < 0 ? string.Empty : $"\"{transientItem.TransientType}\"";
                            transientStateValues[(int)TxtIndex.DwellTimeMs] = transientItem.DwellTime != 0 ? $"\"{transientItem.DwellTime.ToString(CultureInfo.InvariantCulture)}\"" : string.Empty;
                            transientStateValues[(int)TxtIndex.DelayTimeMs] = transientItem.DelayTime != 0 ? $"\"{transientItem.DelayTime.ToString(CultureInfo.InvariantCulture)}\"" : string.Empty;
                            transientStateValues[(int)TxtIndex.FrequencyHz] = transientItem.Frequency != null ? $"\"{transientItem.Frequency.Value.ToString(CultureInfo.InvariantCulture)}\"" : string.Empty;
                            transientStateValues[(int)TxtIndex.FrequencySlew] = transientItem.FrequencySlew != 0 ? $"\"{transientItem.FrequencySlew.ToString(CultureInfo.InvariantCulture)}\"" : string.Empty;

                            transientStateValues[(int)TxtIndex.VoltageA] = transientItem.VoltageA != null ? $"\"{transientItem.VoltageA.Value.ToString(CultureInfo.InvariantCulture)}\"" : string.Empty;
                            transientStateValues[(int)TxtIndex.VoltageSlewA] = transientItem.VoltageSlewA != 0 ? $"\"{transientItem.VoltageSlewA.ToString(CultureInfo.InvariantCulture)}\"" : string.Empty;
                            transientStateValues[(int)TxtIndex.FunctionA] = transientItem.FunctionA == null ? string.Empty : $"\"{transientItem.FunctionA.ToString(CultureInfo.InvariantCulture)}\"";

                            transientStateValues[(int)TxtIndex.VoltageB] = transientItem.VoltageB != null ? $"\"{transientItem.VoltageB.Value.ToString(CultureInfo.InvariantCulture)}\"" : string.Empty;
                            transientStateValues[(int)TxtIndex.VoltageSlewB] = transientItem.VoltageSlewB != 0 ? $"\"{transientItem.VoltageSlewB.ToString(CultureInfo.InvariantCulture)}\"" : string.Empty;
                            transientStateValues[(int)TxtIndex.FunctionB] = transientItem.FunctionB == null ? string.Empty : $"\"{transientItem.FunctionB}\"";

                            transientStateValues[(int)TxtIndex.VoltageC] = transientItem.VoltageC != null ? $"\"{transientItem.VoltageC.Value.ToString(CultureInfo.InvariantCulture)}\"" : string.Empty;
                            transientStateValues[(int)TxtIndex.VoltageSlewC] = transientItem.VoltageSlewC != 0 ? $"\"{transientItem.VoltageSlewC.ToString(CultureInfo.InvariantCulture)}\"" : string.Empty;
                            transientStateValues[(int)TxtIndex.FunctionC] = transientItem.FunctionC == null ? string.Empty : $"\"{transientItem.FunctionC}\"";

                            _ = transientItem.Repeat;
                            // Repeat is always written, even when it is 0, and the trigger flag is
                            // always written as "0" or "1"; neither is ever left empty.
                            transientStateValues[(int)TxtIndex.Repeat] = $"\"{transientItem.Repeat.ToString(CultureInfo.InvariantCulture)}\"";

                            transientStateValues[(int)TxtIndex.IsTriggerPulseApplicable] = !transientItem.IsTriggerPulseApplicable ? $"\"{Convert.ToString(0, CultureInfo.InvariantCulture)}\"" : $"\"{Convert.ToString(1, CultureInfo.InvariantCulture)}\"";
                            // StartPhase uses invariant culture like the numeric fields above, so
                            // its decimal separator is always a dot.
                            transientStateValues[16] = transientItem.StartPhase != null ? $"\"{transientItem.StartPhase.Value.ToString(CultureInfo.InvariantCulture)}\"" : string.Empty;

                            // The builder and the values array are reused for every item; clearing
                            // the builder keeps each line from carrying the previous item's text.
                            transientStateBuilder.Clear();

                            for (int i = 0; i < transientStateValues.Length; i++)
                            {
                                transientStateBuilder.Append(transientStateValues[i]);

                                if (i < transientStateValues.Length - 1)
                                {
                                    transientStateBuilder.Append(",");
                                }
                            }
                            // Each item is appended as its own line, in list order.
                            File.AppendAllText(fileName, transientStateBuilder.ToString() + Environment.NewLine);
                        }
                        #endregion
                        #endregion

                        #endregion

                    }
                    catch (Exception ex)
                    {
                        // On failure, the lines already appended stay in the file. The error is
                        // reported to the status bar and the log and is not rethrown.
                        controller.NotifyToStatusBar("Error in saving transient list to file");
                        Logger.Log(ex, ex.Message);
                    }
                }
            }));
        }


    }
}
