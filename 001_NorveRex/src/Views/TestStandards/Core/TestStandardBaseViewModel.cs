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
        public double[] currRMS = new double[3];
        public double[] appPower = new double[3];
        public double[] inRushCurrent = new double[3];
        public double[] powerFactor = new double[3];
        public double[] currentDistortion = new double[3];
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

        public ObservableCollectionEx<TestStandardRevision> Revisions
        {
            get { return revisions; }
            set { revisions = value; RaisePropertyChanged("Revisions"); }
        }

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

        public Mil704Do160AbdBoeing787TestSchema TestSection
        {
            get { return testSection; }
            set { testSection = value; RaisePropertyChanged("TestSection"); }
        }

        public Mil704Do160AbdBoeing787TestDataSchema SelectedTestData
        {
            get { return selectedTestData; }
            set { selectedTestData = value; RaisePropertyChanged("SelectedTestData"); }
        }

        /// <summary>
        /// Columns of the step grid, handed over by the controller so that it can show or hide them.
        /// </summary>
        public GridViewColumnCollection TestDataGridColumns { get; set; }

        public ObservableCollectionEx<OptionItem<TestExceutionOption>> TestExceutionOptions { get; set; }

        public ObservableCollectionEx<OptionItem<TestStandardTriggerOptions>> TriggerOptions { get; set; }

        public OptionItem ShowBnCPhaseColumns { get; set; }

        public bool IsTestDataExpanded
        {
            get { return isTestDataExpanded; }
            set { isTestDataExpanded = value; RaisePropertyChanged("IsTestDataExpanded"); }
        }

        #endregion

        #region Run state

        public bool IsBusy
        {
            get { return isBusy; }
            set { isBusy = value; RaisePropertyChanged("IsBusy"); }
        }

        public bool IsEnableButton
        {
            get { return isEnableButton; }
            set { isEnableButton = value; RaisePropertyChanged("IsEnableButton"); }
        }

        public bool IsRunBtnEnable
        {
            get { return isRunBtnEnable; }
            set { isRunBtnEnable = value; RaisePropertyChanged("IsRunBtnEnable"); }
        }

        public bool IsTestRunning
        {
            get { return isTestRunning; }
            set { isTestRunning = value; RaisePropertyChanged("IsTestRunning"); }
        }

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

        public FontFamily Digitalfont
        {
            get { return digitalfont; }
            set { digitalfont = value; RaisePropertyChanged("Digitalfont"); }
        }

        #endregion

        #region EUT parameters

        public bool IsPhaseBVisible
        {
            get { return isPhaseBVisible; }
            set { isPhaseBVisible = value; RaisePropertyChanged("IsPhaseBVisible"); }
        }

        public bool IsPhaseCVisible
        {
            get { return isPhaseCVisible; }
            set { isPhaseCVisible = value; RaisePropertyChanged("IsPhaseCVisible"); }
        }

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

        public ObservableCollection<double> TestFrequencies { get; set; }

        /// <summary>
        /// Frequency the measurements are taken and saved for.
        /// </summary>
        public double SelectedtestFrequency
        {
            get { return selectedtestFrequency; }
            set { selectedtestFrequency = value; RaisePropertyChanged("SelectedtestFrequency"); }
        }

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

        public string Limit1
        {
            get { return limit1; }
            set { limit1 = value; RaisePropertyChanged("Limit1"); }
        }

        public string Limit2
        {
            get { return limit2; }
            set { limit2 = value; RaisePropertyChanged("Limit2"); }
        }

        public ObservableCollection<EUTParameters> EUTParametersCollections
        {
            get { return eutParametersCollections; }
            set { eutParametersCollections = value; RaisePropertyChanged("EUTParametersCollections"); }
        }

        public ObservableCollection<EUTParamMeasurent> EUTParamMeasurements { get; set; }

        /// <summary>
        /// When checked, a finished run acquires waveforms, harmonics and scalar values by itself.
        /// </summary>
        public OptionItem AutoAcquireEutData { get; set; }

        public MeasTriggerOption MeasTriggerOption { get; set; }

        public string EUTObservations
        {
            get { return eutObservations; }
            set { eutObservations = value; RaisePropertyChanged("EUTObservations"); }
        }

        public UserData UserData
        {
            get { return userData; }
            set { userData = value; RaisePropertyChanged("UserData"); }
        }

        #endregion

        #region Charts

        public ObservableCollectionEx<OptionItem<Phase>> Phases { get; set; }

        public ObservableCollectionEx<OptionItem<Phase>> SpectrumPhases { get; set; }

        public ObservableCollectionEx<OptionItem<Phase>> CurrGraph_Phases { get; set; }

        /// <summary>
        /// Captured waveforms, one per phase. A List, not an observable collection: the controllers store
        /// it as is in TestStandardSoftwareMeasurementsData.WaveFormData (a List) when a test is saved, and
        /// the view shows the selected phase through ChartVoltData/ChartCurrentData.
        /// </summary>
        public List<PhaseSpecificChartData> PhaseSpecificChartData { get; set; }

        public ObservableCollection<ChartItem<double, float>> ChartVoltData
        {
            get { return chartVoltData; }
            set { chartVoltData = value; RaisePropertyChanged("ChartVoltData"); }
        }

        public ObservableCollection<ChartItem<double, float>> ChartCurrentData
        {
            get { return chartCurrentData; }
            set { chartCurrentData = value; RaisePropertyChanged("ChartCurrentData"); }
        }

        public OptionItem<Phase> SelectedPhaseToPlotChartData
        {
            get { return selectedPhaseToPlotChartData; }
            set { selectedPhaseToPlotChartData = value; RaisePropertyChanged("SelectedPhaseToPlotChartData"); }
        }

        public OptionItem<Phase> SelectedSpectrumPhase
        {
            get { return selectedSpectrumPhase; }
            set { selectedSpectrumPhase = value; RaisePropertyChanged("SelectedSpectrumPhase"); }
        }

        public OptionItem<Phase> SelectedHarmonicGraphPhase
        {
            get { return selectedHarmonicGraphPhase; }
            set { selectedHarmonicGraphPhase = value; RaisePropertyChanged("SelectedHarmonicGraphPhase"); }
        }

        public ObservableCollection<PhaseSpecificCurrentSpectrum> PhaseSpecificCurrentSpectrum { get; set; }

        public PhaseSpecificCurrentSpectrum SelectedPhaseToCurrentSpectrum
        {
            get { return selectedPhaseToCurrentSpectrum; }
            set { selectedPhaseToCurrentSpectrum = value; RaisePropertyChanged("SelectedPhaseToCurrentSpectrum"); }
        }

        public List<HarmnicsData> CurrentHarmnicsData
        {
            get { return currentHarmnicsData; }
            set { currentHarmnicsData = value; RaisePropertyChanged("CurrentHarmnicsData"); }
        }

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

        public TestReportDataSource TestReportDataSource { get; set; }

        #endregion

        #region Commands

        public RelayCommand<string> RunTestCommand
        {
            get { return runTestCommand; }
            set { runTestCommand = value; RaisePropertyChanged("RunTestCommand"); }
        }

        public RelayCommand<string> AbortTestCommand
        {
            get { return abortTestCommand; }
            set { abortTestCommand = value; RaisePropertyChanged("AbortTestCommand"); }
        }

        public RelayCommand<string> ShowTestReportCommand
        {
            get { return showTestReportCommand; }
            set { showTestReportCommand = value; RaisePropertyChanged("ShowTestReportCommand"); }
        }

        public RelayCommand<string> LoadTestCommand
        {
            get { return loadTestCommand; }
            set { loadTestCommand = value; RaisePropertyChanged("LoadTestCommand"); }
        }

        public RelayCommand<string> SaveTestCommand
        {
            get { return saveTestCommand; }
            set { saveTestCommand = value; RaisePropertyChanged("SaveTestCommand"); }
        }

        public RelayCommand<string> InsertAboveCommand
        {
            get { return insertAboveCommand; }
            set { insertAboveCommand = value; RaisePropertyChanged("InsertAboveCommand"); }
        }

        public RelayCommand<string> InsertBelowCommand
        {
            get { return insertBelowCommand; }
            set { insertBelowCommand = value; RaisePropertyChanged("InsertBelowCommand"); }
        }

        public RelayCommand<string> DeleteCommand
        {
            get { return deleteCommand; }
            set { deleteCommand = value; RaisePropertyChanged("DeleteCommand"); }
        }

        public RelayCommand<string> ClearCommand
        {
            get { return clearCommand; }
            set { clearCommand = value; RaisePropertyChanged("ClearCommand"); }
        }

        public RelayCommand<string> UpdateMeasurmentCommand
        {
            get { return updateMeasurmentCommand; }
            set { updateMeasurmentCommand = value; RaisePropertyChanged("UpdateMeasurmentCommand"); }
        }

        public RelayCommand<string> MeasurementFromFileCommand
        {
            get { return measurementFromFileCommand; }
            set { measurementFromFileCommand = value; RaisePropertyChanged("MeasurementFromFileCommand"); }
        }

        public RelayCommand<string> AquireFrequencyCommand
        {
            get { return aquireFrequencyCommand; }
            set { aquireFrequencyCommand = value; RaisePropertyChanged("AquireFrequencyCommand"); }
        }

        public RelayCommand<string> AbortMeasurmentCommand
        {
            get { return abortMeasurmentCommand; }
            set { abortMeasurmentCommand = value; RaisePropertyChanged("AbortMeasurmentCommand"); }
        }

        #endregion
    }
}
