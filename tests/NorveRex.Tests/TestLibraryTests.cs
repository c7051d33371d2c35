using System;
using System.Globalization;
using System.IO;
using System.Linq;
using PowerSeries.Common;
using PowerSeries.Services.IniFileService;
using Xunit;

namespace NorveRex.Tests
{
    /// <summary>
    /// The test library NorveRex ships (001_NorveRex/Files/TestLibrary): what the software test standard screens
    /// load for each revision and category, the harmonic limits and the waveforms they download.
    /// </summary>
    public class TestLibraryTests
    {
        private static readonly string TestLibrary = FindTestLibrary();

        private static string FindTestLibrary()
        {
            DirectoryInfo folder = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (folder != null && !Directory.Exists(Path.Combine(folder.FullName, "001_NorveRex", "Files", "TestLibrary")))
            {
                folder = folder.Parent;
            }
            return Path.Combine(folder.FullName, "001_NorveRex", "Files", "TestLibrary");
        }

        [Fact]
        public void EveryShippedCategoryListsTestsWhoseStepsAllRead()
        {
            IniFileProviderForMil704Do160AbdBoeing787Test provider = new IniFileProviderForMil704Do160AbdBoeing787Test();
            string[] categories = Directory.GetFiles(TestLibrary, "*_Structure*.ini", SearchOption.AllDirectories);

            Assert.True(categories.Length > 150);
            foreach (string category in categories)
            {
                var tests = provider.GetTestMetadata(category);
                Assert.NotEmpty(tests);
                foreach (var test in tests)
                {
                    var steps = provider.GetTestDataByTest(test);
                    Assert.NotNull(steps);
                    Assert.NotEmpty(steps);
                    Assert.All(steps, step => Assert.True(step.DwellTime > 0 && step.Repeat >= 1, category + " " + test.TestName));
                }
            }
        }

        [Fact]
        public void DistortionLimitsAndWaveformListsSitBesideTheCategoriesTheyServe()
        {
            foreach (string revision in Directory.GetDirectories(TestLibrary, "*", SearchOption.AllDirectories).Where(d => Directory.GetFiles(d, "*_Structure*.ini").Any()))
            {
                string limitsFile = Directory.GetFiles(revision, "*_Distortion_Limits.ini").Single();
                INIFileService limits = new INIFileService();
                limits.Load(limitsFile, INIFileService.Type.File);
                foreach (string table in new[] { "TABLE_1", "TABLE_2" })
                {
                    var harmonics = limits.GetSection(table).Where(k => k.Name.StartsWith("IHarmLimit_", StringComparison.Ordinal)).ToList();
                    Assert.Equal(39, harmonics.Count);
                }

                foreach (string waveformList in Directory.GetFiles(revision, "*_WaveformList.txt"))
                {
                    foreach (string line in File.ReadAllLines(waveformList).Where(l => l.Length > 0))
                    {
                        double[] points = line.Split(',').Skip(1).Select(p => double.Parse(p, CultureInfo.InvariantCulture)).ToArray();
                        Assert.Equal(1024, points.Length);
                        Assert.All(points, p => Assert.InRange(p, -1.0, 1.0));
                    }
                }
            }
        }
    }
}
