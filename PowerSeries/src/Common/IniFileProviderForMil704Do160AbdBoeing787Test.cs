using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using PowerSeries.Common.Entities;
using PowerSeries.Common.Logging;
using PowerSeries.Services.IniFileService;

namespace PowerSeries.Common
{
    /// <summary>
    /// Reads the test-library INI files of the MIL704, DO160, ABD and Boeing 787 software tests. A file holds one
    /// section per test: keys TestName, Subject, SectionName, TestLimit and Comment describe the test, and keys
    /// Step_1, Step_2 … hold its steps in order, each as the 16 comma-separated fields of a .test file line:
    /// frequency, frequency slew, voltage, slew and function of phases A, B and C, dwell time, repeat, link, trigger
    /// pulse (1 or 0) and comment. An empty frequency is a step without one (DC). Values may be quoted.
    /// </summary>
    public class IniFileProviderForMil704Do160AbdBoeing787Test
    {
        private const string StepKeyPrefix = "Step_";

        /// <summary>
        /// The tests that <paramref name="iniFileName"/> lists, in file order, without their steps; null when the file
        /// is missing or cannot be read.
        /// </summary>
        public List<Mil704Do160AbdBoeing787TestSchema> GetTestMetadata(string iniFileName)
        {
            try
            {
                if (!File.Exists(iniFileName))
                {
                    return null;
                }
                INIFileService ini = new INIFileService();
                ini.Load(iniFileName, INIFileService.Type.File);
                return ini.Sections.Select(section => new Mil704Do160AbdBoeing787TestSchema
                {
                    TestName = ReadValue(section, "TestName"),
                    Subject = ReadValue(section, "Subject"),
                    SectionName = ReadValue(section, "SectionName"),
                    TestLimit = ReadValue(section, "TestLimit"),
                    Comment = ReadValue(section, "Comment"),
                    IniFileName = iniFileName,
                    IniSectionName = section.Name
                }).ToList();
            }
            catch (Exception ex)
            {
                Logger.Log(ex, ex.Message);
                return null;
            }
        }

        /// <summary>
        /// The steps of <paramref name="test"/>, read again from the INI section it came from; null when the file or a
        /// step cannot be read.
        /// </summary>
        public ObservableCollection<Mil704Do160AbdBoeing787TestDataSchema> GetTestDataByTest(Mil704Do160AbdBoeing787TestSchema test)
        {
            try
            {
                INIFileService ini = new INIFileService();
                ini.Load(test.IniFileName, INIFileService.Type.File);
                ObservableCollection<Mil704Do160AbdBoeing787TestDataSchema> steps = new ObservableCollection<Mil704Do160AbdBoeing787TestDataSchema>();
                INIFileService.Section section = ini.GetSection(test.IniSectionName);
                if (section == null)
                {
                    return steps;
                }
                foreach (INIFileService.Key key in section.Where(k => k.Name.StartsWith(StepKeyPrefix, StringComparison.OrdinalIgnoreCase)))
                {
                    string[] fields = Unquote(key.Value).Split(',').Select(f => f.Trim()).ToArray();
                    steps.Add(new Mil704Do160AbdBoeing787TestDataSchema
                    {
                        Frequency = fields[0].Length == 0 ? -1 : Convert.ToDouble(fields[0], CultureInfo.InvariantCulture),
                        FrequencySlew = fields[1],
                        VoltageA = Convert.ToDouble(fields[2], CultureInfo.InvariantCulture),
                        VoltageSlewA = fields[3],
                        FunctionA = fields[4],
                        VoltageB = Convert.ToDouble(fields[5], CultureInfo.InvariantCulture),
                        VoltageSlewB = fields[6],
                        FunctionB = fields[7],
                        VoltageC = Convert.ToDouble(fields[8], CultureInfo.InvariantCulture),
                        VoltageSlewC = fields[9],
                        FunctionC = fields[10],
                        DwellTime = Convert.ToDouble(fields[11], CultureInfo.InvariantCulture),
                        Repeat = Convert.ToInt32(fields[12], CultureInfo.InvariantCulture),
                        Link = Convert.ToInt32(fields[13], CultureInfo.InvariantCulture),
                        IsTriggerPulseApplicable = fields[14] == "1",
                        Comment = fields[15]
                    });
                }
                return steps;
            }
            catch (Exception ex)
            {
                Logger.Log(ex, ex.Message);
                return null;
            }
        }

        private static string ReadValue(INIFileService.Section section, string name)
        {
            INIFileService.Key key = section.FirstOrDefault(k => string.Equals(k.Name, name, StringComparison.OrdinalIgnoreCase));
            return key == null ? string.Empty : Unquote(key.Value);
        }

        private static string Unquote(string value)
        {
            return value.Replace("\"", string.Empty);
        }
    }
}
