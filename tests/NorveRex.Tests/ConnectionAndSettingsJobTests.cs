using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using LXIBrowser;
using PowerSeries.Common.Enums;
using PowerSeries.Communication.Contracts.Exceptions;
using PowerSeries.DeviceDescription.Entities;
using PowerSeries.PresentationEntities.DeviceInterface;
using PowerSeries.Services;
using PowerSeries.Services.DeviceConfigurationService;
using PowerSource;
using Xunit;

namespace NorveRex.Tests
{
    /// <summary>
    /// Connecting (Device Interface, LXI scan) and the steady-state settings: what runs of them outside WPF, through the
    /// program's own classes, against the stand-in power source on 127.0.0.1 and in simulation.
    /// </summary>
    [Collection("DeviceDescriptionController")]
    public class ConnectionAndSettingsJobTests : IDisposable
    {
        private readonly DeviceCommunicationService service = new DeviceCommunicationService();
        /// <summary>
        /// Stays null unless a test calls StartStandIn, so Dispose checks it first.
        /// </summary>
        private PowerSourceStandIn device;

        public ConnectionAndSettingsJobTests()
        {
            service.SetConnectionTimeout(2000);
        }

        public void Dispose()
        {
            // Runs in every test, including those that never connected or whose connect threw.
            service.Disconnect();
            if (device != null)
            {
                device.Dispose();
            }
        }

        private static string DescribedModelName()
        {
            // Takes the first model of the first product range that lists any. First throws if no
            // range lists a model.
            return DeviceDescriptionProvider.GetsDeviceCore().DeviceProductRanges.SelectMany(x => x.SupportedDeviceModels).First().Name;
        }

        private void StartStandIn(string model)
        {
            device = new PowerSourceStandIn(model, 0, 0);
            device.Start();
        }

        [Fact]
        public void LanAddressThatIsNoIpAddressFailsTheConnectAndLeavesSimulation()
        {
            // "127.0.0.x" does not parse as an IP address, so the connect must fail before any
            // network traffic.
            var lan = new TcpIpConnectionSettings { IpAddress = "127.0.0.x", PortNo = 5025 };

            var exception = Assert.Throws<DeviceConnectionException>(() => service.Connect(lan.CovertToDomainEntity(), null));

            Assert.Equal("No IP address given", exception.Message);
            // A failed connect must leave the service in simulation mode.
            Assert.True(service.IsSimulationMode);
        }

        [Fact]
        public void GpibConnectWithoutABoardFailsAndLeavesSimulation()
        {
            var gpib = new IEEE488ConnectionSettings { PrimaryAddress = "5", BoardID = 0 };

            Assert.Throws<DeviceConnectionException>(() => service.Connect(gpib.CovertToDomainEntity(), null));

            Assert.True(service.IsSimulationMode);
        }

        [Fact]
        public void LxiScanFindsTheInstrumentOnceAndNothingWithoutAnAddressOrAnswer()
        {
            string model = DescribedModelName();
            StartStandIn(model);
            var browser = new VXIBrowser { PortmapperPort = device.PortmapperPort, Timeout = 300 };
            var found = new List<LXIBrowseData>();
            // The handler records each find and also adds it to the browser's own list, as a
            // caller would.
            browser.GotNewData += (source, data) => { found.Add(data); browser.lxi_browser_list.Add(data); };
            browser.ScanOn(IPAddress.Loopback);

            // Repeats the scan of the same address, then scans with no address; neither may report
            // the instrument again.
            browser.ScanOn(IPAddress.Loopback);
            browser.ScanOn(null);
            device.Dispose();
            browser.lxi_browser_list.Clear();
            browser.ScanOn(IPAddress.Loopback);

            // Single proves that exactly one of the four scans raised GotNewData.
            LXIBrowseData instrument = Assert.Single(found);
            Assert.Equal(IPAddress.Loopback, instrument.IPAddress);
            Assert.Contains(model, instrument.Description);
            // The read names its termination character as an XDR int, big-endian, as an instrument decodes it.
            Assert.Equal(new byte[] { 0, 0, 0, (byte)'\n' }, new VXI.DeviceReadParms { DeviceFlags = new VXI.DeviceFlags(), TerminationCharacter = (byte)'\n' }.GetBytes().Skip(20));
            // A denied reply (xid, REPLY, MSG_DENIED, AUTH_ERROR, auth status) has no verifier before its reject status.
            Assert.Equal(RPC.RejectStatus.AUTH_ERROR, new RPC.ReplyMessage(new byte[] { 0, 0, 0, 7, 0, 0, 0, 1, 0, 0, 0, 1, 0, 0, 0, 1, 0, 0, 0, 1 }, false).reject_stat);
        }

        [Fact]
        public void SequoiaOperatingAndELoadModesParseFromTheirDeviceValues()
        {
            // The controller is static, so the model must be set before the settings are read.
            DeviceDescriptionController.SetDeviceModelByModelName("SQ000C1D1");
            var settings = DeviceDescriptionController.GetSteadyStateSettings();

            var operatingModes = settings.First(x => x.ID == DeviceSettingIDInConfigFile.OPERATING_MODE.ToString()).DeviceSettingEnumaration.AllowedValues;
            var eloadModes = settings.First(x => x.ID == DeviceSettingIDInConfigFile.LOAD_MODE.ToString()).DeviceSettingEnumaration.AllowedValues;

            // Enum.Parse matches names as Utilities.ParseEnum does, without its fallback to the first value: a device value that names no mode fails.
            Assert.Equal(new[] { OperatingMode.Source, OperatingMode.Grid, OperatingMode.ELoad }, operatingModes.Select(x => (OperatingMode)Enum.Parse(typeof(OperatingMode), x.DeviceValue, true)).ToArray());
            // The expected arrays also fix the order in which the modes are listed.
            Assert.Equal(new[] { ELoadMode.Current, ELoadMode.RLC, ELoadMode.Power }, eloadModes.Select(x => (ELoadMode)Enum.Parse(typeof(ELoadMode), x.DeviceValue, true)).ToArray());
        }
    }
}
