/*
 * Runs the EN/IEC 61000-4-17 DC ripple test and manages its screen through one shared view and
 * view model that are created once and used by every method. Initialize must run before a test: it
 * fills the test voltages and phase lists from the device's present steady state. The Start
 * command runs on a worker thread. It checks the mode, then goes through each checked voltage: it
 * applies plain DC, switches to AC+DC with a computed ripple, takes measurements, captures
 * waveforms and finally restores the original source settings. Captured or loaded waveforms are
 * stored per phase, and the phase chosen for plotting decides which series the chart shows.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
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
    /// EN/IEC 61000-4-17 screen: ripple on a DC supply. For each checked test voltage the source runs
    /// in AC+DC mode with the DC level as offset and a sine ripple whose peak-to-peak value is the test
    /// level in % of the DC voltage, at the ripple frequency (a multiple of the mains frequency), for
    /// TestTime seconds after PreTestTime seconds at the plain DC voltage. The voltage is captured after
    /// each level and shown on the Graph tab.
    /// </summary>
    public class ENorIEC_610000_4_17ViewController : IecTestControllerBase
    {
        /// <summary>
        /// The one instance; the main window shows its view.
        /// </summary>
        public static readonly ENorIEC_610000_4_17ViewController Instance;
        /// <summary>
        /// Shared by every instance member; the static constructor creates it before Instance, so
        /// the private constructor can already wire it up.
        /// </summary>
        private static readonly ENorIEC_610000_4_17Control view;
        /// <summary>
        /// Holds all screen state; test, capture, report and file methods all read and write it.
        /// </summary>
        private static readonly ENorIEC_610000_4_17ViewModel viewModel;

        static ENorIEC_610000_4_17ViewController()
        {
            // Order matters: the view and view model must exist and be bound before the
            // constructor below runs, because it fills the view model and reads the view's graph
            // control.
            view = new ENorIEC_610000_4_17Control();
            viewModel = new ENorIEC_610000_4_17ViewModel();
            view.DataContext = viewModel;
            Instance = new ENorIEC_610000_4_17ViewController();
        }

        private ENorIEC_610000_4_17ViewController()
        {
            // Sets the defaults: 10 s pre-test, 60 s ripple, 2 % level and 2 x mains checked, and
            // only the Nominal voltage checked. XRippleFreq (120 Hz) and EUTXPer (1 %) apply only
            // when no listed option is checked.
            viewModel.IEC417ReportModel = new EN_or_IEC_610000_4_17.IEC417ReportModel();
            viewModel.MeasTriggerOption = new MeasTriggerOption();
            viewModel.UserData = new UserData();
            viewModel.WaveFormViewControllerIEC = view.WaveFormGraphControlIEC417;
            viewModel.PreTestTime = 10;
            viewModel.TestTime = 60;
            viewModel.EUTXPer = 1;
            viewModel.XRippleFreq = 120;
            viewModel.EutTestLevel = new ObservableCollectionEx<OptionItem>
            {
                new OptionItem { Text = "Level 1 (2 %)", Value = 2.0, IsChecked = true },
                new OptionItem { Text = "Level 2 (5 %)", Value = 5.0 },
                new OptionItem { Text = "Level 3 (10 %)", Value = 10.0 },
                new OptionItem { Text = "Level 4 (15 %)", Value = 15.0 }
            };
            viewModel.RippleFreq = new ObservableCollectionEx<OptionItem>
            {
                new OptionItem { Text = "1 x mains", Value = 1.0 },
                new OptionItem { Text = "2 x mains", Value = 2.0, IsChecked = true },
                new OptionItem { Text = "3 x mains", Value = 3.0 },
                new OptionItem { Text = "6 x mains", Value = 6.0 }
            };
            // The order Nominal, High, Low is fixed: Initialize fills values by index in this
            // order, and OnPrintReport reads indices 0, 1 and 2 as nominal, high and low.
            viewModel.VoltageSettings417 = new ObservableCollectionEx<VoltageSettings417>
            {
                new VoltageSettings417 { Text = "Nominal", IsChecked = true },
                new VoltageSettings417 { Text = "High" },
                new VoltageSettings417 { Text = "Low" }
            };
            viewModel.Phases = new ObservableCollectionEx<OptionItem<IEC411PhaseSelection>>();
            viewModel.PhasesInput = new ObservableCollectionEx<OptionItem<Phase>>();
            viewModel.PhaseSpecificChartData = new ObservableCollection<PhaseSpecificChartData>();
            viewModel.ChartVoltData = new ObservableCollection<ChartItem<double, float>>();
            viewModel.AcqOffset = new SettingRangeWithValue { Min = -100, Max = 100, CurrentValue = 0 };
            viewModel.AcqSamplingRate = new SettingRangeWithValue { Min = 1, Max = 1000, CurrentValue = 1 };
            // Only a DC measurement panel exists, so ReadMeasurements and OnPrintReport can cast
            // DeviceMeasurementIEC to DcDeviceMeasurementIEC.
            viewModel.DeviceMeasurementListIEC = new List<DeviceMeasurementIEC> { new DcDeviceMeasurementIEC() };
            viewModel.DeviceMeasurementIEC = viewModel.DeviceMeasurementListIEC[0];
            // Long-running commands are sent to the thread pool so the UI stays responsive; any
            // UI-bound work inside them goes back through the Dispatcher.
            viewModel.StartTestCommand = new RelayCommand<string>(param => Task.Run(() => OnStartCommand()));
            viewModel.AbortTestCommand = new RelayCommand<string>(param => Task.Run(() => OnAbortCommand()));
            viewModel.PrintReportCommand = new RelayCommand<string>(param => Task.Run(() => OnPrintReport()));
            // Runs directly on the UI thread, because it only clears the bound collections.
            viewModel.ClearWaveformCommand = new RelayCommand<string>(param => ClearWaveform());
            viewModel.SaveWaveformToFileCommand = new RelayCommand<string>(param => Task.Run(() => OnSaveWaveform()));
            viewModel.OpenWavformFileCommand = new RelayCommand<string>(param => Task.Run(() => OnOpenWaveform()));
            // When the user picks another phase to plot, the chart switches to that phase's stored
            // series without a new acquisition.
            viewModel.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == "SelectedPhaseToPlotChartData")
                {
                    ShowSelectedPhase();
                }
            };
        }

        /// <summary>
        /// The view this controller fills and drives.
        /// </summary>
        public ENorIEC_610000_4_17Control View
        {
            get { return view; }
        }

        /// <summary>
        /// The view model of the view.
        /// </summary>
        public ENorIEC_610000_4_17ViewModel ViewModel
        {
            get { return viewModel; }
        }

        /// <summary>
        /// Points the base class's progress log at the view model's collection, so progress
        /// messages appear in this view.
        /// </summary>
        protected override ObservableCollection<TestProgressItem> ProgressLogs
        {
            get { return viewModel.TestProgressMessageLogs; }
        }

        /// <summary>
        /// The ripple rides on a DC level, so the source must be in DC or AC+DC mode.
        /// </summary>
        public SimpleOperationResult CheckforTestPrerequisites(bool takeActionAfterPrerequisitesCheck = true)
        {
            // The result starts as successful, and only a source in plain AC mode makes it fail.
            // The header text goes into ErrorMessage in both cases.
            var result = new SimpleOperationResult { IsOperationSuccessful = true };
            var message = new StringBuilder();
            message.AppendLine("EN/IEC 61000-4-17 test should meet below criteria to run test");
            message.AppendLine("=============================================");
            if (DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.AC)
            {
                result.IsOperationSuccessful = false;
                message.AppendLine("Switch to DC or AC+DC mode");
                // The status bar gets the full text, including the header lines built above.
                controller.NotifyToStatusBar(message.ToString());
            }
            else if (takeActionAfterPrerequisitesCheck)
            {
                // Only an interactive check (the default argument) changes what the view shows;
                // OnStartCommand passes false so it only tests the mode.
                viewModel.ShowIEC61000417 = true;
                viewModel.ShowMsg = false;
                viewModel.HintMsg = string.Empty;
            }
            result.ErrorMessage = message.ToString();
            return result;
        }

        /// <summary>
        /// Takes the DC voltage range and the phases from the steady state: the nominal test voltage is
        /// the present DC voltage, high and low are +/-10 % of it within the source's range.
        /// </summary>
        public void Initialize()
        {
            var steadyState = DeviceContext.Instance.SteadyState;
            double nominal = steadyState.Voltage.CurrentValue;
            double min = steadyState.Voltage.Min;
            double max = steadyState.Voltage.Max;
            // Worked example: with 24 V present and a 0 to 60 V range, the values are 24, 26.4 and
            // 21.6. High is capped at max and low is floored at min, so with 58 V present high
            // becomes 60 instead of 63.8.
            var values = new[] { nominal, Math.Min(max, Math.Round(nominal * 1.1, 2)), Math.Max(min, Math.Round(nominal * 0.9, 2)) };
            for (int i = 0; i < viewModel.VoltageSettings417.Count; i++)
            {
                viewModel.VoltageSettings417[i].MinValue = min;
                viewModel.VoltageSettings417[i].MaxValue = max;
                viewModel.VoltageSettings417[i].Value = values[i];
            }
            // Frequencies outside 50 to 60 Hz are the view's bounds; the graph's Y axis spans 0 up
            // to the source's maximum DC voltage.
            viewModel.MinFreqNom = 50;
            viewModel.MaxFreqNom = 60;
            viewModel.GrphMaxVoltage = max;
            viewModel.GrphMinVoltage = 0;
            // The phase count comes from the numeric value of the steady-state phase mode.
            // Math.Max below keeps at least one phase even when that value is 0.
            int phaseCount = (int)steadyState.PhaseMode.Value;
            viewModel.Phases.Clear();
            viewModel.PhasesInput.Clear();
            for (int phase = 1; phase <= Math.Max(1, phaseCount); phase++)
            {
                // The same number is cast to Phase, for the name and for the input list, and to
                // IEC411PhaseSelection, for the selection list. Both lists therefore stay aligned
                // by number.
                viewModel.Phases.Add(new OptionItem<IEC411PhaseSelection> { Text = ((Phase)phase).ToString(), Value = (IEC411PhaseSelection)phase });
                viewModel.PhasesInput.Add(new OptionItem<Phase> { Text = ((Phase)phase).ToString(), Value = (Phase)phase });
            }
            // "All" is offered only with more than one phase.
            if (phaseCount > 1)
            {
                viewModel.Phases.Add(new OptionItem<IEC411PhaseSelection> { Text = "All", Value = IEC411PhaseSelection.All });
            }
            // The last entry is checked by default: "All" on a multi-phase source, or the single
            // phase otherwise.
            viewModel.Phases[viewModel.Phases.Count - 1].IsChecked = true;
            // Setting this raises PropertyChanged, which calls ShowSelectedPhase; with no captured
            // data yet, the chart stays empty.
            viewModel.SelectedPhaseToPlotChartData = viewModel.PhasesInput.FirstOrDefault();
        }

        /// <summary>
        /// Ripple level in % of the DC voltage: the checked level, or EUTXPer when level X (the view's
        /// xeutenable button, outside the list) is chosen and no listed level is checked.
        /// </summary>
        private double SelectedRippleLevel()
        {
            // When several listed levels are checked, the first in list order wins.
            var level = viewModel.EutTestLevel.FirstOrDefault(x => x.IsChecked);
            return level == null ? viewModel.EUTXPer : Convert.ToDouble(level.Value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Ripple frequency in Hz: the checked multiple of the mains frequency, or XRippleFreq when the
        /// view's xripfactenable button is chosen and no listed multiple is checked.
        /// </summary>
        private double SelectedRippleFrequency()
        {
            var multiple = viewModel.RippleFreq.FirstOrDefault(x => x.IsChecked);
            // Worked example: "2 x mains" with Frequency 60 gives 120 Hz, and with 50 it gives 100
            // Hz. The XRippleFreq fallback is already in Hz and is not multiplied.
            return multiple == null ? viewModel.XRippleFreq : Convert.ToDouble(multiple.Value, CultureInfo.InvariantCulture) * viewModel.Frequency;
        }

        private void OnStartCommand()
        {
            // Checks only the mode and changes no view state; a source in AC mode stops here with
            // a status bar message.
            if (!CheckforTestPrerequisites(false).IsOperationSuccessful)
            {
                return;
            }
            var voltages = viewModel.VoltageSettings417.Where(x => x.IsChecked).ToList();
            if (voltages.Count == 0)
            {
                controller.NotifyToStatusBar("EN/IEC 61000-4-17: select at least one test voltage");
                return;
            }
            // Kept before any change so the finally block can put the DC level back exactly as it
            // was.
            double steadyStateVoltage = DeviceContext.Instance.SteadyState.Voltage.CurrentValue;
            // A new token source for each run. pauseEvent is set so the first pause check does not
            // block.
            cancelTokenSource = new CancellationTokenSource();
            pauseEvent.Set();
            viewModel.IsTestRunning = true;
            viewModel.TestStatus = "BUSY";
            viewModel.TestProgressHeading = "Test is in Progress";
            viewModel.IEC417ReportModel.TestTimeStarted = DateTime.Now.ToString(CultureInfo.InvariantCulture);
            SetDeviceBusy(true);
            ClearTestprogressMessages();
            // All results, aborted, failed or completed, end in the finally block, which always
            // restores the source and clears the busy state.
            try
            {
                RunTest(voltages);
                // The test status comes from the device's result query only after all voltages
                // finished normally.
                QueryTestResult(result => viewModel.TestStatus = result);
                viewModel.TextProgress = "Test is completed";
                AddTestprogressMessage("EN/IEC 61000-4-17 test completed", TestProgressItemType.Message);
            }
            catch (OperationCanceledException)
            {
                viewModel.TestStatus = "ABORT";
                AddTestprogressMessage("EN/IEC 61000-4-17 test aborted", TestProgressItemType.Warning);
            }
            catch (Exception ex)
            {
                Logger.Log(ex, ex.Message);
                viewModel.TestStatus = "FAIL";
                AddTestprogressMessage(ex.Message, TestProgressItemType.Error);
            }
            finally
            {
                // The AC part is zeroed before the source leaves AC+DC mode, and the mode is
                // restored to the steady-state setting, formatted as the device expects.
                communicationService.Write("volt:ac 0;:source:mode " + DeviceContext.Instance.SteadyState.VoltageMode.Value.ToDeviceString().ToLowerInvariant());
                communicationService.Write("volt:dc " + steadyStateVoltage.ToString(CultureInfo.InvariantCulture));
                viewModel.IEC417ReportModel.TestTimeCompleted = DateTime.Now.ToString(CultureInfo.InvariantCulture);
                viewModel.TestProgressHeading = "Test Completed";
                viewModel.IsTestRunning = false;
                SetDeviceBusy(false);
            }
        }

        private void RunTest(IList<VoltageSettings417> voltages)
        {
            // Level, frequency and phase are read once, so changes made in the UI during the run
            // do not affect this run.
            double level = SelectedRippleLevel();
            double rippleFrequency = SelectedRippleFrequency();
            var phase = viewModel.Phases.FirstOrDefault(x => x.IsChecked);
            AddTestprogressMessage(string.Format(CultureInfo.InvariantCulture, "EN/IEC 61000-4-17 test started: ripple {0} % at {1} Hz", level, rippleFrequency), TestProgressItemType.Message);
            // Stops any operation still active on the source before coupling and levels are set.
            communicationService.Write("abort");
            // No checked phase or "All" couples every phase. Otherwise coupling is removed and
            // only the checked phase number is selected.
            communicationService.Write(phase == null || phase.Value == IEC411PhaseSelection.All ? "inst:coup all" : "inst:coup none;:inst:nsel " + ((int)phase.Value).ToString(CultureInfo.InvariantCulture));
            foreach (var voltage in voltages)
            {
                // Runs before each voltage, so a pause or abort takes effect between levels as
                // well as during the waits.
                CheckAbortOrPause();
                // The level is a peak-to-peak value in % of the DC voltage, and the source takes
                // an RMS AC setting, so it is divided by 2√2. Worked example: 24 V at 5 % gives
                // 1.2 Vpp, and 1.2 / 2.828 rounds to 0.424 V RMS.
                double rippleRms = Math.Round(voltage.Value * level / 100 / (2 * Math.Sqrt(2)), 3);
                AddTestprogressMessage(string.Format(CultureInfo.InvariantCulture, "{0} voltage {1} V dc", voltage.Text, voltage.Value), TestProgressItemType.Message);
                communicationService.Write("source:mode dc;:volt:dc " + voltage.Value.ToString(CultureInfo.InvariantCulture));
                // The output relay call touches the UI-side controller, so it is marshalled to the
                // Dispatcher from this worker thread.
                Application.Current.Dispatcher.Invoke(() => controller.MakeOutputRelayOnOff(true, true));
                WaitSeconds(viewModel.PreTestTime, (second, total) => viewModel.TextProgress = string.Format(CultureInfo.InvariantCulture, "Pre-test time {0} of {1} s", second, total));
                // The DC level becomes the offset, so the ripple rides on the same voltage that
                // was applied during pre-test.
                communicationService.Write(string.Format(CultureInfo.InvariantCulture, "source:mode acdc;:volt:offs {0};:volt:ac {1};:freq {2}", voltage.Value, rippleRms, rippleFrequency));
                WaitSeconds(viewModel.TestTime, (second, total) =>
                {
                    viewModel.TextProgress = string.Format(CultureInfo.InvariantCulture, "{0} voltage: ripple {1} of {2} s", voltage.Text, second, total);
                    // The panel is refreshed every fifth second instead of every second, which
                    // keeps device traffic during the ripple phase low.
                    if (second % 5 == 0)
                    {
                        ReadMeasurements();
                    }
                });
                // A final reading after the full test time, so the values the report uses come
                // from the end of this level.
                ReadMeasurements();
                CaptureWaveform();
                // Removes the ripple and returns to plain DC at this level before the next level
                // or the restore in OnStartCommand.
                communicationService.Write("volt:ac 0;:source:mode dc;:volt:dc " + voltage.Value.ToString(CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Reads V dc, I dc and power into the live measurement panel.
        /// </summary>
        private void ReadMeasurements()
        {
            var measurement = viewModel.DeviceMeasurementIEC as DcDeviceMeasurementIEC;
            // Returns without reading when the selected panel is not the DC type.
            if (measurement == null)
            {
                return;
            }
            measurement.VoltageDC.Value = ReadDouble("meas:volt:dc?");
            measurement.DcCurrent.Value = ReadDouble("meas:curr:dc?");
            measurement.Power.Value = ReadDouble("meas:pow:dc?");
        }

        /// <summary>
        /// Acquires one voltage record per phase ("init:acq", "fetc:arr:volt?") for the Graph tab; the
        /// time axis comes from the sampling interval "sens:swe:tint?" (microseconds).
        /// </summary>
        private void CaptureWaveform()
        {
            // Sets the capture offset in points, taken from the AcqOffset setting (−100 to 100).
            communicationService.Write("sens:swe:offs:poin " + viewModel.AcqOffset.CurrentValue.ToString(CultureInfo.InvariantCulture));
            double interval = ReadDouble("sens:swe:tint?");
            // A missing or non-positive interval becomes 1 µs, so the time axis still rises with
            // the point index.
            if (interval <= 0)
            {
                interval = 1;
            }
            var captured = new List<PhaseSpecificChartData>();
            // Each phase is selected and acquired separately. The "*opc?" query waits until the
            // acquisition is complete before the array is fetched.
            foreach (var phase in viewModel.PhasesInput.ToList())
            {
                communicationService.Write("inst:nsel " + ((int)phase.Value).ToString(CultureInfo.InvariantCulture));
                communicationService.Write("init:acq");
                communicationService.Read("*opc?");
                var result = communicationService.Read("fetc:arr:volt?");
                var chartData = new PhaseSpecificChartData { Phase = phase.Value };
                // A failed or empty read still adds an empty series for that phase, so the chart
                // for it shows nothing instead of old data.
                if (result != null && result.IsOperationSuccessful && result.DeviceValue != null)
                {
                    var points = result.DeviceValue.Split(',');
                    // AcqSamplingRate thins the record: a step of 4 keeps points 0, 4, 8 and so
                    // on. Time is taken from the original index i, so spacing stays correct.
                    int step = Math.Max(1, (int)viewModel.AcqSamplingRate.CurrentValue);
                    for (int i = 0; i < points.Length; i += step)
                    {
                        float value;
                        // Points that fail to parse are skipped without moving the others on the
                        // time axis.
                        if (float.TryParse(points[i].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                        {
                            // Microseconds times index, divided by 1000, gives milliseconds.
                            // Worked example: interval 50 µs at i = 200 gives 10 ms.
                            chartData.ChartVoltData.Add(new ChartItem<double, float> { Category = Math.Round(i * interval / 1000, 3), Value = value });
                        }
                    }
                }
                captured.Add(chartData);
            }
            // The series are built off the UI thread and then swapped into the bound collection in
            // one Dispatcher call, which also updates the subtitle and the plotted phase.
            Application.Current.Dispatcher.Invoke(() =>
            {
                viewModel.PhaseSpecificChartData.Clear();
                captured.ForEach(x => viewModel.PhaseSpecificChartData.Add(x));
                viewModel.GraphSubTitle = string.Format(CultureInfo.InvariantCulture, "Ripple {0} % at {1} Hz", SelectedRippleLevel(), SelectedRippleFrequency());
                ShowSelectedPhase();
            });
        }

        private void ShowSelectedPhase()
        {
            // Called from PropertyChanged, after capture and after loading a file; it does nothing
            // until a phase to plot is chosen.
            if (viewModel.PhaseSpecificChartData == null || viewModel.SelectedPhaseToPlotChartData == null)
            {
                return;
            }
            viewModel.SelectedPhaseSpecificChartData = viewModel.PhaseSpecificChartData.FirstOrDefault(x => x.Phase == viewModel.SelectedPhaseToPlotChartData.Value);
            // When the chosen phase has no stored series, a fresh empty collection is shown so the
            // chart clears instead of keeping the previous phase.
            viewModel.ChartVoltData = viewModel.SelectedPhaseSpecificChartData == null
                ? new ObservableCollection<ChartItem<double, float>>()
                : viewModel.SelectedPhaseSpecificChartData.ChartVoltData;
        }

        private void ClearWaveform()
        {
            viewModel.PhaseSpecificChartData.Clear();
            viewModel.SelectedPhaseSpecificChartData = null;
            viewModel.ChartVoltData = new ObservableCollection<ChartItem<double, float>>();
            viewModel.GraphSubTitle = string.Empty;
        }

        /// <summary>
        /// Writes the captured waveforms as CSV: "Phase,Time (ms),Voltage" then one line per point.
        /// </summary>
        private void OnSaveWaveform()
        {
            // A null name means the dialog was cancelled.
            string fileName = ShowSaveFileDialog("IEC417", "IEC 61000-4-17 waveform|*.csv");
            if (fileName == null)
            {
                return;
            }
            var text = new StringBuilder();
            text.AppendLine("Phase,Time (ms),Voltage");
            // The phase is written by its enum name, which OnOpenWaveform reads back with
            // Enum.TryParse. Time and voltage use invariant culture, so the commas in the format
            // are always field separators.
            foreach (var chartData in viewModel.PhaseSpecificChartData.ToList())
            {
                foreach (var point in chartData.ChartVoltData)
                {
                    text.AppendLine(string.Format(CultureInfo.InvariantCulture, "{0},{1},{2}", chartData.Phase, point.Category, point.Value));
                }
            }
            try
            {
                File.WriteAllText(fileName, text.ToString());
                controller.NotifyToStatusBar("Waveform saved to " + fileName);
            }
            catch (IOException ex)
            {
                Logger.Log(ex, ex.Message);
                controller.NotifyToStatusBar("Waveform could not be saved: " + ex.Message);
            }
        }

        private void OnOpenWaveform()
        {
            string fileName = ShowOpenFileDialog("IEC417", "IEC 61000-4-17 waveform|*.csv");
            if (fileName == null)
            {
                return;
            }
            var captured = new Dictionary<Phase, PhaseSpecificChartData>();
            try
            {
                // The header line is skipped. Lines with fewer than three fields, an unknown phase
                // name or unparsable numbers are ignored, so a file with no valid lines gives an
                // empty graph.
                foreach (var line in File.ReadAllLines(fileName).Skip(1))
                {
                    var parts = line.Split(',');
                    Phase phase;
                    double time;
                    float value;
                    if (parts.Length < 3 || !Enum.TryParse(parts[0], out phase)
                        || !double.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out time)
                        || !float.TryParse(parts[2], NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                    {
                        continue;
                    }
                    // Points are grouped by phase in file order; a phase that appears again later
                    // appends to its existing series.
                    if (!captured.ContainsKey(phase))
                    {
                        captured[phase] = new PhaseSpecificChartData { Phase = phase };
                    }
                    captured[phase].ChartVoltData.Add(new ChartItem<double, float> { Category = time, Value = value });
                }
            }
            catch (IOException ex)
            {
                Logger.Log(ex, ex.Message);
                controller.NotifyToStatusBar("Waveform could not be opened: " + ex.Message);
                return;
            }
            // The new series replace the old ones only after the whole file was read; a read error
            // returns earlier and keeps the current graph.
            Application.Current.Dispatcher.Invoke(() =>
            {
                viewModel.PhaseSpecificChartData.Clear();
                captured.Values.ToList().ForEach(x => viewModel.PhaseSpecificChartData.Add(x));
                viewModel.GraphSubTitle = Path.GetFileName(fileName);
                ShowSelectedPhase();
            });
        }

        /// <summary>
        /// Stops a running test on the source; called by the Abort button and when the tab closes.
        /// </summary>
        public void OnAbortCommand()
        {
            // Cancellation is signalled first, then pauseEvent is set so a paused run wakes and
            // can see the cancel. "abort" stops the source output sequence at once.
            cancelTokenSource.Cancel();
            pauseEvent.Set();
            communicationService.Write("abort");
            viewModel.TextProgress = "Test Execution is Aborted";
            viewModel.TestStatus = "ABORT";
            // The view is released right away; OnStartCommand's finally still restores the source
            // and clears the busy state when its thread ends.
            viewModel.IsTestRunning = false;
            controller.NotifyToStatusBar("EN/IEC 61000-4-17 test aborted by user");
        }

        private void OnPrintReport()
        {
            var report = viewModel.IEC417ReportModel;
            // Indices 0, 1 and 2 depend on the Nominal, High, Low order set in the constructor.
            var voltages = viewModel.VoltageSettings417;
            var measurement = viewModel.DeviceMeasurementIEC as DcDeviceMeasurementIEC;
            var multiple = viewModel.RippleFreq.FirstOrDefault(x => x.IsChecked);
            var phase = viewModel.Phases.FirstOrDefault(x => x.IsChecked);
            // Fields are filled from the current view state, so ripple level and frequency reflect
            // the present selections, which may differ from the last run.
            FillCommonReportFields(report, viewModel.UserData, viewModel.OperatorObservations, viewModel.TestStatus);
            report.SelectedTestType = "DC Ripple Test";
            report.NominalVolt = voltages[0].Value.ToString(CultureInfo.InvariantCulture) + " Vdc";
            report.NominalFreq = viewModel.Frequency.ToString(CultureInfo.InvariantCulture) + " Hz";
            report.SelectedPhase = phase == null ? string.Empty : phase.Text;
            report.EUT = SelectedRippleLevel().ToString(CultureInfo.InvariantCulture) + " % of Udc";
            report.NomVoltSelected = voltages[0].IsChecked ? "Yes" : "No";
            report.HightVoltSelected = voltages[1].IsChecked ? "Yes" : "No";
            report.LowVoltSelected = voltages[2].IsChecked ? "Yes" : "No";
            report.HighVoltageValue = voltages[1].Value.ToString(CultureInfo.InvariantCulture) + " Vdc";
            report.LowVoltageValue = voltages[2].Value.ToString(CultureInfo.InvariantCulture) + " Vdc";
            report.TestTime = viewModel.TestTime.ToString(CultureInfo.InvariantCulture) + " s";
            report.FreqMultiplier = (multiple == null ? string.Empty : multiple.Text + ", ") + SelectedRippleFrequency().ToString(CultureInfo.InvariantCulture) + " Hz";
            // Measured values are the last ones read into the panel, normally the reading taken at
            // the end of the last voltage.
            report.Vdc = measurement == null ? string.Empty : measurement.VoltageDC.Value.ToString(CultureInfo.InvariantCulture);
            report.Idc = measurement == null ? string.Empty : measurement.DcCurrent.Value.ToString(CultureInfo.InvariantCulture);
            report.Power = measurement == null ? string.Empty : measurement.Power.Value.ToString(CultureInfo.InvariantCulture);
            Application.Current.Dispatcher.Invoke(() =>
            {
                // Each WithField pairs a label with the name of an IEC417ReportModel property
                // filled above; a misspelled name would not match any field.
                var iecReport = new IecTestReport("IEC417Report", "EN/IEC 61000-4-17 DC Ripple Test Report")
                    .WithField("Test Type", "SelectedTestType")
                    .WithField("Nominal Voltage", "NominalVolt")
                    .WithField("Mains Frequency", "NominalFreq")
                    .WithField("Phase", "SelectedPhase")
                    .WithField("Ripple Level", "EUT")
                    .WithField("Ripple Frequency", "FreqMultiplier")
                    .WithField("Nominal Voltage Tested", "NomVoltSelected")
                    .WithField("High Voltage Tested", "HightVoltSelected")
                    .WithField("High Voltage", "HighVoltageValue")
                    .WithField("Low Voltage Tested", "LowVoltSelected")
                    .WithField("Low Voltage", "LowVoltageValue")
                    .WithField("Test Time", "TestTime")
                    .WithField("Measured V dc", "Vdc")
                    .WithField("Measured I dc", "Idc")
                    .WithField("Measured Power", "Power");
                // Built and shown on the UI thread because it creates UI report objects and fills
                // the view's report control.
                ShowReport(iecReport, report, view.IECTestStandardReport.iecReport);
            });
        }
    }
}
