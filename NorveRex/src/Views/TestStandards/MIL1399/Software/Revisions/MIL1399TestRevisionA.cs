/*
 * Defines revision A of the MIL1399 test standard. The constructor sets the revision and standard
 * names, the relative ini folder and the distortion-limits file name. LoadTestStandardContent then
 * registers the equipment categories a user can choose from. Each category gets a display name, a
 * type group (TYPEI, TYPEII or TYPEIII), a structure ini file, a voltage range starting at 0 and a
 * frequency range from 0 to 60 or 400 Hz. The base class's AC/DC and phase-mode helpers then
 * configure it before AddEquipmentCategoryToList receives it with its full ini path. IniFolderPath
 * must be set before content is loaded, since every path is built from it.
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
    public class MIL1399TestRevisionA : TestStandardRevision
    {
        public override string RevisionName { get; set; }
        public override string WaveformsListFileName { get; set; }

        public override ITestStandard TestStandard { get; set; }

        public override string IniFolderPath { get; set; }

        public override string DistortionLimitsIniFileName { get; set; }

        private IniFileProviderForMil704Do160AbdBoeing787Test testDataProvider = new IniFileProviderForMil704Do160AbdBoeing787Test();

        /// <summary>
        /// IniFolderPath is relative here; LoadTestStandardContent anchors it to the folder that
        /// holds the executing assembly.
        /// </summary>
        public MIL1399TestRevisionA()
        {
            //test standard details
            RevisionName = "MIL1399-300-1_RevA";
            TestStandard = new TestStandard { TestStandardName = "MIL1399/300-1" };
            IniFolderPath = "TestLibrary\\MIL1399\\MIL1399_300-1_RevA";
            DistortionLimitsIniFileName = "MIL1399_Distortion_Limits.ini";

        }


        /// <summary>
        /// Registers 14 categories: five TYPEI at 60 Hz, four TYPEII and five TYPEIII at 400 Hz,
        /// each in 1-phase or 3-phase form. The home directory comes from splitting the assembly
        /// Location on backslashes, dropping the last segment (the file name) and rejoining the
        /// rest. For example, C:\App\bin\Tool.dll gives C:\App\bin. A Location with no backslash
        /// leaves nothing to join, and Aggregate throws InvalidOperationException.
        /// </summary>
        public override void LoadTestStandardContent()
        {
            //Create and register new test standard
            string HomeDirectory =
                Assembly.GetExecutingAssembly().Location.Split('\\')
                .Reverse().Skip(1).Reverse().Aggregate((a, b) => a + "\\" + b);
            // One variable serves every category and is reassigned right before each
            // AddEquipmentCategoryToList call, so each category receives its own file's path.
            string iniPath = string.Empty;
            //TYPE-I 115V/60Hz 1 Phase
            TestEquipmentCategory TYPEI_115V_60HZ1Phase = new TestEquipmentCategory();
            TYPEI_115V_60HZ1Phase.CategoryName = "TYPE-I 115V/60Hz 1-phase";
            TYPEI_115V_60HZ1Phase.CategoryType = "TYPEI";
            TYPEI_115V_60HZ1Phase.AssociateInifile = "MIL1399_Structure_TYPE_I_115V_60Hz_1phase.ini";
            // Every category uses 0 as the minimum, so each voltage and frequency range runs from
            // zero up to the nominal value.
            TYPEI_115V_60HZ1Phase.VoltageRange.Min = 0;
            TYPEI_115V_60HZ1Phase.VoltageRange.Max = 115;
            TYPEI_115V_60HZ1Phase.FrequencyRange.Min = 0;
            TYPEI_115V_60HZ1Phase.FrequencyRange.Max = 60;
            // Path.Combine joins the home directory and folder, then a literal backslash and the
            // file name are appended. With home C:\App\bin this gives
            // C:\App\bin\TestLibrary\MIL1399\MIL1399_300-1_RevA\MIL1399_Structure_TYPE_I_115V_60Hz_1phase.ini.
            iniPath = Path.Combine(HomeDirectory, IniFolderPath) + "\\" + TYPEI_115V_60HZ1Phase.AssociateInifile;
            // Every category here gets the same AC/DC call. Only the phase call varies:
            // AssignSinglePhaseMode for the 1-phase names and AssignOnlyThreePhaseMode for the
            // 3-phase names.
            AssignACDCVoltageModes(TYPEI_115V_60HZ1Phase);
            AssignSinglePhaseMode(TYPEI_115V_60HZ1Phase);
            // The category's names, ranges and modes are all set before it is passed on with its
            // path.
            AddEquipmentCategoryToList(TYPEI_115V_60HZ1Phase, iniPath);
            //TYPE-I 440V/60Hz L-L
            TestEquipmentCategory TYPEI_440V_60HZ1Phase = new TestEquipmentCategory();
            // Registered as a 1-phase category, with the 1-phase ini file and the full 440 V as
            // the voltage maximum.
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
            // Three-phase maximums are line-to-neutral values: 115 V ÷ √3 ≈ 66.4 V, the L-N figure
            // shown in the display name.
            TYPEI_115V_60HZ3Phase.VoltageRange.Max = 66.4;
            TYPEI_115V_60HZ3Phase.FrequencyRange.Min = 0;
            TYPEI_115V_60HZ3Phase.FrequencyRange.Max = 60;
            iniPath = Path.Combine(HomeDirectory, IniFolderPath) + "\\" + TYPEI_115V_60HZ3Phase.AssociateInifile;
            AssignACDCVoltageModes(TYPEI_115V_60HZ3Phase);
            // Three-phase categories take AssignOnlyThreePhaseMode in place of the single-phase
            // call used by the two categories above.
            AssignOnlyThreePhaseMode(TYPEI_115V_60HZ3Phase);
            AddEquipmentCategoryToList(TYPEI_115V_60HZ3Phase, iniPath);

            //TYPE-I 440V/60Hz Three Phase
            TestEquipmentCategory TYPEI_440V_60HZ3Phase = new TestEquipmentCategory();
            TYPEI_440V_60HZ3Phase.CategoryName = "TYPE-I 440V/60Hz 3-phase(L-N 254V)";
            TYPEI_440V_60HZ3Phase.CategoryType = "TYPEI";
            TYPEI_440V_60HZ3Phase.AssociateInifile = "MIL1399_Structure_TYPE_I_440V_60Hz_3phase.ini";
            TYPEI_440V_60HZ3Phase.VoltageRange.Min = 0;
            // 440 V ÷ √3 ≈ 254 V line-to-neutral, as in the name.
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
            // 200 V ÷ √3 ≈ 115.47 V, stored as 115.5 while the display name rounds it to 115V.
            TYPEI_200V_60HZ3Phase.VoltageRange.Max = 115.5;
            TYPEI_200V_60HZ3Phase.FrequencyRange.Min = 0;
            TYPEI_200V_60HZ3Phase.FrequencyRange.Max = 60;
            iniPath = Path.Combine(HomeDirectory, IniFolderPath) + "\\" + TYPEI_200V_60HZ3Phase.AssociateInifile;
            AssignACDCVoltageModes(TYPEI_200V_60HZ3Phase);
            AssignOnlyThreePhaseMode(TYPEI_200V_60HZ3Phase);
            AddEquipmentCategoryToList(TYPEI_200V_60HZ3Phase, iniPath);

            //TYPE-II 115V/400Hz 1 Phase
            TestEquipmentCategory TYPEII_115V_400HZ1Phase = new TestEquipmentCategory();
            // From here on the nominal frequency is 400 Hz, so FrequencyRange.Max rises from 60 to
            // 400. The TYPEII group has no 200 V entry.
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
            // The same 66.4 V line-to-neutral maximum as the 60 Hz three-phase 115 V category;
            // only the frequency limit and type group differ.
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
            // TYPEIII repeats the TYPEII voltages at 400 Hz and, like TYPEI, ends with a 200 V
            // three-phase category.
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
            // Same 200 V ÷ √3 ≈ 115.5 V line-to-neutral maximum as the TYPEI 200 V category.
            TYPEIII_200V_400HZ3Phase.VoltageRange.Max = 115.5;
            TYPEIII_200V_400HZ3Phase.FrequencyRange.Min = 0;
            TYPEIII_200V_400HZ3Phase.FrequencyRange.Max = 400;
            iniPath = Path.Combine(HomeDirectory, IniFolderPath) + "\\" + TYPEIII_200V_400HZ3Phase.AssociateInifile;
            AssignACDCVoltageModes(TYPEIII_200V_400HZ3Phase);
            AssignOnlyThreePhaseMode(TYPEIII_200V_400HZ3Phase);
            // Last of the 14 registrations. A new category should follow the same sequence:
            // properties, ini path, AC/DC modes, phase mode, then AddEquipmentCategoryToList.
            AddEquipmentCategoryToList(TYPEIII_200V_400HZ3Phase, iniPath);
        }
    }
}
