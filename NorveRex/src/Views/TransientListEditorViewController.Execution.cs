/*
 * Runs a transient list on the connected source: StartTransientExecution suspends the FM status,
 * shows progress, switches the output relay, aborts any running list and routes the TTL trigger,
 * then calls ReadSourceLevelsAndCountBlocks, PrepareBeforeTransientListInit and RunTransientBlocks
 * in that order. The read step fills the per-phase level fields, deviceFrequency and
 * numTransBlocks, which RunTransientBlocks depends on. RunTransientBlocks starts the list with
 * ":init" and mirrors each step in the view model while sleeping for that step's computed
 * duration. Throughout, it watches runTransientAbortTokenSource for an abort. After a full run it
 * returns the source to fixed mode, optionally acquires a waveform, stops the timer and reports
 * the result, while ListCommandHanlder builds the LIST:COUNT command from the block count and
 * execution mode.
 */
using PowerSeries.Common;
using PowerSeries.Common.Enums;
using PowerSeries.Communication.Contracts;
using PowerSeries.DeviceDescription;
using PowerSeries.Services;
using NorveRex.Controller;
using NorveRex.PresentationEntities;
using NorveRex.PresentationEntities.Enums;
using NorveRex.PresentationEntities.TransientListItem;
using NorveRex.Views.WaveForm;
using System;
using System.Dynamic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Telerik.Windows.Controls;
using PowerSeries.Communication.Contracts.Exceptions;
using System.Globalization;

namespace NorveRex.Views
{
    /// <summary>
    /// Controller Class for TransientListEditorView.
    /// </summary>
    public partial class TransientListEditorViewController
    {
        /// <summary>
        /// start transient execution
        /// </summary>
        private void StartTransientExecution()
        {
            // The FM status is suspended before any command reaches the source and is set to
            // restart only near the end of RunTransientBlocks, so an abort that leaves
            // RunTransientBlocks by exception does not reach that restart in this code.
            controller.SetFMStatusToSuspended();
            Thread.Sleep(500);

            // The view model flag is cleared for this run; RunTransientBlocks reads it at the end
            // to choose between the Aborted and Completed dialogs.
            viewModel.IsTransientAborted = false;          
            // Dispatcher.Invoke with Send priority runs the action on the UI thread and blocks the
            // caller until it finishes, so the text is set before the timer starts.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                viewModel.TransientProgressText = "Initializing Transient. Please wait....";
            }), System.Windows.Threading.DispatcherPriority.Send);
            StartTransientTimer();

            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                controller.MakeOutputRelayOnOff(true, false);
                Task.Delay(200);
            }), System.Windows.Threading.DispatcherPriority.Send);
          
            // Any list still running on the source is stopped first, and the trigger status poll
            // that follows is given the shared abort token so a user abort reaches it.
            communicationService.Write("abort");



            PollForTriggerStatus(runTransientAbortTokenSource.Token);
            System.Threading.Thread.Sleep(100);

            // With transient sync, the list drives the TTL trigger and the acquisition is armed
            // from that trigger; without sync, the TTL output is sourced from the list, put in
            // trigger mode and enabled.
            if (DeviceContext.Instance.SteadyState.IsTransSync)
            {
                communicationService.Write("outp:ttlt:sour list");
                communicationService.Write("outp:ttlt 1");
                communicationService.Write("trig:acq:sour ttlt");
                System.Threading.Thread.Sleep(100);
            }
            else
            {
                communicationService.Write("outp:ttlt:sour list");
                communicationService.Write("OUTP:TTLT:MODE TRIG");
                communicationService.Write("outp:ttlt:stat 1");
            }

            // RunTransientBlocks relies on numTransBlocks and, in voltage mode, on
            // deviceFrequency, both of which are set by the read step, so that step has to come
            // before the run.
            ReadSourceLevelsAndCountBlocks();
            PrepareBeforeTransientListInit();
            RunTransientBlocks();
        }

        /// <summary>
        /// Reads the present level of each phase and the frequency, from which the lists start, and counts the
        /// list's blocks: what a run and Write to Source need before the lists are written.
        /// </summary>
        private void ReadSourceLevelsAndCountBlocks()
        {
            // Each phase is selected with inst:nsel and given 100 ms before it is queried. In
            // electronic-load current mode the current is read, otherwise the voltage. A failed
            // read leaves the field at its previous value, while a reply that does not parse sets
            // it to 0, as Double.TryParse does.
            if (DeviceContext.Instance.SteadyState.Phases[0] != null)
            {
                communicationService.Write("inst:nsel 1");
                System.Threading.Thread.Sleep(100);
                if (controller.CheckSequoiaEloadCurrentMode())
                {
                    // Extract the single numeric value from device reply.
                    var readString = communicationService.Read("curr?");
                    if (readString.IsOperationSuccessful)
                    {
                        Double.TryParse(readString.DeviceValue, NumberStyles.Float, CultureInfo.InvariantCulture, out deviceCurrentA);
                    }
                }
                else
                {
                    // Extract the single numeric value from device reply.
                    var readString = communicationService.Read("volt?");
                    if (readString.IsOperationSuccessful)
                    {
                        Double.TryParse(readString.DeviceValue, NumberStyles.Float, CultureInfo.InvariantCulture, out deviceVoltageA);
                    }
                }
            }

            // Phases B and C are read only outside single phase mode, so in single phase mode
            // their voltage and current fields keep whatever they held before this call.
            if (DeviceContext.Instance.SteadyState.Phases[1] != null && DeviceContext.Instance.SteadyState.PhaseMode.Value != PhaseMode.Single)
            {
                communicationService.Write("inst:nsel 2");
                System.Threading.Thread.Sleep(100);
                if (controller.CheckSequoiaEloadCurrentMode())
                {
                    // Extract the single numeric value from device reply.
                    var readString = communicationService.Read("curr?");
                    if (readString.IsOperationSuccessful)
                    {
                        Double.TryParse(readString.DeviceValue, NumberStyles.Float, CultureInfo.InvariantCulture, out deviceCurrentB);
                    }
                }
                else
                {
                    // Extract the single numeric value from device reply.
                    var readString = communicationService.Read("volt?");
                    if (readString.IsOperationSuccessful)
                    {
                        Double.TryParse(readString.DeviceValue, NumberStyles.Float, CultureInfo.InvariantCulture, out deviceVoltageB);
                    }
                }
            }

            if (DeviceContext.Instance.SteadyState.Phases[2] != null && DeviceContext.Instance.SteadyState.PhaseMode.Value != PhaseMode.Single)
            {
                communicationService.Write("inst:nsel 3");
                System.Threading.Thread.Sleep(100);
                if (controller.CheckSequoiaEloadCurrentMode())
                {
                    // Extract the single numeric value from device reply.
                    var readString = communicationService.Read("curr?");
                    if (readString.IsOperationSuccessful)
                    {
                        Double.TryParse(readString.DeviceValue, NumberStyles.Float, CultureInfo.InvariantCulture, out deviceCurrentC);
                    }
                }
                else
                {
                    // Extract the single numeric value from device reply.
                    var readString = communicationService.Read("volt?");
                    if (readString.IsOperationSuccessful)
                    {
                        Double.TryParse(readString.DeviceValue, NumberStyles.Float, CultureInfo.InvariantCulture, out deviceVoltageC);
                    }
                }
            }

            // The frequency is read only in voltage mode; RunTransientBlocks divides cycle counts
            // by deviceFrequency in that mode, so a value of 0 here reaches that division.
            if (!controller.CheckSequoiaEloadCurrentMode())
            {
                var readString = communicationService.Read("freq?");
                if (readString.IsOperationSuccessful)
                {
                    Double.TryParse(readString.DeviceValue, NumberStyles.Float, CultureInfo.InvariantCulture, out deviceFrequency);
                }
            }

            // Both values are reset so that every start counts the blocks afresh and begins at the
            // first step.
            startPhaseIndex = 0;
            numTransBlocks = 0;

            // Each item with a StartPhase opens a block, and the first item without one opens a
            // block only if none is counted yet. For example, items [none, set, none, set] give 1,
            // 2, 2, 3, so there are 3 blocks. A list with no StartPhase at all gives 1, and an
            // empty list gives 0.
            for (int i = 0; i < viewModel.TransientListItems.Count; i++)
            {
                if (viewModel.TransientListItems[i].StartPhase != null)
                {
                    numTransBlocks++;
                }
                else if (numTransBlocks == 0)
                {
                    numTransBlocks++;
                }
            }
        }

        /// <summary>
        /// Writes and starts the list block by block and waits out its steps, then puts the source back to fixed mode
        /// and reports the end of the run.
        /// </summary>
        private void RunTransientBlocks()
        {
            // This local flag is separate from viewModel.IsTransientAborted and is set only by the
            // cancellation callbacks registered below.
            bool IsTransientAborted = false;
            // With more than one block, each block is written and started in turn inside every
            // repetition; with one block (or none), the list is started once and the loop only
            // tracks its steps.
            if (numTransBlocks > 1)
            {
                // A RepeatCount of 0 is treated as one run. Continuous mode uses 200000000
                // repetitions, so in that mode the loop ends only through an abort.
                double repeatcount = ViewModel.RepeatCount == 0 ? 1 : ViewModel.RepeatCount;

                var executionMode = viewModel.ExecutionModes.FirstOrDefault(x => x.IsChecked);
                if (executionMode.Value == ExecutionModes.Continuous)
                    repeatcount = 200000000;

                int totalDwellTimeinms = 0;
                for (int rep = 0; rep < repeatcount; rep++)
                {
                    // Each repetition starts again at the first block, with both step indices at
                    // 0.
                    startPhaseIndex = 0;
                    int stepStartIndex = 0, stepEndIndex = 0;
                    for (int i = 0; i < numTransBlocks; i++)
                    {
                        TransientListExecutionInitialize();

                        // External trigger and transient sync each arm the acquisition from the
                        // TTL trigger; when both are set, the same commands are sent twice.
                        if (viewModel.TransientOptions.TriggerOption == TestStandardTriggerOptions.External)
                        {
                            communicationService.Write("TRIG:ACQ:SOUR TTLT");
                            System.Threading.Thread.Sleep(100);
                            communicationService.Write(":INIT:ACQ");
                            System.Threading.Thread.Sleep(100);
                        }
                        if (DeviceContext.Instance.SteadyState.IsTransSync)
                        {
                            communicationService.Write("TRIG:ACQ:SOUR TTLT");
                            System.Threading.Thread.Sleep(100);
                            communicationService.Write(":INIT:ACQ");
                            System.Threading.Thread.Sleep(100);
                        }
                        // ":init" starts the block just initialized on the source, and the system
                        // error poll then gets the abort token.
                        communicationService.Write(":init");

                        PollForSystemError(runTransientAbortTokenSource.Token);

                        // A block ends at startPhaseIndex as it stands after
                        // TransientListExecutionInitialize, unless that equals the previous end,
                        // in which case it runs to the end of the list. For example, with 6 items
                        // and startPhaseIndex 3, block one covers steps 0 to 2; if the next
                        // initialize leaves it at 3, block two covers steps 3 to 5. If the first
                        // initialize leaves startPhaseIndex at 0, the first block covers the whole
                        // list.
                        stepEndIndex = (stepEndIndex == startPhaseIndex) ? viewModel.TransientListItems.Count : startPhaseIndex;
                        for (int index = stepStartIndex; index < stepEndIndex; index++)
                        {
                            // Cancelling the token runs this callback, which sets the local abort
                            // flag and zeroes the indices; the check after the wait below then
                            // sees the flag.
                            runTransientAbortTokenSource.Token.Register(() =>
                            {
                                IsTransientAborted = true;
                                startPhaseIndex = 0;
                                stepStartIndex = 0;
                                stepEndIndex = 0;
                            }
                            );

                            // Progress is written on the UI thread and selects the current step in
                            // the view; continuous mode leaves out the total run count, and its
                            // action sets repeatcount to the same 200000000 again.
                            if (executionMode.Value != ExecutionModes.Continuous)
                            {
                                Application.Current.Dispatcher.Invoke(new Action(() =>
                                {                                           
                                    viewModel.SelectedTransientListItem = viewModel.TransientListItems[index];
                                    viewModel.TransientProgressText = "Run Count " + (rep + 1) + " of " + viewModel.RepeatCount + " : Executed step " + (index + 1) + " of " + viewModel.TransientListItems.Count().ToString() + " step(s)";
                                }), System.Windows.Threading.DispatcherPriority.Send);
                            }
                            else
                            {
                                Application.Current.Dispatcher.Invoke(new Action(() =>
                                {
                                    repeatcount = 200000000;
                                    viewModel.SelectedTransientListItem = viewModel.TransientListItems[index];                                           
                                    viewModel.TransientProgressText = "Run Count " + (rep + 1) + " : Executed step " + (index + 1) + " of " + viewModel.TransientListItems.Count().ToString() + " step(s)";
                                }), System.Windows.Threading.DispatcherPriority.Send);

                                
                            }

                            // When times are in seconds, the wait is (DelayTime + DwellTime) * (Repeat + 1) seconds, rounded
                            // to three decimals and then turned into milliseconds. For example, a
                            // delay of 0.5, a dwell of 1.25 and a Repeat of 2 give 5.25 s, so the
                            // thread sleeps 5250 ms. A negative result makes Thread.Sleep throw.
                            if (viewModel.IsTimeInCycles)
                            {
                                // When times are in cycles, each cycle count is divided by a
                                // frequency: in current mode the sync settings frequency,
                                // otherwise the deviceFrequency read from the source. For example,
                                // a delay of 3, a dwell of 6, a frequency of 60 and a Repeat of 1
                                // give 0.3 s, so 300 ms. A deviceFrequency of 0 makes the result
                                // infinite or NaN, and Convert.ToInt32 then throws
                                // OverflowException.
                                if (controller.CheckSequoiaEloadCurrentMode())
                                {
                                    Thread.Sleep(Convert.ToInt32(Math.Round((viewModel.TransientListItems[index].DelayTime / DeviceContext.Instance.SteadyState.SyncSettingsFrequencyVal.CurrentValue + viewModel.TransientListItems[index].DwellTime / DeviceContext.Instance.SteadyState.SyncSettingsFrequencyVal.CurrentValue) * (viewModel.TransientListItems[index].Repeat + 1), 3) * 1000));
                                }
                                else
                                {
                                    Thread.Sleep(Convert.ToInt32(Math.Round((viewModel.TransientListItems[index].DelayTime / deviceFrequency + viewModel.TransientListItems[index].DwellTime / deviceFrequency) * (viewModel.TransientListItems[index].Repeat + 1), 3) * 1000));
                                }
                            }
                            else
                            {
                                Thread.Sleep(Convert.ToInt32(Math.Round((viewModel.TransientListItems[index].DelayTime + viewModel.TransientListItems[index].DwellTime) * (viewModel.TransientListItems[index].Repeat + 1), 3) * 1000));
                            }

                            // An abort raises OperationCanceledException from
                            // ThrowIfCancellationRequested, so the closing commands, the timer
                            // stop and the dialogs further down are not reached on that path.
                            if (IsTransientAborted || runTransientAbortTokenSource.Token.IsCancellationRequested)
                            {
                                runTransientAbortTokenSource.Token.ThrowIfCancellationRequested();
                                return;
                            }
                        }
                        // The next block starts at the step where this one ended.
                        stepStartIndex = startPhaseIndex;
                        // totalDwellTime is converted to whole seconds by Convert.ToInt32, which
                        // rounds half to even, and is added as milliseconds.
                        totalDwellTimeinms += Convert.ToInt32(totalDwellTime) * 1000;
                        // Trigger status is polled after each block, before the next block is
                        // initialized.
                        PollForTriggerStatus(runTransientAbortTokenSource.Token);
                    }
                }
            }
            else
            {
                // The single block is initialized and started once, before the repetitions, and no
                // further ":init" is sent inside the loop, so each repetition below only arms
                // acquisition, polls and paces the progress display.
                double repeatcount = ViewModel.RepeatCount == 0 ? 1 : ViewModel.RepeatCount;
                var executionMode = viewModel.ExecutionModes.FirstOrDefault(x => x.IsChecked);
                TransientListExecutionInitialize();
                communicationService.Write(":init");
                PollForTriggerStatus(runTransientAbortTokenSource.Token);
                for (int rep = 0; rep < repeatcount; rep++)
                {
                    if (viewModel.TransientOptions.TriggerOption == TestStandardTriggerOptions.External)
                    {
                        communicationService.Write("TRIG:ACQ:SOUR TTLT");
                        System.Threading.Thread.Sleep(100);
                        communicationService.Write(":INIT:ACQ");
                        System.Threading.Thread.Sleep(100);
                    }
                    if (DeviceContext.Instance.SteadyState.IsTransSync)
                    {
                        communicationService.Write("TRIG:ACQ:SOUR TTLT");
                        System.Threading.Thread.Sleep(100);
                        communicationService.Write(":INIT:ACQ");
                        System.Threading.Thread.Sleep(100);
                    }
                    // Trigger status and system errors are polled once per repetition, both with
                    // the abort token.
                    PollForTriggerStatus(runTransientAbortTokenSource.Token);
                    PollForSystemError(runTransientAbortTokenSource.Token);
                    for (int i = 0; i < viewModel.TransientListItems.Count; i++)
                    {
                        // This callback only sets the local flag and resets startPhaseIndex, since
                        // this path has no step indices.
                        runTransientAbortTokenSource.Token.Register(() =>
                        {
                            IsTransientAborted = true;
                            startPhaseIndex = 0;
                        }
                        );

                        if (executionMode.Value != ExecutionModes.Continuous)
                        {
                            Application.Current.Dispatcher.Invoke(new Action(() =>
                            {                                            
                                viewModel.SelectedTransientListItem = viewModel.TransientListItems[i];
                                viewModel.TransientProgressText = "Run Count " + (rep + 1) + " of " + viewModel.RepeatCount + " : Executed step " + (i + 1) + " of " + viewModel.TransientListItems.Count().ToString() + " step(s)";
                            }), System.Windows.Threading.DispatcherPriority.Send);
                        }
                        else
                        {
                            Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                repeatcount = 200000000;
                                viewModel.SelectedTransientListItem = viewModel.TransientListItems[i];                                            
                                viewModel.TransientProgressText = "Run Count " + (rep + 1) + " : Executed step " + (i + 1) + " of " + viewModel.TransientListItems.Count().ToString() + " step(s)";
                            }), System.Windows.Threading.DispatcherPriority.Send);
                        }

                        // The wait uses the same formula as the multi-block path, with the same
                        // frequency choice and the same overflow on a zero frequency.
                        if (viewModel.IsTimeInCycles)
                        {
                            if (controller.CheckSequoiaEloadCurrentMode())
                            {
                                Thread.Sleep(Convert.ToInt32(Math.Round((viewModel.TransientListItems[i].DelayTime / DeviceContext.Instance.SteadyState.SyncSettingsFrequencyVal.CurrentValue + viewModel.TransientListItems[i].DwellTime / DeviceContext.Instance.SteadyState.SyncSettingsFrequencyVal.CurrentValue) * (viewModel.TransientListItems[i].Repeat + 1), 3) * 1000));
                            }
                            else
                            {
                                Thread.Sleep(Convert.ToInt32(Math.Round((viewModel.TransientListItems[i].DelayTime / deviceFrequency + viewModel.TransientListItems[i].DwellTime / deviceFrequency) * (viewModel.TransientListItems[i].Repeat + 1), 3) * 1000));
                            }
                        }
                        else
                        {
                            Thread.Sleep(Convert.ToInt32(Math.Round((viewModel.TransientListItems[i].DelayTime + viewModel.TransientListItems[i].DwellTime) * (viewModel.TransientListItems[i].Repeat + 1), 3) * 1000));
                        }

                        // This throws as soon as the token is cancelled, before the flag check
                        // below.
                        runTransientAbortTokenSource.Token.ThrowIfCancellationRequested();
                        if (IsTransientAborted || runTransientAbortTokenSource.Token.IsCancellationRequested)
                        {
                            runTransientAbortTokenSource.Token.ThrowIfCancellationRequested();
                            return;
                        }
                    }
                }
            }
            // The rest of the method is reached only after every repetition has finished without
            // an abort: the list is stopped, all instruments are coupled, and current, or
            // frequency and voltage, are returned to fixed mode.
            communicationService.Write("abort");

            if (controller.CheckSequoiaEloadCurrentMode())
            {
                communicationService.Write("inst:coup all");
                communicationService.Write("curr:mode fix;:curr:slew:mode fix");
            }
            else
            {
                communicationService.Write("inst:coup all");
                communicationService.Write("freq:mode fix;:freq:slew:mode fix");
                communicationService.Write("volt:mode fix;:volt:slew:mode fix");
            }

            // The function mode is reset only when the advanced option feature is enabled.
            if (DeviceContext.Instance.SteadyState.IsAdvOptFeatEnabled)
            {
                communicationService.Write("func:mode fix");//Funtion mode to fix after USER SHIFT MODE(advance opt feature)
            }
            // The list mode and the TTL trigger output are set back, undoing the TTL settings made
            // in StartTransientExecution.
            communicationService.Write("LIST:MODE EOT");
            communicationService.Write("outp:ttlt:stat 0");
            communicationService.Write("outp:ttlt:sour bot");
            communicationService.Write("OUTP:TTLT:MODE FSTR");

            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                viewModel.TransientProgressText = "Transient Execution Completed";
            }), System.Windows.Threading.DispatcherPriority.Send);

            // The waveform is acquired automatically only when it was requested and the view
            // model's steady state is not in transient sync.
            if (viewModel.IsAutoAcquireWaveform && !viewModel.SteadyState.IsTransSync)
            {
                viewModel.TransientProgressText = "Auto-Acquiring Waveform. Please wait...";
                viewModel.WaveFormViewController.AquireWaveformData(!DeviceContext.Instance.SteadyState.IsTransSync);
                viewModel.TransientProgressText = "Auto-Acquire Waveform Completed";
            }

            // The timer started in StartTransientExecution is stopped, and the FM status suspended
            // there is set to restart.
            StopTransientTimer();
            controller.SetFMStatusToRestart();

            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                // The dialog follows viewModel.IsTransientAborted, not the local flag, and the
                // sync run is marked complete only when that flag is false and transient sync is
                // on.
                if (viewModel.IsTransientAborted)
                {
                    RadWindow.Alert(new DialogParameters()
                    {
                        Content = "Transient Execution Aborted",
                        Owner = Application.Current.MainWindow
                    });
                }
                else
                {
                    RadWindow.Alert(new DialogParameters()
                    {
                        Content = "Transient Execution Completed",
                        Owner = Application.Current.MainWindow
                    });
                    if (DeviceContext.Instance.SteadyState.IsTransSync)
                        DeviceContext.Instance.SteadyState.IsTransSyncRunCompleted = true;
                }
                // The busy state is cleared and announced, and the view is marked as not running,
                // which happens here only after a full run.
                DeviceContext.Instance.IsDeviceBusy = false;
                controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy");
                viewModel.IsTransientNotRunning = true;
            }), System.Windows.Threading.DispatcherPriority.Send);
            
        }

        /// <summary>
        /// Used to form LIST:COUNT command based no the number of blocks
        /// </summary>
        /// <param name="totalBlocks"></param>
        /// <returns></returns>
        public string ListCommandHanlder(int totalBlocks)
        {
            // A RepeatCount of 0 counts as one run, as in RunTransientBlocks.
            string listCountString = string.Empty;            
            int repeatcount = ViewModel.RepeatCount == 0? 1 : ViewModel.RepeatCount;
            var executionMode = viewModel.ExecutionModes.FirstOrDefault(x => x.IsChecked);
            // In continuous mode, several blocks give "LIST:COUNT 1" because each block is started
            // in turn, while one block (or none) gives "LIST:COUNT 200000000".
            if (executionMode.Value == ExecutionModes.Continuous)
            {
                if (totalBlocks > 1)
                {
                    listCountString = "LIST:COUNT 1";
                }
                else
                {
                    listCountString = "LIST:COUNT 200000000";                   
                }
            }
            else if (totalBlocks == 1)
            {
                // A single block repeats on the source itself; for example, a RepeatCount of 5
                // gives "LIST:COUNT 5", and a RepeatCount of 0 gives "LIST:COUNT 1".
                listCountString = "LIST:COUNT " + repeatcount;
            }
            else if (totalBlocks > 1)
            {
                listCountString = "LIST:COUNT 1";
            }
            // Outside continuous mode, a totalBlocks of 0 or less matches no branch, so the result
            // is the empty string.
            return listCountString;
        }
    }
}
