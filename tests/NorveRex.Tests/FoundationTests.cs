using System;
using System.IO;
using System.Linq;
using NorveRex.PresentationEntities;
using PowerSeries.Common;
using PowerSeries.Common.Enums;
using PowerSeries.Core.Mvvm.Messanger;
using PowerSeries.Services.IniFileService;
using Xunit;

namespace NorveRex.Tests
{
    /// <summary>
    /// The foundations the jobs rest on: the INI files of the calibration factors and of the test library.
    /// </summary>
    public class FoundationTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "NorveRexFoundation" + Guid.NewGuid().ToString("N"));

        public FoundationTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// A phase-mode change reaches the screens registered for phase-mode messages, and not those registered for
        /// the voltage mode.
        /// </summary>
        [Fact]
        public void MessengerDeliversAMessageOnlyToReceiversOfItsType()
        {
            object recipient = new object();
            PhaseModeMessage received = null;
            int voltageModeCalls = 0;
            Messenger.Default.Register<PhaseModeMessage>(recipient, m => received = m);
            Messenger.Default.Register<SteadyStateVoltageModeMessage>(recipient, m => voltageModeCalls++);
            PhaseModeMessage message = new PhaseModeMessage();

            Messenger.Default.Send(message);

            Assert.Same(message, received);
            Assert.Equal(0, voltageModeCalls);
        }

        [Fact]
        public void IniFileValuesWrittenAreReadBackAndUpdatedInPlace()
        {
            string file = Path.Combine(folder, "HFVolt_CalFactors.ini");
            IniFile writer = new IniFile(file);
            writer.IniWriteValue("Voltage1", "VF500", "1.01");
            writer.IniWriteValue("Voltage2", "VF500", "0.98");
            writer.IniWriteValue("Voltage1", "VF600", "1.02");
            writer.IniWriteValue("Voltage1", "VF500", "1.05");

            IniFile reader = new IniFile(file);

            Assert.Equal("1.05", reader.IniReadValue("Voltage1", "VF500"));
            Assert.Equal("1.02", reader.IniReadValue("voltage1", "vf600"));
            Assert.Equal("0.98", reader.IniReadValue("Voltage2", "VF500"));
            Assert.Equal(string.Empty, reader.IniReadValue("Voltage3", "VF500"));
            Assert.Equal(new[] { "[Voltage1]", "VF500=1.05", "VF600=1.02", "[Voltage2]", "VF500=0.98" }, File.ReadAllLines(file));
        }

        [Fact]
        public void IniServiceFindsSectionsWithoutRegardToCaseAndKeepsQuotes()
        {
            string file = Path.Combine(folder, "Distortion_Limits.ini");
            File.WriteAllText(file, "; limits\r\n[TABLE_1]\r\nIHarmLimit_2=\"1.5\"\r\nIHarmLimit_3 = \"2\"\r\n");
            INIFileService ini = new INIFileService();

            ini.Load(file, INIFileService.Type.File);

            INIFileService.Section section = ini.GetSection("table_1");
            Assert.Equal(new[] { "IHarmLimit_2", "IHarmLimit_3" }, section.Select(k => k.Name));
            Assert.Equal("\"2\"", section.Single(k => k.Name == "IHarmLimit_3").Value);
            Assert.Null(ini.GetSection("TABLE_2"));
        }

        [Fact]
        public void TestLibraryProviderListsTestsAndReadsTheirSteps()
        {
            string file = Path.Combine(folder, "DO160_Structure_ACF115.ini");
            File.WriteAllLines(file, new[]
            {
                "[TEST_1]",
                "TestName=Normal Operating Conditions",
                "Subject=\"Voltage, Frequency\"",
                "SectionName=16.5.1.1",
                "TestLimit=Normal",
                "Comment=Steady state",
                "Step_1=400,MAX,115,MAX,sin,115,MAX,sin,115,MAX,sin,5,1,0,1,Nominal",
                "Step_2=,MAX,28,10,sin,0,MAX,sin,0,MAX,sin,2.5,3,1,0,DC step",
                "[TEST_2]",
                "TestName=Voltage Surge"
            });
            IniFileProviderForMil704Do160AbdBoeing787Test provider = new IniFileProviderForMil704Do160AbdBoeing787Test();

            var tests = provider.GetTestMetadata(file);
            var steps = provider.GetTestDataByTest(tests[0]);

            Assert.Equal(new[] { "Normal Operating Conditions", "Voltage Surge" }, tests.Select(t => t.TestName));
            Assert.Equal("Voltage, Frequency", tests[0].Subject);
            Assert.Equal("16.5.1.1", tests[0].SectionName);
            Assert.Empty(tests[0].TestData);
            Assert.Equal(2, steps.Count);
            Assert.Equal(400, steps[0].Frequency);
            Assert.Equal(115, steps[0].VoltageC);
            Assert.Equal("sin", steps[0].FunctionA);
            Assert.True(steps[0].IsTriggerPulseApplicable);
            Assert.Equal("Nominal", steps[0].Comment);
            Assert.True(steps[1].Frequency < 0);
            Assert.Equal("10", steps[1].VoltageSlewA);
            Assert.Equal(2.5, steps[1].DwellTime);
            Assert.Equal(3, steps[1].Repeat);
            Assert.Equal(1, steps[1].Link);
            Assert.False(steps[1].IsTriggerPulseApplicable);
            Assert.Empty(provider.GetTestDataByTest(tests[1]));
            Assert.Null(provider.GetTestMetadata(Path.Combine(folder, "missing.ini")));
        }
    }
}
