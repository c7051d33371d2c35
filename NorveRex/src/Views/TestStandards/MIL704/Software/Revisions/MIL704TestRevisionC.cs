/*
 * Defines revision C of the MIL704 test standard. The constructor sets the revision name, the
 * relative INI folder, the distortion-limit file name and a revision-C waveform list.
 * LoadTestStandardContent registers the same four categories as revision B, in the same order:
 * SAC, TAC, LDC and HDC. Only the folder the INI files are read from differs. For each category
 * the structure-table INI path is built from the assembly folder, IniFolderPath and the category's
 * file name, and the result is handed to the base class.
 */
using PowerSeries.UiPlugin.Core;
using NorveRex.Views.TestStandards.MIL704.Software;
using PowerSeries.Common;
using System;
using System.Linq;
using System.Reflection;
using System.IO;

namespace NorveRex.Views.TestStandards.MIL704.Software.Revisions
{
    public class MIL704TestRevisionC : TestStandardRevision
    {
        public override string RevisionName { get; set; }
        public override string WaveformsListFileName { get; set; }
        public override ITestStandard TestStandard { get; set; }
        public override string IniFolderPath { get; set; }
        public override string DistortionLimitsIniFileName { get; set; }

        IniFileProviderForMil704Do160AbdBoeing787Test testDataProvider = new IniFileProviderForMil704Do160AbdBoeing787Test();

        /// <summary>
        /// The base class uses these values to find this revision's files. IniFolderPath is
        /// relative to the folder that holds the executing assembly.
        /// </summary>
        public MIL704TestRevisionC()
        {
            RevisionName = "MS704_RevC";
            TestStandard = new TestStandard { TestStandardName = "MIL704" };
            IniFolderPath = "TestLibrary\\MIL704\\MS704_RevC";
            DistortionLimitsIniFileName = "MS704_Distortion_Limits.ini";
            WaveformsListFileName = "MS704C_WaveformList.txt";
        }

        /// <summary>
        /// Each category follows the same steps: set the fields, build the path, assign modes, add.
        /// The path line must come after AssociateInifile is set.
        /// </summary>
        public override void LoadTestStandardContent()
        {
            //Load equipment category files content
            string assemblyAndResourcesFolderPath = Assembly.GetExecutingAssembly().Location.Split('\\').Reverse().Skip(1).Reverse().Aggregate((a, b) => a + @"\" + b);
            // The assembly folder above is found by splitting the location on backslashes,
            // dropping the last segment and rejoining. For example, X:\tools\plugin.dll becomes
            // X:\tools. With no backslash at all, Aggregate throws InvalidOperationException.
            string equipmentCategorySpecificIniFilePath = string.Empty;

            //SAC
            TestEquipmentCategory category_SAC = new TestEquipmentCategory();
            category_SAC.CategoryName = "SAC: 115/400 Hz CF AC 1 Phs";
            category_SAC.CategoryType = "SAC";
            category_SAC.AssociateInifile = "MS704_Structure_Tbl_SAC.ini";
            category_SAC.VoltageRange.Min = 0;
            category_SAC.VoltageRange.Max = 115;
            category_SAC.FrequencyRange.Min = 0;
            category_SAC.FrequencyRange.Max = 400;
            // For example, this gives <assembly
            // folder>\TestLibrary\MIL704\MS704_RevC\MS704_Structure_Tbl_SAC.ini.
            equipmentCategorySpecificIniFilePath = Path.Combine(assemblyAndResourcesFolderPath, IniFolderPath) + "\\" + category_SAC.AssociateInifile;
            AssignACDCVoltageModes(category_SAC);
            // A phase mode is assigned only to SAC and TAC; the DC categories get none.
            AssignSinglePhaseMode(category_SAC);
            AddEquipmentCategoryToList(category_SAC, equipmentCategorySpecificIniFilePath);

            //TAC
            TestEquipmentCategory category_TAC = new TestEquipmentCategory();
            category_TAC.CategoryName = "TAC: 115/400 Hz CF AC 3Phs";
            category_TAC.CategoryType = "TAC";
            category_TAC.AssociateInifile = "MS704_Structure_Tbl_TAC.ini";
            category_TAC.VoltageRange.Min = 0;
            category_TAC.VoltageRange.Max = 115;
            category_TAC.FrequencyRange.Min = 0;
            category_TAC.FrequencyRange.Max = 400;
            equipmentCategorySpecificIniFilePath = Path.Combine(assemblyAndResourcesFolderPath, IniFolderPath) + "\\" + category_TAC.AssociateInifile;
            AssignACDCVoltageModes(category_TAC);
            AssignThreePhaseMode(category_TAC);
            AddEquipmentCategoryToList(category_TAC, equipmentCategorySpecificIniFilePath);

            //LDC
            TestEquipmentCategory category_LDC = new TestEquipmentCategory();
            category_LDC.CategoryName = "LDC: 28V DC";
            category_LDC.CategoryType = "LDC";
            category_LDC.AssociateInifile = "MS704_Structure_Tbl_LDC.ini";
            // No FrequencyRange is set for the DC categories, so they keep TestEquipmentCategory's
            // starting values.
            category_LDC.VoltageRange.Min = 0;
            category_LDC.VoltageRange.Max = 28;
            equipmentCategorySpecificIniFilePath = Path.Combine(assemblyAndResourcesFolderPath, IniFolderPath) + "\\" + category_LDC.AssociateInifile;
            // DC-only voltage modes for the 28 V category.
            AssignDCVoltageModes(category_LDC);
            AddEquipmentCategoryToList(category_LDC, equipmentCategorySpecificIniFilePath);

            //HDC
            TestEquipmentCategory category_HDC = new TestEquipmentCategory();
            // 270 V DC category with its own structure-table INI file and a voltage ceiling of
            // 270.
            category_HDC.CategoryName = "HDC: 270V DC";
            category_HDC.CategoryType = "HDC";
            category_HDC.AssociateInifile = "MS704_Structure_Tbl_HDC.ini";
            category_HDC.VoltageRange.Min = 0;
            category_HDC.VoltageRange.Max = 270;
            equipmentCategorySpecificIniFilePath = Path.Combine(assemblyAndResourcesFolderPath, IniFolderPath) + "\\" + category_HDC.AssociateInifile;
            // HDC likewise gets only DC voltage modes.
            AssignDCVoltageModes(category_HDC);
            AddEquipmentCategoryToList(category_HDC, equipmentCategorySpecificIniFilePath);
        }
    }
}
