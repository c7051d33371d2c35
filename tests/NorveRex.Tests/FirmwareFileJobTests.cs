using System;
using System.IO;
using System.Linq;
using NorveRex.PresentationEntities;
using NorveRex.Views;
using PowerSeries.Core.Mvvm;
using Xunit;

namespace NorveRex.Tests
{
    /// <summary>
    /// The DO-160 firmware-mode screen's settings file: saved and opened through ObjectXMLSerializer as its controller
    /// does (the controller holds WPF types and doesn't load under Mono).
    /// </summary>
    public class FirmwareFileJobTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "NorveRexFirmware" + Guid.NewGuid().ToString("N"));

        public FirmwareFileJobTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// Saves the settings as the screen's Save does, opens the file as its Open does, and returns the settings
        /// read and the file saved again from them (which equals the first file when nothing was lost).
        /// </summary>
        private T SaveAndOpen<T>(T settings, string extension, SerializedFormat format, out string first, out string second) where T : class
        {
            string fileName = Path.Combine(folder, typeof(T).Name + extension);
            ObjectXMLSerializer<T>.Save(settings, fileName);
            first = File.ReadAllText(fileName);
            T opened = ObjectXMLSerializer<T>.Load(fileName, format);
            ObjectXMLSerializer<T>.Save(opened, fileName);
            second = File.ReadAllText(fileName);
            return opened;
        }

        private static UserData Operator()
        {
            return new UserData { TestedBy = "operator", EUT = "EUT 1", TestSite = "lab", Temperature = "23" };
        }

        [Fact]
        public void Do160FirmwareSettingsFileOpensAsSaved()
        {
            RTCAFirmwareMode settings = new RTCAFirmwareMode { TestStandard = "EUROCAE", EURGroup = "Group 2", TestDuration = "00:10:00", FrequencyModValue = "4", PowerInterruptionValue = "50", PowIntrRepeatValue = 3 };
            settings.Frequency.CurrentValue = 400;
            settings.Voltage.CurrentValue = 115;
            settings.NormalCollection.Add(new FirmwareType { Name = "Voltage Modulation", Type = FirmwareTestTypes.VoltageModulation, IsChecked = true, IsEnabled = true });
            settings.AbnormalCollection.Add(new FirmwareType { Name = "Voltage Test", Type = FirmwareTestTypes.VoltageTest });
            settings.Phases.Add(new OptionItem<IEC411PhaseSelection> { Text = "B", Value = IEC411PhaseSelection.B, IsChecked = true });
            settings.UserDataCollection.Add(Operator());

            string first, second;
            RTCAFirmwareMode opened = SaveAndOpen(settings, ".160", SerializedFormat.Document, out first, out second);

            Assert.Equal(first, second);
            Assert.Equal("Group 2", opened.EURGroup);
            Assert.Equal(400, opened.Frequency.CurrentValue);
            Assert.Equal(3, opened.PowIntrRepeatValue);
            Assert.True(opened.NormalCollection.Single().IsChecked);
            Assert.Equal(FirmwareTestTypes.VoltageTest, opened.AbnormalCollection.Single().Type);
            Assert.Equal(IEC411PhaseSelection.B, opened.Phases.Single(x => x.IsChecked).Value);
            Assert.Equal("EUT 1", opened.UserDataCollection.Single().EUT);
        }

        /// <summary>
        /// Opening a missing file or a file of the other firmware screen fails: the screens catch it and
        /// show "Unable to Open Firmware Mode Settings!" instead of taking its values.
        /// </summary>
        [Fact]
        public void AFirmwareFileOfTheOtherStandardDoesNotOpen()
        {
            string mil704File = Path.Combine(folder, "settings.704");
            ObjectXMLSerializer<MIL704Firmware>.Save(new MIL704Firmware(), mil704File);

            Assert.Throws<InvalidOperationException>(() => ObjectXMLSerializer<RTCAFirmwareMode>.Load(mil704File, SerializedFormat.Document));
            Assert.ThrowsAny<IOException>(() => ObjectXMLSerializer<RTCAFirmwareMode>.Load(Path.Combine(folder, "missing.160"), SerializedFormat.Document));
        }
    }
}
