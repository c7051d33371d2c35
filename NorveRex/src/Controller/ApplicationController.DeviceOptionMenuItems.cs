/*
 * Sets the enabled state of the main window's menu groups, menu items and toolbox buttons to match
 * the options and operating state of the connected device. The single method first looks up each
 * licensed device option by ID. It then walks the menu groups in turn: Waveform, Harmonics, Test
 * Standards, Regeneration, Settings, Diagnostics and Steady State. Each group's items and matching
 * toolbox buttons are found by the controller type name they carry as command parameter, and their
 * IsEnabled is copied from an option's IsAvailable or from live steady-state values. State is
 * shared through DeviceContext.Instance and mainViewModel, and one step writes back into a device
 * option so that a later step reads the changed value.
 */
namespace NorveRex.Controller
{
    using System;
    using System.Linq;
    using System.Timers;
    using System.Windows.Controls;

    using NorveRex.PresentationEntities;
    using NorveRex.Views;
    using NorveRex.Views.Arbitrary;
    using NorveRex.Views.TestStandards.MIL1399.Software;
    using NorveRex.Views.TestStandards.Boeing787.Software;
    using NorveRex.Views.TestStandards.DO160.Software;
    using NorveRex.Views.TestStandards.AirbusAMD24.Software;
    using NorveRex.Views.TestStandards.AirbusABD010018.Software;
    using NorveRex.Views.TestStandards.AirbusABD010018.Switching_Transients;
    using NorveRex.Views.TestStandards.AirbusABDA350.Software;
    using NorveRex.Views.TestStandards.MIL704.Software;
    using NorveRex.Views.TestStandards.MIL704.Firmware.FirmwareModeDE;
    using NorveRex.View;
    using NorveRex.Views.TestStandards.DO160.Firmware.FirmwareModeD;

    using PowerSeries.Common;
    using PowerSeries.Common.Enums;
    using PowerSeries.Core.Mvvm;
    using PowerSeries.DeviceDescription.Entities;
    using PowerSeries.Services;
    using PowerSeries.UiPlugin.Core;

    public partial class ApplicationController : PropertyChangedBase
    {

        #region

        /// <summary>
        /// Recomputes IsEnabled on every call, but not for every element in every case: several
        /// blocks only assign when their option exists, so a missing option leaves that element as
        /// the previous call or the initial view model left it. Calling it again after the device
        /// options or steady state change is how the menus catch up. It reads
        /// DeviceContext.Instance, mainViewModel and DeviceConfigurationService and returns
        /// nothing. The Steady State block at the end can return early, which is harmless only
        /// while it stays the last step.
        /// </summary>
        private void UpdateMenuItemsBasedonDeviceOptions()
        {
            // Each option is found by comparing its ID string with the name of a
            // DeviceOptionConfigID member, so the IDs must match the enum names exactly, case
            // included. FirstOrDefault returns null when the device does not report the option,
            // and the blocks below treat that null as "not licensed". If two options share an ID,
            // only the first one counts.
            var deviceOption_EniorIEC_610000_4_11 = DeviceContext.Instance.DeviceOptions.FirstOrDefault(
                x => x.ID == DeviceOptionConfigID.ENorIEC_610000_4_11.ToString());


            var deviceOption_EniorIEC_610000_4_13 = DeviceContext.Instance.DeviceOptions.FirstOrDefault(
                x => x.ID == DeviceOptionConfigID.ENorIEC_610000_4_13.ToString());

            var deviceOption_DO160 = DeviceContext.Instance.DeviceOptions.FirstOrDefault(
                x => x.ID == DeviceOptionConfigID.DO160.ToString());


            var deviceOption_MIL1399 = DeviceContext.Instance.DeviceOptions.FirstOrDefault(
                x => x.ID == DeviceOptionConfigID.MIL1399.ToString());

            var deviceOption_Boeing787 = DeviceContext.Instance.DeviceOptions.FirstOrDefault(
                x => x.ID == DeviceOptionConfigID.Boeing787.ToString());

            var deviceOption_AirbusAMD24 = DeviceContext.Instance.DeviceOptions.FirstOrDefault(
                x => x.ID == DeviceOptionConfigID.AirbusAMD24.ToString());

            var deviceOption_AirbusAMD010018 = DeviceContext.Instance.DeviceOptions.FirstOrDefault(
                x => x.ID == DeviceOptionConfigID.AirbusABD010018.ToString());

            var deviceOption_AirbusAMDA350 = DeviceContext.Instance.DeviceOptions.FirstOrDefault(
                x => x.ID == DeviceOptionConfigID.AirbusABDA350.ToString());

            var deviceOption_MIL704 = DeviceContext.Instance.DeviceOptions.FirstOrDefault(
                x => x.ID == DeviceOptionConfigID.MIL704.ToString());

            // The lookup uses the enum member spelled ArbitaryWaveform, and the device's option ID
            // must match that exact spelling.
            var deviceOption_ArbitraryWaveform = DeviceContext.Instance.DeviceOptions.FirstOrDefault(
                x => x.ID == DeviceOptionConfigID.ArbitaryWaveform.ToString());

            var deviceOption_InterHarm = DeviceContext.Instance.DeviceOptions.FirstOrDefault(
                x => x.ID == DeviceOptionConfigID.InterHarm.ToString());

            var deviceOption_ACRegen = DeviceContext.Instance.DeviceOptions.FirstOrDefault(
                x => x.ID == DeviceOptionConfigID.ACRegen.ToString());

            var deviceOption_DCRegen = DeviceContext.Instance.DeviceOptions.FirstOrDefault(
                x => x.ID == DeviceOptionConfigID.DCRegen.ToString());

            var deviceOption_Z = DeviceContext.Instance.DeviceOptions.FirstOrDefault(
                x => x.ID == DeviceOptionConfigID.ZChart.ToString());

            // deviceOption_SW is looked up here but not read anywhere else in this method.
            var deviceOption_SW = DeviceContext.Instance.DeviceOptions.FirstOrDefault(
                x => x.ID == DeviceOptionConfigID.Sw.ToString());



            var deviceOption_Tools = DeviceContext.Instance.DeviceOptions.FirstOrDefault(
               x => x.ID == DeviceOptionConfigID.Tools.ToString());

            var deviceOption_Firmware = DeviceContext.Instance.DeviceOptions.FirstOrDefault(
                x => x.ID == DeviceOptionConfigID.Firmware.ToString());
            // This writes into the Tools device option itself, not into a menu item. The F47 block
            // further down reads deviceOption_Tools.IsAvailable, so this copy must stay ahead of
            // it. If both options exist and 4-11 is unavailable, Tools becomes unavailable too and
            // F47 is disabled. If either option is missing, Tools keeps its own value.
            if (deviceOption_Tools != null && deviceOption_EniorIEC_610000_4_11 != null)
            {
                deviceOption_Tools.IsAvailable = deviceOption_EniorIEC_610000_4_11.IsAvailable;
            }

            // The Transients group is dereferenced without a null check, so it must already be
            // present in MenuGroups when this runs. Only the item inside it may be missing, which
            // leaves menuItem_Wave null.
            IMenuItem menuItem_Wave = mainViewModel.MenuGroups.FirstOrDefault(x => x.Id == MenuGroupNameIds.Transients.ToString()).MenuItmes.FirstOrDefault(
                x => x.CommandParamter == typeof(WaveFormViewController).Name);

            // The variable names do not follow the controller types: this is the
            // InterHarmGenController button. The next two are the HarmonicsViewController and
            // ArbitraryViewController buttons. All four are driven by the InterHarm option below,
            // so their names do not affect behaviour.
            var menuBarButtonDataManual = mainViewModel.ToolBoxMenuButtonData.FirstOrDefault(
                x => x.CommandParameter == typeof(InterHarmGenController).Name);

            var menuBarButtonDataArbitrary = mainViewModel.ToolBoxMenuButtonData.FirstOrDefault(
                x => x.CommandParameter == typeof(HarmonicsViewController).Name);

            var menuBarButtonDataInterHarmoic = mainViewModel.ToolBoxMenuButtonData.FirstOrDefault(
                x => x.CommandParameter == typeof(ArbitraryViewController).Name);

            var menuBarButtonDataWaveform = mainViewModel.ToolBoxMenuButtonData.FirstOrDefault(
                x => x.CommandParameter == typeof(WaveFormViewController).Name);

            // The product range ID of the current device model is read once here. Its only use is
            // the Sequoia check in the Steady State block at the end. GetCurrentDeviceModel() must
            // not return null at this point.
            var model = DeviceConfigurationService.DeviceDescriptionController.GetCurrentDeviceModel().ProductRangeID;

            var menugroup_Wave = mainViewModel.MenuGroups.FirstOrDefault(x => x.Id == MenuGroupNameIds.Waveform.ToString());

            // The InterHarm option alone gates the whole Waveform group, the waveform item in the
            // Transients group and the four toolbox buttons found above. When the option exists,
            // each gets its IsAvailable. When it is absent, all of them are forced to false rather
            // than left as they were.
            if (deviceOption_InterHarm != null)
            {
                if (menugroup_Wave != null)
                {
                    menugroup_Wave.IsEnabled = deviceOption_InterHarm.IsAvailable;
                }

                if (menuItem_Wave != null)
                {
                    menuItem_Wave.IsEnabled = deviceOption_InterHarm.IsAvailable;
                }

                if (menuBarButtonDataManual != null)
                {
                    menuBarButtonDataManual.IsEnabled = deviceOption_InterHarm.IsAvailable;
                }

                if (menuBarButtonDataArbitrary != null)
                {
                    menuBarButtonDataArbitrary.IsEnabled = deviceOption_InterHarm.IsAvailable;
                }

                if (menuBarButtonDataInterHarmoic != null)
                {
                    menuBarButtonDataInterHarmoic.IsEnabled = deviceOption_InterHarm.IsAvailable;
                }

                if (menuBarButtonDataWaveform != null)
                {
                    menuBarButtonDataWaveform.IsEnabled = deviceOption_InterHarm.IsAvailable;
                }
            }
            else
            {
                if (menugroup_Wave != null)
                {
                    menugroup_Wave.IsEnabled = false;
                }

                if (menuItem_Wave != null)
                {
                    menuItem_Wave.IsEnabled = false;
                }

                if (menuBarButtonDataManual != null)
                {
                    menuBarButtonDataManual.IsEnabled = false;
                }

                if (menuBarButtonDataArbitrary != null)
                {
                    menuBarButtonDataArbitrary.IsEnabled = false;
                }

                if (menuBarButtonDataInterHarmoic != null)
                {
                    menuBarButtonDataInterHarmoic.IsEnabled = false;
                }

                if (menuBarButtonDataWaveform != null)
                {
                    menuBarButtonDataWaveform.IsEnabled = false;
                }
            }
            // The Arbitrary item is set after the Waveform group and independently of the
            // InterHarm option, so it can be enabled inside a disabled group. On a Sequoia model
            // it is disabled only when an electronic-load mode is available but e-load current is
            // not. For example: a Sequoia model with ELoadMode available and
            // IsEloadCurrentAvailable false gives false, the same model with ELoadMode unavailable
            // gives true, and any other model gives true.
            if (menugroup_Wave != null)
            {
                var menuItem_Arbitrary = menugroup_Wave.MenuItmes.FirstOrDefault(
                x => x.CommandParamter == typeof(ArbitraryViewController).Name);

                if (menuItem_Arbitrary != null)
                {
                    if (CheckModel("SEQUOIA"))
                    {
                        if (DeviceContext.Instance.SteadyState.ELoadMode.IsAvailable)
                        {
                            if (DeviceContext.Instance.SteadyState.IsEloadCurrentAvailable)
                            {
                                
                                    
                                menuItem_Arbitrary.IsEnabled = true;
                            }
                            else
                            {
                                menuItem_Arbitrary.IsEnabled = false;
                            }
                        }
                        else
                        {
                            
                                
                            menuItem_Arbitrary.IsEnabled = true;
                        }
                    }
                    else
                    {
                        menuItem_Arbitrary.IsEnabled = true;

                    }
                }
            }

            // Harm
            var menugroup_Harmonics = mainViewModel.MenuGroups.FirstOrDefault(x => x.Id == MenuGroupNameIds.Harmonics.ToString());

            if (menugroup_Harmonics != null)
            {
                // Despite its name, this is the toolbox button for the IEC 61000-4-11 controller.
                // It shares the 4-11 option with the Harmonics menu item found next.
                var menuBarButtonDataTransientList = mainViewModel.ToolBoxMenuButtonData.FirstOrDefault(
               x => x.CommandParameter == typeof(ENorIEC_610000_4_11ViewController).Name);

                var menuItem_EniorIEC_610000_4_11 = menugroup_Harmonics.MenuItmes.FirstOrDefault(
                x => x.CommandParamter == typeof(ENorIEC_610000_4_11ViewController).Name);

                // As with InterHarm, a missing 4-11 option disables both elements instead of
                // leaving them unchanged.
                if (deviceOption_EniorIEC_610000_4_11 != null)
                {
                    if (menuBarButtonDataTransientList != null)
                    {
                        menuBarButtonDataTransientList.IsEnabled = deviceOption_EniorIEC_610000_4_11.IsAvailable;
                    }

                    if (menuItem_EniorIEC_610000_4_11 != null)
                    {
                        menuItem_EniorIEC_610000_4_11.IsEnabled = deviceOption_EniorIEC_610000_4_11.IsAvailable;
                    }
                }
                else
                {
                    if (menuBarButtonDataTransientList != null)
                    {
                        menuBarButtonDataTransientList.IsEnabled = false;
                    }

                    if (menuItem_EniorIEC_610000_4_11 != null)
                    {
                        menuItem_EniorIEC_610000_4_11.IsEnabled = false;
                    }
                }
            }

            // The same Harmonics group is checked again so that the 4-13 elements are handled
            // apart from the 4-11 ones. A group that is absent skips both blocks.
            if (menugroup_Harmonics != null)
            {
                // This button belongs to the 4-13 controller even though its name says InterHarm.
                // The InterHarmGenController toolbox button was already set from the InterHarm
                // option. Here only its Harmonics menu item is tied to the 4-13 option, so the
                // menu item and the button for the same controller can end up differing.
                var menuBarButtonDataInterHarm = mainViewModel.ToolBoxMenuButtonData.FirstOrDefault(
               x => x.CommandParameter == typeof(ENorIEC_610000_4_13ViewController).Name);

                var menuItem_EniorIEC_610000_4_13 = menugroup_Harmonics.MenuItmes.FirstOrDefault(
                x => x.CommandParamter == typeof(ENorIEC_610000_4_13ViewController).Name);

                var menuItem_InterHarmoincs = menugroup_Harmonics.MenuItmes.FirstOrDefault(
                x => x.CommandParamter == typeof(InterHarmGenController).Name);

                // The 4-13 option drives three elements: the toolbox button, the 4-13 menu item
                // and the InterHarmGen menu item. An absent option forces all three to false.
                if (deviceOption_EniorIEC_610000_4_13 != null)
                {
                    if (menuBarButtonDataInterHarm != null)
                    {
                        menuBarButtonDataInterHarm.IsEnabled = deviceOption_EniorIEC_610000_4_13.IsAvailable;
                    }

                    if (menuItem_EniorIEC_610000_4_13 != null)
                    {
                        menuItem_EniorIEC_610000_4_13.IsEnabled = deviceOption_EniorIEC_610000_4_13.IsAvailable;
                    }

                    if (menuItem_InterHarmoincs != null)
                    {
                        menuItem_InterHarmoincs.IsEnabled = deviceOption_EniorIEC_610000_4_13.IsAvailable;
                    }

                }
                else
                {
                    if (menuBarButtonDataInterHarm != null)
                    {
                        menuBarButtonDataInterHarm.IsEnabled = false;
                    }

                    if (menuItem_EniorIEC_610000_4_13 != null)
                    {
                        menuItem_EniorIEC_610000_4_13.IsEnabled = false;
                    }

                    if (menuItem_InterHarmoincs != null)
                    {
                        menuItem_InterHarmoincs.IsEnabled = false;
                    }
                }
            }

            // Test Standards
            var menugroup_TestStandards = mainViewModel.MenuGroups.FirstOrDefault(x => x.Id == MenuGroupNameIds.TestStandards.ToString());
            // The whole Test Standards group is disabled while external sync or RPV is active. The
            // per-standard assignments below still run, so each item keeps its own state, ready
            // for when the group is enabled again.
            if (menugroup_TestStandards != null)
            {
                menugroup_TestStandards.IsEnabled = !DeviceContext.Instance.SteadyState.IsExternalSyncOrRPV;
            }

            // From here on, the per-standard blocks only assign when their option exists. Unlike
            // the Waveform and Harmonics blocks, a missing option leaves these items and buttons
            // in whatever state they already had.
            if (deviceOption_DO160 != null)
            {

                if (menugroup_TestStandards != null)
                {
                    // One DO-160 option gates both the software-mode and the firmware mode D menu
                    // items. It also gates the toolbox button that opens the software controller.
                    var menuItem_DO160_Software = menugroup_TestStandards.MenuItmes.FirstOrDefault(
                        x => x.CommandParamter == typeof(Do160SoftwareViewController).Name);

                    var menuItem_DO160_Firmware = menugroup_TestStandards.MenuItmes.FirstOrDefault(
                        x => x.CommandParamter == typeof(DO160FirmwareModeDViewController).Name);

                    var menuBarButtonDataDCRipple = mainViewModel.ToolBoxMenuButtonData.FirstOrDefault(
                        x => x.CommandParameter == typeof(Do160SoftwareViewController).Name);

                    if (menuBarButtonDataDCRipple != null)
                    {
                        menuBarButtonDataDCRipple.IsEnabled = deviceOption_DO160.IsAvailable;
                    }
                    if (menuItem_DO160_Software != null)
                    {
                        menuItem_DO160_Software.IsEnabled = deviceOption_DO160.IsAvailable;
                    }

                    if (menuItem_DO160_Firmware != null)
                    {
                        menuItem_DO160_Firmware.IsEnabled = deviceOption_DO160.IsAvailable;
                    }
                }

            }

            if (deviceOption_MIL1399 != null)
            {
                if (menugroup_TestStandards != null)
                {


                    // Both lookups here match MIL1399SoftwareViewController, so they return the
                    // same menu item and it is assigned the same value twice.
                    var menuItem_MIL1399_Software = menugroup_TestStandards.MenuItmes.FirstOrDefault(
                        x => x.CommandParamter == typeof(MIL1399SoftwareViewController).Name);

                    var menuItem_MIL1399_Firmware = menugroup_TestStandards.MenuItmes.FirstOrDefault(
                        x => x.CommandParamter == typeof(MIL1399SoftwareViewController).Name);

                    var menuBarButtonDataDCRipple = mainViewModel.ToolBoxMenuButtonData.FirstOrDefault(
                        x => x.CommandParameter == typeof(MIL1399SoftwareViewController).Name);

                    if (menuBarButtonDataDCRipple != null)
                    {
                        menuBarButtonDataDCRipple.IsEnabled = deviceOption_MIL1399.IsAvailable;
                    }
                    if (menuItem_MIL1399_Software != null)
                    {
                        menuItem_MIL1399_Software.IsEnabled = deviceOption_MIL1399.IsAvailable;
                    }


                    if (menuItem_MIL1399_Firmware != null)
                    {
                        menuItem_MIL1399_Firmware.IsEnabled = deviceOption_MIL1399.IsAvailable;
                    }
                }
            }

            if (deviceOption_Tools != null)
            {
                if (menugroup_TestStandards != null)
                {

                    // The F47 items and button follow the Tools option. Because of the copy made
                    // near the top, that value can come from the 4-11 option instead of the
                    // device's own Tools flag.
                    var menuItem_F47_Software = menugroup_TestStandards.MenuItmes.FirstOrDefault(
                       x => x.CommandParamter == typeof(F47ViewController).Name);

                    var menuItem_F47_Firmware = menugroup_TestStandards.MenuItmes.FirstOrDefault(
                        x => x.CommandParamter == typeof(F47ViewController).Name);

                    var menuBarButtonDataDCRipple = mainViewModel.ToolBoxMenuButtonData.FirstOrDefault(
                        x => x.CommandParameter == typeof(F47ViewController).Name);



                    if (menuBarButtonDataDCRipple != null)
                    {
                        menuBarButtonDataDCRipple.IsEnabled = deviceOption_Tools.IsAvailable;
                    }
                    if (menuItem_F47_Software != null)
                    {
                        menuItem_F47_Software.IsEnabled = deviceOption_Tools.IsAvailable;
                    }

                    if (menuItem_F47_Firmware != null)
                    {
                        menuItem_F47_Firmware.IsEnabled = deviceOption_Tools.IsAvailable;
                    }

                }
            }

            if (deviceOption_Boeing787 != null)
            {
                if (menugroup_TestStandards != null)
                {

                    // For Boeing 787 the option gates the software item and the DC ripple test
                    // item. The toolbox button opens the software controller.
                    var menuItem_Boeing787_Software = menugroup_TestStandards.MenuItmes.FirstOrDefault(
                        x => x.CommandParamter == typeof(Boeing787SoftwareViewController).Name);

                    var menuItem_Boeing787_Firmware = menugroup_TestStandards.MenuItmes.FirstOrDefault(
                        x => x.CommandParamter == typeof(BoeingDCRippleTestViewController).Name);

                    var menuBarButtonData_DCRippleTest = mainViewModel.ToolBoxMenuButtonData.FirstOrDefault(
                        x => x.CommandParameter == typeof(Boeing787SoftwareViewController).Name);

                    if (menuBarButtonData_DCRippleTest != null)
                    {
                        menuBarButtonData_DCRippleTest.IsEnabled = deviceOption_Boeing787.IsAvailable;
                    }

                    if (menuItem_Boeing787_Software != null)
                    {
                        menuItem_Boeing787_Software.IsEnabled = deviceOption_Boeing787.IsAvailable;
                    }

                    if (menuItem_Boeing787_Firmware != null)
                    {
                        menuItem_Boeing787_Firmware.IsEnabled = deviceOption_Boeing787.IsAvailable;
                    }
                }
            }

            if (deviceOption_AirbusAMD24 != null)
            {
                if (menugroup_TestStandards != null)
                {

                    // For Airbus AMD24 the option gates the software item and the DC ripple item.
                    // The toolbox button again targets the software controller.
                    var menuItem_AirbusAMD24_Software = menugroup_TestStandards.MenuItmes.FirstOrDefault(
                        x => x.CommandParamter == typeof(AirbusAMD24SoftwareViewController).Name);

                    var menuItem_AirbusAMD24_Firmware = menugroup_TestStandards.MenuItmes.FirstOrDefault(
                        x => x.CommandParamter == typeof(AirbusAMDDCRippleViewController).Name);

                    var menuBarButtonDataDCRipple = mainViewModel.ToolBoxMenuButtonData.FirstOrDefault(
                        x => x.CommandParameter == typeof(AirbusAMD24SoftwareViewController).Name);

                    if (menuBarButtonDataDCRipple != null)
                    {
                        menuBarButtonDataDCRipple.IsEnabled = deviceOption_AirbusAMD24.IsAvailable;
                    }

                    if (menuItem_AirbusAMD24_Software != null)
                    {
                        menuItem_AirbusAMD24_Software.IsEnabled = deviceOption_AirbusAMD24.IsAvailable;
                    }

                    if (menuItem_AirbusAMD24_Firmware != null)
                    {
                        menuItem_AirbusAMD24_Firmware.IsEnabled = deviceOption_AirbusAMD24.IsAvailable;
                    }
                }
            }
            if (deviceOption_AirbusAMD010018 != null)
            {
                if (menugroup_TestStandards != null)
                {

                    // For ABD0100.1.8 the option gates the software item and the switching
                    // transients item. The toolbox button targets the software controller.
                    var menuItem_AirbusAMD010018_Software = menugroup_TestStandards.MenuItmes.FirstOrDefault(
                        x => x.CommandParamter == typeof(AirbusABD010018SoftwareViewController).Name);

                    var menuItem_AirbusAMD010018_Firmware = menugroup_TestStandards.MenuItmes.FirstOrDefault(
                        x => x.CommandParamter == typeof(AirbusABD010018SwitchingTransientsViewController).Name);

                    var menuBarButtonData_AirbusAMD010018 = mainViewModel.ToolBoxMenuButtonData.FirstOrDefault(
                        x => x.CommandParameter == typeof(AirbusABD010018SoftwareViewController).Name);
                    if (menuBarButtonData_AirbusAMD010018 != null)
                    {
                        menuBarButtonData_AirbusAMD010018.IsEnabled = deviceOption_AirbusAMD010018.IsAvailable;
                    }

                    if (menuItem_AirbusAMD010018_Software != null)
                    {
                        menuItem_AirbusAMD010018_Software.IsEnabled = deviceOption_AirbusAMD010018.IsAvailable;
                    }

                    if (menuItem_AirbusAMD010018_Firmware != null)
                    {
                        menuItem_AirbusAMD010018_Firmware.IsEnabled = deviceOption_AirbusAMD010018.IsAvailable;
                    }
                }
            }

            if (deviceOption_AirbusAMDA350 != null)
            {
                if (menugroup_TestStandards != null)
                {

                    // For A350 only a software menu item and its toolbox button are looked up, and
                    // both follow the A350 option.
                    var menuItem_AirbusAMDA350_Software = menugroup_TestStandards.MenuItmes.FirstOrDefault(
                        x => x.CommandParamter == typeof(AirbusABDA350SoftwareViewController).Name);



                    var menuBarButtonDataDCRipple = mainViewModel.ToolBoxMenuButtonData.FirstOrDefault(
                        x => x.CommandParameter == typeof(AirbusABDA350SoftwareViewController).Name);

                    if (menuBarButtonDataDCRipple != null)
                    {
                        menuBarButtonDataDCRipple.IsEnabled = deviceOption_AirbusAMDA350.IsAvailable;
                    }

                    if (menuItem_AirbusAMDA350_Software != null)
                    {
                        menuItem_AirbusAMDA350_Software.IsEnabled = deviceOption_AirbusAMDA350.IsAvailable;
                    }


                }

            }

            if (menugroup_TestStandards != null)
            {

                // These are the MIL-704 firmware mode D button and item. They follow the MIL704
                // option and are left unchanged when that option is absent.
                var menuBarButtonDataDCRipple = mainViewModel.ToolBoxMenuButtonData.FirstOrDefault(
                    x => x.CommandParameter == typeof(MIL704FirmwareModeDViewController).Name);

                var menuItem_MIL704_Firmware = menugroup_TestStandards.MenuItmes.FirstOrDefault(
                    x => x.CommandParamter == typeof(MIL704FirmwareModeDViewController).Name);

                if (deviceOption_MIL704 != null)
                {
                    if (menuBarButtonDataDCRipple != null)
                    {
                        menuBarButtonDataDCRipple.IsEnabled = deviceOption_MIL704.IsAvailable;
                    }

                    if (menuItem_MIL704_Firmware != null)
                    {
                        menuItem_MIL704_Firmware.IsEnabled = deviceOption_MIL704.IsAvailable;
                    }
                }

            }

            if (menugroup_TestStandards != null)
            {
                // This block handles the MIL-704 software controller, even though the item
                // variable is named Firmware. Nothing is changed here unless the ArbitraryWaveform
                // option exists.
                var menuBarButtonDataDCRipple = mainViewModel.ToolBoxMenuButtonData.FirstOrDefault(
                    x => x.CommandParameter == typeof(MIL704SoftwareViewController).Name);

                var menuItem_MIL704_Firmware = menugroup_TestStandards.MenuItmes.FirstOrDefault(
                    x => x.CommandParamter == typeof(MIL704SoftwareViewController).Name);

                if (deviceOption_ArbitraryWaveform != null)
                {
                    // The model prefix is checked case-insensitively, so "AST…" and "ast…" both
                    // match. This reads DeviceInfo.Model, which must not be null, rather than the
                    // product range ID read earlier. For matching models the MIL704 option
                    // decides, and if it is absent the elements become false. For any other model
                    // the ArbitraryWaveform option's availability is used.
                    if (DeviceContext.Instance.DeviceInfo.Model.ToLowerInvariant().StartsWith("ast"))
                    {
                        if (menuBarButtonDataDCRipple != null)
                        {
                            menuBarButtonDataDCRipple.IsEnabled = deviceOption_MIL704 != null && deviceOption_MIL704.IsAvailable;
                        }

                        if (menuItem_MIL704_Firmware != null)
                        {
                            menuItem_MIL704_Firmware.IsEnabled = deviceOption_MIL704 != null && deviceOption_MIL704.IsAvailable;
                        }
                    }
                    else
                    {
                        if (menuBarButtonDataDCRipple != null)
                        {
                            menuBarButtonDataDCRipple.IsEnabled = deviceOption_ArbitraryWaveform.IsAvailable;
                        }

                        if (menuItem_MIL704_Firmware != null)
                        {
                            menuItem_MIL704_Firmware.IsEnabled = deviceOption_ArbitraryWaveform.IsAvailable;
                        }
                    }
                }
            }

            // Regeneration Data
            var menugroup_Regeneration = mainViewModel.MenuGroups.FirstOrDefault(x => x.Id == MenuGroupNameIds.Regeneration.ToString());


            // An AC regeneration item is only changed when both the ACRegen option and the item
            // exist. Otherwise it keeps its previous state.
            if (menugroup_Regeneration != null)
            {
                var menuItem_ACRegeneration = menugroup_Regeneration.MenuItmes.FirstOrDefault(
                    x => x.CommandParamter == typeof(ACRegenerateViewController).Name);

                if (deviceOption_ACRegen != null && menuItem_ACRegeneration != null )
                {
                    menuItem_ACRegeneration.IsEnabled = deviceOption_ACRegen.IsAvailable;

                }
            }


            // DC regeneration follows the same rule with the DCRegen option, again in the
            // Regeneration group.
            if (menugroup_Regeneration != null)
            {
                var menuItem_DCRegeneration = menugroup_Regeneration.MenuItmes.FirstOrDefault(
                    x => x.CommandParamter == typeof(DCRegenerateViewController).Name);

                if (deviceOption_DCRegen != null && menuItem_DCRegeneration != null )
                {
                    menuItem_DCRegeneration.IsEnabled = deviceOption_DCRegen.IsAvailable;
                }
            }

           
            CheckIfImpedanceProgammingApplicable();
           
           
            if (menugroup_Regeneration != null)
            {
                // The WHMeasurementViewController item sits in the Regeneration group but is gated
                // by the ZChart option. It is only assigned when both are present.
                var menuItem_Impedance = menugroup_Regeneration.MenuItmes.FirstOrDefault(
                    x => x.CommandParamter == typeof(WHMeasurementViewController).Name);

                if (deviceOption_Z != null && menuItem_Impedance != null)
                {
                    menuItem_Impedance.IsEnabled = deviceOption_Z.IsAvailable;
                }
            }

            // Settings
            var menugroup_Settings = mainViewModel.MenuGroups.FirstOrDefault(x => x.Id == MenuGroupNameIds.Settings.ToString());
            // The sync settings item is enabled exactly when the device reports an electronic-load
            // mode as available. It does not depend on any licensed option.
            if (menugroup_Settings != null)
            {
                var menuItem_sync = menugroup_Settings.MenuItmes.FirstOrDefault(
                    x => x.CommandParamter == typeof(SyncSettingsViewController).Name);

                if (menuItem_sync != null)
                {
                    if (DeviceContext.Instance.SteadyState.ELoadMode.IsAvailable)
                    {
                        menuItem_sync.IsEnabled = true;
                    }
                    else
                    {
                        menuItem_sync.IsEnabled = false;
                    }
                }
            }


            // The regeneration settings item is enabled only while the operating mode is
            // Regeneration. Every other mode disables it.
            if (menugroup_Settings != null)
            {
                var menuItem_Regen = menugroup_Settings.MenuItmes.FirstOrDefault(
                    x => x.CommandParamter == typeof(RegenSettingsViewController).Name);

                if (menuItem_Regen != null)
                {
                    if (DeviceContext.Instance.SteadyState.OperatingMode.Value == OperatingMode.Regeneration)
                    {
                        menuItem_Regen.IsEnabled = true;
                    }
                    else
                    {
                        menuItem_Regen.IsEnabled = false;
                    }
                }
            }

            // SequoiaCalibration
            var menugroup_Calibration = mainViewModel.MenuGroups.FirstOrDefault(x => x.Id == MenuGroupNameIds.Diagnostics.ToString());
            // On a Sequoia model, all four calibration items must be found, or none of them is
            // touched. In Normal or Regeneration mode the three AST calibration items are enabled
            // and the Sequoia e-load output item is disabled. Any other operating mode flips all
            // four.
            if (menugroup_Calibration != null)
            {
                var menuItem_ASTMeasureSsm = menugroup_Calibration.MenuItmes.FirstOrDefault(
                    x => x.CommandParamter == typeof(ASTCalMeasurementViewController).Name);

                var menuItem_ASTCalibrationSignalOutput = menugroup_Calibration.MenuItmes.FirstOrDefault(
                    x => x.CommandParamter == typeof(ASTCalibrationOutputViewController).Name);

                var menuItem_ASTCalibrationExternalSignalOutput = menugroup_Calibration.MenuItmes.FirstOrDefault(
                    x => x.CommandParamter == typeof(ASTCalibrationOutputExternalSignalViewController).Name);

                // Sequoia
                var menuItem_SequoiaCalibrationOutput = menugroup_Calibration.MenuItmes.FirstOrDefault(
                    x => x.CommandParamter == typeof(SQEloadCalibrationOutputViewController).Name);

                // CheckModel("SEQUOIA") is used here, while the Steady State block below compares
                // the product range ID directly. The two Sequoia tests do not share code.
                if (CheckModel("SEQUOIA"))
                {
                    if (menuItem_ASTMeasureSsm != null && menuItem_ASTCalibrationSignalOutput != null && menuItem_ASTCalibrationExternalSignalOutput != null && menuItem_SequoiaCalibrationOutput != null)
                    {
                        if (DeviceContext.Instance.SteadyState.OperatingMode.Value == OperatingMode.Normal || DeviceContext.Instance.SteadyState.OperatingMode.Value == OperatingMode.Regeneration)
                        {
                            menuItem_ASTMeasureSsm.IsEnabled = true;
                            menuItem_ASTCalibrationSignalOutput.IsEnabled = true;
                            menuItem_ASTCalibrationExternalSignalOutput.IsEnabled = true;
                            menuItem_SequoiaCalibrationOutput.IsEnabled = false;
                        }
                        else
                        {
                            menuItem_ASTMeasureSsm.IsEnabled = false;
                            menuItem_ASTCalibrationSignalOutput.IsEnabled = false;
                            menuItem_ASTCalibrationExternalSignalOutput.IsEnabled = false;
                            menuItem_SequoiaCalibrationOutput.IsEnabled = true;
                        }
                    }
                }
                else if (menuItem_ASTMeasureSsm != null && menuItem_ASTCalibrationSignalOutput != null && menuItem_ASTCalibrationExternalSignalOutput != null)
                {
                    menuItem_ASTMeasureSsm.IsEnabled = true;
                    menuItem_ASTCalibrationSignalOutput.IsEnabled = true;
                    menuItem_ASTCalibrationExternalSignalOutput.IsEnabled = true;

                }
            }



            // This Steady State step decides the transient list editor item and must stay last,
            // because its early return ends the method.
            var menugroup_Steady = mainViewModel.MenuGroups.FirstOrDefault(x => x.Id == MenuGroupNameIds.SteadyState.ToString());
            if (menugroup_Steady != null)
            {
                var menuItem = menugroup_Steady.MenuItmes.FirstOrDefault(
                    x => x.CommandParamter == typeof(TransientListEditorViewController).Name);

                if (menuItem != null)
                {
                    // The product range is upper-cased before comparing, so "sequoia" also
                    // matches. The early exit applies only when the operating mode is Transient.
                    if (model.ToUpperInvariant() == "SEQUOIA" && DeviceContext.Instance.SteadyState.OperatingMode.Value == OperatingMode.Transient)
                    {
                        // In ELoad2Quad or ELoad2D mode the editor is disabled and the method
                        // returns at once, skipping the external-reference rule below. Any step
                        // added after this block would also be skipped on that path.
                        if (DeviceContext.Instance.SteadyState.ELoadMode.Value == ELoadMode.ELoad2Quad || DeviceContext.Instance.SteadyState.ELoadMode.Value == ELoadMode.ELoad2D)
                        {
                            
                            menuItem.IsEnabled = false;
                            return;
                        }
                    }

                    // In every other case the editor is enabled unless an external voltage
                    // reference is in use. For example, a Sequoia device in Transient mode with
                    // ELoad2D disables it. The same device outside an e-load mode and with no
                    // external reference enables it.
                    menuItem.IsEnabled = !DeviceContext.Instance.SteadyState.IsExternalVoltRef;

                }
            }
        }

        #endregion
    }
}
