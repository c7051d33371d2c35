/*
 * Writes a small test-library INI file into a per-instance temporary folder and reads it back
 * through IniFileProviderForMil704Do160AbdBoeing787Test. GetTestMetadata lists one entry per TEST_
 * section, and GetTestDataByTest parses that test's Step_n lines into step objects. The Guid in
 * the folder name keeps instances apart, and Dispose deletes the folder with everything in it.
 */
using System;
using System.IO;
using System.Linq;
using PowerSeries.Common;
using Xunit;

namespace NorveRex.Tests
{
    /// <summary>
    /// The foundations the jobs rest on: the test library's INI files as the software test standards read them.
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

        [Fact]
        public void TestLibraryProviderListsTestsAndReadsTheirSteps()
        {
            string file = Path.Combine(folder, "DO160_Structure_ACF115.ini");
            // Steps are comma-separated fields. The second step leaves its first field empty, and
            // TEST_2 has a name but no steps.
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
            // The quotes around the Subject value are dropped when it is read.
            Assert.Equal("Voltage, Frequency", tests[0].Subject);
            Assert.Equal("16.5.1.1", tests[0].SectionName);
            Assert.Equal(2, steps.Count);
            Assert.Equal(400, steps[0].Frequency);
            Assert.Equal(115, steps[0].VoltageC);
            Assert.Equal("sin", steps[0].FunctionA);
            Assert.True(steps[0].IsTriggerPulseApplicable);
            Assert.Equal("Nominal", steps[0].Comment);
            // An empty frequency field reads back as a negative value, not as zero.
            Assert.True(steps[1].Frequency < 0);
            Assert.Equal("10", steps[1].VoltageSlewA);
            Assert.Equal(2.5, steps[1].DwellTime);
            Assert.Equal(3, steps[1].Repeat);
            Assert.Equal(1, steps[1].Link);
            // In the second step the fields after the function names are dwell 2.5, repeat 3, link
            // 1 and trigger 0, ahead of the comment.
            Assert.False(steps[1].IsTriggerPulseApplicable);
            Assert.Empty(provider.GetTestDataByTest(tests[1]));
            // A file that doesn't exist gives null rather than an empty list.
            Assert.Null(provider.GetTestMetadata(Path.Combine(folder, "missing.ini")));
        }
    }
}
