/*
 * Describes revision E of the DO-160 standard as a fixed set of equipment categories. The
 * constructor records the revision name, the standard name, the INI folder, the distortion limits
 * file and the waveform list file. LoadTestStandardContent then builds twelve categories in a
 * fixed order, six AC and six DC. Each category gets a display name, a type prefix, a voltage
 * range, a frequency range for the AC entries, and a structure INI file whose full path joins the
 * executing assembly's folder, IniFolderPath and the file name. AC entries go through
 * AssignACDCVoltageAndPhaseModes and DC entries through AssignDCVoltageModes. Each entry is then
 * passed with its path to AddEquipmentCategoryToList.
 */
using PowerSeries.Common;
using System;
using System.Linq;
using System.Reflection;


namespace NorveRex.Views.TestStandards.DO160.Software.Revisions
{
    public class Do160TestRevisionE : TestStandardRevision
    {

        private IniFileProviderForMil704Do160AbdBoeing787Test testDataProvider = new IniFileProviderForMil704Do160AbdBoeing787Test();

        /// <summary>
        /// These values are set before any derived revision's constructor body runs, so a subclass
        /// keeps whatever it does not overwrite. Revision F, for example, keeps the distortion
        /// limits file name.
        /// </summary>
        public Do160TestRevisionE()
        {

            RevisionName = "DO160_RevE";
            TestStandard = new TestStandard() { TestStandardName = "RTCA/DO160" };
            // This folder is read when LoadTestStandardContent builds each path, so a later
            // reassignment changes where the INI files are looked up.
            IniFolderPath = @"TestLibrary\DO160\DO160_RevE";
            DistortionLimitsIniFileName = "DO160_Distortion_Limits.ini";
            WaveformsListFileName = "Do160E_WaveformList.txt";
        }

        /// <summary>
        /// Plain auto-properties back the inherited overrides, so this constructor can assign them
        /// and a derived revision's constructor can reassign them.
        /// </summary>
        public override string RevisionName { get; set; }
        public override string WaveformsListFileName { get; set; }

        public override PowerSeries.UiPlugin.Core.ITestStandard TestStandard { get; set; }

        public override string IniFolderPath { get; set; }

        public override string DistortionLimitsIniFileName { get; set; }

        /// <summary>
        /// gets all the standard files 
        /// </summary>
        public override void LoadTestStandardContent()
        {
            //assembly path after aggregation
            string assemblyPath = Assembly.GetExecutingAssembly().Location.Split('\\').Reverse().Skip(1).Reverse().Aggregate((a, b) => a + "\\" + b);

            // assemblyPath splits the assembly location on backslashes, drops the last segment
            // (the file name) and rejoins the rest. For example, C:\Tools\bin\X.dll becomes
            // C:\Tools\bin. If Location is empty, nothing is left after Skip(1) and Aggregate
            // throws on the empty sequence. fileFullPath is reused for every category below.
            string fileFullPath = string.Empty;

            //---------------------------------------------------------------------------------------------------------
            TestEquipmentCategory testEquipmentCategory = new TestEquipmentCategory();
            // First of the constant-frequency AC categories. The name and type prefix are plain
            // labels, while the INI file name picks the path handed on below.
            testEquipmentCategory.CategoryName = "A(CF):115V/400Hz AC";
            testEquipmentCategory.AssociateInifile = "DO160_Structure_ACF115.ini";
            AssignACDCVoltageAndPhaseModes(testEquipmentCategory);
            testEquipmentCategory.VoltageRange.Min = 000;
            testEquipmentCategory.VoltageRange.Max = 115;
            // The constant-frequency types span 0 to 400 Hz, whereas the narrow and wide frequency
            // types below start at 360 Hz.
            testEquipmentCategory.FrequencyRange.Min = 000;
            testEquipmentCategory.FrequencyRange.Max = 400;
            testEquipmentCategory.CategoryType = "A(CF):";
            // Path.Combine joins the assembly folder and IniFolderPath, then the file name is
            // appended after a literal backslash. This gives, for example,
            // C:\Tools\bin\TestLibrary\DO160\DO160_RevE\DO160_Structure_ACF115.ini.
            fileFullPath = System.IO.Path.Combine(assemblyPath, IniFolderPath) + "\\" + testEquipmentCategory.AssociateInifile;
            // Called once per category, so the order of these blocks is the order in which
            // categories are added.
            AddEquipmentCategoryToList(testEquipmentCategory, fileFullPath);

            //-----------------------------------------------------------------------------------------------------------
            testEquipmentCategory = new TestEquipmentCategory();
            testEquipmentCategory.CategoryName = "A(CF):230V/400Hz AC";
            testEquipmentCategory.AssociateInifile = "DO160_Structure_ACF230.ini";
            testEquipmentCategory.CategoryType = "A(CF):";
            testEquipmentCategory.VoltageRange.Min = 000;
            testEquipmentCategory.VoltageRange.Max = 230;
            testEquipmentCategory.FrequencyRange.Min = 000;
            testEquipmentCategory.FrequencyRange.Max = 400;
            fileFullPath = System.IO.Path.Combine(assemblyPath, IniFolderPath) + "\\" + testEquipmentCategory.AssociateInifile;
            AssignACDCVoltageAndPhaseModes(testEquipmentCategory);
            AddEquipmentCategoryToList(testEquipmentCategory, fileFullPath);

            //------------------------------------------------------------------------------------------------------------
            testEquipmentCategory = new TestEquipmentCategory();
            testEquipmentCategory.CategoryName = "A(NF):115/360Hz-650Hz AC";
            testEquipmentCategory.AssociateInifile = "DO160_Structure_ANF115.ini";
            testEquipmentCategory.VoltageRange.Min = 000;
            testEquipmentCategory.CategoryType = "A(NF):";
            testEquipmentCategory.VoltageRange.Max = 115;
            // Narrow-frequency entries use 360 to 650 Hz. The voltage maximum of 115 or 230
            // follows the nominal voltage in the display name.
            testEquipmentCategory.FrequencyRange.Min = 360;
            testEquipmentCategory.FrequencyRange.Max = 650;
            fileFullPath = System.IO.Path.Combine(assemblyPath, IniFolderPath) + "\\" + testEquipmentCategory.AssociateInifile;
            AssignACDCVoltageAndPhaseModes(testEquipmentCategory);
            AddEquipmentCategoryToList(testEquipmentCategory, fileFullPath);

            //------------------------------------------------------------------------------------------------------------
            testEquipmentCategory = new TestEquipmentCategory();
            testEquipmentCategory.CategoryName = "A(NF):230V/360Hz-650Hz AC";
            testEquipmentCategory.AssociateInifile = "DO160_Structure_ANF230.ini";
            testEquipmentCategory.VoltageRange.Min = 000;
            testEquipmentCategory.VoltageRange.Max = 230;
            testEquipmentCategory.FrequencyRange.Min = 360;
            testEquipmentCategory.FrequencyRange.Max = 650;
            testEquipmentCategory.CategoryType = "A(NF):";
            fileFullPath = System.IO.Path.Combine(assemblyPath, IniFolderPath) + "\\" + testEquipmentCategory.AssociateInifile;
            AssignACDCVoltageAndPhaseModes(testEquipmentCategory);
            AddEquipmentCategoryToList(testEquipmentCategory, fileFullPath);

            //------------------------------------------------------------------------------------------------------------

            testEquipmentCategory = new TestEquipmentCategory();
            testEquipmentCategory.CategoryName = "A(WF):115V/360Hz-800Hz AC";
            testEquipmentCategory.AssociateInifile = "DO160_Structure_AWF115.ini";
            testEquipmentCategory.VoltageRange.Min = 000;
            testEquipmentCategory.VoltageRange.Max = 115;
            testEquipmentCategory.FrequencyRange.Min = 360;
            // The upper limit is 800 Hz in this revision; revision F raises it to 900 Hz for both
            // wide-frequency categories.
            testEquipmentCategory.FrequencyRange.Max = 800;
            testEquipmentCategory.CategoryType = "A(WF):";
            fileFullPath = System.IO.Path.Combine(assemblyPath, IniFolderPath) + "\\" + testEquipmentCategory.AssociateInifile;
            AssignACDCVoltageAndPhaseModes(testEquipmentCategory);
            AddEquipmentCategoryToList(testEquipmentCategory, fileFullPath);

            //------------------------------------------------------------------------------------------------------------
            testEquipmentCategory = new TestEquipmentCategory();
            testEquipmentCategory.CategoryName = "A(WF):230V/360Hz-800Hz AC";
            testEquipmentCategory.AssociateInifile = "DO160_Structure_AWF230.ini";
            testEquipmentCategory.VoltageRange.Min = 000;
            testEquipmentCategory.VoltageRange.Max = 230;
            testEquipmentCategory.FrequencyRange.Min = 360;
            testEquipmentCategory.FrequencyRange.Max = 800;
            testEquipmentCategory.CategoryType = "A(WF):";
            fileFullPath = System.IO.Path.Combine(assemblyPath, IniFolderPath) + "\\" + testEquipmentCategory.AssociateInifile;
            AssignACDCVoltageAndPhaseModes(testEquipmentCategory);
            AddEquipmentCategoryToList(testEquipmentCategory, fileFullPath);

            //-------------------------------------------------------------------------------------------------------------
            testEquipmentCategory = new TestEquipmentCategory();
            // DC categories set no frequency range and take their modes from AssignDCVoltageModes
            // instead of the AC/DC and phase assignment.
            testEquipmentCategory.CategoryName = "A:Conventional 28V DC";
            testEquipmentCategory.AssociateInifile = "DO160_Structure_ADC28.ini";
            testEquipmentCategory.VoltageRange.Min = 000;
            testEquipmentCategory.VoltageRange.Max = 28;
            // The type prefix here is the whole label 'A:Conventional', not just a letter as for
            // the B: entries.
            testEquipmentCategory.CategoryType = "A:Conventional";
            fileFullPath = System.IO.Path.Combine(assemblyPath, IniFolderPath) + "\\" + testEquipmentCategory.AssociateInifile;
            AssignDCVoltageModes(testEquipmentCategory);
            AddEquipmentCategoryToList(testEquipmentCategory, fileFullPath);

            //-------------------------------------------------------------------------------------------------------------
            testEquipmentCategory = new TestEquipmentCategory();
            testEquipmentCategory.CategoryName = "A:Conventional 14V DC";
            testEquipmentCategory.AssociateInifile = "DO160_Structure_ADC14.ini";
            testEquipmentCategory.VoltageRange.Min = 000;
            testEquipmentCategory.VoltageRange.Max = 14;
            testEquipmentCategory.CategoryType = "A:Conventional";
            fileFullPath = System.IO.Path.Combine(assemblyPath, IniFolderPath) + "\\" + testEquipmentCategory.AssociateInifile;
            AssignDCVoltageModes(testEquipmentCategory);
            AddEquipmentCategoryToList(testEquipmentCategory, fileFullPath);

            //-------------------------------------------------------------------------------------------------------------
            testEquipmentCategory = new TestEquipmentCategory();
            // The B and Z entries repeat the 28 V and 14 V pair, each with its own type prefix and
            // INI file.
            testEquipmentCategory.CategoryName = "B:28V DC";
            testEquipmentCategory.AssociateInifile = "DO160_Structure_BDC28.ini";
            testEquipmentCategory.VoltageRange.Min = 000;
            testEquipmentCategory.VoltageRange.Max = 28;
            testEquipmentCategory.CategoryType = "B:";
            fileFullPath = System.IO.Path.Combine(assemblyPath, IniFolderPath) + "\\" + testEquipmentCategory.AssociateInifile;
            AssignDCVoltageModes(testEquipmentCategory);
            AddEquipmentCategoryToList(testEquipmentCategory, fileFullPath);

            //-------------------------------------------------------------------------------------------------------------
            testEquipmentCategory = new TestEquipmentCategory();
            testEquipmentCategory.CategoryName = "B: 14V DC";
            testEquipmentCategory.AssociateInifile = "DO160_Structure_BDC14.ini";
            testEquipmentCategory.VoltageRange.Min = 000;
            testEquipmentCategory.VoltageRange.Max = 14;
            testEquipmentCategory.CategoryType = "B:";
            fileFullPath = System.IO.Path.Combine(assemblyPath, IniFolderPath) + "\\" + testEquipmentCategory.AssociateInifile;
            AssignDCVoltageModes(testEquipmentCategory);
            AddEquipmentCategoryToList(testEquipmentCategory, fileFullPath);

            //-------------------------------------------------------------------------------------------------------------
            testEquipmentCategory = new TestEquipmentCategory();
            testEquipmentCategory.CategoryName = "Z:Other 28V DC";
            testEquipmentCategory.AssociateInifile = "DO160_Structure_ZDC28.ini";
            testEquipmentCategory.VoltageRange.Min = 000;
            testEquipmentCategory.VoltageRange.Max = 28;
            testEquipmentCategory.CategoryType = "Z:Other";
            fileFullPath = System.IO.Path.Combine(assemblyPath, IniFolderPath) + "\\" + testEquipmentCategory.AssociateInifile;
            AssignDCVoltageModes(testEquipmentCategory);
            AddEquipmentCategoryToList(testEquipmentCategory, fileFullPath);

            //-------------------------------------------------------------------------------------------------------------
            testEquipmentCategory = new TestEquipmentCategory();
            testEquipmentCategory.CategoryName = "Z:Other 14V DC";
            testEquipmentCategory.AssociateInifile = "DO160_Structure_ZDC14.ini";
            testEquipmentCategory.VoltageRange.Min = 000;
            testEquipmentCategory.VoltageRange.Max = 14;
            testEquipmentCategory.CategoryType = "Z:Other";
            fileFullPath = System.IO.Path.Combine(assemblyPath, IniFolderPath) + "\\" + testEquipmentCategory.AssociateInifile;
            AssignDCVoltageModes(testEquipmentCategory);
            // Last entry. Revision E ends with twelve categories, the 14 V Z type added last.
            AddEquipmentCategoryToList(testEquipmentCategory, fileFullPath);
        }
    }
}
