/*
 * Gives one revision of a power test standard its names and file locations, and loads that
 * revision's five equipment categories, Tables A to E. The constructor stores the revision name,
 * the standard name, a relative INI folder and the distortion-limit and waveform-list file names.
 * LoadTestStandardContent depends on IniFolderPath from the constructor. It resolves each table's
 * INI file under the executing assembly's folder. Before handing each category and path to
 * AddEquipmentCategoryToList, it assigns AC/DC and phase modes for Tables A to C and DC modes for
 * Tables D and E.
 */
using System;
using System.Linq;
using System.IO;
using PowerSeries.Common;
using PowerSeries.UiPlugin.Core;
using System.Reflection;
namespace NorveRex.Views.TestStandards.AirbusABD010018.Software.Revisions
{
    public class AirbusABD010018TestRevisionE : TestStandardRevision
    {
        #region Private Fields
        IniFileProviderForMil704Do160AbdBoeing787Test testDataProvider = new IniFileProviderForMil704Do160AbdBoeing787Test();
        #endregion
        #region Class Constructor
        /// <summary>
        /// Values are only stored here, and this constructor reads no file, so a missing folder or
        /// INI file surfaces only during LoadTestStandardContent.
        /// </summary>
        public AirbusABD010018TestRevisionE()
            : base()
        {
            RevisionName = "AirbusABD010018_RevE";
            // The standard object carries only its name.
            TestStandard = new TestStandard() { TestStandardName = "AirbusABD010018" };
            IniFolderPath = @"TestLibrary\ABD010018\ABD010018_RevE";
            DistortionLimitsIniFileName = "ABD010018_Distortion_Limits.ini";
            WaveformsListFileName = "ABD_WaveformList.txt";
        }
        #endregion
        #region Overridden Properties

        #region RevisionName
        /// <summary>
        /// This property represents the name of the revision under consideration.
        /// </summary>
        public override string RevisionName
        {
            get; set;
        }
        #endregion

        #region WaveformsListFileName
        /// <summary>
        /// This property represents the name of the file containing the list of waveforms.
        /// </summary>
        public override string WaveformsListFileName
        {
            get; set;
        }
        #endregion

        #region TestStandard
        /// <summary>
        /// This propery represents the associated test standard.
        /// </summary>
        public override ITestStandard TestStandard
        {
            get; set;
        }
        #endregion

        #region IniFolderPath
        /// <summary>
        /// This propery represents the folder path containing the files pertaining to the different table entries.
        /// </summary>
        public override string IniFolderPath
        {
            get; set;
        }
        #endregion

        #region DistortionLimitsIniFileName
        /// <summary>
        /// This propery represents the INI file containing the distortion limits.
        /// </summary>
        public override string DistortionLimitsIniFileName
        {
            get; set;
        }
        #endregion

        #endregion
        #region Overridden Methods

        #region LoadTestStandardContent
        /// <summary>
        /// This method can be used to load the test standard content as per the requirements of the GUI.
        /// </summary>
        public override void LoadTestStandardContent()
        {
            // location where the UI module will be running from.
            string codeBase = Assembly.GetExecutingAssembly().Location;
            // Splits the assembly location on backslashes, drops the final segment (the file name)
            // and joins the rest again, e.g. "D:\Tools\Plugin.dll" becomes "D:\Tools". An empty or
            // backslash-free location leaves nothing to aggregate, and Aggregate throws
            // InvalidOperationException.
            var testLibraryPathPrefix = codeBase.Split('\\').Reverse().Skip(1).Reverse().Aggregate((a, b) => a + "\\" + b);
            string iniFilePath = string.Empty;
            #region Table A

            // The nested initializers fill Min and Max on the range objects the new category
            // already holds, so those objects must be created by the category itself.
            TestEquipmentCategory airbusABD010018EquipmentCategory = new TestEquipmentCategory
            {
                CategoryName = "Table A: 115 V/400 Hz CF AC Power",
                AssociateInifile = "ABD_Structure_Tbl_A.ini",
                VoltageRange = { Min = 0, Max = 115 },
                FrequencyRange = { Min = 0, Max = 400 }
            };
            // E.g. "D:\Tools\TestLibrary\ABD010018\ABD010018_RevE\ABD_Structure_Tbl_A.ini"; the
            // file name is appended after Path.Combine with an explicit backslash.
            iniFilePath = Path.Combine(testLibraryPathPrefix, IniFolderPath) + "\\" + airbusABD010018EquipmentCategory.AssociateInifile;
            // Assigned first so the category is complete when AddEquipmentCategoryToList gets it.
            AssignACDCVoltageAndPhaseModes(airbusABD010018EquipmentCategory);
            AddEquipmentCategoryToList(airbusABD010018EquipmentCategory, iniFilePath);
            #endregion
            #region Table B
            // Each table gets its own object, so the categories already added stay unchanged when
            // the variable is reassigned.
            airbusABD010018EquipmentCategory = new TestEquipmentCategory
            {
                CategoryName = "Table B: 26 V/400 Hz CF AC Power",
                AssociateInifile = "ABD_Structure_Tbl_B.ini",
                VoltageRange = { Min = 0, Max = 26 },
                FrequencyRange = { Min = 0, Max = 400 }
            };
            iniFilePath = Path.Combine(testLibraryPathPrefix, IniFolderPath) + "\\" + airbusABD010018EquipmentCategory.AssociateInifile;
            AssignACDCVoltageAndPhaseModes(airbusABD010018EquipmentCategory);
            AddEquipmentCategoryToList(airbusABD010018EquipmentCategory, iniFilePath);
            #endregion

            #region Table C
            // Table C accepts 360 to 800 for frequency, unlike Tables A and B, whose frequency
            // range starts at 0.
            airbusABD010018EquipmentCategory = new TestEquipmentCategory
            {
                CategoryName = "Table C: 115 V/360-800 Hz CF AC Power",
                AssociateInifile = "ABD_Structure_Tbl_C.ini",
                VoltageRange = { Min = 0, Max = 115 },
                FrequencyRange = { Min = 360, Max = 800 }
            };
            iniFilePath = Path.Combine(testLibraryPathPrefix, IniFolderPath) + "\\" + airbusABD010018EquipmentCategory.AssociateInifile;
            AssignACDCVoltageAndPhaseModes(airbusABD010018EquipmentCategory);
            AddEquipmentCategoryToList(airbusABD010018EquipmentCategory, iniFilePath);
            #endregion
            #region Table D
            // DC table: FrequencyRange is left at its initial value and only DC voltage modes are
            // assigned.
            airbusABD010018EquipmentCategory = new TestEquipmentCategory
            {
                CategoryName = "Table D: Conventional 20 V DC Network Power",
                AssociateInifile = "ABD_Structure_Tbl_D.ini",
                VoltageRange = { Min = 0, Max = 20 },
            };
            iniFilePath = Path.Combine(testLibraryPathPrefix, IniFolderPath) + "\\" + airbusABD010018EquipmentCategory.AssociateInifile;
            AssignDCVoltageModes(airbusABD010018EquipmentCategory);
            AddEquipmentCategoryToList(airbusABD010018EquipmentCategory, iniFilePath);
            #endregion

            #region Table E
            // Follows Table D's DC pattern with a separate INI file; this is the last category
            // added, so it ends up after Tables A to D in the order of the calls.
            airbusABD010018EquipmentCategory = new TestEquipmentCategory
            {
                CategoryName = "Table E: NDPT 20 V DC Network Power",
                AssociateInifile = "ABD_Structure_Tbl_E.ini",
                VoltageRange = { Min = 0, Max = 20 },
            };
            iniFilePath = Path.Combine(testLibraryPathPrefix, IniFolderPath) + "\\" + airbusABD010018EquipmentCategory.AssociateInifile;
            AssignDCVoltageModes(airbusABD010018EquipmentCategory);
            AddEquipmentCategoryToList(airbusABD010018EquipmentCategory, iniFilePath);
            #endregion
        }
        #endregion
        #endregion


    }
}
