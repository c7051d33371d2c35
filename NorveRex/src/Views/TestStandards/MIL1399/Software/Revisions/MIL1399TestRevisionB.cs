/*
 * Defines revision B of the MIL1399 test standard. It keeps its own revision name, standard name
 * and ini folder, and registers the equipment categories offered for that revision. The
 * constructor fixes those identifiers, and LoadTestStandardContent builds each category's names,
 * voltage and frequency limits and structure ini file name. The base class's AC/DC and phase-mode
 * helpers configure each category, which is then passed to AddEquipmentCategoryToList together
 * with its absolute ini path. Every path depends on IniFolderPath, so the constructor must have
 * set it before content is loaded.
 */
using System;
using System.Linq;
using System.Reflection;
using PowerSeries.Common;
using PowerSeries.Common.Enums;
using System.IO;
using PowerSeries.UiPlugin.Core;

namespace NorveRex.Views.TestStandards.MIL1399.Software.Revisions
{
    public class MIL1399TestRevisionB : TestStandardRevision
    {
        public override string RevisionName { get; set; }
        public override string WaveformsListFileName { get; set; }

        public override ITestStandard TestStandard { get; set; }

        public override string IniFolderPath { get; set; }

        public override string DistortionLimitsIniFileName { get; set; }

        private IniFileProviderForMil704Do160AbdBoeing787Test testDataProvider = new IniFileProviderForMil704Do160AbdBoeing787Test();

        /// <summary>
        /// Points IniFolderPath at the RevB folder, so the structure ini file names used below
        /// resolve inside TestLibrary\MIL1399\MIL1399_RevB.
        /// </summary>
        public MIL1399TestRevisionB()
        {
            //test standard details
            RevisionName = "MIL1399_RevB";
            TestStandard = new TestStandard { TestStandardName = "MIL1399/300B" };
            IniFolderPath = "TestLibrary\\MIL1399\\MIL1399_RevB";
            DistortionLimitsIniFileName = "MIL1399_Distortion_Limits.ini";

        }


        /// <summary>
        /// Registers 14 categories: TYPEI with five at 60 Hz, TYPEII with four and TYPEIII with
        /// five at 400 Hz. The home directory is the assembly Location split on backslashes, with
        /// its final segment (the file name) dropped and the rest rejoined. D:\Tools\Run.exe gives
        /// D:\Tools. If the Location has no backslash, no segments remain and Aggregate throws
        /// InvalidOperationException.
        /// </summary>
        public override void LoadTestStandardContent()
        {
            //Create and register new test standard
            string HomeDirectory =
                Assembly.GetExecutingAssembly().Location.Split('\\')
                .Reverse().Skip(1).Reverse().Aggregate((a, b) => a + "\\" + b);
            // Reused by every category and overwritten before each registration, so no category
            // can receive the previous one's path.
            string iniPath = string.Empty;
            //TYPE-I 115V/60Hz 1 Phase
            TestEquipmentCategory TYPEI_115V_60HZ1Phase = new TestEquipmentCategory();
            TYPEI_115V_60HZ1Phase.CategoryName = "TYPE-I 115V/60Hz 1-phase";
            TYPEI_115V_60HZ1Phase.CategoryType = "TYPEI";
            TYPEI_115V_60HZ1Phase.AssociateInifile = "MIL1399_Structure_TYPE_I_115V_60Hz_1phase.ini";
            // Minimums are 0 throughout, so each range spans zero to the category's nominal value.
            TYPEI_115V_60HZ1Phase.VoltageRange.Min = 0;
            TYPEI_115V_60HZ1Phase.VoltageRange.Max = 115;
            TYPEI_115V_60HZ1Phase.FrequencyRange.Min = 0;
            TYPEI_115V_60HZ1Phase.FrequencyRange.Max = 60;
            // The folder is combined with the home directory, then a backslash and the file name
            // are concatenated. With home D:\Tools this gives
            // D:\Tools\TestLibrary\MIL1399\MIL1399_RevB\MIL1399_Structure_TYPE_I_115V_60Hz_1phase.ini.
            iniPath = Path.Combine(HomeDirectory, IniFolderPath) + "\\" + TYPEI_115V_60HZ1Phase.AssociateInifile;
            // The AC/DC call is the same for all categories; the phase call that follows decides
            // between single-phase and three-phase-only operation.
            AssignACDCVoltageModes(TYPEI_115V_60HZ1Phase);
            AssignSinglePhaseMode(TYPEI_115V_60HZ1Phase);
            // The category is fully populated (names, ranges, modes) before registration.
            AddEquipmentCategoryToList(TYPEI_115V_60HZ1Phase, iniPath);
            //TYPE-I 440V/60Hz L-L
            TestEquipmentCategory TYPEI_440V_60HZ1Phase = new TestEquipmentCategory();
            // A 1-phase category whose voltage maximum is the full 440 V, paired with
            // AssignSinglePhaseMode below.
            TYPEI_440V_60HZ1Phase.CategoryName = "TYPE-I 440V/60Hz 1-phase";
            TYPEI_440V_60HZ1Phase.CategoryType = "TYPEI";
            TYPEI_440V_60HZ1Phase.AssociateInifile = "MIL1399_Structure_TYPE_I_440V_60Hz_1phase.ini";
            TYPEI_440V_60HZ1Phase.VoltageRange.Min = 0;
            TYPEI_440V_60HZ1Phase.VoltageRange.Max = 440;
            TYPEI_440V_60HZ1Phase.FrequencyRange.Min = 0;
            TYPEI_440V_60HZ1Phase.FrequencyRange.Max = 60;
            iniPath = Path.Combine(HomeDirectory, IniFolderPath) + "\\" + TYPEI_440V_60HZ1Phase.AssociateInifile;
            AssignACDCVoltageModes(TYPEI_440V_60HZ1Phase);
            AssignSinglePhaseMode(TYPEI_440V_60HZ1Phase);
            AddEquipmentCategoryToList(TYPEI_440V_60HZ1Phase, iniPath);

            //TYPE-I 115V/60Hz Three Phase
            TestEquipmentCategory TYPEI_115V_60HZ3Phase = new TestEquipmentCategory();
            TYPEI_115V_60HZ3Phase.CategoryName = "TYPE-I 115V/60Hz 3-phase(L-N 66.4V)";
            TYPEI_115V_60HZ3Phase.CategoryType = "TYPEI";
            TYPEI_115V_60HZ3Phase.AssociateInifile = "MIL1399_Structure_TYPE_I_115V_60Hz_3phase.ini";
            TYPEI_115V_60HZ3Phase.VoltageRange.Min = 0;
            // Three-phase limits are phase-to-neutral: 115 V ÷ √3 ≈ 66.4 V, the L-N value in the
            // display name.
            TYPEI_115V_60HZ3Phase.VoltageRange.Max = 66.4;
            TYPEI_115V_60HZ3Phase.FrequencyRange.Min = 0;
            TYPEI_115V_60HZ3Phase.FrequencyRange.Max = 60;
            iniPath = Path.Combine(HomeDirectory, IniFolderPath) + "\\" + TYPEI_115V_60HZ3Phase.AssociateInifile;
            AssignACDCVoltageModes(TYPEI_115V_60HZ3Phase);
            // The 3-phase categories use AssignOnlyThreePhaseMode rather than the single-phase
            // helper.
            AssignOnlyThreePhaseMode(TYPEI_115V_60HZ3Phase);
            AddEquipmentCategoryToList(TYPEI_115V_60HZ3Phase, iniPath);

            //TYPE-I 440V/60Hz Three Phase
            TestEquipmentCategory TYPEI_440V_60HZ3Phase = new TestEquipmentCategory();
            TYPEI_440V_60HZ3Phase.CategoryName = "TYPE-I 440V/60Hz 3-phase(L-N 254V)";
            TYPEI_440V_60HZ3Phase.CategoryType = "TYPEI";
            TYPEI_440V_60HZ3Phase.AssociateInifile = "MIL1399_Structure_TYPE_I_440V_60Hz_3phase.ini";
            TYPEI_440V_60HZ3Phase.VoltageRange.Min = 0;
            // 440 V ÷ √3 ≈ 254 V phase-to-neutral.
            TYPEI_440V_60HZ3Phase.VoltageRange.Max = 254;
            TYPEI_440V_60HZ3Phase.FrequencyRange.Min = 0;
            TYPEI_440V_60HZ3Phase.FrequencyRange.Max = 60;
            iniPath = Path.Combine(HomeDirectory, IniFolderPath) + "\\" + TYPEI_440V_60HZ3Phase.AssociateInifile;
            AssignACDCVoltageModes(TYPEI_440V_60HZ3Phase);
            AssignOnlyThreePhaseMode(TYPEI_440V_60HZ3Phase);
            AddEquipmentCategoryToList(TYPEI_440V_60HZ3Phase, iniPath);


            //TYPE-I 200V/60Hz Three Phase
            TestEquipmentCategory TYPEI_200V_60HZ3Phase = new TestEquipmentCategory();
            TYPEI_200V_60HZ3Phase.CategoryName = "TYPE-I 200V/60Hz 3-phase(L-N 115V)";
            TYPEI_200V_60HZ3Phase.CategoryType = "TYPEI";
            TYPEI_200V_60HZ3Phase.AssociateInifile = "MIL1399_Structure_TYPE_I_200V_60Hz_3phase.ini";
            TYPEI_200V_60HZ3Phase.VoltageRange.Min = 0;
            // 200 V ÷ √3 ≈ 115.47 V, stored rounded to 115.5 while the name shows 115V.
            TYPEI_200V_60HZ3Phase.VoltageRange.Max = 115.5;
            TYPEI_200V_60HZ3Phase.FrequencyRange.Min = 0;
            TYPEI_200V_60HZ3Phase.FrequencyRange.Max = 60;
            iniPath = Path.Combine(HomeDirectory, IniFolderPath) + "\\" + TYPEI_200V_60HZ3Phase.AssociateInifile;
            AssignACDCVoltageModes(TYPEI_200V_60HZ3Phase);
            AssignOnlyThreePhaseMode(TYPEI_200V_60HZ3Phase);
            AddEquipmentCategoryToList(TYPEI_200V_60HZ3Phase, iniPath);

            //TYPE-II 115V/400Hz 1 Phase
            TestEquipmentCategory TYPEII_115V_400HZ1Phase = new TestEquipmentCategory();
            // The 400 Hz groups begin here, and FrequencyRange.Max becomes 400 instead of 60.
            // TYPEII registers no 200 V category.
            TYPEII_115V_400HZ1Phase.CategoryName = "TYPE-II 115V/400Hz 1-phase";
            TYPEII_115V_400HZ1Phase.CategoryType = "TYPEII";
            TYPEII_115V_400HZ1Phase.AssociateInifile = "MIL1399_Structure_TYPE_II_115V_400Hz_1phase.ini";
            TYPEII_115V_400HZ1Phase.VoltageRange.Min = 0;
            TYPEII_115V_400HZ1Phase.VoltageRange.Max = 115;
            TYPEII_115V_400HZ1Phase.FrequencyRange.Min = 0;
            TYPEII_115V_400HZ1Phase.FrequencyRange.Max = 400;
            iniPath = Path.Combine(HomeDirectory, IniFolderPath) + "\\" + TYPEII_115V_400HZ1Phase.AssociateInifile;
            AssignACDCVoltageModes(TYPEII_115V_400HZ1Phase);
            AssignSinglePhaseMode(TYPEII_115V_400HZ1Phase);
            AddEquipmentCategoryToList(TYPEII_115V_400HZ1Phase, iniPath);

            //TYPE-II 440V/400Hz 1 Phase
            TestEquipmentCategory TYPEII_440V_400HZ1Phase = new TestEquipmentCategory();
            TYPEII_440V_400HZ1Phase.CategoryName = "TYPE-II 440V/400Hz 1-phase";
            TYPEII_440V_400HZ1Phase.CategoryType = "TYPEII";
            TYPEII_440V_400HZ1Phase.AssociateInifile = "MIL1399_Structure_TYPE_II_440V_400Hz_1phase.ini";
            TYPEII_440V_400HZ1Phase.VoltageRange.Min = 0;
            TYPEII_440V_400HZ1Phase.VoltageRange.Max = 440;
            TYPEII_440V_400HZ1Phase.FrequencyRange.Min = 0;
            TYPEII_440V_400HZ1Phase.FrequencyRange.Max = 400;
            iniPath = Path.Combine(HomeDirectory, IniFolderPath) + "\\" + TYPEII_440V_400HZ1Phase.AssociateInifile;
            AssignACDCVoltageModes(TYPEII_440V_400HZ1Phase);
            AssignSinglePhaseMode(TYPEII_440V_400HZ1Phase);
            AddEquipmentCategoryToList(TYPEII_440V_400HZ1Phase, iniPath);

            //TYPE-II 115V/400Hz Three Phase
            TestEquipmentCategory TYPEII_115V_400HZ3Phase = new TestEquipmentCategory();
            // Same 66.4 V phase-to-neutral limit as the 60 Hz 115 V three-phase entry, now with a
            // 400 Hz ceiling.
            TYPEII_115V_400HZ3Phase.CategoryName = "TYPE-II 115V/400Hz 3-phase(L-N 66.4V)";
            TYPEII_115V_400HZ3Phase.CategoryType = "TYPEII";
            TYPEII_115V_400HZ3Phase.AssociateInifile = "MIL1399_Structure_TYPE_II_115V_400Hz_3phase.ini";
            TYPEII_115V_400HZ3Phase.VoltageRange.Min = 0;
            TYPEII_115V_400HZ3Phase.VoltageRange.Max = 66.4;
            TYPEII_115V_400HZ3Phase.FrequencyRange.Min = 0;
            TYPEII_115V_400HZ3Phase.FrequencyRange.Max = 400;
            iniPath = Path.Combine(HomeDirectory, IniFolderPath) + "\\" + TYPEII_115V_400HZ3Phase.AssociateInifile;
            AssignACDCVoltageModes(TYPEII_115V_400HZ3Phase);
            AssignOnlyThreePhaseMode(TYPEII_115V_400HZ3Phase);
            AddEquipmentCategoryToList(TYPEII_115V_400HZ3Phase, iniPath);

            //TYPE-II 440V/400Hz Three Phase
            TestEquipmentCategory TYPEII_440V_400HZ3Phase = new TestEquipmentCategory();
            TYPEII_440V_400HZ3Phase.CategoryName = "TYPE-II 440V/400Hz 3-phase(L-N 254V)";
            TYPEII_440V_400HZ3Phase.CategoryType = "TYPEII";
            TYPEII_440V_400HZ3Phase.AssociateInifile = "MIL1399_Structure_TYPE_II_440V_400Hz_3phase.ini";
            TYPEII_440V_400HZ3Phase.VoltageRange.Min = 0;
            TYPEII_440V_400HZ3Phase.VoltageRange.Max = 254;
            TYPEII_440V_400HZ3Phase.FrequencyRange.Min = 0;
            TYPEII_440V_400HZ3Phase.FrequencyRange.Max = 400;
            iniPath = Path.Combine(HomeDirectory, IniFolderPath) + "\\" + TYPEII_440V_400HZ3Phase.AssociateInifile;
            AssignACDCVoltageModes(TYPEII_440V_400HZ3Phase);
            AssignOnlyThreePhaseMode(TYPEII_440V_400HZ3Phase);
            AddEquipmentCategoryToList(TYPEII_440V_400HZ3Phase, iniPath);

            //TYPE-III 115V/400Hz 1 Phase
            TestEquipmentCategory TYPEIII_115V_400HZ1Phase = new TestEquipmentCategory();
            // TYPEIII mirrors TYPEII's four categories and adds a 200 V three-phase entry at the
            // end.
            TYPEIII_115V_400HZ1Phase.CategoryName = "TYPE-III 115V/400Hz 1-phase";
            TYPEIII_115V_400HZ1Phase.CategoryType = "TYPEIII";
            TYPEIII_115V_400HZ1Phase.AssociateInifile = "MIL1399_Structure_TYPE_III_115V_400Hz_1phase.ini";
            TYPEIII_115V_400HZ1Phase.VoltageRange.Min = 0;
            TYPEIII_115V_400HZ1Phase.VoltageRange.Max = 115;
            TYPEIII_115V_400HZ1Phase.FrequencyRange.Min = 0;
            TYPEIII_115V_400HZ1Phase.FrequencyRange.Max = 400;
            iniPath = Path.Combine(HomeDirectory, IniFolderPath) + "\\" + TYPEIII_115V_400HZ1Phase.AssociateInifile;
            AssignACDCVoltageModes(TYPEIII_115V_400HZ1Phase);
            AssignSinglePhaseMode(TYPEIII_115V_400HZ1Phase);
            AddEquipmentCategoryToList(TYPEIII_115V_400HZ1Phase, iniPath);

            //TYPE-III 440V/400Hz 1 Phase
            TestEquipmentCategory TYPEIII_440V_400HZ1Phase = new TestEquipmentCategory();
            TYPEIII_440V_400HZ1Phase.CategoryName = "TYPE-III 440V/400Hz 1-phase";
            TYPEIII_440V_400HZ1Phase.CategoryType = "TYPEIII";
            TYPEIII_440V_400HZ1Phase.AssociateInifile = "MIL1399_Structure_TYPE_III_440V_400Hz_1phase.ini";
            TYPEIII_440V_400HZ1Phase.VoltageRange.Min = 0;
            TYPEIII_440V_400HZ1Phase.VoltageRange.Max = 440;
            TYPEIII_440V_400HZ1Phase.FrequencyRange.Min = 0;
            TYPEIII_440V_400HZ1Phase.FrequencyRange.Max = 400;
            iniPath = Path.Combine(HomeDirectory, IniFolderPath) + "\\" + TYPEIII_440V_400HZ1Phase.AssociateInifile;
            AssignACDCVoltageModes(TYPEIII_440V_400HZ1Phase);
            AssignSinglePhaseMode(TYPEIII_440V_400HZ1Phase);
            AddEquipmentCategoryToList(TYPEIII_440V_400HZ1Phase, iniPath);

            //TYPE-III 115V/400Hz Three Phase
            TestEquipmentCategory TYPEIII_115V_400HZ3Phase = new TestEquipmentCategory();
            TYPEIII_115V_400HZ3Phase.CategoryName = "TYPE-III 115V/400Hz 3-phase(L-N 66.4V)";
            TYPEIII_115V_400HZ3Phase.CategoryType = "TYPEIII";
            TYPEIII_115V_400HZ3Phase.AssociateInifile = "MIL1399_Structure_TYPE_III_115V_400Hz_3phase.ini";
            TYPEIII_115V_400HZ3Phase.VoltageRange.Min = 0;
            TYPEIII_115V_400HZ3Phase.VoltageRange.Max = 66.4;
            TYPEIII_115V_400HZ3Phase.FrequencyRange.Min = 0;
            TYPEIII_115V_400HZ3Phase.FrequencyRange.Max = 400;
            iniPath = Path.Combine(HomeDirectory, IniFolderPath) + "\\" + TYPEIII_115V_400HZ3Phase.AssociateInifile;
            AssignACDCVoltageModes(TYPEIII_115V_400HZ3Phase);
            AssignOnlyThreePhaseMode(TYPEIII_115V_400HZ3Phase);
            AddEquipmentCategoryToList(TYPEIII_115V_400HZ3Phase, iniPath);

            //TYPE-III 440V/400Hz Three Phase
            TestEquipmentCategory TYPEIII_440V_400HZ3Phase = new TestEquipmentCategory();
            TYPEIII_440V_400HZ3Phase.CategoryName = "TYPE-III 440V/400Hz 3-phase(L-N 254V)";
            TYPEIII_440V_400HZ3Phase.CategoryType = "TYPEIII";
            TYPEIII_440V_400HZ3Phase.AssociateInifile = "MIL1399_Structure_TYPE_III_440V_400Hz_3phase.ini";
            TYPEIII_440V_400HZ3Phase.VoltageRange.Min = 0;
            TYPEIII_440V_400HZ3Phase.VoltageRange.Max = 254;
            TYPEIII_440V_400HZ3Phase.FrequencyRange.Min = 0;
            TYPEIII_440V_400HZ3Phase.FrequencyRange.Max = 400;
            iniPath = Path.Combine(HomeDirectory, IniFolderPath) + "\\" + TYPEIII_440V_400HZ3Phase.AssociateInifile;
            AssignACDCVoltageModes(TYPEIII_440V_400HZ3Phase);
            AssignOnlyThreePhaseMode(TYPEIII_440V_400HZ3Phase);
            AddEquipmentCategoryToList(TYPEIII_440V_400HZ3Phase, iniPath);

            //TYPE-III 200V/400Hz Three Phase
            TestEquipmentCategory TYPEIII_200V_400HZ3Phase = new TestEquipmentCategory();
            TYPEIII_200V_400HZ3Phase.CategoryName = "TYPE-III 200V/400Hz 3-phase(L-N 115V)";
            TYPEIII_200V_400HZ3Phase.CategoryType = "TYPEIII";
            TYPEIII_200V_400HZ3Phase.AssociateInifile = "MIL1399_Structure_TYPE_III_200V_400Hz_3phase.ini";
            TYPEIII_200V_400HZ3Phase.VoltageRange.Min = 0;
            // 115.5 V is 200 V ÷ √3 rounded, the same limit the TYPEI 200 V category uses.
            TYPEIII_200V_400HZ3Phase.VoltageRange.Max = 115.5;
            TYPEIII_200V_400HZ3Phase.FrequencyRange.Min = 0;
            TYPEIII_200V_400HZ3Phase.FrequencyRange.Max = 400;
            iniPath = Path.Combine(HomeDirectory, IniFolderPath) + "\\" + TYPEIII_200V_400HZ3Phase.AssociateInifile;
            AssignACDCVoltageModes(TYPEIII_200V_400HZ3Phase);
            AssignOnlyThreePhaseMode(TYPEIII_200V_400HZ3Phase);
            // Final registration. Additions should keep the same sequence: properties, path, AC/DC
            // modes, phase mode, then AddEquipmentCategoryToList.
            AddEquipmentCategoryToList(TYPEIII_200V_400HZ3Phase, iniPath);
        }
    }
}
