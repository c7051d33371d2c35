/*
 * Runs the EN/IEC 61000-4-11 screen from a single static view and view model: the static
 * constructor builds both, and the private constructor binds each command to a handler. A run goes
 * from OnStartCommand, which checks prerequisites, locks the buttons and handles the outcome, into
 * RunTest. RunTest configures the source, then sends each selected row's parameters and fires
 * single runs one by one. OnStartCommand, OnAbortCommand and OnPauseResumeCommand coordinate
 * through cancelTokenSource and pauseEvent, which the base class holds. Rows are edited in the
 * grid, written to and read from .IEC411 files through the shared DeviceContext settings, and
 * turned into a printed report.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using NorveRex.PresentationEntities;
using NorveRex.Views;
using NorveRex.Views.IecTestStandards;
using PowerSeries.Common.Enums;
using PowerSeries.Common.Logging;
using PowerSeries.Communication.Contracts.Exceptions;
using PowerSeries.Core.Mvvm;
using PowerSeries.Core.Mvvm.Extensions;
using PowerSeries.PresentationEntities;

namespace NorveRex.View
{
    /// <summary>
    /// EN/IEC 61000-4-11 screen: voltage dips, short interruptions and voltage variations run by the
    /// source's iec411 subsystem. A dip drops the selected outputs to DipToUnom % for Cycle cycles from
    /// StartPhase degrees; a variation falls, holds and rises in the Cycle, StartPhase and Gap seconds.
    /// Each row runs Repeat times, Gap seconds apart for dips, then waits Delay seconds.
    /// </summary>
    public class ENorIEC_610000_4_11ViewController : IecTestControllerBase
    {
        /// <summary>
        /// The one instance; the main window shows its view.
        /// </summary>
        public static readonly ENorIEC_610000_4_11ViewController Instance;
        private static readonly ENorIEC_610000_4_11Control view;
        private static readonly ENorIEC_610000_4_11ViewModel viewModel;

        /// <summary>
        /// Builds the view and view model before Instance, because the instance constructor wires
        /// commands onto viewModel. As both are static, every use of the class shares one screen.
        /// </summary>
        static ENorIEC_610000_4_11ViewController()
        {
            view = new ENorIEC_610000_4_11Control();
            viewModel = new ENorIEC_610000_4_11ViewModel();
            view.DataContext = viewModel;
            Instance = new ENorIEC_610000_4_11ViewController();
        }

        private ENorIEC_610000_4_11ViewController()
        {
            // Start, abort, file and print handlers run on a pool thread through Task.Run, so the
            // command returns at once and the UI stays free; those handlers send bound-collection
            // and relay changes through the dispatcher. Pause, row edits and clear run on the
            // calling thread.
            viewModel.StartTestCommand = new RelayCommand<string>(param => Task.Run(() => OnStartCommand()));
            viewModel.AbortTestCommand = new RelayCommand<string>(param => Task.Run(() => OnAbortCommand()));
            viewModel.PauseResumeTestCommand = new RelayCommand<string>(param => OnPauseResumeCommand());
            viewModel.OpenTestFileCommand = new RelayCommand<string>(param => Task.Run(() => OnOpenTestFile()));
            viewModel.SaveTestFileCommand = new RelayCommand<string>(param => Task.Run(() => OnSaveTestFile()));
            viewModel.PrintReportCommand = new RelayCommand<string>(param => Task.Run(() => OnPrintReport()));
            viewModel.InsertBelowCommand = new RelayCommand<TestData61000411>(OnInsertBelow);
            viewModel.DeleteCommand = new RelayCommand<TestData61000411>(OnDelete);
            viewModel.ClearTestDataCommand = new RelayCommand<string>(param => OnClear());
            // Any property change on a test-mode option, checking or unchecking, refreshes the
            // grid headers so they follow the dips/variation choice.
            viewModel.TestMode.ItemPropertyChanged += (sender, e) => ChangeHeaderForGrid();
        }

        /// <summary>
        /// The view this controller fills and drives.
        /// </summary>
        public ENorIEC_610000_4_11Control View
        {
            get { return view; }
        }

        /// <summary>
        /// Gives the base class the view model's progress log collection.
        /// </summary>
        protected override ObservableCollection<TestProgressItem> ProgressLogs
        {
            get { return viewModel.TestProgressMessageLogs; }
        }

        private bool IsDipsMode
        {
            // The first test-mode option is the dips option; any other state counts as variation,
            // and RunTest, the headers and the report all branch on it.
            get { return viewModel.TestMode[0].IsChecked; }
        }

        /// <summary>
        /// Dips and variations act on an AC output, so the source must not be in DC mode.
        /// </summary>
        public SimpleOperationResult CheckforTestPrerequisites(bool takeActionAfterPrerequisitesCheck = true)
        {
            // Starts as success and is cleared only by the DC check. The message always carries
            // the two header lines, so ErrorMessage is never empty, even on success; the status
            // bar is told only when the check fails.
            var result = new SimpleOperationResult { IsOperationSuccessful = true };
            var message = new StringBuilder();
            message.AppendLine("EN/IEC 61000-4-11 test should meet below criteria to run test");
            message.AppendLine("=============================================");
            // AC and AC+DC both pass; only DC fails.
            if (DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.DC)
            {
                result.IsOperationSuccessful = false;
                message.AppendLine("Switch to AC or AC+DC mode");
                controller.NotifyToStatusBar(message.ToString());
            }
            else if (takeActionAfterPrerequisitesCheck)
            {
                // On success the previous progress text is cleared only when the caller asks for
                // it; OnStartCommand passes false and keeps it.
                viewModel.TextProgress = string.Empty;
            }
            result.ErrorMessage = message.ToString();
            return result;
        }

        /// <summary>
        /// Takes the nominal voltage and frequency from the steady state.
        /// </summary>
        public void Initialize()
        {
            viewModel.Voltage = DeviceContext.Instance.SteadyState.Voltage.CurrentValue;
            viewModel.Frequency = DeviceContext.Instance.SteadyState.Frequency.CurrentValue;
            ChangeHeaderForGrid();
        }

        private void ChangeHeaderForGrid()
        {
            if (IsDipsMode)
            {
                viewModel.Fstcolmn = "Dip to % Unom";
                viewModel.SecColmn = "Cycles";
                viewModel.TrdColmn = "Start Phase";
                viewModel.ForthColmn = "Gap(s)";
            }
            else
            {
                // The same four row fields are relabelled here: in variation mode DipToUnom,
                // Cycle, StartPhase and Gap carry the held level and the fall, hold and rise times
                // that RunTest sends.
                viewModel.Fstcolmn = "Var to % Unom";
                viewModel.SecColmn = "Fall Time-Td (s)";
                viewModel.TrdColmn = "Hold Time-Ts (s)";
                viewModel.ForthColmn = "Rise Time-Ti (s)";
            }
        }

        private static string SelectPhase(IEC411PhaseSelection phase)
        {
            // All couples the phases so one command drives every output. Otherwise coupling is
            // dropped and the phase is selected by its enum number; for example, a value of 2
            // yields "inst:coup none;:inst:nsel 2". RunTest prefixes this to each configuration
            // command so that command lands on that phase.
            return phase == IEC411PhaseSelection.All ? "inst:coup all" : "inst:coup none;:inst:nsel " + ((int)phase).ToString(CultureInfo.InvariantCulture);
        }

        private void OnStartCommand()
        {
            // A DC source or an empty selection ends the command here, before any run state
            // changes.
            if (!CheckforTestPrerequisites(false).IsOperationSuccessful)
            {
                return;
            }
            if (!viewModel.TestDataCollections.Any(x => x.IsSelected))
            {
                controller.NotifyToStatusBar("EN/IEC 61000-4-11: Provide test data by loading test library files");
                return;
            }
            // A fresh token source is made for each run, because a cancelled
            // CancellationTokenSource stays cancelled. pauseEvent is set so that a pause left over
            // from a previous run does not hold this one at its first check.
            cancelTokenSource = new CancellationTokenSource();
            pauseEvent.Set();
            viewModel.IsTestRunning = true;
            viewModel.EnableStart = false;
            viewModel.EnableDelete = false;
            viewModel.EnableClear = false;
            viewModel.PauseResumeText = "Pause";
            viewModel.TestStatus = "BUSY";
            viewModel.TestProgressHeading = "Test is in Progress";
            viewModel.ReportModel.TestTimeStarted = DateTime.Now.ToString(CultureInfo.InvariantCulture);
            SetDeviceBusy(true);
            ClearTestprogressMessages();
            try
            {
                RunTest();
                // Reached only when RunTest returns normally; the callback writes the result
                // string it is handed into TestStatus.
                QueryTestResult(result => viewModel.TestStatus = result);
                viewModel.TextProgress = "Test is completed";
                AddTestprogressMessage("EN/IEC 61000-4-11 test completed", TestProgressItemType.Message);
            }
            catch (OperationCanceledException)
            {
                // A cancellation raised during the run is reported as ABORT, and any other
                // exception is logged and reported as FAIL. Neither is rethrown, since this
                // handler runs on a pool thread with no caller to receive it.
                viewModel.TestStatus = "ABORT";
                AddTestprogressMessage("EN/IEC 61000-4-11 test aborted", TestProgressItemType.Warning);
            }
            catch (Exception ex)
            {
                Logger.Log(ex, ex.Message);
                viewModel.TestStatus = "FAIL";
                AddTestprogressMessage(ex.Message, TestProgressItemType.Error);
            }
            finally
            {
                // Runs after completion, abort and failure alike. It uncouples the phases and
                // turns the iec411 state off, then re-enables the buttons and clears the busy
                // flag, so the screen is unlocked after an error just as after success.
                communicationService.Write("inst:coup none;:iec411:stat off");
                viewModel.ReportModel.TestTimeCompleted = DateTime.Now.ToString(CultureInfo.InvariantCulture);
                viewModel.TestProgressHeading = "Test Completed";
                viewModel.IsTestRunning = false;
                viewModel.EnableStart = true;
                viewModel.EnableDelete = true;
                viewModel.EnableClear = true;
                SetDeviceBusy(false);
            }
        }

        private void RunTest()
        {
            // With no phase checked, the test falls back to phase A.
            var phase = viewModel.Phases.FirstOrDefault(x => x.IsChecked);
            string phaseCommand = SelectPhase(phase == null ? IEC411PhaseSelection.A : phase.Value);
            AddTestprogressMessage("EN/IEC 61000-4-11 test started", TestProgressItemType.Message);
            // Stops anything the source is running, enables iec411 with the phases uncoupled, then
            // sets the frequency and the nominal AC voltage on the chosen phase. The row commands
            // below rely on this set-up.
            communicationService.Write("abort");
            communicationService.Write("inst:coup none;:iec411:stat on");
            communicationService.Write("freq " + viewModel.Frequency.ToString(CultureInfo.InvariantCulture));
            communicationService.Write(phaseCommand + ";:volt:ac " + viewModel.Voltage.ToString(CultureInfo.InvariantCulture));
            // The relay call goes through the dispatcher because this code runs on a pool thread.
            // Invoke waits for it, so the regulation check reads the output only after it is
            // switched on.
            Application.Current.Dispatcher.Invoke(() => controller.MakeOutputRelayOnOff(true, true));
            double measured;
            // A reading outside the regulation window only logs a warning; the test goes on with
            // the rows.
            if (!IsOutputRegulated(viewModel.Voltage, out measured))
            {
                AddTestprogressMessage(string.Format(CultureInfo.InvariantCulture, "Output voltage out of 2% regulation spec: expected {0} V, found {1} V", viewModel.Voltage, measured), TestProgressItemType.Warning);
            }

            // Takes a snapshot of the selected rows, so rows inserted, deleted or deselected in
            // the grid during the run do not change what is run.
            var rows = viewModel.TestDataCollections.Where(x => x.IsSelected).ToList();
            for (int rowNo = 0; rowNo < rows.Count; rowNo++)
            {
                CheckAbortOrPause();
                var row = rows[rowNo];
                if (IsDipsMode)
                {
                    communicationService.Write(phaseCommand + ";:iec411:dips:volt " + row.DipToUnom.ToString(CultureInfo.InvariantCulture));
                    communicationService.Write(phaseCommand + ";:iec411:dips:cycl " + row.Cycle.ToString(CultureInfo.InvariantCulture));
                    communicationService.Write(phaseCommand + ";:iec411:dips:angl " + row.StartPhase.ToString(CultureInfo.InvariantCulture));
                }
                else
                {
                    // In variation mode Gap is sent as the rise time, not used as a pause between
                    // repeats.
                    communicationService.Write(phaseCommand + ";:iec411:var:hold:volt " + row.DipToUnom.ToString(CultureInfo.InvariantCulture));
                    communicationService.Write(phaseCommand + ";:iec411:var:fall:time " + row.Cycle.ToString(CultureInfo.InvariantCulture));
                    communicationService.Write(phaseCommand + ";:iec411:var:hold:time " + row.StartPhase.ToString(CultureInfo.InvariantCulture));
                    communicationService.Write(phaseCommand + ";:iec411:var:rise:time " + row.Gap.ToString(CultureInfo.InvariantCulture));
                }
                // Math.Max makes a row with Repeat of 0 or less still run once.
                for (int repeat = 1; repeat <= Math.Max(1, row.Repeat); repeat++)
                {
                    // Checked before each repeat as well as before each row, so abort and pause
                    // take effect between single runs.
                    CheckAbortOrPause();
                    viewModel.TextProgress = string.Format(CultureInfo.InvariantCulture, "Step {0}: {1} % Unom, repeat {2} of {3}", rowNo + 1, row.DipToUnom, repeat, row.Repeat);
                    AddTestprogressMessage(viewModel.TextProgress, TestProgressItemType.Message);
                    communicationService.Write("abort");
                    // Each repeat clears the source with abort, then starts one single dip or
                    // variation with *opc 1 appended. WaitForOperationComplete is called before
                    // anything else is sent.
                    communicationService.Write("iec411" + (IsDipsMode ? ":dips:run" : ":var:run") + ":sing;*opc 1");
                    WaitForOperationComplete();
                    // Worked example, dips mode with the inserted defaults (Repeat 3, Gap 10):
                    // dip, 10 s gap, dip, 10 s gap, dip. No gap follows the last repeat, because
                    // repeat < Repeat is false at 3.
                    if (IsDipsMode && repeat < row.Repeat)
                    {
                        WaitSeconds(row.Gap, (second, total) => viewModel.TextProgress = string.Format(CultureInfo.InvariantCulture, "Gap {0} of {1} s at step {2}", second, total, rowNo + 1));
                    }
                }
                // Delay follows every row in both modes, with per-second progress text.
                WaitSeconds(row.Delay, (second, total) => viewModel.TextProgress = string.Format(CultureInfo.InvariantCulture, "Waiting {0} of {1} s after step {2}", second, total, rowNo + 1));
            }
        }

        /// <summary>
        /// Stops a running test on the source; called by the Abort button and when the tab closes.
        /// </summary>
        public void OnAbortCommand()
        {
            // Cancels the run's token, then sets pauseEvent so a paused run is released and sees
            // the cancel instead of staying blocked. The abort command stops the source at once
            // rather than after the current step. If a run is active, its finally block later
            // restores the buttons and turns iec411 off.
            cancelTokenSource.Cancel();
            pauseEvent.Set();
            communicationService.Write("abort");
            viewModel.TextProgress = "Test Execution is Aborted";
            viewModel.TestStatus = "ABORT";
            viewModel.IsTestRunning = false;
            controller.NotifyToStatusBar("EN/IEC 61000-4-11 test aborted by user");
        }

        /// <summary>
        /// Pause holds the test before its next step; Resume lets it go on.
        /// </summary>
        private void OnPauseResumeCommand()
        {
            // The button text holds the pause state: "Pause" means running, so this toggles the
            // state and relabels the button. Reset makes the next wait on pauseEvent block until
            // Resume sets it again.
            if (viewModel.PauseResumeText == "Pause")
            {
                pauseEvent.Reset();
                viewModel.PauseResumeText = "Resume";
                viewModel.TestProgressHeading = "Test Paused";
            }
            else
            {
                pauseEvent.Set();
                viewModel.PauseResumeText = "Pause";
                viewModel.TestProgressHeading = "Test is in Progress";
            }
        }

        private void OnInsertBelow(TestData61000411 selected)
        {
            // Inserts after the given row. With no row given, index is Count-1, so the new row is
            // appended; on an empty grid that is -1, giving position 0. A row not found in the
            // grid also gives -1 from IndexOf and lands first. New rows are selected and get 70 %
            // Unom, 25 cycles, 0°, repeat 3, gap 10 s and delay 10 s.
            int index = selected == null ? viewModel.TestDataCollections.Count - 1 : viewModel.TestDataCollections.IndexOf(selected);
            viewModel.TestDataCollections.Insert(index + 1, new TestData61000411 { IsSelected = true, DipToUnom = 70, Cycle = 25, StartPhase = 0, Repeat = 3, Gap = 10, Delay = 10 });
            viewModel.EnableStart = true;
        }

        private void OnDelete(TestData61000411 selected)
        {
            if (selected != null)
            {
                viewModel.TestDataCollections.Remove(selected);
            }
            // Start is enabled only while rows remain, whether or not anything was removed.
            viewModel.EnableStart = viewModel.TestDataCollections.Count > 0;
        }

        private void OnClear()
        {
            viewModel.TestDataCollections.Clear();
            viewModel.EnableStart = false;
        }

        private void OnSaveTestFile()
        {
            string fileName = ShowSaveFileDialog("IEC411", "IEC 61000-4-11 test file|*.IEC411");
            if (fileName == null)
            {
                return;
            }
            // Writes into the shared DeviceContext settings object rather than a new one, so the
            // screen's values replace whatever it held. Only the one current UserData entry is
            // stored. A null file name ends the method before this point without saving.
            var settings = DeviceContext.Instance.IEC61000411Mode;
            settings.NominalFreq = viewModel.Frequency;
            settings.NominalVoltage = viewModel.Voltage;
            settings.OperatorObservations = viewModel.OperatorObservations;
            settings.UserDataCollections = new ObservableCollectionEx<UserData> { viewModel.UserData };
            settings.TestDataCollections = new ObservableCollectionEx<TestData61000411>(viewModel.TestDataCollections);
            SaveTestFile(settings, fileName);
        }

        private void OnOpenTestFile()
        {
            string fileName = ShowOpenFileDialog("IEC411", "IEC 61000-4-11 test file|*.IEC411");
            // Either no file name or a load that yields null ends the method here, leaving the
            // screen and the shared settings untouched.
            var settings = fileName == null ? null : OpenTestFile<IEC61000411Model>(fileName);
            if (settings == null)
            {
                return;
            }
            // The loaded model becomes the shared settings, so a later save starts from it.
            DeviceContext.Instance.IEC61000411Mode = settings;
            // Runs on the dispatcher because this handler runs on a pool thread, and these
            // properties and the row collection are bound to the view.
            Application.Current.Dispatcher.Invoke(() =>
            {
                viewModel.Voltage = settings.NominalVoltage;
                viewModel.Frequency = settings.NominalFreq;
                viewModel.OperatorObservations = settings.OperatorObservations;
                // UserData is replaced only when the file holds at least one entry; otherwise the
                // previous user data stays.
                if (settings.UserDataCollections.Count > 0)
                {
                    viewModel.UserData = settings.UserDataCollections[0];
                }
                // The existing row collection is cleared and refilled rather than replaced, so the
                // grid keeps its binding to the same collection.
                viewModel.TestDataCollections.Clear();
                settings.TestDataCollections.ToList().ForEach(x => viewModel.TestDataCollections.Add(x));
                viewModel.TestFileName = System.IO.Path.GetFileName(fileName);
                viewModel.ReportModel.SelectedTestFile = fileName;
                viewModel.EnableStart = viewModel.TestDataCollections.Count > 0;
            });
        }

        private void OnPrintReport()
        {
            var report = viewModel.ReportModel;
            FillCommonReportFields(report, viewModel.UserData, viewModel.OperatorObservations, viewModel.TestStatus);
            var phase = viewModel.Phases.FirstOrDefault(x => x.IsChecked);
            var revision = viewModel.StandardRevision.FirstOrDefault(x => x.IsChecked);
            // Report fields are taken from the present screen state, so a mode, phase or revision
            // changed after the run shows in the report.
            report.SelectedTestType = IsDipsMode ? "Dip Test" : "Variation Test";
            report.TestStdEdition = "EN/IEC 61000-4-11 " + (revision == null ? string.Empty : revision.Text);
            report.SelectedPhase = phase == null ? string.Empty : phase.Text;
            report.NominalVolt = viewModel.Voltage.ToString(CultureInfo.InvariantCulture) + " Vrms";
            report.NominalFreq = viewModel.Frequency.ToString(CultureInfo.InvariantCulture) + " Hz";
            report.TestMode = IsDipsMode;
            report.Fstcolmn = viewModel.Fstcolmn;
            report.SecColmn = viewModel.SecColmn;
            report.TrdColmn = viewModel.TrdColmn;
            report.ForthColmn = viewModel.ForthColmn;
            Application.Current.Dispatcher.Invoke(() =>
            {
                // Only selected rows reach the report. Each is copied into a TestDataF47 item
                // stamped with the phase text, and the column labels carry both meanings (for
                // example Cycles / Fall) to match the dual use of the row fields.
                report.TestDataCollections411 = new ObservableCollectionEx<TestDataF47>(viewModel.TestDataCollections.Where(x => x.IsSelected).Select(x => new TestDataF47
                {
                    DipToUnom = x.DipToUnom,
                    Cycle = x.Cycle,
                    StartPhase = x.StartPhase,
                    Gap = x.Gap,
                    Repeat = x.Repeat,
                    Delay = x.Delay,
                    SelectedPhaseforReport = report.SelectedPhase
                }));
                var iecReport = new IecTestReport("IEC411Report", "EN/IEC 61000-4-11 Voltage Dips, Interruptions and Variations Test Report")
                    .WithField("Test Standard", "TestStdEdition")
                    .WithField("Phase", "SelectedPhase")
                    .WithField("Nominal Voltage", "NominalVolt")
                    .WithField("Nominal Frequency", "NominalFreq")
                    .WithTable("Test Data", "TestDataCollections411", "% Unom|=Fields.DipToUnom", "Cycles / Fall (s)|=Fields.Cycle", "Start phase / Hold (s)|=Fields.StartPhase", "Gap / Rise (s)|=Fields.Gap", "Repeat|=Fields.Repeat", "Delay (s)|=Fields.Delay");
                ShowReport(iecReport, report, view.IECTestStandardReport.iecReport);
            });
        }
    }
}
