/*
 * Checks what the simulation answers to the measurement, phase, watt-hour, sync and calibration
 * queries. The constructor selects the first described model and switches a new service to
 * simulation, and Dispose disconnects it. Number reads a query and converts its value with the
 * invariant culture; unlike the measurement tests, it doesn't check that the read succeeded.
 */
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
    /// What the simulation answers to the queries of the measurement, waveform, watt-hour, sync and calibration report
    /// jobs.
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
        public void MeasurementsGiveEachPhaseItsOwnAngleTheSamplingIntervalTheCrestFactorAndWattHoursThatStayWhenTheMeterStops()
        {
            // Sets phase 2 to 240 and starts the watt-hour meter with the output on; the sleep
            // lets energy build up before the output goes off.
            service.Write("source:mode ac;:volt 230;:freq 50;:outp 1;:inst:nsel 2;:phase 240;:whm:stat 1");
            Thread.Sleep(50);
            service.Write("outp 0");
            // Read after the output is off while the meter is still running.
            double energy = Number("whm:who?");
            // The meter is stopped before the output comes back on. The later equality check on
            // energy shows that the reading then stays fixed.
            service.Write("whm:stat 0;:outp 1;:volt 200");
            Thread.Sleep(20);

            Assert.Equal(240, Number("fetc:phas?"));
            Assert.Equal("0,240,0", service.Read("phase?all").DeviceValue);
            Assert.Equal(0, Number("fetc:pow:reac?"));
            // 1e6 / (50 × 128) = 156.25, for 50 at 128 samples a cycle.
            Assert.Equal(1e6 / (50 * 128), Number("sens:swe:tint?"), 6);
            Assert.True(energy > 0);
            Assert.Equal(energy, Number("whm:who?"));
            service.Write("source:mode acdc;:volt:ac 100;:volt:offs 50");
            // At 100 AC on a 50 offset the peak is 100√2 + 50 ≈ 191.42 and the RMS is √(100² +
            // 50²) ≈ 111.80, which gives a crest factor of about 1.712.
            Assert.Equal((Math.Sqrt(2) * 100 + 50) / Math.Sqrt(100 * 100 + 50 * 50), Number("fetc:volt:cres?"), 6);
        }

        [Fact]
        public void SyncSettingsAndEachPhasesCalibrationConstantsReadBack()
        {
            string idle = service.Read("SOUR:SYNC:STAT?").DeviceValue;
            service.Write("SYNC:START;:sour:sync:volt 12;:cal:phase 1.5;:cal:phase -0.3,ext");

            Assert.Equal("IDLE", idle);
            Assert.Equal("SYNCED", service.Read("SOUR:SYNC:STAT?").DeviceValue);
            Assert.Equal(12, Number("sync:volt?"));
            // The plain query and the ext query read back what was written to them; sense was
            // never written and reads 0.
            Assert.Equal(new[] { 1.5, -0.3, 0 }, new[] { "cal:phase?", "cal:phase? ext", "cal:phase? sense" }.Select(Number));
            // The constants are kept per phase, so phase 2 still reads 0.
            Assert.Equal(0, Number("inst:nsel 2;:cal:phase?"));
        }
    }
}
