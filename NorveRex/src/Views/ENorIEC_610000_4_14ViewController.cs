/*
 * Runs a voltage fluctuation test from a one-row-per-level table and keeps that table, its files
 * and its report in step with a single shared view model. The static constructor builds the one
 * view, view model and controller, and the private constructor binds the view model's commands to
 * the handlers here. Start runs on a pool thread: it checks the AC mode and the row selection,
 * locks the screen, then feeds each selected row to the inherited RunList and WaitSeconds helpers.
 * Abort cancels the token and wakes a paused run. Open, save and print copy data between the view
 * model, DeviceContext's IEC61000414Mode and the report model.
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
    /// EN/IEC 61000-4-14 screen: voltage fluctuations. Around a base level of PerUnom % of the
    /// nominal voltage each selected row steps the voltage up by TestLevel % for 2 s, back for 5 s, down
    /// by TestLevel % for 2 s and back for 5 s; the fluctuation runs RepeatLevel times, the row Repeat
    /// times with Delay seconds between.
    /// </summary>
    public class ENorIEC_610000_4_14ViewController : IecTestControllerBase
    {
        /// <summary>
        /// The one instance; the main window shows its view.
        /// </summary>
        public static readonly ENorIEC_610000_4_14ViewController Instance;
        /// <summary>
        /// Shared by every use of Instance; created once in the static constructor.
        /// </summary>
        private static readonly ENorIEC_610000_4_14Control view;
        private static readonly ENorIEC_610000_4_14ViewModel viewModel;

        /// <summary>
        /// Result of the last run (BUSY, PASS, ABORT or FAIL) for the report; the view model has no
        /// status property, so the screen shows the progress text and this stays here.
        /// </summary>
        private string testStatus = string.Empty;

        /// <summary>
        /// The view and view model must exist before Instance is built, because the instance
        /// constructor attaches commands to viewModel.
        /// </summary>
        static ENorIEC_610000_4_14ViewController()
        {
            view = new ENorIEC_610000_4_14Control();
            viewModel = new ENorIEC_610000_4_14ViewModel();
            view.DataContext = viewModel;
            Instance = new ENorIEC_610000_4_14ViewController();
        }

        private ENorIEC_610000_4_14ViewController()
        {
            // Device and file commands run through Task.Run so the UI thread stays free during
            // long runs and dialogs; the row commands below run directly because they change the
            // collection bound to the view.
            viewModel.StartTestCommand = new RelayCommand<string>(param => Task.Run(() => OnStartCommand()));
            viewModel.AbortTestCommand = new RelayCommand<string>(param => Task.Run(() => OnAbortCommand()));
            viewModel.OpenTestFileCommand = new RelayCommand<string>(param => Task.Run(() => OnOpenTestFile()));
            viewModel.SaveTestFileCommand = new RelayCommand<string>(param => Task.Run(() => OnSaveTestFile()));
            viewModel.PrintReportCommand = new RelayCommand<string>(param => Task.Run(() => OnPrintReport()));
            viewModel.InsertBelowCommand = new RelayCommand<TestData61000414>(OnInsertBelow);
            viewModel.DeleteCommand = new RelayCommand<TestData61000414>(OnDelete);
            viewModel.ClearTestDataCommand = new RelayCommand<string>(param => OnClear());
        }

        /// <summary>
        /// The view this controller fills and drives.
        /// </summary>
        public ENorIEC_610000_4_14Control View
        {
            get { return view; }
        }

        /// <summary>
        /// The view model of the view.
        /// </summary>
        public ENorIEC_610000_4_14ViewModel ViewModel
        {
            get { return viewModel; }
        }

        /// <summary>
        /// Hands the base class the view model's log list, so inherited progress helpers write to
        /// what the screen shows.
        /// </summary>
        protected override ObservableCollection<TestProgressItem> ProgressLogs
        {
            get { return viewModel.TestProgressMessageLogs; }
        }

        /// <summary>
        /// The test fluctuates the voltage of an AC output, so the source must be in AC mode.
        /// </summary>
        public SimpleOperationResult CheckforTestPrerequisites(bool takeActionAfterPrerequisitesCheck = true)
        {
            var result = new SimpleOperationResult { IsOperationSuccessful = true };
            var message = new StringBuilder();
            message.AppendLine("EN/IEC 61000-4-14 test should meet below criteria to run test");
            message.AppendLine("=============================================");
            // Only DC fails the check; AC and AC+DC pass. On success ErrorMessage still holds the
            // two header lines.
            if (DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.DC)
            {
                result.IsOperationSuccessful = false;
                message.AppendLine("Switch to AC or AC+DC mode");
                controller.NotifyToStatusBar(message.ToString());
            }
            else if (takeActionAfterPrerequisitesCheck)
            {
                // Skipped when the caller passes false, so Start can check the mode without
                // changing what the screen shows.
                viewModel.ShowIEC61000411 = true;
                viewModel.ShowMsg = false;
                viewModel.HintMsg = string.Empty;
            }
            result.ErrorMessage = message.ToString();
            return result;
        }

        /// <summary>
        /// Takes the nominal voltage and frequency and their limits from the steady state.
        /// </summary>
        public void Initialize()
        {
            viewModel.Voltage = DeviceContext.Instance.SteadyState.Voltage.CurrentValue;
            viewModel.Frequency = DeviceContext.Instance.SteadyState.Frequency.CurrentValue;
            viewModel.MinVoltNom = DeviceContext.Instance.SteadyState.Voltage.Min;
            viewModel.MaxVoltNom = DeviceContext.Instance.SteadyState.Voltage.Max;
            viewModel.MinFreqNom = DeviceContext.Instance.SteadyState.Frequency.Min;
            viewModel.MaxFreqNom = DeviceContext.Instance.SteadyState.Frequency.Max;
            // Start stays disabled until at least one row exists; the row commands below keep this
            // in step.
            viewModel.EnableStart = viewModel.TestDataCollections.Count > 0;
        }

        private void OnStartCommand()
        {
            // Passes false so the check leaves the screen's display flags unchanged while a run
            // begins.
            if (!CheckforTestPrerequisites(false).IsOperationSuccessful)
            {
                return;
            }
            if (!viewModel.TestDataCollections.Any(x => x.IsSelected))
            {
                controller.NotifyToStatusBar("EN/IEC 61000-4-14: select at least one test level");
                return;
            }
            // A fresh source each run, since a source cancelled by an earlier abort stays
            // cancelled; setting pauseEvent keeps the run from starting in a paused state.
            cancelTokenSource = new CancellationTokenSource();
            pauseEvent.Set();
            viewModel.IsTestRunning = true;
            viewModel.EnableStart = false;
            viewModel.EnableDelete = false;
            viewModel.EnableClear = false;
            testStatus = "BUSY";
            viewModel.TestProgressHeading = "Test is in Progress";
            viewModel.IEC414ReportModel.TestTimeStarted = DateTime.Now.ToString(CultureInfo.InvariantCulture);
            SetDeviceBusy(true);
            ClearTestprogressMessages();
            try
            {
                RunTest();
                // The callback replaces BUSY with the result the source reports.
                QueryTestResult(result => testStatus = result);
                viewModel.TextProgress = "Test is completed";
                AddTestprogressMessage("EN/IEC 61000-4-14 test completed", TestProgressItemType.Message);
            }
            catch (OperationCanceledException)
            {
                testStatus = "ABORT";
                AddTestprogressMessage("EN/IEC 61000-4-14 test aborted", TestProgressItemType.Warning);
            }
            catch (Exception ex)
            {
                Logger.Log(ex, ex.Message);
                testStatus = "FAIL";
                AddTestprogressMessage(ex.Message, TestProgressItemType.Error);
            }
            finally
            {
                // Runs on success, abort and failure alike, so the output goes back to the nominal
                // voltage and does not stay at a raised or lowered level.
                communicationService.Write("volt:ac " + viewModel.Voltage.ToString(CultureInfo.InvariantCulture));
                viewModel.IEC414ReportModel.TestTimeCompleted = DateTime.Now.ToString(CultureInfo.InvariantCulture);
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
            double nominal = viewModel.Voltage;
            AddTestprogressMessage("EN/IEC 61000-4-14 test started", TestProgressItemType.Message);
            // Stops any sequence still running before the nominal AC voltage is programmed and the
            // output is switched on.
            communicationService.Write("abort");
            communicationService.Write("inst:coup all;:volt:ac " + nominal.ToString(CultureInfo.InvariantCulture));
            // The relay call goes through the dispatcher because this method runs on a pool
            // thread.
            Application.Current.Dispatcher.Invoke(() => controller.MakeOutputRelayOnOff(true, true));
            // Takes a snapshot so that changes to the table during the run do not affect the loop.
            var rows = viewModel.TestDataCollections.Where(x => x.IsSelected).ToList();
            for (int rowNo = 0; rowNo < rows.Count; rowNo++)
            {
                var row = rows[rowNo];
                // Example: nominal 230 V, PerUnom 100 and TestLevel 12 give baseLevel 230 and step
                // 27.6, so the list steps through 257.6, 230, 202.4 and 230 V.
                double baseLevel = nominal * row.PerUnom / 100;
                double step = nominal * row.TestLevel / 100;
                // Math.Max makes each selected row run at least once, even when Repeat is 0 or
                // negative.
                for (int repeat = 1; repeat <= Math.Max(1, row.Repeat); repeat++)
                {
                    // Checked once per repeat, so an abort or pause takes effect between
                    // repetitions and not inside a list.
                    CheckAbortOrPause();
                    viewModel.TextProgress = string.Format(CultureInfo.InvariantCulture, "Step {0}: ±{1} % around {2} V, repeat {3} of {4}", rowNo + 1, row.TestLevel, Math.Round(baseLevel, 2), repeat, row.Repeat);
                    AddTestprogressMessage(viewModel.TextProgress, TestProgressItemType.Message);
                    // The dwell times 2, 5, 2 and 5 s make one fluctuation last 14 s; with
                    // RepeatLevel 3 the list runs for 42 s.
                    RunList(new[] { baseLevel + step, baseLevel, baseLevel - step, baseLevel },
                        new[] { "MAX", "MAX", "MAX", "MAX" },
                        null, null,
                        new[] { 2.0, 5.0, 2.0, 5.0 },
                        row.RepeatLevel);
                    // The delay follows every repeat, including the last one of the last row.
                    WaitSeconds(row.Delay, (second, total) => viewModel.TextProgress = string.Format(CultureInfo.InvariantCulture, "Waiting {0} of {1} s after step {2}", second, total, rowNo + 1));
                }
            }
        }

        /// <summary>
        /// Stops a running test on the source; called by the Abort button and when the tab closes.
        /// </summary>
        public void OnAbortCommand()
        {
            // Setting pauseEvent wakes a paused run so that it reaches the cancellation, and
            // "abort" stops the source right away instead of waiting for the loop to notice.
            cancelTokenSource.Cancel();
            pauseEvent.Set();
            communicationService.Write("abort");
            viewModel.TextProgress = "Test Execution is Aborted";
            testStatus = "ABORT";
            viewModel.ShowMsg = true;
            viewModel.IsTestRunning = false;
            controller.NotifyToStatusBar("EN/IEC 61000-4-14 test aborted by user");
        }

        private void OnInsertBelow(TestData61000414 selected)
        {
            // With no selection the index is Count - 1, so the new row is appended; on an empty
            // table this is -1 and the row goes in at 0. A row not found in the table also gives
            // -1 and inserts at the top.
            int index = selected == null ? viewModel.TestDataCollections.Count - 1 : viewModel.TestDataCollections.IndexOf(selected);
            // New rows start at 100 % Unom and a 12 % level, already selected, so Start can use
            // them at once.
            viewModel.TestDataCollections.Insert(index + 1, new TestData61000414 { PerUnom = 100, TestLevel = 12, RepeatLevel = 3, Delay = 60, Repeat = 3, IsSelected = true });
            viewModel.EnableStart = true;
        }

        private void OnDelete(TestData61000414 selected)
        {
            if (selected != null)
            {
                viewModel.TestDataCollections.Remove(selected);
            }
            // Start is disabled again once the last row is gone.
            viewModel.EnableStart = viewModel.TestDataCollections.Count > 0;
        }

        private void OnClear()
        {
            viewModel.TestDataCollections.Clear();
            viewModel.EnableStart = false;
        }

        private void OnSaveTestFile()
        {
            // A null name means the dialog was cancelled, and nothing is saved.
            string fileName = ShowSaveFileDialog("IEC414", "IEC 61000-4-14 test file|*.IEC414");
            if (fileName == null)
            {
                return;
            }
            // The values are written into the shared settings object itself, so DeviceContext
            // holds them after saving as well.
            var settings = DeviceContext.Instance.IEC61000414Mode;
            settings.NominalFreq = viewModel.Frequency;
            settings.NominalVoltage = viewModel.Voltage;
            settings.OperatorObservations = viewModel.OperatorObservations;
            // Only the single UserData entry of the view model is stored.
            settings.UserDataCollections = new ObservableCollectionEx<UserData> { viewModel.UserData };
            // The rows go into a new collection, so later edits to the table don't change the
            // saved settings list.
            settings.TestDataCollections = new ObservableCollectionEx<TestData61000414>(viewModel.TestDataCollections);
            SaveTestFile(settings, fileName);
        }

        private void OnOpenTestFile()
        {
            string fileName = ShowOpenFileDialog("IEC414", "IEC 61000-4-14 test file|*.IEC414");
            // A cancelled dialog or a file that gives no settings both end at the null check
            // below.
            var settings = fileName == null ? null : OpenTestFile<IEC61000414Model>(fileName);
            if (settings == null)
            {
                return;
            }
            // The loaded settings replace the device context's settings before the screen is
            // updated.
            DeviceContext.Instance.IEC61000414Mode = settings;
            // Bound properties and the table collection are changed on the UI thread, because this
            // handler runs on a pool thread.
            Application.Current.Dispatcher.Invoke(() =>
            {
                viewModel.OperatorObservations = settings.OperatorObservations;
                // A file with no user data keeps the UserData already shown.
                if (settings.UserDataCollections.Count > 0)
                {
                    viewModel.UserData = settings.UserDataCollections[0];
                }
                viewModel.TestDataCollections.Clear();
                // Refills the existing collection in place so that the view's binding to it stays
                // intact.
                settings.TestDataCollections.ToList().ForEach(x => viewModel.TestDataCollections.Add(x));
                viewModel.IEC414ReportModel.SelectedTestFile = fileName;
                viewModel.TestFileName = System.IO.Path.GetFileName(fileName);
                viewModel.EnableStart = viewModel.TestDataCollections.Count > 0;
            });
        }

        private void OnPrintReport()
        {
            var report = viewModel.IEC414ReportModel;
            // testStatus is the result of the last run on this screen, or empty if no run has
            // happened.
            FillCommonReportFields(report, viewModel.UserData, viewModel.OperatorObservations, testStatus);
            report.SelectedTestType = "Voltage Fluctuation Test";
            report.TestStdEdition = "EN/IEC 61000-4-14";
            report.NominalVolt = viewModel.Voltage.ToString(CultureInfo.InvariantCulture) + " Vrms";
            report.NominalFreq = viewModel.Frequency.ToString(CultureInfo.InvariantCulture) + " Hz";
            // The report points at the live table, so it shows the rows as they are when it is
            // printed.
            report.TestDataCollections414 = viewModel.TestDataCollections;
            Application.Current.Dispatcher.Invoke(() =>
            {
                // Each table column pairs a header with an expression naming a row property, split
                // at the bar.
                var iecReport = new IecTestReport("IEC414Report", "EN/IEC 61000-4-14 Voltage Fluctuation Test Report")
                    .WithField("Test Standard", "TestStdEdition")
                    .WithField("Nominal Voltage", "NominalVolt")
                    .WithField("Nominal Frequency", "NominalFreq")
                    .WithTable("Test Data", "TestDataCollections414", "% Unom|=Fields.PerUnom", "Test level (%)|=Fields.TestLevel", "Level repeat|=Fields.RepeatLevel", "Delay (s)|=Fields.Delay", "Repeat|=Fields.Repeat");
                ShowReport(iecReport, report, view.IECTestStandardReport.iecReport);
            });
        }
    }
}
