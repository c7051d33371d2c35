/*
 * Selects a model of the SEQUOIA range, puts the communication service into simulation and sends
 * the query strings the measurement screens use. The test then checks the numbers that the
 * simulated output and load return. Number asserts that each read succeeded, with its ErrorMessage
 * as the failure text, before converting with the invariant culture. Each test gets its own
 * service, and Dispose disconnects it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using PowerSeries.Communication.Contracts.Exceptions;
using PowerSeries.DeviceDescription.Entities;
using PowerSeries.Services;
using PowerSeries.Services.DeviceConfigurationService;
using Xunit;

namespace NorveRex.Tests
{
    /// <summary>
    /// The measurement screens (standard measurements, harmonic analysis, waveform display) as their
    /// controllers read the device through the communication service. The controllers hold WPF views and can't load
    /// under Mono, so the test sends what their code sends.
    /// </summary>
    [Collection("DeviceDescriptionController")]
    public class MeasurementAndToolsJobTests : IDisposable
    {
        private readonly DeviceCommunicationService service = new DeviceCommunicationService();

        public MeasurementAndToolsJobTests()
        {
            service.SetConnectionTimeout(2000);
        }

        public void Dispose()
        {
            service.Disconnect();
        }

        private static DeviceModelBase ModelOfRange(string productRangeId)
        {
            // Takes the first model whose ProductRangeID matches; First throws if that range lists
            // none.
            return DeviceDescriptionProvider.GetsDeviceCore().DeviceProductRanges.SelectMany(x => x.SupportedDeviceModels).First(x => x.ProductRangeID == productRangeId);
        }

        private void SimulateRange(string productRangeId)
        {
            // The model is selected in the static controller first, and only then is the service
            // switched to simulation.
            DeviceDescriptionController.SetDeviceModelByModelName(ModelOfRange(productRangeId).Name);
            service.SetToSimulation();
        }

        private static double Number(ReadOperationResult result)
        {
            Assert.True(result.IsOperationSuccessful, result.ErrorMessage);
            return Convert.ToDouble(result.DeviceValue, CultureInfo.InvariantCulture);
        }

        [Fact]
        public void MeasurementsReadWhatTheSetOutputGivesIntoTheSimulatedLoad()
        {
            SimulateRange("SEQUOIA");
            // Sets phase 1 to 120 at 60 and phase 2 to 100; the ";:" separator joins several
            // commands in one write.
            service.Write("volt 120;:freq 60;:inst:nsel 2;:volt 100");

            // Read while the output is still off, so the measured AC voltage is 0.
            double offVoltage = Number(service.Read("inst:nsel 1;:meas:volt:ac?"));
            // Once the output is on and the phases are uncoupled, each phase reports its own
            // setting, 120 and 100.
            service.Write("outp 1;:inst:coup none");
            double[] voltage = new[] { 1, 2 }.Select(phase => Number(service.Read("inst:nsel " + phase + ";:fetc:volt:ac?"))).ToArray();
            double current = Number(service.Read("inst:nsel 1;:fetc:curr:ac?"));
            // Harmonic amplitudes come back comma-separated. A pure 120 sine gives 120 in the
            // first entry and 0 in all the rest.
            List<double> harmonics = service.Read("fetc:arr:volt:harm?").DeviceValue.Split(',').Select(x => double.Parse(x, CultureInfo.InvariantCulture)).ToList();
            double peak = service.Read("fetc:arr:volt?").DeviceValue.Split(',').Max(x => double.Parse(x, CultureInfo.InvariantCulture));

            Assert.Equal(0, offVoltage);
            Assert.Equal(new double[] { 120, 100 }, voltage);
            Assert.Equal(60, Number(service.Read("fetc:freq?")));
            // Current is 120 divided by the simulation's LoadResistance, and AC power is 120 times
            // that current, checked to six decimals.
            Assert.Equal(120 / PowerSeries.Services.CommunicationService.SimulationChannel.LoadResistance, current);
            Assert.Equal(120 * current, Number(service.Read("fetc:pow:ac?")), 6);
            Assert.Equal(1, Number(service.Read("fetc:pow:ac:pfac?")));
            Assert.Equal(120, harmonics[0]);
            Assert.All(harmonics.Skip(1), x => Assert.Equal(0, x));
            // The sampled trace peaks at 120 × √2 ≈ 169.7, checked to zero decimals.
            Assert.Equal(120 * Math.Sqrt(2), peak, 0);
        }
    }
}
