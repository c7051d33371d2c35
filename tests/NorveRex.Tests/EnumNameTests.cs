using PowerSeries.Common.Enums;
using Xunit;

namespace NorveRex.Tests
{
    /// <summary>
    /// Enum values written to the device by name: an aliased value goes out under its first declared (device) name.
    /// </summary>
    public class EnumNameTests
    {
        [Fact]
        public void AliasedValuesGoToTheDeviceUnderTheirDeclaredName()
        {
            Assert.Equal("AC", VoltageMode.LPN.ToDeviceString());
            Assert.Equal("ACDC", VoltageMode.Ac_Dc.ToDeviceString());
            Assert.Equal("TWO", PhaseMode.Split.ToDeviceString());
            Assert.Equal("EXT", SenseMode.External.ToDeviceString());
            Assert.Equal("SENSE", FrequencyMode.Line.ToDeviceString());
            Assert.Equal("9", ((VoltageMode)9).ToDeviceString());
        }
    }
}
