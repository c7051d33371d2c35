/*
 * Keeps one cycle of a waveform as 1024 per-unit points in viewModel.GraphParamList and rebuilds
 * everything shown from that list. A change to the function choice or its parameters calls
 * ApplyFunction, which regenerates the points (or edits them for Go to:) and then calls
 * UpdateGraph. UpdateGraph scales a copy of the points to peak volts for the chart and computes
 * the harmonics table. Files and the source's waveform memory read and write the same per-unit
 * list. The view, view model, application controller and communication service are static and
 * shared by the single instance.
 */
using Microsoft.Win32;
using NorveRex.Controller;
using NorveRex.PresentationEntities;
using NorveRex.Views.Arbitrary.Entities;
using NorveRex.Views.TestStandards.Entities;
using PowerSeries.Common.Logging;
using PowerSeries.Core.Mvvm;
using PowerSeries.Services;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Telerik.Windows.Controls.ChartView;

namespace NorveRex.Views.Arbitrary
{
    /// <summary>
    /// Controller of the Arbitrary Waveform Generation screen: one cycle is drawn from the chosen
    /// function (sine, triangle, twelve-step sine, noisy or clipped sine, a given crest factor) and
    /// can be given a fixed level over part of the cycle ("Go to:"); the screen shows the cycle or
    /// its harmonic content, saves and opens it, and transfers it to the source's waveform memory.
    /// </summary>
    public class ArbitraryViewController
    {
        /// <summary>
        /// Points per cycle. Point i sits at 360·i/1024 degrees, rounded to two places, so the step
        /// is about 0.35° and point 512 is at 180°.
        /// </summary>
        private const int WaveformPoints = 1024;
        /// <summary>
        /// Rows in the harmonics table. Each row pairs an odd harmonic with the next even one, so
        /// 50 harmonics are requested and orders 1 to 50 are shown.
        /// </summary>
        private const int HarmonicRows = 25;
        private static ArbitraryControl view;
        private static ArbitraryViewModel viewModel;
        private static ApplicationController controller;
        private static DeviceCommunicationService communicationService;
        /// <summary>
        /// One generator is kept for the life of the instance, so each redraw of the noisy sine
        /// gets fresh noise.
        /// </summary>
        private readonly Random random = new Random();
        /// <summary>
        /// Divisor for the V-T view: zoom-in doubles it without limit, and zoom-out halves it but
        /// not below 1.
        /// </summary>
        private double zoom = 1;

        /// <summary>
        /// The one instance; the main window shows its view.
        /// </summary>
        public static readonly ArbitraryViewController Instance;

        /// <summary>
        /// The view model, controller and communication service must exist before Instance is
        /// built, because the instance constructor registers the view model and draws the first
        /// cycle.
        /// </summary>
        static ArbitraryViewController()
        {
            view = new ArbitraryControl();
            viewModel = new ArbitraryViewModel();
            view.DataContext = viewModel;
            controller = DeviceContext.Instance.UnityContainer.Resolve(typeof(ApplicationController), "ApplicationController") as ApplicationController;
            communicationService = DeviceContext.Instance.UnityContainer.Resolve(typeof(DeviceCommunicationService), "DeviceCommunicationService") as DeviceCommunicationService;
            Instance = new ArbitraryViewController();
        }

        private ArbitraryViewController()
        {
            controller.RegisterViewModel(viewModel);
            viewModel.FileOpenCommand = new RelayCommand<object>(commandArgument => OnFileOpenCommand());
            viewModel.FileSaveCommand = new RelayCommand<object>(commandArgument => OnFileSaveCommand());
            viewModel.WaveformTransferCommand = new RelayCommand<object>(commandArgument => OnWaveformTransferCommand());
            viewModel.ClearCommand = new RelayCommand<object>(commandArgument => OnClearCommand());
            viewModel.DeleteCommand = new RelayCommand<object>(commandArgument => OnDeleteCommand());
            viewModel.SubmitCommand = new RelayCommand<object>(commandArgument => OnSubmitCommand());
            viewModel.CancelCommand = new RelayCommand<object>(commandArgument => viewModel.IsDialogShown = false);
            viewModel.ZoomInCommand = new RelayCommand<object>(commandArgument => SetZoom(zoom * 2));
            viewModel.ZoomOutCommand = new RelayCommand<object>(commandArgument => SetZoom(Math.Max(1, zoom / 2)));

            viewModel.ArbitraryFunctions.ItemPropertyChanged += (sender, e) =>
            {
                // Reacts only when an option becomes checked. The matching uncheck of the previous
                // option is ignored, so switching functions redraws once.
                if (e.PropertyName == "IsChecked" && ((OptionItem)sender).IsChecked)
                {
                    ApplyFunction();
                }
            };
            viewModel.GraphView.ItemPropertyChanged += (sender, e) => UpdateGraph();
            viewModel.PropertyChanged += (sender, e) =>
            {
                switch (e.PropertyName)
                {
                    case "SinePercent":
                    case "NoisySinePercent":
                    case "ClippedSinePercent":
                    case "CrestFactorValue":
                    case "SineLevel":
                    case "SineWidth":
                    case "SineAngle":
                        ApplyFunction();
                        break;
                    case "IsCrestFactorOptionSelected":
                        ApplyFunction();
                        break;
                }
            };
            // Draws the default cycle at construction, so the list is already filled before
            // Initialize scales and shows it.
            ApplyFunction();
        }

        /// <summary>
        /// The view this controller fills and drives.
        /// </summary>
        public ArbitraryControl View
        {
            get { return view; }
            private set { view = value; }
        }

        /// <summary>
        /// Takes the annotation voltage from the steady state and lists the waveforms the source
        /// holds.
        /// </summary>
        public void Initialize()
        {
            // The first phase's steady-state voltage is taken as the RMS value the per-unit cycle
            // is scaled to.
            viewModel.VoltageAnnotationValue = DeviceContext.Instance.SteadyState.Phases[0].Voltage;
            LoadWaveformList();
            UpdateGraph();
        }

        /// <summary>
        /// Draws the checked function into the cycle; "Go to:" instead sets the level over the
        /// chosen part of the present cycle.
        /// </summary>
        private void ApplyFunction()
        {
            OptionItem function = viewModel.ArbitraryFunctions.FirstOrDefault(x => x.IsChecked);
            // With nothing checked, the function is Sine.
            string name = function == null ? "Sine" : function.Text;
            viewModel.IsSineOptionSelected = name == "Sine";
            viewModel.IsNoisySineOptionSelected = name == "Noisy Sine";
            viewModel.IsClippedSineOptionSelected = name == "Clipped Sine";
            viewModel.IsGoToOptionSelected = name == "Go to:";
            if (name == "Go to:")
            {
                ApplyGoTo();
                return;
            }

            // The percent comes from the field that belongs to the chosen function. Crest Factor
            // replaces Sine only when its option is selected; CrestFactorValue is passed in every
            // case.
            double percent = name == "Noisy Sine" ? viewModel.NoisySinePercent : name == "Clipped Sine" ? viewModel.ClippedSinePercent : viewModel.SinePercent;
            string shape = viewModel.IsCrestFactorOptionSelected && name == "Sine" ? "Crest Factor" : name;
            double[] samples = WaveformMath.BuildFunction(shape, WaveformPoints, percent, viewModel.CrestFactorValue, random);
            // Voltages stay per unit of the peak (1.0 = 100 %); only UpdateGraph scales them to
            // volts.
            viewModel.GraphParamList = samples.Select((x, i) => new ArbitraryGraphParams { Phase = Math.Round(360.0 * i / WaveformPoints, 2), Voltage = x }).ToList();
            // A new cycle drops any Go to: selection, whose points belonged to the old list.
            viewModel.SelectedGraphParamsCollection.Clear();
            UpdateGraph();
        }

        /// <summary>
        /// Sets the points from SineAngle over SineWidth degrees to SineLevel percent of the peak.
        /// </summary>
        private void ApplyGoTo()
        {
            viewModel.SelectedGraphParamsCollection.Clear();
            foreach (ArbitraryGraphParams point in viewModel.GraphParamList)
            {
                // Distance in degrees going forward from SineAngle, wrapped at 360, so a span can
                // cross 0°. For example, angle 350 and width 20 select phase 5 (offset 15) but not
                // phase 340 (offset 350). This holds for SineAngle from 0 to 360.
                double offset = (point.Phase - viewModel.SineAngle + 360) % 360;
                if (offset < viewModel.SineWidth)
                {
                    // Changes the list's own points; for example, SineLevel 50 sets them to 0.5.
                    // Points set by an earlier angle or width keep their level when the span
                    // moves.
                    point.Voltage = viewModel.SineLevel / 100.0;
                    viewModel.SelectedGraphParamsCollection.Add(point);
                }
            }

            UpdateGraph();
        }

        /// <summary>
        /// Shows the cycle scaled to the annotation voltage ("V-T") or its harmonic content
        /// ("Hist"), and fills the harmonics table.
        /// </summary>
        private void UpdateGraph()
        {
            double[] samples = viewModel.GraphParamList.Select(x => x.Voltage).ToArray();
            // RMS times √2 gives the peak, so at 230 V a value of 1.0 scales to about 325.3 V.
            // After Ceiling the axis runs from -326 to 326, with a step of a fifth of that but at
            // least 1.
            double scale = viewModel.VoltageAnnotationValue * Math.Sqrt(2);
            // The largest magnitude, in percent; 0 for an empty cycle.
            viewModel.MaxAmplitude = samples.Length == 0 ? 0 : samples.Max(x => Math.Abs(x)) * 100;
            viewModel.StepFactor = scale;
            viewModel.MaxVoltage = (int)Math.Ceiling(scale);
            viewModel.MinVoltage = -viewModel.MaxVoltage;
            viewModel.StepVoltage = Math.Max(1, viewModel.MaxVoltage / 5);
            viewModel.GraphParamsCollection.Clear();
            // The chart gets scaled copies and GraphParamList stays per unit, so repeated redraws
            // do not multiply the scale.
            viewModel.GraphParamList.ForEach(x => viewModel.GraphParamsCollection.Add(new ArbitraryGraphParams { Phase = x.Phase, Voltage = x.Voltage * scale, Current = x.Current }));

            List<Tuple<double, double>> harmonics = WaveformMath.Harmonics(samples, 2 * HarmonicRows);
            viewModel.ArbitraryDataCollection.Clear();
            viewModel.OddArbitraryData.Clear();
            viewModel.EvenArbitraryData.Clear();
            // The table is filled only when exactly 50 harmonics come back; otherwise it stays
            // empty. Entry 2·row is harmonic 2·row+1, so row 0 shows harmonics 1 and 2 and row 24
            // shows 49 and 50. Item1 is used as the amplitude and Item2 as the phase.
            for (int row = 0; row < HarmonicRows && harmonics.Count == 2 * HarmonicRows; row++)
            {
                Tuple<double, double> odd = harmonics[2 * row];
                Tuple<double, double> even = harmonics[2 * row + 1];
                viewModel.ArbitraryDataCollection.Add(new HarmonicType
                {
                    OddHSno = (2 * row + 1).ToString(CultureInfo.InvariantCulture),
                    OddHAmpl = Math.Round(odd.Item1, 2).ToString(CultureInfo.InvariantCulture),
                    OddHPhase = Math.Round(odd.Item2, 1).ToString(CultureInfo.InvariantCulture),
                    EvenHSno = (2 * row + 2).ToString(CultureInfo.InvariantCulture),
                    EvenHAmpl = Math.Round(even.Item1, 2).ToString(CultureInfo.InvariantCulture),
                    EvenHPhase = Math.Round(even.Item2, 1).ToString(CultureInfo.InvariantCulture),
                });
                viewModel.OddArbitraryData.Add(new HarmonicGraph { Harmonic = (2 * row + 1).ToString(CultureInfo.InvariantCulture), Amplitude = odd.Item1 });
                viewModel.EvenArbitraryData.Add(new HarmonicGraph { Harmonic = (2 * row + 2).ToString(CultureInfo.InvariantCulture), Amplitude = even.Item1 });
            }

            // Series are rebuilt on every update, so the chart holds only the present view.
            view.chart.Series.Clear();
            if (viewModel.GraphView[0].IsChecked)
            {
                // GraphView[0] is the V-T view. Only the first 1/zoom of the points is drawn: zoom
                // 4 takes Ceiling(1024/4) = 256 points, covering 0° to about 89.6°. At least 2
                // points are kept so a line can still be drawn.
                view.chart.Series.Add(new LineSeries { ItemsSource = viewModel.GraphParamsCollection.Take(Math.Max(2, (int)Math.Ceiling(viewModel.GraphParamsCollection.Count / zoom))).ToList(), CategoryBinding = new PropertyNameDataPointBinding("Phase"), ValueBinding = new PropertyNameDataPointBinding("Voltage") });
            }
            else
            {
                view.chart.Series.Add(new LineSeries { ItemsSource = viewModel.OddArbitraryData, CategoryBinding = new PropertyNameDataPointBinding("Harmonic"), ValueBinding = new PropertyNameDataPointBinding("Amplitude") });
                view.chart.Series.Add(new LineSeries { ItemsSource = viewModel.EvenArbitraryData, CategoryBinding = new PropertyNameDataPointBinding("Harmonic"), ValueBinding = new PropertyNameDataPointBinding("Amplitude"), Stroke = System.Windows.Media.Brushes.DarkOrange });
            }
        }

        /// <summary>
        /// Zooms the phase axis: the V-T graph shows the first 1/zoom of the cycle.
        /// </summary>
        private void SetZoom(double newZoom)
        {
            zoom = newZoom;
            UpdateGraph();
        }

        private void OnClearCommand()
        {
            // Checking Sine and resetting the percent may already trigger redraws through the
            // handlers; the final ApplyFunction makes sure one redraw runs with the reset values.
            viewModel.ArbitraryFunctions.ToList().ForEach(x => x.IsChecked = x.Text == "Sine");
            viewModel.SinePercent = 100;
            viewModel.IsCrestFactorOptionSelected = false;
            ApplyFunction();
        }

        private void LoadWaveformList()
        {
            viewModel.WaveformList.Clear();
            DeviceContext.Instance.SteadyState.WaveformList.ForEach(x => viewModel.WaveformList.Add(x));
        }

        /// <summary>
        /// Saves the cycle with its name as an ArbitraryWaveformSimulationData file.
        /// </summary>
        private void OnFileSaveCommand()
        {
            SaveFileDialog dialog = new SaveFileDialog { DefaultExt = ".xml", Filter = "Arbitrary Waveform File (*.xml)|*.xml" };
            if (dialog.ShowDialog() == true)
            {
                // The waveform name is the file name without its extension, and the points saved
                // are the per-unit ones.
                ArbitraryWaveformSimulationData data = new ArbitraryWaveformSimulationData { WaveformName = System.IO.Path.GetFileNameWithoutExtension(dialog.FileName) };
                viewModel.GraphParamList.ForEach(x => data.GraphParams.Add(x));
                ObjectXMLSerializer<ArbitraryWaveformSimulationData>.Save(data, dialog.FileName);
                controller.NotifyToStatusBar("Waveform saved to " + dialog.FileName);
            }
        }

        private void OnFileOpenCommand()
        {
            OpenFileDialog dialog = new OpenFileDialog { DefaultExt = ".xml", Filter = "Arbitrary Waveform File (*.xml)|*.xml" };
            if (dialog.ShowDialog() != true)
            {
                return;
            }

            try
            {
                // A load error is shown on the status bar and logged, and the present cycle stays.
                // On success, FileName takes the saved name, which a new-waveform transfer then
                // uses.
                ArbitraryWaveformSimulationData data = ObjectXMLSerializer<ArbitraryWaveformSimulationData>.Load(dialog.FileName, SerializedFormat.Xml);
                viewModel.GraphParamList = data.GraphParams.ToList();
                viewModel.FileName = data.WaveformName;
                UpdateGraph();
            }
            catch (Exception exception)
            {
                controller.NotifyToStatusBar("Open file failed");
                Logger.Log(exception, exception.Message);
            }
        }

        private void OnWaveformTransferCommand()
        {
            // Refreshes the device's waveform list before the dialog shows.
            LoadWaveformList();
            viewModel.IsDialogShown = true;
        }

        private async void OnSubmitCommand()
        {
            // A new waveform takes the entered name; otherwise the name of the selected existing
            // waveform is used.
            string waveformName = viewModel.IsNewWaveform ? viewModel.FileName : viewModel.SelectedWaveform;
            if (string.IsNullOrWhiteSpace(waveformName))
            {
                controller.NotifyToStatusBar("Please enter valid Name");
                return;
            }

            viewModel.IsDialogShown = false;
            // The per-unit samples are sent, not the scaled chart values.
            double[] samples = viewModel.GraphParamList.Select(x => x.Voltage).ToArray();
            // Runs the transfer off the UI thread; the lists are refreshed from the device only
            // after it ends.
            await Task.Run(() => WaveformMemory.Transfer(communicationService, waveformName, samples));
            controller.LoadWaveformsFromDevice();
            LoadWaveformList();
            controller.NotifyToStatusBar("Waveform " + waveformName.ToUpperInvariant() + " transferred to the source");
        }

        private void OnDeleteCommand()
        {
            if (string.IsNullOrEmpty(viewModel.SelectedWaveform))
            {
                controller.NotifyToStatusBar("Select the waveform to delete");
                return;
            }

            // Deletes by the upper-cased name, matching the upper-cased name reported after a
            // transfer.
            communicationService.Write("trace:del " + viewModel.SelectedWaveform.ToUpperInvariant());
            controller.LoadWaveformsFromDevice();
            LoadWaveformList();
        }
    }
}
