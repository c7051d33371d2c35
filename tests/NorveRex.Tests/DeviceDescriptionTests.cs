using System.Collections.Generic;
using System.Linq;
using PowerSeries;
using PowerSeries.DeviceDescription.Entities;
using PowerSeries.Services.DeviceConfigurationService;
using Xunit;

namespace NorveRex.Tests
{
    /// <summary>
    /// The device descriptions through DeviceDescriptionController, as the program calls it. The
    /// controller keeps the selected model in static fields, so tests that use it share this
    /// collection and do not run in parallel.
    /// </summary>
    [Collection("DeviceDescriptionController")]
    public class DeviceDescriptionTests
    {
        // The class names MainWindowViewModel.ShowView routes to.
        private static readonly HashSet<string> Routes = new HashSet<string>(@"ConfigurationControl OperatingModeSelection
            SyncSettingsViewController RegenSettingsViewController PowerSettingsViewController TransientListControllerViewController
            TransientListEditorViewController DeviceInterfaceViewController CommandMacrosViewController ModelSelectionViewController
            LxCIxPowerSettingsViewController ModulationViewController TransientFileConversionController OutputSeqViewController
            FaultMonitorViewController InterHarmGenController CalibrationOutputViewController CSWCalibrationOutputViewController
            CalMeasurementViewController CSWCalMeasurementViewController CSWCalibrationOutputExternalSignalViewController
            CSWCalibrationOutputExternalRPVViewController CSWCalReportViewController ASTCalibrationOutputViewController
            SQEloadCalibrationOutputViewController IEC413CalViewController LXLSCalMeasurementViewController LXLSCalReportViewController
            LXLSCalibrationOutputViewController MXCalibrationOutputViewController CompactIXCalibrationOutputViewController
            ASTCalibrationOutputExternalRPVViewController ASTCalibrationOutputExternalSignalViewController ASTCalMeasurementViewController
            MXCalMeasurementViewController CompactIXCalMeasurementViewController ASTCalReportViewController SQCalReportViewController
            MXCalReportViewController CompactIXCalReportViewController CalChkOutputViewController HarmonicsViewController
            ArbitraryViewController DiskLibraryViewController MeasurementsViewController HarmonicAnalysisViewController
            HarmonicLimitsViewController WaveFormViewController WHMeasurementViewController ACRegenerateViewController
            DCRegenerateViewController ImpedanceProgramViewController DataLogFilesController Do160SoftwareViewController
            DO160FirmwareModeDViewController ENorIEC_610000_4_11ViewController ENorIEC_610000_4_13ViewController
            ENorIEC_610000_4_14ViewController ENorIEC_610000_4_17ViewController ENorIEC_610000_4_27ViewController
            ENorIEC_610000_4_28ViewController ENorIEC_610000_4_29ViewController MIL704SoftwareViewController MIL1399SoftwareViewController
            F47ViewController MIL704FirmwareModeDViewController AirbusABD010018SoftwareViewController
            AirbusABD010018SwitchingTransientsViewController AirbusABDA350SoftwareViewController AirbusAMD24SoftwareViewController
            AirbusAMDDCRippleViewController Boeing787SoftwareViewController BoeingDCRippleTestViewController SelfTestController"
            .Split(new[] { ' ', '\r', '\n' }, System.StringSplitOptions.RemoveEmptyEntries));

        public DeviceDescriptionTests()
        {
            DeviceDescriptionController.Initialize("AST");
        }

        private static List<DeviceModel> AllModels()
        {
            return DeviceDescriptionController.GetProductRanges().SelectMany(x => x.SupportedDeviceModels).Cast<DeviceModel>().ToList();
        }

        [Fact]
        public void InitializingTheFlavourListsEveryRangeWithItsModelsOnce()
        {
            List<ProductRange> ranges = DeviceDescriptionController.GetProductRanges();

            Assert.NotNull(DeviceDescriptionController.GetCurrentDeviceModel());
            Assert.Equal(new[] { "AST", "SEQUOIA", "TAHOE", "CSW", "MX", "RS", "COMPACTIX", "IX", "LXLS", "Privonex" },
                ranges.Select(x => x.ID).Take(10));
            // The Privonex flavour shows the ranges whose name holds "Privonex", the others the rest.
            Assert.Single(ranges, x => x.Name.Contains("Privonex"));
            Assert.All(ranges, x => Assert.All(x.SupportedDeviceModels, y => Assert.Equal(x.Name, y.ProductRangeID)));
            List<string> ids = AllModels().Select(x => x.ID).ToList();
            Assert.Equal(ids.Count, ids.Distinct().Count());
            // The models the program's branches name.
            Assert.Subset(new HashSet<string>(ids), new HashSet<string> { "SQ000C1D1", "MX15-1Pi", "MX90-3Pi", "CMX300X10X36", "CMX150x25X36", "I34106A", "E470480" });
        }

        [Fact]
        public void SelectingByIdGivesTheRangesFirstModelWithItsSettingsFunctionsAndOptions()
        {
            DeviceDescriptionController.SetDeviceModelByModelId("MX45-3");

            DeviceModel model = DeviceDescriptionController.GetCurrentDeviceModel();
            Assert.Equal("MX15-1", model.ID);
            Assert.Equal("MX", DeviceDescriptionController.GetModelInfo().ProductRangeID);
            DeviceSetting voltage = DeviceDescriptionController.GetSteadyStateSettings().Single(x => x.ID == DeviceSettingIDInConfigFile.VOLTAGE.ToString());
            Assert.Equal("volt?", voltage.DeviceCommunicationSettings[0].ScpiQueryCommand);
            Assert.Equal(voltage.DefaultValue, voltage.DeviceValue);
            Assert.True(double.Parse(voltage.MinValue) < double.Parse(voltage.MaxValue));
            Assert.Contains(DeviceDescriptionController.GetHardwareLimitsSettings(), x => x.ID == DeviceSettingIDInConfigFile.VOLTAGE_HARDWARE_LIMIT.ToString());
            Assert.Equal(new[] { "SteadyStateID", "HardwareLimitID", "UserLimitID", "TransientListID", "InitialStateID" }, DeviceDescriptionController.GetDeviceFunctions().Select(x => x.ID));
            Assert.Contains(DeviceDescriptionController.GetDeviceOptions(), x => x.ID == DeviceOptionConfigID.ImpedanceSimulator.ToString() && x.IsAvailable);
        }

        [Fact]
        public void SelectingByNameGivesTheModelsOwnMenuGroupsAndOptions()
        {
            DeviceDescriptionController.SetDeviceModelByModelName("SQ000C1D1");

            DeviceModel model = DeviceDescriptionController.GetCurrentDeviceModel();
            Assert.Equal("SEQUOIA", model.ProductRangeID);
            // The SEQUOIA code dereferences these groups and this option without a null check.
            Assert.Subset(new HashSet<string>(model.Menus.Select(x => x.NameId)), new HashSet<string>(new[] { MenuGroupNameIds.SourceSettings, MenuGroupNameIds.TransientConfig,
                MenuGroupNameIds.Transients, MenuGroupNameIds.WaveFormGeneration, MenuGroupNameIds.Measurment, MenuGroupNameIds.AdminSettings, MenuGroupNameIds.Diag,
                MenuGroupNameIds.EN61000_4Tests, MenuGroupNameIds.AdditionalFeat }.Select(x => x.ToString())));
            Assert.Contains(DeviceDescriptionController.GetDeviceOptions(), x => x.ID == DeviceOptionConfigID.DeviceOptionConfig36.ToString());
            Assert.Contains(DeviceDescriptionController.GetSteadyStateSettings(), x => x.ID == DeviceSettingIDInConfigFile.OPERATING_MODE.ToString());
        }

        [Fact]
        public void EveryModelsMenusRouteToShowViewClassesAndEveryRouteIsOffered()
        {
            List<DeviceModel> models = AllModels();

            foreach (DeviceModel model in models)
            {
                List<DeviceMenuItem> items = model.Menus.SelectMany(x => x.MenuItems).ToList();
                Assert.All(items, x => Assert.Contains(x.NameId, Routes));
                Assert.Equal(items.Count, items.Select(x => x.NameId).Distinct().Count());
                // A toolbox button opens the same tab as the menu item of its screen.
                Assert.All(model.ToolBoxMenus, x => Assert.Equal(x.ToolTip, items.Single(y => y.NameId == x.CommandParameter).Name));
                // The menu update reads the Transients group without a null check.
                Assert.Contains(model.Menus, x => x.NameId == MenuGroupNameIds.Transients.ToString());
            }
            Assert.Empty(Routes.Except(models.SelectMany(x => x.Menus).SelectMany(x => x.MenuItems).Select(x => x.NameId)));
        }

        [Fact]
        public void AnUnknownModelNameHasNoRangeAndNoModel()
        {
            Assert.Equal(ProductRangeName.None, DeviceDescriptionController.GetProductRangeByModelName("XYZ-1"));
            Assert.Null(DeviceDescriptionController.GetModelByName("XYZ-1"));
        }
    }
}
