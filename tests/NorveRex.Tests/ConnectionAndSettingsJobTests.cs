using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.Serialization;
using LXIBrowser;
using NorveRex.Controller;
using NorveRex.PresentationEntities;
using PowerSeries.Common.Enums;
using PowerSeries.Communication.Contracts;
using PowerSeries.Communication.Contracts.Exceptions;
using PowerSeries.Core.Mvvm;
using PowerSeries.Core.Mvvm.Helpers;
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
        private readonly string folder = Path.Combine(Path.GetTempPath(), "NorveRexSettings" + Guid.NewGuid().ToString("N"));
        private PowerSourceStandIn device;

        public ConnectionAndSettingsJobTests()
        {
            service.SetConnectionTimeout(2000);
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            service.Disconnect();
            if (device != null)
            {
                device.Dispose();
            }
            Directory.Delete(folder, true);
        }

        private static string DescribedModelName()
        {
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
            var lan = new TcpIpConnectionSettings { IpAddress = "127.0.0.x", PortNo = 5025 };

            var exception = Assert.Throws<DeviceConnectionException>(() => service.Connect(lan.CovertToDomainEntity(), null));

            Assert.Equal("No IP address given", exception.Message);
            Assert.Null(lan.Address);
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
            browser.GotNewData += (source, data) => { found.Add(data); browser.lxi_browser_list.Add(data); };
            browser.ScanOn(IPAddress.Loopback);

            browser.ScanOn(IPAddress.Loopback);
            browser.ScanOn(null);
            device.Dispose();
            browser.lxi_browser_list.Clear();
            browser.ScanOn(IPAddress.Loopback);

            LXIBrowseData instrument = Assert.Single(found);
            Assert.Equal(IPAddress.Loopback, instrument.IPAddress);
            Assert.Contains(model, instrument.Description);
        }

        [Fact]
        public void DeviceReplyFieldsBecomeNumbersInTheirPlaces()
        {
            var controller = (ApplicationController)FormatterServices.GetUninitializedObject(typeof(ApplicationController));

            double[] numbers = controller.ConvertStringArrayToDoubleArray("1.5, 2,-2.5E-1,ERR".Split(','));

            Assert.Equal(new[] { 1.5, 2, -0.25, 0 }, numbers);
        }

        [Fact]
        public void SequoiaOperatingAndELoadModesParseFromTheirDeviceValues()
        {
            DeviceDescriptionController.SetDeviceModelByModelName("SQ000C1D1");
            var settings = DeviceDescriptionController.GetSteadyStateSettings();

            var operatingModes = settings.First(x => x.ID == DeviceSettingIDInConfigFile.OPERATING_MODE.ToString()).DeviceSettingEnumaration.AllowedValues;
            var eloadModes = settings.First(x => x.ID == DeviceSettingIDInConfigFile.LOAD_MODE.ToString()).DeviceSettingEnumaration.AllowedValues;

            Assert.Equal(new[] { OperatingMode.Source, OperatingMode.Grid, OperatingMode.ELoad }, operatingModes.Select(x => Utilities.ParseEnum<OperatingMode>(x.DeviceValue)).ToArray());
            Assert.Equal(new[] { ELoadMode.Current, ELoadMode.RLC, ELoadMode.Power }, eloadModes.Select(x => Utilities.ParseEnum<ELoadMode>(x.DeviceValue)).ToArray());
        }

        [Fact]
        public void SavedSteadyStateFileOpensWithTheValuesWrittenToTheDevice()
        {
            string file = Path.Combine(folder, "steadystate.xml");
            var saved = new SteadyState();
            saved.VoltageMode.Value = VoltageMode.ACDC;
            saved.PhaseMode.Value = PhaseMode.THREE;
            saved.OperatingMode.Value = OperatingMode.ELoad;
            saved.ELoadMode.Value = ELoadMode.RLC;
            saved.SenseMode.Value = SenseMode.EXT;
            saved.ClockSyncMode.Value = FrequencyMode.EXT;
            saved.VoltageRangeMode.Text = "300";
            saved.ProtectionMode.Text = "CVOL";
            saved.Frequency.CurrentValue = 400;
            saved.CurrentTripDelay = 0.5;
            saved.Phases.Add(new PhaseEntity { Phase = Phase.A, Voltage = 115, Current = 2.5, WaveformName = "SINE", DcOffset = 1.5 });
            saved.Phases.Add(new PhaseEntity { Phase = Phase.B, Voltage = 120, Current = 3, WaveformName = "CSIN", PhaseAngle = 240 });

            ObjectXMLSerializer<SteadyState>.Save(saved, file);
            SteadyState opened = ObjectXMLSerializer<SteadyState>.Load(file, SerializedFormat.Xml);

            Assert.Equal("ACDC", opened.VoltageMode.Value.ToDeviceString());
            Assert.Equal(PhaseMode.THREE, opened.PhaseMode.Value);
            Assert.Equal(OperatingMode.ELoad, opened.OperatingMode.Value);
            Assert.Equal(ELoadMode.RLC, opened.ELoadMode.Value);
            Assert.Equal("EXT", opened.SenseMode.Value.ToDeviceString());
            Assert.Equal("EXT", opened.ClockSyncMode.Value.ToDeviceString());
            Assert.Equal("300", opened.VoltageRangeMode.Text);
            Assert.Equal("CVOL", opened.ProtectionMode.Text);
            Assert.Equal(400, opened.Frequency.CurrentValue);
            Assert.Equal(0.5, opened.CurrentTripDelay);
            Assert.Equal(new[] { "A 115 2.5 SINE 0 1.5", "B 120 3 CSIN 240 0" },
                opened.Phases.Select(x => string.Join(" ", x.Phase, x.Voltage, x.Current, x.WaveformName, x.PhaseAngle, x.DcOffset)));
        }
    }
}
