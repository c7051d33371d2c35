/*
 * Runs the EN/IEC 61000-4-29 DC dip and variation test on one view and view model, both built once
 * in the static constructor. Each button runs its handler on a thread-pool task. OnStartCommand
 * checks for DC mode and locks the controls. RunTest couples the phase, closes the relay and waits
 * the pre-test delay. Then, for each EUT voltage, it plays every dip row and every variation row
 * as a short voltage list through RunRepeated. OnAbortCommand cancels the shared token, which ends
 * the run at its next check. The finally block always restores the steady-state voltage and
 * re-enables the screen.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using NorveRex.PresentationEntities;
using NorveRex.Views.IecTestStandards;
using PowerSeries.Common.Enums;
using PowerSeries.Common.Logging;
using PowerSeries.Communication.Contracts.Exceptions;
using PowerSeries.Core.Mvvm;
using PowerSeries.Core.Mvvm.Extensions;
using PowerSeries.PresentationEntities;

namespace NorveRex.Views
{
    /// <summary>
    /// EN/IEC 61000-4-29 screen: voltage dips, short interruptions and variations of a DC supply. Dips
    /// drop to DipToUnom % for TimeDips seconds; variations fall to VarToUnom % in Falls seconds, hold
    /// Holds seconds and rise back in Rise seconds. Each row runs Repeat times with Delay seconds
    /// between, at each checked EUT voltage (else at the steady-state voltage).
    /// </summary>
    public class ENorIEC_610000_4_29ViewController : IecTestControllerBase
    {
        /// <summary>
        /// The one instance; the main window shows its view.
        /// </summary>
        public static readonly ENorIEC_610000_4_29ViewController Instance;
        /// <summary>
        /// Static so that the single view and view model outlive any tab switch; the instance
        /// reaches them only through these fields.
        /// </summary>
        private static readonly ENorIEC_610000_4_29Control view;
        private static readonly ENorIEC_610000_4_29ViewModel viewModel;

        static ENorIEC_610000_4_29ViewController()
        {
            view = new ENorIEC_610000_4_29Control();
            viewModel = new ENorIEC_610000_4_29ViewModel();
            view.DataContext = viewModel;
            // Instance is created last because its constructor assigns commands on viewModel,
            // which must already exist at that point.
            Instance = new ENorIEC_610000_4_29ViewController();
        }

        private ENorIEC_610000_4_29ViewController()
        {
            // Each button handler runs on a thread-pool task so the blocking device I/O never runs
            // on the UI thread; UI-thread work inside the handlers goes through the dispatcher.
            viewModel.StartTestCommand = new RelayCommand<string>(param => Task.Run(() => OnStartCommand()));
            viewModel.AbortTestCommand = new RelayCommand<string>(param => Task.Run(() => OnAbortCommand()));
            viewModel.OpenTestFileCommand = new RelayCommand<string>(param => Task.Run(() => OnOpenTestFile()));
            viewModel.SaveTestFileCommand = new RelayCommand<string>(param => Task.Run(() => OnSaveTestFile()));
            viewModel.PrintReportCommand = new RelayCommand<string>(param => Task.Run(() => OnPrintReport()));
            // A new dip row drops to 40 % for 0.1 s, with a 1 s delay, and runs once; it goes
            // below the selected row, or at the end when none is selected.
            viewModel.InsertBelowCommandDips = new RelayCommand<TestData61000429Dips>(selected => InsertBelow(viewModel.TestDataCollectionsDips, selected, new TestData61000429Dips { DipToUnom = 40, TimeDips = 0.1, Delay = 1, Repeat = 1 }));
            viewModel.DeleteCommandDips = new RelayCommand<TestData61000429Dips>(selected => viewModel.TestDataCollectionsDips.Remove(selected));
            viewModel.ClearTestDataCommandDips = new RelayCommand<string>(param => viewModel.TestDataCollectionsDips.Clear());
            // A new variation row falls to 85 % in 0.1 s, holds 1 s, rises in 0.1 s, waits 1 s and
            // runs once.
            viewModel.InsertBelowCommandVars = new RelayCommand<TestData61000429Vars>(selected => InsertBelow(viewModel.TestDataCollectionsVars, selected, new TestData61000429Vars { VarToUnom = 85, Falls = 0.1, Holds = 1, Rise = 0.1, Delay = 1, Repeat = 1 }));
            viewModel.DeleteCommandVars = new RelayCommand<TestData61000429Vars>(selected => viewModel.TestDataCollectionsVars.Remove(selected));
            viewModel.ClearTestDataCommandVars = new RelayCommand<string>(param => viewModel.TestDataCollectionsVars.Clear());
        }

        /// <summary>
        /// The view this controller fills and drives.
        /// </summary>
        public ENorIEC_610000_4_29Control View
        {
            get { return view; }
        }

        /// <summary>
        /// The view model of the view.
        /// </summary>
        public ENorIEC_610000_4_29ViewModel ViewModel
        {
            get { return viewModel; }
        }

        /// <summary>
        /// The list the view shows as the progress log; the progress messages added during a run
        /// are written here.
        /// </summary>
        protected override ObservableCollection<TestProgressItem> ProgressLogs
        {
            get { return viewModel.TestProgressMessageLogs; }
        }

        /// <summary>
        /// The test drops and varies a DC supply, so the source must be in DC mode.
        /// </summary>
        public SimpleOperationResult CheckforTestPrerequisites(bool takeActionAfterPrerequisitesCheck = true)
        {
            // Starts as success and turns false only when the source is not in DC mode; the
            // message always holds the two heading lines, so ErrorMessage is never empty, even on
            // success.
            var result = new SimpleOperationResult { IsOperationSuccessful = true };
            var message = new StringBuilder();
            message.AppendLine("EN/IEC 61000-4-29 test should meet below criteria to run test");
            message.AppendLine("=============================================");
            if (DeviceContext.Instance.SteadyState.VoltageMode.Value != VoltageMode.DC)
            {
                result.IsOperationSuccessful = false;
                message.AppendLine("Switch to DC mode");
                // Only a failed check reaches the status bar; a passing check is silent.
                controller.NotifyToStatusBar(message.ToString());
            }
            else if (takeActionAfterPrerequisitesCheck)
            {
                // Reached only with DC mode and takeActionAfterPrerequisitesCheck true;
                // OnStartCommand passes false so that starting a run leaves these panel flags
                // alone.
                viewModel.ShowIEC61000429 = true;
                viewModel.ShowMsg = false;
                viewModel.HintMsg = string.Empty;
            }
            result.ErrorMessage = message.ToString();
            return result;
        }

        /// <summary>
        /// The EUT voltages start at the steady-state voltage.
        /// </summary>
        public void Initialize()
        {
            // Only entries still at 0 take the steady-state voltage, so EUT values the operator
            // already typed survive opening the screen again.
            viewModel.EUTValue.Where(x => x.Value == 0).ToList().ForEach(x => x.Value = DeviceContext.Instance.SteadyState.Voltage.CurrentValue);
            viewModel.EnableStart = true;
        }

        private static void InsertBelow<T>(ObservableCollectionEx<T> rows, T selected, T newRow)
        {
            // With nothing selected the new row is appended: for 3 rows, index is 2 and the row
            // goes in at 3; otherwise it lands right after the selected row.
            int index = selected == null ? rows.Count - 1 : rows.IndexOf(selected);
            rows.Insert(index + 1, newRow);
        }

        private void OnStartCommand()
        {
            // The same DC-mode check as at screen entry, repeated because the mode may have
            // changed since.
            if (!CheckforTestPrerequisites(false).IsOperationSuccessful)
            {
                return;
            }
            // TestMode[0] is the dip test and TestMode[1] the variation test, as OnPrintReport
            // also reads them; a checked test with no rows counts as unchecked.
            bool isDips = viewModel.TestMode[0].IsChecked && viewModel.TestDataCollectionsDips.Count > 0;
            bool isVars = viewModel.TestMode[1].IsChecked && viewModel.TestDataCollectionsVars.Count > 0;
            if (!isDips && !isVars)
            {
                controller.NotifyToStatusBar("EN/IEC 61000-4-29: select a test with at least one row");
                return;
            }
            // A new token source each run, so a cancel left over from the last run cannot stop
            // this one; pauseEvent is set so the run does not start paused.
            cancelTokenSource = new CancellationTokenSource();
            pauseEvent.Set();
            viewModel.IsTestRunning = true;
            viewModel.EnableStart = false;
            viewModel.EnableDelete = false;
            viewModel.EnableClear = false;
            viewModel.TestStatus = "BUSY";
            viewModel.TestProgressHeading = "Test is in Progress";
            viewModel.IEC429Report.TestTimeStarted = DateTime.Now.ToString(CultureInfo.InvariantCulture);
            // Read before the run so the finally block can put the source back at this voltage,
            // whatever level the last list point left.
            double steadyStateVoltage = DeviceContext.Instance.SteadyState.Voltage.CurrentValue;
            SetDeviceBusy(true);
            ClearTestprogressMessages();
            try
            {
                RunTest(isDips, isVars);
                // TestStatus comes from the device's result only when every row ran; abort and
                // errors set it in the catch blocks instead.
                QueryTestResult(result => viewModel.TestStatus = result);
                viewModel.TextProgress = "Test is completed";
                AddTestprogressMessage("EN/IEC 61000-4-29 test completed", TestProgressItemType.Message);
            }
            catch (OperationCanceledException)
            {
                // An abort cancels the token, and the cancellation surfaces here as
                // OperationCanceledException, ending the run between steps.
                viewModel.TestStatus = "ABORT";
                AddTestprogressMessage("EN/IEC 61000-4-29 test aborted", TestProgressItemType.Warning);
            }
            catch (Exception ex)
            {
                Logger.Log(ex, ex.Message);
                viewModel.TestStatus = "FAIL";
                AddTestprogressMessage(ex.Message, TestProgressItemType.Error);
            }
            finally
            {
                // Runs after success, abort and failure alike, so the output never stays at a dip
                // or variation level.
                communicationService.Write("volt:dc " + steadyStateVoltage.ToString(CultureInfo.InvariantCulture));
                viewModel.IEC429Report.TestTimeCompleted = DateTime.Now.ToString(CultureInfo.InvariantCulture);
                viewModel.TestProgressHeading = "Test Completed";
                viewModel.IsTestRunning = false;
                viewModel.EnableStart = true;
                viewModel.EnableDelete = true;
                viewModel.EnableClear = true;
                SetDeviceBusy(false);
            }
        }

        private void RunTest(bool isDips, bool isVars)
        {
            AddTestprogressMessage("EN/IEC 61000-4-29 test started", TestProgressItemType.Message);
            // Only the first checked phase counts. With none checked or All, the phases are
            // coupled; otherwise coupling is off and that phase number is selected.
            var phase = viewModel.Phases.FirstOrDefault(x => x.IsChecked);
            // Stops whatever the source is running before the coupling and list steps are sent.
            communicationService.Write("abort");
            communicationService.Write(phase == null || phase.Value == IEC411PhaseSelection.All ? "inst:coup all" : "inst:coup none;:inst:nsel " + ((int)phase.Value).ToString(CultureInfo.InvariantCulture));
            // This method runs on a thread-pool task, so the relay is switched through the UI
            // dispatcher.
            Application.Current.Dispatcher.Invoke(() => controller.MakeOutputRelayOnOff(true, true));
            WaitSeconds(viewModel.PreTestDelay, (second, total) => viewModel.TextProgress = string.Format(CultureInfo.InvariantCulture, "Pre-test delay {0} of {1} s", second, total));

            // Every checked EUT voltage gets a full pass over all rows; with none checked, the run
            // makes one pass at the steady-state voltage.
            var eutVoltages = viewModel.EUTValue.Where(x => x.IsChecked).Select(x => x.Value).ToList();
            if (eutVoltages.Count == 0)
            {
                eutVoltages.Add(DeviceContext.Instance.SteadyState.Voltage.CurrentValue);
            }
            foreach (double voltage in eutVoltages)
            {
                communicationService.Write("volt:dc " + voltage.ToString(CultureInfo.InvariantCulture));
                AddTestprogressMessage(string.Format(CultureInfo.InvariantCulture, "EUT voltage {0} V", voltage), TestProgressItemType.Message);
                if (isDips)
                {
                    // ToList takes a snapshot, so rows edited during the run cannot break the
                    // enumeration.
                    foreach (var dip in viewModel.TestDataCollectionsDips.ToList())
                    {
                        // The level is a percentage of the present EUT voltage. For example, 48 V
                        // with DipToUnom 40 gives 19.2 V, and the list steps 48, 19.2, 48 V at MAX
                        // slew with times 0.01 s, TimeDips (at least 0.001 s) and 0.01 s.
                        double level = voltage * dip.DipToUnom / 100;
                        RunRepeated(string.Format(CultureInfo.InvariantCulture, "Dip to {0} % for {1} s", dip.DipToUnom, dip.TimeDips), dip.Repeat, dip.Delay, () =>
                            RunList(new[] { voltage, level, voltage }, new[] { "MAX", "MAX", "MAX" }, null, null, new[] { 0.01, Math.Max(0.001, dip.TimeDips), 0.01 }, 1));
                    }
                }
                if (isVars)
                {
                    foreach (var variation in viewModel.TestDataCollectionsVars.ToList())
                    {
                        // For example, 48 V at VarToUnom 85 gives 40.8 V. The four points are 48,
                        // 40.8, 40.8 and 48 V. Slew turns Falls and Rise into the slew entries of
                        // the falling and rising points, and every time is at least 0.01 s.
                        double level = voltage * variation.VarToUnom / 100;
                        RunRepeated(string.Format(CultureInfo.InvariantCulture, "Variation to {0} %", variation.VarToUnom), variation.Repeat, variation.Delay, () =>
                            RunList(new[] { voltage, level, level, voltage },
                                new[] { "MAX", Slew(voltage, level, variation.Falls), "MAX", Slew(level, voltage, variation.Rise) },
                                null, null,
                                new[] { 0.01, Math.Max(0.01, variation.Falls), Math.Max(0.01, variation.Holds), Math.Max(0.01, variation.Rise) }, 1));
                    }
                }
            }
        }

        private void RunRepeated(string stepText, int repeatCount, double delay, Action runStep)
        {
            // Math.Max runs a row once even when its Repeat is 0 or negative; CheckAbortOrPause
            // before each repeat is where abort and pause take effect.
            for (int repeat = 1; repeat <= Math.Max(1, repeatCount); repeat++)
            {
                CheckAbortOrPause();
                viewModel.TextProgress = string.Format(CultureInfo.InvariantCulture, "{0}, repeat {1} of {2}", stepText, repeat, repeatCount);
                AddTestprogressMessage(viewModel.TextProgress, TestProgressItemType.Message);
                runStep();
                // The delay follows every repeat, the last one too, so consecutive rows are also
                // spaced by Delay seconds.
                WaitSeconds(delay, (second, total) => viewModel.TextProgress = string.Format(CultureInfo.InvariantCulture, "Waiting {0} of {1} s", second, total));
            }
        }

        /// <summary>
        /// Stops a running test on the source; called by the Abort button and when the tab closes.
        /// </summary>
        public void OnAbortCommand()
        {
            // Cancel comes first so the running test throws at its next check; setting pauseEvent
            // wakes a paused run so it can see the cancel.
            cancelTokenSource.Cancel();
            pauseEvent.Set();
            communicationService.Write("abort");
            viewModel.TextProgress = "Test Execution is Aborted";
            viewModel.TestStatus = "ABORT";
            viewModel.ShowMsg = true;
            viewModel.IsTestRunning = false;
            controller.NotifyToStatusBar("EN/IEC 61000-4-29 test aborted by user");
        }

        private void OnSaveTestFile()
        {
            // A null file name means the dialog was cancelled, and nothing is written.
            string fileName = ShowSaveFileDialog("IEC429", "IEC 61000-4-29 test file|*.IEC429");
            if (fileName == null)
            {
                return;
            }
            // Fills the shared DeviceContext settings object rather than a new one, so the last
            // save also updates it. The nominal voltage is taken from the steady state at save
            // time.
            var settings = DeviceContext.Instance.IEC61000429Mode;
            settings.NominalVoltage = DeviceContext.Instance.SteadyState.Voltage.CurrentValue;
            settings.PreTestDelay = viewModel.PreTestDelay;
            settings.OperatorObservations = viewModel.OperatorObservations;
            settings.UserDataCollections = new ObservableCollectionEx<UserData> { viewModel.UserData };
            // New collection objects holding the same rows, so later edits to the row lists on
            // screen are not added to the saved lists.
            settings.TestDataCollectionsDips = new ObservableCollectionEx<TestData61000429Dips>(viewModel.TestDataCollectionsDips);
            settings.TestDataCollectionsVars = new ObservableCollectionEx<TestData61000429Vars>(viewModel.TestDataCollectionsVars);
            SaveTestFile(settings, fileName);
        }

        private void OnOpenTestFile()
        {
            string fileName = ShowOpenFileDialog("IEC429", "IEC 61000-4-29 test file|*.IEC429");
            // A cancelled dialog and a null load result are handled alike: the screen and the
            // settings stay unchanged.
            var settings = fileName == null ? null : OpenTestFile<IEC61000429Model>(fileName);
            if (settings == null)
            {
                return;
            }
            // The loaded settings replace the shared ones, so a later save starts from them.
            DeviceContext.Instance.IEC61000429Mode = settings;
            // The collections and properties bound to the view are changed on the UI thread,
            // because this handler runs on a task.
            Application.Current.Dispatcher.Invoke(() =>
            {
                viewModel.PreTestDelay = settings.PreTestDelay;
                viewModel.OperatorObservations = settings.OperatorObservations;
                // Only the first user-data entry is used, matching the single entry OnSaveTestFile
                // writes.
                if (settings.UserDataCollections.Count > 0)
                {
                    viewModel.UserData = settings.UserDataCollections[0];
                }
                viewModel.TestDataCollectionsDips.Clear();
                settings.TestDataCollectionsDips.ToList().ForEach(x => viewModel.TestDataCollectionsDips.Add(x));
                viewModel.TestDataCollectionsVars.Clear();
                settings.TestDataCollectionsVars.ToList().ForEach(x => viewModel.TestDataCollectionsVars.Add(x));
                viewModel.IEC429Report.SelectedTestFile = fileName;
            });
        }

        private void OnPrintReport()
        {
            var report = viewModel.IEC429Report;
            // Copies the current screen values into the report object on every print, so a report
            // shows the state at print time.
            FillCommonReportFields(report, viewModel.UserData, viewModel.OperatorObservations, viewModel.TestStatus);
            report.TestStdEdition = "EN/IEC 61000-4-29";
            report.SelectedTestType = string.Join(", ", viewModel.TestMode.Where(x => x.IsChecked).Select(x => x.Text));
            report.IsDipsSelected = viewModel.TestMode[0].IsChecked ? "Yes" : "No";
            report.IsVarSelected = viewModel.TestMode[1].IsChecked ? "Yes" : "No";
            // EUTValue[0] is reported as the maximum and EUTValue[1] as the minimum EUT voltage,
            // each with its own Yes/No check flag.
            report.MaxEUTVdc = viewModel.EUTValue[0].Value.ToString(CultureInfo.InvariantCulture);
            report.MinEUTVdc = viewModel.EUTValue[1].Value.ToString(CultureInfo.InvariantCulture);
            report.IsMaxEUTVdc = viewModel.EUTValue[0].IsChecked ? "Yes" : "No";
            report.IsMinEUTVdc = viewModel.EUTValue[1].IsChecked ? "Yes" : "No";
            report.PreTestDelay = viewModel.PreTestDelay.ToString(CultureInfo.InvariantCulture);
            report.PhaseMode = DeviceContext.Instance.SteadyState.PhaseMode.Text;
            report.TestDataCollectionsDips = viewModel.TestDataCollectionsDips;
            report.TestDataCollectionsVars = viewModel.TestDataCollectionsVars;
            Application.Current.Dispatcher.Invoke(() =>
            {
                // Each field and column names a property of IEC429Report set above by its text, so
                // renaming one of those properties means changing the string here too.
                var iecReport = new IecTestReport("IEC429Report", "EN/IEC 61000-4-29 DC Voltage Dips and Variations Test Report")
                    .WithField("Test Standard", "TestStdEdition")
                    .WithField("Max. EUT Vdc", "MaxEUTVdc")
                    .WithField("Min. EUT Vdc", "MinEUTVdc")
                    .WithField("Pre-test delay (s)", "PreTestDelay")
                    .WithTable("Voltage Dips and Short Interruptions", "TestDataCollectionsDips", "% Unom|=Fields.DipToUnom", "Time (s)|=Fields.TimeDips", "Delay (s)|=Fields.Delay", "Repeat|=Fields.Repeat")
                    .WithTable("Voltage Variations", "TestDataCollectionsVars", "% Unom|=Fields.VarToUnom", "Fall (s)|=Fields.Falls", "Hold (s)|=Fields.Holds", "Rise (s)|=Fields.Rise", "Delay (s)|=Fields.Delay", "Repeat|=Fields.Repeat");
                ShowReport(iecReport, report, view.IECTestStandardReport.iecReport);
            });
        }
    }
}
