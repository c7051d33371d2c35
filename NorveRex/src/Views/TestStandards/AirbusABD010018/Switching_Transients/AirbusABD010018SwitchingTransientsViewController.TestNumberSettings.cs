/*
 * Builds, in one straight pass, the table of device settings that the view model keeps for
 * switching-transient tests, keyed first by test number and then by interrupt case. Nothing is
 * read, branched on or computed: every value is a literal written into a fresh setting object.
 * Each setting gets its own fresh timing map and is then added to the case map for its test
 * number, and each finished case map is added to the view model. Four locals declared at the top
 * are reused by every block, so each block must rebind them before filling anything. Code that
 * looks up TestNumberDeviceSettings finds these entries only after this method has run.
 */
using System.Collections.Generic;
using NorveRex.PresentationEntities;
using Common = PowerSeries.Common;
using TransientListItem = NorveRex.PresentationEntities.TransientListItem;

namespace NorveRex.Views.TestStandards.AirbusABD010018.Switching_Transients
{
    public partial class AirbusABD010018SwitchingTransientsViewController
    {
        /// <summary>
        /// Fills viewModel.TestNumberDeviceSettings with one entry per test number, N1 through N11.
        /// Each entry maps interrupt cases to a TestNumberDeviceSetting holding voltage mode,
        /// frequency, DC offset phase and a T1/T2/T3 timing map. Every value is a literal, so
        /// changing a setting means editing the block for that test number and case.
        /// </summary>
        public void InitTestNumberDeviceSettingsDict()
        {
            // Points at the case map of the test number being built. Once that map is added to the
            // view model, the local still refers to the same object until the next block rebinds
            // it, so any Add made before the rebinding lands in the previous test number's stored
            // entry.
            Dictionary<T_InterruptEnum, TransientListItem.TestNumberDeviceSetting> intrDict;
            // Key for the case being filled. It is set at the top of each case and read only by
            // the intrDict.Add that closes that case, so the setting and its key must be written
            // between the same two assignments.
            T_InterruptEnum intr;
            // Timing map of the current case. All timing values in this table are whole numbers
            // from 1 to 200, and the int value type means no fractional timing can be stored here.
            Dictionary<T_Option, int> tmpTs;
            TransientListItem.TestNumberDeviceSetting tmp_setting = new TransientListItem.TestNumberDeviceSetting();
            // The blocks below share these method-level variables. Each block reassigns n,
            // intrDict, intr, tmp_setting and tmpTs before use, so a block copied without those
            // reassignments writes into the previous test number's objects.
            N_OptionsEnum n = N_OptionsEnum.N1;
            {
                // A new case map is needed for each test number because intrDict is reused across
                // blocks. Adding T1_Interrupt again to the previous map would throw an
                // ArgumentException for the duplicate key.
                intrDict = new Dictionary<T_InterruptEnum, TransientListItem.TestNumberDeviceSetting>();

                // N1 is the only test number that uses timings of 1. Its cases run T2/T3 pairs of
                // 1 and 1, 1 and 5, 20 and 5, then 20 and 1, while from N3 on only 20 or 50 for T2
                // and 5 or 20 for T3 appear.
                intr = T_InterruptEnum.T1_Interrupt;
                // Each case gets its own setting instance, so no two entries in intrDict are
                // filled through the same object.
                tmp_setting = new TransientListItem.TestNumberDeviceSetting();

                // Every case in this method is set to DC voltage mode. Only the frequency and the
                // timings differ between entries.
                tmp_setting.VoltageMode = Common.Enums.VoltageMode.DC;
                // Frequency is a literal per case and is not computed here from the T1 to T3
                // values. Editing a timing leaves the frequency unchanged, and the two have to be
                // kept consistent by hand.
                tmp_setting.Frequency = 139.6;
                // Every case in this method uses the same DC offset phase of 25.5.
                tmp_setting.DCOffsetPhase = 25.5;

                // A new timing map is created for every case. Calling Add for T1 again on the
                // previous map would throw for the duplicate key, so tmpTs must be reassigned
                // before the next case's timings are added.
                tmpTs = new Dictionary<T_Option, int>();
                // T1 is the same in every case of a test number and grows with the test number.
                // The values run 2, 5, 10, 20, 30, 40, 50, 75, 100, 150 and 200 for N1 to N11, and
                // only T2 and T3 vary between the cases of one test number.
                tmpTs.Add(T_Option.T1, 2);
                tmpTs.Add(T_Option.T2, 1);
                // Across this whole table T2 is always 1, 20 or 50 and T3 is always 1, 5 or 20.
                // Each timing map always has exactly the three keys T1, T2 and T3.
                tmpTs.Add(T_Option.T3, 1);

                // The setting receives the map object itself. Rebinding tmpTs to a new map for the
                // next case changes only the local, so this setting keeps the three entries just
                // added.
                tmp_setting.T_Lists = tmpTs;

                // Interrupt keys must be unique within one test number. Dictionary.Add throws if
                // the same intr value is added twice, so copying a case block without changing
                // intr fails at run time.
                intrDict.Add(intr, tmp_setting);

                // In the second N1 case T1 and T2 stay at 2 and 1, and only T3 rises from 1 to 5,
                // while the frequency drops from 139.6 to 65.16.
                intr = T_InterruptEnum.T2_Interrupt;
                tmp_setting = new TransientListItem.TestNumberDeviceSetting();

                tmp_setting.VoltageMode = Common.Enums.VoltageMode.DC;
                tmp_setting.Frequency = 65.16;
                tmp_setting.DCOffsetPhase = 25.5;

                tmpTs = new Dictionary<T_Option, int>();
                tmpTs.Add(T_Option.T1, 2);
                tmpTs.Add(T_Option.T2, 1);
                tmpTs.Add(T_Option.T3, 5);

                tmp_setting.T_Lists = tmpTs;

                intrDict.Add(intr, tmp_setting);

                // N1's T3 and T4 cases share frequency 39.1 and a T2 of 20, and they differ only
                // in T3, 5 against 1. Swapping their two blocks would change which interrupt
                // receives which timing without raising any error.
                intr = T_InterruptEnum.T3_Interrupt;
                tmp_setting = new TransientListItem.TestNumberDeviceSetting();

                tmp_setting.VoltageMode = Common.Enums.VoltageMode.DC;
                tmp_setting.Frequency = 39.1;
                tmp_setting.DCOffsetPhase = 25.5;

                tmpTs = new Dictionary<T_Option, int>();
                tmpTs.Add(T_Option.T1, 2);
                // T2 jumps from 1 to 20 in this case; only the first two N1 cases use a T2 of 1.
                tmpTs.Add(T_Option.T2, 20);
                tmpTs.Add(T_Option.T3, 5);

                tmp_setting.T_Lists = tmpTs;

                intrDict.Add(intr, tmp_setting);

                intr = T_InterruptEnum.T4_Interrupt;
                tmp_setting = new TransientListItem.TestNumberDeviceSetting();

                tmp_setting.VoltageMode = Common.Enums.VoltageMode.DC;
                tmp_setting.Frequency = 39.1;
                tmp_setting.DCOffsetPhase = 25.5;

                tmpTs = new Dictionary<T_Option, int>();
                tmpTs.Add(T_Option.T1, 2);
                tmpTs.Add(T_Option.T2, 20);
                tmpTs.Add(T_Option.T3, 1);

                tmp_setting.T_Lists = tmpTs;

                intrDict.Add(intr, tmp_setting);

                // This stores the finished case map under its test number. The next block must
                // assign a new intrDict rather than continue adding to this one.
                viewModel.TestNumberDeviceSettings.Add(n, intrDict);
            }

            // The braces around each test number only group the lines; they open no new scope for
            // the shared variables.
            n = N_OptionsEnum.N2;
            {
                // N2 defines only the T1 and T2 interrupt cases, while every other test number
                // defines all four. Code reading this table cannot assume a T3 or T4 entry exists
                // for every test number.
                intrDict = new Dictionary<T_InterruptEnum, TransientListItem.TestNumberDeviceSetting>();

                // N2's first case reuses 39.1, the frequency of N1's last two cases. Neighbouring
                // test numbers often share one value at their boundary in the same way: 19.55
                // links N2 and N3, 16.29 links N4 and N5, 12.21 links N6 and N7, 9.77 links N7 and
                // N8, and 6.51 links N8 and N9.
                intr = T_InterruptEnum.T1_Interrupt;
                tmp_setting = new TransientListItem.TestNumberDeviceSetting();

                tmp_setting.VoltageMode = Common.Enums.VoltageMode.DC;
                tmp_setting.Frequency = 39.1;
                tmp_setting.DCOffsetPhase = 25.5;

                tmpTs = new Dictionary<T_Option, int>();
                tmpTs.Add(T_Option.T1, 5);
                tmpTs.Add(T_Option.T2, 20);
                tmpTs.Add(T_Option.T3, 5);

                tmp_setting.T_Lists = tmpTs;

                intrDict.Add(intr, tmp_setting);

                // Both N2 cases keep T1 at 5 and T2 at 20. This one raises T3 from 5 to 20, and
                // its frequency of 19.55 is exactly half of the 39.1 above.
                intr = T_InterruptEnum.T2_Interrupt;
                tmp_setting = new TransientListItem.TestNumberDeviceSetting();

                tmp_setting.VoltageMode = Common.Enums.VoltageMode.DC;
                tmp_setting.Frequency = 19.55;
                tmp_setting.DCOffsetPhase = 25.5;

                tmpTs = new Dictionary<T_Option, int>();
                tmpTs.Add(T_Option.T1, 5);
                tmpTs.Add(T_Option.T2, 20);
                tmpTs.Add(T_Option.T3, 20);

                tmp_setting.T_Lists = tmpTs;

                intrDict.Add(intr, tmp_setting);

                // The N2 map stored here holds two cases, so a lookup of T3_Interrupt or
                // T4_Interrupt under N2 finds no entry.
                viewModel.TestNumberDeviceSettings.Add(n, intrDict);
            }

            // From N3 on, the four cases of every test number carry exactly the four T2/T3 pairs
            // 50 and 20, 50 and 5, 20 and 20, and 20 and 5. Which interrupt case gets which pair
            // changes between blocks, so each block has to be read on its own.
            n = N_OptionsEnum.N3;
            {
                // Leaving out this rebinding would make the first Add below throw, because the N2
                // map still referenced by intrDict already holds T1_Interrupt.
                intrDict = new Dictionary<T_InterruptEnum, TransientListItem.TestNumberDeviceSetting>();

                intr = T_InterruptEnum.T1_Interrupt;
                tmp_setting = new TransientListItem.TestNumberDeviceSetting();

                tmp_setting.VoltageMode = Common.Enums.VoltageMode.DC;
                // All four N3 cases use 19.55, so within N3 only the T2 and T3 timings tell the
                // cases apart.
                tmp_setting.Frequency = 19.55;
                tmp_setting.DCOffsetPhase = 25.5;

                tmpTs = new Dictionary<T_Option, int>();
                tmpTs.Add(T_Option.T1, 10);
                tmpTs.Add(T_Option.T2, 50);
                tmpTs.Add(T_Option.T3, 20);

                tmp_setting.T_Lists = tmpTs;

                intrDict.Add(intr, tmp_setting);

                intr = T_InterruptEnum.T2_Interrupt;
                tmp_setting = new TransientListItem.TestNumberDeviceSetting();

                tmp_setting.VoltageMode = Common.Enums.VoltageMode.DC;
                tmp_setting.Frequency = 19.55;
                tmp_setting.DCOffsetPhase = 25.5;

                tmpTs = new Dictionary<T_Option, int>();
                tmpTs.Add(T_Option.T1, 10);
                tmpTs.Add(T_Option.T2, 50);
                tmpTs.Add(T_Option.T3, 5);

                tmp_setting.T_Lists = tmpTs;

                intrDict.Add(intr, tmp_setting);

                intr = T_InterruptEnum.T3_Interrupt;
                tmp_setting = new TransientListItem.TestNumberDeviceSetting();

                tmp_setting.VoltageMode = Common.Enums.VoltageMode.DC;
                tmp_setting.Frequency = 19.55;
                tmp_setting.DCOffsetPhase = 25.5;

                tmpTs = new Dictionary<T_Option, int>();
                tmpTs.Add(T_Option.T1, 10);
                tmpTs.Add(T_Option.T2, 20);
                tmpTs.Add(T_Option.T3, 20);

                tmp_setting.T_Lists = tmpTs;

                intrDict.Add(intr, tmp_setting);

                intr = T_InterruptEnum.T4_Interrupt;
                tmp_setting = new TransientListItem.TestNumberDeviceSetting();

                tmp_setting.VoltageMode = Common.Enums.VoltageMode.DC;
                tmp_setting.Frequency = 19.55;
                tmp_setting.DCOffsetPhase = 25.5;

                tmpTs = new Dictionary<T_Option, int>();
                tmpTs.Add(T_Option.T1, 10);
                tmpTs.Add(T_Option.T2, 20);
                tmpTs.Add(T_Option.T3, 5);

                tmp_setting.T_Lists = tmpTs;

                intrDict.Add(intr, tmp_setting);

                // Each block ends with an Add like this one, so entries are stored in the order N1
                // to N11. If any Add in a later block throws, the test numbers before it are
                // already stored and the rest are missing, since nothing is undone.
                viewModel.TestNumberDeviceSettings.Add(n, intrDict);
            }

            // N4 keeps N3's first two pairs, 50 and 20 then 50 and 5, but swaps the last two:
            // T3_Interrupt gets 20 and 5 and T4_Interrupt gets 20 and 20.
            n = N_OptionsEnum.N4;
            {
                intrDict = new Dictionary<T_InterruptEnum, TransientListItem.TestNumberDeviceSetting>();

                intr = T_InterruptEnum.T1_Interrupt;
                tmp_setting = new TransientListItem.TestNumberDeviceSetting();

                tmp_setting.VoltageMode = Common.Enums.VoltageMode.DC;
                tmp_setting.Frequency = 19.55;
                tmp_setting.DCOffsetPhase = 25.5;

                tmpTs = new Dictionary<T_Option, int>();
                tmpTs.Add(T_Option.T1, 20);
                tmpTs.Add(T_Option.T2, 50);
                tmpTs.Add(T_Option.T3, 20);

                tmp_setting.T_Lists = tmpTs;

                intrDict.Add(intr, tmp_setting);

                intr = T_InterruptEnum.T2_Interrupt;
                tmp_setting = new TransientListItem.TestNumberDeviceSetting();

                tmp_setting.VoltageMode = Common.Enums.VoltageMode.DC;
                tmp_setting.Frequency = 19.55;
                tmp_setting.DCOffsetPhase = 25.5;

                tmpTs = new Dictionary<T_Option, int>();
                tmpTs.Add(T_Option.T1, 20);
                tmpTs.Add(T_Option.T2, 50);
                tmpTs.Add(T_Option.T3, 5);

                tmp_setting.T_Lists = tmpTs;

                intrDict.Add(intr, tmp_setting);

                intr = T_InterruptEnum.T3_Interrupt;
                tmp_setting = new TransientListItem.TestNumberDeviceSetting();

                tmp_setting.VoltageMode = Common.Enums.VoltageMode.DC;
                tmp_setting.Frequency = 19.55;
                tmp_setting.DCOffsetPhase = 25.5;

                tmpTs = new Dictionary<T_Option, int>();
                tmpTs.Add(T_Option.T1, 20);
                tmpTs.Add(T_Option.T2, 20);
                tmpTs.Add(T_Option.T3, 5);

                tmp_setting.T_Lists = tmpTs;

                intrDict.Add(intr, tmp_setting);

                intr = T_InterruptEnum.T4_Interrupt;
                tmp_setting = new TransientListItem.TestNumberDeviceSetting();

                tmp_setting.VoltageMode = Common.Enums.VoltageMode.DC;
                // In N4 the T4 case uses 16.29 while the other three N4 cases use 19.55, so
                // frequency is set per case, not per test number.
                tmp_setting.Frequency = 16.29;
                tmp_setting.DCOffsetPhase = 25.5;

                tmpTs = new Dictionary<T_Option, int>();
                tmpTs.Add(T_Option.T1, 20);
                tmpTs.Add(T_Option.T2, 20);
                // With 20, 20 and 20, this is the only case in the table whose three timings are
                // all equal. It is also the N4 case set apart by its frequency.
                tmpTs.Add(T_Option.T3, 20);

                tmp_setting.T_Lists = tmpTs;

                intrDict.Add(intr, tmp_setting);

                viewModel.TestNumberDeviceSettings.Add(n, intrDict);
            }

            // N5 uses 16.29 in all four cases, the value N4 gave only to its T4 case, and raises
            // T1 to 30.
            n = N_OptionsEnum.N5;
            {
                intrDict = new Dictionary<T_InterruptEnum, TransientListItem.TestNumberDeviceSetting>();

                intr = T_InterruptEnum.T1_Interrupt;
                tmp_setting = new TransientListItem.TestNumberDeviceSetting();

                tmp_setting.VoltageMode = Common.Enums.VoltageMode.DC;
                tmp_setting.Frequency = 16.29;
                tmp_setting.DCOffsetPhase = 25.5;

                tmpTs = new Dictionary<T_Option, int>();
                tmpTs.Add(T_Option.T1, 30);
                tmpTs.Add(T_Option.T2, 50);
                tmpTs.Add(T_Option.T3, 20);

                tmp_setting.T_Lists = tmpTs;

                intrDict.Add(intr, tmp_setting);

                intr = T_InterruptEnum.T2_Interrupt;
                tmp_setting = new TransientListItem.TestNumberDeviceSetting();

                tmp_setting.VoltageMode = Common.Enums.VoltageMode.DC;
                tmp_setting.Frequency = 16.29;
                tmp_setting.DCOffsetPhase = 25.5;

                tmpTs = new Dictionary<T_Option, int>();
                tmpTs.Add(T_Option.T1, 30);
                // N5's T2_Interrupt case takes 20 and 20 and its T3_Interrupt case takes 50 and 5.
                // This assigns the same four pairs to the cases in a different order than N4 does.
                tmpTs.Add(T_Option.T2, 20);
                tmpTs.Add(T_Option.T3, 20);

                tmp_setting.T_Lists = tmpTs;

                intrDict.Add(intr, tmp_setting);

                intr = T_InterruptEnum.T3_Interrupt;
                tmp_setting = new TransientListItem.TestNumberDeviceSetting();

                tmp_setting.VoltageMode = Common.Enums.VoltageMode.DC;
                tmp_setting.Frequency = 16.29;
                tmp_setting.DCOffsetPhase = 25.5;

                tmpTs = new Dictionary<T_Option, int>();
                tmpTs.Add(T_Option.T1, 30);
                tmpTs.Add(T_Option.T2, 50);
                tmpTs.Add(T_Option.T3, 5);

                tmp_setting.T_Lists = tmpTs;

                intrDict.Add(intr, tmp_setting);

                intr = T_InterruptEnum.T4_Interrupt;
                tmp_setting = new TransientListItem.TestNumberDeviceSetting();

                tmp_setting.VoltageMode = Common.Enums.VoltageMode.DC;
                tmp_setting.Frequency = 16.29;
                tmp_setting.DCOffsetPhase = 25.5;

                tmpTs = new Dictionary<T_Option, int>();
                tmpTs.Add(T_Option.T1, 30);
                tmpTs.Add(T_Option.T2, 20);
                tmpTs.Add(T_Option.T3, 5);

                tmp_setting.T_Lists = tmpTs;

                intrDict.Add(intr, tmp_setting);

                viewModel.TestNumberDeviceSettings.Add(n, intrDict);
            }

            // N6 starts a layout where T1_Interrupt has the shortest pair, 20 and 5, and
            // T4_Interrupt the longest, 50 and 20. N7 repeats this layout, and N9 to N11 also
            // start and end the same way.
            n = N_OptionsEnum.N6;
            {
                intrDict = new Dictionary<T_InterruptEnum, TransientListItem.TestNumberDeviceSetting>();

                intr = T_InterruptEnum.T1_Interrupt;
                tmp_setting = new TransientListItem.TestNumberDeviceSetting();

                tmp_setting.VoltageMode = Common.Enums.VoltageMode.DC;
                tmp_setting.Frequency = 16.29;
                tmp_setting.DCOffsetPhase = 25.5;

                tmpTs = new Dictionary<T_Option, int>();
                tmpTs.Add(T_Option.T1, 40);
                tmpTs.Add(T_Option.T2, 20);
                tmpTs.Add(T_Option.T3, 5);

                tmp_setting.T_Lists = tmpTs;

                intrDict.Add(intr, tmp_setting);

                intr = T_InterruptEnum.T2_Interrupt;
                tmp_setting = new TransientListItem.TestNumberDeviceSetting();

                tmp_setting.VoltageMode = Common.Enums.VoltageMode.DC;
                tmp_setting.Frequency = 16.29;
                tmp_setting.DCOffsetPhase = 25.5;

                tmpTs = new Dictionary<T_Option, int>();
                tmpTs.Add(T_Option.T1, 40);
                tmpTs.Add(T_Option.T2, 50);
                // In N6 the T2_Interrupt case keeps the 16.29 of T1_Interrupt even though its T2
                // rises from 20 to 50. The lower frequency in this test number goes with the two
                // cases whose T3 is 20, not with T2.
                tmpTs.Add(T_Option.T3, 5);

                tmp_setting.T_Lists = tmpTs;

                intrDict.Add(intr, tmp_setting);

                intr = T_InterruptEnum.T3_Interrupt;
                tmp_setting = new TransientListItem.TestNumberDeviceSetting();

                tmp_setting.VoltageMode = Common.Enums.VoltageMode.DC;
                // In N6 the T3 and T4 cases drop to 12.21 while T1 and T2 keep 16.29.
                tmp_setting.Frequency = 12.21;
                tmp_setting.DCOffsetPhase = 25.5;

                tmpTs = new Dictionary<T_Option, int>();
                tmpTs.Add(T_Option.T1, 40);
                tmpTs.Add(T_Option.T2, 20);
                tmpTs.Add(T_Option.T3, 20);

                tmp_setting.T_Lists = tmpTs;

                intrDict.Add(intr, tmp_setting);

                intr = T_InterruptEnum.T4_Interrupt;
                tmp_setting = new TransientListItem.TestNumberDeviceSetting();

                tmp_setting.VoltageMode = Common.Enums.VoltageMode.DC;
                tmp_setting.Frequency = 12.21;
                tmp_setting.DCOffsetPhase = 25.5;

                tmpTs = new Dictionary<T_Option, int>();
                tmpTs.Add(T_Option.T1, 40);
                tmpTs.Add(T_Option.T2, 50);
                tmpTs.Add(T_Option.T3, 20);

                tmp_setting.T_Lists = tmpTs;

                intrDict.Add(intr, tmp_setting);

                viewModel.TestNumberDeviceSettings.Add(n, intrDict);
            }

            // N7 copies N6's case layout exactly. It raises T1 from 40 to 50 and moves both
            // frequencies down one step, 16.29 to 12.21 and 12.21 to 9.77.
            n = N_OptionsEnum.N7;
            {
                intrDict = new Dictionary<T_InterruptEnum, TransientListItem.TestNumberDeviceSetting>();

                intr = T_InterruptEnum.T1_Interrupt;
                tmp_setting = new TransientListItem.TestNumberDeviceSetting();

                tmp_setting.VoltageMode = Common.Enums.VoltageMode.DC;
                tmp_setting.Frequency = 12.21;
                tmp_setting.DCOffsetPhase = 25.5;

                tmpTs = new Dictionary<T_Option, int>();
                tmpTs.Add(T_Option.T1, 50);
                tmpTs.Add(T_Option.T2, 20);
                tmpTs.Add(T_Option.T3, 5);

                tmp_setting.T_Lists = tmpTs;

                intrDict.Add(intr, tmp_setting);

                intr = T_InterruptEnum.T2_Interrupt;
                tmp_setting = new TransientListItem.TestNumberDeviceSetting();

                tmp_setting.VoltageMode = Common.Enums.VoltageMode.DC;
                tmp_setting.Frequency = 12.21;
                tmp_setting.DCOffsetPhase = 25.5;

                tmpTs = new Dictionary<T_Option, int>();
                tmpTs.Add(T_Option.T1, 50);
                tmpTs.Add(T_Option.T2, 50);
                tmpTs.Add(T_Option.T3, 5);

                tmp_setting.T_Lists = tmpTs;

                intrDict.Add(intr, tmp_setting);

                intr = T_InterruptEnum.T3_Interrupt;
                tmp_setting = new TransientListItem.TestNumberDeviceSetting();

                tmp_setting.VoltageMode = Common.Enums.VoltageMode.DC;
                // In N7 the T3 and T4 cases use 9.77 while T1 and T2 use 12.21.
                tmp_setting.Frequency = 9.77;
                tmp_setting.DCOffsetPhase = 25.5;

                tmpTs = new Dictionary<T_Option, int>();
                tmpTs.Add(T_Option.T1, 50);
                tmpTs.Add(T_Option.T2, 20);
                // As in N6, the two N7 cases with a T3 of 20 carry the lower frequency, here 9.77.
                tmpTs.Add(T_Option.T3, 20);

                tmp_setting.T_Lists = tmpTs;

                intrDict.Add(intr, tmp_setting);

                intr = T_InterruptEnum.T4_Interrupt;
                tmp_setting = new TransientListItem.TestNumberDeviceSetting();

                tmp_setting.VoltageMode = Common.Enums.VoltageMode.DC;
                tmp_setting.Frequency = 9.77;
                tmp_setting.DCOffsetPhase = 25.5;

                tmpTs = new Dictionary<T_Option, int>();
                tmpTs.Add(T_Option.T1, 50);
                tmpTs.Add(T_Option.T2, 50);
                tmpTs.Add(T_Option.T3, 20);

                tmp_setting.T_Lists = tmpTs;

                intrDict.Add(intr, tmp_setting);

                viewModel.TestNumberDeviceSettings.Add(n, intrDict);
            }

            // N8 goes back to the N5 layout: T1_Interrupt 50 and 20, T2_Interrupt 20 and 20,
            // T3_Interrupt 50 and 5, and T4_Interrupt 20 and 5. T1 is 75 in all four cases.
            n = N_OptionsEnum.N8;
            {
                intrDict = new Dictionary<T_InterruptEnum, TransientListItem.TestNumberDeviceSetting>();

                intr = T_InterruptEnum.T1_Interrupt;
                tmp_setting = new TransientListItem.TestNumberDeviceSetting();

                tmp_setting.VoltageMode = Common.Enums.VoltageMode.DC;
                // 6.51 first appears here and is then used for every N9 case.
                tmp_setting.Frequency = 6.51;
                tmp_setting.DCOffsetPhase = 25.5;

                tmpTs = new Dictionary<T_Option, int>();
                tmpTs.Add(T_Option.T1, 75);
                tmpTs.Add(T_Option.T2, 50);
                tmpTs.Add(T_Option.T3, 20);

                tmp_setting.T_Lists = tmpTs;

                intrDict.Add(intr, tmp_setting);

                intr = T_InterruptEnum.T2_Interrupt;
                tmp_setting = new TransientListItem.TestNumberDeviceSetting();

                tmp_setting.VoltageMode = Common.Enums.VoltageMode.DC;
                tmp_setting.Frequency = 6.51;
                tmp_setting.DCOffsetPhase = 25.5;

                tmpTs = new Dictionary<T_Option, int>();
                tmpTs.Add(T_Option.T1, 75);
                tmpTs.Add(T_Option.T2, 20);
                tmpTs.Add(T_Option.T3, 20);

                tmp_setting.T_Lists = tmpTs;

                intrDict.Add(intr, tmp_setting);

                intr = T_InterruptEnum.T3_Interrupt;
                tmp_setting = new TransientListItem.TestNumberDeviceSetting();

                tmp_setting.VoltageMode = Common.Enums.VoltageMode.DC;
                // In N8 the T3 and T4 cases use 9.77, which is higher than the 6.51 of the T1 and
                // T2 cases. Frequency within a test number does not have to fall from case to
                // case.
                tmp_setting.Frequency = 9.77;
                tmp_setting.DCOffsetPhase = 25.5;

                tmpTs = new Dictionary<T_Option, int>();
                tmpTs.Add(T_Option.T1, 75);
                tmpTs.Add(T_Option.T2, 50);
                // In N8 the pairing seen in N6 and N7 is reversed: the cases with a T3 of 5 carry
                // the higher frequency, 9.77, and those with a T3 of 20 carry the lower, 6.51.
                tmpTs.Add(T_Option.T3, 5);

                tmp_setting.T_Lists = tmpTs;

                intrDict.Add(intr, tmp_setting);

                intr = T_InterruptEnum.T4_Interrupt;
                tmp_setting = new TransientListItem.TestNumberDeviceSetting();

                tmp_setting.VoltageMode = Common.Enums.VoltageMode.DC;
                tmp_setting.Frequency = 9.77;
                tmp_setting.DCOffsetPhase = 25.5;

                tmpTs = new Dictionary<T_Option, int>();
                tmpTs.Add(T_Option.T1, 75);
                tmpTs.Add(T_Option.T2, 20);
                tmpTs.Add(T_Option.T3, 5);

                tmp_setting.T_Lists = tmpTs;

                intrDict.Add(intr, tmp_setting);

                viewModel.TestNumberDeviceSettings.Add(n, intrDict);
            }

            // N9 and N10 use the same layout, 20 and 5, 20 and 20, 50 and 5, then 50 and 20. They
            // differ only in T1, 100 against 150, and in their shared frequency.
            n = N_OptionsEnum.N9;
            {
                intrDict = new Dictionary<T_InterruptEnum, TransientListItem.TestNumberDeviceSetting>();

                intr = T_InterruptEnum.T1_Interrupt;
                tmp_setting = new TransientListItem.TestNumberDeviceSetting();

                tmp_setting.VoltageMode = Common.Enums.VoltageMode.DC;
                // From N9 on, all four cases of a test number share one frequency: 6.51 for N9,
                // 4.88 for N10 and 4.08 for N11.
                tmp_setting.Frequency = 6.51;
                tmp_setting.DCOffsetPhase = 25.5;

                tmpTs = new Dictionary<T_Option, int>();
                tmpTs.Add(T_Option.T1, 100);
                tmpTs.Add(T_Option.T2, 20);
                tmpTs.Add(T_Option.T3, 5);

                tmp_setting.T_Lists = tmpTs;

                intrDict.Add(intr, tmp_setting);

                intr = T_InterruptEnum.T2_Interrupt;
                tmp_setting = new TransientListItem.TestNumberDeviceSetting();

                tmp_setting.VoltageMode = Common.Enums.VoltageMode.DC;
                tmp_setting.Frequency = 6.51;
                tmp_setting.DCOffsetPhase = 25.5;

                tmpTs = new Dictionary<T_Option, int>();
                tmpTs.Add(T_Option.T1, 100);
                tmpTs.Add(T_Option.T2, 20);
                tmpTs.Add(T_Option.T3, 20);

                tmp_setting.T_Lists = tmpTs;

                intrDict.Add(intr, tmp_setting);

                intr = T_InterruptEnum.T3_Interrupt;
                tmp_setting = new TransientListItem.TestNumberDeviceSetting();

                tmp_setting.VoltageMode = Common.Enums.VoltageMode.DC;
                tmp_setting.Frequency = 6.51;
                tmp_setting.DCOffsetPhase = 25.5;

                tmpTs = new Dictionary<T_Option, int>();
                tmpTs.Add(T_Option.T1, 100);
                tmpTs.Add(T_Option.T2, 50);
                tmpTs.Add(T_Option.T3, 5);

                tmp_setting.T_Lists = tmpTs;

                intrDict.Add(intr, tmp_setting);

                intr = T_InterruptEnum.T4_Interrupt;
                tmp_setting = new TransientListItem.TestNumberDeviceSetting();

                tmp_setting.VoltageMode = Common.Enums.VoltageMode.DC;
                tmp_setting.Frequency = 6.51;
                tmp_setting.DCOffsetPhase = 25.5;

                tmpTs = new Dictionary<T_Option, int>();
                tmpTs.Add(T_Option.T1, 100);
                tmpTs.Add(T_Option.T2, 50);
                tmpTs.Add(T_Option.T3, 20);

                tmp_setting.T_Lists = tmpTs;

                intrDict.Add(intr, tmp_setting);

                viewModel.TestNumberDeviceSettings.Add(n, intrDict);
            }

            // T1 is written separately in each case block, so changing N10's T1 of 150 means
            // editing all four blocks. Leaving one block unchanged gives that case a T1 different
            // from its siblings, and no error is raised.
            n = N_OptionsEnum.N10;
            {
                intrDict = new Dictionary<T_InterruptEnum, TransientListItem.TestNumberDeviceSetting>();

                intr = T_InterruptEnum.T1_Interrupt;
                tmp_setting = new TransientListItem.TestNumberDeviceSetting();

                tmp_setting.VoltageMode = Common.Enums.VoltageMode.DC;
                // 4.88 is used only in N10, and there for all four cases.
                tmp_setting.Frequency = 4.88;
                tmp_setting.DCOffsetPhase = 25.5;

                tmpTs = new Dictionary<T_Option, int>();
                tmpTs.Add(T_Option.T1, 150);
                tmpTs.Add(T_Option.T2, 20);
                tmpTs.Add(T_Option.T3, 5);

                tmp_setting.T_Lists = tmpTs;

                intrDict.Add(intr, tmp_setting);

                intr = T_InterruptEnum.T2_Interrupt;
                tmp_setting = new TransientListItem.TestNumberDeviceSetting();

                tmp_setting.VoltageMode = Common.Enums.VoltageMode.DC;
                tmp_setting.Frequency = 4.88;
                tmp_setting.DCOffsetPhase = 25.5;

                tmpTs = new Dictionary<T_Option, int>();
                tmpTs.Add(T_Option.T1, 150);
                tmpTs.Add(T_Option.T2, 20);
                tmpTs.Add(T_Option.T3, 20);

                tmp_setting.T_Lists = tmpTs;

                intrDict.Add(intr, tmp_setting);

                intr = T_InterruptEnum.T3_Interrupt;
                tmp_setting = new TransientListItem.TestNumberDeviceSetting();

                tmp_setting.VoltageMode = Common.Enums.VoltageMode.DC;
                tmp_setting.Frequency = 4.88;
                tmp_setting.DCOffsetPhase = 25.5;

                tmpTs = new Dictionary<T_Option, int>();
                tmpTs.Add(T_Option.T1, 150);
                tmpTs.Add(T_Option.T2, 50);
                tmpTs.Add(T_Option.T3, 5);

                tmp_setting.T_Lists = tmpTs;

                intrDict.Add(intr, tmp_setting);

                intr = T_InterruptEnum.T4_Interrupt;
                tmp_setting = new TransientListItem.TestNumberDeviceSetting();

                tmp_setting.VoltageMode = Common.Enums.VoltageMode.DC;
                tmp_setting.Frequency = 4.88;
                tmp_setting.DCOffsetPhase = 25.5;

                tmpTs = new Dictionary<T_Option, int>();
                tmpTs.Add(T_Option.T1, 150);
                tmpTs.Add(T_Option.T2, 50);
                tmpTs.Add(T_Option.T3, 20);

                tmp_setting.T_Lists = tmpTs;

                intrDict.Add(intr, tmp_setting);

                viewModel.TestNumberDeviceSettings.Add(n, intrDict);
            }

            // This is the last block. After its Add the table holds eleven test numbers and 42
            // case settings: four each for ten test numbers plus N2's two.
            n = N_OptionsEnum.N11;
            {
                intrDict = new Dictionary<T_InterruptEnum, TransientListItem.TestNumberDeviceSetting>();

                intr = T_InterruptEnum.T1_Interrupt;
                tmp_setting = new TransientListItem.TestNumberDeviceSetting();

                tmp_setting.VoltageMode = Common.Enums.VoltageMode.DC;
                // 4.08 is the lowest frequency in the table and belongs only to N11.
                tmp_setting.Frequency = 4.08;
                tmp_setting.DCOffsetPhase = 25.5;

                tmpTs = new Dictionary<T_Option, int>();
                // N11 has the largest T1 in the table, 200. Its longest case is T4 with 200, 50
                // and 20.
                tmpTs.Add(T_Option.T1, 200);
                tmpTs.Add(T_Option.T2, 20);
                tmpTs.Add(T_Option.T3, 5);

                tmp_setting.T_Lists = tmpTs;

                intrDict.Add(intr, tmp_setting);

                // N11 swaps the middle two pairs of the N9 and N10 layout: T2_Interrupt gets 50
                // and 5 and T3_Interrupt gets 20 and 20.
                intr = T_InterruptEnum.T2_Interrupt;
                tmp_setting = new TransientListItem.TestNumberDeviceSetting();

                tmp_setting.VoltageMode = Common.Enums.VoltageMode.DC;
                tmp_setting.Frequency = 4.08;
                tmp_setting.DCOffsetPhase = 25.5;

                tmpTs = new Dictionary<T_Option, int>();
                tmpTs.Add(T_Option.T1, 200);
                tmpTs.Add(T_Option.T2, 50);
                tmpTs.Add(T_Option.T3, 5);

                tmp_setting.T_Lists = tmpTs;

                intrDict.Add(intr, tmp_setting);

                intr = T_InterruptEnum.T3_Interrupt;
                tmp_setting = new TransientListItem.TestNumberDeviceSetting();

                tmp_setting.VoltageMode = Common.Enums.VoltageMode.DC;
                tmp_setting.Frequency = 4.08;
                tmp_setting.DCOffsetPhase = 25.5;

                tmpTs = new Dictionary<T_Option, int>();
                tmpTs.Add(T_Option.T1, 200);
                tmpTs.Add(T_Option.T2, 20);
                tmpTs.Add(T_Option.T3, 20);

                tmp_setting.T_Lists = tmpTs;

                intrDict.Add(intr, tmp_setting);

                intr = T_InterruptEnum.T4_Interrupt;
                tmp_setting = new TransientListItem.TestNumberDeviceSetting();

                tmp_setting.VoltageMode = Common.Enums.VoltageMode.DC;
                tmp_setting.Frequency = 4.08;
                tmp_setting.DCOffsetPhase = 25.5;

                tmpTs = new Dictionary<T_Option, int>();
                tmpTs.Add(T_Option.T1, 200);
                tmpTs.Add(T_Option.T2, 50);
                tmpTs.Add(T_Option.T3, 20);

                tmp_setting.T_Lists = tmpTs;

                intrDict.Add(intr, tmp_setting);

                // Nothing clears TestNumberDeviceSettings before the first Add. Calling this
                // method a second time on the same view model therefore tries to add N1 again
                // while the first N1 entry is still there.
                viewModel.TestNumberDeviceSettings.Add(n, intrDict);
            }
        }
    }
}
