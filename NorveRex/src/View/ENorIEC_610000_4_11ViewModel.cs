using System.Collections.ObjectModel;
using NorveRex.PresentationEntities;
using NorveRex.Views;
using PowerSeries.Core.Mvvm;
using PowerSeries.Core.Mvvm.Extensions;
using TestProgressItem = PowerSeries.PresentationEntities.TestProgressItem;

namespace NorveRex.View
{
    /// <summary>
    /// View model of the EN/IEC 61000-4-11 screen: dips and short interruptions or voltage variations,
    /// the edition and the phases, the test table, the run state and progress, and the report data.
    /// </summary>
    public class ENorIEC_610000_4_11ViewModel : ViewModelBase
    {
        private string textProgress;
        private string testStatus;
        private string testProgressHeading;
        private string pauseResumeText;
        private string testFileName;
        private string operatorObservations;
        private string fstcolmn;
        private string secColmn;
        private string trdColmn;
        private string forthColmn;
        private double voltage;
        private double frequency;
        private bool isTestRunning;
        private bool enableStart;
        private bool enableDelete;
        private bool enableClear;
        private bool isPauseAvailable;
        private UserData userData;
        private RelayCommand<string> startTestCommand;
        private RelayCommand<string> abortTestCommand;
        private RelayCommand<string> pauseResumeTestCommand;
        private RelayCommand<string> openTestFileCommand;
        private RelayCommand<string> saveTestFileCommand;
        private RelayCommand<string> clearTestDataCommand;
        private RelayCommand<string> printReportCommand;
        private RelayCommand<TestData61000411> insertBelowCommand;
        private RelayCommand<TestData61000411> deleteCommand;

        public ENorIEC_610000_4_11ViewModel()
        {
            TestMode = new ObservableCollectionEx<OptionItem<IEC411TestMode>>
            {
                new OptionItem<IEC411TestMode> { Text = "Voltage Dips, Short Interruptions", Value = IEC411TestMode.DipsInterruption, IsChecked = true },
                new OptionItem<IEC411TestMode> { Text = "Voltage Variations", Value = IEC411TestMode.Variations }
            };
            StandardRevision = new ObservableCollectionEx<OptionItem<IEC411TestRevision>>
            {
                new OptionItem<IEC411TestRevision> { Text = "Edition 1", Value = IEC411TestRevision.Ed1 },
                new OptionItem<IEC411TestRevision> { Text = "Edition 2", Value = IEC411TestRevision.Ed2, IsChecked = true }
            };
            Phases = new ObservableCollectionEx<OptionItem<IEC411PhaseSelection>>
            {
                new OptionItem<IEC411PhaseSelection> { Text = "A", Value = IEC411PhaseSelection.A, IsChecked = true },
                new OptionItem<IEC411PhaseSelection> { Text = "B", Value = IEC411PhaseSelection.B },
                new OptionItem<IEC411PhaseSelection> { Text = "C", Value = IEC411PhaseSelection.C },
                new OptionItem<IEC411PhaseSelection> { Text = "All", Value = IEC411PhaseSelection.All }
            };
            // The dips of the EN/IEC 61000-4-11 class 2 and 3 test levels at 50 Hz.
            TestDataCollections = new ObservableCollectionEx<TestData61000411>
            {
                new TestData61000411 { IsSelected = true, DipToUnom = 0, Cycle = 0.5, StartPhase = 0, Repeat = 3, Gap = 10, Delay = 10 },
                new TestData61000411 { IsSelected = true, DipToUnom = 0, Cycle = 1, StartPhase = 0, Repeat = 3, Gap = 10, Delay = 10 },
                new TestData61000411 { IsSelected = true, DipToUnom = 70, Cycle = 25, StartPhase = 0, Repeat = 3, Gap = 10, Delay = 10 },
                new TestData61000411 { IsSelected = true, DipToUnom = 0, Cycle = 250, StartPhase = 0, Repeat = 3, Gap = 10, Delay = 10 }
            };
            Fstcolmn = "Dip to % Unom";
            SecColmn = "Cycles";
            TrdColmn = "Start Phase";
            ForthColmn = "Gap(s)";
            PauseResumeText = "Pause";
            EnableStart = true;
            EnableDelete = true;
            EnableClear = true;
            IsPauseAvailable = true;
            UserData = new UserData();
            ReportModel = new F47ReportModel();
            TestProgressMessageLogs = new ObservableCollection<TestProgressItem>();
        }

        /// <summary>
        /// The tests (dips/interruptions or variations); the checked one runs.
        /// </summary>
        public ObservableCollectionEx<OptionItem<IEC411TestMode>> TestMode { get; private set; }

        /// <summary>
        /// The editions of the standard; the checked one is used.
        /// </summary>
        public ObservableCollectionEx<OptionItem<IEC411TestRevision>> StandardRevision { get; private set; }

        /// <summary>
        /// The phases tested; the checked one is used.
        /// </summary>
        public ObservableCollectionEx<OptionItem<IEC411PhaseSelection>> Phases { get; private set; }

        /// <summary>
        /// The dips (or variations: fall, hold and rise times in the Cycle, StartPhase and Gap columns)
        /// of the test, run in order.
        /// </summary>
        public ObservableCollectionEx<TestData61000411> TestDataCollections { get; private set; }

        /// <summary>
        /// The messages of the running test.
        /// </summary>
        public ObservableCollection<TestProgressItem> TestProgressMessageLogs { get; private set; }

        /// <summary>
        /// Report data; the 4-11 report has the layout of the SEMI F47 report it shares its tests with.
        /// </summary>
        public F47ReportModel ReportModel { get; private set; }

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
        /// The nominal voltage (V).
        /// </summary>
        public double Voltage
        {
            get { return voltage; }
            set { voltage = value; RaisePropertyChanged("Voltage"); }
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
        /// True while the test runs.
        /// </summary>
        public bool IsTestRunning
        {
            get { return isTestRunning; }
            set { isTestRunning = value; RaisePropertyChanged("IsTestRunning"); }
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
        /// Enables the Pause/Resume button.
        /// </summary>
        public bool IsPauseAvailable
        {
            get { return isPauseAvailable; }
            set { isPauseAvailable = value; RaisePropertyChanged("IsPauseAvailable"); }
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
        public RelayCommand<TestData61000411> InsertBelowCommand
        {
            get { return insertBelowCommand; }
            set { insertBelowCommand = value; RaisePropertyChanged("InsertBelowCommand"); }
        }

        /// <summary>
        /// Deletes the given test data row.
        /// </summary>
        public RelayCommand<TestData61000411> DeleteCommand
        {
            get { return deleteCommand; }
            set { deleteCommand = value; RaisePropertyChanged("DeleteCommand"); }
        }
    }
}
