using System;
using System.Globalization;
using System.IO;
using System.Linq;
using PowerSeries.Common.Enums;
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

        /// <summary>
        /// The ABD0100.1.8 switching screen's permutation tables: every transient type section has rows
        /// "rise,duration,fall" (µs; rise 1..100, duration and fall 1..5000) within the table's limit (Figure A 5140 µs, Figure B 10100 µs), and
        /// Table 2 carries the frequency change F1 -> F2.
        /// </summary>
        [Fact]
        public void SwitchingTransientTablesHoldThePermutationsOfEveryTransientType()
        {
            string folder = Path.Combine(TestLibrary, "ABD010018SwitchingTransients");
            var tables = new[]
            {
                Tuple.Create("ABD010018_TransTableA.ini", new[] { "1", "2", "3" }, 5140),
                Tuple.Create("ABD010018_TransTable11.ini", new[] { "A", "B", "C" }, 10100),
                Tuple.Create("ABD010018_TransTable12.ini", new[] { "D", "E", "F" }, 10100),
                Tuple.Create("ABD010018_TransTable2.ini", new[] { "1", "2" }, 10100)
            };
            foreach (var table in tables)
            {
                IniFile ini = new IniFile(Path.Combine(folder, table.Item1));
                foreach (string type in table.Item2)
                {
                    string first = ini.IniReadValue("TransientType" + type, "Time1");
                    Assert.False(string.IsNullOrEmpty(first), table.Item1 + " TransientType" + type);
                    for (int row = 1; row <= 5; row++)
                    {
                        string times = ini.IniReadValue("TransientType" + type, "Time" + row.ToString(CultureInfo.InvariantCulture));
                        if (string.IsNullOrEmpty(times))
                        {
                            continue;
                        }
                        int[] parts = times.Split(',').Select(x => int.Parse(x.Trim(), CultureInfo.InvariantCulture)).ToArray();
                        Assert.Equal(3, parts.Length);
                        Assert.InRange(parts[0], 1, 100);
                        Assert.InRange(parts[1], 1, 5000);
                        Assert.InRange(parts[2], 1, 5000);
                        Assert.InRange(parts.Sum(), 3, table.Item3);
                    }
                }
            }
            IniFile table2 = new IniFile(Path.Combine(folder, "ABD010018_TransTable2.ini"));
            Assert.Equal("400", table2.IniReadValue("TransientType1", "FreqF1"));
            Assert.False(string.IsNullOrEmpty(table2.IniReadValue("TransientType2", "FreqF2")));
        }

        /// <summary>
        /// Each test number folder holds, per interrupt case, the waveform file (&lt;T timings&gt;.abw) the screen
        /// checks for and the transient list (&lt;N&gt;&lt;T timings&gt;.trl) it loads: options, start angle, counts and
        /// 17-field rows.
        /// </summary>
        [Fact]
        public void SwitchingTestNumbersHaveAWaveformAndATransientListPerInterruptCase()
        {
            string folder = Path.Combine(TestLibrary, "ABD010018SwitchingTransients");
            for (int n = 1; n <= 11; n++)
            {
                string testNumber = "N" + n.ToString(CultureInfo.InvariantCulture);
                string[] waveforms = Directory.GetFiles(Path.Combine(folder, testNumber), "*.abw");
                Assert.NotEmpty(waveforms);
                foreach (string waveform in waveforms)
                {
                    string name = Path.GetFileNameWithoutExtension(waveform);
                    Assert.Matches("^T1_[0-9]+_T2_[0-9]+_T3_[0-9]+$", name);
                    string[] lines = File.ReadAllLines(Path.Combine(folder, testNumber, testNumber + name + ".trl"));
                    Assert.Equal(7, lines[1].Split(',').Length);
                    double.Parse(lines[2], CultureInfo.InvariantCulture);
                    Assert.Equal(17, lines[3].Split(',').Length);
                    Assert.True(lines.Length > 4);
                    Assert.All(lines.Skip(4).Where(l => l.Trim().Length > 0), l => Assert.Equal(17, l.Split(',').Length));
                }
            }
        }
    }
}
