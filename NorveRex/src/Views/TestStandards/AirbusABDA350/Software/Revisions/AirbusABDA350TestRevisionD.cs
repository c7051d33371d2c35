/*
 * Describes one revision of a test standard. The constructor fixes the revision name, the standard
 * name, the INI folder, and the distortion-limit and waveform-list file names.
 * LoadTestStandardContent registers nine equipment categories, each given a display name, a
 * structure INI file, voltage and frequency ranges and its voltage/phase modes. Each category is
 * then passed, with the full path of its INI file, to AddEquipmentCategoryToList. That path starts
 * at the executing assembly's folder joined with IniFolderPath, so the folder set in the
 * constructor selects which INI files are used.
 */
namespace NorveRex.Views.TestStandards.AirbusABDA350.Software.Revisions
{
    using NorveRex.PresentationEntities;
    using NorveRex.Views.TestStandards.Entities;
    using PowerSeries.Common;
    using PowerSeries.Common.Enums;
    using PowerSeries.Common.Logging;
    using PowerSeries.UiPlugin.Core;
    using System;
    using System.IO;
    using System.Linq;
    using System.Reflection;

    public class AirbusABDA350TestRevisionD : TestStandardRevision
    {
         #region Properties

        public override string RevisionName { get; set; }
        public override string WaveformsListFileName { get; set; }
        public override ITestStandard TestStandard { get; set; }
        public override string IniFolderPath { get; set; }
        public override string DistortionLimitsIniFileName { get; set; }
        IniFileProviderForMil704Do160AbdBoeing787Test testDataProvider = new IniFileProviderForMil704Do160AbdBoeing787Test();
        
       #endregion

        #region Construtor

        public AirbusABDA350TestRevisionD()
        {
            // RevisionName and the RevD ending of IniFolderPath set this revision apart from the
            // other revision classes. The category INI names in LoadTestStandardContent are looked
            // up in that folder.
            RevisionName = "AirbusABD_A350D";
            TestStandard = new TestStandard() { TestStandardName = "AirbusABDA350" };
            IniFolderPath = @"TestLibrary\AirbusABDA350\ABD_A350_RevD";
            DistortionLimitsIniFileName = "ABD_A350_Distortion_Limits.ini";
            WaveformsListFileName = "ABD350B_WaveformList.txt";
        }

        #endregion

        #region Methods

        /// <summary>
        /// The application folder is found by splitting the assembly location on backslashes,
        /// reversing, skipping one segment and reversing back, which strips the assembly file name.
        /// Aggregate rejoins what remains with backslashes, so C:\App\bin\Tool.dll yields
        /// C:\App\bin. Every block below keeps one order: set the fields, build the path, assign
        /// the modes, then add. Setting the modes before the add call means each category is
        /// complete when handed over.
        /// </summary>
        public override void LoadTestStandardContent()
        {
            //Application Folder
            string currentLocation = Assembly.GetExecutingAssembly().Location.Split('\\').Reverse().Skip(1).Reverse().Aggregate((a, b) => { return a + "\\" + b; });
            // Overwritten per category; it holds only the path of the category being added.
            string filename = string.Empty;

            // SVF
            TestEquipmentCategory testEquipCategory = new TestEquipmentCategory();
            // The 115 V categories span 0 to 115 V and 0 to 400 Hz.
            testEquipCategory.CategoryName = "SVF: 115VAC, VF";
            testEquipCategory.AssociateInifile = "ABD_A350_Structure_SVF.ini";
            testEquipCategory.VoltageRange.Min = 00.0;
            testEquipCategory.VoltageRange.Max = 115;
            testEquipCategory.FrequencyRange.Min = 0;
            testEquipCategory.FrequencyRange.Max = 400;

            // Path.Combine joins the application folder and IniFolderPath, and the INI name is
            // appended after a literal backslash. For example, C:\App\bin gives
            // C:\App\bin\TestLibrary\AirbusABDA350\ABD_A350_RevD\ABD_A350_Structure_SVF.ini.
            filename = System.IO.Path.Combine(currentLocation, IniFolderPath) + "\\" + testEquipCategory.AssociateInifile;
            // The eight VAC categories go through AssignACDCVoltageAndPhaseModes; only LDC goes
            // through AssignDCVoltageModes.
            AssignACDCVoltageAndPhaseModes(testEquipCategory);
            AddEquipmentCategoryToList(testEquipCategory, filename);

            // SCF
            testEquipCategory = new TestEquipmentCategory();
            // A new TestEquipmentCategory is created for each block, so later field assignments
            // never reach a category already given to AddEquipmentCategoryToList. The VF and 400Hz
            // categories are given the same 0 to 400 frequency range here.
            testEquipCategory.CategoryName = "SCF: 115VAC, 400Hz";
            testEquipCategory.AssociateInifile = "ABD_A350_Structure_SCF.ini";
            testEquipCategory.VoltageRange.Min = 00.0;
            testEquipCategory.VoltageRange.Max = 115;
            testEquipCategory.FrequencyRange.Min = 0;
            testEquipCategory.FrequencyRange.Max = 400;

            filename = System.IO.Path.Combine(currentLocation, IniFolderPath) + "\\" + testEquipCategory.AssociateInifile;
            AssignACDCVoltageAndPhaseModes(testEquipCategory);
            AddEquipmentCategoryToList(testEquipCategory, filename);

            // TVF
            testEquipCategory = new TestEquipmentCategory();
            testEquipCategory.CategoryName = "TVF:115VAC, VF";
            testEquipCategory.AssociateInifile = "ABD_A350_Structure_TVF.ini";
            testEquipCategory.VoltageRange.Min = 00.0;
            testEquipCategory.VoltageRange.Max = 115;
            testEquipCategory.FrequencyRange.Min = 0;
            testEquipCategory.FrequencyRange.Max = 400;

            filename = System.IO.Path.Combine(currentLocation, IniFolderPath) + "\\" + testEquipCategory.AssociateInifile;
            AssignACDCVoltageAndPhaseModes(testEquipCategory);
            AddEquipmentCategoryToList(testEquipCategory, filename);

            // TCF
            testEquipCategory = new TestEquipmentCategory();
            testEquipCategory.CategoryName = "TCF: 115VAC, 400 Hz";
            testEquipCategory.AssociateInifile = "ABD_A350_Structure_TCF.ini";
            testEquipCategory.VoltageRange.Min = 00.0;
            testEquipCategory.VoltageRange.Max = 115;
            testEquipCategory.FrequencyRange.Min = 0;
            testEquipCategory.FrequencyRange.Max = 400;

            filename = System.IO.Path.Combine(currentLocation, IniFolderPath) + "\\" + testEquipCategory.AssociateInifile;
            AssignACDCVoltageAndPhaseModes(testEquipCategory);
            AddEquipmentCategoryToList(testEquipCategory, filename);

            // SVFH
            testEquipCategory = new TestEquipmentCategory();
            // The 230 V categories differ from their 115 V counterparts only in VoltageRange.Max,
            // which is 230 instead of 115.
            testEquipCategory.CategoryName = "SVFH: 230VAC, VF";
            testEquipCategory.AssociateInifile = "ABD_A350_Structure_SVFH.ini";
            testEquipCategory.VoltageRange.Min = 00.0;
            testEquipCategory.VoltageRange.Max = 230;
            testEquipCategory.FrequencyRange.Min = 0;
            testEquipCategory.FrequencyRange.Max = 400;

            filename = System.IO.Path.Combine(currentLocation, IniFolderPath) + "\\" + testEquipCategory.AssociateInifile;
            AssignACDCVoltageAndPhaseModes(testEquipCategory);
            AddEquipmentCategoryToList(testEquipCategory, filename);

            // SCFH
            testEquipCategory = new TestEquipmentCategory();
            testEquipCategory.CategoryName = "SCFH: 230VAC, 400Hz";
            testEquipCategory.AssociateInifile = "ABD_A350_Structure_SCFH.ini";
            testEquipCategory.VoltageRange.Min = 00.0;
            testEquipCategory.VoltageRange.Max = 230;
            testEquipCategory.FrequencyRange.Min = 0;
            testEquipCategory.FrequencyRange.Max = 400;

            filename = System.IO.Path.Combine(currentLocation, IniFolderPath) + "\\" + testEquipCategory.AssociateInifile;
            AssignACDCVoltageAndPhaseModes(testEquipCategory);
            AddEquipmentCategoryToList(testEquipCategory, filename);

            // TVFH
            testEquipCategory = new TestEquipmentCategory();
            testEquipCategory.CategoryName = "TVFH: 230VAC, VF";
            testEquipCategory.AssociateInifile = "ABD_A350_Structure_TVFH.ini";
            testEquipCategory.VoltageRange.Min = 00.0;
            testEquipCategory.VoltageRange.Max = 230;
            testEquipCategory.FrequencyRange.Min = 0;
            testEquipCategory.FrequencyRange.Max = 400;

            filename = System.IO.Path.Combine(currentLocation, IniFolderPath) + "\\" + testEquipCategory.AssociateInifile;
            AssignACDCVoltageAndPhaseModes(testEquipCategory);
            AddEquipmentCategoryToList(testEquipCategory, filename);

            // TCFH
            testEquipCategory = new TestEquipmentCategory();
            testEquipCategory.CategoryName = "TCFH: 230VAC, 400Hz";
            testEquipCategory.AssociateInifile = "ABD_A350_Structure_TCFH.ini";
            testEquipCategory.VoltageRange.Min = 00.0;
            testEquipCategory.VoltageRange.Max = 230;
            testEquipCategory.FrequencyRange.Min = 0;
            testEquipCategory.FrequencyRange.Max = 400;

            filename = System.IO.Path.Combine(currentLocation, IniFolderPath) + "\\" + testEquipCategory.AssociateInifile;
            AssignACDCVoltageAndPhaseModes(testEquipCategory);
            AddEquipmentCategoryToList(testEquipCategory, filename);

            // LDC
            testEquipCategory = new TestEquipmentCategory();
            // LDC sets no FrequencyRange and keeps the starting value of a new
            // TestEquipmentCategory. Its voltage range is 0 to 28.
            testEquipCategory.CategoryName = "LDC:28 V DC";
            testEquipCategory.AssociateInifile = "ABD_A350_Structure_LDC.ini";
            testEquipCategory.VoltageRange.Min = 00.0;
            testEquipCategory.VoltageRange.Max = 28;

            filename = System.IO.Path.Combine(currentLocation, IniFolderPath) + "\\" + testEquipCategory.AssociateInifile;
            // The DC-only helper is used here instead of the AC/DC and phase helper applied to the
            // other eight categories.
            AssignDCVoltageModes(testEquipCategory);
            AddEquipmentCategoryToList(testEquipCategory, filename);
        }

        #endregion
    }
}
