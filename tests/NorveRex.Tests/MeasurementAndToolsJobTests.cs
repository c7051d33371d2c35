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
    /// The measurement jobs (standard measurements, harmonic analysis and limits, waveform display, watt-hour) as
    /// their controllers read the device through the communication service, and the files they save and read. The
    /// controllers hold WPF views and can't load under Mono, so the tests send what their code sends and use their
    /// view models and file types.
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
        public void MeasurementsReadWhatTheSetOutputGivesIntoTheSimulatedLoadAndWattHoursGrow()
        {
            SimulateRange("SEQUOIA");
            service.Write("volt 120;:freq 60;:inst:nsel 2;:volt 100");

            double offVoltage = Number(service.Read("inst:nsel 1;:meas:volt:ac?"));
            service.Write("outp 1;:whm:stat 1;:inst:coup none");
            double[] voltage = new[] { 1, 2 }.Select(phase => Number(service.Read("inst:nsel " + phase + ";:fetc:volt:ac?"))).ToArray();
            double current = Number(service.Read("inst:nsel 1;:fetc:curr:ac?"));
            List<double> harmonics = service.Read("fetc:arr:volt:harm?").DeviceValue.Split(',').Select(x => double.Parse(x, CultureInfo.InvariantCulture)).ToList();
            double peak = service.Read("fetc:arr:volt?").DeviceValue.Split(',').Max(x => double.Parse(x, CultureInfo.InvariantCulture));
            double firstEnergy = Number(service.Read("whm:who?"));
            System.Threading.Thread.Sleep(50);
            double secondEnergy = Number(service.Read("whm:who?"));
            string[] elapsed = service.Read("whm:etim?").DeviceValue.Split(',');

            Assert.Equal(0, offVoltage);
            Assert.Equal(new double[] { 120, 100 }, voltage);
            Assert.Equal(60, Number(service.Read("fetc:freq?")));
            Assert.Equal(120 / PowerSeries.Services.CommunicationService.SimulationChannel.LoadResistance, current);
            Assert.Equal(120 * current, Number(service.Read("fetc:pow:ac?")), 6);
            Assert.Equal(1, Number(service.Read("fetc:pow:ac:pfac?")));
            Assert.Equal(120, harmonics[0]);
            Assert.All(harmonics.Skip(1), x => Assert.Equal(0, x));
            Assert.Equal(120 * Math.Sqrt(2), peak, 0);
            Assert.True(secondEnergy > firstEnergy && firstEnergy >= 0);
            Assert.Equal(4, elapsed.Length);
            Assert.Equal("1", service.Read("outp?").DeviceValue);
            service.Write("outp 0");
            Assert.Equal("0", service.Read("outp?").DeviceValue);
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
    }
}
