/*
 * Runs a waveform screen. The constructor resolves the device communication service and the
 * application controller from the container and wires the view-model commands to handlers. It also
 * keeps two graph controls, the view's own and GraphControl, drawn from one shared view model. An
 * acquisition runs on a worker task: for each checked, enabled phase it selects the channel,
 * optionally triggers a capture, fetches the voltage and current arrays and the readings, and adds
 * the chart data on the UI thread. RefreshGraph is the only redraw path and marshals to the
 * dispatcher itself, so any thread may call it. acquireTokenSource is shared by the acquire loop
 * and Abort.
 */
using Microsoft.Win32;
using NorveRex.Controller;
using NorveRex.PresentationEntities;
using NorveRex.Views.Report;
using NorveRex.Views.TestStandards.Entities;
using NorveRex.Views.WaveForm.Entities;
using PowerSeries.Common.Enums;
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
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls.ChartView;

namespace NorveRex.Views
{
    /// <summary>
    /// Controller of the waveform display: acquires the voltage and current waveforms of the
    /// selected phases and their readings, draws them as the chosen graph, saves and opens them,
    /// saves the graph as an image and prints it. Each instance has its own view and view model;
    /// the transient screens host its GraphControl under their lists.
    /// </summary>
    public class WaveFormViewController
    {
        /// <summary>
        /// Each zoom-in doubles the zoom factor, and each zoom-out halves it.
        /// </summary>
        private const double ZoomStep = 2;
        private readonly WaveFormControl view;
        private readonly WaveFormViewModel viewModel;
        private readonly WaveFormGraphControl graphControl;
        private readonly GraphColors graphColors = new GraphColors();
        private readonly DeviceCommunicationService communicationService;
        private readonly ApplicationController controller;
        /// <summary>
        /// Replaced at the start of every acquire command, so Abort cancels only the run in
        /// progress.
        /// </summary>
        private CancellationTokenSource acquireTokenSource = new CancellationTokenSource();
        /// <summary>
        /// Divides the number of points shown per series. Zoom-out clamps it at 1 or above; zoom-in
        /// has no upper limit.
        /// </summary>
        private double zoom = 1;

        /// <summary>
        /// Builds the view, its view model and a second graph bound to the same view model for the
        /// screens that host it.
        /// </summary>
        public WaveFormViewController()
        {
            // Both services are resolved by registration name; the as cast yields null if the
            // resolved object is of another type.
            communicationService = DeviceContext.Instance.UnityContainer.Resolve(typeof(DeviceCommunicationService), "DeviceCommunicationService") as DeviceCommunicationService;
            controller = DeviceContext.Instance.UnityContainer.Resolve(typeof(ApplicationController), "ApplicationController") as ApplicationController;
            view = new WaveFormControl();
            viewModel = new WaveFormViewModel();
            view.DataContext = viewModel;
            // The hosted graph shares the view model, but its series are built separately, because
            // RefreshGraph fills each graph on its own.
            graphControl = new WaveFormGraphControl { DataContext = viewModel };

            // The command argument is ignored by every handler.
            viewModel.AcquireWaveformCommand = new RelayCommand<string>(commandArgument => OnAcquireWaveformCommand());
            viewModel.AbortCommand = new RelayCommand<string>(commandArgument => OnAbortCommand());
            viewModel.OpenWavformFileCommand = new RelayCommand<string>(commandArgument => OnOpenWaveformFileCommand());
            viewModel.SaveWaveformToFileCommand = new RelayCommand<string>(commandArgument => OnSaveWaveformToFileCommand());
            viewModel.ShowReportCommand = new RelayCommand<string>(commandArgument => OnShowReportCommand());
            viewModel.ClearWaveformCommand = new RelayCommand<string>(commandArgument => OnClearWaveformCommand());
            viewModel.SaveWaveformAsImageCommand = new RelayCommand<string>(commandArgument => OnSaveWaveformAsImageCommand());
            viewModel.ZoomInCommand = new RelayCommand<string>(commandArgument => SetZoom(zoom * ZoomStep));
            // For example, a zoom of 2 goes to 1 on zoom-out and then stays at 1.
            viewModel.ZoomOutCommand = new RelayCommand<string>(commandArgument => SetZoom(Math.Max(1, zoom / ZoomStep)));

            // GraphTypes must not be empty, or First throws.
            viewModel.SelectedGraphtype = viewModel.GraphTypes.First();
            viewModel.GraphTitle = "Waveform";
            // Runs on every Loaded event, so the phases are re-matched to the phase mode each time
            // the view is shown.
            view.Loaded += (sender, e) => Run();
            // Checking or unchecking a phase only redraws data already acquired; it does not start
            // an acquisition.
            viewModel.PhaseList.ItemPropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == "IsChecked")
                {
                    RefreshGraph();
                }
            };
            viewModel.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == "SelectedGraphtype")
                {
                    RefreshGraph();
                }
            };
        }

        /// <summary>
        /// The waveform screen; typed as IView so that ShowTab takes it as one.
        /// </summary>
        public IView View
        {
            get { return view; }
        }

        /// <summary>
        /// The view model of the view.
        /// </summary>
        public IViewModel ViewModel
        {
            get { return viewModel; }
        }

        /// <summary>
        /// The graph that other screens place under their own content.
        /// </summary>
        public WaveFormGraphControl GraphControl
        {
            get { return graphControl; }
        }

        /// <summary>
        /// Matches the phases to the present phase mode.
        /// </summary>
        public void Run()
        {
            // Without a steady state, the phase list is left as it is.
            if (DeviceContext.Instance.SteadyState != null)
            {
                OnPhaseSelection(DeviceContext.Instance.SteadyState.PhaseMode);
            }
        }

        /// <summary>
        /// Enables the phases the phase mode has: A alone in single phase, A and C in split phase,
        /// all three otherwise. A phase that is disabled is also unchecked.
        /// </summary>
        public void OnPhaseSelection(OptionItem<PhaseMode> phaseMode)
        {
            if (phaseMode == null)
            {
                return;
            }

            // Invoked on the dispatcher because the phase items are bound to the UI and this
            // method may be called from other threads.
            Application.Current.Dispatcher.Invoke(() =>
            {
                foreach (OptionItem<Phase> phase in viewModel.PhaseList)
                {
                    // For example, in split phase A is enabled, B is disabled and unchecked, and C
                    // is enabled. In single phase only A stays enabled.
                    bool isAvailable = phase.Value == Phase.A
                        || (phase.Value == Phase.B && phaseMode.Value != PhaseMode.Single && phaseMode.Value != PhaseMode.Split)
                        || (phase.Value == Phase.C && phaseMode.Value != PhaseMode.Single);
                    phase.IsEnabled = isAvailable;
                    if (!isAvailable)
                    {
                        phase.IsChecked = false;
                    }
                }
            });
            // Called outside the Invoke because RefreshGraph marshals to the dispatcher itself.
            RefreshGraph();
        }

        /// <summary>
        /// Shows or hides one phase's waveform.
        /// </summary>
        public void OnIndividualPhaseSelection(Phase phase, bool isSelected)
        {
            // A phase missing from the list is ignored. Changing IsChecked reaches the
            // ItemPropertyChanged handler, which redraws.
            OptionItem<Phase> item = viewModel.PhaseList.FirstOrDefault(x => x.Value == phase);
            if (item != null)
            {
                Application.Current.Dispatcher.Invoke(() => item.IsChecked = isSelected);
            }
        }

        /// <summary>
        /// Shows the controls of a transient in AC+DC mode on the graph, or hides them.
        /// </summary>
        public void UpdateUIBasedOnTransientinACDCMode(bool isTransientInACDCMode)
        {
            viewModel.ShowUITransientInACDCMode = isTransientInACDCMode;
        }

        /// <summary>
        /// Reads the waveforms and readings of every checked phase. With initiateAcquisition a new
        /// acquisition is started first; without it the one the source captured on its own trigger
        /// (a synchronised transient) is fetched.
        /// </summary>
        public void AquireWaveformData(bool initiateAcquisition)
        {
            // The phases are captured once, so changing the checks during the run does not alter
            // what is acquired. Unlike Run, this method requires SteadyState to be set.
            var phases = viewModel.PhaseList.Where(x => x.IsChecked && x.IsEnabled).Select(x => x.Value).ToList();
            bool isDC = DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.Dc;
            Application.Current.Dispatcher.Invoke(() =>
            {
                viewModel.IsRunning = true;
                viewModel.MessageText = "Acquiring waveform. Please wait...";
                viewModel.PhaseSpecificChartData.Clear();
            });

            communicationService.Write("sens:swe:offs:poin 0");
            ReadOperationResult interval = communicationService.Read("sens:swe:tint?");
            double samplingInterval = 0;
            // The previous sampling interval is kept when the query fails, does not parse, or
            // returns zero or less. The interval scales the time axis in FillChartData.
            if (interval.IsOperationSuccessful && double.TryParse(interval.DeviceValue, NumberStyles.Float, CultureInfo.InvariantCulture, out samplingInterval) && samplingInterval > 0)
            {
                viewModel.MeasTriggerOption.SamplingInterval = samplingInterval;
            }

            // The trigger options are recorded on the view model so that saved files carry the
            // settings of this acquisition.
            viewModel.MeasTriggerOption.Mode = initiateAcquisition ? TriggerMode.ACQON : TriggerMode.ACQOFF;
            viewModel.MeasTriggerOption.DataPoints = TestStandardConstants.IX_ACQ_BUFFER_SIZE;
            viewModel.MeasTriggerOption.BufferSize = TestStandardConstants.IX_ACQ_BUFFER_SIZE;
            foreach (Phase phase in phases)
            {
                // Cancellation is checked only between phases; a phase that has started finishes
                // all of its reads.
                acquireTokenSource.Token.ThrowIfCancellationRequested();
                // The phase's enum value is sent as the channel number.
                communicationService.Write("inst:nsel " + ((int)phase).ToString(CultureInfo.InvariantCulture));
                if (initiateAcquisition)
                {
                    communicationService.Write("trig:acq:sour imm");
                    communicationService.Write("init:acq");
                    // The *OPC? query returns only when the instrument has finished its pending
                    // operations, so the fetches that follow read this capture.
                    communicationService.Read("*opc?");
                }

                // Built off the UI thread and added in a single Invoke, so the bound collection
                // only changes on the UI thread.
                PhaseSpecificChartData chartData = new PhaseSpecificChartData { Phase = phase };
                FillChartData(chartData.ChartVoltData, chartData.VoltageRange, ReadValues("fetc:arr:volt?"));
                FillChartData(chartData.ChartCurrentData, chartData.CurrentRange, ReadValues("fetc:arr:curr?"));
                // Reads the readings while the same channel is still selected.
                ReadMeasurement(phase, isDC);
                Application.Current.Dispatcher.Invoke(() => viewModel.PhaseSpecificChartData.Add(chartData));
            }

            Application.Current.Dispatcher.Invoke(() =>
            {
                viewModel.SelectedPhase = viewModel.PhaseList.FirstOrDefault(x => x.IsChecked);
                viewModel.SelectedPhaseSpecificChartData = viewModel.PhaseSpecificChartData.FirstOrDefault();
                // First throws if DeviceMeasurementList has no entry for the phase and mode; the
                // acquire command's catch reports that as a failure.
                viewModel.DeviceMeasurement = viewModel.SelectedPhase == null ? null : viewModel.DeviceMeasurementList.First(x => MeasurementPhase(x) == viewModel.SelectedPhase.Value && IsMeasurementOfMode(x, isDC));
                viewModel.GraphSubTitle = "Acquired " + DateTime.Now.ToString(CultureInfo.CurrentCulture);
                viewModel.MessageText = "Waveform acquired";
                viewModel.IsRunning = false;
            });
            RefreshGraph();
        }

        private async void OnAcquireWaveformCommand()
        {
            // A fresh source means an earlier Abort does not cancel this run.
            acquireTokenSource = new CancellationTokenSource();
            try
            {
                // In continuous mode, acquisitions repeat back to back until Abort is requested.
                do
                {
                    // The token passed to Task.Run only prevents a task that has not yet started;
                    // a running acquisition stops at its next per-phase check.
                    await Task.Run(() => AquireWaveformData(true), acquireTokenSource.Token);
                }
                while (viewModel.IsContinuousMode && !acquireTokenSource.IsCancellationRequested);
            }
            catch (OperationCanceledException)
            {
                viewModel.MessageText = "Waveform acquisition aborted";
            }
            catch (Exception exception)
            {
                viewModel.MessageText = "Waveform acquisition failed";
                Logger.Log(exception, exception.Message);
            }
            finally
            {
                // Runs on every exit path, so the busy state is always cleared.
                viewModel.IsRunning = false;
            }
        }

        private void OnAbortCommand()
        {
            // The token is cancelled before the instrument is told to abort, so neither the loop
            // nor the next phase starts another acquisition.
            acquireTokenSource.Cancel();
            communicationService.Write("abort");
            viewModel.IsRunning = false;
        }

        private void OnClearWaveformCommand()
        {
            // The phase checks and the zoom are kept; only the acquired data and its readings are
            // dropped.
            viewModel.PhaseSpecificChartData.Clear();
            viewModel.SelectedPhaseSpecificChartData = null;
            viewModel.DeviceMeasurement = null;
            viewModel.GraphSubTitle = string.Empty;
            RefreshGraph();
        }

        /// <summary>
        /// Saves each acquired phase with its graph type and acquisition options as XML.
        /// </summary>
        private void OnSaveWaveformToFileCommand()
        {
            if (viewModel.PhaseSpecificChartData.Count == 0)
            {
                controller.NotifyToStatusBar("No waveform to save");
                return;
            }

            SaveFileDialog dialog = new SaveFileDialog { DefaultExt = ".xml", Filter = "Waveform File (*.xml)|*.xml" };
            if (dialog.ShowDialog() == true)
            {
                // Writes one record per phase, each repeating the title, the time, the graph type
                // and the same trigger options. Open takes the time and graph type from the first
                // record.
                var data = viewModel.PhaseSpecificChartData.Select(x => new WaveformDataToSave
                {
                    Title = viewModel.GraphTitle,
                    SavedOn = DateTime.Now,
                    Phase = x.Phase,
                    GraphType = viewModel.SelectedGraphtype.Value,
                    AcquistionOptions = viewModel.MeasTriggerOption,
                    WaveFormData = x,
                }).ToList();
                ObjectXMLSerializer<List<WaveformDataToSave>>.Save(data, dialog.FileName);
                controller.NotifyToStatusBar("Waveform saved to " + dialog.FileName);
            }
        }

        /// <summary>
        /// Shows the waveforms of a file written by Save.
        /// </summary>
        private void OnOpenWaveformFileCommand()
        {
            OpenFileDialog dialog = new OpenFileDialog { DefaultExt = ".xml", Filter = "Waveform File (*.xml)|*.xml" };
            if (dialog.ShowDialog() != true)
            {
                return;
            }

            try
            {
                // The display is cleared only after the load succeeds, so a file that cannot be
                // read leaves the current waveforms showing.
                List<WaveformDataToSave> data = ObjectXMLSerializer<List<WaveformDataToSave>>.Load(dialog.FileName, SerializedFormat.Xml);
                viewModel.PhaseSpecificChartData.Clear();
                data.ForEach(x => viewModel.PhaseSpecificChartData.Add(x.WaveFormData));
                WaveformDataToSave first = data.FirstOrDefault();
                if (first != null)
                {
                    viewModel.GraphSubTitle = "Saved " + first.SavedOn.ToString(CultureInfo.CurrentCulture);
                    // A graph type not in GraphTypes leaves the current selection unchanged.
                    viewModel.SelectedGraphtype = viewModel.GraphTypes.FirstOrDefault(x => x.Value == first.GraphType) ?? viewModel.SelectedGraphtype;
                }

                foreach (OptionItem<Phase> phase in viewModel.PhaseList)
                {
                    // Phases in the file become checked and all others unchecked. RefreshGraph
                    // looks only at IsChecked, so a saved phase is drawn even when the present
                    // phase mode disables it.
                    phase.IsChecked = data.Any(x => x.Phase == phase.Value);
                }

                RefreshGraph();
            }
            catch (Exception exception)
            {
                controller.NotifyToStatusBar("Open file failed");
                Logger.Log(exception, exception.Message);
            }
        }

        private void OnSaveWaveformAsImageCommand()
        {
            SaveFileDialog dialog = new SaveFileDialog { DefaultExt = ".png", Filter = "PNG Image (*.png)|*.png" };
            if (dialog.ShowDialog() == true)
            {
                // File.Create overwrites an existing file.
                using (FileStream stream = File.Create(dialog.FileName))
                {
                    PngBitmapEncoder encoder = new PngBitmapEncoder();
                    encoder.Frames.Add(BitmapFrame.Create(RenderGraph()));
                    encoder.Save(stream);
                }
            }
        }

        /// <summary>
        /// Prints the graph with its title on the report tab.
        /// </summary>
        private void OnShowReportCommand()
        {
            // The report carries the title, the subtitle and the rendered graph under the selected
            // graph type's name.
            WaveformReportData reportData = new WaveformReportData { Title = viewModel.GraphTitle, SubTitle = viewModel.GraphSubTitle };
            using (MemoryStream stream = new MemoryStream())
            {
                PngBitmapEncoder encoder = new PngBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(RenderGraph()));
                encoder.Save(stream);
                reportData.WaveformGraph.Add(new ReportGraph { Title = viewModel.SelectedGraphtype.Name, GraphImage = new System.Drawing.Bitmap(stream) });
            }

            Telerik.Reporting.ObjectDataSource source = new Telerik.Reporting.ObjectDataSource();
            source.DataSource = new List<WaveformReportData> { reportData };
            WaveformReport report = new WaveformReport();
            report.DataSource = source;
            // Switches to the report tab before loading the report into the viewer.
            view.tabReport.IsSelected = true;
            view.ReportViewer1.ReportSource = new Telerik.Reporting.InstanceReportSource { ReportDocument = report };
            view.ReportViewer1.RefreshReport();
        }

        private RenderTargetBitmap RenderGraph()
        {
            // Renders the view's own graph when it is visible, and otherwise the hosted graph.
            // Both are drawn from the same data.
            FrameworkElement graph = view.WaveFormGraphControl.IsVisible ? (FrameworkElement)view.WaveFormGraphControl : graphControl;
            // A control that has never been laid out has a size of zero, which RenderTargetBitmap
            // does not accept, so each dimension is at least 1.
            int width = Math.Max(1, (int)graph.ActualWidth);
            int height = Math.Max(1, (int)graph.ActualHeight);
            RenderTargetBitmap bitmap = new RenderTargetBitmap(width, height, 96, 96, PixelFormats.Pbgra32);
            bitmap.Render(graph);
            return bitmap;
        }

        /// <summary>
        /// Zooms the time axis: the graphs show the first 1/zoom of the acquisition.
        /// </summary>
        private void SetZoom(double newZoom)
        {
            // No bounds are checked here; the zoom-out command keeps the value at 1 or above.
            zoom = newZoom;
            RefreshGraph();
        }

        /// <summary>
        /// Draws the checked phases as the selected graph type on both graphs: voltage, current,
        /// both, the instantaneous power, or the three phases' voltages or currents together.
        /// </summary>
        private void RefreshGraph()
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                foreach (WaveFormGraphControl graph in new[] { view.WaveFormGraphControl, graphControl })
                {
                    graph.VCchart.Series.Clear();
                    // With no graph type selected, voltage is drawn.
                    GraphType graphType = viewModel.SelectedGraphtype == null ? GraphType.Voltage : viewModel.SelectedGraphtype.Value;
                    // Draws only acquired phases that are still checked. IsEnabled is not
                    // consulted here.
                    foreach (PhaseSpecificChartData data in viewModel.PhaseSpecificChartData.Where(x => viewModel.PhaseList.Any(y => y.Value == x.Phase && y.IsChecked)))
                    {
                        // The three-phase types colour each series by phase. Voltage, Current and
                        // Both use one colour per quantity, so phases share a colour.
                        bool colourByPhase = graphType == GraphType.ThreePhaseVoltage || graphType == GraphType.ThreePhaseCurrent;
                        if (graphType == GraphType.Voltage || graphType == GraphType.Both || graphType == GraphType.ThreePhaseVoltage)
                        {
                            graph.VCchart.Series.Add(NewSeries(data.ChartVoltData, colourByPhase ? PhaseColor(data.Phase) : graphColors.VoltageColor));
                        }

                        if (graphType == GraphType.Current || graphType == GraphType.Both || graphType == GraphType.ThreePhaseCurrent)
                        {
                            graph.VCchart.Series.Add(NewSeries(data.ChartCurrentData, colourByPhase ? PhaseColor(data.Phase) : graphColors.CurrentColor));
                        }

                        if (graphType == GraphType.Power)
                        {
                            // Power is the product of voltage and current at each point, at the
                            // voltage sample's time. For example, 10 V with 2 A gives 20. Zip
                            // stops at the shorter array.
                            var power = new ObservableCollection<ChartItem<double, float>>(data.ChartVoltData.Zip(data.ChartCurrentData, (v, i) => new ChartItem<double, float> { Category = v.Category, Value = v.Value * i.Value }));
                            graph.VCchart.Series.Add(NewSeries(power, PhaseColor(data.Phase)));
                        }
                    }
                }
            });
        }

        /// <summary>
        /// Shows the first ceil(count / zoom) points, but never fewer than 2. For example, 1000
        /// points at zoom 4 show 250. At zoom 1024 the result is ceil(0.98) = 1, which is raised to
        /// 2.
        /// </summary>
        private LineSeries NewSeries(IEnumerable<ChartItem<double, float>> points, Brush stroke)
        {
            List<ChartItem<double, float>> shown = points.ToList();
            return new LineSeries
            {
                ItemsSource = shown.Take(Math.Max(2, (int)Math.Ceiling(shown.Count / zoom))).ToList(),
                CategoryBinding = new PropertyNameDataPointBinding("Category"),
                ValueBinding = new PropertyNameDataPointBinding("Value"),
                Stroke = stroke,
            };
        }

        private Brush PhaseColor(Phase phase)
        {
            // Any phase other than A or B gets phase C's colour.
            return phase == Phase.A ? graphColors.PhaseAColor : phase == Phase.B ? graphColors.PhaseBColor : graphColors.PhaseCColor;
        }

        /// <summary>
        /// A failed or blank reply gives an empty list. An entry that does not parse is dropped, so
        /// each later sample moves up one index and one interval earlier on the time axis.
        /// </summary>
        private List<double> ReadValues(string query)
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

        /// <summary>
        /// Each sample's time is its index times the sampling interval, rounded to 4 decimals; for
        /// example, an interval of 0.0001 puts sample 25 at 0.0025. Values are stored as float.
        /// </summary>
        private void FillChartData(ObservableCollection<ChartItem<double, float>> chartData, SettingRange range, List<double> samples)
        {
            for (int i = 0; i < samples.Count; i++)
            {
                chartData.Add(new ChartItem<double, float> { Category = Math.Round(i * viewModel.MeasTriggerOption.SamplingInterval, 4), Value = (float)samples[i] });
            }

            // The range is updated only when there are samples, so an empty reply leaves the
            // previous limits in place.
            if (samples.Count > 0)
            {
                range.Min = samples.Min();
                range.Max = samples.Max();
            }
        }

        /// <summary>
        /// Reads the RMS, distortion, crest factor and power readings of the acquisition into the
        /// phase's AC or DC measurement.
        /// </summary>
        private void ReadMeasurement(Phase phase, bool isDC)
        {
            // First throws when no measurement matches. That exception ends the whole acquisition,
            // and the acquire command's catch reports it as a failure.
            DeviceMeasurement measurement = viewModel.DeviceMeasurementList.First(x => MeasurementPhase(x) == phase && IsMeasurementOfMode(x, isDC));
            AcDeviceMeasurement ac = measurement as AcDeviceMeasurement;
            DcDeviceMeasurement dc = measurement as DcDeviceMeasurement;
            if (ac != null)
            {
                ac.VoltageRms.Value = ReadValue("fetc:volt:ac?");
                ac.VThd.Value = ReadValue("fetc:volt:harm:thd?");
                ac.CurrentRms.Value = ReadValue("fetc:curr:ac?");
                ac.CurrentThd.Value = ReadValue("fetc:curr:harm:thd?");
                ac.ICf.Value = ReadValue("fetc:curr:cres?");
                ac.Power.Value = ReadValue("fetc:pow:ac?");
                ac.PowerFactor.Value = ReadValue("fetc:pow:ac:pfac?");
            }
            else if (dc != null)
            {
                dc.VoltageDC.Value = ReadValue("fetc:volt:dc?");
                dc.DcCurrent.Value = ReadValue("fetc:curr:dc?");
                dc.Power.Value = ReadValue("fetc:pow:dc?");
            }
        }

        /// <summary>
        /// A failed read or an unparsable reply gives 0, because TryParse sets the value to 0 on
        /// failure.
        /// </summary>
        private double ReadValue(string query)
        {
            double value = 0;
            ReadOperationResult result = communicationService.Read(query);
            if (result.IsOperationSuccessful)
            {
                double.TryParse(result.DeviceValue, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
            }

            return value;
        }

        private static Phase MeasurementPhase(DeviceMeasurement measurement)
        {
            AcDeviceMeasurement ac = measurement as AcDeviceMeasurement;
            DcDeviceMeasurement dc = measurement as DcDeviceMeasurement;
            // Any measurement that is neither AC nor DC is cast to AcDcDeviceMeasurement, and the
            // cast throws if it is not one.
            return ac != null ? ac.Phase : dc != null ? dc.Phase : ((AcDcDeviceMeasurement)measurement).Phase;
        }

        private static bool IsMeasurementOfMode(DeviceMeasurement measurement, bool isDC)
        {
            // An AcDcDeviceMeasurement matches neither mode, so it is never chosen for acquisition
            // readings.
            return isDC ? measurement is DcDeviceMeasurement : measurement is AcDeviceMeasurement;
        }
    }
}
