using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Media;
using NorveRex.PresentationEntities;
using PowerSeries.Common.Enums;
using PowerSeries.Core.Mvvm;
using PowerSeries.Core.Mvvm.Extensions;
using TestProgressItem = PowerSeries.PresentationEntities.TestProgressItem;

namespace NorveRex.Views.TestStandards.DO160.Firmware.FirmwareModeD
{
    /// <summary>
    /// View model of the DO160 firmware-mode screen: the standard (RTCA, EUROCAE with its groups,
    /// AIRBUS), the DC category, the normal, emergency and abnormal tests the instrument runs by itself,
    /// their modulation and interruption settings, the run state and the report data.
    /// </summary>
    public class DO160FirmwareModeDViewModel : ViewModelBase
    {
        private ObservableCollectionEx<OptionItem<IEC411PhaseSelection>> phases;
        private OptionItem<IEC411PhaseSelection> selectedPhase;
        private OptionItem<FirmwareTestRevision> selectedStandard;
        private OptionItem selectedGroupSelector;
        private OptionItem selectedDCCategory;
        private bool testStart;
        private bool showMsg;
        private string hintMsg;
        private bool showCategories;
        private bool showGroups;
        private bool showPhases;
        private bool showFirmwareMode;
        private bool isTestRunning;
        private string testProgressText;
        private string testDuration;
        private string endTime;
        private string observations;
        private string freqSelectedValue;
        private string voltageSelectedValue;
        private string powerSelectedValue;
        private int powerRepeatationValue;
        private FontFamily digitalfont;
        private UserData userData;
        private RelayCommand<string> startCommand;
        private RelayCommand<string> abortCommand;
        private RelayCommand<string> showTestReportCommand;
        private RelayCommand<string> saveCommand;
        private RelayCommand<string> openCommand;
        private RelayCommand<string> printReportCommand;

        public DO160FirmwareModeDViewModel()
        {
            TestStart = false;
            IsTestRunning = false;
            NormalCollection = new ObservableCollectionEx<FirmwareType>();
            EmergencyCollection = new ObservableCollectionEx<FirmwareType>();
            AbnormalCollection = new ObservableCollectionEx<FirmwareType>();
            TestModes = new ObservableCollectionEx<OptionItem>
            {
                new OptionItem { Text = "Normal" },
                new OptionItem { Text = "Emergency" },
                new OptionItem { Text = "Abnormal" },
                new OptionItem { Text = "Observations" },
                new OptionItem { Text = "Test Report" }
            };
            TestStandards = new ObservableCollectionEx<OptionItem<FirmwareTestRevision>>
            {
                new OptionItem<FirmwareTestRevision> { Text = "RTCA", Value = FirmwareTestRevision.DO160D1997, IsChecked = true },
                new OptionItem<FirmwareTestRevision> { Text = "EUROCAE", Value = FirmwareTestRevision.EUROCAE },
                new OptionItem<FirmwareTestRevision> { Text = "AIRBUS", Value = FirmwareTestRevision.AIRBUS },
                new OptionItem<FirmwareTestRevision> { Text = "RTCA Rev 2", Value = FirmwareTestRevision.RTCATWO }
            };
            GroupSelectors = new ObservableCollectionEx<OptionItem>
            {
                new OptionItem { Text = "Group 1", IsChecked = true },
                new OptionItem { Text = "Group 2" },
                new OptionItem { Text = "Group 3" }
            };
            DCCategory = new ObservableCollectionEx<OptionItem>
            {
                new OptionItem { Text = "A", IsChecked = true },
                new OptionItem { Text = "B" },
                new OptionItem { Text = "Z" }
            };
            Phases = new ObservableCollectionEx<OptionItem<IEC411PhaseSelection>>
            {
                new OptionItem<IEC411PhaseSelection> { Text = "A", Value = IEC411PhaseSelection.A },
                new OptionItem<IEC411PhaseSelection> { Text = "B", Value = IEC411PhaseSelection.B },
                new OptionItem<IEC411PhaseSelection> { Text = "C", Value = IEC411PhaseSelection.C },
                new OptionItem<IEC411PhaseSelection> { Text = "All", Value = IEC411PhaseSelection.All }
            };
            // Modulation rates (Hz) of the voltage and frequency modulation tests and the durations (ms)
            // of a power interruption the instrument offers.
            VoltageCollection = new ObservableCollection<double> { 1, 10, 100, 200 };
            FrequencyCollection = new ObservableCollection<double> { 1, 10, 100 };
            PowerCollection = new ObservableCollection<double> { 50, 200, 1000 };
            UserData = new UserData();
            FirmwareReport = new DO160FirmwareReport();
            TestProgressMessageLogs = new ObservableCollection<TestProgressItem>();
        }

        #region Test selection

        /// <summary>
        /// The firmware test modes; the checked one runs.
        /// </summary>
        public ObservableCollectionEx<OptionItem> TestModes { get; set; }

        /// <summary>
        /// The revisions of the standard offered.
        /// </summary>
        public ObservableCollectionEx<OptionItem<FirmwareTestRevision>> TestStandards { get; set; }

        /// <summary>
        /// The revision chosen.
        /// </summary>
        public OptionItem<FirmwareTestRevision> SelectedStandard
        {
            get { return selectedStandard; }
            set { selectedStandard = value; RaisePropertyChanged("SelectedStandard"); }
        }

        /// <summary>
        /// EUROCAE equipment groups.
        /// </summary>
        public ObservableCollectionEx<OptionItem> GroupSelectors { get; set; }

        /// <summary>
        /// The equipment group chosen.
        /// </summary>
        public OptionItem SelectedGroupSelector
        {
            get { return selectedGroupSelector; }
            set { selectedGroupSelector = value; RaisePropertyChanged("SelectedGroupSelector"); }
        }

        /// <summary>
        /// DC equipment categories A, B and Z.
        /// </summary>
        public ObservableCollectionEx<OptionItem> DCCategory { get; set; }

        /// <summary>
        /// The DC equipment category chosen.
        /// </summary>
        public OptionItem SelectedDCCategory
        {
            get { return selectedDCCategory; }
            set { selectedDCCategory = value; RaisePropertyChanged("SelectedDCCategory"); }
        }

        /// <summary>
        /// The phases tested.
        /// </summary>
        public ObservableCollectionEx<OptionItem<IEC411PhaseSelection>> Phases
        {
            get { return phases; }
            set { phases = value; RaisePropertyChanged("Phases"); }
        }

        /// <summary>
        /// The phase chosen.
        /// </summary>
        public OptionItem<IEC411PhaseSelection> SelectedPhase
        {
            get { return selectedPhase; }
            set { selectedPhase = value; RaisePropertyChanged("SelectedPhase"); }
        }

        /// <summary>
        /// The normal-condition tests.
        /// </summary>
        public ObservableCollectionEx<FirmwareType> NormalCollection { get; set; }

        /// <summary>
        /// The emergency-condition tests.
        /// </summary>
        public ObservableCollectionEx<FirmwareType> EmergencyCollection { get; set; }

        /// <summary>
        /// The abnormal-condition tests.
        /// </summary>
        public ObservableCollectionEx<FirmwareType> AbnormalCollection { get; set; }

        /// <summary>
        /// The voltage modulation rates offered (Hz).
        /// </summary>
        public ObservableCollection<double> VoltageCollection { get; set; }

        /// <summary>
        /// The frequency modulation rates offered (Hz).
        /// </summary>
        public ObservableCollection<double> FrequencyCollection { get; set; }

        /// <summary>
        /// The power interruption times offered (ms).
        /// </summary>
        public ObservableCollection<double> PowerCollection { get; set; }

        /// <summary>
        /// Modulation rate sent with the voltage modulation test.
        /// </summary>
        public string VoltageSelectedValue
        {
            get { return voltageSelectedValue; }
            set { voltageSelectedValue = value; RaisePropertyChanged("VoltageSelectedValue"); }
        }

        /// <summary>
        /// Modulation rate sent with the frequency modulation test.
        /// </summary>
        public string FreqSelectedValue
        {
            get { return freqSelectedValue; }
            set { freqSelectedValue = value; RaisePropertyChanged("FreqSelectedValue"); }
        }

        /// <summary>
        /// Interruption duration sent with the power interruption test.
        /// </summary>
        public string PowerSelectedValue
        {
            get { return powerSelectedValue; }
            set { powerSelectedValue = value; RaisePropertyChanged("PowerSelectedValue"); }
        }

        /// <summary>
        /// How often the power interruption test is repeated.
        /// </summary>
        public int PowerRepeatationValue
        {
            get { return powerRepeatationValue; }
            set { powerRepeatationValue = value; RaisePropertyChanged("PowerRepeatationValue"); }
        }

        /// <summary>
        /// Shows the DC categories.
        /// </summary>
        public bool ShowCategories
        {
            get { return showCategories; }
            set { showCategories = value; RaisePropertyChanged("ShowCategories"); }
        }

        /// <summary>
        /// Shows the equipment groups.
        /// </summary>
        public bool ShowGroups
        {
            get { return showGroups; }
            set { showGroups = value; RaisePropertyChanged("ShowGroups"); }
        }

        /// <summary>
        /// Shows the phase choice.
        /// </summary>
        public bool ShowPhases
        {
            get { return showPhases; }
            set { showPhases = value; RaisePropertyChanged("ShowPhases"); }
        }

        /// <summary>
        /// Shows the test screen (prerequisites met).
        /// </summary>
        public bool ShowFirmwareMode
        {
            get { return showFirmwareMode; }
            set { showFirmwareMode = value; RaisePropertyChanged("ShowFirmwareMode"); }
        }

        #endregion

        #region Run state

        /// <summary>
        /// True when a test may be started (the prerequisites are met and no test runs).
        /// </summary>
        public bool TestStart
        {
            get { return testStart; }
            set { testStart = value; RaisePropertyChanged("TestStart"); }
        }

        /// <summary>
        /// True while the test runs.
        /// </summary>
        public bool IsTestRunning
        {
            get { return isTestRunning; }
            set { isTestRunning = value; RaisePropertyChanged("IsTestRunning"); }
        }

        /// <summary>
        /// Shows the hint message.
        /// </summary>
        public bool ShowMsg
        {
            get { return showMsg; }
            set { showMsg = value; RaisePropertyChanged("ShowMsg"); }
        }

        /// <summary>
        /// The hint shown when the test cannot run.
        /// </summary>
        public string HintMsg
        {
            get { return hintMsg; }
            set { hintMsg = value; RaisePropertyChanged("HintMsg"); }
        }

        /// <summary>
        /// The progress text of the running test.
        /// </summary>
        public string TestProgressText
        {
            get { return testProgressText; }
            set { testProgressText = value; RaisePropertyChanged("TestProgressText"); }
        }

        /// <summary>
        /// The messages of the running test.
        /// </summary>
        public ObservableCollection<TestProgressItem> TestProgressMessageLogs { get; private set; }

        /// <summary>
        /// The duration of the test.
        /// </summary>
        public string TestDuration
        {
            get { return testDuration; }
            set { testDuration = value; RaisePropertyChanged("TestDuration"); }
        }

        /// <summary>
        /// The time the test ends.
        /// </summary>
        public string EndTime
        {
            get { return endTime; }
            set { endTime = value; RaisePropertyChanged("EndTime"); }
        }

        /// <summary>
        /// The font of the time readouts.
        /// </summary>
        public FontFamily Digitalfont
        {
            get { return digitalfont; }
            set { digitalfont = value; RaisePropertyChanged("Digitalfont"); }
        }

        #endregion

        #region Report

        /// <summary>
        /// The observations for the report.
        /// </summary>
        public string Observations
        {
            get { return observations; }
            set { observations = value; RaisePropertyChanged("Observations"); }
        }

        /// <summary>
        /// The user data of the report.
        /// </summary>
        public UserData UserData
        {
            get { return userData; }
            set { userData = value; RaisePropertyChanged("UserData"); }
        }

        /// <summary>
        /// The data of the test report.
        /// </summary>
        public DO160FirmwareReport FirmwareReport { get; set; }

        #endregion

        #region Commands

        /// <summary>
        /// Starts the test.
        /// </summary>
        public RelayCommand<string> StartCommand
        {
            get { return startCommand; }
            set { startCommand = value; RaisePropertyChanged("StartCommand"); }
        }

        /// <summary>
        /// Aborts the test.
        /// </summary>
        public RelayCommand<string> AbortCommand
        {
            get { return abortCommand; }
            set { abortCommand = value; RaisePropertyChanged("AbortCommand"); }
        }

        /// <summary>
        /// Shows the test report.
        /// </summary>
        public RelayCommand<string> ShowTestReportCommand
        {
            get { return showTestReportCommand; }
            set { showTestReportCommand = value; RaisePropertyChanged("ShowTestReportCommand"); }
        }

        /// <summary>
        /// Saves the test settings to a file.
        /// </summary>
        public RelayCommand<string> SaveCommand
        {
            get { return saveCommand; }
            set { saveCommand = value; RaisePropertyChanged("SaveCommand"); }
        }

        /// <summary>
        /// Opens a test settings file.
        /// </summary>
        public RelayCommand<string> OpenCommand
        {
            get { return openCommand; }
            set { openCommand = value; RaisePropertyChanged("OpenCommand"); }
        }

        /// <summary>
        /// Prints the test report.
        /// </summary>
        public RelayCommand<string> PrintReportCommand
        {
            get { return printReportCommand; }
            set { printReportCommand = value; RaisePropertyChanged("PrintReportCommand"); }
        }

        #endregion

        #region Test lists

        private bool IsDC
        {
            get { return DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.DC; }
        }

        private bool IsThreePhase
        {
            get { return DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.ThreePhaseMode; }
        }

        /// <summary>
        /// Normal operating conditions of the present voltage mode; voltage unbalance only for
        /// three-phase AC.
        /// </summary>
        public IEnumerable<FirmwareType> GetNormalTestData()
        {
            var tests = new List<FirmwareType>();
            if (IsDC)
            {
                tests.Add(new FirmwareType { Name = "Voltage Minimum", Type = FirmwareTestTypes.VoltFreqMinimum, IsEnabled = true });
                tests.Add(new FirmwareType { Name = "Voltage Maximum", Type = FirmwareTestTypes.VoltFreqMaximum, IsEnabled = true });
                tests.Add(new FirmwareType { Name = "Voltage Ripple", Type = FirmwareTestTypes.VoltageRipple, IsEnabled = true });
            }
            else
            {
                tests.Add(new FirmwareType { Name = "Voltage & Frequency Minimum", Type = FirmwareTestTypes.VoltFreqMinimum, IsEnabled = true });
                tests.Add(new FirmwareType { Name = "Voltage & Frequency Maximum", Type = FirmwareTestTypes.VoltFreqMaximum, IsEnabled = true });
                if (IsThreePhase)
                {
                    tests.Add(new FirmwareType { Name = "Voltage Unbalance", Type = FirmwareTestTypes.VoltageUnbalance, IsEnabled = true });
                }
                tests.Add(new FirmwareType { Name = "Waveform Distortion", Type = FirmwareTestTypes.WaveformDistortion, IsEnabled = true });
                tests.Add(new FirmwareType { Name = "Voltage Modulation", Type = FirmwareTestTypes.VoltageModulation, IsEnabled = true });
                tests.Add(new FirmwareType { Name = "Frequency Modulation", Type = FirmwareTestTypes.FrequencyModulation, IsEnabled = true });
            }
            tests.Add(new FirmwareType { Name = "Power Interruption #", Type = FirmwareTestTypes.PowerInterruption, IsEnabled = true });
            tests.Add(new FirmwareType { Name = "Voltage Surge", Type = FirmwareTestTypes.VoltageSurge, IsEnabled = true });
            return tests;
        }

        /// <summary>
        /// Emergency operating conditions of the present voltage mode.
        /// </summary>
        public IEnumerable<FirmwareType> GetEmergencyTestData()
        {
            var tests = new List<FirmwareType>();
            if (IsDC)
            {
                tests.Add(new FirmwareType { Name = "Voltage Minimum", Type = FirmwareTestTypes.VoltMinimum, IsEnabled = true });
                tests.Add(new FirmwareType { Name = "Voltage Maximum", Type = FirmwareTestTypes.VoltMaximum, IsEnabled = true });
            }
            else
            {
                tests.Add(new FirmwareType { Name = "Voltage & Frequency Minimum", Type = FirmwareTestTypes.VoltFreqMinimum, IsEnabled = true });
                tests.Add(new FirmwareType { Name = "Voltage & Frequency Maximum", Type = FirmwareTestTypes.VoltFreqMaximum, IsEnabled = true });
                if (IsThreePhase)
                {
                    tests.Add(new FirmwareType { Name = "Voltage Unbalance", Type = FirmwareTestTypes.VoltageUnbalance, IsEnabled = true });
                }
            }
            return tests;
        }

        /// <summary>
        /// Abnormal operating conditions: steady-state limits, the voltage drop and the surge.
        /// </summary>
        public IEnumerable<FirmwareType> GetAbnormalTestData()
        {
            return new List<FirmwareType>
            {
                new FirmwareType { Name = "Voltage Minimum", Type = FirmwareTestTypes.VoltMinimum, IsEnabled = true },
                new FirmwareType { Name = "Voltage Maximum", Type = FirmwareTestTypes.VoltMaximum, IsEnabled = true },
                new FirmwareType { Name = "Voltage Drop", Type = FirmwareTestTypes.VoltageDrop, IsEnabled = true },
                new FirmwareType { Name = "Voltage Surge", Type = FirmwareTestTypes.VoltageSurge, IsEnabled = true }
            };
        }

        #endregion
    }
}
