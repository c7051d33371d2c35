/*
 * View-model state for a MIL-704 firmware mode test screen, exposed to data binding: fixed option
 * lists for test modes, standard revisions and phases, four per-category test collections, status
 * and progress text, and run flags. The constructor builds every collection and fills the option
 * lists. Each notifying setter stores the value and then raises PropertyChanged under a literal
 * name. The four Get…TestData methods read voltage mode, phase mode and voltage range from
 * DeviceContext.Instance.SteadyState and write into the one shared TestList, so each call erases
 * the result of the previous one.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using System.Collections.ObjectModel;
using System.Windows.Media;
using NorveRex.PresentationEntities;
using PowerSeries.Core.Mvvm;
using PowerSeries.Core.Mvvm.Extensions;
using PowerSeries.Services;
using NorveRex.Views.TestStandards.MIL704.Firmware.FirmwareModeDE;
using PowerSeries.Common.Enums;
using PowerSeries.PresentationEntities;

namespace NorveRex.Views.TestStandards.MIL704.Firmware
{
    /// <summary>
    /// Holds only state and list-building logic; it runs no tests itself and reaches device
    /// settings only through the DeviceContext singleton inside the builder methods.
    /// </summary>
    public class MIL704FirmwareModeDViewModel : ViewModelBase
    {
        /// <summary>
        /// Creates every collection before filling any of them, so bindings never see a null list
        /// for these properties. SelectedPhase and SelectedStandard are not assigned here and stay
        /// null until a caller or the view sets them.
        /// </summary>
        public MIL704FirmwareModeDViewModel()
        {
            // These setters raise PropertyChanged during construction too; setting false only
            // restates the bool default.
            TestStart = false;
            IsTestRunning = false;
            // TestModes entries carry display text only. The first four texts match the four
            // FirmwareType collections created next, while "Observations" and "Test Report" have
            // no collection in this class.
            TestModes = new ObservableCollectionEx<OptionItem>();
            Phases = new ObservableCollectionEx<OptionItem<IEC411PhaseSelection>>();
            SteadyStateCollection = new ObservableCollectionEx<FirmwareType>();
            EmergencyCollection = new ObservableCollectionEx<FirmwareType>();
            AbnormalCollection = new ObservableCollectionEx<FirmwareType>();
            TransientCollection = new ObservableCollectionEx<FirmwareType>();
            TestStandards = new ObservableCollectionEx<OptionItem<FirmwareTestRevision>>();
            UserData = new UserData();
            TestModes.Clear();
            TestModes.Add(new OptionItem() { Text = "Steady State" });
            TestModes.Add(new OptionItem() { Text = "Emergency" });
            TestModes.Add(new OptionItem() { Text = "Abnormal" });
            TestModes.Add(new OptionItem() { Text = "Transient" });
            TestModes.Add(new OptionItem() { Text = "Observations" });
            TestModes.Add(new OptionItem() { Text = "Test Report" });
            TestStandards.Clear();
            // Only the 704D-1980 entry starts with IsChecked true. That flag is separate from
            // SelectedStandard, which stays null here.
            TestStandards.Add(new OptionItem<FirmwareTestRevision>() { Text = "704D-1980", Value = FirmwareTestRevision.MIL704D1980, IsChecked = true });
            TestStandards.Add(new OptionItem<FirmwareTestRevision>() { Text = "704E-1991", Value = FirmwareTestRevision.MIL704E1991 });
            TestStandards.Add(new OptionItem<FirmwareTestRevision>() { Text = "704F-2004", Value = FirmwareTestRevision.MIL704F2004 });
            Phases.Clear();
            // Each phase option pairs a display letter with its IEC411PhaseSelection value; "All"
            // maps to IEC411PhaseSelection.All rather than to a list of the three phases.
            Phases.Add(new OptionItem<IEC411PhaseSelection>() { Text = "A", Value = IEC411PhaseSelection.A });
            Phases.Add(new OptionItem<IEC411PhaseSelection>() { Text = "B", Value = IEC411PhaseSelection.B });
            Phases.Add(new OptionItem<IEC411PhaseSelection>() { Text = "C", Value = IEC411PhaseSelection.C });
            Phases.Add(new OptionItem<IEC411PhaseSelection>() { Text = "All", Value = IEC411PhaseSelection.All });
            // FirmwareReport is an auto-property without change notification, so views only see
            // this instance unless NotifyProperty("FirmwareReport") is raised after replacing it.
            FirmwareReport = new MIL704FirmwareReport();
            // The setter is private, so this is the only instance. Views track its contents
            // through ObservableCollection's own collection-change events.
            TestProgressMessageLogs = new ObservableCollection<TestProgressItem>();
        }

        #region Properties

        /// <summary>
        /// Auto-property with no PropertyChanged. Assigning a new collection will not refresh
        /// bindings, so mutate the existing one instead.
        /// </summary>
        public ObservableCollectionEx<OptionItem> TestModes { get; set; }

        public RelayCommand<string> StartCommand { get; set; }

        public RelayCommand<string> AbortCommand { get; set; }

        public RelayCommand<string> ShowTestReportCommand { get; set; }

        public RelayCommand<string> SaveCommand { get; set; }
        public RelayCommand<string> OpenCommand { get; set; }
        public RelayCommand<string> PrintReportCommand { get; set; }


        private ObservableCollectionEx<OptionItem<IEC411PhaseSelection>> phases;

        /// <summary>
        /// Like every notifying property here, the setter raises PropertyChanged with a string
        /// literal and no equality check. Renaming the property means updating the string, and
        /// assigning the same value still notifies.
        /// </summary>
        public ObservableCollectionEx<OptionItem<IEC411PhaseSelection>> Phases
        {
            get { return phases; }
            set
            {
                phases = value;
                RaisePropertyChanged("Phases");
            }
        }

        private OptionItem<IEC411PhaseSelection> selectedPhase;

        public OptionItem<IEC411PhaseSelection> SelectedPhase
        {
            get { return selectedPhase; }
            set
            {
                selectedPhase = value;
                RaisePropertyChanged("SelectedPhase");
            }
        }

        private ObservableCollectionEx<FirmwareType> steadyStateCollection;

        public ObservableCollectionEx<FirmwareType> SteadyStateCollection
        {
            get { return steadyStateCollection; }
            set
            {
                steadyStateCollection = value;
                RaisePropertyChanged("SteadyStateCollection");
            }
        }

        private ObservableCollectionEx<FirmwareType> emergencyCollection;

        public ObservableCollectionEx<FirmwareType> EmergencyCollection
        {
            get { return emergencyCollection; }
            set
            {
                emergencyCollection = value;
                RaisePropertyChanged("EmergencyCollection");
            }
        }

        private ObservableCollectionEx<FirmwareType> abnormalCollection;

        public ObservableCollectionEx<FirmwareType> AbnormalCollection
        {
            get { return abnormalCollection; }
            set
            {
                abnormalCollection = value;
                RaisePropertyChanged("AbnormalCollection");
            }
        }

        private ObservableCollectionEx<FirmwareType> transientCollection;

        public ObservableCollectionEx<FirmwareType> TransientCollection
        {
            get { return transientCollection; }
            set
            {
                transientCollection = value;
                RaisePropertyChanged("TransientCollection");
            }
        }

        private bool testStart;

        public bool TestStart
        {
            get { return testStart; }
            set
            {
                testStart = value;
                RaisePropertyChanged("TestStart");
            }
        }

        private bool showMsg;

        public bool ShowMsg
        {
            get { return showMsg; }
            set
            {
                showMsg = value;
                RaisePropertyChanged("ShowMsg");
            }
        }

        private string hintMsg;

        public string HintMsg
        {
            get { return hintMsg; }
            set
            {
                hintMsg = value;
                RaisePropertyChanged("HintMsg");
            }
        }

        private OptionItem<FirmwareTestRevision> selectedStandard;

        public OptionItem<FirmwareTestRevision> SelectedStandard
        {
            get { return selectedStandard; }
            set
            {
                selectedStandard = value;
                RaisePropertyChanged("SelectedStandard");
            }
        }

        private ObservableCollectionEx<OptionItem<FirmwareTestRevision>> testStandards;

        public ObservableCollectionEx<OptionItem<FirmwareTestRevision>> TestStandards
        {
            get { return testStandards; }
            set
            {
                testStandards = value;
                RaisePropertyChanged("TestStandards");
            }
        }

        private UserData userData;

        public UserData UserData
        {
            get { return userData; }
            set
            {
                userData = value;
                RaisePropertyChanged("UserData");
            }
        }

        private string statusBarText;

        public string StatusBarText
        {
            get { return statusBarText; }
            set
            {
                statusBarText = value;
                RaisePropertyChanged("StatusBarText");
            }
        }

        private string testDuration;

        public string TestDuration
        {
            get { return testDuration; }
            set
            {
                testDuration = value;
                RaisePropertyChanged("TestDuration");
            }
        }

        private string endTime;

        public string EndTime
        {
            get { return endTime; }
            set
            {
                endTime = value;
                RaisePropertyChanged("EndTime");
            }
        }

        /// <summary>
        /// The raised name "Digitalfont" matches the property's own casing, which is what bindings
        /// look up.
        /// </summary>
        private FontFamily digitalfont;

        public FontFamily Digitalfont
        {
            get { return digitalfont; }
            set
            {
                digitalfont = value;
                RaisePropertyChanged("Digitalfont");
            }
        }

        private bool showPhases;

        public bool ShowPhases
        {
            get { return showPhases; }
            set
            {
                showPhases = value;
                RaisePropertyChanged("ShowPhases");
            }
        }

        /// <summary>
        /// The field's casing differs from the property, but the notification uses the property
        /// name "ShowFirmwareMode", which is what matters to bindings.
        /// </summary>
        private bool showfirmwareMode;

        public bool ShowFirmwareMode
        {
            get { return showfirmwareMode; }
            set
            {
                showfirmwareMode = value;
                RaisePropertyChanged("ShowFirmwareMode");
            }
        }

        private string observations;

        public string Observations
        {
            get { return observations; }
            set
            {
                observations = value;
                RaisePropertyChanged("Observations");
            }
        }

        public MIL704FirmwareReport FirmwareReport { get; set; }

        private bool isTestRunning;

        public bool IsTestRunning
        {
            get { return isTestRunning; }
            set
            {
                isTestRunning = value;
                RaisePropertyChanged("IsTestRunning");
            }
        }

        private string testProgressText;

        public string TestProgressText
        {
            get { return testProgressText; }
            // Same notify-on-every-set pattern, written on one line.
            set { testProgressText = value; RaisePropertyChanged("TestProgressText"); }
        }

        public ObservableCollection<TestProgressItem> TestProgressMessageLogs { get; private set; }

        /// <summary>
        /// Backing store returned by TestList. All four builder methods clear and refill whichever
        /// list TestList currently holds.
        /// </summary>
        private List<FirmwareType> list = new List<FirmwareType>();

        /// <summary>
        /// Builds the steady-state test list. In Single voltage mode it adds voltage, modulation,
        /// phase-unbalance, distortion and frequency tests. For example, PhaseMode.Multi yields 7
        /// entries, while a phase mode other than Multi or Uni_3W yields 6 because Voltage
        /// Unbalance is skipped. Dual mode yields 2 entries, and any other voltage mode leaves the
        /// list empty.
        /// </summary>
        public IEnumerable<FirmwareType> GetSteadyStateTestData()
        {
            TestList.Clear();
            if (DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.Single)
            {
                TestList.Add(new FirmwareType() { Name = "Voltage Test", Type = FirmwareTestTypes.VoltageTest, IsEnabled = true });
                TestList.Add(new FirmwareType() { Name = "Voltage Modulation Test", Type = FirmwareTestTypes.VoltageModulation, IsEnabled = true });
                // Voltage Unbalance is added only for multi-phase or Uni_3W setups. This keeps it
                // between Voltage Modulation and Voltage Phase Unbalance in list order.
                if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.Multi || DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.Uni_3W)
                    TestList.Add(new FirmwareType() { Name = "Voltage Unbalance", Type = FirmwareTestTypes.VoltageUnbalance, IsEnabled = true });

                TestList.Add(new FirmwareType() { Name = "Voltage Phase Unbalance", Type = FirmwareTestTypes.VoltagePhaseUnbalance, IsEnabled = true });
                TestList.Add(new FirmwareType() { Name = "Waveform Distortion", Type = FirmwareTestTypes.WaveformDistortion, IsEnabled = true });
                TestList.Add(new FirmwareType() { Name = "Frequency Test", Type = FirmwareTestTypes.FrequencyTest, IsEnabled = true });
                TestList.Add(new FirmwareType() { Name = "Frequency Modulation Test", Type = FirmwareTestTypes.FrequencyModulation, IsEnabled = true });
            }
            else if (DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.Dual)
            {
                TestList.Add(new FirmwareType() { Name = "Voltage Test", Type = FirmwareTestTypes.VoltageTest, IsEnabled = true });
                TestList.Add(new FirmwareType() { Name = "Voltage Ripple Test", Type = FirmwareTestTypes.VoltageRipple, IsEnabled = true });
            }

            // Returns the shared list instance, not a copy. A later call to any Get…TestData
            // method clears and refills what this caller holds, so copy the result, for example
            // with ToList, before calling another builder.
            return TestList;
        }

        /// <summary>
        /// Builds the emergency test list. Voltage Test is added before any mode check, so every
        /// voltage mode gets at least that one entry, and Single mode adds Frequency Test for 2
        /// entries.
        /// </summary>
        public IEnumerable<FirmwareType> GetEmergencyTestData()
        {
            TestList.Clear();
            TestList.Add(new FirmwareType() { Name = "Voltage Test", Type = FirmwareTestTypes.VoltageTest, IsEnabled = true });
            if (DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.Single)
            {
                TestList.Add(new FirmwareType() { Name = "Frequency Test", Type = FirmwareTestTypes.FrequencyTest, IsEnabled = true });
            }
            return TestList;
        }

        /// <summary>
        /// Builds the abnormal test list. Single mode with VoltageRangeMode.Low yields 4 entries,
        /// with Over Voltage first. Single mode with any other range yields 3, because Over Voltage
        /// is left out. Dual mode yields the two voltage tests whatever the range, and other
        /// voltage modes leave the list empty.
        /// </summary>
        public IEnumerable<FirmwareType> GetAbnormalTestData()
        {
            TestList.Clear();
            if (DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.Single)
            {
                // This range check applies only in Single mode; the Dual branch adds Over Voltage
                // unconditionally.
                if (DeviceContext.Instance.SteadyState.VoltageRangeMode.Value == VoltageRangeMode.Low)
                {
                    TestList.Add(new FirmwareType() { Name = "Over Voltage Test", Type = FirmwareTestTypes.OverVoltage, IsEnabled = true });
                }
                TestList.Add(new FirmwareType() { Name = "Under Voltage Test", Type = FirmwareTestTypes.UnderVoltage, IsEnabled = true });
                TestList.Add(new FirmwareType() { Name = "Over Frequency Test", Type = FirmwareTestTypes.OverFrequency, IsEnabled = true });
                TestList.Add(new FirmwareType() { Name = "Under Frequency Test", Type = FirmwareTestTypes.UnderFrequency, IsEnabled = true });
            }
            else if (DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.Dual)
            {
                TestList.Add(new FirmwareType() { Name = "Over Voltage Test", Type = FirmwareTestTypes.OverVoltage, IsEnabled = true });
                TestList.Add(new FirmwareType() { Name = "Under Voltage Test", Type = FirmwareTestTypes.UnderVoltage, IsEnabled = true });
            }
            return TestList;
        }

        /// <summary>
        /// Builds the transient test list with the same shape as the abnormal one. Single with Low
        /// range gives Voltage High, Voltage Low, Frequency High and Frequency Low. Single with
        /// another range drops Voltage High, leaving 3. Dual gives only the two voltage entries,
        /// and other modes give an empty list.
        /// </summary>
        public IEnumerable<FirmwareType> GetTransientTestData()
        {
            TestList.Clear();
            if (DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.Single)
            {
                if (DeviceContext.Instance.SteadyState.VoltageRangeMode.Value == VoltageRangeMode.Low)
                {
                    TestList.Add(new FirmwareType() { Name = "Voltage High", Type = FirmwareTestTypes.HighVoltage, IsEnabled = true });
                }
                TestList.Add(new FirmwareType() { Name = "Voltage Low", Type = FirmwareTestTypes.LowVoltage, IsEnabled = true });
                TestList.Add(new FirmwareType() { Name = "Frequency High", Type = FirmwareTestTypes.HighFrequency, IsEnabled = true });
                TestList.Add(new FirmwareType() { Name = "Frequency Low", Type = FirmwareTestTypes.LowFrequency, IsEnabled = true });
            }
            else if (DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.Dual)
            {
                TestList.Add(new FirmwareType() { Name = "Voltage High", Type = FirmwareTestTypes.HighVoltage, IsEnabled = true });
                TestList.Add(new FirmwareType() { Name = "Voltage Low", Type = FirmwareTestTypes.LowVoltage, IsEnabled = true });
            }
            return TestList;
        }

        /// <summary>
        /// Plain List&lt;T&gt;, so the Clear and Add calls in the builders raise no change events.
        /// Only assigning a new list through this setter notifies bindings on TestList.
        /// </summary>
        public List<FirmwareType> TestList
        {
            get { return list; }
            set { list = value; RaisePropertyChanged("TestList"); }
        }

        /// <summary>
        /// Public hook that lets outside code raise PropertyChanged for any property name. It is
        /// useful after changing state that has no notification of its own, such as TestList
        /// contents, TestModes or FirmwareReport.
        /// </summary>
        public void NotifyProperty(string propertyName)
        {
            RaisePropertyChanged(propertyName);
        }

        #endregion Properties
    }
}
