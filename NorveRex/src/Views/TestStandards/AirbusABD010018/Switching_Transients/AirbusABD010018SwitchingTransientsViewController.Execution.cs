/*
 * Runs a switching-transient test on the connected source, one pass per transient block.
 * StartTransientExecution suspends the FM feature and reads back the present phase voltages and
 * frequency. It then splits the transient list into blocks at the items that carry a start phase.
 * For each block, TransientListExecutionInitialize turns the items into device list commands, and
 * ":init" starts the run. The method paces the progress display by sleeping through each step's
 * delay and dwell, then returns the device to fixed mode. The shared fields startPhaseIndex,
 * numTransBlocks and totalDwellTime carry state between the loop and
 * TransientListExecutionInitialize, so the loop must call it once per block, in order.
 */
namespace NorveRex.Views.TestStandards.AirbusABD010018.Switching_Transients
{
    using NorveRex.PresentationEntities;
    using NorveRex.PresentationEntities.TransientListItem;
    using System;
    using System.Windows;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Timers;
    using System.Text;
    using System.Globalization;
    using System.Linq;
    using PowerSeries.Common.Enums;
    using NorveRex.PresentationEntities.Enums;
    using PowerSeries.Services;
    using Telerik.Windows.Controls;
    using Enums = NorveRex.PresentationEntities.Enums;
    using pd = PresentationEntities.DeviceContext;

    public partial class AirbusABD010018SwitchingTransientsViewController
    {
        /// <summary>
        /// Start the Transient execution
        /// </summary>
        private void StartTransientExecution()
        {
            // For options N7 to N11 with a device setting chosen, UpdateFrequency(true) runs here
            // before anything is sent, and UpdateFrequency(false) runs after the completion dialog
            // below.
            if (ViewModel.Selected_N_Option == N_OptionsEnum.N7 ||
                ViewModel.Selected_N_Option == N_OptionsEnum.N8 ||
                ViewModel.Selected_N_Option == N_OptionsEnum.N9 ||
                ViewModel.Selected_N_Option == N_OptionsEnum.N10 ||
                ViewModel.Selected_N_Option == N_OptionsEnum.N11)
            {
                if (ViewModel.SelectedTestDeviceSetting != null)
                    UpdateFrequency(true);
            }

            //For Suspending FM During Transient Execution
            controller.SetFMStatusToSuspended();

            Thread.Sleep(500);
            viewModel.IsTransientAborted = false;
            // Dispatcher.Invoke at Send priority runs the update synchronously on the UI thread,
            // because this method runs off the UI thread and the view model is bound to the view.
            Application.Current.Dispatcher.Invoke(() =>
            {
                viewModel.TransientProgressText = "Initializing Transient. Please wait....";
            }, System.Windows.Threading.DispatcherPriority.Send);

            StartTransientTimer();

            Application.Current.Dispatcher.Invoke(() =>
            {
                controller.MakeOutputRelayOnOff(true, false);

                Task.Delay(200);
            }, System.Windows.Threading.DispatcherPriority.Send);

            // The pending list is aborted before trigger status is polled, so a leftover run
            // cannot be mistaken for the new one.
            communicationService.Write("abort");
            PollForTriggerStatus(runTransientAbortTokenSource.Token);
            Thread.Sleep(100);

            // The trigger output is sourced from the list in both branches. With transient sync,
            // the acquisition trigger also follows it; otherwise it is set to trigger mode and
            // enabled.
            if (DeviceContext.Instance.SteadyState.IsTransSync)
            {
                communicationService.Write("outp:ttlt:sour list");
                communicationService.Write("outp:ttlt 1");
                communicationService.Write("trig:acq:sour ttlt");
                Thread.Sleep(100);
            }
            else
            {
                communicationService.Write("outp:ttlt:sour list");
                communicationService.Write("OUTP:TTLT:MODE TRIG");
                communicationService.Write("outp:ttlt:stat 1");
            }

            // Each phase is selected with "inst:nsel" before "volt?", because the reading applies
            // to the selected phase. Phases B and C are skipped in single-phase mode.
            if (DeviceContext.Instance.SteadyState.Phases[0] != null)
            {
                //Set to phase 1
                communicationService.Write("inst:nsel 1");
                Thread.Sleep(100);
                var firstreadingA = communicationService.Read("volt?");

                if (firstreadingA.IsOperationSuccessful)
                {
                    // TryParse writes 0 into deviceVoltageA when the reply is not a number. A
                    // failed read leaves the previous value untouched.
                    double.TryParse(firstreadingA.DeviceValue, NumberStyles.Float, CultureInfo.InvariantCulture, out deviceVoltageA);
                }
            }
            if (DeviceContext.Instance.SteadyState.Phases[1] != null)
            {
                if (DeviceContext.Instance.SteadyState.PhaseMode.Value != PhaseMode.Single)
                {
                    communicationService.Write("inst:nsel 2");
                    Thread.Sleep(100);
                    var firstreadingB = communicationService.Read("volt?");

                    if (firstreadingB.IsOperationSuccessful)
                    {
                        double.TryParse(firstreadingB.DeviceValue, NumberStyles.Float, CultureInfo.InvariantCulture, out deviceVoltageB);
                    }
                }
            }
            if (DeviceContext.Instance.SteadyState.Phases[2] != null)
            {
                if (DeviceContext.Instance.SteadyState.PhaseMode.Value != PhaseMode.Single)
                {
                    communicationService.Write("inst:nsel 3");
                    Thread.Sleep(100);
                    var firstreadingC = communicationService.Read("volt?");

                    if (firstreadingC.IsOperationSuccessful)
                    {
                        double.TryParse(firstreadingC.DeviceValue, NumberStyles.Float, CultureInfo.InvariantCulture, out deviceVoltageC);
                    }
                }
            }

            var vfrequency = communicationService.Read("freq?");
            if (vfrequency.IsOperationSuccessful)
            {
                double.TryParse(vfrequency.DeviceValue, NumberStyles.Float, CultureInfo.InvariantCulture, out deviceFrequency);
            }

            PrepareBeforeTransientListInit();

            // A block starts at every item with a StartPhase. One more block counts the leading
            // items when the list does not start with one, so [-, -, SP, -] gives 2 blocks and
            // [SP, -] gives 1. The count is zero only for an empty list.
            startPhaseIndex = 0;
            numTransBlocks = 0;
            for (int i = 0; i < viewModel.TransientListItems.Count; i++)
            {
                if (viewModel.TransientListItems[i].StartPhase != null)
                {
                    numTransBlocks++;
                }
                else
                {
                    if (numTransBlocks == 0)
                        numTransBlocks++;
                }
            }

            // This local shadows viewModel.IsTransientAborted. Only the cancellation callbacks
            // below set it, and the final dialog reads the view model property instead.
            bool IsTransientAborted = false;
            if (numTransBlocks > 0)
            {
                // RepeatCount is forced to 1 first, so the repeat loop makes a single pass. The
                // zero check would otherwise map 0 to one pass.
                viewModel.RepeatCount = 1;
                double totalRepeatCount = ViewModel.RepeatCount == 0 ? 1 : ViewModel.RepeatCount;

                int totalWaittime = 0;
                for (int rep = 0; rep < totalRepeatCount; rep++)
                {
                    startPhaseIndex = 0;
                    int stepStartIndex = 0;
                    int stepEndIndex = 0;
                    for (int transCntr = 0; transCntr < numTransBlocks; transCntr++)
                    {
                        // Each call programs the lists for the block that starts at
                        // startPhaseIndex and moves startPhaseIndex to the next block's first
                        // item.
                        TransientListExecutionInitialize();
                        // With the internal trigger or with transient sync, acquisition is armed
                        // on the trigger output before ":init" starts the list. If both are true,
                        // the pair is sent twice.
                        if (viewModel.TransientOptions.TriggerOption == TestStandardTriggerOptions.Internal)
                        {
                            communicationService.Write("TRIG:ACQ:SOUR TTLT");
                            Thread.Sleep(100);
                            communicationService.Write(":INIT:ACQ"); // it needs initiate till LIST completion 
                            Thread.Sleep(100);
                        }
                        if (DeviceContext.Instance.SteadyState.IsTransSync)
                        {
                            communicationService.Write("TRIG:ACQ:SOUR TTLT");
                            Thread.Sleep(100);
                            communicationService.Write(":INIT:ACQ"); // it needs initiate till LIST completion 
                            Thread.Sleep(100);
                        }
                        communicationService.Write(":init");

                        //Wait initilize continuous execution
                        PollForSystemError(runTransientAbortTokenSource.Token);

                        // Worked example with items [SP, a, b, SP, c] and 2 blocks. Block 0:
                        // Initialize moves startPhaseIndex to 3, and 0 != 3, so steps 0..2 run.
                        // Block 1: startPhaseIndex stays 3, stepEndIndex equals it, so the end
                        // becomes Count (5) and steps 3..4 run. With a single block nothing moves,
                        // and 0 == 0 gives Count.
                        stepEndIndex = stepEndIndex == startPhaseIndex ? viewModel.TransientListItems.Count : startPhaseIndex;

                        for (int i = stepStartIndex; i < stepEndIndex; i++)
                        {
                            // A new callback is registered before every step, so a cancellation
                            // during the sleep sets the local abort flag and resets the block
                            // indices.
                            runTransientAbortTokenSource.Token.Register(() =>
                            {
                                IsTransientAborted = true;
                                startPhaseIndex = 0;
                                stepStartIndex = 0;
                                stepEndIndex = 0;

                            });
                            Application.Current.Dispatcher.Invoke(() =>
                            {
                                viewModel.SelectedTransientListItem = viewModel.TransientListItems[i];
                                viewModel.TransientProgressText = "Run Count " + (rep + 1).ToString() + " of " + viewModel.RepeatCount.ToString() + " : "
                                + "Executed step " + (i + 1).ToString() + " of " + viewModel.TransientListItems.Count().ToString() + " step(s)";
                            }, System.Windows.Threading.DispatcherPriority.Send);

                            // Progress is paced by time only, with no read-back per step.
                            // DelayTime 0.1 plus DwellTime 2.0 rounds to 2.1 s and sleeps 2100 ms.
                            Thread.Sleep(Convert.ToInt32(Math.Round(viewModel.TransientListItems[i].DelayTime + viewModel.TransientListItems[i].DwellTime, 3) * 1000));

                            if (!IsTransientAborted && !runTransientAbortTokenSource.Token.IsCancellationRequested)
                            {
                            }
                            else
                            {
                                // On abort, the OperationCanceledException leaves this method, so
                                // the restore commands and completion dialogs below do not run on
                                // this path.
                                runTransientAbortTokenSource.Token.ThrowIfCancellationRequested();
                                return;
                            }
                        }
                        // The next block begins at the index where the last Initialize call
                        // stopped.
                        stepStartIndex = startPhaseIndex;
                        totalWaittime = totalWaittime + Convert.ToInt32(totalDwellTime) * 1000;

                        PollForTriggerStatus(runTransientAbortTokenSource.Token);
                    }
                }
            }
            else
            {
                // This branch is reached only when the transient list is empty. Initialize then
                // uses immediate sync, and the step loop runs no iterations.
                double totalRepeatCount = 1;

                for (int rep = 0; rep < totalRepeatCount; rep++)
                {
                    TransientListExecutionInitialize();
                    if (viewModel.TransientOptions.TriggerOption == TestStandardTriggerOptions.Internal)
                    {
                        communicationService.Write("TRIG:ACQ:SOUR TTLT");
                        Thread.Sleep(100);
                        communicationService.Write(":INIT:ACQ"); // it needs initiate till LIST completion 
                        Thread.Sleep(100);
                    }
                    if (DeviceContext.Instance.SteadyState.IsTransSync)
                    {
                        communicationService.Write("TRIG:ACQ:SOUR TTLT");
                        Thread.Sleep(100);
                        communicationService.Write(":INIT:ACQ"); // it needs initiate till LIST completion 
                        Thread.Sleep(100);
                    }
                    communicationService.Write(":init");

                    //Wait initilize continuous execution
                    PollForSystemError(runTransientAbortTokenSource.Token);

                    for (int i = 0; i < viewModel.TransientListItems.Count; i++)
                    {
                        runTransientAbortTokenSource.Token.Register(() =>
                        {
                            IsTransientAborted = true;
                            startPhaseIndex = 0;
                        });
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            viewModel.SelectedTransientListItem = viewModel.TransientListItems[i];
                            viewModel.TransientProgressText = "Run Count " + (rep + 1).ToString() + " of " + viewModel.RepeatCount.ToString() + " : "
                            + "Executed step " + (i + 1).ToString() + " of " + viewModel.TransientListItems.Count().ToString() + " step(s)";
                        }, System.Windows.Threading.DispatcherPriority.Send);

                        Thread.Sleep(Convert.ToInt32(Math.Round(viewModel.TransientListItems[i].DelayTime + viewModel.TransientListItems[i].DwellTime, 3) * 1000));

                        // This branch throws straight after the sleep, so the abort check just
                        // below only acts when the local flag is set without a cancellation.
                        runTransientAbortTokenSource.Token.ThrowIfCancellationRequested();

                        if (!IsTransientAborted && !runTransientAbortTokenSource.Token.IsCancellationRequested)
                        {
                        }
                        else
                        {
                            runTransientAbortTokenSource.Token.ThrowIfCancellationRequested();
                            return;
                        }
                    }
                }
                PollForTriggerStatus(runTransientAbortTokenSource.Token);
            }
            // After the run, the device goes back to fixed frequency, voltage and slew modes, with
            // phases coupled again. The trigger output settings changed at the start are restored.
            communicationService.Write("abort");
            communicationService.Write("inst:coup all");
            communicationService.Write("freq:mode fix;:freq:slew:mode fix");
            communicationService.Write("volt:mode fix;:volt:slew:mode fix");
            if (DeviceContext.Instance.SteadyState.IsAdvOptFeatEnabled)
            {
                communicationService.Write("func:mode fix");
            }
            communicationService.Write("LIST:MODE EOT");
            communicationService.Write("outp:ttlt:stat 0");
            communicationService.Write("outp:ttlt:sour bot");
            communicationService.Write("OUTP:TTLT:MODE FSTR");

            Application.Current.Dispatcher.Invoke(() =>
            {
                viewModel.TransientProgressText = "Transient Execution Completed";
            }, System.Windows.Threading.DispatcherPriority.Send);

            StopTransientTimer();

            //For Restarting FM After Transient Execution
            controller.SetFMStatusToRestart();

            // Which alert is shown depends on viewModel.IsTransientAborted, not on the local flag.
            // Either way the device is then marked not busy, and the steady-state view is
            // notified.
            Application.Current.Dispatcher.Invoke(() =>
            {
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
                    // IsTransSyncRunCompleted is only set after a run that was not marked aborted.
                    if (DeviceContext.Instance.SteadyState.IsTransSync)
                    {
                        DeviceContext.Instance.SteadyState.IsTransSyncRunCompleted = true;
                    }
                }

                DeviceContext.Instance.IsDeviceBusy = false;
                controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy");
            }, System.Windows.Threading.DispatcherPriority.Send);

            if (ViewModel.Selected_N_Option == N_OptionsEnum.N7 ||
                ViewModel.Selected_N_Option == N_OptionsEnum.N8 ||
                ViewModel.Selected_N_Option == N_OptionsEnum.N9 ||
                ViewModel.Selected_N_Option == N_OptionsEnum.N10 ||
                ViewModel.Selected_N_Option == N_OptionsEnum.N11)
            {
                if (ViewModel.SelectedTestDeviceSetting != null)
                    UpdateFrequency(false);
            }
        }

        /// <summary>
        /// Runs on the UI thread so that the IsTransientRunning binding and the timer stop happen
        /// together.
        /// </summary>
        private void StopTransientTimer()
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                viewModel.IsTransientRunning = false;
                transientTimer.Stop();
            }, System.Windows.Threading.DispatcherPriority.Send);
        }

        /// <summary>
        /// Polls "syst:error?" every 200 ms until the reply is the no-error string, quoted or
        /// unquoted, or the given token is cancelled. Every exception is caught here, including the
        /// cancellation thrown inside, so an abort returns quietly. A null reply from a failed read
        /// keeps the loop going.
        /// </summary>
        private void PollForSystemError(CancellationToken token)
        {
            try
            {
                string receivedValue = string.Empty;
                do
                {
                    Thread.Sleep(200);
                    runTransientAbortTokenSource.Token.ThrowIfCancellationRequested();
                    var readResult = communicationService.Read("syst:error?");
                    receivedValue = readResult.DeviceValue;

                } while (!token.IsCancellationRequested && receivedValue != "0,\"No error\"" && receivedValue != "0,No error");
            }
            catch (Exception ex)
            {
                // ignored
            }
        }

        /// <summary>
        /// Builds and sends the list program for one block, starting at startPhaseIndex. Each
        /// builder collects one device list as "HEADER v1,v2,...", and the trailing comma is
        /// trimmed before sending. Surge or sag items take two list points, so every list gets two
        /// entries for them. The method also updates startPhaseIndex and totalDwellTime for
        /// StartTransientExecution.
        /// </summary>
        private void TransientListExecutionInitialize()
        {
            string strLfunc = "LIST:FUNC ";
            var selPhases2 = viewModel.Phases.Where(x => x.IsChecked);
            StringBuilder strCountBuilder = new StringBuilder();
            StringBuilder strRepBuilder = new StringBuilder();
            StringBuilder strDwellBuilder = new StringBuilder();
            StringBuilder strFreqBuilder = new StringBuilder();
            StringBuilder strFreqSlewBuilder = new StringBuilder();
            StringBuilder strTqtBuilder = new StringBuilder();
            StringBuilder voltABuilder = new StringBuilder();
            StringBuilder voltASlewBuilder = new StringBuilder();
            StringBuilder voltAFunctionBuilder = new StringBuilder();
            StringBuilder voltBBuilder = new StringBuilder();
            StringBuilder voltBSlewBuilder = new StringBuilder();
            StringBuilder voltBFunctionBuilder = new StringBuilder();
            StringBuilder voltCBuilder = new StringBuilder();
            StringBuilder voltCSlewBuilder = new StringBuilder();
            StringBuilder voltCFunctionBuilder = new StringBuilder();
            StringBuilder transListBuilder = new StringBuilder();
            StringBuilder transListBuilder2 = new StringBuilder();

            if (numTransBlocks >= 0)
                strCountBuilder.Append("LIST:COUNT 1");

            strRepBuilder.Append("LIST:REP ");
            strDwellBuilder.Append("LIST:DWELL ");
            strFreqBuilder.Append("LIST:FREQ ");
            strFreqSlewBuilder.Append("LIST:FREQ:SLEW ");
            strTqtBuilder.Append("LIST:TTLT ");

            voltABuilder.Append("LIST:VOLT "); voltBBuilder.Append("LIST:VOLT "); voltCBuilder.Append("LIST:VOLT ");
            voltASlewBuilder.Append("LIST:VOLT:SLEW "); voltBSlewBuilder.Append("LIST:VOLT:SLEW "); voltCSlewBuilder.Append("LIST:VOLT:SLEW ");
            voltAFunctionBuilder.Append(strLfunc); voltBFunctionBuilder.Append(strLfunc); voltCFunctionBuilder.Append(strLfunc);

            runTransientAbortTokenSource.Token.ThrowIfCancellationRequested();

            // One start-phase-angle mode is expected to be checked, because .Value is read from
            // the first checked mode.
            var selectedStartPhaseAngleMode = viewModel.StartPhaseAngleModes.FirstOrDefault(x => x.IsChecked);
            viewModel.TransientOptions.StartPhaseAngleMode = selectedStartPhaseAngleMode.Value;
            // When blocks exist, the run is synchronised to the first item's start phase. A null
            // StartPhase prints as an empty string and gives angle "0".
            if (numTransBlocks > 0)
            {
                var valStartAngle = "0";
                if (viewModel.TransientListItems[startPhaseIndex].StartPhase.ToString() == "")
                    valStartAngle = "0";
                else
                    valStartAngle = viewModel.TransientListItems[startPhaseIndex].StartPhase.Value.ToString(CultureInfo.InvariantCulture);
                communicationService.Write(":init:cont 0;:trig:sync:phas " + valStartAngle + ";:trig:sync:sour phas");
            }
            else
                communicationService.Write(":init:cont 0;:trig:sync:sour imm");

            // The loop stops at the next item that carries a StartPhase, so each block runs from
            // one start-phase item up to the next.
            for (int i = startPhaseIndex; i < viewModel.TransientListItems.Count; i++)
            {
                var item = viewModel.TransientListItems[i];

                if (item.StartPhase != null)
                {
                    if (i != startPhaseIndex)
                    {
                        startPhaseIndex = i;
                        break;
                    }
                }
                // Items of type None add no list points, but StartTransientExecution still steps
                // through them and sleeps their delay and dwell.
                if (item.TransientType != Enums.TransientType.None)
                {
                    // Two items, a plain step with Repeat 1 and a surge with Repeat 3, give
                    // "LIST:REP 1,3,3,".
                    strRepBuilder.Append(item.Repeat.ToString(CultureInfo.InvariantCulture) + ",");
                    if (item.TransientType == Enums.TransientType.VoltageSurgeOrSag || item.TransientType == Enums.TransientType.FrequencySurgeOrSag)
                        strRepBuilder.Append(item.Repeat.ToString(CultureInfo.InvariantCulture) + ",");
                    CreateTimeList(strDwellBuilder, item);
                    CreateFrequencyList(strFreqBuilder, item);
                    CreateFrequencySlewRateList(strFreqBuilder, strFreqSlewBuilder, item);
                    strTqtBuilder.Append(item.IsTriggerPulseApplicable ? "1," : "0,");
                    // Split never returns null, so every surge or sag item gets a second
                    // trigger-pulse entry of 0 next to its first.
                    if (item.TransientType == Enums.TransientType.VoltageSurgeOrSag || item.TransientType == Enums.TransientType.FrequencySurgeOrSag)
                    {
                        if (strTqtBuilder.ToString().Replace("LIST:TTLT ", string.Empty).Split(',') != null)
                            strTqtBuilder.Append("0,");
                    }
                    CreateVoltageList(voltABuilder, voltBBuilder, voltCBuilder, item);
                    CreateVoltageSlewList(voltABuilder, voltASlewBuilder, voltBBuilder, voltBSlewBuilder, voltCBuilder, voltCSlewBuilder, item);
                    CreateFunctionList(voltAFunctionBuilder, voltBFunctionBuilder, voltCFunctionBuilder, item);
                }
            }

            runTransientAbortTokenSource.Token.ThrowIfCancellationRequested();
            // The frequency and frequency-slew lists are built for every item but are only sent
            // when frequency is selected. The count and repeat lists are always sent.
            if (viewModel.IsFrequecySelected)
            {
                if (strCountBuilder.ToString() != "")
                    transListBuilder.Append(strCountBuilder.ToString().TrimEnd(',') + ";:"
                        + strRepBuilder.ToString().TrimEnd(',') + ";:"
                        + strFreqBuilder.ToString().TrimEnd(',') + ";:"
                        + strFreqSlewBuilder.ToString().TrimEnd(','));
                else
                    transListBuilder.Append(strRepBuilder.ToString().TrimEnd(',') + ";:"
                        + strFreqBuilder.ToString().TrimEnd(',') + ";:"
                        + strFreqSlewBuilder.ToString().TrimEnd(','));
            }
            else
            {
                if (strCountBuilder.ToString() != "")
                    transListBuilder.Append(strCountBuilder.ToString().TrimEnd(',') + ";:"
                        + strRepBuilder.ToString().TrimEnd(','));
                else
                    transListBuilder.Append(strRepBuilder.ToString().TrimEnd(','));
            }

            // An external trigger sets the list trigger output to a single value. An internal
            // trigger sends the per-point pulse list built above.
            if (viewModel.TransientOptions.TriggerOption == TestStandardTriggerOptions.External)
            {
                communicationService.Write("list:ttlt 1");
            }
            else if (viewModel.TransientOptions.TriggerOption == TestStandardTriggerOptions.Internal)
            {
                communicationService.Write(strTqtBuilder.ToString().TrimStart(':').TrimEnd(','));
            }
            communicationService.Write(transListBuilder.ToString());
            communicationService.Write(strDwellBuilder.ToString().TrimEnd(','));
            // totalDwellTime is parsed from the exact dwell list sent, so it matches what the
            // device was given.
            totalDwellTime = CalculateTotalDwellTime(strDwellBuilder.ToString().TrimEnd(','));
            // Phases are decoupled so each "INST:NSEL" list below applies to one phase only. The
            // final "inst:coup all" couples them again.
            communicationService.Write("inst:coup none");
            Thread.Sleep(200);
            runTransientAbortTokenSource.Token.ThrowIfCancellationRequested();
            // The query is enumerated only at ToList, after the lists are built, so the checked
            // phases are read at that moment. Phase A's segment has no leading ";:", unlike B and
            // C.
            if (selPhases2 != null)
            {
                selPhases2.ToList().ForEach(phase =>
                {
                    if (phase.Value == Phase.A)
                    {
                        transListBuilder2.Append("INST:NSEL 1");
                        transListBuilder2.Append(";:" + voltABuilder.ToString().TrimEnd(','));
                        transListBuilder2.Append(";:" + voltASlewBuilder.ToString().TrimEnd(','));
                        if (DeviceContext.Instance.SteadyState.VoltageMode.Value != VoltageMode.DC
                        && DeviceContext.Instance.SteadyState.IsAdvOptFeatEnabled)
                            transListBuilder2.Append(";:" + voltAFunctionBuilder.ToString().Trim().TrimEnd(','));
                    }

                    if (phase.Value == Phase.B)
                    {
                        transListBuilder2.Append(";:INST:NSEL 2");
                        transListBuilder2.Append(";:" + voltBBuilder.ToString().TrimEnd(','));
                        transListBuilder2.Append(";:" + voltBSlewBuilder.ToString().TrimEnd(','));
                        if (DeviceContext.Instance.SteadyState.VoltageMode.Value != VoltageMode.DC
                        && DeviceContext.Instance.SteadyState.IsAdvOptFeatEnabled)
                            transListBuilder2.Append(";:" + voltBFunctionBuilder.ToString().Trim().TrimEnd(','));
                    }

                    if (phase.Value == Phase.C)
                    {
                        transListBuilder2.Append(";:INST:NSEL 3");
                        transListBuilder2.Append(";:" + voltCBuilder.ToString().TrimEnd(','));
                        transListBuilder2.Append(";:" + voltCSlewBuilder.ToString().TrimEnd(','));
                        if (DeviceContext.Instance.SteadyState.VoltageMode.Value != VoltageMode.DC
                        && DeviceContext.Instance.SteadyState.IsAdvOptFeatEnabled)
                            transListBuilder2.Append(";:" + voltCFunctionBuilder.ToString().Trim().TrimEnd(','));
                    }
                });
            }
            // All selected phases go out as one compound command. TrimStart removes the leading
            // ";:" left when phase A is not selected.
            communicationService.Write(transListBuilder2.ToString().TrimStart(';', ':'));
        }

        /// <summary>
        /// Strips the "LIST:DWELL " header and adds the comma-separated values, so "LIST:DWELL
        /// 0.5,2,0.5" gives 3.0. A list with no values leaves one empty field, which double.Parse
        /// rejects with a FormatException.
        /// </summary>
        private double CalculateTotalDwellTime(string dwellList)
        {
            double totalTime = 0;
            dwellList = dwellList.ToUpper().Replace("LIST:DWELL ", "");
            string[] arrDwellVal = dwellList.Split(',');
            for (int index = 0; index < arrDwellVal.Length; index++)
            {
                totalTime = totalTime + double.Parse(arrDwellVal[index], CultureInfo.InvariantCulture);
            }
            return totalTime;
        }

        /// <summary>
        /// Function lists are filled only for non-DC voltage with the advanced option enabled, the
        /// same test used before they are sent. "sine" in any case becomes "SIN"; other names are
        /// trimmed and passed as they are. Surge or sag items append each entry twice.
        /// </summary>
        private static void CreateFunctionList(StringBuilder voltAFunctionBuilder, StringBuilder voltBFunctionBuilder, StringBuilder voltCFunctionBuilder, TransientListItem item)
        {
            if (DeviceContext.Instance.SteadyState.VoltageMode.Value != VoltageMode.DC
                        && DeviceContext.Instance.SteadyState.IsAdvOptFeatEnabled)
            {
                if (item.FunctionA.ToLowerInvariant() == "sine")
                {
                    voltAFunctionBuilder.Append("SIN,");
                    if (item.TransientType == Enums.TransientType.VoltageSurgeOrSag || item.TransientType == Enums.TransientType.FrequencySurgeOrSag)
                        voltAFunctionBuilder.Append("SIN,");
                }
                else
                {
                    voltAFunctionBuilder.Append(item.FunctionA.Trim() + ",");
                    if (item.TransientType == Enums.TransientType.VoltageSurgeOrSag || item.TransientType == Enums.TransientType.FrequencySurgeOrSag)
                        voltAFunctionBuilder.Append(item.FunctionA.Trim() + ",");
                }
                if (item.FunctionB.ToLowerInvariant() == "sine")
                {
                    voltBFunctionBuilder.Append("SIN,");
                    if (item.TransientType == Enums.TransientType.VoltageSurgeOrSag || item.TransientType == Enums.TransientType.FrequencySurgeOrSag)
                        voltBFunctionBuilder.Append("SIN,");
                }
                else
                {
                    voltBFunctionBuilder.Append(item.FunctionB.Trim() + ",");
                    if (item.TransientType == Enums.TransientType.VoltageSurgeOrSag || item.TransientType == Enums.TransientType.FrequencySurgeOrSag)
                        voltBFunctionBuilder.Append(item.FunctionB.Trim() + ",");
                }
                if (item.FunctionC.ToLowerInvariant() == "sine")
                {
                    voltCFunctionBuilder.Append("SIN,");
                    if (item.TransientType == Enums.TransientType.VoltageSurgeOrSag || item.TransientType == Enums.TransientType.FrequencySurgeOrSag)
                        voltCFunctionBuilder.Append("SIN,");
                }
                else
                {
                    voltCFunctionBuilder.Append(item.FunctionC.Trim() + ",");
                    if (item.TransientType == Enums.TransientType.VoltageSurgeOrSag || item.TransientType == Enums.TransientType.FrequencySurgeOrSag)
                        voltCFunctionBuilder.Append(item.FunctionC.Trim() + ",");
                }
            }

        }
    }
}
