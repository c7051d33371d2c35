/*
 * Runs the EN/IEC 61000-4-27 unbalance test on a three-phase source and backs its screen. Checking
 * an EUT class or a test number rebuilds the level table through LoadTestLevels, which also
 * redraws the preview waveforms. Start, Abort, Open, Save and Print run on worker threads, so
 * every change to bound collections goes through the dispatcher. A run moves the source to the
 * balanced supply, switches the output relay on, applies each test's levels, and always returns to
 * the balanced supply when it ends. The command strings, cancellation and pause state come from
 * IecTestControllerBase.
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
using NorveRex.Views.TestStandards.Entities;
using PowerSeries.Common.Enums;
using PowerSeries.Common.Logging;
using PowerSeries.Communication.Contracts.Exceptions;
using PowerSeries.Core.Mvvm;
using PowerSeries.Core.Mvvm.Extensions;
using PowerSeries.PresentationEntities;

namespace NorveRex.Views
{
    /// <summary>
    /// EN/IEC 61000-4-27 screen: unbalance of a three-phase supply. Each checked test applies its levels
    /// (amplitude in % of Unom and phase angle per output, for Time seconds) and returns to the balanced
    /// supply; the tests run NoOfUnBalanceSeq times with DelayBetweenSeq seconds between, after
    /// PreTestDelay seconds.
    /// </summary>
    public class ENorIEC_610000_4_27ViewController : IecTestControllerBase
    {
        /// <summary>
        /// Phase angles in degrees of outputs 1, 2 and 3 at balance, indexed by output minus one;
        /// both LoadTestLevels and ApplyBalancedSupply use them as the base angle.
        /// </summary>
        private static readonly double[] BalancedAngles = { 0, 240, 120 };
        /// <summary>
        /// The one instance; the main window shows its view.
        /// </summary>
        public static readonly ENorIEC_610000_4_27ViewController Instance;
        private static readonly ENorIEC_610000_4_27Control view;
        private static readonly ENorIEC_610000_4_27ViewModel viewModel;

        /// <summary>
        /// The view and view model must exist before Instance is created, because the instance
        /// constructor wires commands into viewModel.
        /// </summary>
        static ENorIEC_610000_4_27ViewController()
        {
            view = new ENorIEC_610000_4_27Control();
            viewModel = new ENorIEC_610000_4_27ViewModel();
            view.DataContext = viewModel;
            Instance = new ENorIEC_610000_4_27ViewController();
        }

        private ENorIEC_610000_4_27ViewController()
        {
            // Each command is wrapped in Task.Run so a long run does not block the UI thread,
            // which is why the handlers marshal collection edits through the dispatcher.
            viewModel.StartTestCommand = new RelayCommand<string>(param => Task.Run(() => OnStartCommand()));
            viewModel.AbortTestCommand = new RelayCommand<string>(param => Task.Run(() => OnAbortCommand()));
            viewModel.OpenTestFileCommand = new RelayCommand<string>(param => Task.Run(() => OnOpenTestFile()));
            viewModel.SaveTestFileCommand = new RelayCommand<string>(param => Task.Run(() => OnSaveTestFile()));
            viewModel.PrintReportCommand = new RelayCommand<string>(param => Task.Run(() => OnPrintReport()));
            // Any change to the EUT class or test-number items rebuilds the levels at once, so the
            // table and waveforms always match the current choices.
            viewModel.EutEmc.ItemPropertyChanged += (sender, e) => LoadTestLevels();
            viewModel.TestNumbers.ItemPropertyChanged += (sender, e) => LoadTestLevels();
        }

        /// <summary>
        /// The view this controller fills and drives.
        /// </summary>
        public ENorIEC_610000_4_27Control View
        {
            get { return view; }
        }

        protected override ObservableCollection<TestProgressItem> ProgressLogs
        {
            get { return viewModel.TestProgressMessageLogs; }
        }

        /// <summary>
        /// Unbalance needs three AC outputs.
        /// </summary>
        public SimpleOperationResult CheckforTestPrerequisites(bool takeActionAfterPrerequisitesCheck = true)
        {
            // Both checks are made before returning, so the message lists every unmet condition
            // rather than only the first.
            var result = new SimpleOperationResult { IsOperationSuccessful = true };
            var message = new StringBuilder();
            message.AppendLine("EN/IEC 61000-4-27 test should meet below criteria to run test");
            message.AppendLine("=============================================");
            if (DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.DC)
            {
                result.IsOperationSuccessful = false;
                message.AppendLine("Switch to AC or AC+DC mode");
            }
            if (DeviceContext.Instance.SteadyState.PhaseMode.Value != PhaseMode.Three)
            {
                result.IsOperationSuccessful = false;
                message.AppendLine("Switch to three phase mode");
            }
            if (!result.IsOperationSuccessful)
            {
                // On failure only the status bar is told and the view flags stay as they were.
                controller.NotifyToStatusBar(message.ToString());
            }
            else if (takeActionAfterPrerequisitesCheck)
            {
                viewModel.ShowIEC61000427 = true;
                viewModel.ShowMsg = false;
                viewModel.HintMsg = string.Empty;
            }
            // ErrorMessage is set even on success, when it holds only the two header lines.
            result.ErrorMessage = message.ToString();
            return result;
        }

        /// <summary>
        /// Takes the nominal voltage and frequency from the steady state and lists the test levels;
        /// Start is enabled once there are any.
        /// </summary>
        public void Initialize()
        {
            viewModel.Voltage = DeviceContext.Instance.SteadyState.Voltage.CurrentValue;
            viewModel.SelectedFreq = DeviceContext.Instance.SteadyState.Frequency.CurrentValue;
            viewModel.MinVoltNom = DeviceContext.Instance.SteadyState.Voltage.Min;
            viewModel.MaxVoltNom = DeviceContext.Instance.SteadyState.Voltage.Max;
            LoadTestLevels();
            // Start stays disabled while no test is checked, because no levels exist to run.
            viewModel.EnableStart = viewModel.TestLevelCollection.Count > 0;
        }

        /// <summary>
        /// The levels of the checked tests for the EUT class: test 1 lowers phase A, test 2 turns
        /// phases B and C towards A, test 3 does both; the unbalance factor Ku2 grows with the class.
        /// </summary>
        private void LoadTestLevels()
        {
            // Only the first checked class counts; with none checked the code falls back to Ku2 =
            // 2, the same as Class2, and any other class gets 4.
            var eutClass = viewModel.EutEmc.FirstOrDefault(x => x.IsChecked);
            double ku2 = eutClass == null || eutClass.Value == EUTEMCClass.Class2 ? 2 : eutClass.Value == EUTEMCClass.Class3 ? 3 : 4;
            var levels = new List<TestLevelDataIEC427>();
            foreach (var test in viewModel.TestNumbers.Where(x => x.IsChecked))
            {
                // Test values must parse as integers or Convert throws; any number other than 1 or
                // 2 gets both the amplitude drop and the angle shift.
                int testNo = Convert.ToInt32(test.Value, CultureInfo.InvariantCulture);
                // With Ku2 = 2, tests 1 and 3 set phase A to 100 - 3 × 2 = 94 % of Unom, and test
                // 2 leaves it at 100 %.
                double amplitude = testNo == 2 ? 100 : 100 - 3 * ku2;
                // With Ku2 = 2 the shift is 3°. Tests 2 and 3 then put output B at 240 + 3 = 243°
                // and output C at 120 - 3 = 117°, while A stays at 0°.
                double shift = testNo == 1 ? 0 : 1.5 * ku2;
                for (int phase = 0; phase < 3; phase++)
                {
                    // Each test produces three rows, one per output, with StepNo 1 to 3 giving the
                    // output number used later in the nsel command. Only phase A's amplitude
                    // changes, and each test lasts 5 s.
                    levels.Add(new TestLevelDataIEC427
                    {
                        TestNo = testNo,
                        StepNo = phase + 1,
                        OutputPhase = ((char)('A' + phase)).ToString(),
                        PercentageUNom = phase == 0 ? amplitude : 100,
                        PhaseAngle = phase == 0 ? BalancedAngles[phase] : phase == 1 ? BalancedAngles[phase] + shift : BalancedAngles[phase] - shift,
                        Ku2 = ku2,
                        Time = 5
                    });
                }
            }
            // The level list is built off the UI thread and swapped into the bound collection in
            // one dispatcher call, followed by the waveform redraw that reads it.
            Application.Current.Dispatcher.Invoke(() =>
            {
                viewModel.TestLevelCollection.Clear();
                levels.ForEach(x => viewModel.TestLevelCollection.Add(x));
                ShowTestWaveforms();
            });
        }

        /// <summary>
        /// The three phase voltages each test applies, one cycle, for the Waveform tab.
        /// </summary>
        private void ShowTestWaveforms()
        {
            // Callers already run on the UI thread, either through LoadTestLevels or inside
            // OnOpenTestFile's dispatcher call.
            viewModel.IEC427TestWaveformData.Clear();
            // The peak is the RMS nominal voltage times √2; for 230 V this is about 325.3 V.
            double peak = viewModel.Voltage * Math.Sqrt(2);
            foreach (var test in viewModel.TestLevelCollection.GroupBy(x => x.TestNo))
            {
                // There is one chart entry per test, and each holds the three output traces of
                // that test.
                var waveform = new IEC427TestWaveformData { TestNo = test.Key, StepNo = 1, DisplayText = "Test " + test.Key.ToString(CultureInfo.InvariantCulture) };
                foreach (var level in test)
                {
                    // StepNo 1 to 3 is cast directly to Phase, so the trace follows the output
                    // number.
                    var chartData = new PhaseSpecificChartData { Phase = (Phase)level.StepNo };
                    for (int i = 0; i < 100; i++)
                    {
                        // Each trace has 100 samples over one cycle. The phase angle is
                        // subtracted, so a larger angle delays the trace; at 243° the sine crosses
                        // zero upwards at sample 67.5.
                        double angle = 2 * Math.PI * i / 100 - level.PhaseAngle * Math.PI / 180;
                        // Each sample is peak × % Unom / 100 × sin; at 230 V and 94 % the crest is
                        // about 305.8 V.
                        chartData.ChartVoltData.Add(new ChartItem<double, float> { Category = i, Value = (float)(peak * level.PercentageUNom / 100 * Math.Sin(angle)) });
                    }
                    waveform.PhaseSpecificChartData.Add(chartData);
                }
                viewModel.IEC427TestWaveformData.Add(waveform);
            }
            // The first test is shown by default; with no tests this is null.
            viewModel.DisplayedWaveformData = viewModel.IEC427TestWaveformData.FirstOrDefault();
        }

        private void OnStartCommand()
        {
            // Passing false runs the check without touching the view's visibility flags.
            if (!CheckforTestPrerequisites(false).IsOperationSuccessful)
            {
                return;
            }
            if (viewModel.TestLevelCollection.Count == 0)
            {
                controller.NotifyToStatusBar("EN/IEC 61000-4-27: select at least one test");
                return;
            }
            // A fresh token source for each run means an earlier Abort does not cancel this one,
            // and setting pauseEvent clears any pause left from before.
            cancelTokenSource = new CancellationTokenSource();
            pauseEvent.Set();
            viewModel.IsTestRunning = true;
            viewModel.EnableStart = false;
            viewModel.TestStatus = "BUSY";
            viewModel.TestProgressHeading = "Test is in Progress";
            viewModel.IEC427ReportModel.TestTimeStarted = DateTime.Now.ToString(CultureInfo.InvariantCulture);
            SetDeviceBusy(true);
            ClearTestprogressMessages();
            try
            {
                RunTest();
                QueryTestResult(result => viewModel.TestStatus = result);
                viewModel.TestrunMessage = "Test is completed";
                AddTestprogressMessage("EN/IEC 61000-4-27 test completed", TestProgressItemType.Message);
            }
            catch (OperationCanceledException)
            {
                viewModel.TestStatus = "ABORT";
                AddTestprogressMessage("EN/IEC 61000-4-27 test aborted", TestProgressItemType.Warning);
            }
            catch (Exception ex)
            {
                Logger.Log(ex, ex.Message);
                viewModel.TestStatus = "FAIL";
                AddTestprogressMessage(ex.Message, TestProgressItemType.Error);
            }
            finally
            {
                // Runs on success, abort and failure alike, so the outputs never stay at an
                // unbalanced level.
                ApplyBalancedSupply();
                viewModel.IEC427ReportModel.TestTimeCompleted = DateTime.Now.ToString(CultureInfo.InvariantCulture);
                viewModel.TestProgressHeading = "Test Completed";
                viewModel.IsTestRunning = false;
                viewModel.EnableStart = true;
                SetDeviceBusy(false);
            }
        }

        private void ApplyBalancedSupply()
        {
            for (int phase = 0; phase < 3; phase++)
            {
                // Each command clears coupling, selects output phase + 1 and sets it to the full
                // nominal voltage at its balanced angle; invariant culture keeps the decimal point
                // a dot.
                communicationService.Write(string.Format(CultureInfo.InvariantCulture, "inst:coup none;:inst:nsel {0};:volt:ac {1};:phas {2}", phase + 1, viewModel.Voltage, BalancedAngles[phase]));
            }
        }

        private void RunTest()
        {
            AddTestprogressMessage("EN/IEC 61000-4-27 test started", TestProgressItemType.Message);
            // Any program still running on the source is stopped before the balanced supply is set
            // and the relay closed.
            communicationService.Write("abort");
            ApplyBalancedSupply();
            Application.Current.Dispatcher.Invoke(() => controller.MakeOutputRelayOnOff(true, true));
            WaitSeconds(viewModel.PreTestDelay, (second, total) => viewModel.TestrunMessage = string.Format(CultureInfo.InvariantCulture, "Pre-test delay {0} of {1} s", second, total));
            // The loop runs at least once, even when the sequence count is zero or negative.
            for (int sequence = 1; sequence <= Math.Max(1, viewModel.NoOfUnBalanceSeq); sequence++)
            {
                // The levels are copied before grouping so an edit to the table during the run
                // cannot break the enumeration.
                foreach (var test in viewModel.TestLevelCollection.ToList().GroupBy(x => x.TestNo))
                {
                    // Abort and pause are checked once per test, before any of its levels are
                    // sent.
                    CheckAbortOrPause();
                    viewModel.TestrunMessage = string.Format(CultureInfo.InvariantCulture, "Sequence {0}: test {1}", sequence, test.Key);
                    AddTestprogressMessage(viewModel.TestrunMessage, TestProgressItemType.Message);
                    foreach (var level in test)
                    {
                        // All three outputs are set before the hold starts. With 230 V and 94 %
                        // the voltage sent for output 1 is 230 × 94 / 100 = 216.2 V, rounded to
                        // three decimals.
                        communicationService.Write(string.Format(CultureInfo.InvariantCulture, "inst:coup none;:inst:nsel {0};:volt:ac {1};:phas {2}", level.StepNo, Math.Round(viewModel.Voltage * level.PercentageUNom / 100, 3), level.PhaseAngle));
                    }
                    // The hold uses the longest Time among the test's rows, which is 5 s for
                    // generated levels.
                    WaitSeconds(test.Max(x => x.Time), (second, total) => viewModel.TestrunMessage = string.Format(CultureInfo.InvariantCulture, "Test {0}: {1} of {2} s", test.Key, second, total));
                    ApplyBalancedSupply();
                    // This delay follows every test, including the last one of the last sequence.
                    WaitSeconds(viewModel.DelayBetweenSeq, (second, total) => viewModel.TestrunMessage = string.Format(CultureInfo.InvariantCulture, "Delay {0} of {1} s", second, total));
                }
            }
        }

        /// <summary>
        /// Stops a running test on the source; called by the Abort button and when the tab closes.
        /// </summary>
        public void OnAbortCommand()
        {
            // Cancel is called before the pause event is set, so a wait that was paused wakes up
            // and sees the cancellation.
            cancelTokenSource.Cancel();
            pauseEvent.Set();
            communicationService.Write("abort");
            viewModel.TestrunMessage = "Test Execution is Aborted";
            viewModel.TestStatus = "ABORT";
            viewModel.ShowMsg = true;
            viewModel.IsTestRunning = false;
            controller.NotifyToStatusBar("EN/IEC 61000-4-27 test aborted by user");
        }

        private void OnSaveTestFile()
        {
            string fileName = ShowSaveFileDialog("IEC427", "IEC 61000-4-27 test file|*.IEC427");
            if (fileName == null)
            {
                return;
            }
            // When no settings object exists yet, one is created and stored in DeviceContext, so
            // later saves reuse it.
            var settings = DeviceContext.Instance.IEC61000427Mode ?? (DeviceContext.Instance.IEC61000427Mode = new IEC61000427Model());
            var eutClass = viewModel.EutEmc.FirstOrDefault(x => x.IsChecked);
            settings.NoOfUnbalanceSequence = viewModel.NoOfUnBalanceSeq;
            settings.DelayBtwnSequence = viewModel.DelayBetweenSeq;
            settings.PreTestDelay = viewModel.PreTestDelay;
            // The class is stored by its display text, and opening a file matches on that same
            // text.
            settings.EutEmcClass = eutClass == null ? null : eutClass.Text;
            settings.OperatorObservations = viewModel.OperatorObservations;
            settings.TestNumbers = viewModel.TestNumbers.ToList();
            settings.TestLevelCollection = new ObservableCollectionEx<TestLevelDataIEC427>(viewModel.TestLevelCollection);
            settings.UserDataCollections = viewModel.UserData;
            SaveTestFile(settings, fileName);
        }

        private void OnOpenTestFile()
        {
            string fileName = ShowOpenFileDialog("IEC427", "IEC 61000-4-27 test file|*.IEC427");
            // Both a cancelled dialog and an unreadable file end here without changing anything.
            var settings = fileName == null ? null : OpenTestFile<IEC61000427Model>(fileName);
            if (settings == null)
            {
                return;
            }
            DeviceContext.Instance.IEC61000427Mode = settings;
            Application.Current.Dispatcher.Invoke(() =>
            {
                viewModel.NoOfUnBalanceSeq = settings.NoOfUnbalanceSequence;
                viewModel.DelayBetweenSeq = settings.DelayBtwnSequence;
                viewModel.PreTestDelay = settings.PreTestDelay;
                viewModel.OperatorObservations = settings.OperatorObservations;
                viewModel.UserData = settings.UserDataCollections ?? new UserData();
                // The class is restored first. If this triggers LoadTestLevels through the item
                // handler, the file's levels loaded next replace what it built.
                viewModel.EutEmc.ToList().ForEach(x => x.IsChecked = x.Text == settings.EutEmcClass);
                viewModel.TestLevelCollection.Clear();
                // Saved levels are shown as they were stored, not regenerated from Ku2, so a file
                // keeps its own amplitudes and angles.
                settings.TestLevelCollection.ToList().ForEach(x => viewModel.TestLevelCollection.Add(x));
                ShowTestWaveforms();
                viewModel.IEC427ReportModel.SelectedTestFile = fileName;
                viewModel.EnableStart = viewModel.TestLevelCollection.Count > 0;
            });
        }

        private void OnPrintReport()
        {
            var report = viewModel.IEC427ReportModel;
            var eutClass = viewModel.EutEmc.FirstOrDefault(x => x.IsChecked);
            var criterion = viewModel.PerformanceCriterions.FirstOrDefault(x => x.IsChecked);
            // The report model is filled on the worker thread; only building and showing the
            // report needs the dispatcher.
            FillCommonReportFields(report, viewModel.UserData, viewModel.OperatorObservations, viewModel.TestStatus);
            report.SelectedTestType = "Unbalance Test";
            report.TestStdEdition = "EN/IEC 61000-4-27";
            report.NominalVolt = viewModel.Voltage.ToString(CultureInfo.InvariantCulture) + " Vrms";
            report.NominalFreq = viewModel.SelectedFreq.ToString(CultureInfo.InvariantCulture) + " Hz";
            report.EutClass = eutClass == null ? string.Empty : eutClass.Text;
            report.PeformanceCriterion = criterion == null ? string.Empty : criterion.Text;
            report.NoOfUnbalancedSequences = viewModel.NoOfUnBalanceSeq.ToString(CultureInfo.InvariantCulture);
            report.DelayBetweenSequences = viewModel.DelayBetweenSeq.ToString(CultureInfo.InvariantCulture);
            report.PreTestDelay = viewModel.PreTestDelay.ToString(CultureInfo.InvariantCulture);
            report.TestNumbers = viewModel.TestNumbers.Where(x => x.IsChecked).ToList();
            report.TestLevelCollection = viewModel.TestLevelCollection;
            Application.Current.Dispatcher.Invoke(() =>
            {
                // The second argument of each WithField and WithTable names a property on the
                // report model. Each column is given as "header|=Fields.property" of a
                // TestLevelDataIEC427 row.
                var iecReport = new IecTestReport("IEC427Report", "EN/IEC 61000-4-27 Unbalance Test Report")
                    .WithField("Test Standard", "TestStdEdition")
                    .WithField("Nominal Voltage", "NominalVolt")
                    .WithField("Nominal Frequency", "NominalFreq")
                    .WithField("EUT Class", "EutClass")
                    .WithField("Performance Criterion", "PeformanceCriterion")
                    .WithField("Unbalance Sequences", "NoOfUnbalancedSequences")
                    .WithField("Delay Between Sequences (s)", "DelayBetweenSequences")
                    .WithField("Pre-test Delay (s)", "PreTestDelay")
                    .WithTable("Test Levels", "TestLevelCollection", "Test|=Fields.TestNo", "Phase|=Fields.OutputPhase", "% Unom|=Fields.PercentageUNom", "Angle|=Fields.PhaseAngle", "Ku2 (%)|=Fields.Ku2", "Time (s)|=Fields.Time");
                ShowReport(iecReport, report, view.IECTestStandardReport.iecReport);
            });
        }
    }
}
