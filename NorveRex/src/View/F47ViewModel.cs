using System.Collections.ObjectModel;
using System.Linq;
using NorveRex.PresentationEntities;
using NorveRex.Views;
using PowerSeries.Core.Mvvm;
using PowerSeries.Core.Mvvm.Extensions;
using TestProgressItem = PowerSeries.PresentationEntities.TestProgressItem;

namespace NorveRex.View
{
    /// <summary>
    /// View model of the SEMI F47 voltage sag screen: edition, method, phases and line frequency, the
    /// dip or variation table, the run state and progress, and the report data.
    /// </summary>
    public class F47ViewModel : ViewModelBase
    {
        private string textProgress;
        private string testStatus;
        private string testProgressHeading;
        private string pauseResumeText;
        private string currentText;
        private string testName;
        private string testFileName;
        private string operatorObservations;
        private string fstcolmn;
        private string secColmn;
        private string trdColmn;
        private string forthColmn;
        private double frequency;
        private double voltage;
        private double minVoltNom;
        private double maxVoltNom;
        private double minFreqNom;
        private double maxFreqNom;
        private bool isTestRunning;
        private bool showMsg;
        private bool showF47;
        private bool isMethod1;
        private bool isMethod2;
        private bool isMethod5;
        private bool isM1PhaseSelectionCustom;
        private bool isM2PhaseSelectionCustom;
        private bool isEd1PhasesVisible;
        private bool isEd2PhasesVisible;
        private bool enableStart;
        private bool enableDelete;
        private bool enableClear;
        private bool isAbortAvailable;
        private bool isPauseAvailable;
        private bool includePeakCurent;
        private UserData userData;
        private RelayCommand<string> startTestCommand;
        private RelayCommand<string> abortTestCommand;
        private RelayCommand<string> pauseResumeTestCommand;
        private RelayCommand<string> openTestFileCommand;
        private RelayCommand<string> saveTestFileCommand;
        private RelayCommand<string> clearTestDataCommand;
        private RelayCommand<string> printReportCommand;
        private RelayCommand<TestDataF47> insertBelowCommand;
        private RelayCommand<TestDataF47> deleteCommand;


        public F47ViewModel()
        {
            TestMode = new ObservableCollectionEx<OptionItem<F47TestMode>>
            {
                new OptionItem<F47TestMode> { Text = "Voltage Dips, Interruptions", Value = F47TestMode.DipsInterruption, IsChecked = true },
                new OptionItem<F47TestMode> { Text = "Voltage Variations", Value = F47TestMode.Variations }
            };
            StandardRevision = new ObservableCollectionEx<OptionItem<F47TestRevision>>
            {
                new OptionItem<F47TestRevision> { Text = "SEMI F47-0200", Value = F47TestRevision.Ed1 },
                new OptionItem<F47TestRevision> { Text = "SEMI F47-0706", Value = F47TestRevision.Ed2, IsChecked = true }
            };
            TestMethodSelection = new ObservableCollectionEx<OptionItem<F47TestMethodSelection>>
            {
                new OptionItem<F47TestMethodSelection> { Text = "Method 1", Value = F47TestMethodSelection.Method1, IsChecked = true },
                new OptionItem<F47TestMethodSelection> { Text = "Method 2", Value = F47TestMethodSelection.Method2 },
                new OptionItem<F47TestMethodSelection> { Text = "Method 3", Value = F47TestMethodSelection.Method3 },
                new OptionItem<F47TestMethodSelection> { Text = "Method 4", Value = F47TestMethodSelection.Method4 },
                new OptionItem<F47TestMethodSelection> { Text = "Method 5", Value = F47TestMethodSelection.Method5 }
            };
            FreqSelection = new ObservableCollectionEx<OptionItem<F47FreqSelection>>
            {
                new OptionItem<F47FreqSelection> { Text = "50 Hz", Value = F47FreqSelection.F50, IsChecked = true },
                new OptionItem<F47FreqSelection> { Text = "60 Hz", Value = F47FreqSelection.F60 }
            };
            M1PhasesTestSelection = new ObservableCollectionEx<OptionItem<Method1PhaseSelection>>
            {
                new OptionItem<Method1PhaseSelection> { Text = "A", Value = Method1PhaseSelection.A, IsChecked = true },
                new OptionItem<Method1PhaseSelection> { Text = "B", Value = Method1PhaseSelection.B },
                new OptionItem<Method1PhaseSelection> { Text = "C", Value = Method1PhaseSelection.C },
                new OptionItem<Method1PhaseSelection> { Text = "Custom", Value = Method1PhaseSelection.Custom }
            };
            M2PhasesTestSelection = new ObservableCollectionEx<OptionItem<Method2PhaseSelection>>
            {
                new OptionItem<Method2PhaseSelection> { Text = "AB", Value = Method2PhaseSelection.AB, IsChecked = true },
                new OptionItem<Method2PhaseSelection> { Text = "BC", Value = Method2PhaseSelection.BC },
                new OptionItem<Method2PhaseSelection> { Text = "AC", Value = Method2PhaseSelection.AC },
                new OptionItem<Method2PhaseSelection> { Text = "Custom", Value = Method2PhaseSelection.Custom }
            };
            M5PhasesTestSelection = new ObservableCollectionEx<OptionItem<Method5PhaseSelection>>
            {
                new OptionItem<Method5PhaseSelection> { Text = "A", Value = Method5PhaseSelection.A, IsChecked = true },
                new OptionItem<Method5PhaseSelection> { Text = "B", Value = Method5PhaseSelection.B },
                new OptionItem<Method5PhaseSelection> { Text = "C", Value = Method5PhaseSelection.C },
                new OptionItem<Method5PhaseSelection> { Text = "AB", Value = Method5PhaseSelection.AB },
                new OptionItem<Method5PhaseSelection> { Text = "BC", Value = Method5PhaseSelection.BC },
                new OptionItem<Method5PhaseSelection> { Text = "AC", Value = Method5PhaseSelection.AC },
                new OptionItem<Method5PhaseSelection> { Text = "Custom", Value = Method5PhaseSelection.Custom }
            };
            // Edition 1 tests one phase or all; edition 2 tests a phase or a phase pair (phase A is
            // shared by both lists).
            Phases = new ObservableCollectionEx<F47PhaseSelectionPerRevision>
            {
                new F47PhaseSelectionPerRevision { Text = "A", Phase = F47PhaseSelection.A, TestRevision = F47TestRevision.Ed1, IsChecked = true },
                new F47PhaseSelectionPerRevision { Text = "B", Phase = F47PhaseSelection.B, TestRevision = F47TestRevision.Ed1 },
                new F47PhaseSelectionPerRevision { Text = "C", Phase = F47PhaseSelection.C, TestRevision = F47TestRevision.Ed1 },
                new F47PhaseSelectionPerRevision { Text = "All", Phase = F47PhaseSelection.All, TestRevision = F47TestRevision.Ed1 },
                new F47PhaseSelectionPerRevision { Text = "AB", Phase = F47PhaseSelection.AB, TestRevision = F47TestRevision.Ed2 },
                new F47PhaseSelectionPerRevision { Text = "BC", Phase = F47PhaseSelection.BC, TestRevision = F47TestRevision.Ed2 },
                new F47PhaseSelectionPerRevision { Text = "AC", Phase = F47PhaseSelection.AC, TestRevision = F47TestRevision.Ed2 }
            };
            Ed1Phases = new ObservableCollectionEx<F47PhaseSelectionPerRevision>(Phases.Where(x => x.TestRevision == F47TestRevision.Ed1));
            Ed2Phases = new ObservableCollectionEx<F47PhaseSelectionPerRevision>(Phases.Where(x => x.TestRevision == F47TestRevision.Ed2 || x.Phase == F47PhaseSelection.A));
            Ed1Phases.ItemPropertyChanged += (sender, e) => CheckOnlyOne(Ed1Phases, sender, e.PropertyName);
            Ed2Phases.ItemPropertyChanged += (sender, e) => CheckOnlyOne(Ed2Phases, sender, e.PropertyName);
            // The SEMI F47 sags at 50 Hz: 50 % for 10 cycles, 70 % for 25 cycles and 80 % for 50 cycles.
            TestDataCollections = new ObservableCollectionEx<TestDataF47>
            {
                new TestDataF47 { M1SelectedPhaseTransientList = Method1PhaseSelection.A, DipToUnom = 50, Cycle = 10, StartPhase = 0, Gap = 10, Repeat = 1, Delay = 1 },
                new TestDataF47 { M1SelectedPhaseTransientList = Method1PhaseSelection.A, DipToUnom = 70, Cycle = 25, StartPhase = 0, Gap = 10, Repeat = 1, Delay = 1 },
                new TestDataF47 { M1SelectedPhaseTransientList = Method1PhaseSelection.A, DipToUnom = 80, Cycle = 50, StartPhase = 0, Gap = 10, Repeat = 1, Delay = 1 }
            };
            IsMethod1 = true;
            IsEd2PhasesVisible = true;
            Frequency = 50;
            Voltage = DeviceContext.Instance.SteadyState != null ? DeviceContext.Instance.SteadyState.Voltage.CurrentValue : 0;
            TestName = "Voltage Dips, Interruptions Test";
            Fstcolmn = "Dip to % Unom";
            SecColmn = "Cycles";
            TrdColmn = "Start Phase";
            ForthColmn = "Gap(s)";
            PauseResumeText = "Pause";
            EnableStart = true;
            EnableDelete = true;
            EnableClear = true;
            UserData = new UserData();
            F47ReportModel = new F47ReportModel();
            TestProgressMessageLogs = new ObservableCollection<TestProgressItem>();
        }

        private static void CheckOnlyOne(ObservableCollectionEx<F47PhaseSelectionPerRevision> phases, object sender, string propertyName)
        {
            var phase = sender as F47PhaseSelectionPerRevision;
            if (propertyName == "IsChecked" && phase != null && phase.IsChecked)
            {
                phases.Where(x => x != phase).ToList().ForEach(x => x.IsChecked = false);
            }
        }

        /// <summary>
        /// The tests; the checked one runs.
        /// </summary>
        public ObservableCollectionEx<OptionItem<F47TestMode>> TestMode { get; private set; }

        /// <summary>
        /// The editions of the standard; the checked one is used.
        /// </summary>
        public ObservableCollectionEx<OptionItem<F47TestRevision>> StandardRevision { get; private set; }

        /// <summary>
        /// The test methods; the checked one is used.
        /// </summary>
        public ObservableCollectionEx<OptionItem<F47TestMethodSelection>> TestMethodSelection { get; private set; }

        /// <summary>
        /// The nominal frequencies; the checked one is used.
        /// </summary>
        public ObservableCollectionEx<OptionItem<F47FreqSelection>> FreqSelection { get; private set; }

        /// <summary>
        /// The phase choices of method 1.
        /// </summary>
        public ObservableCollectionEx<OptionItem<Method1PhaseSelection>> M1PhasesTestSelection { get; private set; }

        /// <summary>
        /// The phase choices of method 2.
        /// </summary>
        public ObservableCollectionEx<OptionItem<Method2PhaseSelection>> M2PhasesTestSelection { get; private set; }

        /// <summary>
        /// The phase choices of method 5.
        /// </summary>
        public ObservableCollectionEx<OptionItem<Method5PhaseSelection>> M5PhasesTestSelection { get; private set; }

        /// <summary>
        /// Every phase choice of both editions.
        /// </summary>
        public ObservableCollectionEx<F47PhaseSelectionPerRevision> Phases { get; private set; }

        /// <summary>
        /// The phase choices of edition 1.
        /// </summary>
        public ObservableCollectionEx<F47PhaseSelectionPerRevision> Ed1Phases { get; private set; }

        /// <summary>
        /// The phase choices of edition 2.
        /// </summary>
        public ObservableCollectionEx<F47PhaseSelectionPerRevision> Ed2Phases { get; private set; }

        /// <summary>
        /// The dips or variations of the test, run in order.
        /// </summary>
        public ObservableCollectionEx<TestDataF47> TestDataCollections { get; private set; }

        /// <summary>
        /// The messages of the running test.
        /// </summary>
        public ObservableCollection<TestProgressItem> TestProgressMessageLogs { get; private set; }

        /// <summary>
        /// The data of the test report.
        /// </summary>
        public F47ReportModel F47ReportModel { get; private set; }

        /// <summary>
        /// The progress text of the running test.
        /// </summary>
        public string TextProgress
        {
            get { return textProgress; }
            set { textProgress = value; RaisePropertyChanged("TextProgress"); }
        }

        /// <summary>
        /// The state of the test (BUSY, PASS, FAIL or ABORT).
        /// </summary>
        public string TestStatus
        {
            get { return testStatus; }
            set { testStatus = value; RaisePropertyChanged("TestStatus"); }
        }

        /// <summary>
        /// The heading of the progress area.
        /// </summary>
        public string TestProgressHeading
        {
            get { return testProgressHeading; }
            set { testProgressHeading = value; RaisePropertyChanged("TestProgressHeading"); }
        }

        /// <summary>
        /// The caption of the Pause/Resume button.
        /// </summary>
        public string PauseResumeText
        {
            get { return pauseResumeText; }
            set { pauseResumeText = value; RaisePropertyChanged("PauseResumeText"); }
        }

        /// <summary>
        /// The peak inrush current measured, or "Testing" while it is measured.
        /// </summary>
        public string CurrentText
        {
            get { return currentText; }
            set { currentText = value; RaisePropertyChanged("CurrentText"); }
        }

        /// <summary>
        /// The name of the chosen test, shown above the grid.
        /// </summary>
        public string TestName
        {
            get { return testName; }
            set { testName = value; RaisePropertyChanged("TestName"); }
        }

        /// <summary>
        /// The test file last saved or opened.
        /// </summary>
        public string TestFileName
        {
            get { return testFileName; }
            set { testFileName = value; RaisePropertyChanged("TestFileName"); }
        }

        /// <summary>
        /// The operator's observations for the report.
        /// </summary>
        public string OperatorObservations
        {
            get { return operatorObservations; }
            set { operatorObservations = value; RaisePropertyChanged("OperatorObservations"); }
        }

        /// <summary>
        /// The header of the first test data column (report and grid).
        /// </summary>
        public string Fstcolmn
        {
            get { return fstcolmn; }
            set { fstcolmn = value; RaisePropertyChanged("Fstcolmn"); }
        }

        /// <summary>
        /// The header of the second test data column.
        /// </summary>
        public string SecColmn
        {
            get { return secColmn; }
            set { secColmn = value; RaisePropertyChanged("SecColmn"); }
        }

        /// <summary>
        /// The header of the third test data column.
        /// </summary>
        public string TrdColmn
        {
            get { return trdColmn; }
            set { trdColmn = value; RaisePropertyChanged("TrdColmn"); }
        }

        /// <summary>
        /// The header of the fourth test data column.
        /// </summary>
        public string ForthColmn
        {
            get { return forthColmn; }
            set { forthColmn = value; RaisePropertyChanged("ForthColmn"); }
        }

        /// <summary>
        /// The nominal frequency (Hz).
        /// </summary>
        public double Frequency
        {
            get { return frequency; }
            set { frequency = value; RaisePropertyChanged("Frequency"); }
        }

        /// <summary>
        /// The nominal voltage (V).
        /// </summary>
        public double Voltage
        {
            get { return voltage; }
            set { voltage = value; RaisePropertyChanged("Voltage"); }
        }

        /// <summary>
        /// The lowest nominal voltage the source allows (V).
        /// </summary>
        public double MinVoltNom
        {
            get { return minVoltNom; }
            set { minVoltNom = value; RaisePropertyChanged("MinVoltNom"); }
        }

        /// <summary>
        /// The highest nominal voltage the source allows (V).
        /// </summary>
        public double MaxVoltNom
        {
            get { return maxVoltNom; }
            set { maxVoltNom = value; RaisePropertyChanged("MaxVoltNom"); }
        }

        /// <summary>
        /// The lowest nominal frequency the source allows (Hz).
        /// </summary>
        public double MinFreqNom
        {
            get { return minFreqNom; }
            set { minFreqNom = value; RaisePropertyChanged("MinFreqNom"); }
        }

        /// <summary>
        /// The highest nominal frequency the source allows (Hz).
        /// </summary>
        public double MaxFreqNom
        {
            get { return maxFreqNom; }
            set { maxFreqNom = value; RaisePropertyChanged("MaxFreqNom"); }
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
        /// Shows the test screen (prerequisites met).
        /// </summary>
        public bool ShowF47
        {
            get { return showF47; }
            set { showF47 = value; RaisePropertyChanged("ShowF47"); }
        }

        /// <summary>
        /// Test method 1 is chosen.
        /// </summary>
        public bool IsMethod1
        {
            get { return isMethod1; }
            set { isMethod1 = value; RaisePropertyChanged("IsMethod1"); RaisePropertyChanged("IsM1PhaseColumnVisible"); }
        }

        /// <summary>
        /// Test method 2 is chosen.
        /// </summary>
        public bool IsMethod2
        {
            get { return isMethod2; }
            set { isMethod2 = value; RaisePropertyChanged("IsMethod2"); RaisePropertyChanged("IsM2PhaseColumnVisible"); }
        }

        /// <summary>
        /// Test method 5 is chosen.
        /// </summary>
        public bool IsMethod5
        {
            get { return isMethod5; }
            set { isMethod5 = value; RaisePropertyChanged("IsMethod5"); }
        }

        /// <summary>
        /// Method 1 phases are chosen by hand.
        /// </summary>
        public bool IsM1PhaseSelectionCustom
        {
            get { return isM1PhaseSelectionCustom; }
            set { isM1PhaseSelectionCustom = value; RaisePropertyChanged("IsM1PhaseSelectionCustom"); RaisePropertyChanged("IsM1PhaseColumnVisible"); }
        }

        /// <summary>
        /// Method 2 phases are chosen by hand.
        /// </summary>
        public bool IsM2PhaseSelectionCustom
        {
            get { return isM2PhaseSelectionCustom; }
            set { isM2PhaseSelectionCustom = value; RaisePropertyChanged("IsM2PhaseSelectionCustom"); RaisePropertyChanged("IsM2PhaseColumnVisible"); }
        }

        /// <summary>
        /// Shows each row's method 1 phase: method 1 with Custom phases, where the run reads it.
        /// </summary>
        public bool IsM1PhaseColumnVisible
        {
            get { return isMethod1 && isM1PhaseSelectionCustom; }
        }

        /// <summary>
        /// Shows each row's method 2 phase: methods 2 to 4 with Custom phases, where the run reads it.
        /// </summary>
        public bool IsM2PhaseColumnVisible
        {
            get { return isMethod2 && isM2PhaseSelectionCustom; }
        }

        /// <summary>
        /// Shows the phase choice of edition 1.
        /// </summary>
        public bool IsEd1PhasesVisible
        {
            get { return isEd1PhasesVisible; }
            set { isEd1PhasesVisible = value; RaisePropertyChanged("IsEd1PhasesVisible"); }
        }

        /// <summary>
        /// Shows the phase choice of edition 2.
        /// </summary>
        public bool IsEd2PhasesVisible
        {
            get { return isEd2PhasesVisible; }
            set { isEd2PhasesVisible = value; RaisePropertyChanged("IsEd2PhasesVisible"); }
        }

        /// <summary>
        /// Enables the Start button.
        /// </summary>
        public bool EnableStart
        {
            get { return enableStart; }
            set { enableStart = value; RaisePropertyChanged("EnableStart"); }
        }

        /// <summary>
        /// Enables deleting test data rows.
        /// </summary>
        public bool EnableDelete
        {
            get { return enableDelete; }
            set { enableDelete = value; RaisePropertyChanged("EnableDelete"); }
        }

        /// <summary>
        /// Enables clearing the test data.
        /// </summary>
        public bool EnableClear
        {
            get { return enableClear; }
            set { enableClear = value; RaisePropertyChanged("EnableClear"); }
        }

        /// <summary>
        /// Enables the Abort button.
        /// </summary>
        public bool IsAbortAvailable
        {
            get { return isAbortAvailable; }
            set { isAbortAvailable = value; RaisePropertyChanged("IsAbortAvailable"); }
        }

        /// <summary>
        /// Enables the Pause/Resume button.
        /// </summary>
        public bool IsPauseAvailable
        {
            get { return isPauseAvailable; }
            set { isPauseAvailable = value; RaisePropertyChanged("IsPauseAvailable"); }
        }

        /// <summary>
        /// Measures the peak inrush current during the test.
        /// </summary>
        public bool IncludePeakCurent
        {
            get { return includePeakCurent; }
            set { includePeakCurent = value; RaisePropertyChanged("IncludePeakCurent"); }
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
        /// Starts the test.
        /// </summary>
        public RelayCommand<string> StartTestCommand
        {
            get { return startTestCommand; }
            set { startTestCommand = value; RaisePropertyChanged("StartTestCommand"); }
        }

        /// <summary>
        /// Aborts the test.
        /// </summary>
        public RelayCommand<string> AbortTestCommand
        {
            get { return abortTestCommand; }
            set { abortTestCommand = value; RaisePropertyChanged("AbortTestCommand"); }
        }

        /// <summary>
        /// Pauses the test, or resumes it.
        /// </summary>
        public RelayCommand<string> PauseResumeTestCommand
        {
            get { return pauseResumeTestCommand; }
            set { pauseResumeTestCommand = value; RaisePropertyChanged("PauseResumeTestCommand"); }
        }

        /// <summary>
        /// Opens a test file.
        /// </summary>
        public RelayCommand<string> OpenTestFileCommand
        {
            get { return openTestFileCommand; }
            set { openTestFileCommand = value; RaisePropertyChanged("OpenTestFileCommand"); }
        }

        /// <summary>
        /// Saves the test data to a file.
        /// </summary>
        public RelayCommand<string> SaveTestFileCommand
        {
            get { return saveTestFileCommand; }
            set { saveTestFileCommand = value; RaisePropertyChanged("SaveTestFileCommand"); }
        }

        /// <summary>
        /// Clears the test data.
        /// </summary>
        public RelayCommand<string> ClearTestDataCommand
        {
            get { return clearTestDataCommand; }
            set { clearTestDataCommand = value; RaisePropertyChanged("ClearTestDataCommand"); }
        }

        /// <summary>
        /// Shows the test report.
        /// </summary>
        public RelayCommand<string> PrintReportCommand
        {
            get { return printReportCommand; }
            set { printReportCommand = value; RaisePropertyChanged("PrintReportCommand"); }
        }

        /// <summary>
        /// Inserts a test data row below the given one.
        /// </summary>
        public RelayCommand<TestDataF47> InsertBelowCommand
        {
            get { return insertBelowCommand; }
            set { insertBelowCommand = value; RaisePropertyChanged("InsertBelowCommand"); }
        }

        /// <summary>
        /// Deletes the given test data row.
        /// </summary>
        public RelayCommand<TestDataF47> DeleteCommand
        {
            get { return deleteCommand; }
            set { deleteCommand = value; RaisePropertyChanged("DeleteCommand"); }
        }

    }
}
