using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NorveRex.Views.TestStandards;
using NorveRex.Views.TestStandards.AirbusABDA350.Software.Report;
using NorveRex.Views.TestStandards.AirbusAMD24.Software.Report;
using NorveRex.Views.TestStandards.Boeing787.Software.Report;
using NorveRex.Views.TestStandards.DO160.Software.Report;
using NorveRex.Views.TestStandards.Entities;
using PowerSeries.Common;
using PowerSeries.Common.Entities;
using PowerSeries.UiPlugin.Core;
using Xunit;

namespace NorveRex.Tests
{
    /// <summary>
    /// The software-mode test standards (DO-160, MIL-704, MIL-1399, ABD0100.1.8, ABD A350, AMD24, B787). Their
    /// controllers and view models need WPF and don't load under Mono; so do the revisions' LoadTestStandardContent
    /// and GetDistortionLimits, which cut the assembly path at backslashes. The tests follow the jobs through the
    /// revision classes, the test library they name, the list SCPI a test section becomes and the report classes.
    /// </summary>
    public class SoftwareTestStandardsJobTests
    {
        private static readonly string OutputFolder = FindOutputFolder();

        private static string FindOutputFolder()
        {
            DirectoryInfo folder = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (folder != null && !Directory.Exists(Path.Combine(folder.FullName, "NorveRex", "Files", "TestLibrary")))
            {
                folder = folder.Parent;
            }
            return Path.Combine(folder.FullName, "NorveRex", "Files");
        }

        private static string LibraryPath(string programPath)
        {
            return Path.Combine(OutputFolder, programPath.Replace('\\', Path.DirectorySeparatorChar));
        }

        /// <summary>
        /// Per standard: every revision its screen loads names a folder that ships its distortion limits, the
        /// waveform list it names and categories whose test sections all read with their steps.
        /// </summary>
        [Fact]
        public void EachRevisionOfEachStandardShipsItsLibrary()
        {
            string[][] standards =
            {
                new[] { @"TestLibrary\DO160", "DO160", "Do160TestRevisionE", "Do160TestRevisionF" },
                new[] { @"TestLibrary\MIL704", "MIL704", "MIL704TestRevisionA", "MIL704TestRevisionB", "MIL704TestRevisionC", "MIL704TestRevisionD", "MIL704TestRevisionE", "MIL704TestRevisionF" },
                new[] { @"TestLibrary\MIL1399", "MIL1399", "MIL1399TestRevisionA", "MIL1399TestRevisionB" },
                new[] { @"TestLibrary\ABD010018", "AirbusABD010018", "AirbusABD010018TestRevisionD", "AirbusABD010018TestRevisionE" },
                new[] { @"TestLibrary\AirbusABDA350", "AirbusABDA350", "AirbusABDA350TestRevisionB", "AirbusABDA350TestRevisionC", "AirbusABDA350TestRevisionD" },
                new[] { @"TestLibrary\AirbusAMD24", "AirbusAMD24", "AirbusAMD24TestRevisionC" },
                new[] { @"TestLibrary\Boeing787", "Boeing787", "Boeing787TestRevisionA", "Boeing787TestRevisionB", "Boeing787TestRevisionC" },
            };
            IniFileProviderForMil704Do160AbdBoeing787Test provider = new IniFileProviderForMil704Do160AbdBoeing787Test();
            foreach (string[] standard in standards)
            {
                string standardFolder = standard[0];
                string standardNamespace = standard[1];
                foreach (string revisionClass in standard.Skip(2))
                {
                    Type revisionType = typeof(TestStandardRevision).Assembly.GetType("NorveRex.Views.TestStandards." + standardNamespace + ".Software.Revisions." + revisionClass, true);
                    TestStandardRevision revision = (TestStandardRevision)Activator.CreateInstance(revisionType);
                    Assert.StartsWith(standardFolder + @"\", revision.IniFolderPath);
                    string folder = LibraryPath(revision.IniFolderPath);
                    Assert.True(File.Exists(Path.Combine(folder, revision.DistortionLimitsIniFileName)), revision.RevisionName);
                    // MIL-1399 names no waveform list: its screen downloads none.
                    Assert.True(revision.WaveformsListFileName == null || File.Exists(Path.Combine(folder, revision.WaveformsListFileName)), revision.RevisionName + " " + revision.WaveformsListFileName);

                    string[] categories = Directory.GetFiles(folder, "*_Structure*.ini");
                    Assert.NotEmpty(categories);
                    foreach (string category in categories)
                    {
                        foreach (Mil704Do160AbdBoeing787TestSchema section in provider.GetTestMetadata(category))
                        {
                            Assert.NotEmpty(provider.GetTestDataByTest(section));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Linking rules: a linked step closes its block (run Link times, later blocks start at the next row), the
        /// rest runs once; a step repeats at least once, empty slews are MAX, empty functions sin; run time sums
        /// dwell × repeat per block times its count.
        /// </summary>
        [Fact]
        public void LinkedStepsCloseBlocksAndEmptyFieldsTakeTheirDefaults()
        {
            var steps = new List<Mil704Do160AbdBoeing787TestDataSchema>
            {
                new Mil704Do160AbdBoeing787TestDataSchema { Frequency = 400, VoltageA = 115, DwellTime = 2, Repeat = 3, FunctionA = "DST5", VoltageSlewA = "100" },
                new Mil704Do160AbdBoeing787TestDataSchema { Frequency = 400, VoltageA = 80, DwellTime = 0.5, Repeat = 0, Link = 3 },
                new Mil704Do160AbdBoeing787TestDataSchema { Frequency = 360, VoltageA = 115, DwellTime = 4, Repeat = 1, IsTriggerPulseApplicable = true }
            };

            List<TransientStepScpiCommand> blocks = TransientStepScpiCommand.FromTestSection(steps);

            Assert.Equal(2, blocks.Count);
            Assert.Equal(new[] { 0, 2 }, blocks.Select(x => x.StartStepNo));
            Assert.Equal("list:count 3,", blocks[0].LoopCountBuilder.ToString());
            Assert.Equal("list:rep 3,1,", blocks[0].RepeatCountBuilder.ToString());
            Assert.Equal("list:volt:slew 100,MAX,", blocks[0].VoltASlewBuilder.ToString());
            Assert.Equal("list:func DST5,sin,", blocks[0].VoltAFunctionBuilder.ToString());
            Assert.Equal("list:freq:slew MAX,", blocks[1].FrequencySlewBuilder.ToString());
            Assert.Equal("list:count 1,", blocks[1].LoopCountBuilder.ToString());
            Assert.Equal("list:ttlt 1,", blocks[1].TriggerListBuilder.ToString());
            Assert.Equal((2 * 3 + 0.5) * 3, blocks[0].GetDurationInSeconds(), 6);
            Assert.Equal(4, blocks[1].GetDurationInSeconds(), 6);
            Assert.Empty(TransientStepScpiCommand.FromTestSection(new List<Mil704Do160AbdBoeing787TestDataSchema>()));
        }

        /// <summary>
        /// Each report the screens show (DO-160's also serves MIL-704, MIL-1399 and ABD0100.1.8) reads a
        /// TestReportDataSource: every field its sections bind directly is a member of that data source.
        /// </summary>
        [Fact]
        public void ReportsBindOnlyFieldsOfTheirDataSource()
        {
            var reports = new Telerik.Reporting.Report[] { new Do160TestReport(), new AirbusABDA350TestReport(), new AirbusAMD24TestReport(), new Boeing787TestReport() };
            foreach (Telerik.Reporting.Report report in reports)
            {
                var fields = new List<string>();
                foreach (Telerik.Reporting.ReportItemBase section in report.Items)
                {
                    foreach (Telerik.Reporting.ReportItemBase item in section.Items)
                    {
                        fields.AddRange(item.Bindings.Where(x => x.Path == "DataSource").Select(x => x.Expression));
                        var textBox = item as Telerik.Reporting.TextBox;
                        if (textBox != null && textBox.Value != null && textBox.Value.StartsWith("=Fields.", StringComparison.Ordinal))
                        {
                            fields.Add(textBox.Value);
                        }
                    }
                }
                Assert.NotEmpty(fields);
                foreach (string field in fields)
                {
                    string member = field.Substring("=Fields.".Length).Split('.')[0];
                    Assert.True(typeof(TestReportDataSource).GetProperty(member) != null, report.GetType().Name + " binds " + field);
                }
            }
        }

        /// <summary>
        /// A revision lists a category only when its INI exists and yields tests; the category then holds them.
        /// </summary>
        [Fact]
        public void ACategoryIsListedOnlyWhenItsIniFileReads()
        {
            var revision = new CategoryProbeRevision();
            var present = new TestEquipmentCategory { CategoryName = "SAC" };
            revision.Add(present, LibraryPath(@"TestLibrary\MIL704\MS704_RevF\MS704_Structure_Tbl_SAC.ini"));
            revision.Add(new TestEquipmentCategory { CategoryName = "missing" }, LibraryPath(@"TestLibrary\MIL704\MS704_RevF\MS704_Structure_Tbl_XYZ.ini"));

            Assert.Same(present, Assert.Single(revision.EquipmentCategories));
            Assert.NotEmpty(present.TestData);
            Assert.All(present.TestData, x => Assert.EndsWith("MS704_Structure_Tbl_SAC.ini", x.IniFileName));
        }

        private sealed class CategoryProbeRevision : TestStandardRevision
        {
            public override string RevisionName { get; set; }
            public override ITestStandard TestStandard { get; set; }
            public override string IniFolderPath { get; set; }
            public override string DistortionLimitsIniFileName { get; set; }
            public override string WaveformsListFileName { get; set; }

            public override void LoadTestStandardContent()
            {
            }

            public void Add(TestEquipmentCategory category, string iniFile)
            {
                AddEquipmentCategoryToList(category, iniFile);
            }
        }
    }
}
