using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using NorveRex.PresentationEntities;
using NorveRex.PresentationEntities.TransientListItem;
using NorveRex.Views;
using PowerSeries.Core.Mvvm;
using PowerSeries.Core.Mvvm.Extensions;
using PowerSeries.Services;
using PowerSeries.Services.DeviceConfigurationService;
using Xunit;

namespace NorveRex.Tests
{
    /// <summary>
    /// The firmware-mode, switching-transient, EN/IEC 61000-4-x and SEMI F47 screens: the files they save and open
    /// (through ObjectXMLSerializer as their controllers do), the test library they read and what the source
    /// answers to the polls their runs wait on. Their controllers and most of their view models hold WPF types and
    /// don't load under Mono.
    /// </summary>
    [Collection("DeviceDescriptionController")]
    public class FirmwareAndIecJobTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "NorveRexFirmwareAndIec" + Guid.NewGuid().ToString("N"));

        public FirmwareAndIecJobTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        private static string TestLibrary()
        {
            DirectoryInfo dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!Directory.Exists(Path.Combine(dir.FullName, "001_NorveRex", "Files", "TestLibrary")))
            {
                dir = dir.Parent;
            }
            return Path.Combine(dir.FullName, "001_NorveRex", "Files", "TestLibrary");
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
        /// Opening a missing file, a file of the other firmware screen or any other text fails: the screens catch it and
        /// show "Unable to Open Firmware Mode Settings!" instead of taking its values.
        /// </summary>
        [Fact]
        public void AFirmwareFileOfTheOtherStandardDoesNotOpen()
        {
            string mil704File = Path.Combine(folder, "settings.704");
            ObjectXMLSerializer<MIL704Firmware>.Save(new MIL704Firmware(), mil704File);
            string notXml = Path.Combine(folder, "settings.160");
            File.WriteAllText(notXml, "1,1,1");

            Assert.Throws<InvalidOperationException>(() => ObjectXMLSerializer<RTCAFirmwareMode>.Load(mil704File, SerializedFormat.Document));
            Assert.Throws<InvalidOperationException>(() => ObjectXMLSerializer<RTCAFirmwareMode>.Load(notXml, SerializedFormat.Document));
            Assert.ThrowsAny<IOException>(() => ObjectXMLSerializer<RTCAFirmwareMode>.Load(Path.Combine(folder, "missing.160"), SerializedFormat.Document));
        }

        /// <summary>
        /// The EN/IEC 61000-4-11, -13, -14, -27, -28 and -29 test files: each screen's model, filled from its view
        /// model's test tables as its Save does, opens with the same tables.
        /// </summary>
        [Fact]
        public void IecTestFilesOpenWithTheTablesTheyWereSavedWith()
        {
            string first, second;
            var vm411 = new NorveRex.View.ENorIEC_610000_4_11ViewModel();
            var iec411 = new IEC61000411Model { NominalVoltage = 230, NominalFreq = 50, UserDataCollections = new ObservableCollectionEx<UserData> { Operator() }, TestDataCollections = new ObservableCollectionEx<TestData61000411>(vm411.TestDataCollections) };
            var opened411 = SaveAndOpen(iec411, ".IEC411", SerializedFormat.Document, out first, out second);
            Assert.Equal(first, second);
            Assert.Equal(vm411.TestDataCollections.Select(x => x.Cycle), opened411.TestDataCollections.Select(x => x.Cycle));

            var vm413 = new ENorIEC_610000_4_13ViewModel();
            var iec413 = new IEC61000413Model { NominalFreq = 50, EutEmcClass = "Class 2", TestSetpSelection = new ObservableCollectionEx<OptionList413>(vm413.TestSetpSelection), SweepFreqCollection = new ObservableCollectionEx<TestDataCollIEC413>(vm413.SweepFreqCollection), IndivisualHarmonicsCollections = new ObservableCollectionEx<TestDataCollIEC413>(vm413.IndivisualHarmonicsCollections), InterHarmonicsCollection = new ObservableCollectionEx<TestDataCollIEC413>(vm413.InterHarmonicsCollection), MeisterCollection = new ObservableCollectionEx<TestDataCollIEC413>(vm413.MeisterCollection) };
            var opened413 = SaveAndOpen(iec413, ".IEC413", SerializedFormat.Document, out first, out second);
            Assert.Equal(first, second);
            Assert.Equal(vm413.IndivisualHarmonicsCollections.Count, opened413.IndivisualHarmonicsCollections.Count);

            var vm414 = new ENorIEC_610000_4_14ViewModel();
            var iec414 = new IEC61000414Model { NominalVoltage = 230, TestDataCollections = new ObservableCollectionEx<TestData61000414>(vm414.TestDataCollections) };
            Assert.Equal(vm414.TestDataCollections.Count, SaveAndOpen(iec414, ".IEC414", SerializedFormat.Document, out first, out second).TestDataCollections.Count);
            Assert.Equal(first, second);

            var vm427 = new ENorIEC_610000_4_27ViewModel();
            var iec427 = new IEC61000427Model { NoOfUnbalanceSequence = 3, EutEmcClass = "Class 3", TestNumbers = vm427.TestNumbers.ToList(), TestLevelCollection = new ObservableCollectionEx<TestLevelDataIEC427>(vm427.TestLevelCollection), UserDataCollections = Operator() };
            var opened427 = SaveAndOpen(iec427, ".IEC427", SerializedFormat.Document, out first, out second);
            Assert.Equal(first, second);
            Assert.Equal(vm427.TestNumbers.Count, opened427.TestNumbers.Count);

            var vm428 = new ENorIEC_610000_4_28ViewModel();
            var iec428 = new IEC61000428Model { NominalFreq = 50, TestDataCollections = new ObservableCollectionEx<TestData61000428>(vm428.TestDataCollections) };
            Assert.Equal(vm428.TestDataCollections.Select(x => x.FreqDelta), SaveAndOpen(iec428, ".IEC428", SerializedFormat.Document, out first, out second).TestDataCollections.Select(x => x.FreqDelta));
            Assert.Equal(first, second);

            var iec429 = new IEC61000429Model { NominalVoltage = 48, PreTestDelay = 2 };
            iec429.TestDataCollectionsDips.Add(new TestData61000429Dips { DipToUnom = 40, TimeDips = 0.1, Delay = 1, Repeat = 3 });
            iec429.TestDataCollectionsVars.Add(new TestData61000429Vars { VarToUnom = 80, Delay = 1, Repeat = 1 });
            var opened429 = SaveAndOpen(iec429, ".IEC429", SerializedFormat.Document, out first, out second);
            Assert.Equal(first, second);
            Assert.Equal(0.1, opened429.TestDataCollectionsDips.Single().TimeDips);
            Assert.Equal(80, opened429.TestDataCollectionsVars.Single().VarToUnom);
        }

        /// <summary>
        /// The SEMI F47 dips file: the sample in TestLibrary\F47 and a file saved from the screen's rows open with
        /// their rows, phases and method.
        /// </summary>
        [Fact]
        public void F47DipsFilesOpenWithTheirRows()
        {
            string[] samples = Directory.GetFiles(Path.Combine(TestLibrary(), "F47"), "*.F47_Dips");
            Assert.NotEmpty(samples);
            foreach (string sample in samples)
            {
                F47Model model = ObjectXMLSerializer<F47Model>.Load(sample, SerializedFormat.Document);
                Assert.NotEmpty(model.TestDataCollections);
                Assert.All(model.TestDataCollections, row => Assert.Contains(row.SelectedPhaseTransientList.ToLowerInvariant(), new[] { "a", "b", "c", "ab", "bc", "ca", "abc", "all", "custom" }));
            }

            F47Model settings = new F47Model { NominalVoltage = 208, NominalFreq = 60, TestMethod = F47TestMethodSelection.Method5, TestPhase = "Custom" };
            settings.TestDataCollections.Add(new TestDataF47File { IsSelected = true, DipToUnom = 50, Cycle = 12, Repeat = 2, Gap = 10, Delay = 1, SelectedPhaseTransientList = "B", SelectedMethodList = "Method1" });
            settings.UserDataCollections.Add(Operator());
            string first, second;
            F47Model opened = SaveAndOpen(settings, ".F47_Dips", SerializedFormat.Document, out first, out second);

            Assert.Equal(first, second);
            Assert.Equal(F47TestMethodSelection.Method5, opened.TestMethod);
            TestDataF47File row = opened.TestDataCollections.Single();
            Assert.Equal(12, row.Cycle);
            Assert.Equal("B", row.SelectedPhaseTransientList);
            Assert.Equal("Method1", row.SelectedMethodList);
        }
    }
}
