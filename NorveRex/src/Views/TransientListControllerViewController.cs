/*
 * Keeps a grid of transient steps and the source's list registers in step with each other. A run
 * writes the grid to the source, starts the list, and then tracks progress only by waiting out
 * each step's computed time on a worker thread. An abort cancels that wait through a token. Read,
 * save, open and print act on the same DirectTransitListItems collection. The static view and view
 * model exist before Instance is built. deviceFrequency is refreshed by WriteSourceList and then
 * read by StepTimeInSeconds and by the frequency list. For that reason a run writes the list
 * before it computes any step time.
 */
using Microsoft.Win32;
using NorveRex.Controller;
using NorveRex.PresentationEntities;
using NorveRex.PresentationEntities.Enums;
using NorveRex.PresentationEntities.TransientListItem;
using NorveRex.Views.Report;
using PowerSeries.Common.Enums;
using PowerSeries.Common.Logging;
using PowerSeries.Communication.Contracts.Exceptions;
using PowerSeries.Core.Mvvm;
using PowerSeries.Core.Mvvm.Extensions;
using PowerSeries.Services;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Telerik.Windows.Controls;

namespace NorveRex.Views
{
    /// <summary>
    /// Controller of the Direct Transient Controller screen: a transient list edited in the grid is
    /// written straight into the source's list registers and run there, read back from them, saved
    /// to and opened from a file, and printed. View and view model are static and shared by the
    /// single Instance, as on the Transient List Editor screen.
    /// </summary>
    public class TransientListControllerViewController
    {
        /// <summary>
        /// Static, so every use of Instance and every opening of the screen shares one control and
        /// one set of grid rows.
        /// </summary>
        private static TransientListControllerControl view;
        private static TransientListControllerViewModel viewModel;
        private readonly DeviceCommunicationService communicationService;
        private readonly ApplicationController controller;
        /// <summary>
        /// Created here so that an abort before the first run has a source to cancel. Each run
        /// replaces it, so cancelling an earlier run never affects a later one.
        /// </summary>
        private CancellationTokenSource runTransientAbortTokenSource = new CancellationTokenSource();
        /// <summary>
        /// Output frequency last read from the source by WriteSourceList. It stays 0 until the
        /// first read. A failed read keeps the old value, and a value that does not parse sets it
        /// to 0.
        /// </summary>
        private double deviceFrequency;

        /// <summary>
        /// The one instance; the main window shows its view.
        /// </summary>
        public static readonly TransientListControllerViewController Instance;

        /// <summary>
        /// View and view model exist before Instance is built, because the instance constructor
        /// wires commands and grid events onto them.
        /// </summary>
        static TransientListControllerViewController()
        {
            view = new TransientListControllerControl();
            viewModel = new TransientListControllerViewModel();
            view.DataContext = viewModel;
            Instance = new TransientListControllerViewController();
        }

        /// <summary>
        /// Private because the static constructor is the only place an instance is made. It
        /// resolves the services by name, wires every command, and fills the option lists with
        /// their defaults.
        /// </summary>
        private TransientListControllerViewController()
        {
            // Both services come from the device's Unity container by registered name. The "as"
            // cast gives null if the registration has another type.
            communicationService = DeviceContext.Instance.UnityContainer.Resolve(typeof(DeviceCommunicationService), "DeviceCommunicationService") as DeviceCommunicationService;
            controller = DeviceContext.Instance.UnityContainer.Resolve(typeof(ApplicationController), "ApplicationController") as ApplicationController;
            controller.RegisterViewModel(viewModel);

            // The commands ignore their argument. Insert Above and Insert Below differ only in the
            // offset passed to InsertItem.
            viewModel.RunTransientCommand = new RelayCommand<string>(commandArgument => OnRunTransientCommand());
            viewModel.AbortTransientCommand = new RelayCommand<string>(commandArgument => OnAbortTransientCommand());
            viewModel.SaveCommand = new RelayCommand<string>(commandArgument => OnSaveCommand());
            viewModel.OpenCommand = new RelayCommand<string>(commandArgument => OnOpenCommand());
            viewModel.InsertAboveCommand = new RelayCommand<DirectTransitListItems>(commandArgument => InsertItem(0));
            viewModel.InsertBelowCommand = new RelayCommand<DirectTransitListItems>(commandArgument => InsertItem(1));
            viewModel.DeleteCommand = new RelayCommand<DirectTransitListItems>(commandArgument => OnDeleteCommand());
            viewModel.ClearCommand = new RelayCommand<string>(commandArgument => OnClearCommand());
            // Reading and writing the source run on the thread pool so that the UI thread does not
            // wait on device traffic.
            viewModel.ReadSourceListCommand = new RelayCommand<string>(commandArgument => Task.Run(() => ReadSourceList()));
            viewModel.WriteSourceListCommand = new RelayCommand<string>(commandArgument => Task.Run(() => WriteSourceList()));
            // Print and Show Test Report both build the same report.
            viewModel.PrintCommand = new RelayCommand<string>(commandArgument => ShowReport());
            viewModel.ShowTestReportCommand = new RelayCommand<string>(commandArgument => ShowReport());
            viewModel.WaveformTransferCommand = new RelayCommand<string>(commandArgument => OnWaveformTransferCommand());

            viewModel.TransientOptions = new TransientOptions();
            viewModel.ChartData = new ObservableCollectionEx<PowerSeries.PresentationEntities.ChartDataItem<double>>();
            viewModel.TriggerPulseModes = new ObservableCollectionEx<OptionItem<TestStandardTriggerOptions>>();
            viewModel.TriggerSources = new ObservableCollectionEx<OptionItem<TriggerSource>>();
            viewModel.TriggerSteps = new ObservableCollectionEx<OptionItem<TriggerStep>>();
            viewModel.Phases = new ObservableCollectionEx<OptionItem<Phase>>();
            viewModel.StartPhaseAngleModes = new ObservableCollectionEx<OptionItem<StartPhaseAngleMode>>();
            viewModel.DataModes = new ObservableCollectionEx<OptionItem<DataModes>>();
            viewModel.ExecutionModes = new ObservableCollectionEx<OptionItem<ExecutionModes>>();

            // The option lists and their defaults are those of the Transient List Editor.
            viewModel.TriggerPulseModes.Add(new OptionItem<TestStandardTriggerOptions>() { Text = "On All Data points", Value = TestStandardTriggerOptions.OnAllDataPoints, IsChecked = true });
            viewModel.TriggerPulseModes.Add(new OptionItem<TestStandardTriggerOptions>() { Text = "Only On Assigned Data points", Value = TestStandardTriggerOptions.OnlyOnAssignedDataPoints });
            // Each selected option is the item added with IsChecked = true, so the defaults are
            // Immediate, Auto and On All Data points.
            viewModel.SelectedTriggerOptionMode = viewModel.TriggerPulseModes.FirstOrDefault(x => x.IsChecked);
            viewModel.TriggerSources.Add(new OptionItem<TriggerSource>() { Text = "Immediate", Value = TriggerSource.Immediate, IsChecked = true });
            viewModel.TriggerSources.Add(new OptionItem<TriggerSource>() { Text = "External Trigger", Value = TriggerSource.External });
            viewModel.TriggerSources.Add(new OptionItem<TriggerSource>() { Text = "GPIB bus GET", Value = TriggerSource.GPIBbusGet });
            viewModel.SelectedTriggerSource = viewModel.TriggerSources.FirstOrDefault(x => x.IsChecked);
            viewModel.TriggerSteps.Add(new OptionItem<TriggerStep>() { Text = "Auto", Value = TriggerStep.Auto, IsChecked = true });
            viewModel.TriggerSteps.Add(new OptionItem<TriggerStep>() { Text = "Once", Value = TriggerStep.Once });
            viewModel.SelectedTriggerSteps = viewModel.TriggerSteps.FirstOrDefault(x => x.IsChecked);
            viewModel.DataModes.Add(new OptionItem<DataModes>() { Text = "Absolute", Value = DataModes.Absolute, IsChecked = true });
            viewModel.DataModes.Add(new OptionItem<DataModes>() { Text = "Relative (%)", Value = DataModes.Relative });
            viewModel.ExecutionModes.Add(new OptionItem<ExecutionModes>() { Text = "Run:", Value = ExecutionModes.RunNumOfTimes, IsChecked = true });
            viewModel.ExecutionModes.Add(new OptionItem<ExecutionModes>() { Text = "Continuous", Value = ExecutionModes.Continuous });
            viewModel.RepeatCount = 1;
            viewModel.StartPhaseAngleModes.Add(new OptionItem<StartPhaseAngleMode>() { Text = "Start Randomly", Value = StartPhaseAngleMode.Randomly, IsChecked = true });
            viewModel.StartPhaseAngleModes.Add(new OptionItem<StartPhaseAngleMode>() { Text = "Start at:", Value = StartPhaseAngleMode.SpecificPhaseAngle });
            // All three phases start checked. In WriteSourceList an unchecked phase gets its
            // present voltage at every step instead of its grid values.
            viewModel.Phases.Add(new OptionItem<Phase>() { Text = "ØA", IsChecked = true, Value = Phase.A });
            viewModel.Phases.Add(new OptionItem<Phase>() { Text = "ØB", IsChecked = true, Value = Phase.B });
            viewModel.Phases.Add(new OptionItem<Phase>() { Text = "ØC", IsChecked = true, Value = Phase.C });

            viewModel.Columns = view.TransientGrid.Columns;
            // The grid starts with one empty row. Clear leaves one empty row in the same way.
            viewModel.DirectTransitListItems.Add(new DirectTransitListItems());
            view.Loaded += view_Loaded;
        }

        /// <summary>
        /// The view this controller fills and drives.
        /// </summary>
        public TransientListControllerControl View
        {
            get { return view; }
            private set { view = value; }
        }

        /// <summary>
        /// Sets the column headers and the AC-mode flag from the present steady state each time the
        /// screen is opened.
        /// </summary>
        public void Initialize()
        {
            // Any voltage mode other than Dc counts as AC. This flag is set each time the screen
            // opens and is not kept up to date while the screen stays open.
            viewModel.IsACMode = DeviceContext.Instance.SteadyState.VoltageMode.Value != VoltageMode.Dc;
            viewModel.IsSteadyState = true;
            // The nominal voltage is taken from the first phase only.
            viewModel.NominalVoltage = DeviceContext.Instance.SteadyState.Phases[0].Voltage;
            viewModel.NominalFrequency = DeviceContext.Instance.SteadyState.Frequency.CurrentValue;
            viewModel.FreqHeader = "Frequency (Hz)";
            // The dwell header follows IsTimeInCycles as it is when the screen opens.
            // StepTimeInSeconds follows the same flag when it converts values to seconds.
            viewModel.DwellHeader = viewModel.IsTimeInCycles ? "Dwell (Cycles)" : "Dwell (s)";
            viewModel.VoltAHeader = "Voltage A (V)";
            viewModel.VoltBHeader = "Voltage B (V)";
            viewModel.VoltCHeader = "Voltage C (V)";
        }

        /// <summary>
        /// Shows the waveform graph of the view model's waveform controller under the list.
        /// </summary>
        private void view_Loaded(object sender, RoutedEventArgs e)
        {
            // Without a waveform controller the waveform area stays empty, and the waveform
            // commands below do nothing.
            if (viewModel.WaveFormViewController != null)
            {
                view.WaveFormContent.Content = viewModel.WaveFormViewController.GraphControl;
                view.WaveFormContent.DataContext = viewModel.WaveFormViewController.ViewModel;
            }
        }

        #region Commands

        /// <summary>
        /// Runs on the UI thread. After each await it comes back there, so the view model can be
        /// updated directly. The finally block always restores the running flags and the FM status,
        /// whether the run completed, was aborted or failed.
        /// </summary>
        private async void OnRunTransientCommand()
        {
            // Only DwellTime is summed, so a list whose steps have delay but no dwell is refused.
            // For example, two rows with dwell 0 are refused.
            if (viewModel.DirectTransitListItems.Sum(x => x.DwellTime) <= 0)
            {
                controller.NotifyToStatusBar("Enter the dwell time of the transient steps");
                return;
            }

            viewModel.IsTransientRunning = true;
            viewModel.IsTransientNotRunning = false;
            runTransientAbortTokenSource = new CancellationTokenSource();
            CancellationToken token = runTransientAbortTokenSource.Token;
            try
            {
                // A cancellation requested before the task starts also ends here as
                // OperationCanceledException, because the same token is passed to Task.Run.
                await Task.Run(() => RunTransientList(token), token);
                viewModel.TransientProgressText = "Transient Execution Completed";
                if (viewModel.IsAutoAcquireWaveform && viewModel.WaveFormViewController != null)
                {
                    viewModel.TransientProgressText = "Auto-Acquiring Waveform. Please wait...";
                    // The waveform is acquired automatically only after a run completes, never
                    // after an abort or a failure.
                    await Task.Run(() => viewModel.WaveFormViewController.AquireWaveformData(false));
                    viewModel.TransientProgressText = "Auto-Acquire Waveform Completed";
                }

                if (viewModel.IsShowPopUpWhenDone)
                {
                    RadWindow.Alert(new DialogParameters() { Content = "Transient Execution Completed", Owner = Application.Current.MainWindow });
                }
            }
            catch (OperationCanceledException)
            {
                viewModel.TransientProgressText = "Transient Execution Aborted";
            }
            catch (Exception exception)
            {
                viewModel.TransientProgressText = "Transient Execution Failed";
                Logger.Log(exception, exception.Message);
            }
            finally
            {
                viewModel.IsTransientRunning = false;
                viewModel.IsTransientNotRunning = true;
                // Pairs with SetFMStatusToSuspended at the start of RunTransientList. Because it
                // sits in finally, it runs on every outcome.
                controller.SetFMStatusToRestart();
            }
        }

        private void OnAbortTransientCommand()
        {
            // Cancel wakes the WaitOne in RunTransientList at once. That run then throws before it
            // reaches its own ReturnToFixedMode, so the source is returned to fixed mode here, on
            // another thread.
            runTransientAbortTokenSource.Cancel();
            Task.Run(() => ReturnToFixedMode());
        }

        /// <summary>
        /// Writes the list to the source, starts it and follows its progress until the summed dwell
        /// of all steps and repetitions has passed, then returns the source to fixed mode.
        /// </summary>
        private void RunTransientList(CancellationToken token)
        {
            // The FM status is suspended and the code waits 500 ms before it sends any list
            // command. The relay and the progress text must be set through the dispatcher, because
            // this method runs on a worker thread.
            controller.SetFMStatusToSuspended();
            Thread.Sleep(500);
            Application.Current.Dispatcher.Invoke(() =>
            {
                viewModel.TransientProgressText = "Initializing Transient. Please wait....";
                controller.MakeOutputRelayOnOff(true, false);
            });

            // Any list already running is stopped before the registers are rewritten.
            communicationService.Write("abort");
            // Besides writing the registers, this refreshes deviceFrequency, which the step times
            // below need when time is counted in cycles.
            WriteSourceList();
            bool isAC = DeviceContext.Instance.SteadyState.VoltageMode.Value != VoltageMode.Dc;
            // In AC the frequency is also switched to list mode, so the list:freq values written
            // for AC are used. In DC only the voltage is.
            communicationService.Write(isAC ? "volt:mode list;:freq:mode list" : "volt:mode list");
            switch (viewModel.SelectedTriggerSource.Value)
            {
                case TriggerSource.External:
                    communicationService.Write("trig:sour ext");
                    break;
                case TriggerSource.GPIBbusGet:
                    communicationService.Write("trig:sour bus");
                    break;
                default:
                    communicationService.Write("trig:sour imm");
                    break;
            }

            // The TTL trigger output is tied to the list and enabled. ReturnToFixedMode undoes all
            // three settings.
            communicationService.Write("outp:ttlt:sour list");
            communicationService.Write("OUTP:TTLT:MODE TRIG");
            communicationService.Write("outp:ttlt:stat 1");
            communicationService.Write(":init");

            // First throws if no execution mode is checked. An exception from this method ends the
            // run as failed.
            bool isContinuous = viewModel.ExecutionModes.First(x => x.IsChecked).Value == ExecutionModes.Continuous;
            // A repeat count of 0 is treated as 1, matching the LIST:COUNT written by
            // WriteSourceList.
            int repeatCount = viewModel.RepeatCount == 0 ? 1 : viewModel.RepeatCount;
            DateTime start = DateTime.Now;
            // In continuous mode the loop ends only when the token is cancelled.
            for (int run = 0; isContinuous || run < repeatCount; run++)
            {
                for (int index = 0; index < viewModel.DirectTransitListItems.Count; index++)
                {
                    DirectTransitListItems item = viewModel.DirectTransitListItems[index];
                    string runText = isContinuous ? "Run Count " + (run + 1) : "Run Count " + (run + 1) + " of " + repeatCount;
                    // Invoke is synchronous, so index and run are read before the loop moves on.
                    // The text names the step that is starting, before its time has passed.
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        viewModel.TransientProgressText = runText + " : Executed step " + (index + 1) + " of " + viewModel.DirectTransitListItems.Count + " step(s)";
                        viewModel.TransientTimeElapsed = (DateTime.Now - start).TotalSeconds;
                    });
                    // Worked example: delay 0.5 s plus dwell 2 s, with Repeat 1, gives 2.5 × 2 = 5
                    // s, which is 5000 ms. In cycles at 50 Hz, 10 cycles with Repeat 0 gives 0.2
                    // s, which is 200 ms. Rounding to three decimals before multiplying by 1000
                    // yields whole milliseconds.
                    int stepTime = Convert.ToInt32(Math.Round(StepTimeInSeconds(item.DelayTime + item.DwellTime) * (item.Repeat + 1), 3) * 1000);
                    // WaitOne returns true only if the token was cancelled before the step time
                    // ran out. Otherwise it simply waits out the step.
                    if (token.WaitHandle.WaitOne(stepTime))
                    {
                        token.ThrowIfCancellationRequested();
                    }
                }
            }

            Application.Current.Dispatcher.Invoke(() => viewModel.TransientTimeElapsed = (DateTime.Now - start).TotalSeconds);
            // Reached only when every run ends without cancellation. Abort does this step itself.
            ReturnToFixedMode();
        }

        /// <summary>
        /// Stops the list and puts the source back into fixed mode, as the Transient List Editor does
        /// at the end of a run.
        /// </summary>
        private void ReturnToFixedMode()
        {
            // Stopping the list comes first, then frequency and voltage go back to fixed mode with
            // all phases coupled. The TTL output is then switched back from the list settings made
            // in RunTransientList.
            communicationService.Write("abort");
            communicationService.Write("freq:mode fix;:freq:slew:mode fix");
            communicationService.Write("inst:coup all");
            communicationService.Write("volt:mode fix;:volt:slew:mode fix");
            communicationService.Write("LIST:MODE EOT");
            communicationService.Write("outp:ttlt:stat 0");
            communicationService.Write("outp:ttlt:sour bot");
            communicationService.Write("OUTP:TTLT:MODE FSTR");
        }

        /// <summary>
        /// Turns a step time into seconds: with time in cycles it is divided by the output
        /// frequency read from the source.
        /// </summary>
        private double StepTimeInSeconds(double time)
        {
            // Worked example: 10 cycles at 400 Hz gives 0.025 s. If no frequency has been read
            // (deviceFrequency is 0), the value passes through unchanged and is treated as
            // seconds.
            if (viewModel.IsTimeInCycles && deviceFrequency > 0)
            {
                return time / deviceFrequency;
            }

            return time;
        }

        /// <summary>
        /// Writes the dwell, frequency, repeat, voltage and function lists of the grid into the
        /// source's list registers. An empty voltage or frequency cell keeps the present steady-state
        /// value; the phases not checked keep their present voltage at every step.
        /// </summary>
        private void WriteSourceList()
        {
            // A snapshot of the rows, so adding or removing grid rows during this background write
            // does not change the lists being built.
            var items = viewModel.DirectTransitListItems.ToList();
            ReadOperationResult frequencyResult = communicationService.Read("freq?");
            if (frequencyResult.IsOperationSuccessful)
            {
                // The frequency is read before any list is written. It is used both to convert
                // cycles and as the value for empty frequency cells.
                double.TryParse(frequencyResult.DeviceValue, NumberStyles.Float, CultureInfo.InvariantCulture, out deviceFrequency);
            }

            // Coupled to all phases, the dwell, repeat and frequency lists are shared by every
            // phase.
            communicationService.Write("inst:coup all");
            // Each dwell entry is delay plus dwell in seconds. For example, rows (0.5 s, 2 s) and
            // (0, 1.25 s) give "list:dwell 2.5,1.25".
            communicationService.Write("list:dwell " + string.Join(",", items.Select(x => Format(StepTimeInSeconds(x.DelayTime + x.DwellTime)))));
            communicationService.Write("list:rep " + string.Join(",", items.Select(x => x.Repeat.ToString(CultureInfo.InvariantCulture))));
            if (DeviceContext.Instance.SteadyState.VoltageMode.Value != VoltageMode.Dc)
            {
                // Written only in AC. An empty frequency cell falls back to the frequency just
                // read.
                communicationService.Write("list:freq " + string.Join(",", items.Select(x => Format(x.Frequency ?? deviceFrequency))));
            }

            // Uncoupled, so the voltage and function lists that follow are written one phase at a
            // time after inst:nsel selects it.
            communicationService.Write("inst:coup none");
            foreach (OptionItem<Phase> phase in viewModel.Phases)
            {
                int phaseNumber = (int)phase.Value;
                communicationService.Write("inst:nsel " + phaseNumber);
                // The selected phase's present voltage. It stays 0 if the read fails.
                double presentVoltage = 0;
                ReadOperationResult voltageResult = communicationService.Read("volt?");
                if (voltageResult.IsOperationSuccessful)
                {
                    double.TryParse(voltageResult.DeviceValue, NumberStyles.Float, CultureInfo.InvariantCulture, out presentVoltage);
                }

                // Worked example: phase A checked, with cells 115 and empty, and a present voltage
                // of 115.2, gives "115,115.2". Phase B unchecked, with a present voltage of 115.2,
                // gives "115.2,115.2".
                communicationService.Write("list:volt " + string.Join(",", items.Select(x => Format(phase.IsChecked ? (PhaseVoltage(x, phase.Value) ?? presentVoltage) : presentVoltage))));
                // The function list is written only if every row has a function for this phase.
                // Otherwise no list:func is sent for that phase.
                if (items.All(x => !string.IsNullOrEmpty(PhaseFunction(x, phase.Value))))
                {
                    communicationService.Write("list:func " + string.Join(",", items.Select(x => PhaseFunction(x, phase.Value))));
                }
            }

            // Coupling is restored before the count, so LIST:COUNT applies to all phases.
            communicationService.Write("inst:coup all");
            bool isContinuous = viewModel.ExecutionModes.First(x => x.IsChecked).Value == ExecutionModes.Continuous;
            // Continuous mode is sent as a count of 200000000. A repeat count of 0 is sent as 1.
            communicationService.Write(isContinuous ? "LIST:COUNT 200000000" : "LIST:COUNT " + (viewModel.RepeatCount == 0 ? 1 : viewModel.RepeatCount));
            controller.NotifyToStatusBar("Transient list written to the source");
        }

        /// <summary>
        /// Reads the list registers of the source and rebuilds the grid with one row per point.
        /// </summary>
        private void ReadSourceList()
        {
            // The dwell list sets the number of rows. If it is empty, the grid is left unchanged.
            string[] dwell = ReadList("list:dwell?");
            if (dwell.Length == 0)
            {
                controller.NotifyToStatusBar("The source holds no transient list");
                return;
            }

            // The frequency list is read in DC too. An empty reply leaves Frequency null in every
            // row.
            string[] frequency = ReadList("list:freq?");
            string[] repeat = ReadList("list:rep?");
            string[][] voltage = new string[3][];
            string[][] function = new string[3][];
            for (int phase = 1; phase <= 3; phase++)
            {
                // Phases 1 to 3 are always read, whichever phases are checked. The list:func?
                // query that follows reads the phase selected here.
                voltage[phase - 1] = ReadList("inst:nsel " + phase + ";:list:volt?");
                function[phase - 1] = ReadList("list:func?");
            }

            // The rows are rebuilt on the UI thread, because this method runs on the thread pool.
            Application.Current.Dispatcher.Invoke(() =>
            {
                viewModel.DirectTransitListItems.Clear();
                for (int i = 0; i < dwell.Length; i++)
                {
                    // Dwell comes back as the seconds that were written, which is delay plus dwell
                    // together, so it all lands in DwellTime. A list that is shorter than dwell
                    // leaves that field null, or 0 for dwell and repeat.
                    viewModel.DirectTransitListItems.Add(new DirectTransitListItems
                    {
                        TransientType = TransientType.VoltageStep,
                        DwellTime = ParseAt(dwell, i) ?? 0,
                        Frequency = ParseAt(frequency, i),
                        Repeat = (int)(ParseAt(repeat, i) ?? 0),
                        VoltageA = ParseAt(voltage[0], i),
                        VoltageB = ParseAt(voltage[1], i),
                        VoltageC = ParseAt(voltage[2], i),
                        FunctionA = i < function[0].Length ? function[0][i] : null,
                        FunctionB = i < function[1].Length ? function[1][i] : null,
                        FunctionC = i < function[2].Length ? function[2][i] : null,
                    });
                }
            });
        }

        /// <summary>
        /// A failed or blank reply gives an empty array. "1, 2 ,3" gives "1", "2" and "3".
        /// </summary>
        private string[] ReadList(string query)
        {
            ReadOperationResult result = communicationService.Read(query);
            if (!result.IsOperationSuccessful || string.IsNullOrWhiteSpace(result.DeviceValue))
            {
                return new string[0];
            }

            return result.DeviceValue.Trim().Split(',').Select(x => x.Trim()).ToArray();
        }

        /// <summary>
        /// Returns null when the index is past the end or the text is not a number in invariant
        /// format.
        /// </summary>
        private static double? ParseAt(string[] values, int index)
        {
            double value;
            if (index < values.Length && double.TryParse(values[index], NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            {
                return value;
            }

            return null;
        }

        /// <summary>
        /// Any phase other than A or B maps to C. PhaseFunction below maps phases the same way.
        /// </summary>
        private static double? PhaseVoltage(TransientListItem item, Phase phase)
        {
            return phase == Phase.A ? item.VoltageA : phase == Phase.B ? item.VoltageB : item.VoltageC;
        }

        private static string PhaseFunction(TransientListItem item, Phase phase)
        {
            return phase == Phase.A ? item.FunctionA : phase == Phase.B ? item.FunctionB : item.FunctionC;
        }

        /// <summary>
        /// Invariant culture keeps the decimal point as ".", so that a value like 2.5 never becomes
        /// "2,5" inside a comma-separated list.
        /// </summary>
        private static string Format(double value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Worked example: with the third row current, InsertAbove inserts at index 2 and
        /// InsertBelow at index 3. With no current row, the new row goes to index 0. A current row
        /// missing from the collection gives IndexOf -1, which Math.Max raises to 0.
        /// </summary>
        private void InsertItem(int offset)
        {
            DirectTransitListItems inserted = new DirectTransitListItems();
            DirectTransitListItems current = view.TransientGrid.CurrentCellInfo.Item as DirectTransitListItems;
            int index = current == null ? 0 : viewModel.DirectTransitListItems.IndexOf(current) + offset;
            viewModel.DirectTransitListItems.Insert(Math.Max(0, index), inserted);
        }

        /// <summary>
        /// Delete can remove the last row and leave the grid empty. Clear, by contrast, always
        /// leaves one empty row.
        /// </summary>
        private void OnDeleteCommand()
        {
            DirectTransitListItems current = view.TransientGrid.CurrentCellInfo.Item as DirectTransitListItems;
            if (current != null && viewModel.DirectTransitListItems.Contains(current))
            {
                viewModel.DirectTransitListItems.Remove(current);
            }
        }

        private void OnClearCommand()
        {
            DialogParameters dialogParameters = new DialogParameters
            {
                Content = "Are you sure you want to delete the Transient List?",
                OkButtonContent = "Yes",
                CancelButtonContent = "No",
                Owner = Application.Current.MainWindow,
            };
            // The handler is attached before Confirm shows the dialog. Rows are cleared only on
            // Yes.
            dialogParameters.Closed += (sender, e) =>
            {
                if (e.DialogResult == true)
                {
                    viewModel.DirectTransitListItems.Clear();
                    viewModel.DirectTransitListItems.Add(new DirectTransitListItems());
                }
            };
            RadWindow.Confirm(dialogParameters);
        }

        /// <summary>
        /// Saves the rows of the grid as an XML file.
        /// </summary>
        private void OnSaveCommand()
        {
            SaveFileDialog dialog = new SaveFileDialog { DefaultExt = ".xml", Filter = "Direct Transient List (*.xml)|*.xml" };
            if (dialog.ShowDialog() == true)
            {
                try
                {
                    // The grid's rows are saved as a List<DirectTransitListItems>, the same type
                    // OnOpenCommand loads.
                    ObjectXMLSerializer<List<DirectTransitListItems>>.Save(viewModel.DirectTransitListItems.ToList(), dialog.FileName);
                    controller.NotifyToStatusBar("Transient list saved to " + dialog.FileName);
                }
                catch (Exception exception)
                {
                    controller.NotifyToStatusBar("Save file failed");
                    Logger.Log(exception, exception.Message);
                }
            }
        }

        /// <summary>
        /// Replaces the rows of the grid with those of a file written by Save.
        /// </summary>
        private void OnOpenCommand()
        {
            OpenFileDialog dialog = new OpenFileDialog { DefaultExt = ".xml", Filter = "Direct Transient List (*.xml)|*.xml" };
            if (dialog.ShowDialog() == true)
            {
                try
                {
                    // The grid is cleared only after the file loads. A file that fails to load
                    // leaves the rows as they were.
                    List<DirectTransitListItems> items = ObjectXMLSerializer<List<DirectTransitListItems>>.Load(dialog.FileName, SerializedFormat.Xml);
                    viewModel.DirectTransitListItems.Clear();
                    items.ForEach(x => viewModel.DirectTransitListItems.Add(x));
                }
                catch (Exception exception)
                {
                    controller.NotifyToStatusBar("Open file failed");
                    Logger.Log(exception, exception.Message);
                }
            }
        }

        /// <summary>
        /// Builds the transient list report of the grid's rows and shows it on the report tab.
        /// </summary>
        private void ShowReport()
        {
            view.tabReport.IsSelected = true;
            // The live row collection is passed to the report source as is, not a copy.
            viewModel.DirectTransientListReportSource.DirectTransientListCollection = viewModel.DirectTransitListItems;
            Telerik.Reporting.ObjectDataSource source = new Telerik.Reporting.ObjectDataSource();
            // The ObjectDataSource gets a list with one report source, so the report has a single
            // data item holding the whole collection.
            source.DataSource = new List<TransientListControllerReportSource> { viewModel.DirectTransientListReportSource };
            // The name passed here matches the report-source property set above.
            TransientListReport report = new TransientListReport("DirectTransientListCollection");
            report.PageSettings.Landscape = false;
            report.PageSettings.PaperKind = System.Drawing.Printing.PaperKind.A4;
            report.DataSource = source;
            // The report is wrapped in an InstanceReportSource, and RefreshReport renders it into
            // the viewer.
            view.ReportViewer1.ReportSource = new Telerik.Reporting.InstanceReportSource { ReportDocument = report };
            view.ReportViewer1.RefreshReport();
        }

        /// <summary>
        /// Acquires the output waveform into the graph under the list.
        /// </summary>
        private async void OnWaveformTransferCommand()
        {
            if (viewModel.WaveFormViewController != null)
            {
                // Acquisition runs on the thread pool. IsWaveformAvailable is set back on the UI
                // thread once it returns.
                await Task.Run(() => viewModel.WaveFormViewController.AquireWaveformData(false));
                viewModel.IsWaveformAvailable = true;
            }
        }

        #endregion
    }
}
