using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using PowerSeries.Services;
using PowerSeries.Services.DeviceConfigurationService;
using Xunit;

namespace NorveRex.Tests
{
    /// <summary>
    /// What simulation answers to the queries of the measurement, waveform, watt-hour, sync, calibration report and
    /// transient list jobs, parsed as those jobs parse them.
    /// </summary>
    [Collection("DeviceDescriptionController")]
    public class SimulationAnswerTests : IDisposable
    {
        private readonly DeviceCommunicationService service = new DeviceCommunicationService();

        public SimulationAnswerTests()
        {
            DeviceDescriptionController.SetDeviceModelByModelName(DeviceDescriptionProvider.GetsDeviceCore().DeviceProductRanges.SelectMany(x => x.SupportedDeviceModels).First().Name);
            service.SetToSimulation();
        }

        public void Dispose()
        {
            service.Disconnect();
        }

        private double Number(string query)
        {
            return Convert.ToDouble(service.Read(query).DeviceValue, CultureInfo.InvariantCulture);
        }

        [Fact]
        public void MeasurementsGiveThePhaseAngleTheSamplingIntervalAndWattHoursThatStayWhenTheMeterStops()
        {
            service.Write("source:mode ac;:volt 230;:freq 50;:outp 1;:inst:nsel 2;:phas 240;:whm:stat 1");
            Thread.Sleep(50);
            service.Write("outp 0");
            double energy = Number("whm:who?");
            service.Write("whm:stat 0;:outp 1;:volt 200");
            Thread.Sleep(20);

            Assert.Equal(240, Number("fetc:phas?"));
            Assert.Equal(0, Number("fetc:pow:reac?"));
            Assert.Equal(1e6 / (50 * 128), Number("sens:swe:tint?"), 6);
            Assert.True(energy > 0);
            Assert.Equal(energy, Number("whm:who?"));
            service.Write("source:mode dc");
            Assert.Equal(1, Number("fetc:volt:cres?"));
        }

        [Fact]
        public void SyncSettingsCalibrationConstantsAndFrequencySlewsReadBack()
        {
            string idle = service.Read("SOUR:SYNC:STAT?").DeviceValue;
            service.Write("SYNC:START;:sour:sync:volt 12;:list:freq:slew max,0.094,max;:cal:phase 1.5;:cal:phase -0.3,ext");

            Assert.Equal("IDLE", idle);
            Assert.Equal("SYNCED", service.Read("SOUR:SYNC:STAT?").DeviceValue);
            Assert.Equal(12, Number("sync:volt?"));
            Assert.Equal(0, Number("cal:meas:volt:amb:ac?"));
            Assert.Equal(new[] { 1.5, -0.3, 0 }, new[] { "cal:phase?", "cal:phase? ext", "cal:phase? sense" }.Select(Number));
            Assert.Equal(new[] { 9.9E+37, 0.094, 9.9E+37 }, service.Read("list:freq:slew?").DeviceValue.Split(',').Select(x => Convert.ToDouble(x, CultureInfo.InvariantCulture)));
        }
    }
}
