/*
 * Recomputes the enabled state of main-window menu groups and toolbox buttons from the current
 * device state held in the DeviceContext.Instance singleton. Groups are looked up by Id and
 * buttons by a CommandParameter equal to a view controller's simple type name. Most buttons follow
 * the IsExternalSyncOrRPV or IsExternalVoltRef flags, some only when a matching device option is
 * present and available, and others follow the operating or ELoad mode. Two helper calls at the
 * end run after every assignment here, so anything they set on the same items wins.
 */
using System;
using System.Linq;
using NorveRex.PresentationEntities;
using NorveRex.Views;
using NorveRex.Views.TestStandards.AirbusABDA350.Software;
using NorveRex.Views.TestStandards.AirbusAMD24.Software;
using NorveRex.Views.TestStandards.Boeing787.Software;
using NorveRex.Views.TestStandards.DO160.Software;
using NorveRex.Views.TestStandards.MIL704.Software;
using PowerSeries.Core.Mvvm;
using PowerSeries.DeviceDescription.Entities;
using PowerSeries.Services;
using CommonEnums = PowerSeries.Common.Enums;

namespace NorveRex.Controller
{
    public partial class ApplicationController : PropertyChangedBase
    {
        #region Private Methods
        /// <summary>
        /// Each group is null-checked, so a group missing from MenuGroups skips its whole block. A
        /// button whose option gate fails is not assigned at all and keeps whatever IsEnabled it
        /// already had; it is not forced off. The result therefore depends on earlier state as well
        /// as on the current flags.
        /// </summary>
        private void UpdateMenuWhenFrequencyModeIsSetExternal()
        {

            // The model is read once and used twice: its ProductRangeID feeds the transient editor
            // rule, and its ID feeds the final check.
            var model = DeviceConfigurationService.DeviceDescriptionController.GetCurrentDeviceModel();
            string productRangeId = model.ProductRangeID;

            var advanceServicesMenu = mainViewModel.MenuGroups.FirstOrDefault(x => x.Id == MenuGroupNameIds.AdvancedServices.ToString());
            var testStandardMenu = mainViewModel.MenuGroups.FirstOrDefault(x => x.Id == MenuGroupNameIds.TestStandards.ToString());
            // These two groups are matched by lower-casing their Id against lowercase literals.
            // The other groups are matched exactly against enum names, so a case difference only
            // matters for those.
            var transientMenu = mainViewModel.MenuGroups.FirstOrDefault(x => x.Id.ToLowerInvariant() == "transientid");
            var outputSeqMenu = mainViewModel.MenuGroups.FirstOrDefault(x => x.Id.ToLowerInvariant() == "additionalfeatures");
            var eVM = mainViewModel.MenuGroups.FirstOrDefault(x => x.Id == MenuGroupNameIds.ExternalVoltageModulation.ToString());
            if (advanceServicesMenu != null)
            {
                // The group itself is disabled whenever the device reports external sync or RPV,
                // whether or not any of its buttons are gated by options.
                advanceServicesMenu.IsEnabled = !DeviceContext.Instance.SteadyState.IsExternalSyncOrRPV;
                DeviceOption enor_61000_04_11 = DeviceContext.Instance.DeviceOptions.FirstOrDefault(x=>x.ID==DeviceOptionConfigID.OD_9007_1.ToString()); 
                DeviceOption enor_61000_04_13 = DeviceContext.Instance.DeviceOptions.FirstOrDefault(x => x.ID == DeviceOptionConfigID.MP_9023_1.ToString());
                ToolBoxMenuButtonData menu = mainViewModel.ToolBoxMenuButtonData.FirstOrDefault(x => x.CommandParameter == typeof(NorveRex.View.ENorIEC_610000_4_11ViewController).Name);
                // The 4-11 and 4-13 buttons change only when their option exists and IsAvailable
                // is true. Otherwise they stay as they were.
                if (menu != null && enor_61000_04_11!=null && enor_61000_04_11.IsAvailable)
                    menu.IsEnabled = !DeviceContext.Instance.SteadyState.IsExternalSyncOrRPV;
                menu = mainViewModel.ToolBoxMenuButtonData.FirstOrDefault(x => x.CommandParameter == typeof(NorveRex.Views.ENorIEC_610000_4_13ViewController).Name);
                if (menu != null && enor_61000_04_13 != null && enor_61000_04_13.IsAvailable)
                    menu.IsEnabled = !DeviceContext.Instance.SteadyState.IsExternalSyncOrRPV;

                // From here on, the 4-14, 4-17, 4-27, 4-28 and 4-29 buttons have no option check
                // and always follow the external sync flag when they are present.
                menu = mainViewModel.ToolBoxMenuButtonData.FirstOrDefault(x => x.CommandParameter == typeof(NorveRex.Views.ENorIEC_610000_4_14ViewController).Name);
                if (menu != null)
                    menu.IsEnabled = !DeviceContext.Instance.SteadyState.IsExternalSyncOrRPV;

                menu = mainViewModel.ToolBoxMenuButtonData.FirstOrDefault(x => x.CommandParameter == typeof(NorveRex.Views.ENorIEC_610000_4_17ViewController).Name);
                if (menu != null)
                    menu.IsEnabled = !DeviceContext.Instance.SteadyState.IsExternalSyncOrRPV;

                menu = mainViewModel.ToolBoxMenuButtonData.FirstOrDefault(x => x.CommandParameter == typeof(NorveRex.Views.ENorIEC_610000_4_27ViewController).Name);
                if (menu != null)
                    menu.IsEnabled = !DeviceContext.Instance.SteadyState.IsExternalSyncOrRPV;

                menu = mainViewModel.ToolBoxMenuButtonData.FirstOrDefault(x => x.CommandParameter == typeof(NorveRex.Views.ENorIEC_610000_4_28ViewController).Name);
                if (menu != null)
                    menu.IsEnabled = !DeviceContext.Instance.SteadyState.IsExternalSyncOrRPV;

                menu = mainViewModel.ToolBoxMenuButtonData.FirstOrDefault(x => x.CommandParameter == typeof(NorveRex.Views.ENorIEC_610000_4_29ViewController).Name);
                if (menu != null)
                    menu.IsEnabled = !DeviceContext.Instance.SteadyState.IsExternalSyncOrRPV;
            }

            if (testStandardMenu != null)
            {
                testStandardMenu.IsEnabled = !DeviceContext.Instance.SteadyState.IsExternalSyncOrRPV;

                // Each option below gates exactly one button in the pairing further down. The
                // pairing is by code, not by variable name, so check both sides when adding a
                // standard.
                DeviceOption aps_70018 = DeviceContext.Instance.DeviceOptions.FirstOrDefault(x => x.ID == DeviceOptionConfigID.AD_65011.ToString());
                DeviceOption aps_24 = DeviceContext.Instance.DeviceOptions.FirstOrDefault(x => x.ID == DeviceOptionConfigID.OD_56003.ToString());
                DeviceOption aps_704_ext = DeviceContext.Instance.DeviceOptions.FirstOrDefault(x => x.ID == DeviceOptionConfigID.AD_65008.ToString());
                DeviceOption aps_704 = DeviceContext.Instance.DeviceOptions.FirstOrDefault(x => x.ID == DeviceOptionConfigID.AD_65007.ToString());
                DeviceOption aps_160 = DeviceContext.Instance.DeviceOptions.FirstOrDefault(x => x.ID == DeviceOptionConfigID.OD_56002.ToString());
                DeviceOption aps_787 = DeviceContext.Instance.DeviceOptions.FirstOrDefault(x => x.ID == DeviceOptionConfigID.AD_65010.ToString());
                DeviceOption aps_350 = DeviceContext.Instance.DeviceOptions.FirstOrDefault(x => x.ID == DeviceOptionConfigID.AD_65012.ToString());

                ToolBoxMenuButtonData menu = mainViewModel.ToolBoxMenuButtonData.FirstOrDefault(x => x.CommandParameter == typeof(NorveRex.Views.TestStandards.AirbusABD010018.Software.AirbusABD010018SoftwareViewController).Name);
                ToolBoxMenuButtonData menu2 = mainViewModel.ToolBoxMenuButtonData.FirstOrDefault(x => x.CommandParameter == typeof(AirbusABDA350SoftwareViewController).Name);
                ToolBoxMenuButtonData menu3 = mainViewModel.ToolBoxMenuButtonData.FirstOrDefault(x => x.CommandParameter == typeof(AirbusAMD24SoftwareViewController).Name);
                ToolBoxMenuButtonData menu4 = mainViewModel.ToolBoxMenuButtonData.FirstOrDefault(x => x.CommandParameter == typeof(Do160SoftwareViewController).Name);
                ToolBoxMenuButtonData menu5 = mainViewModel.ToolBoxMenuButtonData.FirstOrDefault(x => x.CommandParameter == typeof(MIL704SoftwareViewController).Name);
                ToolBoxMenuButtonData menu6 = mainViewModel.ToolBoxMenuButtonData.FirstOrDefault(x => x.CommandParameter == typeof(Boeing787SoftwareViewController).Name);

                // Example: if AD_65011 is available and IsExternalSyncOrRPV is true, the button
                // becomes disabled. If AD_65011 is absent, the button is left untouched even while
                // external sync is active.
                if (menu != null && aps_70018 != null && aps_70018.IsAvailable)
                    menu.IsEnabled = !DeviceContext.Instance.SteadyState.IsExternalSyncOrRPV;

                if (menu2 != null && aps_350 != null && aps_350.IsAvailable)
                    menu2.IsEnabled = !DeviceContext.Instance.SteadyState.IsExternalSyncOrRPV;

                if (menu3 != null && aps_24 != null && aps_24.IsAvailable)
                    menu3.IsEnabled = !DeviceContext.Instance.SteadyState.IsExternalSyncOrRPV;

                if (menu4 != null && aps_160 != null && aps_160.IsAvailable)
                    menu4.IsEnabled = !DeviceContext.Instance.SteadyState.IsExternalSyncOrRPV;

                // The MIL704 button is updated in two cases: the device model starts with "ast"
                // (compared case-insensitively) and AD_65007 is available, or AD_65008 is
                // available on any model. A non-"ast" model that has only AD_65007 leaves this
                // button unchanged.
                if (menu5 != null)
                    if ((DeviceContext.Instance.DeviceInfo.Model.ToLowerInvariant().StartsWith("ast") && aps_704 != null && aps_704.IsAvailable)
                    || (aps_704_ext != null && aps_704_ext.IsAvailable))

                        menu5.IsEnabled = !DeviceContext.Instance.SteadyState.IsExternalSyncOrRPV;

                if (menu6 != null && aps_787 != null && aps_787.IsAvailable)
                    menu6.IsEnabled = !DeviceContext.Instance.SteadyState.IsExternalSyncOrRPV;
            }

            // Only the group's own state is set here. The sequence and modulation buttons are
            // driven by the transient block below, which uses a different flag.
            if (outputSeqMenu != null)
            {
                outputSeqMenu.IsEnabled = !DeviceContext.Instance.SteadyState.IsExternalSyncOrRPV;
            }

            if (transientMenu != null)
            {
                // The transient group and its buttons use IsExternalVoltRef, not the external sync
                // flag used above.
                transientMenu.IsEnabled = !DeviceContext.Instance.SteadyState.IsExternalVoltRef;

                ToolBoxMenuButtonData transientEditor = mainViewModel.ToolBoxMenuButtonData.FirstOrDefault(x => x.CommandParameter == typeof(TransientListEditorViewController).Name);
                ToolBoxMenuButtonData transientController = mainViewModel.ToolBoxMenuButtonData.FirstOrDefault(x => x.CommandParameter == typeof(TransientListControllerViewController).Name);
                ToolBoxMenuButtonData outputSeqLiteEditor = mainViewModel.ToolBoxMenuButtonData.FirstOrDefault(x => x.CommandParameter == typeof(OutputSeqViewController).Name);
                ToolBoxMenuButtonData modulationEditor = mainViewModel.ToolBoxMenuButtonData.FirstOrDefault(x => x.CommandParameter == typeof(ModulationViewController).Name);

                if (transientEditor != null)
                {
                    // On the SEQUOIA product range, in Source mode with ELoad mode Current or
                    // Power, the editor is forced off regardless of the volt-ref flag. Example:
                    // SEQUOIA, Source, Power gives false, while SEQUOIA, Sink, Power falls through
                    // to !IsExternalVoltRef.
                    if (productRangeId.ToUpperInvariant() == "SEQUOIA" && DeviceContext.Instance.SteadyState.OperatingMode.Value == CommonEnums.OperatingMode.Source
                        && (DeviceContext.Instance.SteadyState.ELoadMode.Value == CommonEnums.ELoadMode.Current || DeviceContext.Instance.SteadyState.ELoadMode.Value == CommonEnums.ELoadMode.Power))
                    {
                        transientEditor.IsEnabled = false;
                    }
                    else
                    {
                        transientEditor.IsEnabled = !DeviceContext.Instance.SteadyState.IsExternalVoltRef;
                    }
                }

                if (transientController != null)
                    transientController.IsEnabled = !DeviceContext.Instance.SteadyState.IsExternalVoltRef;

                if (outputSeqLiteEditor != null)
                    outputSeqLiteEditor.IsEnabled = !DeviceContext.Instance.SteadyState.IsExternalVoltRef;

                if (modulationEditor != null)
                    modulationEditor.IsEnabled = !DeviceContext.Instance.SteadyState.IsExternalVoltRef;

            }

            if (eVM != null)
            {
                // The eVM group only gates whether this lookup happens. The sync button follows
                // whether ELoadMode is available and ignores both external flags.
                var syncMenu = mainViewModel.ToolBoxMenuButtonData.FirstOrDefault(x => x.CommandParameter == typeof(SyncSettingsViewController).Name);
                if (syncMenu != null)
                {
                    if (DeviceContext.Instance.SteadyState.ELoadMode.IsAvailable)
                    {
                        syncMenu.IsEnabled = true;
                    }
                    else
                    {
                        syncMenu.IsEnabled = false;
                    }
                }
            }

            if (eVM != null)
            {
                // This is a second, separate block on the same eVM condition. The regen button is
                // enabled only while the operating mode is Sink, and disabled in every other mode.
                var regenMenu = mainViewModel.ToolBoxMenuButtonData.FirstOrDefault(x => x.CommandParameter == typeof(RegenSettingsViewController).Name);
                if (regenMenu != null)
                {
                    if (DeviceContext.Instance.SteadyState.OperatingMode.Value == CommonEnums.OperatingMode.Sink)
                    {
                        regenMenu.IsEnabled = true;
                    }
                    else
                    {
                        regenMenu.IsEnabled = false;
                    }
                }
            }

            ToolBoxMenuButtonData arbitraryEditorMenu = mainViewModel.ToolBoxMenuButtonData.FirstOrDefault(x => x.CommandParameter == typeof(Views.Arbitrary.ArbitraryViewController).Name);
            // The arbitrary editor is enabled in every case except one: CheckModel("SEQUOIA") is
            // true, ELoadMode is available, and IsEloadCurrentAvailable is false. Example: a
            // SEQUOIA check passes, ELoad is available, current is unavailable, so the editor is
            // disabled; if ELoad is unavailable, it is enabled.
            if (arbitraryEditorMenu != null)
            {
                if (CheckModel("SEQUOIA"))
                {
                    if (DeviceContext.Instance.SteadyState.ELoadMode.IsAvailable)
                    {
                        if (DeviceContext.Instance.SteadyState.IsEloadCurrentAvailable)
                        {
                            arbitraryEditorMenu.IsEnabled = true;
                        }
                        else
                        {
                            arbitraryEditorMenu.IsEnabled = false;
                        }
                    }
                    else
                    {
                        arbitraryEditorMenu.IsEnabled = true;
                    }
                }
                else
                {
                    arbitraryEditorMenu.IsEnabled = true;
                }
            }

            // This runs only when the operating-mode selector is visible and the mode is Source.
            // Because it comes after all the assignments above, its settings replace theirs for
            // any item it touches.
            if (MainViewModel.IsOperatingModeVisible)
                if (DeviceContext.Instance.SteadyState.OperatingMode.Value == CommonEnums.OperatingMode.Source)
                    DisableMenuItemsforEloadandGridMode();

            // The model ID is compared exactly and case-sensitively. This call runs last, so it
            // overrides every earlier assignment, including the ones made by the Source-mode call.
            if (CheckModel("SEQUOIA") && model.ID == "SQ000C1D1")
                DisableMenuItemsforNewBoard();


        }
        #endregion
    }
}
