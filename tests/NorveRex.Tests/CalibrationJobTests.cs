using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using NorveRex.Views.Calibration;
using NorveRex.Views.Calibration.CalCheckOutput.Report;
using PowerSeries.Common.Enums;
using PowerSeries.Communication.Contracts.Exceptions;
using PowerSeries.Services;
using PowerSeries.Services.DeviceConfigurationService;
using Telerik.Reporting;
using Xunit;

namespace NorveRex.Tests
{
    /// <summary>
    /// Calibration (JOBS H). The calibration controllers hold their WPF views and can't load under
    /// Mono, so these tests follow the jobs through what they rest on: the HF calibration factor
    /// file, the source output check report's data, and the calibration SCPI sequence through the
    /// communication service in simulation.
    /// </summary>
    [Collection("DeviceDescriptionController")]
    public class CalibrationJobTests : IDisposable
    {
        private readonly DeviceCommunicationService service = new DeviceCommunicationService();

        public CalibrationJobTests()
        {
            service.SetConnectionTimeout(2000);
        }

        public void Dispose()
        {
            service.Disconnect();
        }

        [Fact]
        public void HighFrequencyOutputCalibrationReadsAFactorPerPhaseAndFrequencyFromTheShippedFile()
        {
            IniFile ini = new IniFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "HFVolt_CalFactors.ini"));

            // LoadCalFactorsFromIniFile: sections Voltage1..3, keys VF500..VF800, invariant numbers.
            double[,] factors = new double[3, 4];
            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    factors[i, j] = Convert.ToDouble(ini.IniReadValue("Voltage" + (i + 1), "VF" + (500 + j * 100)), CultureInfo.InvariantCulture);
                }
            }

            Assert.All(factors.Cast<double>(), factor => Assert.Equal(1d, factor));
        }

        [Fact]
        public void SourceOutputCheckReportBindsOnlyFieldsItsDataSourceHas()
        {
            CalCheckOutputReport report = new CalCheckOutputReport();
            List<ReportItemBase> items = Flatten(report).ToList();
            Table table = items.OfType<Table>().Single();
            List<ReportItemBase> tableItems = Flatten(table).Skip(1).ToList();

            IEnumerable<string> sourceFields = items.Except(tableItems).OfType<TextItemBase>().Select(x => x.Value)
                .Concat(table.Bindings.Select(x => x.Expression)).Where(IsField).Select(FieldName);
            IEnumerable<string> readingFields = tableItems.OfType<TextItemBase>().Select(x => x.Value).Where(IsField).Select(FieldName);

            Assert.Contains("CalibrationReadingReportCollection", sourceFields);
            Assert.All(sourceFields, field => Assert.NotNull(typeof(CalChkOutputReportSource).GetProperty(field)));
            Assert.Equal(6, readingFields.Count());
            Assert.All(readingFields, field => Assert.NotNull(typeof(CalibrationReading).GetProperty(field)));
        }

        [Fact]
        public void MeasurementCalibrationPointEndsItsPollAndReadsBackTheCoefficient()
        {
            DeviceDescriptionController.SetDeviceModelByModelName(DeviceDescriptionProvider.GetsDeviceCore().DeviceProductRanges.SelectMany(x => x.SupportedDeviceModels).First().Name);
            service.SetToSimulation();

            RunMeasurementCalibrationPoint();
        }

        /// <summary>
        /// What CalMeasurementViewController sends for the AC voltage full scale on phase B: the
        /// point, the password, the meter reading, then it polls the operation event register until
        /// it reads 1 and parses the coefficient the way the controller does.
        /// </summary>
        private void RunMeasurementCalibrationPoint()
        {
            service.Write("inst:coup none");
            service.Write("inst:nsel 2");
            service.Write("source:mode ac;volt:rang max;:volt 240.0;:freq 60");
            service.Write("cal:pass \"5000\"");
            service.Write("cal:meas:volt:amb:ac 239.87");
            ReadOperationResult poll = service.Read("stat:oper:even?");
            ReadOperationResult coefficient = service.Read("cal:meas:volt:amb:ac?");

            Assert.True(poll.IsOperationSuccessful);
            Assert.Equal("1", poll.DeviceValue.ToLowerInvariant());
            Assert.True(coefficient.IsOperationSuccessful);
            Assert.Equal(239.87, double.Parse(coefficient.DeviceValue.Split(',')[0], CultureInfo.InvariantCulture));
        }

        private static bool IsField(string value)
        {
            return value != null && value.StartsWith("=Fields.", StringComparison.Ordinal);
        }

        private static string FieldName(string value)
        {
            return value.Substring("=Fields.".Length);
        }

        private static IEnumerable<ReportItemBase> Flatten(ReportItemBase item)
        {
            return new[] { item }.Concat(item.Items.SelectMany(Flatten));
        }
    }
}
