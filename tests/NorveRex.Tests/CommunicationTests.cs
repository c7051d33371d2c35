/*
 * Drives DeviceCommunicationService end to end. Each test either connects over TCP/IP to a
 * PowerSourceStandIn on the loopback address or switches to simulation. It then checks the results
 * along with the requests, responses, lost-connection messages and model changes that the
 * service's events recorded. The constructor subscribes to the events and sets a 2000 ms
 * connection timeout, and Dispose disconnects and stops any device, so each test starts with a
 * fresh service. The collection attribute keeps these tests from running alongside the others in
 * that collection, which share DeviceDescriptionController's static current model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using PowerSeries.Communication.Contracts;
using PowerSeries.Communication.Contracts.Entities;
using PowerSeries.Communication.Contracts.Exceptions;
using PowerSeries.DeviceDescription.Entities;
using PowerSeries.Services;
using PowerSeries.Services.DeviceConfigurationService;
using PowerSource;
using Xunit;

namespace NorveRex.Tests
{
    /// <summary>
    /// Device communication as the application controller drives it: over TCP/IP to the stand-in
    /// power source on 127.0.0.1, and in simulation.
    /// </summary>
    [Collection("DeviceDescriptionController")]
    public class CommunicationTests : IDisposable
    {
        private readonly DeviceCommunicationService service = new DeviceCommunicationService();
        private readonly List<string> requests = new List<string>();
        private readonly List<string> responses = new List<string>();
        private readonly List<string> lostMessages = new List<string>();
        private readonly List<DeviceModel> modelChanges = new List<DeviceModel>();
        /// <summary>
        /// This is set only by ConnectToStandIn and stays null in tests that never start a device,
        /// which is why Dispose checks it.
        /// </summary>
        private PowerSourceStandIn device;

        public CommunicationTests()
        {
            service.OnRequestToDevice += request => requests.Add(request);
            service.OnResonseFromDevice += response => responses.Add(response);
            service.OnCommunicationLost += message => lostMessages.Add(message);
            service.OnDeviceModelChanged += model => modelChanges.Add(model);
            service.SetConnectionTimeout(2000);
        }

        public void Dispose()
        {
            service.Disconnect();
            if (device != null)
            {
                device.Dispose();
            }
        }

        /// <summary>
        /// A model that has a device description.
        /// </summary>
        private static DeviceModelBase DescribedModel()
        {
            // Returns the first supported model of the first product range in the loaded
            // description.
            return DeviceDescriptionProvider.GetsDeviceCore().DeviceProductRanges.SelectMany(x => x.SupportedDeviceModels).First();
        }

        private DeviceIdentificationInfo ConnectToStandIn(string model)
        {
            device = new PowerSourceStandIn(model, 0, 0);
            device.Start();
            // The connection goes to the device's ScpiPort, starting from an empty identification
            // that Connect fills in and returns.
            return service.Connect(new TcpIpConnectionSettings { Address = IPAddress.Loopback, PortNo = device.ScpiPort }, new DeviceIdentificationInfo());
        }

        [Fact]
        public void ConnectOverTcpIpSelectsTheModelTheDeviceNamesAndReadsBackWhatIsWritten()
        {
            // Not the first model of its range: the connection selects the model *IDN? names.
            string model = DeviceDescriptionProvider.GetsDeviceCore().DeviceProductRanges.First(x => x.SupportedDeviceModels.Count > 1).SupportedDeviceModels[1].Name;

            DeviceIdentificationInfo info = ConnectToStandIn(model);
            SimpleOperationResult written = service.Write("volt 115.5");
            ReadOperationResult read = service.Read("volt?");

            Assert.Equal(model, info.Model);
            Assert.Equal(model, DeviceDescriptionController.GetCurrentDeviceModel().Name);
            Assert.Equal("TCPIP0::127.0.0.1::" + device.ScpiPort + "::SOCKET", info.DeviceConnectionString);
            Assert.False(service.IsSimulationMode);
            Assert.Equal(DeviceDescriptionController.GetCurrentDeviceModel(), modelChanges.Single());
            Assert.True(written.IsOperationSuccessful);
            Assert.True(read.IsOperationSuccessful);
            Assert.Equal("115.5", read.DeviceValue);
            // Connect sends *IDN? before the test's own commands, and its answer is what selects
            // the model.
            Assert.Equal(new[] { "*IDN?", "volt 115.5", "volt?" }, requests);
            Assert.Equal("115.5", responses.Last());
        }

        [Fact]
        public void ConnectToAModelWithoutDescriptionFailsAndStaysInSimulation()
        {
            // For a model without a description, Connect throws with that model name, leaves the
            // service in simulation and raises no model change.
            var exception = Assert.Throws<DeviceModelNotSupportedException>(() => ConnectToStandIn("QX-NODESCRIPTION"));

            Assert.Equal("QX-NODESCRIPTION", exception.Model);
            Assert.True(service.IsSimulationMode);
            Assert.Empty(modelChanges);
        }

        [Fact]
        public void RefusedConnectionThrowsDeviceConnectionException()
        {
            // Binding to port 0 and then stopping the listener yields a loopback port that nothing
            // listens on, so the connection attempt is refused.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int closedPort = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            // Identification info may be null here, because the test only expects the connection
            // to fail.
            Assert.Throws<DeviceConnectionException>(() => service.Connect(new TcpIpConnectionSettings { Address = IPAddress.Loopback, PortNo = closedPort }, null));
            Assert.True(service.IsSimulationMode);
        }

        [Fact]
        public void DroppedLinkRaisesCommunicationLostAndFallsBackToSimulation()
        {
            ConnectToStandIn(DescribedModel().Name);

            // Stopping the device after connecting makes the next read fail on a socket the far
            // side has closed.
            device.Dispose();
            ReadOperationResult read = service.Read("volt?");

            Assert.False(read.IsOperationSuccessful);
            // A single lost link raises exactly one lost message, logs an error response, and
            // switches to simulation while keeping the model that was connected.
            Assert.Single(lostMessages);
            Assert.StartsWith("ErrorMessage", responses.Last());
            Assert.True(service.IsSimulationMode);
            Assert.Equal("SIMULATION", service.GetDeviceHardwareInterfaceName());
            Assert.Equal(DescribedModel().Name, DeviceDescriptionController.GetCurrentDeviceModel().Name);
        }

        [Fact]
        public void SimulationAnswersFromTheDescriptionAndKeepsWhatIsWritten()
        {
            // Simulation answers from the current model's description, so the model is chosen
            // before switching.
            DeviceDescriptionController.SetDeviceModelByModelName(DescribedModel().Name);
            DeviceSetting voltage = DeviceDescriptionController.GetSteadyStateSettings().First(x => x.ID == DeviceSettingIDInConfigFile.VOLTAGE.ToString());
            string query = voltage.DeviceCommunicationSettings[0].ScpiQueryCommand;
            service.SetToSimulation();

            string write = voltage.DeviceCommunicationSettings[0].ScpiWriteCommand;
            ReadOperationResult initial = service.Read(query);
            ReadOperationResult maximum = service.Read(query + "max");
            // inst:nsel chooses the phase that the following write applies to, here phase 1 and
            // then phase 2.
            service.Write("inst:nsel 1;:" + write + " 10");
            service.Write("inst:nsel 2;:" + write + " 12.5");
            ReadOperationResult perPhase = service.Read(query + "all");
            ReadOperationResult firstPhase = service.Read("inst:nsel 1;:" + query);
            // Commands joined by ";:" each take effect: MAX for the slew reads back as 9.9E+37,
            // and ON reads back as 1.
            service.Write("list:freq:slew 5,MAX;:reg:stat ON");

            Assert.True(service.IsSimulationMode);
            Assert.Equal(voltage.DefaultValue, initial.DeviceValue);
            Assert.Equal(voltage.MaxValue, maximum.DeviceValue);
            // The "all" query lists three phase values, and the third reads back as 12.5 like
            // phase 2.
            Assert.Equal("10,12.5,12.5", perPhase.DeviceValue);
            Assert.Equal("10", firstPhase.DeviceValue);
            Assert.Equal("5,9.9E+37", service.Read("list:freq:slew?").DeviceValue);
            Assert.Equal("1", service.Read("reg:stat?").DeviceValue);
        }
    }
}
