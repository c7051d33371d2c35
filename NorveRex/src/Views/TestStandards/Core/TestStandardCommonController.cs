using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using NorveRex.Controller;
using NorveRex.PresentationEntities;
using NorveRex.Views.TestStandards.Entities;
using PowerSeries.Common.Entities;
using PowerSeries.Common.Enums;
using PowerSeries.Common.Logging;
using PowerSeries.Services;
using TransientOptions = NorveRex.PresentationEntities.TransientListItem.TransientOptions;

namespace NorveRex.Views.TestStandards.Core
{
    /// <summary>
    /// The work the software-mode test standard screens share: it turns the step grid of a test section
    /// into SCPI list blocks, programs the source for a list run and back to fixed mode, downloads the
    /// revision's waveforms, acquires waveforms and harmonics of the EUT, and keeps the step grid and
    /// the equipment categories in step with the source's modes.
    /// </summary>
    public class TestStandardCommonController
    {
        /// <summary>
        /// Number of harmonics (fundamental included) held per phase.
        /// </summary>
        public readonly int MAX_HARMS = TestStandardConstants.MAX_HARMS;

        private static readonly string[] PhaseBColumns = { "VoltageB", "VoltageSlewB", "FunctionB" };
        private static readonly string[] PhaseCColumns = { "VoltageC", "VoltageSlewC", "FunctionC" };
        private static readonly string[] AcOnlyColumns = { "Frequency", "FrequencySlew", "FunctionA", "FunctionB", "FunctionC" };

        private readonly TestStandardBaseViewModel viewModel;
        private readonly DeviceCommunicationService communicationService;
        private readonly ApplicationController controller;
        private List<double> harmonicLimits = new List<double>();
        private double[] steadyStateVoltages = new double[3];
        private double steadyStateFrequency;

        public TestStandardCommonController(TestStandardBaseViewModel viewModel)
        {
            this.viewModel = viewModel;
            communicationService = DeviceContext.Instance.UnityContainer.Resolve(typeof(DeviceCommunicationService), "DeviceCommunicationService") as DeviceCommunicationService;
            controller = DeviceContext.Instance.UnityContainer.Resolve(typeof(ApplicationController), "ApplicationController") as ApplicationController;
        }

        #region Equipment categories and step grid

        /// <summary>
        /// A category can be chosen only when it applies to the source's voltage mode and its nominal
        /// voltage fits the present voltage range.
        /// </summary>
        public void ChangeEquipmentCategoryBehaviourOnChangeOfVoltageMode(OptionItem<VoltageMode> voltageMode)
        {
            UpdateEquipmentCategories(voltageMode, DeviceContext.Instance.SteadyState.VoltageRangeMode);
        }

        /// <summary>
        /// Enables the equipment categories of the revision that fit the new voltage range and the present voltage mode.
        /// </summary>
        public void ChangeEquipmentCategoryBehaviourOnChangeOfVoltageRangeMode(OptionItem<VoltageRangeMode> voltageRangeMode)
        {
            UpdateEquipmentCategories(DeviceContext.Instance.SteadyState.VoltageMode, voltageRangeMode);
        }

        private void UpdateEquipmentCategories(OptionItem<VoltageMode> voltageMode, OptionItem<VoltageRangeMode> voltageRangeMode)
        {
            if (viewModel.SelectedTestStandardRevision == null || voltageMode == null)
            {
                return;
            }
            double rangeVoltage = double.MaxValue;
            bool isRangeKnown = voltageRangeMode != null && voltageRangeMode.Text != null &&
                double.TryParse(voltageRangeMode.Text.Trim().TrimEnd('V', 'v').Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out rangeVoltage);
            if (!isRangeKnown)
            {
                rangeVoltage = double.MaxValue;
            }
            var categories = viewModel.SelectedTestStandardRevision.EquipmentCategories.OfType<TestEquipmentCategory>().ToList();
            foreach (var category in categories)
            {
                category.IsEnabled = category.ApplicableVoltageModes.Contains(voltageMode.Value) && category.VoltageRange.Max <= rangeVoltage;
            }
            // A checked category that no longer applies hands the check to the first one that does.
            var checkedCategory = categories.FirstOrDefault(x => x.IsChecked);
            if (checkedCategory != null && !checkedCategory.IsEnabled)
            {
                var firstEnabled = categories.FirstOrDefault(x => x.IsEnabled);
                if (firstEnabled != null)
                {
                    checkedCategory.IsChecked = false;
                    firstEnabled.IsChecked = true;
                }
            }
        }

        /// <summary>
        /// Shows the per-phase columns the phase mode uses, and hides frequency, slew and function
        /// columns in DC mode.
        /// </summary>
        public void SetTestDataGridColumnsVisibility(OptionItem<PhaseMode> phaseMode, OptionItem<VoltageMode> voltageMode)
        {
            if (viewModel.TestDataGridColumns == null || phaseMode == null || voltageMode == null)
            {
                return;
            }
            bool isShowBnC = viewModel.ShowBnCPhaseColumns.IsChecked;
            SetColumnsVisibility(PhaseBColumns, isShowBnC && phaseMode.Value == PhaseMode.Three);
            SetColumnsVisibility(PhaseCColumns, isShowBnC && (phaseMode.Value == PhaseMode.Three || phaseMode.Value == PhaseMode.Split));
            if (voltageMode.Value == VoltageMode.Dc)
            {
                SetColumnsVisibility(AcOnlyColumns, false);
            }
            else
            {
                SetColumnsVisibility(new[] { "Frequency", "FrequencySlew", "FunctionA" }, true);
            }
        }

        /// <summary>
        /// Shows the test data columns that fit the phase and voltage mode; with false, hides the phase B and C columns.
        /// </summary>
        public void SetVisibilityofPhaseBandCColumnsOfTestDataGrid(bool isVisible)
        {
            SetTestDataGridColumnsVisibility(DeviceContext.Instance.SteadyState.PhaseMode, DeviceContext.Instance.SteadyState.VoltageMode);
            if (!isVisible)
            {
                SetColumnsVisibility(PhaseBColumns, false);
                SetColumnsVisibility(PhaseCColumns, false);
            }
        }

        private void SetColumnsVisibility(IEnumerable<string> columnNames, bool isVisible)
        {
            foreach (var columnName in columnNames)
            {
                var column = viewModel.TestDataGridColumns[columnName];
                if (column != null)
                {
                    column.IsVisible = isVisible;
                }
            }
        }

        #endregion

        #region Transient list

        /// <summary>
        /// The list blocks of the selected section (see TransientStepScpiCommand.FromTestSection).
        /// </summary>
        public List<TransientStepScpiCommand> GetTransientSteps()
        {
            if (viewModel.TestSection == null)
            {
                return new List<TransientStepScpiCommand>();
            }
            return TransientStepScpiCommand.FromTestSection(viewModel.TestSection.TestData);
        }

        /// <summary>
        /// One block holding only the selected step, run once.
        /// </summary>
        public List<TransientStepScpiCommand> GetSingleTransientStep()
        {
            var transientSteps = new List<TransientStepScpiCommand>();
            if (viewModel.TestSection != null && viewModel.SelectedTestData != null)
            {
                int startStepNo = Math.Max(0, viewModel.TestSection.TestData.IndexOf(viewModel.SelectedTestData));
                transientSteps.Add(TransientStepScpiCommand.FromSteps(new List<Mil704Do160AbdBoeing787TestDataSchema> { viewModel.SelectedTestData }, startStepNo, 1));
            }
            return transientSteps;
        }

        /// <summary>
        /// The run time of all blocks as hh:mm:ss.
        /// </summary>
        public string CalculateEstimatedTestTime(List<TransientStepScpiCommand> transientSteps)
        {
            double totalSeconds = transientSteps == null ? 0 : transientSteps.Sum(x => x.GetDurationInSeconds());
            TimeSpan timeSpan = TimeSpan.FromSeconds(totalSeconds);
            return string.Format("{0:D2}:{1:D2}:{2:D2}", (int)timeSpan.TotalHours, timeSpan.Minutes, timeSpan.Seconds);
        }

        private static List<double> ListValues(StringBuilder builder, string command)
        {
            var values = new List<double>();
            string text = builder.ToString();
            if (text.StartsWith(command, StringComparison.OrdinalIgnoreCase))
            {
                text = text.Substring(command.Length);
            }
            foreach (var item in text.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                double value;
                if (double.TryParse(item, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                {
                    values.Add(value);
                }
            }
            return values;
        }

        /// <summary>
        /// The checked trigger option, or Disabled when none is checked.
        /// </summary>
        public TestStandardTriggerOptions GetSelectedTriggerOption()
        {
            var triggerOption = viewModel.TriggerOptions.FirstOrDefault(x => x.IsChecked);
            return triggerOption != null ? triggerOption.Value : TestStandardTriggerOptions.Disabled;
        }

        /// <summary>
        /// Puts voltage, frequency and (with the advanced option) function of every output into list
        /// mode, stepping automatically.
        /// </summary>
        public void ProgramTransientListmode()
        {
            communicationService.Write("trig:tran:source imm;:list:step auto");
            communicationService.Write("inst:coup all");
            communicationService.Write("volt:mode list;:volt:slew:mode list");
            if (DeviceContext.Instance.SteadyState.VoltageMode.Value != VoltageMode.Dc)
            {
                communicationService.Write("freq:mode list;:freq:slew:mode list");
                if (DeviceContext.Instance.SteadyState.IsAdvOptFeatEnabled)
                {
                    communicationService.Write("func:mode list");
                }
            }
        }

        /// <summary>
        /// Sets the list end mode and the TTL trigger output for the run.
        /// </summary>
        public void ProgramSourceTrigger(TransientOptions transientOptions)
        {
            communicationService.Write(transientOptions.IsReturnToSteadyState ? "LIST:MODE EOT" : "LIST:MODE STOP");
            if (transientOptions.TriggerOption == TestStandardTriggerOptions.Enabled)
            {
                communicationService.Write("outp:ttlt:sour list");
                communicationService.Write("OUTP:TTLT:MODE TRIG");
                communicationService.Write("outp:ttlt:stat 1");
            }
            else
            {
                communicationService.Write("outp:ttlt:stat 0");
                communicationService.Write("outp:ttlt:sour bot");
            }
        }

        /// <summary>
        /// Returns every output to fixed mode after a run and restores the saved steady-state values.
        /// </summary>
        public void ProgramSourceToFixedMode()
        {
            communicationService.Write("inst:coup all");
            communicationService.Write("volt:mode fix;:volt:slew:mode fix");
            if (DeviceContext.Instance.SteadyState.VoltageMode.Value != VoltageMode.Dc)
            {
                communicationService.Write("freq:mode fix;:freq:slew:mode fix");
            }
            if (DeviceContext.Instance.SteadyState.IsAdvOptFeatEnabled)
            {
                communicationService.Write("func:mode fix");
            }
            communicationService.Write("LIST:MODE EOT");
            communicationService.Write("outp:ttlt:stat 0");
            communicationService.Write("outp:ttlt:sour bot");
            communicationService.Write("OUTP:TTLT:MODE FSTR");
            ReturnToSteadyStateSettings();
        }

        /// <summary>
        /// Keeps the steady-state voltage of each output and the frequency, to be restored after the
        /// list.
        /// </summary>
        public void SaveSteadyStateSettings()
        {
            var phases = DeviceContext.Instance.SteadyState.Phases.ToList();
            for (int i = 0; i < steadyStateVoltages.Length; i++)
            {
                steadyStateVoltages[i] = i < phases.Count ? phases[i].Voltage : steadyStateVoltages[0];
            }
            steadyStateFrequency = DeviceContext.Instance.SteadyState.Frequency.CurrentValue;
        }

        /// <summary>
        /// Writes back the voltages (per phase) and the frequency stored before the test.
        /// </summary>
        public void ReturnToSteadyStateSettings()
        {
            bool isDc = DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.Dc;
            string voltageCommand = isDc ? "volt:dc " : "volt:ac ";
            var phaseMode = DeviceContext.Instance.SteadyState.PhaseMode.Value;
            if (phaseMode == PhaseMode.Three || phaseMode == PhaseMode.Split)
            {
                communicationService.Write("inst:coup none");
                for (int iphase = 1; iphase <= 3; iphase = iphase + (phaseMode == PhaseMode.Split ? 2 : 1))
                {
                    communicationService.Write("inst:nsel " + iphase.ToString(CultureInfo.InvariantCulture) + ";:" + voltageCommand + steadyStateVoltages[iphase - 1].ToString(CultureInfo.InvariantCulture));
                }
            }
            else
            {
                communicationService.Write(voltageCommand + steadyStateVoltages[0].ToString(CultureInfo.InvariantCulture));
            }
            if (!isDc && steadyStateFrequency > 0)
            {
                communicationService.Write("freq " + steadyStateFrequency.ToString(CultureInfo.InvariantCulture));
            }
        }

        #endregion

        #region Waveforms of the revision

        /// <summary>
        /// Sends the waveforms of the revision's waveform list to the source. Each line of the list is
        /// a waveform name followed by its comma-separated points.
        /// </summary>
        public void DownloadWaveformsToDevice(string waveformsListFileName)
        {
            if (string.IsNullOrEmpty(waveformsListFileName) || viewModel.SelectedTestStandardRevision == null)
            {
                return;
            }
            string listFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, viewModel.SelectedTestStandardRevision.IniFolderPath, waveformsListFileName);
            if (!File.Exists(listFile))
            {
                controller.NotifyToStatusBar("Waveform list not found: " + waveformsListFileName);
                return;
            }
            try
            {
                DeviceContext.Instance.IsDeviceBusy = true;
                controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy");
                foreach (var line in File.ReadAllLines(listFile).Where(x => x.Trim().Length > 0))
                {
                    string waveformName = line.Split(',')[0].Trim().ToUpperInvariant();
                    string points = line.Substring(line.IndexOf(',') + 1).Trim();
                    communicationService.Write("trace:del " + waveformName);
                    communicationService.Write("trac:def " + waveformName);
                    communicationService.Write("trac:data " + waveformName + "," + points);
                }
                controller.NotifyToStatusBar("Waveforms downloaded from " + waveformsListFileName);
            }
            catch (Exception ex)
            {
                Logger.Log(ex, ex.Message);
            }
            finally
            {
                DeviceContext.Instance.IsDeviceBusy = false;
                controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy");
            }
        }

        #endregion

        #region EUT measurements

        /// <summary>
        /// Starts the acquisition at the first sample and reads the sampling interval (µs) the source
        /// uses.
        /// </summary>
        public void SetTriggerMeasurementOptions()
        {
            viewModel.MeasTriggerOption.Mode = TriggerMode.ACQON;
            viewModel.MeasTriggerOption.Offset = 0;
            viewModel.MeasTriggerOption.DataPoints = TestStandardConstants.IX_ACQ_BUFFER_SIZE;
            viewModel.MeasTriggerOption.BufferSize = TestStandardConstants.IX_ACQ_BUFFER_SIZE;
            communicationService.Write("sens:swe:offs:poin 0");
            var result = communicationService.Read("sens:swe:tint?");
            double samplingInterval = 0;
            if (result.IsOperationSuccessful && double.TryParse(result.DeviceValue, NumberStyles.Float, CultureInfo.InvariantCulture, out samplingInterval) && samplingInterval > 0)
            {
                viewModel.MeasTriggerOption.SamplingInterval = samplingInterval;
            }
        }

        /// <summary>
        /// Acquires one phase's waveform: the voltage call starts a new acquisition, the current call
        /// reads the current of the same acquisition.
        /// </summary>
        public void MeasureWaveformData(Phase phase, bool isVoltage, MeasTriggerOption measTriggerOption, PhaseSpecificChartData phaseSpecificChartData)
        {
            communicationService.Write("inst:nsel " + ((int)phase).ToString(CultureInfo.InvariantCulture));
            if (isVoltage)
            {
                communicationService.Write("init:acq");
                communicationService.Read("*opc?");
            }
            var result = communicationService.Read(isVoltage ? "fetc:arr:volt?" : "fetc:arr:curr?");
            if (!result.IsOperationSuccessful)
            {
                return;
            }
            var samples = ListValues(new StringBuilder(result.DeviceValue), string.Empty);
            FillChartData(phaseSpecificChartData, isVoltage, measTriggerOption, samples);
        }

        /// <summary>
        /// Without a live source, a sine of the steady-state voltage (and a current lagging it by 30°)
        /// stands for the acquired waveform, four cycles over the data points (the sampling interval, in µs,
        /// set to match).
        /// </summary>
        public void SimulateWaveform(PhaseSpecificChartData phaseSpecificChartData, bool isVoltage, MeasTriggerOption measTriggerOption)
        {
            int dataPoints = Math.Max(1, (int)measTriggerOption.DataPoints);
            double frequency = DeviceContext.Instance.SteadyState.Frequency.CurrentValue;
            if (frequency <= 0)
            {
                frequency = 400;
            }
            measTriggerOption.SamplingInterval = 4000000.0 / (frequency * dataPoints);
            double amplitude = isVoltage ? DeviceContext.Instance.SteadyState.Voltage.CurrentValue * Math.Sqrt(2.0) : Math.Sqrt(2.0);
            double shift = isVoltage ? 0 : -Math.PI / 6;
            var samples = new List<double>();
            for (int i = 0; i < dataPoints; i++)
            {
                double time = i * measTriggerOption.SamplingInterval / 1000000.0;
                samples.Add(amplitude * Math.Sin(2 * Math.PI * frequency * time + shift));
            }
            FillChartData(phaseSpecificChartData, isVoltage, measTriggerOption, samples);
        }

        private static void FillChartData(PhaseSpecificChartData phaseSpecificChartData, bool isVoltage, MeasTriggerOption measTriggerOption, List<double> samples)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                var chartData = isVoltage ? phaseSpecificChartData.ChartVoltData : phaseSpecificChartData.ChartCurrentData;
                chartData.Clear();
                for (int i = 0; i < samples.Count; i++)
                {
                    chartData.Add(new ChartItem<double, float> { Category = Math.Round(i * measTriggerOption.SamplingInterval, 4), Value = (float)samples[i] });
                }
                var range = isVoltage ? phaseSpecificChartData.VoltageRange : phaseSpecificChartData.CurrentRange;
                if (samples.Count > 0)
                {
                    range.Min = samples.Min();
                    range.Max = samples.Max();
                }
            });
        }

        /// <summary>
        /// Per-harmonic current limits (harmonics 2 to 40, % of the fundamental) of the revision:
        /// table 1 for single-phase and table 2 for polyphase equipment. The distortion limit is the
        /// root sum square of those limits.
        /// </summary>
        public void LoadDistortionLimits()
        {
            if (viewModel.SelectedTestStandardRevision == null)
            {
                return;
            }
            try
            {
                var phaseMode = DeviceContext.Instance.SteadyState.PhaseMode.Value;
                int tableNo = (phaseMode == PhaseMode.Three || phaseMode == PhaseMode.Split) ? 2 : 1;
                harmonicLimits = viewModel.SelectedTestStandardRevision.GetDistortionLimits(tableNo);
                double distortionLimit = Math.Round(Math.Sqrt(harmonicLimits.Sum(x => x * x)), 3);
                Application.Current.Dispatcher.Invoke(() => viewModel.DistortionLimit = distortionLimit);
            }
            catch (Exception ex)
            {
                harmonicLimits = new List<double>();
                Logger.Log(ex, ex.Message);
            }
        }

        /// <summary>
        /// Reads the current and voltage harmonic amplitudes of each measured phase (first value the
        /// fundamental).
        /// </summary>
        public void GetHormonicsFromDevice()
        {
            var currentHarmonics = new List<HarmnicsData>();
            var voltageHarmonics = new List<HarmnicsData>();
            var phaseMode = DeviceContext.Instance.SteadyState.PhaseMode.Value;
            var phases = new List<Phase>();
            if (phaseMode == PhaseMode.Three || phaseMode == PhaseMode.Split)
            {
                phases.AddRange(DeviceContext.Instance.SteadyState.Phases.Where(x => x.IsChecked).Select(x => x.Phase));
            }
            else
            {
                phases.Add(Phase.A);
            }
            foreach (var phase in phases)
            {
                if (!communicationService.Write("inst:nsel " + ((int)phase).ToString(CultureInfo.InvariantCulture)).IsOperationSuccessful)
                {
                    continue;
                }
                var currentResult = communicationService.Read("fetc:arr:curr:harm?");
                if (currentResult.IsOperationSuccessful)
                {
                    currentHarmonics.Add(new HarmnicsData { Phase = phase, Type = HarmonicsType.Current, Data = new ObservableCollection<double>(ListValues(new StringBuilder(currentResult.DeviceValue), string.Empty)) });
                }
                var voltageResult = communicationService.Read("fetc:arr:volt:harm?");
                if (voltageResult.IsOperationSuccessful)
                {
                    voltageHarmonics.Add(new HarmnicsData { Phase = phase, Type = HarmonicsType.Voltage, Data = new ObservableCollection<double>(ListValues(new StringBuilder(voltageResult.DeviceValue), string.Empty)) });
                }
            }
            Application.Current.Dispatcher.Invoke(() =>
            {
                viewModel.CurrentHarmnicsData = currentHarmonics;
                viewModel.VoltageHarmnicsData = voltageHarmonics;
            });
        }

        /// <summary>
        /// Builds each phase's current spectrum (harmonics 2 to MAX_HARMS) with its limit and pass/fail
        /// result, and shows the selected phase.
        /// </summary>
        public void DisplayCurrentSpectrum()
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                viewModel.PhaseSpecificCurrentSpectrum.Clear();
                if (viewModel.CurrentHarmnicsData == null)
                {
                    return;
                }
                foreach (var harmonics in viewModel.CurrentHarmnicsData)
                {
                    var spectrum = new PhaseSpecificCurrentSpectrum { Phase = harmonics.Phase };
                    var voltage = viewModel.VoltageHarmnicsData == null ? null : viewModel.VoltageHarmnicsData.FirstOrDefault(x => x.Phase == harmonics.Phase);
                    double fundamental = harmonics.Data.Count > 0 ? harmonics.Data[0] : 0;
                    for (int order = 2; order <= Math.Min(MAX_HARMS, harmonics.Data.Count); order++)
                    {
                        double amplitude = harmonics.Data[order - 1];
                        double percentage = fundamental > 0 ? amplitude * 100 / fundamental : 0;
                        var data = new CurrentSpectrumData
                        {
                            Frequency = order * viewModel.Frequency,
                            CurrentHarmonics = amplitude,
                            VoltageHarmonics = voltage != null && voltage.Data.Count >= order ? voltage.Data[order - 1] : 0,
                            CurrentPercentage = percentage
                        };
                        if (order - 2 < harmonicLimits.Count)
                        {
                            data.Limit = harmonicLimits[order - 2];
                            data.RevisedLimit = harmonicLimits[order - 2] * fundamental / 100;
                            data.Result = percentage <= data.Limit ? "Pass" : "Fail";
                        }
                        spectrum.CurrentSpectrumData.Add(data);
                    }
                    viewModel.PhaseSpecificCurrentSpectrum.Add(spectrum);
                }
                var selectedPhase = viewModel.SelectedSpectrumPhase != null ? viewModel.SelectedSpectrumPhase.Value : Phase.A;
                viewModel.SelectedPhaseToCurrentSpectrum = viewModel.PhaseSpecificCurrentSpectrum.FirstOrDefault(x => x.Phase == selectedPhase) ?? viewModel.PhaseSpecificCurrentSpectrum.FirstOrDefault();
            });
        }

        /// <summary>
        /// Bars of the harmonic graph: harmonics 2 onwards of one phase (the first value is the
        /// fundamental).
        /// </summary>
        public void HarmonicGraphData(double[] harmonicsData)
        {
            viewModel.CurrentHarmonicGraphData.Clear();
            for (int i = 1; i < harmonicsData.Length && i < MAX_HARMS; i++)
            {
                viewModel.CurrentHarmonicGraphData.Add(new HarmonicGraph { Harmonic = (i + 1).ToString(CultureInfo.InvariantCulture), Amplitude = harmonicsData[i] });
            }
        }

        /// <summary>
        /// Renders a chart panel into an image for the report.
        /// </summary>
        public System.Drawing.Image GetWaveFormImage(FrameworkElement panel, int width, int height)
        {
            var bitmap = new RenderTargetBitmap(Math.Max(1, width), Math.Max(1, height), 96, 96, PixelFormats.Pbgra32);
            bitmap.Render(panel);
            var encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(bitmap));
            var stream = new MemoryStream();
            encoder.Save(stream);
            stream.Position = 0;
            return System.Drawing.Image.FromStream(stream);
        }

        #endregion
    }
}
