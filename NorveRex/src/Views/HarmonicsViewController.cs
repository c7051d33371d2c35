using Microsoft.Win32;
using NorveRex.Controller;
using NorveRex.PresentationEntities;
using NorveRex.Views.TestStandards.Entities;
using PowerSeries.Common.Logging;
using PowerSeries.Core.Mvvm;
using PowerSeries.Services;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using Telerik.Windows.Controls.ChartView;

namespace NorveRex.Views
{
    /// <summary>
    /// Controller of the Harmonics Generation screen: the waveform is built from the amplitude (in
    /// percent of the fundamental) and phase of each harmonic in the table, drawn over one cycle or
    /// as its harmonic amplitudes, saved to and opened from a file, and transferred to the source's
    /// waveform memory under a new or an existing name. The view model is the one registered in the
    /// Unity container as "HarmonicsViewModel".
    /// </summary>
    public class HarmonicsViewController
    {
        /// <summary>
        /// Points of one cycle sent to the waveform memory, as for the disk library waveforms.
        /// </summary>
        private const int WaveformPoints = 1024;
        private const int HarmonicRows = 25;
        private static HarmonicsControl view;
        private static HarmonicsViewModel viewModel;
        private static ApplicationController controller;
        private static DeviceCommunicationService communicationService;

        /// <summary>
        /// The one instance; the main window shows its view.
        /// </summary>
        public static readonly HarmonicsViewController Instance;

        static HarmonicsViewController()
        {
            view = new HarmonicsControl();
            viewModel = DeviceContext.Instance.UnityContainer.Resolve(typeof(ViewModelBase), "HarmonicsViewModel") as HarmonicsViewModel;
            view.DataContext = viewModel;
            controller = DeviceContext.Instance.UnityContainer.Resolve(typeof(ApplicationController), "ApplicationController") as ApplicationController;
            communicationService = DeviceContext.Instance.UnityContainer.Resolve(typeof(DeviceCommunicationService), "DeviceCommunicationService") as DeviceCommunicationService;
            Instance = new HarmonicsViewController();
        }

        private HarmonicsViewController()
        {
            viewModel.FileOpenCommand = new RelayCommand<object>(commandArgument => OnFileOpenCommand());
            viewModel.FileSaveCommand = new RelayCommand<object>(commandArgument => OnFileSaveCommand());
            viewModel.WaveformTransferCommand = new RelayCommand<object>(commandArgument => OnWaveformTransferCommand());
            viewModel.ClearCommand = new RelayCommand<object>(commandArgument => ResetHarmonics());
            viewModel.DeleteCommand = new RelayCommand<object>(commandArgument => OnDeleteCommand());
            viewModel.SubmitCommand = new RelayCommand<object>(commandArgument => OnSubmitCommand());
            viewModel.CancelCommand = new RelayCommand<object>(commandArgument => viewModel.IsDialogShown = false);
            ResetHarmonics();
            viewModel.HarmonicsDataCollection.ItemPropertyChanged += (sender, e) => UpdateGraph();
            viewModel.GraphView.ItemPropertyChanged += (sender, e) => UpdateGraph();
        }

        /// <summary>
        /// The view this controller fills and drives.
        /// </summary>
        public HarmonicsControl View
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
            viewModel.VoltageAnnotationValue = DeviceContext.Instance.SteadyState.Phases[0].Voltage;
            LoadWaveformList();
            UpdateGraph();
        }

        /// <summary>
        /// Puts back the table of harmonics 1 to 50 with a pure fundamental.
        /// </summary>
        private void ResetHarmonics()
        {
            viewModel.HarmonicsDataCollection.Clear();
            for (int row = 0; row < HarmonicRows; row++)
            {
                viewModel.HarmonicsDataCollection.Add(new HarmonicType
                {
                    OddHSno = (2 * row + 1).ToString(CultureInfo.InvariantCulture),
                    OddHAmpl = row == 0 ? "100" : "0",
                    OddHPhase = "0",
                    EvenHSno = (2 * row + 2).ToString(CultureInfo.InvariantCulture),
                    EvenHAmpl = "0",
                    EvenHPhase = "0",
                });
            }

            UpdateGraph();
        }

        /// <summary>
        /// Redraws the graph: one cycle of the waveform scaled to the annotation voltage ("V-T"), or
        /// the odd and even harmonic amplitudes ("Harmonic").
        /// </summary>
        private void UpdateGraph()
        {
            double[] samples = WaveformMath.BuildWaveform(viewModel.HarmonicsDataCollection, WaveformPoints);
            double peak = samples.Length == 0 ? 0 : samples.Max(x => Math.Abs(x));
            double scale = peak > 0 ? viewModel.VoltageAnnotationValue * Math.Sqrt(2) / peak : 0;
            viewModel.MaxAmplitude = peak * 100;
            viewModel.StepFactor = scale;
            viewModel.GraphParamList = samples.Select((x, i) => new HarmonicGraphParams { Phase = Math.Round(360.0 * i / WaveformPoints, 2), Voltage = x * scale }).ToList();
            viewModel.GraphParamsCollection.Clear();
            viewModel.GraphParamList.ForEach(x => viewModel.GraphParamsCollection.Add(x));
            viewModel.MaxVoltage = (int)Math.Ceiling(viewModel.VoltageAnnotationValue * Math.Sqrt(2));
            viewModel.MinVoltage = -viewModel.MaxVoltage;
            viewModel.StepVoltage = Math.Max(1, viewModel.MaxVoltage / 5);

            viewModel.OddHarmonicData.Clear();
            viewModel.EvenHarmonicData.Clear();
            foreach (HarmonicType row in viewModel.HarmonicsDataCollection)
            {
                viewModel.OddHarmonicData.Add(new HarmonicGraph { Harmonic = row.OddHSno, Amplitude = ParseOrZero(row.OddHAmpl) });
                viewModel.EvenHarmonicData.Add(new HarmonicGraph { Harmonic = row.EvenHSno, Amplitude = ParseOrZero(row.EvenHAmpl) });
            }

            view.chart.Series.Clear();
            if (viewModel.GraphView[0].IsChecked)
            {
                view.chart.Series.Add(new LineSeries { ItemsSource = viewModel.GraphParamsCollection, CategoryBinding = new PropertyNameDataPointBinding("Phase"), ValueBinding = new PropertyNameDataPointBinding("Voltage") });
            }
            else
            {
                view.chart.Series.Add(new LineSeries { ItemsSource = viewModel.OddHarmonicData, CategoryBinding = new PropertyNameDataPointBinding("Harmonic"), ValueBinding = new PropertyNameDataPointBinding("Amplitude") });
                view.chart.Series.Add(new LineSeries { ItemsSource = viewModel.EvenHarmonicData, CategoryBinding = new PropertyNameDataPointBinding("Harmonic"), ValueBinding = new PropertyNameDataPointBinding("Amplitude"), Stroke = System.Windows.Media.Brushes.DarkOrange });
            }
        }

        private static double ParseOrZero(string text)
        {
            double value;
            return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0;
        }

        private void LoadWaveformList()
        {
            viewModel.WaveformList.Clear();
            DeviceContext.Instance.SteadyState.WaveformList.ForEach(x => viewModel.WaveformList.Add(x));
        }

        private void OnFileSaveCommand()
        {
            SaveFileDialog dialog = new SaveFileDialog { DefaultExt = ".xml", Filter = "Harmonics File (*.xml)|*.xml" };
            if (dialog.ShowDialog() == true)
            {
                ObjectXMLSerializer<List<HarmonicType>>.Save(viewModel.HarmonicsDataCollection.ToList(), dialog.FileName);
                controller.NotifyToStatusBar("Harmonics saved to " + dialog.FileName);
            }
        }

        private void OnFileOpenCommand()
        {
            OpenFileDialog dialog = new OpenFileDialog { DefaultExt = ".xml", Filter = "Harmonics File (*.xml)|*.xml" };
            if (dialog.ShowDialog() != true)
            {
                return;
            }

            try
            {
                List<HarmonicType> rows = ObjectXMLSerializer<List<HarmonicType>>.Load(dialog.FileName, SerializedFormat.Xml);
                viewModel.HarmonicsDataCollection.Clear();
                rows.ForEach(x => viewModel.HarmonicsDataCollection.Add(x));
                UpdateGraph();
            }
            catch (Exception exception)
            {
                controller.NotifyToStatusBar("Open file failed");
                Logger.Log(exception, exception.Message);
            }
        }

        /// <summary>
        /// Opens the dialog that names the waveform in the source's memory.
        /// </summary>
        private void OnWaveformTransferCommand()
        {
            LoadWaveformList();
            viewModel.FileName = string.Empty;
            viewModel.IsDialogShown = true;
        }

        /// <summary>
        /// Transfers the waveform under the new name, or over the chosen existing one.
        /// </summary>
        private async void OnSubmitCommand()
        {
            string waveformName = viewModel.IsNewWaveform ? viewModel.FileName : viewModel.SelectedWaveform;
            if (string.IsNullOrWhiteSpace(waveformName))
            {
                controller.NotifyToStatusBar("Please enter valid Name");
                return;
            }

            viewModel.IsDialogShown = false;
            double[] samples = WaveformMath.BuildWaveform(viewModel.HarmonicsDataCollection, WaveformPoints);
            await Task.Run(() => WaveformMemory.Transfer(communicationService, waveformName, samples));
            controller.LoadWaveformsFromDevice();
            LoadWaveformList();
            controller.NotifyToStatusBar("Waveform " + waveformName.ToUpperInvariant() + " transferred to the source");
        }

        /// <summary>
        /// Deletes the chosen waveform from the source's memory.
        /// </summary>
        private void OnDeleteCommand()
        {
            if (string.IsNullOrEmpty(viewModel.SelectedWaveform))
            {
                controller.NotifyToStatusBar("Select the waveform to delete");
                return;
            }

            communicationService.Write("trace:del " + viewModel.SelectedWaveform.ToUpperInvariant());
            controller.LoadWaveformsFromDevice();
            LoadWaveformList();
        }
    }
}
