/*
 * Switches off menu and toolbar entries by checking them against fixed lists of identifier
 * strings. Each method builds its lists, finds a group in mainViewModel.MenuGroups whose Id equals
 * the name of a MenuGroupNameIds value, and sets IsEnabled to false on each item in that group
 * whose Id is in the matching list. The first method also walks ToolBoxMenuButtonData, where items
 * are matched on CommandParameter instead of Id. Neither method sets IsEnabled back to true, so
 * calling either more than once leaves the same result as calling it once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

using NorveRex.Views;

using PowerSeries.Core.Mvvm;
using PowerSeries.UiPlugin.Core;
using PowerSeries.Communication.Contracts;
using PowerSeries.DeviceDescription.Entities;

using PowerSeries.Core.Mvvm.Extensions;
using NorveRex.PresentationEntities;

namespace NorveRex.Controller
{
    public partial class ApplicationController : PropertyChangedBase
    {
        /// <summary>
        /// Disables the IEC 61000-4 test entries and the aircraft-standard entries, both in the
        /// toolbar and in two menu groups, when the E-load or grid mode applies.
        /// </summary>
        private void DisableMenuItemsforEloadandGridMode()
        {
            // The toolbar list is shorter than the two menu lists below combined. For example, the
            // FirmwareModeD and ripple controllers are not in it, so toolbar buttons with those
            // parameters stay as they are.
            List<string> DisableOptionsToolbar = new List<string>()
            {
                "ENorIEC_610000_4_11ViewController",
                "ENorIEC_610000_4_13ViewController",
                "ENorIEC_610000_4_14ViewController",
                "ENorIEC_610000_4_17ViewController",
                "ENorIEC_610000_4_27ViewController",
                "ENorIEC_610000_4_28ViewController",
                "ENorIEC_610000_4_29ViewController",
                "Do160SoftwareViewController",
                "MIL704SoftwareViewController",
                "AirbusABD010018SoftwareViewController",
                "AirbusABDA350SoftwareViewController",
                "AirbusAMD24SoftwareViewController",
                "Boeing787SoftwareViewController",
                "MIL1399SoftwareViewController"
            };
            // Toolbar buttons are identified by CommandParameter, not by an Id.
            // List<string>.Contains uses ordinal, case-sensitive string equality, so a parameter
            // that differs only in letter case is left enabled.
            mainViewModel.ToolBoxMenuButtonData.ForEach((x) =>
            {
                if (DisableOptionsToolbar.Contains(x.CommandParameter))
                {
                    x.IsEnabled = false;
                }
            });


            List<string> DisableIECOptionsMenu = new List<string>()
            {
                "ENorIEC_610000_4_11ViewController",
                "ENorIEC_610000_4_13ViewController",
                "ENorIEC_610000_4_14ViewController",
                "ENorIEC_610000_4_17ViewController",
                "ENorIEC_610000_4_27ViewController",
                "ENorIEC_610000_4_28ViewController",
                "ENorIEC_610000_4_29ViewController"
            };
            // Unlike the toolbar list, this list also covers firmware and ripple entries, which
            // are disabled only in the AdditionalFeat menu group.
            List<string> DisableAirbusOptionsMenu = new List<string>()
            {
                    "Do160SoftwareViewController",
                    "DO160FirmwareModeDViewController",
                     "MIL704SoftwareViewController",
                     "MIL704FirmwareModeDViewController",
                     "AirbusABD010018SoftwareViewController",
                     "AirbusABD010018SwitchingTransientsViewController",
                     "AirbusABDA350SoftwareViewController",
                     "AirbusAMD24SoftwareViewController",
                     "AirbusAMDDCRippleViewController",
                     "Boeing787SoftwareViewController",
                     "BoeingDCRippleTestViewController",
                     "MIL1399SoftwareViewController"
            };

            // The group must exist. If no group has this Id, FirstOrDefault yields null and
            // reading MenuItmes throws NullReferenceException before any item is changed.
            mainViewModel.MenuGroups.FirstOrDefault(x => x.Id == MenuGroupNameIds.EN61000_4Tests.ToString()).MenuItmes.ForEach((x) =>
            {
                if (DisableIECOptionsMenu.Contains(x.Id))
                {
                    x.IsEnabled = false;
                }
            });

            // Items of this group whose Id is not in the list keep whatever IsEnabled value they
            // already had.
            mainViewModel.MenuGroups.FirstOrDefault(x => x.Id == MenuGroupNameIds.AdditionalFeat.ToString()).MenuItmes.ForEach((x) =>
            {
                if (DisableAirbusOptionsMenu.Contains(x.Id))
                {
                    x.IsEnabled = false;
                }
            });

        }

        /// <summary>
        /// Applies a different, smaller set of exclusions spread over eight menu groups. The
        /// toolbar is not touched here, so toolbar buttons for these views keep their current
        /// state.
        /// </summary>
        private void DisableMenuItemsforNewBoard()
        {
            // This identifier has no ViewController suffix. It must equal the menu item's Id
            // exactly for the item to be disabled.
            List<string> DisableSourceSettingMenu = new List<string>()
            {
                "OperatingModeSelection"
            };

            List<string> DisableTransientMenu = new List<string>()
            {
                "TransientListEditorViewController",
                "TransientListControllerViewController"
            };


            List<string> DisableWaveformMenu = new List<string>()
            {
                "HarmonicsViewController",
                "ArbitraryViewController"
            };
            List<string> DisableMeasureMenu = new List<string>()
            {
                "MeasurementsViewController",
                "WaveFormViewController"
            };
            List<string> DisableCalMenu = new List<string>()
            {
                "ASTCalMeasurementViewController",
                "ASTCalibrationOutputViewController"
            };
            List<string> DisableAddFeatMenu = new List<string>()
            {
                "WHMeasurementViewController"
            };

            List<string> DisableIECOptionsMenu = new List<string>()
            {
                "HarmonicLimitsViewController",
                "ENorIEC_610000_4_11ViewController"
            };
            List<string> DisableAirbusOptionsMenu = new List<string>()
            {
                    "Do160SoftwareViewController",
                    "MIL704SoftwareViewController"
            };

            // Each of the eight lookups that follow has the same precondition: a missing group
            // makes FirstOrDefault return null and throws on MenuItmes. The groups after the
            // missing one are then not processed.
            mainViewModel.MenuGroups.FirstOrDefault(x => x.Id == MenuGroupNameIds.SourceSettings.ToString()).MenuItmes.ForEach((x) =>
            {
                if (DisableSourceSettingMenu.Contains(x.Id))
                {
                    x.IsEnabled = false;
                }
            });

            mainViewModel.MenuGroups.FirstOrDefault(x => x.Id == MenuGroupNameIds.TransientConfig.ToString()).MenuItmes.ForEach((x) =>
            {
                if (DisableTransientMenu.Contains(x.Id))
                {
                    x.IsEnabled = false;
                }
            });
            mainViewModel.MenuGroups.FirstOrDefault(x => x.Id == MenuGroupNameIds.WaveFormGeneration.ToString()).MenuItmes.ForEach((x) =>
            {
                if (DisableWaveformMenu.Contains(x.Id))
                {
                    x.IsEnabled = false;
                }
            });
            mainViewModel.MenuGroups.FirstOrDefault(x => x.Id == MenuGroupNameIds.Measurment.ToString()).MenuItmes.ForEach((x) =>
            {
                if (DisableMeasureMenu.Contains(x.Id))
                {
                    x.IsEnabled = false;
                }
            });

            // Two calibration entries are looked up in the AdminSettings group. An item with one
            // of these Ids in any other group is not affected.
            mainViewModel.MenuGroups.FirstOrDefault(x => x.Id == MenuGroupNameIds.AdminSettings.ToString()).MenuItmes.ForEach((x) =>
            {
                if (DisableCalMenu.Contains(x.Id))
                {
                    x.IsEnabled = false;
                }
            });
            // DisableAddFeatMenu is matched against the Diag group, not AdditionalFeat.
            // WHMeasurementViewController is disabled only if it is an item of Diag.
            mainViewModel.MenuGroups.FirstOrDefault(x => x.Id == MenuGroupNameIds.Diag.ToString()).MenuItmes.ForEach((x) =>
            {
                if (DisableAddFeatMenu.Contains(x.Id))
                {
                    x.IsEnabled = false;
                }
            });
            // This list adds HarmonicLimitsViewController and leaves out every IEC item except
            // 4_11, so it disables a different subset from the E-load and grid method.
            mainViewModel.MenuGroups.FirstOrDefault(x => x.Id == MenuGroupNameIds.EN61000_4Tests.ToString()).MenuItmes.ForEach((x) =>
            {
                if (DisableIECOptionsMenu.Contains(x.Id))
                {
                    x.IsEnabled = false;
                }
            });
            
            // Only the DO-160 and MIL-704 software entries are disabled here. The other
            // aircraft-standard items in AdditionalFeat stay enabled unless the first method has
            // already run.
            mainViewModel.MenuGroups.FirstOrDefault(x => x.Id == MenuGroupNameIds.AdditionalFeat.ToString()).MenuItmes.ForEach((x) =>
            {
                if (DisableAirbusOptionsMenu.Contains(x.Id))
                {
                    x.IsEnabled = false;
                }
            });
           
        }
    }
}
