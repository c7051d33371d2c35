/*
 * Defines revision F of the MIL704 test standard. It has the largest set of equipment categories
 * here: eight, registered in this order: SAC, the 28 V distortion-and-ripple LDC set, TAC, SVF,
 * TVF, SXF, 28 V DC LDC and 270 V DC HDC. The constructor fixes the revision name, the relative
 * INI folder and the distortion-limit and waveform-list file names. LoadTestStandardContent gives
 * each category its limits and modes and passes it to the base class with the full path of its
 * structure-table INI file. The AC categories get AC/DC modes plus a phase mode, the ripple set
 * gets AC/DC modes alone, and the DC categories get DC-only modes.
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
    public class MIL704TestRevisionF : TestStandardRevision
    {
        public override string RevisionName { get; set; }
        public override string WaveformsListFileName { get; set; }
        public override ITestStandard TestStandard { get; set; }
        public override string IniFolderPath { get; set; }
        public override string DistortionLimitsIniFileName { get; set; }

        IniFileProviderForMil704Do160AbdBoeing787Test testDataProvider = new IniFileProviderForMil704Do160AbdBoeing787Test();

        /// <summary>
        /// The base class reads these values when it locates this revision's files. IniFolderPath
        /// is relative to the folder holding the executing assembly.
        /// </summary>
        public MIL704TestRevisionF()
        {
            RevisionName = "MS704_RevF";
            TestStandard = new TestStandard { TestStandardName = "MIL704" };
            IniFolderPath = "TestLibrary\\MIL704\\MS704_RevF";
            DistortionLimitsIniFileName = "MS704_Distortion_Limits.ini";
            // The waveform list file name is the same one revision E uses.
            WaveformsListFileName = "MS704F_WaveformList.txt";
        }

        /// <summary>
        /// Every category is built the same way: set the fields, build the path from
        /// AssociateInifile, assign modes, add. Setting AssociateInifile after the path line would
        /// leave the path pointing at the wrong file.
        /// </summary>
        public override void LoadTestStandardContent()
        {
            //Load equipment category files content
            string assemblyAndResourcesFolderPath = Assembly.GetExecutingAssembly().Location.Split('\\').Reverse().Skip(1).Reverse().Aggregate((a, b) => a + @"\" + b);
            // The assembly folder above comes from splitting the location on backslashes, dropping
            // the last segment and rejoining, so X:\tools\plugin.dll becomes X:\tools. A location
            // with no backslash makes Aggregate throw InvalidOperationException.
            string equipmentCategorySpecificIniFilePath = string.Empty;

            //SAC
            TestEquipmentCategory category_SAC = new TestEquipmentCategory();
            category_SAC.CategoryName = "SAC: 115/400 Hz CF AC 1 Phs";
            category_SAC.AssociateInifile = "MS704_Structure_Tbl_SAC.ini";
            category_SAC.CategoryType = "SAC";
            category_SAC.VoltageRange.Min = 0;
            category_SAC.VoltageRange.Max = 115;
            category_SAC.FrequencyRange.Min = 0;
            category_SAC.FrequencyRange.Max = 400;
            // For example, this gives <assembly
            // folder>\TestLibrary\MIL704\MS704_RevF\MS704_Structure_Tbl_SAC.ini.
            equipmentCategorySpecificIniFilePath = Path.Combine(assemblyAndResourcesFolderPath, IniFolderPath) + "\\" + category_SAC.AssociateInifile;
            AssignACDCVoltageModes(category_SAC);
            AssignSinglePhaseMode(category_SAC);
            AddEquipmentCategoryToList(category_SAC, equipmentCategorySpecificIniFilePath);

            //LDC10x
            TestEquipmentCategory category_LDC10x = new TestEquipmentCategory();
            // Has CategoryType "LDC", as the 28 V DC category near the end does. The two are told
            // apart by name and INI file, and this one has a frequency range of 0–5000.
            category_LDC10x.CategoryName = "LDC:  28V Voltage Distortation and Ripple";
            category_LDC10x.AssociateInifile = "MS704_Structure_Tbl_LDC_103_104.ini";
            category_LDC10x.CategoryType = "LDC";
            category_LDC10x.VoltageRange.Min = 0;
            category_LDC10x.VoltageRange.Max = 28;
            category_LDC10x.FrequencyRange.Min = 0;
            category_LDC10x.FrequencyRange.Max = 5000.0;
            equipmentCategorySpecificIniFilePath = Path.Combine(assemblyAndResourcesFolderPath, IniFolderPath) + "\\" + category_LDC10x.AssociateInifile;
            // Gets the AC/DC voltage modes but no phase mode.
            AssignACDCVoltageModes(category_LDC10x);
            AddEquipmentCategoryToList(category_LDC10x, equipmentCategorySpecificIniFilePath);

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
            // Three-phase category with the same 0–115 V and 0–400 limits as SAC.
            AssignThreePhaseMode(category_TAC);
            AddEquipmentCategoryToList(category_TAC, equipmentCategorySpecificIniFilePath);

            //SVF
            TestEquipmentCategory category_SVF = new TestEquipmentCategory();
            // Single-phase category whose frequency range starts at 360 instead of 0, spanning
            // 360–800.
            category_SVF.CategoryName = "SVF: 115V/360-800 Hz VF AC 1 Phs";
            category_SVF.CategoryType = "SVF";
            category_SVF.AssociateInifile = "MS704_Structure_Tbl_SVF.ini";
            category_SVF.VoltageRange.Min = 0;
            category_SVF.VoltageRange.Max = 115;
            category_SVF.FrequencyRange.Min = 360;
            category_SVF.FrequencyRange.Max = 800;
            equipmentCategorySpecificIniFilePath = Path.Combine(assemblyAndResourcesFolderPath, IniFolderPath) + "\\" + category_SVF.AssociateInifile;
            AssignACDCVoltageModes(category_SVF);
            // Single-phase mode, as for SAC.
            AssignSinglePhaseMode(category_SVF);
            AddEquipmentCategoryToList(category_SVF, equipmentCategorySpecificIniFilePath);

            //TVF
            TestEquipmentCategory category_TVF = new TestEquipmentCategory();
            // Three-phase counterpart of SVF with the same 360–800 frequency range.
            category_TVF.CategoryName = "TVF: 115V/360-800 Hz VF AC 3 Phs";
            category_TVF.CategoryType = "TVF";
            category_TVF.AssociateInifile = "MS704_Structure_Tbl_TVF.ini";
            category_TVF.VoltageRange.Min = 0;
            category_TVF.VoltageRange.Max = 115;
            category_TVF.FrequencyRange.Min = 360;
            category_TVF.FrequencyRange.Max = 800;
            equipmentCategorySpecificIniFilePath = Path.Combine(assemblyAndResourcesFolderPath, IniFolderPath) + "\\" + category_TVF.AssociateInifile;
            AssignACDCVoltageModes(category_TVF);
            // Three-phase mode, as for TAC.
            AssignThreePhaseMode(category_TVF);
            AddEquipmentCategoryToList(category_TVF, equipmentCategorySpecificIniFilePath);

            //SXF
            TestEquipmentCategory category_SXF = new TestEquipmentCategory();
            // Single-phase category capped at a frequency of 60 instead of 400.
            category_SXF.CategoryName = "SXF: 115/60 Hz CF AC 1 Phs";
            category_SXF.CategoryType = "SXF";
            category_SXF.AssociateInifile = "MS704_Structure_Tbl_SXF.ini";
            category_SXF.VoltageRange.Min = 0;
            category_SXF.VoltageRange.Max = 115;
            category_SXF.FrequencyRange.Min = 0;
            category_SXF.FrequencyRange.Max = 60;
            equipmentCategorySpecificIniFilePath = Path.Combine(assemblyAndResourcesFolderPath, IniFolderPath) + "\\" + category_SXF.AssociateInifile;
            AssignACDCVoltageModes(category_SXF);
            // Single-phase mode, as for SAC and SVF.
            AssignSinglePhaseMode(category_SXF);
            AddEquipmentCategoryToList(category_SXF, equipmentCategorySpecificIniFilePath);

            //LDC
            TestEquipmentCategory category_LDC = new TestEquipmentCategory();
            category_LDC.CategoryName = "LDC: 28V DC";
            category_LDC.CategoryType = "LDC";
            category_LDC.AssociateInifile = "MS704_Structure_Tbl_LDC.ini";
            // The DC categories set no FrequencyRange, so both keep TestEquipmentCategory's
            // starting values.
            category_LDC.VoltageRange.Min = 0;
            category_LDC.VoltageRange.Max = 28;
            equipmentCategorySpecificIniFilePath = Path.Combine(assemblyAndResourcesFolderPath, IniFolderPath) + "\\" + category_LDC.AssociateInifile;
            // DC-only voltage modes for the 28 V category.
            AssignDCVoltageModes(category_LDC);
            AddEquipmentCategoryToList(category_LDC, equipmentCategorySpecificIniFilePath);

            //HDC
            TestEquipmentCategory category_HDC = new TestEquipmentCategory();
            // 270 V DC category with its own INI file and a voltage ceiling of 270.
            category_HDC.CategoryName = "HDC: 270V DC";
            category_HDC.CategoryType = "HDC";
            category_HDC.AssociateInifile = "MS704_Structure_Tbl_HDC.ini";
            category_HDC.VoltageRange.Min = 0;
            category_HDC.VoltageRange.Max = 270;
            equipmentCategorySpecificIniFilePath = Path.Combine(assemblyAndResourcesFolderPath, IniFolderPath) + "\\" + category_HDC.AssociateInifile;
            // HDC also gets DC-only voltage modes. It is the last category added.
            AssignDCVoltageModes(category_HDC);
            AddEquipmentCategoryToList(category_HDC, equipmentCategorySpecificIniFilePath);

        }
    }
}
