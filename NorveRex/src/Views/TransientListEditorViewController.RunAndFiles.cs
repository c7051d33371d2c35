using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Microsoft.Win32;
using NorveRex.PresentationEntities;
using NorveRex.PresentationEntities.Enums;
using PowerSeries.Common.Enums;
using PowerSeries.Common.Logging;
using Telerik.Windows.Controls;
using TransientListItem = NorveRex.PresentationEntities.TransientListItem.TransientListItem;

namespace NorveRex.Views
{
    public partial class TransientListEditorViewController
    {
        /// <summary>
        /// Run command task: asks on the UI thread whether the output relay may be switched on for the run; the
        /// answer goes to OnConfirmationWindowClosed, which starts the run.
        /// </summary>
        private void OnRunTransientList()
        {
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                var parameters = new DialogParameters
                {
                    Content = "The output relay will be switched on to run the transient list. Do you want to continue?",
                    OkButtonContent = "Yes",
                    CancelButtonContent = "No",
                    Owner = Application.Current.MainWindow
                };
                parameters.Closed += OnConfirmationWindowClosed;
                RadWindow.Confirm(parameters);
            }), System.Windows.Threading.DispatcherPriority.Send);
        }

        /// <summary>
        /// Runs the transient list on a worker task under the run's abort token. An abort ends the run through
        /// the abort command, which restores the outputs; any other failure is logged, reported in the status
        /// bar and aborts the run.
        /// </summary>
        private void TransientRun()
        {
            startTransientTask = new Task(() =>
            {
                try
                {
                    StartTransientExecution();
                }
                catch (OperationCanceledException)
                {
                    // The abort command handler stops the device and restores the outputs.
                }
                catch (Exception ex)
                {
                    Logger.Log(ex, ex.Message);
                    controller.NotifyToStatusBar("Transient execution failed");
                    OnAbortTransient();
                }
            }, runTransientAbortTokenSource.Token);
            startTransientTask.Start();
        }

        /// <summary>
        /// Before the lists are written: keeps the steady-state settings that the end of the run restores, and puts
        /// the outputs into list mode (the end of the run sets fixed mode back).
        /// </summary>
        private void PrepareBeforeTransientListInit()
        {
            SaveSteadyStateSettings();
            communicationService.Write("inst:coup all");
            if (controller.CheckSequoiaEloadCurrentMode())
            {
                communicationService.Write("curr:mode list;:curr:slew:mode list");
            }
            else
            {
                if (viewModel.IsFrequecySelected)
                {
                    communicationService.Write("freq:mode list");
                }
                communicationService.Write("volt:mode list;:volt:slew:mode list");
            }
            if (DeviceContext.Instance.SteadyState.IsAdvOptFeatEnabled)
            {
                communicationService.Write("func:mode list");
            }
        }

        /// <summary>
        /// Polls "trig:stat?" every 500 ms until the device reports idle, so the next list is not started on top of a
        /// running one. An abort of the run throws out of the wait; a failed read keeps the last state.
        /// </summary>
        private void PollForTriggerStatus(CancellationToken token)
        {
            string operationState = "idle";
            do
            {
                Thread.Sleep(500);
                token.ThrowIfCancellationRequested();
                var result = communicationService.Read("trig:stat?");
                if (result.IsOperationSuccessful)
                {
                    operationState = result.DeviceValue;
                }
            } while (operationState.ToLowerInvariant() != "idle" && !token.IsCancellationRequested);
        }

        /// <summary>
        /// Waits in 200 ms steps until the device reports no error, which is taken to mean the list has been
        /// accepted and started. Cancellation and any read error end the wait quietly.
        /// </summary>
        private void PollForSystemError(CancellationToken token)
        {
            try
            {
                string receivedValue = string.Empty;
                do
                {
                    Thread.Sleep(200);
                    token.ThrowIfCancellationRequested();
                    receivedValue = communicationService.Read("syst:error?").DeviceValue;
                } while (!token.IsCancellationRequested && receivedValue != "0,\"No error\"" && receivedValue != "0,No error");
            }
            catch (Exception ex)
            {
                Logger.Log(ex, ex.Message);
            }
        }

        /// <summary>
        /// Writes the block of the list that starts at startPhaseIndex to the source: count, repeat, dwell,
        /// trigger, frequency and function lists, and the voltage (or, for the e-load current mode, current) lists
        /// of every checked phase. startPhaseIndex moves to the next item that has its own start phase.
        /// </summary>
        private void TransientListExecutionInitialize()
        {
            bool isCurrentMode = controller.CheckSequoiaEloadCurrentMode();
            string level = isCurrentMode ? "LIST:CURR " : "LIST:VOLT ";
            string slew = isCurrentMode ? "LIST:CURR:SLEW " : "LIST:VOLT:SLEW ";
            var repeatBuilder = new StringBuilder("LIST:REP ");
            var dwellBuilder = new StringBuilder("LIST:DWELL ");
            var frequencyBuilder = new StringBuilder("LIST:FREQ ");
            var triggerBuilder = new StringBuilder("LIST:TTLT ");
            var levelA = new StringBuilder(level);
            var levelB = new StringBuilder(level);
            var levelC = new StringBuilder(level);
            var slewA = new StringBuilder(slew);
            var slewB = new StringBuilder(slew);
            var slewC = new StringBuilder(slew);
            var functionA = new StringBuilder("LIST:FUNC ");
            var functionB = new StringBuilder("LIST:FUNC ");
            var functionC = new StringBuilder("LIST:FUNC ");
            bool onAllDataPoints = viewModel.SelectedTriggerOptionMode != null && viewModel.SelectedTriggerOptionMode.Value == TestStandardTriggerOptions.OnAllDataPoints;

            // The block's first item sets the sync phase angle; with no blocks the trigger is immediate.
            if (numTransBlocks > 0 && viewModel.TransientListItems[startPhaseIndex].StartPhase != null)
            {
                communicationService.Write(":init:cont 0;:trig:sync:phas " + viewModel.TransientListItems[startPhaseIndex].StartPhase.Value.ToString(CultureInfo.InvariantCulture) + ";:trig:sync:sour phas");
            }
            else
            {
                communicationService.Write(":init:cont 0;:trig:sync:sour imm");
            }

            firstItemIndex = startPhaseIndex;
            for (int i = startPhaseIndex; i < viewModel.TransientListItems.Count; i++)
            {
                TransientListItem item = viewModel.TransientListItems[i];
                if (item.StartPhase != null && i != startPhaseIndex)
                {
                    startPhaseIndex = i;
                    break;
                }
                // An Empty row sends nothing, and the next row begins the block in its place.
                if (item.TransientType == TransientType.Empty)
                {
                    if (i == firstItemIndex)
                    {
                        firstItemIndex++;
                    }
                    continue;
                }

                // Surge/sag items send two list points, so every per-point list gets a second entry for them.
                bool twoPoints = item.TransientType == TransientType.VoltageSurgeOrSag || item.TransientType == TransientType.FrequencySurgeOrSag || item.TransientType == TransientType.CurrentSurgeOrSag;
                string repeat = item.Repeat.ToString(CultureInfo.InvariantCulture) + ",";
                repeatBuilder.Append(twoPoints ? repeat + repeat : repeat);
                // Each row runs for its dwell and its delay, as the run waits; a surge/sag's delay (at the level it
                // returns to) is a point of its own.
                CreateTimeList(dwellBuilder, item, twoPoints ? item.DwellTime : item.DwellTime + item.DelayTime);
                if (twoPoints)
                {
                    CreateTimeList(dwellBuilder, item, item.DelayTime);
                }
                CreateFrequencyList(frequencyBuilder, item);
                triggerBuilder.Append(onAllDataPoints || item.IsTriggerPulseApplicable ? "1," : "0,");
                if (twoPoints)
                {
                    triggerBuilder.Append("0,");
                }
                if (isCurrentMode)
                {
                    CreateCurrentList(levelA, levelB, levelC, item);
                    CreateCurrentSlewList(levelA, slewA, levelB, slewB, levelC, slewC, item);
                }
                else
                {
                    CreateVoltageList(levelA, levelB, levelC, item);
                    CreateVoltageSlewList(levelA, slewA, levelB, slewB, levelC, slewC, item);
                    AppendFunction(functionA, item.FunctionA, twoPoints);
                    AppendFunction(functionB, item.FunctionB, twoPoints);
                    AppendFunction(functionC, item.FunctionC, twoPoints);
                }
            }

            communicationService.Write(ListCommandHanlder(numTransBlocks));
            communicationService.Write(repeatBuilder.ToString().TrimEnd(','));
            communicationService.Write(dwellBuilder.ToString().TrimEnd(','));
            totalDwellTime = dwellBuilder.ToString().Replace("LIST:DWELL ", string.Empty).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                .Sum(x => double.Parse(x, CultureInfo.InvariantCulture));
            if (!isCurrentMode && viewModel.IsFrequecySelected)
            {
                communicationService.Write(frequencyBuilder.ToString().TrimEnd(','));
            }
            communicationService.Write(triggerBuilder.ToString().TrimEnd(','));

            // Phases are uncoupled so each one takes its own lists.
            communicationService.Write("inst:coup none");
            bool sendFunctions = !isCurrentMode && DeviceContext.Instance.SteadyState.VoltageMode.Value != VoltageMode.DC && DeviceContext.Instance.SteadyState.IsAdvOptFeatEnabled;
            foreach (var phase in viewModel.Phases.Where(x => x.IsChecked))
            {
                StringBuilder phaseLevel = phase.Value == Phase.A ? levelA : phase.Value == Phase.B ? levelB : levelC;
                StringBuilder phaseSlew = phase.Value == Phase.A ? slewA : phase.Value == Phase.B ? slewB : slewC;
                StringBuilder phaseFunction = phase.Value == Phase.A ? functionA : phase.Value == Phase.B ? functionB : functionC;
                communicationService.Write("INST:NSEL " + ((int)phase.Value).ToString(CultureInfo.InvariantCulture)
                    + ";:" + phaseLevel.ToString().TrimEnd(',') + ";:" + phaseSlew.ToString().TrimEnd(',')
                    + (sendFunctions ? ";:" + phaseFunction.ToString().TrimEnd(',') : string.Empty));
            }
        }

        /// <summary>
        /// One function entry per list point, sending "sine" as SIN and any other name trimmed as given.
        /// </summary>
        private static void AppendFunction(StringBuilder functionBuilder, string function, bool twoPoints)
        {
            string entry = (string.IsNullOrEmpty(function) || function.ToLowerInvariant() == "sine" ? "SIN" : function.Trim()) + ",";
            functionBuilder.Append(twoPoints ? entry + entry : entry);
        }

        /// <summary>
        /// Save command task: asks for a *.trl file on the UI thread and writes the list with its options there.
        /// </summary>
        private void ExecuteSaveFileDialog()
        {
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                var saveFileDialog = new SaveFileDialog { DefaultExt = ".trl", Filter = "Transient List (*.trl)|*.trl" };
                if (saveFileDialog.ShowDialog() != true)
                {
                    return;
                }
                try
                {
                    TransientListFile.Save(saveFileDialog.FileName, viewModel.RepeatCount,
                        viewModel.Phases.Select(x => x.IsChecked).ToList(),
                        viewModel.StartPhaseAngleModes.Select(x => x.IsChecked).ToList(),
                        viewModel.StartingphaseAngle, viewModel.TransientListItems);
                    viewModel.Filepath = saveFileDialog.FileName;
                }
                catch (Exception ex)
                {
                    controller.NotifyToStatusBar("Error in saving transient list to file");
                    Logger.Log(ex, ex.Message);
                }
            }));
        }

        /// <summary>
        /// Open command task: asks for a *.trl file on the UI thread and replaces the list and its options with the
        /// file's.
        /// </summary>
        private void ExecuteOpenFileDialog()
        {
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                var openFileDialog = new OpenFileDialog { DefaultExt = ".trl", Filter = "Transient List (*.trl)|*.trl" };
                if (openFileDialog.ShowDialog() != true)
                {
                    return;
                }
                try
                {
                    int repeatCount;
                    bool[] phases;
                    bool[] startPhaseAngleModes;
                    double startingPhaseAngle;
                    var items = TransientListFile.Load(openFileDialog.FileName, out repeatCount, out phases, out startPhaseAngleModes, out startingPhaseAngle);
                    viewModel.RepeatCount = repeatCount;
                    for (int i = 0; i < phases.Length && i < viewModel.Phases.Count; i++)
                    {
                        viewModel.Phases[i].IsChecked = phases[i];
                    }
                    for (int i = 0; i < startPhaseAngleModes.Length && i < viewModel.StartPhaseAngleModes.Count; i++)
                    {
                        viewModel.StartPhaseAngleModes[i].IsChecked = startPhaseAngleModes[i];
                    }
                    viewModel.StartingphaseAngle = startingPhaseAngle;
                    viewModel.TransientListItems.Clear();
                    items.ForEach(item => viewModel.TransientListItems.Add(item));
                    viewModel.IsTransientNotRunning = viewModel.TransientListItems.Sum(x => x.DwellTime) > 0;
                    viewModel.Filepath = openFileDialog.FileName;
                }
                catch (Exception ex)
                {
                    controller.NotifyToStatusBar("Open file failed");
                    Logger.Log(ex, ex.Message);
                }
            }));
        }
    }
}
