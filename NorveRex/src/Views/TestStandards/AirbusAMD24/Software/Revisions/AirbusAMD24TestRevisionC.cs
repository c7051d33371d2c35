/*
 * Describes revision C of the Airbus AMD24 test standard. The constructor fixes the revision name,
 * the parent standard, the distortion-limits and waveform-list file names, and a relative INI
 * folder built from the revision name. LoadTestStandardContent then registers five equipment
 * categories: four AC ones, covering single- and three-phase at constant and variable frequency,
 * and one 28 V DC one. For each category it sets voltage and frequency limits, points it at its
 * own structure-table INI file under the executable's directory, assigns voltage and phase modes
 * through base-class helpers and passes it to AddEquipmentCategoryToList.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using NorveRex.Views.TestStandards.Core;
using PowerSeries.Common;
using PowerSeries.UiPlugin.Core;

namespace NorveRex.Views.TestStandards.AirbusAMD24.Software.Revisions
{
    /// <summary>
    /// Implementation of Airbus AMD24-RevC 
    /// </summary>
    public class AirbusAMD24TestRevisionC : TestStandardRevision
    {

        public override string RevisionName { get; set; }

        public override string WaveformsListFileName { get; set; }

        public override ITestStandard TestStandard { get; set; }

        public override string IniFolderPath { get; set; }

        public override string DistortionLimitsIniFileName { get; set; }

        private IniFileProviderForMil704Do160AbdBoeing787Test testDataProvider = new IniFileProviderForMil704Do160AbdBoeing787Test();


        public AirbusAMD24TestRevisionC()
        {
            // RevisionName is set first because IniFolderPath interpolates it, giving
            // TestLibrary\AirbusAMD24\AMD24_RevC.
            RevisionName = "AMD24_RevC";
            TestStandard = new TestStandard() { TestStandardName = "AirbusAMD24" };
            IniFolderPath = $@"TestLibrary\AirbusAMD24\{RevisionName}";
            DistortionLimitsIniFileName = "AMD24_Distortion_Limits.ini";
            WaveformsListFileName = "AMD24C_WaveformList.txt";
        }

        public override void LoadTestStandardContent()
        {
            // The assembly location is split on backslashes, its last segment (the file name) is
            // dropped and the rest is rejoined, so C:\App\bin\Tool.dll becomes C:\App\bin. The
            // location needs at least one backslash, otherwise Aggregate gets an empty sequence
            // and throws.
            string assemblyPath = Assembly.GetExecutingAssembly().Location.Split('\\').Reverse().Skip(1).Reverse()
                                          .Aggregate((a, b) => a + "\\" + b);

            string iniFilePath = string.Empty;

            // A new category object is created for each entry, so reusing this variable never
            // changes a category already passed to AddEquipmentCategoryToList.
            TestEquipmentCategory testEquipmentCategory = new TestEquipmentCategory();
            testEquipmentCategory.CategoryName = "SCF: 115 V/400 Hz CF AC 1Phs";
            testEquipmentCategory.AssociateInifile = "AMD24_Structure_Tbl_SCF.ini";
            testEquipmentCategory.VoltageRange.Min = 0;
            testEquipmentCategory.VoltageRange.Max = 115;
            testEquipmentCategory.FrequencyRange.Min = 0;
            testEquipmentCategory.FrequencyRange.Max = 400;
            // Combine puts the relative folder under the assembly directory, and the file name is
            // appended after a backslash, giving for example
            // C:\App\bin\TestLibrary\AirbusAMD24\AMD24_RevC\AMD24_Structure_Tbl_SCF.ini.
            iniFilePath = Path.Combine(assemblyPath, IniFolderPath) + $"\\{testEquipmentCategory.AssociateInifile}";
            // Voltage and phase modes are assigned before the category is added, so it is fully
            // set up when it is passed on.
            AssignACDCVoltageModes(testEquipmentCategory);
            AssignSinglePhaseMode(testEquipmentCategory);
            AddEquipmentCategoryToList(testEquipmentCategory, iniFilePath);

            testEquipmentCategory = new TestEquipmentCategory();
            testEquipmentCategory.CategoryName = "TCF: 115 V/400 Hz CF AC 3Phs";
            testEquipmentCategory.AssociateInifile = "AMD24_Structure_Tbl_TCF.ini";
            testEquipmentCategory.VoltageRange.Min = 0;
            testEquipmentCategory.VoltageRange.Max = 115;
            testEquipmentCategory.FrequencyRange.Min = 0;
            testEquipmentCategory.FrequencyRange.Max = 400;
            iniFilePath = Path.Combine(assemblyPath, IniFolderPath) + $"\\{testEquipmentCategory.AssociateInifile}";
            AssignACDCVoltageModes(testEquipmentCategory);
            // The three-phase categories differ from their single-phase pairs only in name, INI
            // file and this phase-mode helper.
            AssignThreePhaseMode(testEquipmentCategory);
            AddEquipmentCategoryToList(testEquipmentCategory, iniFilePath);

            testEquipmentCategory = new TestEquipmentCategory();
            // Variable-frequency categories span 360 to 620 Hz, while the constant-frequency ones
            // above use 0 to 400.
            testEquipmentCategory.CategoryName = "SVF: 115 V/360-620 Hz CF AC 1Phs";
            testEquipmentCategory.AssociateInifile = "AMD24_Structure_Tbl_SVF.ini";
            testEquipmentCategory.VoltageRange.Min = 0;
            testEquipmentCategory.VoltageRange.Max = 115;
            testEquipmentCategory.FrequencyRange.Min = 360;
            testEquipmentCategory.FrequencyRange.Max = 620;
            iniFilePath = Path.Combine(assemblyPath, IniFolderPath) + $"\\{testEquipmentCategory.AssociateInifile}";
            AssignACDCVoltageModes(testEquipmentCategory);
            AssignSinglePhaseMode(testEquipmentCategory);
            AddEquipmentCategoryToList(testEquipmentCategory, iniFilePath);

            testEquipmentCategory = new TestEquipmentCategory();
            testEquipmentCategory.CategoryName = "TVF: 115 V/360-620 Hz CF AC 3Phs";
            testEquipmentCategory.AssociateInifile = "AMD24_Structure_Tbl_TVF.ini";
            testEquipmentCategory.VoltageRange.Min = 0;
            testEquipmentCategory.VoltageRange.Max = 115;
            testEquipmentCategory.FrequencyRange.Min = 360;
            testEquipmentCategory.FrequencyRange.Max = 620;
            iniFilePath = Path.Combine(assemblyPath, IniFolderPath) + $"\\{testEquipmentCategory.AssociateInifile}";
            AssignACDCVoltageModes(testEquipmentCategory);
            AssignThreePhaseMode(testEquipmentCategory);
            AddEquipmentCategoryToList(testEquipmentCategory, iniFilePath);

            testEquipmentCategory = new TestEquipmentCategory();
            // The DC category sets no frequency range and no phase mode, and it uses the DC-only
            // voltage-mode helper instead of the AC/DC one.
            testEquipmentCategory.CategoryName = "LDC: 28V DC";
            testEquipmentCategory.AssociateInifile = "AMD24_Structure_Tbl_LDC.ini";
            testEquipmentCategory.VoltageRange.Min = 0;
            testEquipmentCategory.VoltageRange.Max = 28;
            iniFilePath = Path.Combine(assemblyPath, IniFolderPath) + $"\\{testEquipmentCategory.AssociateInifile}";
            AssignDCVoltageModes(testEquipmentCategory);
            AddEquipmentCategoryToList(testEquipmentCategory, iniFilePath);
        }
    }
}
