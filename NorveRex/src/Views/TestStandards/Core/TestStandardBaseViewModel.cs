using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Media;
using NorveRex.PresentationEntities;
using NorveRex.Views.TestStandards.Entities;
using PowerSeries.Common.Entities;
using PowerSeries.Common.Enums;
using PowerSeries.Core.Mvvm;
using PowerSeries.Core.Mvvm.Extensions;
using PowerSeries.UiPlugin.Core;
using Telerik.Windows.Controls;

namespace NorveRex.Views.TestStandards.Core
{
    /// <summary>
    /// Common view model of the software-mode test standard screens (DO160, MIL704, MIL1399, ABD0100.1.8,
    /// ABD A350, AMD24, B787): revision, category and section selection, the step grid, the run options,
    /// the EUT measurements with their charts, and the report data.
    /// </summary>
    public class TestStandardBaseViewModel : ViewModelBase, IViewModel
    {
        /// <summary>
        /// Per-phase measurement values, index 0, 1 and 2 for phases A, B and C.
        /// </summary>
        public double[] voltRMS = new double[3];
        /// <summary>
        /// The RMS current of each phase (A), as last measured.
        /// </summary>
        public double[] currRMS = new double[3];
        /// <summary>
        /// The apparent power of each phase (VA), as last measured.
        /// </summary>
        public double[] appPower = new double[3];
        /// <summary>
        /// The peak inrush current of each phase (A), as last measured.
        /// </summary>
        public double[] inRushCurrent = new double[3];
        /// <summary>
        /// The power factor of each phase, as last measured.
        /// </summary>
        public double[] powerFactor = new double[3];
        /// <summary>
        /// The current distortion of each phase (%), as last measured.
        /// </summary>
        public double[] currentDistortion = new double[3];
        /// <summary>
        /// The voltage distortion of each phase (%), as last measured.
        /// </summary>
        public double[] voltageDistoration = new double[3];

        private ObservableCollectionEx<TestStandardRevision> revisions;
        private TestStandardRevision selectedTestStandardRevision;
        private TestEquipmentCategory equipmentCategory;
        private Mil704Do160AbdBoeing787TestSchema testSection;
        private Mil704Do160AbdBoeing787TestDataSchema selectedTestData;
        private bool isBusy;
        private bool isEnableButton = true;
        private bool isRunBtnEnable;
        private bool isTestRunning;
        private bool isPhaseBVisible;
        private bool isPhaseCVisible;
        private bool isFrequencyVisible = true;
        private bool isTestDataExpanded;
        private string testStatusText;
        private string estimatedTestTime;
        private double testTimeElapsed;
        private double frequency;
        private double selectedtestFrequency;
        private double totalVA;
        private double distortionLimit;
        private string limit1;
        private string limit2;
        private string eutObservations;
        private FontFamily digitalfont;
        private ObservableCollection<ChartItem<double, float>> chartVoltData;
        private ObservableCollection<ChartItem<double, float>> chartCurrentData;
        private OptionItem<Phase> selectedPhaseToPlotChartData;
        private OptionItem<Phase> selectedSpectrumPhase;
        private OptionItem<Phase> selectedHarmonicGraphPhase;
        private PhaseSpecificCurrentSpectrum selectedPhaseToCurrentSpectrum;
        private List<HarmnicsData> currentHarmnicsData;
        private List<HarmnicsData> voltageHarmnicsData;
        private ObservableCollection<EUTParameters> eutParametersCollections;
        private UserData userData;
        private RelayCommand<string> runTestCommand;
        private RelayCommand<string> abortTestCommand;
        private RelayCommand<string> showTestReportCommand;
        private RelayCommand<string> loadTestCommand;
        private RelayCommand<string> saveTestCommand;
        private RelayCommand<string> insertAboveCommand;
        private RelayCommand<string> insertBelowCommand;
        private RelayCommand<string> deleteCommand;
        private RelayCommand<string> clearCommand;
        private RelayCommand<string> updateMeasurmentCommand;
        private RelayCommand<string> measurementFromFileCommand;
        private RelayCommand<string> aquireFrequencyCommand;
        private RelayCommand<string> abortMeasurmentCommand;

        public TestStandardBaseViewModel()
        {
            Revisions = new ObservableCollectionEx<TestStandardRevision>();
            TestFrequencies = new ObservableCollection<double>();
            EUTParametersCollections = new ObservableCollection<EUTParameters>();
            EUTParamMeasurements = new ObservableCollection<EUTParamMeasurent>();
            PhaseSpecificChartData = new List<PhaseSpecificChartData>();
            PhaseSpecificCurrentSpectrum = new ObservableCollection<PhaseSpecificCurrentSpectrum>();
            ChartVoltData = new ObservableCollection<ChartItem<double, float>>();
            ChartCurrentData = new ObservableCollection<ChartItem<double, float>>();
            CurrentHarmonicGraphData = new ObservableCollectionEx<HarmonicGraph>();
            CurrentHarmnicsData = new List<HarmnicsData>();
            VoltageHarmnicsData = new List<HarmnicsData>();
            MeasTriggerOption = new MeasTriggerOption { Mode = TriggerMode.ACQON, DataPoints = TestStandardConstants.IX_ACQ_BUFFER_SIZE };
            TestReportDataSource = new TestReportDataSource();
            UserData = new UserData();
            AutoAcquireEutData = new OptionItem { Text = "Auto acquire EUT data", IsChecked = true };
            ShowBnCPhaseColumns = new OptionItem { Text = "Show phase B and C", IsChecked = true };

            Phases = CreatePhaseOptions();
            SpectrumPhases = CreatePhaseOptions();
            CurrGraph_Phases = CreatePhaseOptions();

            TriggerOptions = new ObservableCollectionEx<OptionItem<TestStandardTriggerOptions>>
            {
                new OptionItem<TestStandardTriggerOptions> { Text = "Trigger disabled", Value = TestStandardTriggerOptions.Disabled },
                new OptionItem<TestStandardTriggerOptions> { Text = "Trigger enabled", Value = TestStandardTriggerOptions.Enabled }
            };
            TestExceutionOptions = new ObservableCollectionEx<OptionItem<TestExceutionOption>>
            {
                new OptionItem<TestExceutionOption> { Text = "Entire test section", Value = TestExceutionOption.EntireTestSection, IsChecked = true },
                new OptionItem<TestExceutionOption> { Text = "Single step", Value = TestExceutionOption.SingleStep },
                new OptionItem<TestExceutionOption> { Text = "Repeat single step", Value = TestExceutionOption.RepeatSingleStep }
            };
        }

        private static ObservableCollectionEx<OptionItem<Phase>> CreatePhaseOptions()
        {
            return new ObservableCollectionEx<OptionItem<Phase>>
            {
                new OptionItem<Phase> { Text = "Phase A", Value = Phase.A, IsChecked = true },
                new OptionItem<Phase> { Text = "Phase B", Value = Phase.B },
                new OptionItem<Phase> { Text = "Phase C", Value = Phase.C }
            };
        }

        #region Test setup

        /// <summary>
        /// The revisions of the standard offered.
        /// </summary>
        public ObservableCollectionEx<TestStandardRevision> Revisions
        {
            get { return revisions; }
            set { revisions = value; RaisePropertyChanged("Revisions"); }
        }

        /// <summary>
        /// The revision chosen.
        /// </summary>
        public TestStandardRevision SelectedTestStandardRevision
        {
            get { return selectedTestStandardRevision; }
            set { selectedTestStandardRevision = value; RaisePropertyChanged("SelectedTestStandardRevision"); }
        }

        /// <summary>
        /// The checked equipment category; its TestData lists the test sections.
        /// </summary>
        public TestEquipmentCategory EquipmentCategory
        {
            get { return equipmentCategory; }
            set { equipmentCategory = value; RaisePropertyChanged("EquipmentCategory"); }
        }

        /// <summary>
        /// The test section chosen, with its steps.
        /// </summary>
        public Mil704Do160AbdBoeing787TestSchema TestSection
        {
            get { return testSection; }
            set { testSection = value; RaisePropertyChanged("TestSection"); }
        }

        /// <summary>
        /// The test step selected in the grid.
        /// </summary>
        public Mil704Do160AbdBoeing787TestDataSchema SelectedTestData
        {
            get { return selectedTestData; }
            set { selectedTestData = value; RaisePropertyChanged("SelectedTestData"); }
        }

        /// <summary>
        /// Columns of the step grid, handed over by the controller so that it can show or hide them.
        /// </summary>
        public GridViewColumnCollection TestDataGridColumns { get; set; }

        /// <summary>
        /// How the steps run (all, one, loop); the checked one is used.
        /// </summary>
        public ObservableCollectionEx<OptionItem<TestExceutionOption>> TestExceutionOptions { get; set; }

        /// <summary>
        /// The trigger output options; the checked one is used.
        /// </summary>
        public ObservableCollectionEx<OptionItem<TestStandardTriggerOptions>> TriggerOptions { get; set; }

        /// <summary>
        /// Shows the phase B and C columns of the test data grid.
        /// </summary>
        public OptionItem ShowBnCPhaseColumns { get; set; }

        /// <summary>
        /// Expands the test steps.
        /// </summary>
        public bool IsTestDataExpanded
        {
            get { return isTestDataExpanded; }
            set { isTestDataExpanded = value; RaisePropertyChanged("IsTestDataExpanded"); }
        }

        #endregion

        #region Run state

        /// <summary>
        /// True while the screen waits for the source.
        /// </summary>
        public bool IsBusy
        {
            get { return isBusy; }
            set { isBusy = value; RaisePropertyChanged("IsBusy"); }
        }

        /// <summary>
        /// Enables the measurement buttons.
        /// </summary>
        public bool IsEnableButton
        {
            get { return isEnableButton; }
            set { isEnableButton = value; RaisePropertyChanged("IsEnableButton"); }
        }

        /// <summary>
        /// Enables the Run button.
        /// </summary>
        public bool IsRunBtnEnable
        {
            get { return isRunBtnEnable; }
            set { isRunBtnEnable = value; RaisePropertyChanged("IsRunBtnEnable"); }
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
        /// The state of the test.
        /// </summary>
        public string TestStatusText
        {
            get { return testStatusText; }
            set { testStatusText = value; RaisePropertyChanged("TestStatusText"); }
        }

        /// <summary>
        /// Estimated run time of the selected steps as hh:mm:ss.
        /// </summary>
        public string EstimatedTestTime
        {
            get { return estimatedTestTime; }
            set { estimatedTestTime = value; RaisePropertyChanged("EstimatedTestTime"); }
        }

        /// <summary>
        /// Seconds since the run started.
        /// </summary>
        public double TestTimeElapsed
        {
            get { return testTimeElapsed; }
            set { testTimeElapsed = value; RaisePropertyChanged("TestTimeElapsed"); }
        }

        /// <summary>
        /// The font of the measurement readouts.
        /// </summary>
        public FontFamily Digitalfont
        {
            get { return digitalfont; }
            set { digitalfont = value; RaisePropertyChanged("Digitalfont"); }
        }

        #endregion

        #region EUT parameters

        /// <summary>
        /// Shows the phase B readouts.
        /// </summary>
        public bool IsPhaseBVisible
        {
            get { return isPhaseBVisible; }
            set { isPhaseBVisible = value; RaisePropertyChanged("IsPhaseBVisible"); }
        }

        /// <summary>
        /// Shows the phase C readouts.
        /// </summary>
        public bool IsPhaseCVisible
        {
            get { return isPhaseCVisible; }
            set { isPhaseCVisible = value; RaisePropertyChanged("IsPhaseCVisible"); }
        }

        /// <summary>
        /// Shows the frequency readout (not in DC).
        /// </summary>
        public bool IsFrequencyVisible
        {
            get { return isFrequencyVisible; }
            set { isFrequencyVisible = value; RaisePropertyChanged("IsFrequencyVisible"); }
        }

        /// <summary>
        /// Measured frequency of the source.
        /// </summary>
        public double Frequency
        {
            get { return frequency; }
            set { frequency = value; RaisePropertyChanged("Frequency"); }
        }

        /// <summary>
        /// The frequencies the measurements can be made at (Hz).
        /// </summary>
        public ObservableCollection<double> TestFrequencies { get; set; }

        /// <summary>
        /// Frequency the measurements are taken and saved for.
        /// </summary>
        public double SelectedtestFrequency
        {
            get { return selectedtestFrequency; }
            set { selectedtestFrequency = value; RaisePropertyChanged("SelectedtestFrequency"); }
        }

        /// <summary>
        /// The total apparent power of the phases (VA).
        /// </summary>
        public double TotalVA
        {
            get { return totalVA; }
            set { totalVA = value; RaisePropertyChanged("TotalVA"); }
        }

        /// <summary>
        /// Current distortion limit (%) taken from the revision's distortion-limit table.
        /// </summary>
        public double DistortionLimit
        {
            get { return distortionLimit; }
            set { distortionLimit = value; RaisePropertyChanged("DistortionLimit"); }
        }

        /// <summary>
        /// The first limit shown beside the measurements.
        /// </summary>
        public string Limit1
        {
            get { return limit1; }
            set { limit1 = value; RaisePropertyChanged("Limit1"); }
        }

        /// <summary>
        /// The second limit shown beside the measurements.
        /// </summary>
        public string Limit2
        {
            get { return limit2; }
            set { limit2 = value; RaisePropertyChanged("Limit2"); }
        }

        /// <summary>
        /// The measured parameters of the equipment under test.
        /// </summary>
        public ObservableCollection<EUTParameters> EUTParametersCollections
        {
            get { return eutParametersCollections; }
            set { eutParametersCollections = value; RaisePropertyChanged("EUTParametersCollections"); }
        }

        /// <summary>
        /// The measurements of the equipment under test, per phase.
        /// </summary>
        public ObservableCollection<EUTParamMeasurent> EUTParamMeasurements { get; set; }

        /// <summary>
        /// When checked, a finished run acquires waveforms, harmonics and scalar values by itself.
        /// </summary>
        public OptionItem AutoAcquireEutData { get; set; }

        /// <summary>
        /// The trigger settings of the waveform measurements.
        /// </summary>
        public MeasTriggerOption MeasTriggerOption { get; set; }

        /// <summary>
        /// The observations on the equipment under test, for the report.
        /// </summary>
        public string EUTObservations
        {
            get { return eutObservations; }
            set { eutObservations = value; RaisePropertyChanged("EUTObservations"); }
        }

        /// <summary>
        /// The user data of the report.
        /// </summary>
        public UserData UserData
        {
            get { return userData; }
            set { userData = value; RaisePropertyChanged("UserData"); }
        }

        #endregion

        #region Charts

        /// <summary>
        /// The phases whose waveform is plotted.
        /// </summary>
        public ObservableCollectionEx<OptionItem<Phase>> Phases { get; set; }

        /// <summary>
        /// The phases whose current spectrum can be shown.
        /// </summary>
        public ObservableCollectionEx<OptionItem<Phase>> SpectrumPhases { get; set; }

        /// <summary>
        /// The phases whose current harmonics graph can be shown.
        /// </summary>
        public ObservableCollectionEx<OptionItem<Phase>> CurrGraph_Phases { get; set; }

        /// <summary>
        /// Captured waveforms, one per phase. A List, not an observable collection: the controllers store
        /// it as is in TestStandardSoftwareMeasurementsData.WaveFormData (a List) when a test is saved, and
        /// the view shows the selected phase through ChartVoltData/ChartCurrentData.
        /// </summary>
        public List<PhaseSpecificChartData> PhaseSpecificChartData { get; set; }

        /// <summary>
        /// The voltage waveform plotted.
        /// </summary>
        public ObservableCollection<ChartItem<double, float>> ChartVoltData
        {
            get { return chartVoltData; }
            set { chartVoltData = value; RaisePropertyChanged("ChartVoltData"); }
        }

        /// <summary>
        /// The current waveform plotted.
        /// </summary>
        public ObservableCollection<ChartItem<double, float>> ChartCurrentData
        {
            get { return chartCurrentData; }
            set { chartCurrentData = value; RaisePropertyChanged("ChartCurrentData"); }
        }

        /// <summary>
        /// The phase whose waveforms are plotted.
        /// </summary>
        public OptionItem<Phase> SelectedPhaseToPlotChartData
        {
            get { return selectedPhaseToPlotChartData; }
            set { selectedPhaseToPlotChartData = value; RaisePropertyChanged("SelectedPhaseToPlotChartData"); }
        }

        /// <summary>
        /// The phase whose current spectrum is shown.
        /// </summary>
        public OptionItem<Phase> SelectedSpectrumPhase
        {
            get { return selectedSpectrumPhase; }
            set { selectedSpectrumPhase = value; RaisePropertyChanged("SelectedSpectrumPhase"); }
        }

        /// <summary>
        /// The phase whose current harmonics graph is shown.
        /// </summary>
        public OptionItem<Phase> SelectedHarmonicGraphPhase
        {
            get { return selectedHarmonicGraphPhase; }
            set { selectedHarmonicGraphPhase = value; RaisePropertyChanged("SelectedHarmonicGraphPhase"); }
        }

        /// <summary>
        /// The current spectrum of each phase.
        /// </summary>
        public ObservableCollection<PhaseSpecificCurrentSpectrum> PhaseSpecificCurrentSpectrum { get; set; }

        /// <summary>
        /// The current spectrum shown.
        /// </summary>
        public PhaseSpecificCurrentSpectrum SelectedPhaseToCurrentSpectrum
        {
            get { return selectedPhaseToCurrentSpectrum; }
            set { selectedPhaseToCurrentSpectrum = value; RaisePropertyChanged("SelectedPhaseToCurrentSpectrum"); }
        }

        /// <summary>
        /// The current harmonics shown.
        /// </summary>
        public List<HarmnicsData> CurrentHarmnicsData
        {
            get { return currentHarmnicsData; }
            set { currentHarmnicsData = value; RaisePropertyChanged("CurrentHarmnicsData"); }
        }

        /// <summary>
        /// The voltage harmonics shown.
        /// </summary>
        public List<HarmnicsData> VoltageHarmnicsData
        {
            get { return voltageHarmnicsData; }
            set { voltageHarmnicsData = value; RaisePropertyChanged("VoltageHarmnicsData"); }
        }

        /// <summary>
        /// Bars of the current harmonics graph of the selected phase.
        /// </summary>
        public ObservableCollectionEx<HarmonicGraph> CurrentHarmonicGraphData { get; set; }

        #endregion

        #region Report

        /// <summary>
        /// The data of the test report.
        /// </summary>
        public TestReportDataSource TestReportDataSource { get; set; }

        #endregion

        #region Commands

        /// <summary>
        /// Runs the chosen steps.
        /// </summary>
        public RelayCommand<string> RunTestCommand
        {
            get { return runTestCommand; }
            set { runTestCommand = value; RaisePropertyChanged("RunTestCommand"); }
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
        /// Shows the test report.
        /// </summary>
        public RelayCommand<string> ShowTestReportCommand
        {
            get { return showTestReportCommand; }
            set { showTestReportCommand = value; RaisePropertyChanged("ShowTestReportCommand"); }
        }

        /// <summary>
        /// Opens a test file.
        /// </summary>
        public RelayCommand<string> LoadTestCommand
        {
            get { return loadTestCommand; }
            set { loadTestCommand = value; RaisePropertyChanged("LoadTestCommand"); }
        }

        /// <summary>
        /// Saves the test steps to a file.
        /// </summary>
        public RelayCommand<string> SaveTestCommand
        {
            get { return saveTestCommand; }
            set { saveTestCommand = value; RaisePropertyChanged("SaveTestCommand"); }
        }

        /// <summary>
        /// Inserts a step above the selected one.
        /// </summary>
        public RelayCommand<string> InsertAboveCommand
        {
            get { return insertAboveCommand; }
            set { insertAboveCommand = value; RaisePropertyChanged("InsertAboveCommand"); }
        }

        /// <summary>
        /// Inserts a step below the selected one.
        /// </summary>
        public RelayCommand<string> InsertBelowCommand
        {
            get { return insertBelowCommand; }
            set { insertBelowCommand = value; RaisePropertyChanged("InsertBelowCommand"); }
        }

        /// <summary>
        /// Deletes the selected step.
        /// </summary>
        public RelayCommand<string> DeleteCommand
        {
            get { return deleteCommand; }
            set { deleteCommand = value; RaisePropertyChanged("DeleteCommand"); }
        }

        /// <summary>
        /// Clears the steps.
        /// </summary>
        public RelayCommand<string> ClearCommand
        {
            get { return clearCommand; }
            set { clearCommand = value; RaisePropertyChanged("ClearCommand"); }
        }

        /// <summary>
        /// Measures the equipment under test again.
        /// </summary>
        public RelayCommand<string> UpdateMeasurmentCommand
        {
            get { return updateMeasurmentCommand; }
            set { updateMeasurmentCommand = value; RaisePropertyChanged("UpdateMeasurmentCommand"); }
        }

        /// <summary>
        /// Loads measurements from a file.
        /// </summary>
        public RelayCommand<string> MeasurementFromFileCommand
        {
            get { return measurementFromFileCommand; }
            set { measurementFromFileCommand = value; RaisePropertyChanged("MeasurementFromFileCommand"); }
        }

        /// <summary>
        /// Measures at every test frequency.
        /// </summary>
        public RelayCommand<string> AquireFrequencyCommand
        {
            get { return aquireFrequencyCommand; }
            set { aquireFrequencyCommand = value; RaisePropertyChanged("AquireFrequencyCommand"); }
        }

        /// <summary>
        /// Aborts the measurement.
        /// </summary>
        public RelayCommand<string> AbortMeasurmentCommand
        {
            get { return abortMeasurmentCommand; }
            set { abortMeasurmentCommand = value; RaisePropertyChanged("AbortMeasurmentCommand"); }
        }

        #endregion
    }
}
