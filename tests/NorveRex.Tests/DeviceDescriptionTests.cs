/*
 * Checks the product ranges and models that DeviceDescriptionController lists, and checks that
 * selecting a model by ID switches the controller's current model, settings, functions and
 * options. The constructor calls Initialize with "AST" before every test, so each test starts from
 * the same selection.
 */
using System.Collections.Generic;
using System.Linq;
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
        public DeviceDescriptionTests()
        {
            DeviceDescriptionController.Initialize("AST");
        }

        private static List<DeviceModel> AllModels()
        {
            // Flattens every range's models and casts them to DeviceModel; Cast throws if a range
            // lists a model of another type.
            return DeviceDescriptionController.GetProductRanges().SelectMany(x => x.SupportedDeviceModels).Cast<DeviceModel>().ToList();
        }

        [Fact]
        public void EveryRangeIsListedWithItsModelsOnce()
        {
            List<ProductRange> ranges = DeviceDescriptionController.GetProductRanges();

            // Only the first ten IDs are compared, in order, so ranges listed after them don't
            // break the check.
            Assert.Equal(new[] { "AST", "SEQUOIA", "TAHOE", "CSW", "MX", "RS", "COMPACTIX", "IX", "LXLS", "Privonex" },
                ranges.Select(x => x.ID).Take(10));
            // A model's ProductRangeID holds its range's Name, not the range's ID.
            Assert.All(ranges, x => Assert.All(x.SupportedDeviceModels, y => Assert.Equal(x.Name, y.ProductRangeID)));
            List<string> ids = AllModels().Select(x => x.ID).ToList();
            // The distinct count falls short of the full count if any model ID is listed twice,
            // even across ranges.
            Assert.Equal(ids.Count, ids.Distinct().Count());
            // The models the program's branches name.
            Assert.Subset(new HashSet<string>(ids), new HashSet<string> { "SQ000C1D1", "MX15-1Pi", "MX90-3Pi", "CMX300X10X36", "CMX150x25X36", "I34106A", "E470480" });
        }

        [Fact]
        public void SelectingByIdGivesThatModelWithItsSettingsFunctionsAndOptions()
        {
            DeviceDescriptionController.SetDeviceModelByModelId("MX45-3");

            DeviceModel model = DeviceDescriptionController.GetCurrentDeviceModel();
            Assert.Equal("MX45-3", model.ID);
            Assert.Equal("MX", DeviceDescriptionController.GetModelInfo().ProductRangeID);
            DeviceSetting voltage = DeviceDescriptionController.GetSteadyStateSettings().Single(x => x.ID == DeviceSettingIDInConfigFile.VOLTAGE.ToString());
            Assert.Equal("volt?", voltage.DeviceCommunicationSettings[0].ScpiQueryCommand);
            // A freshly selected model's voltage starts at its default value.
            Assert.Equal(voltage.DefaultValue, voltage.DeviceValue);
            Assert.True(double.Parse(voltage.MinValue) < double.Parse(voltage.MaxValue));
            Assert.Contains(DeviceDescriptionController.GetHardwareLimitsSettings(), x => x.ID == DeviceSettingIDInConfigFile.VOLTAGE_HARDWARE_LIMIT.ToString());
            // The function IDs are compared in this exact order.
            Assert.Equal(new[] { "SteadyStateID", "HardwareLimitID", "UserLimitID", "TransientListID", "InitialStateID" }, DeviceDescriptionController.GetDeviceFunctions().Select(x => x.ID));
            Assert.Contains(DeviceDescriptionController.GetDeviceOptions(), x => x.ID == DeviceOptionConfigID.ImpedanceSimulator.ToString() && x.IsAvailable);
        }
    }
}
