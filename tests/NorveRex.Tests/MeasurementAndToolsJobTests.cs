using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using NorveRex.PresentationEntities;
using NorveRex.Views;
using NorveRex.Views.Harmonics.Analysis.Entities;
using NorveRex.Views.TestStandards.Entities;
using NorveRex.Views.WaveForm.Entities;
using PowerSeries.Communication.Contracts.Exceptions;
using PowerSeries.Core.Mvvm;
using PowerSeries.Core.Mvvm.Extensions;
using PowerSeries.DeviceDescription.Entities;
using PowerSeries.Services;
using PowerSeries.Services.DeviceConfigurationService;
using Xunit;

namespace NorveRex.Tests
{
    /// <summary>
    /// The measurement and tool jobs (standard measurements, harmonic analysis and limits, waveform display,
    /// watt-hour, regenerate, impedance, fault monitor, self-test) as their controllers drive the device through
    /// the communication service, and the files they save and read. The controllers hold WPF views and can't
    /// load under Mono, so the tests send what their code sends and use their view models and file types.
    /// </summary>
    [Collection("DeviceDescriptionController")]
    public class MeasurementAndToolsJobTests : IDisposable
    {
        private readonly DeviceCommunicationService service = new DeviceCommunicationService();
        private readonly string folder = Path.Combine(Path.GetTempPath(), "j10-" + Guid.NewGuid().ToString("N"));

        public MeasurementAndToolsJobTests()
        {
            service.SetConnectionTimeout(2000);
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            service.Disconnect();
            Directory.Delete(folder, true);
        }

        private static DeviceModelBase ModelOfRange(string productRangeId)
        {
            return DeviceDescriptionProvider.GetsDeviceCore().DeviceProductRanges.SelectMany(x => x.SupportedDeviceModels).First(x => x.ProductRangeID == productRangeId);
        }

        private void SimulateRange(string productRangeId)
        {
            DeviceDescriptionController.SetDeviceModelByModelName(ModelOfRange(productRangeId).Name);
            service.SetToSimulation();
        }

        private static double Number(ReadOperationResult result)
        {
            Assert.True(result.IsOperationSuccessful, result.ErrorMessage);
            return Convert.ToDouble(result.DeviceValue, CultureInfo.InvariantCulture);
        }

        [Fact]
        public void StandardMeasurementsFetchEveryReadingOfEachCheckedPhaseAsANumber()
        {
            SimulateRange("SEQUOIA");
            MeasurementsViewModel viewModel = new MeasurementsViewModel();

            double frequency = Number(service.Read("meas:freq?"));
            Assert.True(service.Write("init:acq").IsOperationSuccessful);
            foreach (OptionItem<Phase> phase in viewModel.Phases)
            {
                service.Write("inst:nsel " + ((int)phase.Value).ToString(CultureInfo.InvariantCulture));
                foreach (string reading in new[] { "volt:ac?", "curr:ac?", "curr:dc?", "phas?", "pow:ac?", "pow:reac?", "pow:app?", "pow:ac:pfac?", "curr:ampl:max?", "curr:cres?", "volt:dc?" })
                {
                    double value;
                    Assert.True(double.TryParse(service.Read("fetc:" + reading).DeviceValue, NumberStyles.Float, CultureInfo.InvariantCulture, out value), reading);
                }
            }
            service.Write("abort");

            Assert.Equal(0, frequency);
            Assert.Equal(new[] { 1, 2, 3 }, viewModel.Phases.Select(x => (int)x.Value));
            Assert.Equal("CSV File", viewModel.FileFormats.Single(x => x.IsChecked).Text);
            Assert.Equal("OverWrite", viewModel.FileWritingModes.Single(x => x.IsChecked).Text);
        }

        [Fact]
        public void HarmonicAnalysisFileKeepsThePhaseHarmonicsAndTheirOddAndEvenRows()
        {
            PhaseSpecificHarmonics harmonics = new PhaseSpecificHarmonics { Phase = Phase.B, VoltageTHD = 2.5, VoltageHarmonicDeviceResponse = new List<double> { 230, 4.6, 2.3 } };
            string file = Path.Combine(folder, "harmonics.xml");

            ObjectXMLSerializer<HarmonicAnalysisDataToSave>.Save(new HarmonicAnalysisDataToSave { Title = "Harmonics", Phase = Phase.B, HarmonicsData = harmonics }, file);
            HarmonicAnalysisDataToSave opened = ObjectXMLSerializer<HarmonicAnalysisDataToSave>.Load(file, SerializedFormat.Xml);

            Assert.Equal(Phase.B, opened.HarmonicsData.Phase);
            Assert.Equal(2.5, opened.HarmonicsData.VoltageTHD);
            Assert.Equal(new List<double> { 230, 4.6, 2.3 }, opened.HarmonicsData.VoltageHarmonicDeviceResponse);
            Assert.Equal(
                new[] { HarmonicNoType.Odd, HarmonicNoType.Even, HarmonicNoType.Odd },
                new[] { "Fund", "2", "3" }.Select(x => new HarmonicDeviceData { HarmonicNo = x }.HarmonicNoType).ToArray());
        }

        [Fact]
        public void WaveformFileKeepsEachPhaseWaveform()
        {
            PhaseSpecificChartData waveform = new PhaseSpecificChartData { Phase = Phase.C };
            waveform.ChartVoltData.Add(new ChartItem<double, float> { Category = 0.5, Value = 162.6f });
            string file = Path.Combine(folder, "waveform.xml");

            ObjectXMLSerializer<List<WaveformDataToSave>>.Save(new List<WaveformDataToSave> { new WaveformDataToSave { Title = "Waveform", Phase = Phase.C, WaveFormData = waveform } }, file);
            WaveformDataToSave opened = ObjectXMLSerializer<List<WaveformDataToSave>>.Load(file, SerializedFormat.Xml).Single();

            Assert.Equal(Phase.C, opened.Phase);
            Assert.Equal(162.6f, opened.WaveFormData.ChartVoltData.Single().Value);
        }

        [Fact]
        public void HarmonicLimitsOfferTheShippedLimitTablesAndKeepTheirResultsInHtdFiles()
        {
            // The view model lists TestLibrary\IEC32 beside its assembly, which xunit may have shadow-copied.
            string shipped = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TestLibrary", "IEC32");
            string beside = Path.Combine(Path.GetDirectoryName(typeof(HarmonicLimitsViewModel).Assembly.Location), "TestLibrary", "IEC32");
            Directory.CreateDirectory(beside);
            foreach (string table in Directory.GetFiles(shipped, "*.hlm"))
            {
                File.Copy(table, Path.Combine(beside, Path.GetFileName(table)), true);
            }

            HarmonicLimitsViewModel viewModel = new HarmonicLimitsViewModel();

            Assert.Equal(new[] { "IEC32_ClassA.hlm", "IEC32_ClassD_Steady.hlm" }, viewModel.TestLimitCollectionFile.Select(x => x.Text).OrderBy(x => x));
            foreach (OptionItem table in viewModel.TestLimitCollectionFile)
            {
                // As the acquisition reads it: two header lines, then "Sno,Type,Value" rows; more than one must load.
                List<HlmDataoptions> limits = File.ReadAllLines(Path.Combine(shipped, table.Text)).Skip(2).Where(x => x.Length > 0).Select(x => x.Split(','))
                    .Select(x => new HlmDataoptions { Sno = int.Parse(x[0], CultureInfo.InvariantCulture), Type = int.Parse(x[1], CultureInfo.InvariantCulture), Value = double.Parse(x[2], CultureInfo.InvariantCulture) }).ToList();
                Assert.True(limits.Count > 1, table.Text);
                Assert.All(limits, x => Assert.True(x.Sno >= 2 && x.Sno < 40 && x.Value > 0));
                Assert.Equal(table.Text.ToLowerInvariant().Contains("iec32_classd_steady") ? 3 : 1, limits.Select(x => x.Type).Distinct().Single());
            }

            IEC32Model model = new IEC32Model { SelectedTestFile = viewModel.TestLimitCollectionFile.First(x => x.Text == "IEC32_ClassA.hlm"), HarmonicsDataCollectionA = new ObservableCollectionEx<HarmonicsData> { new HarmonicsData { Frequency = 150, Actual = 0.5, Limit = "2.3", PerLimit = "21.7", Compare = "PASS" } } };
            string file = Path.Combine(folder, "result.htd");
            ObjectXMLSerializer<IEC32Model>.Save(model, file);
            IEC32Model opened = ObjectXMLSerializer<IEC32Model>.Load(file, SerializedFormat.Document);

            Assert.Equal("IEC32_ClassA.hlm", opened.SelectedTestFile.Text);
            HarmonicsData row = opened.HarmonicsDataCollectionA.Single();
            Assert.Equal(150, row.Frequency);
            Assert.Equal("PASS", row.Compare);
        }

        [Fact]
        public void WattHourMeteringRunsOnTheDeviceAndAddsUpEachPhaseEnergy()
        {
            SimulateRange("SEQUOIA");
            WHMeasurementViewModel viewModel = new WHMeasurementViewModel();
            double[] energy = new double[3];

            service.Write("whm:stat 1");
            string running = service.Read("whm:stat?").DeviceValue;
            service.Write("inst:coup none");
            for (int tick = 0; tick < 2; tick++)
            {
                for (int i = 0; i < 3; i++)
                {
                    service.Write("inst:nsel " + (i + 1).ToString(CultureInfo.InvariantCulture));
                    energy[i] += Number(service.Read("whm:who?"));
                }
            }
            service.Write("whm:stat 0");

            Assert.Equal("1", running);
            Assert.Equal("0", service.Read("whm:stat?").DeviceValue);
            Assert.Equal(new double[3], energy);
            // The plot interval is TimeInterval * 15 ticks: the interval stays within 1..168 hours.
            viewModel.TimeInterval = 0;
            Assert.Equal(1, viewModel.TimeInterval);
            viewModel.TimeInterval = 200;
            Assert.Equal(168, viewModel.TimeInterval);
        }

        [Fact]
        public void RegenerateLimitsAreSetOnTheSelectedPhaseAndQueriedBack()
        {
            SimulateRange("SEQUOIA");
            ACRegenerateViewModel viewModel = new ACRegenerateViewModel();
            string describedOverVoltage = service.Read("REG:OVER:VOLT?").DeviceValue;
            viewModel.VoltCurrSet[1].Value = "300";
            viewModel.VoltCurrSet[2].Value = "12";

            service.Write("INST:NSEL " + viewModel.SePhases[1].Value);
            service.Write("REG:OVER:VOLT " + viewModel.VoltCurrSet[1].Value);
            service.Write("REG:CURR " + viewModel.VoltCurrSet[2].Value);
            service.Write("INST:NSEL " + (viewModel.QuPhases.IndexOf(viewModel.QuPhases[1]) + 1));

            Assert.Equal("310", describedOverVoltage);
            Assert.Equal("300", service.Read("REG:OVER:VOLT?").DeviceValue);
            Assert.Equal("12", service.Read("REG:CURR?").DeviceValue);
        }

        [Fact]
        public void ImpedanceStartsFromTheZeroCalibrationAndProgramsEachPhaseInMilliohms()
        {
            SimulateRange("MX");
            Assert.Contains(DeviceDescriptionController.GetDeviceOptions(), x => x.ID == "ImpedanceSimulator");

            double resistiveMin = Number(service.Read("cal:imp:real:zero?")) / 1000;
            double inductiveMin = Number(service.Read("cal:imp:reac:zero?")) / 1000;
            service.Write("outp:imp:stat on");
            service.Write("inst:coup none");
            service.Write("inst:nsel 1;:outp:imp:real " + (1000 * resistiveMin).ToString(CultureInfo.InvariantCulture));
            service.Write("inst:nsel 3;:outp:imp:reac " + (1000 * inductiveMin).ToString(CultureInfo.InvariantCulture));

            Assert.Equal(0.01, resistiveMin);
            Assert.Equal(0.01, inductiveMin);
            Assert.Equal("on", service.Read("outp:imp:stat?").DeviceValue);
            Assert.Equal("10", service.Read("inst:nsel 1;:outp:imp:real?").DeviceValue);
            Assert.Equal("10", service.Read("inst:nsel 3;:outp:imp:reac?").DeviceValue);
        }

        [Fact]
        public void FaultMonitorReadsTheModuleRegisters()
        {
            SimulateRange("RS");

            Assert.True(service.Write("SYST:FMON:INIT").IsOperationSuccessful);
            service.Write("SYST:FAUL:CLE");
            string[] found = service.Read("SYST:FMON:SUMM?").DeviceValue.Split(',');
            string[] faults = service.Read("SYST:FAUL:SUMM?").DeviceValue.Split(',');
            string master = service.Read("SYST:FAUL:STAT?0").DeviceValue;

            // Four bytes, modules 32..25 first: the master (module 1) is bit 0 of the last byte.
            Assert.Equal(4, found.Length);
            Assert.Equal('1', Convert.ToString(Convert.ToInt32(found[3], CultureInfo.InvariantCulture), 2).PadLeft(8, '0')[7]);
            Assert.All(faults, x => Assert.Equal(0, Convert.ToInt32(x, CultureInfo.InvariantCulture)));
            Assert.Equal(0, Convert.ToInt32(master, CultureInfo.InvariantCulture));
        }

        [Fact]
        public void SelfTestIdentifiesTheDeviceAndPassesOnAZeroResultWithTheLongerTimeout()
        {
            SimulateRange("SEQUOIA");
            foreach (string command in new[] { "*cls", "outp 0", "inst:coup all", "volt:alc on" })
            {
                Assert.True(service.Write(command).IsOperationSuccessful, command);
            }

            string identity = service.Read("*IDN?").DeviceValue;
            int timeout = service.GetConnectionTimeout();
            service.SetConnectionTimeout(10000);
            ReadOperationResult result = service.Read("*tst?");
            service.SetConnectionTimeout(timeout);
            double selfTestValue;

            Assert.False(string.IsNullOrEmpty(identity));
            Assert.True(result.IsOperationSuccessful);
            Assert.True(double.TryParse(result.DeviceValue, NumberStyles.Float, CultureInfo.InvariantCulture, out selfTestValue));
            Assert.Equal(0, selfTestValue);
            Assert.Equal(2000, service.GetConnectionTimeout());
            Assert.Equal("0", service.Read("outp?").DeviceValue);
        }
    }
}
