/*
 * Describes revision F of DO-160 by reusing revision E's setup and replacing its category list.
 * The inherited constructor runs first and sets every revision value. This constructor then
 * overwrites the revision name, standard name, INI folder and waveform list, and keeps the
 * distortion limits file. LoadTestStandardContent builds fourteen categories without calling the
 * base method: the same twelve as revision E, with the wide-frequency types reaching 900 Hz
 * instead of 800 Hz, plus two D-type DC categories at 270 V and 135 V. Every structure INI path
 * resolves under the revision F folder.
 */
using PowerSeries.Common;
using System;
using System.Linq;
using System.Reflection;


namespace NorveRex.Views.TestStandards.DO160.Software.Revisions
{
    public class Do160TestRevisionF : Do160TestRevisionE
    {

        private IniFileProviderForMil704Do160AbdBoeing787Test testDataProvider = new IniFileProviderForMil704Do160AbdBoeing787Test();

        /// <summary>
        /// Runs after Do160TestRevisionE's constructor, so DistortionLimitsIniFileName stays
        /// DO160_Distortion_Limits.ini and only the four values below change.
        /// </summary>
        public Do160TestRevisionF()
        {
            RevisionName = "DO160_RevF";
            // The standard is named DO160 here, not RTCA/DO160 as in revision E.
            TestStandard = new TestStandard() { TestStandardName = "DO160" };
            // The INI file names below match revision E. Because this folder is read when paths
            // are built, each one resolves inside DO160_RevF instead.
            IniFolderPath = @"TestLibrary\DO160\DO160_RevF";
            WaveformsListFileName = "Do160F_WaveformList.txt";
        }

        /// <summary>
        /// gets all the standard files 
        /// </summary>
        public override void LoadTestStandardContent()
        {
            //assembly path after aggregation
            string assemblyPath = Assembly.GetExecutingAssembly().Location.Split('\\').Reverse().Skip(1).Reverse().Aggregate((a, b) => a + "\\" + b);

            // As in revision E, assemblyPath is the assembly location minus its last backslash
            // segment, and an empty Location would make Aggregate throw. This override does not
            // call base.LoadTestStandardContent, so the category list here comes only from the
            // blocks below.
            string fileFullPath = string.Empty;
            //---------------------------------------------------------------------------------------------------------
            TestEquipmentCategory testEquipmentCategory = new TestEquipmentCategory();
            // The entries down to Z:Other 14V DC repeat revision E except for the wide-frequency
            // upper limit, so a change to a shared category has to be made in both revisions.
            testEquipmentCategory.CategoryName = "A(CF):115V/400Hz AC";
            testEquipmentCategory.AssociateInifile = "DO160_Structure_ACF115.ini";
            AssignACDCVoltageAndPhaseModes(testEquipmentCategory);
            testEquipmentCategory.VoltageRange.Min = 000;
            testEquipmentCategory.VoltageRange.Max = 115;
            testEquipmentCategory.FrequencyRange.Min = 000;
            testEquipmentCategory.FrequencyRange.Max = 400;
            testEquipmentCategory.CategoryType = "A(CF):";
            // This builds, for example,
            // C:\Tools\bin\TestLibrary\DO160\DO160_RevF\DO160_Structure_ACF115.ini, with the same
            // literal-backslash join as in revision E.
            fileFullPath = System.IO.Path.Combine(assemblyPath, IniFolderPath) + "\\" + testEquipmentCategory.AssociateInifile;
            // The category is handed over before the next block replaces the local variable with a
            // new instance, so each call adds a separate object.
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
            testEquipmentCategory.FrequencyRange.Min = 360;
            // The narrow-frequency types stay at 360 to 650 Hz, as in revision E.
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
            // The display name and the limit below both say 900 Hz; revision E used 800 Hz for
            // this 115 V wide-frequency type.
            testEquipmentCategory.CategoryName = "A(WF):115V/360Hz-900Hz AC";
            testEquipmentCategory.AssociateInifile = "DO160_Structure_AWF115.ini";
            testEquipmentCategory.VoltageRange.Min = 000;
            testEquipmentCategory.VoltageRange.Max = 115;
            testEquipmentCategory.FrequencyRange.Min = 360;
            // Raising this maximum from 800 to 900 Hz is the only change in this block from
            // revision E.
            testEquipmentCategory.FrequencyRange.Max = 900;
            testEquipmentCategory.CategoryType = "A(WF):";
            fileFullPath = System.IO.Path.Combine(assemblyPath, IniFolderPath) + "\\" + testEquipmentCategory.AssociateInifile;
            AssignACDCVoltageAndPhaseModes(testEquipmentCategory);
            AddEquipmentCategoryToList(testEquipmentCategory, fileFullPath);

            //------------------------------------------------------------------------------------------------------------
            testEquipmentCategory = new TestEquipmentCategory();
            testEquipmentCategory.CategoryName = "A(WF):230V/360Hz-900Hz AC";
            testEquipmentCategory.AssociateInifile = "DO160_Structure_AWF230.ini";
            testEquipmentCategory.VoltageRange.Min = 000;
            testEquipmentCategory.VoltageRange.Max = 230;
            testEquipmentCategory.FrequencyRange.Min = 360;
            // The 230 V wide-frequency type gets the same 360 to 900 Hz range.
            testEquipmentCategory.FrequencyRange.Max = 900;
            testEquipmentCategory.CategoryType = "A(WF):";
            fileFullPath = System.IO.Path.Combine(assemblyPath, IniFolderPath) + "\\" + testEquipmentCategory.AssociateInifile;
            AssignACDCVoltageAndPhaseModes(testEquipmentCategory);
            AddEquipmentCategoryToList(testEquipmentCategory, fileFullPath);

            //-------------------------------------------------------------------------------------------------------------
            testEquipmentCategory = new TestEquipmentCategory();
            // DC entries set only a voltage range, with no frequency range, and use
            // AssignDCVoltageModes.
            testEquipmentCategory.CategoryName = "A:Conventional 28V DC";
            testEquipmentCategory.AssociateInifile = "DO160_Structure_ADC28.ini";
            testEquipmentCategory.VoltageRange.Min = 000;
            testEquipmentCategory.VoltageRange.Max = 28;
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
            // The Z types close the part shared with revision E; the two blocks after them exist
            // only in revision F.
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
            AddEquipmentCategoryToList(testEquipmentCategory, fileFullPath);

            //-------------------------------------------------------------------------------------------------------------
            testEquipmentCategory = new TestEquipmentCategory();
            // First of the two D-type categories. Unlike every other entry it assigns no
            // CategoryType, so that property keeps whatever value a new TestEquipmentCategory
            // starts with.
            testEquipmentCategory.CategoryName = "D:Other 270V DC";
            testEquipmentCategory.AssociateInifile = "DO160_Structure_DDC270.ini";
            testEquipmentCategory.VoltageRange.Min = 000;
            // Voltage range of 0 to 270 V, the highest maximum in either revision.
            testEquipmentCategory.VoltageRange.Max = 270;
            fileFullPath = System.IO.Path.Combine(assemblyPath, IniFolderPath) + "\\" + testEquipmentCategory.AssociateInifile;
            // Handled as DC, like the A, B and Z DC types.
            AssignDCVoltageModes(testEquipmentCategory);
            AddEquipmentCategoryToList(testEquipmentCategory, fileFullPath);

            //-------------------------------------------------------------------------------------------------------------
            testEquipmentCategory = new TestEquipmentCategory();
            // The second D-type entry, at 0 to 135 V, also has no CategoryType and is the last of
            // the fourteen categories added.
            testEquipmentCategory.CategoryName = "D:Other 135V DC";
            testEquipmentCategory.AssociateInifile = "DO160_Structure_DDC135.ini";
            testEquipmentCategory.VoltageRange.Min = 000;
            testEquipmentCategory.VoltageRange.Max = 135;
            fileFullPath = System.IO.Path.Combine(assemblyPath, IniFolderPath) + "\\" + testEquipmentCategory.AssociateInifile;
            AssignDCVoltageModes(testEquipmentCategory);
            AddEquipmentCategoryToList(testEquipmentCategory, fileFullPath);
        }
    }
}
