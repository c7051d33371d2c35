/*
 * Supplies revision B of the Boeing 787 test standard in the same shape as revision A. It points
 * at the B787_RevB INI folder and the B787B waveform list, and keeps the same distortion-limits
 * file name. LoadTestStandardContent registers ten categories in a fixed order. The four AC ones
 * all span 0 to 800 Hz and are configured by AssignACDCVoltageAndPhaseModes. The six DC types set
 * only a voltage ceiling and are configured by AssignDCVoltageModes. Each category's INI path is
 * built from the executable's folder, then IniFolderPath, then the category's own file name.
 */
using PowerSeries.Common;
using PowerSeries.UiPlugin.Core;
using System.Linq;

namespace NorveRex.Views.TestStandards.Boeing787.Software.Revisions
{
    /// <summary>
    /// Revision B adds 235 V and ground handling AC categories and a sixth DC type.
    /// </summary>
    public class Boeing787TestRevisionB : TestStandardRevision
    {
        private PowerSeries.Common.IniFileProviderForMil704Do160AbdBoeing787Test testDataProvider = new PowerSeries.Common.IniFileProviderForMil704Do160AbdBoeing787Test();

        public override string RevisionName { get; set; }
        public override string WaveformsListFileName { get; set; }
        public override ITestStandard TestStandard { get; set; }
        public override string IniFolderPath { get; set; }
        public override string DistortionLimitsIniFileName { get; set; }
       
        /// <summary>
        /// Only the revision-specific names are set here; categories are built later, when
        /// LoadTestStandardContent is called, and IniFolderPath is resolved against the assembly
        /// folder at that point.
        /// </summary>
        public Boeing787TestRevisionB()
        {
            RevisionName = "B787_RevB";
            TestStandard = new TestStandard() { TestStandardName = "Boeing787" };
            IniFolderPath = "TestLibrary\\Boeing787\\B787_RevB";
            DistortionLimitsIniFileName = "B787_Distortion_Limits.ini";
            WaveformsListFileName = "B787B_WaveformList.txt";
        }

        public override void LoadTestStandardContent()
        {
            // The final path segment, the assembly file, is removed and the rest joined with
            // backslashes: D:\Tools\bin\app.exe gives D:\Tools\bin. A location with no backslash
            // leaves nothing to join, and Aggregate throws.
            string backTwoDictoriesExeFolder = System.Reflection.Assembly.GetExecutingAssembly().Location.Split('\\').Reverse().Skip(1).Reverse().Aggregate((a, b) => a + "\\" + b);

            string testStructureFilePath = string.Empty;
            // Reused for every block; each block starts with a new instance, so earlier categories
            // passed to the list keep their settings.
            TestEquipmentCategory newCategory;


            newCategory = new TestEquipmentCategory();
            newCategory.CategoryName = "AC: 115V / 360-800 Hz VF";
            newCategory.AssociateInifile = "787_Structure_Tbl_115VAC.ini";
            newCategory.VoltageRange.Min = 0;
            newCategory.VoltageRange.Max = 115;
            newCategory.FrequencyRange.Min = 0;
            newCategory.FrequencyRange.Max = 800;
            // Path.Combine joins the two folders, then the file name follows a literal backslash:
            // D:\Tools\bin, TestLibrary\Boeing787\B787_RevB and 787_Structure_Tbl_115VAC.ini give
            // D:\Tools\bin\TestLibrary\Boeing787\B787_RevB\787_Structure_Tbl_115VAC.ini.
            testStructureFilePath = System.IO.Path.Combine(backTwoDictoriesExeFolder, IniFolderPath) + "\\" + newCategory.AssociateInifile;
            // The mode helper is applied before AddEquipmentCategoryToList, so the category is
            // passed on after the helper has acted on it.
            AssignACDCVoltageAndPhaseModes(newCategory);
            AddEquipmentCategoryToList(newCategory, testStructureFilePath);

            newCategory = new TestEquipmentCategory();
            // The 235 V category takes the place of revision A's 230 V one and has its own INI
            // file.
            newCategory.CategoryName = "AC: 235V / 360-800 Hz VF";
            newCategory.AssociateInifile = "787_Structure_Tbl_235VAC.ini";
            newCategory.VoltageRange.Min = 0;
            newCategory.VoltageRange.Max = 235;
            newCategory.FrequencyRange.Min = 0;
            newCategory.FrequencyRange.Max = 800;
            testStructureFilePath = System.IO.Path.Combine(backTwoDictoriesExeFolder, IniFolderPath) + "\\" + newCategory.AssociateInifile;
            AssignACDCVoltageAndPhaseModes(newCategory);
            AddEquipmentCategoryToList(newCategory, testStructureFilePath);


            newCategory = new TestEquipmentCategory();
            // Each ground handling category reuses the voltage ceiling (115 V here, 235 V next)
            // and the frequency range of the matching AC category, but points at a separate GHE
            // INI file.
            newCategory.CategoryName = "AC: Ground Handling Equipment 115Vac";
            newCategory.AssociateInifile = "787_Structure_Tbl_GHE115VAC.ini";
            newCategory.VoltageRange.Min = 0;
            newCategory.VoltageRange.Max = 115;
            newCategory.FrequencyRange.Min = 0;
            newCategory.FrequencyRange.Max = 800;
            testStructureFilePath = System.IO.Path.Combine(backTwoDictoriesExeFolder, IniFolderPath) + "\\" + newCategory.AssociateInifile;
            AssignACDCVoltageAndPhaseModes(newCategory);
            AddEquipmentCategoryToList(newCategory, testStructureFilePath);


            newCategory = new TestEquipmentCategory();
            newCategory.CategoryName = "AC: Ground Handling Equipment 235Vac";
            newCategory.AssociateInifile = "787_Structure_Tbl_GHE235VAC.ini";
            newCategory.VoltageRange.Min = 0;
            newCategory.VoltageRange.Max = 235;
            newCategory.FrequencyRange.Min = 0;
            newCategory.FrequencyRange.Max = 800;
            testStructureFilePath = System.IO.Path.Combine(backTwoDictoriesExeFolder, IniFolderPath) + "\\" + newCategory.AssociateInifile;
            AssignACDCVoltageAndPhaseModes(newCategory);
            AddEquipmentCategoryToList(newCategory, testStructureFilePath);


            // From here on only VoltageRange is set; DC categories leave FrequencyRange at its
            // TestEquipmentCategory default and use AssignDCVoltageModes.
            newCategory = new TestEquipmentCategory();
            newCategory.CategoryName = "DC Type 1:28 V DC";
            newCategory.AssociateInifile = "787_Structure_Tbl_TYPE1DC.ini";
            newCategory.VoltageRange.Min = 0;
            newCategory.VoltageRange.Max = 28;
            testStructureFilePath = System.IO.Path.Combine(backTwoDictoriesExeFolder, IniFolderPath) + "\\" + newCategory.AssociateInifile;
            AssignDCVoltageModes(newCategory);
            AddEquipmentCategoryToList(newCategory, testStructureFilePath);

            newCategory = new TestEquipmentCategory();
            newCategory.CategoryName = "DC Type 2:24 V DC";
            newCategory.AssociateInifile = "787_Structure_Tbl_TYPE2DC.ini";
            newCategory.VoltageRange.Min = 0;
            newCategory.VoltageRange.Max = 24;
            testStructureFilePath = System.IO.Path.Combine(backTwoDictoriesExeFolder, IniFolderPath) + "\\" + newCategory.AssociateInifile;
            AssignDCVoltageModes(newCategory);
            AddEquipmentCategoryToList(newCategory, testStructureFilePath);


            newCategory = new TestEquipmentCategory();
            newCategory.CategoryName = "DC Type 3:24 V DC";
            newCategory.AssociateInifile = "787_Structure_Tbl_TYPE3DC.ini";
            newCategory.VoltageRange.Min = 0;
            newCategory.VoltageRange.Max = 24;
            testStructureFilePath = System.IO.Path.Combine(backTwoDictoriesExeFolder, IniFolderPath) + "\\" + newCategory.AssociateInifile;
            AssignDCVoltageModes(newCategory);
            AddEquipmentCategoryToList(newCategory, testStructureFilePath);         


            newCategory = new TestEquipmentCategory();
            newCategory.CategoryName = "DC Type 4:28 V DC";
            newCategory.AssociateInifile = "787_Structure_Tbl_TYPE4DC.ini";
            newCategory.VoltageRange.Min = 0;
            newCategory.VoltageRange.Max = 28;
            testStructureFilePath = System.IO.Path.Combine(backTwoDictoriesExeFolder, IniFolderPath) + "\\" + newCategory.AssociateInifile;
            AssignDCVoltageModes(newCategory);
            AddEquipmentCategoryToList(newCategory, testStructureFilePath);

            newCategory = new TestEquipmentCategory();
            newCategory.CategoryName = "DC Type 5:270 V DC";
            newCategory.AssociateInifile = "787_Structure_Tbl_TYPE5DC.ini";
            newCategory.VoltageRange.Min = 0;
            newCategory.VoltageRange.Max = 270;
            testStructureFilePath = System.IO.Path.Combine(backTwoDictoriesExeFolder, IniFolderPath) + "\\" + newCategory.AssociateInifile;
            AssignDCVoltageModes(newCategory);
            AddEquipmentCategoryToList(newCategory, testStructureFilePath);


            // Type 6, spanning 0 to 130 V, is added last and so ends the category order.
            newCategory = new TestEquipmentCategory();
            newCategory.CategoryName = "DC Type 6:130 V DC";
            newCategory.AssociateInifile = "787_Structure_Tbl_TYPE6DC.ini";
            newCategory.VoltageRange.Min = 0;
            newCategory.VoltageRange.Max = 130;
            testStructureFilePath = System.IO.Path.Combine(backTwoDictoriesExeFolder, IniFolderPath) + "\\" + newCategory.AssociateInifile;
            AssignDCVoltageModes(newCategory);
            AddEquipmentCategoryToList(newCategory, testStructureFilePath);
        }
    }
}
