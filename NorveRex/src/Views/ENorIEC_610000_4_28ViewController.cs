/*
 * Runs the EN/IEC 61000-4-28 power-frequency variation test and backs its editable table of
 * variation rows. Start, Abort, Open, Save and Print run on worker threads, while row insert,
 * delete and clear run directly on the UI thread. A run sets the nominal frequency, switches the
 * output relay on and sends each selected row to the source as a four-point list through RunList.
 * The nominal frequency is always written back at the end. Cancellation, pause and the command
 * helpers come from IecTestControllerBase.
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
    /// EN/IEC 61000-4-28 screen: variations of the power frequency. Each selected row moves the
    /// frequency by FreqDelta % within Trans seconds, holds it HoldTime seconds and moves back within
    /// Trans seconds; the variation runs LevelRepeat times, the row Repeat times with Delay seconds
    /// between.
    /// </summary>
    public class ENorIEC_610000_4_28ViewController : IecTestControllerBase
    {
        /// <summary>
        /// The one instance; the main window shows its view.
        /// </summary>
        public static readonly ENorIEC_610000_4_28ViewController Instance;
        private static readonly ENorIEC_610000_4_28Control view;
        private static readonly ENorIEC_610000_4_28ViewModel viewModel;

        /// <summary>
        /// The view and view model are created before Instance, whose constructor wires commands
        /// into viewModel.
        /// </summary>
        static ENorIEC_610000_4_28ViewController()
        {
            view = new ENorIEC_610000_4_28Control();
            viewModel = new ENorIEC_610000_4_28ViewModel();
            view.DataContext = viewModel;
            Instance = new ENorIEC_610000_4_28ViewController();
        }

        private ENorIEC_610000_4_28ViewController()
        {
            viewModel.StartTestCommand = new RelayCommand<string>(param => Task.Run(() => OnStartCommand()));
            viewModel.AbortTestCommand = new RelayCommand<string>(param => Task.Run(() => OnAbortCommand()));
            viewModel.OpenTestFileCommand = new RelayCommand<string>(param => Task.Run(() => OnOpenTestFile()));
            viewModel.SaveTestFileCommand = new RelayCommand<string>(param => Task.Run(() => OnSaveTestFile()));
            viewModel.PrintReportCommand = new RelayCommand<string>(param => Task.Run(() => OnPrintReport()));
            // Row editing commands are not wrapped in Task.Run, because they change the bound
            // collection and must stay on the UI thread.
            viewModel.InsertBelowCommand = new RelayCommand<TestData61000428>(OnInsertBelow);
            viewModel.DeleteCommand = new RelayCommand<TestData61000428>(OnDelete);
            viewModel.ClearTestDataCommand = new RelayCommand<string>(param => OnClear());
        }

        /// <summary>
        /// The view this controller fills and drives.
        /// </summary>
        public ENorIEC_610000_4_28Control View
        {
            get { return view; }
        }

        /// <summary>
        /// The view model of the view.
        /// </summary>
        public ENorIEC_610000_4_28ViewModel ViewModel
        {
            get { return viewModel; }
        }

        protected override ObservableCollection<TestProgressItem> ProgressLogs
        {
            get { return viewModel.TestProgressMessageLogs; }
        }

        /// <summary>
        /// The test varies the frequency of an AC output, so the source must be in AC mode.
        /// </summary>
        public SimpleOperationResult CheckforTestPrerequisites(bool takeActionAfterPrerequisitesCheck = true)
        {
            var result = new SimpleOperationResult { IsOperationSuccessful = true };
            var message = new StringBuilder();
            message.AppendLine("EN/IEC 61000-4-28 test should meet below criteria to run test");
            message.AppendLine("=============================================");
            // DC mode is the only blocking condition, and the status bar is told at once.
            if (DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.DC)
            {
                result.IsOperationSuccessful = false;
                message.AppendLine("Switch to AC or AC+DC mode");
                controller.NotifyToStatusBar(message.ToString());
            }
            else if (takeActionAfterPrerequisitesCheck)
            {
                viewModel.ShowIEC61000428 = true;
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
            // Start is enabled only when the table already has rows.
            viewModel.EnableStart = viewModel.TestDataCollections.Count > 0;
        }

        private void OnStartCommand()
        {
            if (!CheckforTestPrerequisites(false).IsOperationSuccessful)
            {
                return;
            }
            // Only selected rows run; having rows that are all unselected counts as an empty test.
            if (!viewModel.TestDataCollections.Any(x => x.IsSelected))
            {
                controller.NotifyToStatusBar("EN/IEC 61000-4-28: select at least one test level");
                return;
            }
            cancelTokenSource = new CancellationTokenSource();
            pauseEvent.Set();
            viewModel.IsTestRunning = true;
            viewModel.EnableStart = false;
            // Delete and Clear are disabled for the run so the rows being executed are not
            // removed.
            viewModel.EnableDelete = false;
            viewModel.EnableClear = false;
            viewModel.TestStatus = "BUSY";
            viewModel.TestProgressHeading = "Test is in Progress";
            viewModel.IEC428ReportModel.TestTimeStarted = DateTime.Now.ToString(CultureInfo.InvariantCulture);
            SetDeviceBusy(true);
            ClearTestprogressMessages();
            try
            {
                RunTest();
                QueryTestResult(result => viewModel.TestStatus = result);
                viewModel.TextProgress = "Test is completed";
                AddTestprogressMessage("EN/IEC 61000-4-28 test completed", TestProgressItemType.Message);
            }
            catch (OperationCanceledException)
            {
                viewModel.TestStatus = "ABORT";
                AddTestprogressMessage("EN/IEC 61000-4-28 test aborted", TestProgressItemType.Warning);
            }
            catch (Exception ex)
            {
                Logger.Log(ex, ex.Message);
                viewModel.TestStatus = "FAIL";
                AddTestprogressMessage(ex.Message, TestProgressItemType.Error);
            }
            finally
            {
                // The nominal frequency is restored on success, abort and failure, so a run cut
                // short mid-variation does not leave the source off nominal.
                communicationService.Write("freq " + viewModel.Frequency.ToString(CultureInfo.InvariantCulture));
                viewModel.IEC428ReportModel.TestTimeCompleted = DateTime.Now.ToString(CultureInfo.InvariantCulture);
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
            // Nominal is read once, so every row and the final restore use the same base even if
            // the field changes during the run.
            double nominal = viewModel.Frequency;
            AddTestprogressMessage("EN/IEC 61000-4-28 test started", TestProgressItemType.Message);
            communicationService.Write("abort");
            communicationService.Write("freq " + nominal.ToString(CultureInfo.InvariantCulture));
            Application.Current.Dispatcher.Invoke(() => controller.MakeOutputRelayOnOff(true, true));
            // The selected rows are copied to a list, so changing the table during the run does
            // not affect which rows run.
            var rows = viewModel.TestDataCollections.Where(x => x.IsSelected).ToList();
            for (int rowNo = 0; rowNo < rows.Count; rowNo++)
            {
                var row = rows[rowNo];
                // FreqDelta is a signed percentage of nominal: 50 Hz with +15 gives 57.5 Hz, and
                // with -15 gives 42.5 Hz.
                double varied = nominal * (100 + row.FreqDelta) / 100;
                // The loop runs at least once even when Repeat is zero or less, although the
                // progress text shows Repeat as entered.
                for (int repeat = 1; repeat <= Math.Max(1, row.Repeat); repeat++)
                {
                    // Abort and pause are checked before each repeat of a row.
                    CheckAbortOrPause();
                    viewModel.TextProgress = string.Format(CultureInfo.InvariantCulture, "Step {0}: {1} Hz, repeat {2} of {3}", rowNo + 1, Math.Round(varied, 3), repeat, row.Repeat);
                    AddTestprogressMessage(viewModel.TextProgress, TestProgressItemType.Message);
                    // The list has four points: nominal at MAX for 0.01 s, a ramp to the varied
                    // frequency over Trans, a hold for HoldTime, and a ramp back over Trans. Every
                    // duration is at least 0.01 s, and LevelRepeat is the count passed for
                    // repeating the list.
                    RunList(null, null,
                        new[] { nominal, varied, varied, nominal },
                        new[] { "MAX", Slew(nominal, varied, row.Trans), "MAX", Slew(varied, nominal, row.Trans) },
                        new[] { 0.01, Math.Max(0.01, row.Trans), Math.Max(0.01, row.HoldTime), Math.Max(0.01, row.Trans) },
                        row.LevelRepeat);
                    // This wait follows every repeat, including the last repeat of the last row.
                    WaitSeconds(row.Delay, (second, total) => viewModel.TextProgress = string.Format(CultureInfo.InvariantCulture, "Waiting {0} of {1} s after step {2}", second, total, rowNo + 1));
                }
            }
        }

        /// <summary>
        /// Stops a running test on the source; called by the Abort button and when the tab closes.
        /// </summary>
        public void OnAbortCommand()
        {
            cancelTokenSource.Cancel();
            // Setting the pause event after cancelling lets a paused wait return and see the
            // cancellation.
            pauseEvent.Set();
            communicationService.Write("abort");
            viewModel.TextProgress = "Test Execution is Aborted";
            viewModel.TestStatus = "ABORT";
            viewModel.ShowMsg = true;
            viewModel.IsTestRunning = false;
            controller.NotifyToStatusBar("EN/IEC 61000-4-28 test aborted by user");
        }

        private void OnInsertBelow(TestData61000428 selected)
        {
            // With no row given the new row goes at the end, or at the top of an empty table. A
            // row not found in the table gives index -1, so the new row also goes at the top.
            int index = selected == null ? viewModel.TestDataCollections.Count - 1 : viewModel.TestDataCollections.IndexOf(selected);
            // A new row defaults to +15 %, a 1 s transition, a 120 s hold, 60 s delay and one
            // repeat of each, and is selected so it runs.
            viewModel.TestDataCollections.Insert(index + 1, new TestData61000428 { FreqDelta = 15, Trans = 1, HoldTime = 120, LevelRepeat = 1, Delay = 60, Repeat = 1, IsSelected = true });
            viewModel.EnableStart = true;
        }

        private void OnDelete(TestData61000428 selected)
        {
            if (selected != null)
            {
                viewModel.TestDataCollections.Remove(selected);
            }
            // Start is recomputed even when nothing was removed.
            viewModel.EnableStart = viewModel.TestDataCollections.Count > 0;
        }

        private void OnClear()
        {
            viewModel.TestDataCollections.Clear();
            viewModel.EnableStart = false;
        }

        private void OnSaveTestFile()
        {
            string fileName = ShowSaveFileDialog("IEC428", "IEC 61000-4-28 test file|*.IEC428");
            if (fileName == null)
            {
                return;
            }
            // The settings object held in DeviceContext is changed in place and then saved.
            var settings = DeviceContext.Instance.IEC61000428Mode;
            settings.NominalFreq = viewModel.Frequency;
            settings.NominalVoltage = viewModel.Voltage;
            settings.OperatorObservations = viewModel.OperatorObservations;
            // The user data is saved as a one-item collection; opening a file reads only its first
            // item.
            settings.UserDataCollections = new ObservableCollectionEx<UserData> { viewModel.UserData };
            settings.TestDataCollections = new ObservableCollectionEx<TestData61000428>(viewModel.TestDataCollections);
            SaveTestFile(settings, fileName);
        }

        private void OnOpenTestFile()
        {
            string fileName = ShowOpenFileDialog("IEC428", "IEC 61000-4-28 test file|*.IEC428");
            // Both a cancelled dialog and an unreadable file end here without changing anything.
            var settings = fileName == null ? null : OpenTestFile<IEC61000428Model>(fileName);
            if (settings == null)
            {
                return;
            }
            // The opened settings replace the stored object, so the next save writes into what was
            // loaded.
            DeviceContext.Instance.IEC61000428Mode = settings;
            Application.Current.Dispatcher.Invoke(() =>
            {
                viewModel.OperatorObservations = settings.OperatorObservations;
                // When the file has no user data, the current user data is kept.
                if (settings.UserDataCollections.Count > 0)
                {
                    viewModel.UserData = settings.UserDataCollections[0];
                }
                viewModel.TestDataCollections.Clear();
                // Rows are copied with their saved selection state, so only the rows that were
                // selected when saved will run.
                settings.TestDataCollections.ToList().ForEach(x => viewModel.TestDataCollections.Add(x));
                viewModel.IEC428ReportModel.SelectedTestFile = fileName;
                viewModel.EnableStart = viewModel.TestDataCollections.Count > 0;
            });
        }

        private void OnPrintReport()
        {
            var report = viewModel.IEC428ReportModel;
            // The report model is filled on the worker thread; only building and showing the
            // report uses the dispatcher.
            FillCommonReportFields(report, viewModel.UserData, viewModel.OperatorObservations, viewModel.TestStatus);
            report.SelectedTestType = "Frequency Variation Test";
            report.TestStdEdition = "EN/IEC 61000-4-28";
            report.NominalVolt = viewModel.Voltage.ToString(CultureInfo.InvariantCulture) + " Vrms";
            report.NominalFreq = viewModel.Frequency.ToString(CultureInfo.InvariantCulture) + " Hz";
            report.TestDataCollections428 = viewModel.TestDataCollections;
            Application.Current.Dispatcher.Invoke(() =>
            {
                // The second argument of each WithField and WithTable names a property on
                // IEC428ReportModel. Each column is given as "header|=Fields.property" of a
                // TestData61000428 row.
                var iecReport = new IecTestReport("IEC428Report", "EN/IEC 61000-4-28 Frequency Variation Test Report")
                    .WithField("Test Standard", "TestStdEdition")
                    .WithField("Nominal Voltage", "NominalVolt")
                    .WithField("Nominal Frequency", "NominalFreq")
                    .WithTable("Test Data", "TestDataCollections428", "Freq delta (%)|=Fields.FreqDelta", "Transition (s)|=Fields.Trans", "Hold (s)|=Fields.HoldTime", "Level repeat|=Fields.LevelRepeat", "Delay (s)|=Fields.Delay", "Repeat|=Fields.Repeat");
                ShowReport(iecReport, report, view.IECTestStandardReport.iecReport);
            });
        }
    }
}
