/*
 * Drives the Harmonic Analysis screen from one shared view and view model that the static
 * constructor creates once. Acquisition runs on a worker thread. For each enabled phase it selects
 * the phase on the instrument, triggers one acquisition, waits for it, reads the amplitude, phase
 * and distortion lists, and hands them to the UI thread, where FillHarmonics turns them into table
 * rows. ShowHarmonics is the single redraw path: selection changes, acquisition, clearing, opening
 * a file and each logging cycle all end in it. It splits the selected rows into odd and even
 * tables and rebuilds the chart series. Logging repeats the acquisition on a timer and appends
 * text lines until its token is cancelled.
 */
using Microsoft.Win32;
using NorveRex.Controller;
using NorveRex.PresentationEntities;
using NorveRex.Views.Harmonics.Analysis.Entities;
using NorveRex.Views.Report;
using NorveRex.Views.TestStandards.Entities;
using NorveRex.Views.WaveForm.Entities;
using PowerSeries.Common.Logging;
using PowerSeries.Communication.Contracts.Exceptions;
using PowerSeries.Core.Mvvm;
using PowerSeries.Services;
using PowerSeries.UiPlugin.Core;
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
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls.ChartView;

namespace NorveRex.Views.HarmonicAnalysis
{
    /// <summary>
    /// Controller of the Harmonic Analysis screen: acquires the voltage and current harmonics of
    /// each phase with their distortion, shows the chosen phase and quantity as absolute or
    /// relative bars or as the waveform they make, saves and opens the data, saves the graph as an
    /// image, prints it, and logs the harmonics to a file at a fixed interval.
    /// </summary>
    public class HarmonicAnalysisViewController
    {
        /// <summary>
        /// These fields are static so the static constructor can build them before the single
        /// instance exists; every instance member reads these same objects.
        /// </summary>
        private static HarmonicAnalysisControl view;
        private static HarmonicAnalysisViewModel viewModel;
        private static ApplicationController controller;
        private static DeviceCommunicationService communicationService;
        /// <summary>
        /// Replaced on every acquisition so that a source cancelled by an earlier abort does not
        /// stop the next run; OnAbortCommand cancels whichever source is current.
        /// </summary>
        private CancellationTokenSource acquireTokenSource = new CancellationTokenSource();
        /// <summary>
        /// Replaced each time logging starts, so a cancelled source from an earlier run never ends
        /// a new one.
        /// </summary>
        private CancellationTokenSource logTokenSource = new CancellationTokenSource();

        /// <summary>
        /// The one instance; the main window shows its view.
        /// </summary>
        public static readonly HarmonicAnalysisViewController Instance;

        /// <summary>
        /// Order matters here: the view, view model and services must exist before Instance is
        /// created, because the instance constructor registers the view model and wires commands
        /// and handlers through these static fields.
        /// </summary>
        static HarmonicAnalysisViewController()
        {
            view = new HarmonicAnalysisControl();
            viewModel = new HarmonicAnalysisViewModel();
            view.DataContext = viewModel;
            controller = DeviceContext.Instance.UnityContainer.Resolve(typeof(ApplicationController), "ApplicationController") as ApplicationController;
            communicationService = DeviceContext.Instance.UnityContainer.Resolve(typeof(DeviceCommunicationService), "DeviceCommunicationService") as DeviceCommunicationService;
            Instance = new HarmonicAnalysisViewController();
        }

        private HarmonicAnalysisViewController()
        {
            controller.RegisterViewModel(viewModel);
            viewModel.AcquireWaveformCommand = new RelayCommand<string>(commandArgument => OnAcquireCommand());
            viewModel.AbortCommand = new RelayCommand<string>(commandArgument => OnAbortCommand());
            viewModel.OpenWavformFileCommand = new RelayCommand<string>(commandArgument => OnOpenCommand());
            viewModel.SaveWaveformToFileCommand = new RelayCommand<string>(commandArgument => OnSaveCommand());
            viewModel.ShowReportCommand = new RelayCommand<string>(commandArgument => OnShowReportCommand());
            viewModel.ClearWaveformCommand = new RelayCommand<string>(commandArgument => OnClearCommand());
            viewModel.SaveWaveformAsImageCommand = new RelayCommand<string>(commandArgument => OnSaveAsImageCommand());
            viewModel.BrowseCommand = new RelayCommand<object>(commandArgument => OnBrowseCommand());
            viewModel.LogCommand = new RelayCommand<object>(commandArgument => OnLogCommand());
            // The lambda reads logTokenSource when it is invoked rather than when it is built, so
            // it stops the run most recently started by OnLogCommand.
            viewModel.StopLogCommand = new RelayCommand<object>(commandArgument => logTokenSource.Cancel());

            viewModel.GraphParameter = viewModel.GraphParameters.First();
            viewModel.SelectedGraphtype = viewModel.GraphTypes.First();
            // First throws if no phase starts out checked, so the view model must begin with one
            // phase selected.
            viewModel.SelectedPhase = viewModel.PhaseList.First(x => x.IsChecked);
            viewModel.SelectedPhaseSpecificHarmonics = viewModel.PhaseSpecificHarmonics.First();
            viewModel.GraphTitle = "Harmonic Analysis";
            viewModel.Filepath = Path.Combine(Environment.CurrentDirectory, "HarmonicsLog.csv");
            viewModel.IsLogBtnEnabled = true;
            // Reacts only when a phase becomes checked; unchecking the previous phase is ignored,
            // so one switch redraws once. The harmonics entry is looked up by phase value, which
            // also finds data loaded by OnOpenCommand because that call replaces the entry in
            // place.
            viewModel.PhaseList.ItemPropertyChanged += (sender, e) =>
            {
                OptionItem<Phase> phase = sender as OptionItem<Phase>;
                if (e.PropertyName == "IsChecked" && phase.IsChecked)
                {
                    viewModel.SelectedPhase = phase;
                    viewModel.SelectedPhaseSpecificHarmonics = viewModel.PhaseSpecificHarmonics.First(x => x.Phase == phase.Value);
                    ShowHarmonics();
                }
            };
            viewModel.FileFormats.ItemPropertyChanged += (sender, e) =>
            {
                // Any change in the format group rewrites the log path's extension; for example,
                // with the first format checked, HarmonicsLog.txt becomes HarmonicsLog.csv.
                viewModel.Filepath = Path.ChangeExtension(viewModel.Filepath, viewModel.FileFormats[0].IsChecked ? ".csv" : ".txt");
            };
            viewModel.PropertyChanged += (sender, e) =>
            {
                // Switching between voltage and current, or changing the graph type, only redraws
                // data already held; nothing is read from the instrument.
                if (e.PropertyName == "GraphParameter" || e.PropertyName == "SelectedGraphtype")
                {
                    ShowHarmonics();
                }
            };

            // A category axis holds harmonic labels or sample indices and a linear axis holds
            // their values; ShowHarmonics replaces only the series, never these axes.
            view.VCchart.HorizontalAxis = new CategoricalAxis();
            view.VCchart.VerticalAxis = new LinearAxis();
        }

        /// <summary>
        /// The screen; typed as IView so that ShowTab takes it as one.
        /// </summary>
        public IView View
        {
            get { return view; }
        }

        /// <summary>
        /// Enables the phases of the present phase mode.
        /// </summary>
        public void Initialize()
        {
            var phaseMode = DeviceContext.Instance.SteadyState.PhaseMode.Value;
            foreach (OptionItem<Phase> phase in viewModel.PhaseList)
            {
                // Phase A is always enabled. Phase B is disabled in Single and Split mode and
                // phase C only in Single mode, so Split leaves A and C. Acquisition and logging
                // skip disabled phases.
                phase.IsEnabled = phase.Value == Phase.A
                    || (phase.Value == Phase.B && phaseMode != PowerSeries.Common.Enums.PhaseMode.Single && phaseMode != PowerSeries.Common.Enums.PhaseMode.Split)
                    || (phase.Value == Phase.C && phaseMode != PowerSeries.Common.Enums.PhaseMode.Single);
            }
        }

        private async void OnAcquireCommand()
        {
            // A fresh source for each run, since the previous one may already be cancelled.
            acquireTokenSource = new CancellationTokenSource();
            viewModel.IsRunning = true;
            viewModel.ProgessStatusText = "Acquiring harmonics. Please wait...";
            try
            {
                // The instrument exchange runs on a worker thread so the screen stays responsive.
                // Its exceptions, including the cancellation thrown between phases, surface at
                // this await and choose the status text below.
                await Task.Run(() => AcquireHarmonics(acquireTokenSource.Token));
                viewModel.GraphSubTitle = "Acquired " + DateTime.Now.ToString(CultureInfo.CurrentCulture);
                viewModel.ProgessStatusText = "Harmonics acquired";
                ShowHarmonics();
            }
            catch (OperationCanceledException)
            {
                viewModel.ProgessStatusText = "Acquisition aborted";
            }
            catch (Exception exception)
            {
                viewModel.ProgessStatusText = "Acquisition failed";
                Logger.Log(exception, exception.Message);
            }
            finally
            {
                // Runs on every outcome, so the busy state never stays set after a failure or an
                // abort.
                viewModel.IsRunning = false;
            }
        }

        private void OnAbortCommand()
        {
            // The token is only checked before each phase begins; the abort string is also written
            // to the instrument.
            acquireTokenSource.Cancel();
            communicationService.Write("abort");
        }

        /// <summary>
        /// Reads, for each enabled phase, the harmonic amplitudes and phases of voltage and current
        /// and the total distortion of both, from one acquisition per phase.
        /// </summary>
        private void AcquireHarmonics(CancellationToken token)
        {
            // ToList takes a snapshot of the enabled phases, so a change to the list while this
            // worker thread runs does not break the enumeration.
            foreach (OptionItem<Phase> phase in viewModel.PhaseList.Where(x => x.IsEnabled).ToList())
            {
                token.ThrowIfCancellationRequested();
                PhaseSpecificHarmonics harmonics = viewModel.PhaseSpecificHarmonics.First(x => x.Phase == phase.Value);
                // Selects the phase by the Phase enum's integer value and starts one acquisition.
                // It then blocks on *opc? until the instrument reports completion, so the fetches
                // below read this phase's finished data.
                communicationService.Write("inst:nsel " + ((int)phase.Value).ToString(CultureInfo.InvariantCulture));
                communicationService.Write("init:acq");
                communicationService.Read("*opc?");
                List<double> voltage = ReadValues("fetc:arr:volt:harm?");
                List<double> voltagePhase = ReadValues("fetc:arr:volt:harm:phas?");
                List<double> current = ReadValues("fetc:arr:curr:harm?");
                List<double> currentPhase = ReadValues("fetc:arr:curr:harm:phas?");
                // FirstOrDefault yields 0 when the read failed or returned nothing, because
                // ReadValues then gives an empty list.
                double voltageTHD = ReadValues("fetc:volt:harm:thd?").FirstOrDefault();
                double currentTHD = ReadValues("fetc:curr:harm:thd?").FirstOrDefault();
                // The rows are collections bound to the screen, so they are changed only on the UI
                // thread. Invoke waits for the update, so the next phase starts only after this
                // one's rows are built.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    harmonics.VoltageHarmonicDeviceResponse = voltage;
                    harmonics.VoltagePhaseHarmonicDeviceResponse = voltagePhase;
                    harmonics.CurrentHarmonicDeviceResponse = current;
                    harmonics.CurrentPhaseHarmonicDeviceResponse = currentPhase;
                    harmonics.VoltageTHD = voltageTHD;
                    harmonics.CurrentTHD = currentTHD;
                    FillHarmonics(harmonics);
                });
            }
        }

        /// <summary>
        /// Builds the harmonic rows of a phase from its amplitude and phase lists: the first entry
        /// is the fundamental, each value is also given in percent of it.
        /// </summary>
        public static void FillHarmonics(PhaseSpecificHarmonics harmonics)
        {
            FillRows(harmonics.VoltageHarmonics, harmonics.VoltageHarmonicDeviceResponse, harmonics.VoltagePhaseHarmonicDeviceResponse);
            FillRows(harmonics.CurrentHarmonics, harmonics.CurrentHarmonicDeviceResponse, harmonics.CurrentPhaseHarmonicDeviceResponse);
        }

        /// <summary>
        /// Rows are rebuilt from scratch, and empty amplitudes give an empty table. If the
        /// fundamental is 0, every percentage is set to 0 instead of dividing by zero. A missing
        /// phase entry reads as 0.
        /// </summary>
        private static void FillRows(ObservableCollection<HarmonicDeviceData> rows, List<double> amplitudes, List<double> phases)
        {
            rows.Clear();
            double fundamental = amplitudes.FirstOrDefault();
            for (int i = 0; i < amplitudes.Count; i++)
            {
                // Index 0 is labelled Fund and index i is harmonic i + 1. For example, amplitudes
                // 230 and 4.6 give row Fund at 100 % and row 2 at 100 × 4.6 / 230 = 2 %.
                rows.Add(new HarmonicDeviceData
                {
                    HarmonicNo = i == 0 ? "Fund" : (i + 1).ToString(CultureInfo.InvariantCulture),
                    HarmonicValue = amplitudes[i],
                    HarmonicRelativeValueInPercentage = fundamental != 0 ? Math.Round(100 * amplitudes[i] / fundamental, 3) : 0,
                    PhaseValue = i < phases.Count ? phases[i] : 0,
                });
            }
        }

        /// <summary>
        /// Fills the odd and even tables with the selected quantity of the selected phase and draws
        /// the selected graph.
        /// </summary>
        private void ShowHarmonics()
        {
            // Returns early when no phase data is selected, leaving the tables and chart as they
            // are.
            PhaseSpecificHarmonics harmonics = viewModel.SelectedPhaseSpecificHarmonics;
            if (harmonics == null)
            {
                return;
            }

            bool isVoltage = viewModel.GraphParameter.Value == GraphType.Voltage;
            harmonics.GraphType = viewModel.SelectedGraphtype.Value;
            ObservableCollection<HarmonicDeviceData> rows = isVoltage ? harmonics.VoltageHarmonics : harmonics.CurrentHarmonics;
            // The shared tables are cleared and refilled with the same row objects, split by each
            // row's HarmonicNoType.
            viewModel.OddHarmonics.Clear();
            viewModel.EvenHarmonics.Clear();
            foreach (HarmonicDeviceData row in rows)
            {
                (row.HarmonicNoType == HarmonicNoType.Odd ? viewModel.OddHarmonics : viewModel.EvenHarmonics).Add(row);
            }

            // Exactly one series remains after each call.
            view.VCchart.Series.Clear();
            if (viewModel.SelectedGraphtype.Value == GraphType.TimeDomain)
            {
                // The time-domain graph rebuilds one cycle from 360 samples at one degree each.
                // Row n adds a sine of amplitude × √2 at n + 1 times the fundamental, shifted by
                // its phase in degrees. For example, a lone fundamental of 230 at 0° gives about
                // 325.3 at sample 90 and 0 at sample 180.
                const int points = 360;
                var samples = Enumerable.Range(0, points).Select(i => new ChartItem<double, double>
                {
                    Category = i,
                    Value = rows.Select((x, n) => x.HarmonicValue * Math.Sqrt(2) * Math.Sin((n + 1) * i * Math.PI / 180 + x.PhaseValue * Math.PI / 180)).Sum(),
                }).ToList();
                view.VCchart.Series.Add(new LineSeries { ItemsSource = samples, CategoryBinding = new PropertyNameDataPointBinding("Category"), ValueBinding = new PropertyNameDataPointBinding("Value") });
            }
            else
            {
                // The relative bar type plots the percent-of-fundamental value; every other
                // non-time-domain type plots the absolute amplitude.
                string value = viewModel.SelectedGraphtype.Value == GraphType.HarmonicBarChartRelative ? "HarmonicRelativeValueInPercentage" : "HarmonicValue";
                view.VCchart.Series.Add(new LineSeries { ItemsSource = rows, CategoryBinding = new PropertyNameDataPointBinding("HarmonicNo"), ValueBinding = new PropertyNameDataPointBinding(value) });
            }
        }

        private void OnClearCommand()
        {
            // The lists are cleared in place and the rows rebuilt, so every phase shows an empty
            // table rather than stale values.
            foreach (PhaseSpecificHarmonics harmonics in viewModel.PhaseSpecificHarmonics)
            {
                harmonics.VoltageHarmonicDeviceResponse.Clear();
                harmonics.VoltagePhaseHarmonicDeviceResponse.Clear();
                harmonics.CurrentHarmonicDeviceResponse.Clear();
                harmonics.CurrentPhaseHarmonicDeviceResponse.Clear();
                harmonics.VoltageTHD = 0;
                harmonics.CurrentTHD = 0;
                FillHarmonics(harmonics);
            }

            viewModel.GraphSubTitle = string.Empty;
            ShowHarmonics();
        }

        /// <summary>
        /// Saves the selected phase's harmonics with the graph settings as XML.
        /// </summary>
        private void OnSaveCommand()
        {
            // Only the selected phase is written. The graph settings are stored with it so that
            // OnOpenCommand can restore the same view.
            SaveFileDialog dialog = new SaveFileDialog { DefaultExt = ".xml", Filter = "Harmonic Analysis File (*.xml)|*.xml" };
            if (dialog.ShowDialog() == true)
            {
                HarmonicAnalysisDataToSave data = new HarmonicAnalysisDataToSave
                {
                    Title = viewModel.GraphTitle,
                    SavedOn = DateTime.Now,
                    Phase = viewModel.SelectedPhaseSpecificHarmonics.Phase,
                    GraphType = viewModel.SelectedGraphtype.Value,
                    GraphParameter = viewModel.GraphParameter.Value,
                    HarmonicsData = viewModel.SelectedPhaseSpecificHarmonics,
                };
                ObjectXMLSerializer<HarmonicAnalysisDataToSave>.Save(data, dialog.FileName);
                controller.NotifyToStatusBar("Harmonics saved to " + dialog.FileName);
            }
        }

        /// <summary>
        /// Shows the harmonics of a file written by Save as its phase's data.
        /// </summary>
        private void OnOpenCommand()
        {
            OpenFileDialog dialog = new OpenFileDialog { DefaultExt = ".xml", Filter = "Harmonic Analysis File (*.xml)|*.xml" };
            if (dialog.ShowDialog() != true)
            {
                return;
            }

            try
            {
                HarmonicAnalysisDataToSave data = ObjectXMLSerializer<HarmonicAnalysisDataToSave>.Load(dialog.FileName, SerializedFormat.Xml);
                // First throws when the file names a phase the screen does not hold. That case and
                // any load error land in the catch below, which only reports the failure.
                int index = viewModel.PhaseSpecificHarmonics.IndexOf(viewModel.PhaseSpecificHarmonics.First(x => x.Phase == data.Phase));
                // The phase comes from the file's top-level field, so later lookups by phase find
                // this entry.
                data.HarmonicsData.Phase = data.Phase;
                FillHarmonics(data.HarmonicsData);
                // Because the entry is replaced at the same index, acquisition, logging and phase
                // switching all use the loaded object from now on.
                viewModel.PhaseSpecificHarmonics[index] = data.HarmonicsData;
                viewModel.SelectedPhaseSpecificHarmonics = data.HarmonicsData;
                // These assignments and the checkbox raise the change handlers, which may redraw
                // before the final ShowHarmonics. That last call draws the loaded data even when
                // no setting actually changed.
                viewModel.GraphParameter = viewModel.GraphParameters.First(x => x.Value == data.GraphParameter);
                viewModel.SelectedGraphtype = viewModel.GraphTypes.First(x => x.Value == data.GraphType);
                viewModel.PhaseList.First(x => x.Value == data.Phase).IsChecked = true;
                viewModel.GraphSubTitle = "Saved " + data.SavedOn.ToString(CultureInfo.CurrentCulture);
                ShowHarmonics();
            }
            catch (Exception exception)
            {
                controller.NotifyToStatusBar("Open file failed");
                Logger.Log(exception, exception.Message);
            }
        }

        private void OnSaveAsImageCommand()
        {
            SaveFileDialog dialog = new SaveFileDialog { DefaultExt = ".png", Filter = "PNG Image (*.png)|*.png" };
            if (dialog.ShowDialog() == true)
            {
                // File.Create overwrites an existing file. The image is what the chart shows at
                // that moment, at its on-screen size.
                using (FileStream stream = File.Create(dialog.FileName))
                {
                    PngBitmapEncoder encoder = new PngBitmapEncoder();
                    encoder.Frames.Add(BitmapFrame.Create(RenderGraph()));
                    encoder.Save(stream);
                }
            }
        }

        /// <summary>
        /// Prints the graph with the phase's distortion in a waveform report.
        /// </summary>
        private void OnShowReportCommand()
        {
            // The subtitle carries both distortion figures of the selected phase, whichever
            // quantity is plotted.
            PhaseSpecificHarmonics harmonics = viewModel.SelectedPhaseSpecificHarmonics;
            WaveformReportData reportData = new WaveformReportData
            {
                Title = viewModel.GraphTitle + " - " + viewModel.SelectedPhase.Text,
                SubTitle = viewModel.GraphSubTitle + "  Voltage THD " + harmonics.VoltageTHD.ToString(CultureInfo.CurrentCulture) + " %, Current THD " + harmonics.CurrentTHD.ToString(CultureInfo.CurrentCulture) + " %",
            };
            // The chart passes through PNG bytes in memory to become the System.Drawing bitmap the
            // report takes.
            using (MemoryStream stream = new MemoryStream())
            {
                PngBitmapEncoder encoder = new PngBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(RenderGraph()));
                encoder.Save(stream);
                reportData.WaveformGraph.Add(new ReportGraph { Title = viewModel.GraphParameter.Name, GraphImage = new System.Drawing.Bitmap(stream) });
            }

            Telerik.Reporting.ObjectDataSource source = new Telerik.Reporting.ObjectDataSource();
            source.DataSource = new List<WaveformReportData> { reportData };
            WaveformReport report = new WaveformReport();
            report.DataSource = source;
            // The report tab is selected before the report is loaded into its viewer.
            view.tabReport.IsSelected = true;
            view.ReportViewer1.ReportSource = new Telerik.Reporting.InstanceReportSource { ReportDocument = report };
            view.ReportViewer1.RefreshReport();
        }

        private RenderTargetBitmap RenderGraph()
        {
            // Math.Max keeps the size at least 1×1, because RenderTargetBitmap rejects the zero
            // size that a chart not yet laid out reports. At 96 DPI one pixel equals one
            // device-independent unit.
            RenderTargetBitmap bitmap = new RenderTargetBitmap(Math.Max(1, (int)view.VCchart.ActualWidth), Math.Max(1, (int)view.VCchart.ActualHeight), 96, 96, PixelFormats.Pbgra32);
            bitmap.Render(view.VCchart);
            return bitmap;
        }

        private void OnBrowseCommand()
        {
            // The first file format means a comma-separated .csv file and any other means a
            // tab-separated .txt file. The dialog only picks a path; nothing is written here.
            bool isCsv = viewModel.FileFormats[0].IsChecked;
            SaveFileDialog dialog = new SaveFileDialog { DefaultExt = isCsv ? ".csv" : ".txt", Filter = isCsv ? "(*.csv)|*.csv" : "(*.txt)|*.txt" };
            if (dialog.ShowDialog() == true)
            {
                viewModel.Filepath = dialog.FileName;
            }
        }

        /// <summary>
        /// Acquires the harmonics every TimeInterval seconds and writes them to the log file until
        /// logging is stopped. OverWrite starts a new file, AppendText adds to it.
        /// </summary>
        private async void OnLogCommand()
        {
            if (string.IsNullOrWhiteSpace(viewModel.Filepath))
            {
                controller.NotifyToStatusBar("Select the data log file");
                return;
            }

            logTokenSource = new CancellationTokenSource();
            CancellationToken token = logTokenSource.Token;
            // The first format writes commas and any other writes tabs, matching the extension the
            // format handler sets.
            string separator = viewModel.FileFormats[0].IsChecked ? "," : "\t";
            // With the first writing mode the file is emptied once at the start; every cycle
            // afterwards appends.
            if (viewModel.FileWritingModes[0].IsChecked)
            {
                File.WriteAllText(viewModel.Filepath, string.Empty);
            }

            viewModel.IsLogging = true;
            // The log button stays disabled until the loop ends, so a second loop is not started
            // from it.
            viewModel.IsLogBtnEnabled = false;
            try
            {
                // Each cycle acquires all enabled phases, appends their lines, redraws, then waits
                // TimeInterval seconds. The wait starts after the cycle ends, so lines are spaced
                // by the interval plus the acquisition time.
                while (!token.IsCancellationRequested)
                {
                    // Cancelling during acquisition throws before the next phase, and cancelling
                    // during the delay ends Task.Delay at once. Both reach the empty catch, which
                    // ends logging without a failure message.
                    await Task.Run(() => AcquireHarmonics(token));
                    File.AppendAllText(viewModel.Filepath, LogLines(separator));
                    ShowHarmonics();
                    await Task.Delay(TimeSpan.FromSeconds(viewModel.TimeInterval), token);
                }
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception exception)
            {
                controller.NotifyToStatusBar("Data logging failed");
                Logger.Log(exception, exception.Message);
            }
            finally
            {
                viewModel.IsLogging = false;
                viewModel.IsLogBtnEnabled = true;
            }
        }

        /// <summary>
        /// One line per enabled phase and quantity: time, phase, quantity, distortion, then each
        /// harmonic's amplitude.
        /// </summary>
        private string LogLines(string separator)
        {
            StringBuilder lines = new StringBuilder();
            // One timestamp serves all lines of a cycle, in a fixed invariant format so that lines
            // read the same under every culture.
            string time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            // Only phases enabled for the current phase mode are written, which matches what
            // AcquireHarmonics read.
            foreach (PhaseSpecificHarmonics harmonics in viewModel.PhaseSpecificHarmonics.Where(x => viewModel.PhaseList.Any(y => y.Value == x.Phase && y.IsEnabled)))
            {
                // Each line holds the time, phase name, quantity and THD, then every amplitude, so
                // the column count follows the number of harmonics returned. For example, with
                // commas: time,A,Voltage,2.1,230,4.6.
                lines.AppendLine(string.Join(separator, new[] { time, harmonics.Phase.ToString(), "Voltage", harmonics.VoltageTHD.ToString(CultureInfo.InvariantCulture) }.Concat(harmonics.VoltageHarmonicDeviceResponse.Select(x => x.ToString(CultureInfo.InvariantCulture)))));
                lines.AppendLine(string.Join(separator, new[] { time, harmonics.Phase.ToString(), "Current", harmonics.CurrentTHD.ToString(CultureInfo.InvariantCulture) }.Concat(harmonics.CurrentHarmonicDeviceResponse.Select(x => x.ToString(CultureInfo.InvariantCulture)))));
            }

            return lines.ToString();
        }

        /// <summary>
        /// Splits the reply on commas, trims each field and parses it with the invariant culture,
        /// skipping fields that do not parse; "1.5, 2e-1,x" gives 1.5 and 0.2. A failed or blank
        /// read gives an empty list rather than an exception.
        /// </summary>
        private static List<double> ReadValues(string query)
        {
            List<double> values = new List<double>();
            ReadOperationResult result = communicationService.Read(query);
            if (result.IsOperationSuccessful && !string.IsNullOrWhiteSpace(result.DeviceValue))
            {
                foreach (string text in result.DeviceValue.Split(','))
                {
                    double value;
                    if (double.TryParse(text.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                    {
                        values.Add(value);
                    }
                }
            }

            return values;
        }
    }
}
