using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Xml.Serialization;
using Unity;
using Microsoft.Win32;
using NorveRex.Controller;
using NorveRex.PresentationEntities;
using NorveRex.PresentationEntities.Enums;
using NorveRex.Views.TestStandards.Core;
using NorveRex.Views.TestStandards.DO160.Software.Report;
using NorveRex.Views.TestStandards.DO160.Software.Revisions;
using NorveRex.Views.TestStandards.Entities;
using NorveRex.Views.TestStandards.MIL704.Software;
using PowerSeries.Common.Entities;
using PowerSeries.Communication.Contracts.Exceptions;
using PowerSeries.Core.Mvvm;
using PowerSeries.Core.Mvvm.Extensions;
using PowerSeries.Core.Mvvm.Helpers;
using PowerSeries.Core.Mvvm.Messanger;
using PowerSeries.Services;
using PowerSeries.UiPlugin.Core;
using Telerik.Reporting;
using Telerik.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using Logger = PowerSeries.Common.Logging.Logger;
using SaveFileDialog = Microsoft.Win32.SaveFileDialog;
using VoltageMode = PowerSeries.Common.Enums.VoltageMode;
using TestStandardTriggerOptions = PowerSeries.Common.Enums.TestStandardTriggerOptions;
using TestExceutionOption = PowerSeries.Common.Enums.TestExceutionOption;

namespace NorveRex.Views.TestStandards.DO160.Software
{
    /// <summary>
    /// Only one instance exists: the static constructor creates it and exposes it as Instance.
    /// Because the view, view model and application controller are static, every caller of this
    /// controller works on the same screen state.
    /// </summary>
    public class Do160SoftwareViewController : IViewController
    {
       /// <summary>
       /// Built once in the static constructor. The handlers here reach grids, tabs and chart
       /// panels through it, and the image captures render its panels directly.
       /// </summary>
       private static readonly Do160SoftwareView _view;
        /// <summary>
        /// Each run command creates a new timer with a 1000 ms interval and attaches
        /// testTimer_Elapsed. RunTransient stops and starts it around every step, and RunTest and
        /// AbortTest stop it at the end.
        /// </summary>
        private System.Timers.Timer testTimer;
        /// <summary>
        /// Shared by the view's DataContext, the common controller and every handler here, so a
        /// property change made by any of them raises _viewModel_PropertyChanged.
        /// </summary>
        private static readonly Do160SoftwareViewModel _viewModel;
        /// <summary>
        /// Resolved from the Unity container by its registration name. It is used for status-bar
        /// text, the output relay, the FM status suspend and restart calls, and the busy
        /// notification of the steady-state view.
        /// </summary>
        private static ApplicationController controller;
        /// <summary>
        /// Every device command and query in this class goes through this one service. Reads return
        /// an object whose IsOperationSuccessful flag and DeviceValue text the callers check or
        /// parse.
        /// </summary>
        private readonly DeviceCommunicationService communicationService;
        private Do160TestReport Do160TestReport;
        /// <summary>
        /// OnConfirmationWindowClosed sets this when the user answers No to closing the output
        /// relay. RunTestCommandHandler checks it after the prompt, resets it to false and returns
        /// without starting a run.
        /// </summary>
        private bool bDontSwitchOnRelay = false;

        /// <summary>
        /// One array per phase, each sized in the constructor to the common controller's MAX_HARMS.
        /// </summary>
        private double[] ArrPhaseACurrent;
        private double[] ArrPhaseBCurrent;
        private double[] ArrPhaseCCurrent;
 
        /// <summary>
        /// Holds the result of the latest Write. Each write replaces it, so only the outcome of the
        /// last command is kept.
        /// </summary>
        SimpleOperationResult writeOperationResult = null;
        /// <summary>
        /// Built over the same view model in the constructor. It handles list programming, step
        /// building, time estimates, waveform downloads, the harmonic display and the
        /// chart-to-image rendering used here.
        /// </summary>
        private readonly TestStandardCommonController testStandardCommonController;
        /// <summary>
        /// AcquireEUTData fills this with one captured waveform image per measured phase, tagged
        /// PhaseNo 0, 1 or 2. ShowTestReport finds each phase's image by that tag.
        /// </summary>
        private ObservableCollection<WaveformImage> WaveformImagePhase;
        /// <summary>
        /// Same as WaveformImagePhase but for the harmonic current graph; it is cleared and
        /// refilled on every acquisition.
        /// </summary>
        private ObservableCollection<WaveformImage> CurrGraphImagePhase;
        /// <summary>
        /// Becomes true after the first waveform download, made when the view loads on a live
        /// device. Later loads skip the download, and a revision change repeats it only once this
        /// is true.
        /// </summary>
        private bool bWaveformsLoaded = false;

        public static readonly Do160SoftwareViewController Instance;
        /// <summary>
        /// Set when a test-data cell edit changes its text. A save, or either answer to the save
        /// prompt, clears it; while it is true, switching test sections asks whether to save.
        /// </summary>
        public bool bTestParametersEdited = false;

        /// <summary>
        /// Seconds one transient step takes: the sum of its dwell times multiplied by its loop
        /// count. RunTransient sleeps for this long after starting the list.
        /// </summary>
        private double totalDwellTime;
        /// <summary>
        /// The step RunTransient is executing. In multi-step runs, testTimer_Elapsed reads its
        /// StartStepNo to highlight the matching grid row.
        /// </summary>
        private TransientStepScpiCommand currentStep;
        /// <summary>
        /// Measures time within the current dwell in single-step runs. It restarts each time the
        /// timer moves dwellIndex to the next dwell.
        /// </summary>
        private Stopwatch stepTimeWatch;

        private double currentDwell;
        /// <summary>
        /// Dwell times of the current step in list order. RunTransient clears and refills it for
        /// every step, and the timer reads it.
        /// </summary>
        private ObservableCollection<double> dwellTimeList;
        /// <summary>
        /// Supplies the default rows for a test section whose TestData is still empty when the
        /// section is selected.
        /// </summary>
        private PowerSeries.Common.IniFileProviderForMil704Do160AbdBoeing787Test testDataProvider = new PowerSeries.Common.IniFileProviderForMil704Do160AbdBoeing787Test();
       
        /// <summary>
        /// Grid row the timer highlights in single-step runs. RunTransient sets it to the step's
        /// StartStepNo, and the timer advances it as each dwell ends.
        /// </summary>
        private int dwellIndex;

        /// <summary>
        /// Runs once before first use, and the order of its steps matters. The view model must
        /// exist before it becomes the view's DataContext. The grid's column collection is handed
        /// to the view model, so column visibility set there changes the live grid. Instance is
        /// built last because its constructor subscribes to events on _view and _viewModel.
        /// </summary>
        static Do160SoftwareViewController()
        {
            // Resolved by registration name, so the static members and the instance share this one
            // application controller.
            controller = PresentationEntities.DeviceContext.Instance.UnityContainer.Resolve(typeof(ApplicationController), "ApplicationController") as ApplicationController;
            _viewModel = new Do160SoftwareViewModel();
            _view = new Do160SoftwareView();
            // Starting with an empty collection lets the instance constructor see Count == 0 and
            // load the revisions exactly once.
            _viewModel.Revisions = new ObservableCollectionEx<TestStandardRevision>();
            _view.DataContext = _viewModel;
            _viewModel.TestDataGridColumns = _view.TestSetup.TestDataGrid.Columns;
            Instance = new Do160SoftwareViewController();
        }

        private Do160SoftwareViewController()
        {
            // Created first because the MAX_HARMS value read just below comes from it.
            testStandardCommonController = new TestStandardCommonController(_viewModel);
            bTestParametersEdited = false;

            _view.TestSetup.testSectionGrid.SelectionChanged += testSectionGrid_SelectionChanged;
            _view.TestSetup.testSectionGrid.Loaded += testSectionGrid_Loaded;
            ArrPhaseACurrent = new double[testStandardCommonController.MAX_HARMS];
            ArrPhaseBCurrent = new double[testStandardCommonController.MAX_HARMS];
            ArrPhaseCCurrent = new double[testStandardCommonController.MAX_HARMS];
            communicationService = PresentationEntities.DeviceContext.Instance.UnityContainer.Resolve(typeof(DeviceCommunicationService), "DeviceCommunicationService") as DeviceCommunicationService;
            // Each command passes its string parameter through; none of the handlers here reads
            // it.
            _viewModel.RunTestCommand = new RelayCommand<string>((commandParamter) => RunTestCommandHandler(commandParamter));
            _viewModel.AbortTestCommand = new RelayCommand<string>((commandParamter) => AbortTestCommandHandler(commandParamter));
            _viewModel.ShowTestReportCommand = new RelayCommand<string>((commandParamter) => ShowTestReportCommandHandler(commandParamter));
            _viewModel.LoadTestCommand = new RelayCommand<string>((commandParamter) => LoadTestCommandHandler(commandParamter));
            _viewModel.SaveTestCommand = new RelayCommand<string>((commandParamter) => SaveTestCommandHandler(commandParamter));
            _viewModel.InsertAboveCommand = new RelayCommand<string>((commandParamter) => InsertAboveCommandHandler(commandParamter));
            _viewModel.InsertBelowCommand = new RelayCommand<string>((commandParamter) => InsertBelowCommandHandler(commandParamter));
            _viewModel.DeleteCommand = new RelayCommand<string>((commandParamter) => DeleteCommandHandler(commandParamter));

            // Cell edits are watched so that a real change to a value marks the test list as
            // edited.
            _view.TestSetup.TestDataGrid.CellEditEnded += TestDataGrid_CellEditEnded;

            // The changing event runs before the selection moves, so the save prompt is raised
            // while the edited section is still TestSection.
            _view.TestSetup.testSectionGrid.SelectionChanging += testSectionGrid_SelectionChanging;
            // Steady-state mode changes made elsewhere reach this screen as messages. This keeps
            // the grid columns and the equipment category behaviour in step with the source
            // configuration.
            Messenger.Default.Register<SteadyStateVoltageModeMessage>(this, voltageModes_Selected);
            Messenger.Default.Register<PhaseModeMessage>(this, phaseModes_Selected);
            Messenger.Default.Register<SteadyStateVoltageRangeModeMessage>(this, voltageRangeModes_Selected);

            // Subscribed before LoadRevisions runs, so selecting the last revision there already
            // triggers the revision branch of _viewModel_PropertyChanged, which loads that
            // revision's content and checks its first equipment category.
            _viewModel.PropertyChanged += _viewModel_PropertyChanged;
            // The static constructor leaves Revisions empty, so for the one instance this branch
            // loads the revisions and subscribes once.
            if (_viewModel.Revisions.Count == 0)
            {
                LoadRevisions();
                // The item handler is attached only after loading. The revision chosen inside
                // LoadRevisions is therefore selected by its direct assignment there, not through
                // this handler.
                _viewModel.Revisions.ItemPropertyChanged += Revisions_ItemPropertyChanged;
            }

          
            _viewModel.ShowBnCPhaseColumns.PropertyChanged += ShowBnCPhaseColumns_PropertyChanged;
            // Loads the font families packaged under resources in the application's own assembly.
            // The first one becomes Digitalfont, or null when none are found.
            var fontFamilies = System.Windows.Media.Fonts.GetFontFamilies(new Uri("pack://application:,,,/"), "./resources/");
            _viewModel.Digitalfont = fontFamilies.FirstOrDefault();
            _viewModel.TriggerOptions.ItemPropertyChanged += TriggerOptions_ItemPropertyChanged;
            _view.Loaded += _view_Loaded;
            _viewModel.ClearCommand = new RelayCommand<string>((commandParamter) => ClearInrushCurrent(commandParamter));
            // The measurement commands work as follows: update runs AcquireEUTData in the
            // background, from-file reads the saved XML for the selected frequency,
            // acquire-frequency sweeps the test frequencies, and abort reuses the test abort path.
            _viewModel.UpdateMeasurmentCommand = new RelayCommand<string>((commandParameter) => OnUpdateMeasurement(commandParameter));
            _viewModel.MeasurementFromFileCommand = new RelayCommand<string>((commandParameter) => OnMeasurmentFromFile(commandParameter));
            _viewModel.AquireFrequencyCommand = new RelayCommand<string>((commandParameter) => OnAcquireDataForAllFrequency(commandParameter));

            _viewModel.AbortMeasurmentCommand = new RelayCommand<string>((commandParameter) => OnAbortMeasurment(commandParameter));

            // These collections and a first placeholder step are created before any run, so the
            // timer and the report code have objects to read even before a test has been started.
            WaveformImagePhase = new ObservableCollection<WaveformImage>();
            CurrGraphImagePhase = new ObservableCollection<WaveformImage>();
            currentStep = new TransientStepScpiCommand();
            stepTimeWatch = new Stopwatch();
            dwellTimeList = new ObservableCollection<double>();

        }

        /// <summary>
        /// Replaced at the start of each run and each measurement update, and cancelled by the
        /// abort command. RunTest, RunTransient, the trigger-state wait loops, AcquireEUTData and
        /// UpdateMeasurement all poll this field, so one cancel stops whichever of them is running.
        /// </summary>
        CancellationTokenSource runTestTaskCancellationTokenSource = new CancellationTokenSource();
        /// <summary>
        /// A fresh source is created for each abort task.
        /// </summary>
        CancellationTokenSource abortTaskCancellationTokenSource = new CancellationTokenSource();
        /// <summary>
        /// Before another test section is selected, this scrolls the current row into view and, if
        /// the rows were edited, asks whether to save them.
        /// </summary>
        private void testSectionGrid_SelectionChanging(object sender, SelectionChangingEventArgs e)
        {
           
            if (_view.TestSetup.TestDataGrid.SelectedItem != null)
            {
                _view.TestSetup.TestDataGrid.ScrollIntoView(_view.TestSetup.TestDataGrid.SelectedItem);
            }

            if (bTestParametersEdited)
            {
                PromptUserToSaveTestList();
          
            }
        }

    

        /// <summary>
        /// Shows a Yes/No confirmation owned by the main window. OnTestSaveConfirmationWindowClosed
        /// handles the answer and opens the save dialog on Yes.
        /// </summary>
        public void PromptUserToSaveTestList()
        {
            string sMessage = "You made changes to test parameters\nWould you like to save these changes?";
            Telerik.Windows.Controls.DialogParameters confirmParameters = new Telerik.Windows.Controls.DialogParameters
            {
                Content = sMessage,
                OkButtonContent = "Yes",
                CancelButtonContent = "No"
            };
            confirmParameters.Closed += OnTestSaveConfirmationWindowClosed;
            confirmParameters.Owner = Application.Current.MainWindow;
            RadWindow.Confirm(confirmParameters);

        }

        /// <summary>
        /// Marks the list as edited only when both old and new values exist and their text differs.
        /// Re-entering the same value, or editing a cell that had no value, leaves the flag
        /// unchanged.
        /// </summary>
        private void TestDataGrid_CellEditEnded(object sender, GridViewCellEditEndedEventArgs e)
        {
            if (e != null && e.NewData != null && e.OldData != null)
            {
                if (e.NewData.ToString() != e.OldData.ToString())
                {
                    bTestParametersEdited = true;
                }
            }

        }
        /// <summary>
        /// On Yes, the save dialog opens through SaveTestCommandHandler. Either answer clears the
        /// flag, so the same edits are not prompted for again even if the save dialog is cancelled.
        /// </summary>
        private void OnTestSaveConfirmationWindowClosed(object sender, WindowClosedEventArgs e)
        {

            if (e.DialogResult.GetValueOrDefault())
            {
                SaveTestCommandHandler(null);
                bTestParametersEdited = false;
            }
            else
            {
                bTestParametersEdited = false;
            }
        }
        
        /// <summary>
        /// Applies the current steady-state voltage mode, voltage range mode and phase mode to the
        /// equipment categories and grid columns, and checks the first trigger option. Outside DC,
        /// it also loads the frequency list and sets the source to the selected test frequency.
        /// </summary>
        public void Initialize()
        {
            testStandardCommonController.ChangeEquipmentCategoryBehaviourOnChangeOfVoltageMode(PresentationEntities.DeviceContext.Instance.SteadyState.VoltageMode);
            testStandardCommonController.ChangeEquipmentCategoryBehaviourOnChangeOfVoltageRangeMode(PresentationEntities.DeviceContext.Instance.SteadyState.VoltageRangeMode);
            testStandardCommonController.SetTestDataGridColumnsVisibility(PresentationEntities.DeviceContext.Instance.SteadyState.PhaseMode, PresentationEntities.DeviceContext.Instance.SteadyState.VoltageMode);

            // Checking the first trigger option lets TriggerOptions_ItemPropertyChanged set the
            // visibility of the trigger-pulse column to match.
            _viewModel.TriggerOptions.FirstOrDefault().IsChecked = true;

            if (PresentationEntities.DeviceContext.Instance.SteadyState.VoltageMode.Value !=
                VoltageMode.Dc)
            {
                _viewModel.LoadFrequencies();
                // The frequency is formatted with the invariant culture, so 400 is sent as freq
                // 400 whatever the machine's decimal separator is.
                writeOperationResult = communicationService.Write("freq " +_viewModel.SelectedtestFrequency.ToString(CultureInfo.InvariantCulture));
            }
        }
        /// <summary>
        /// Only a revision that is checked after its change becomes SelectedTestStandardRevision;
        /// changes on unchecked revisions are ignored.
        /// </summary>
        void Revisions_ItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (sender is TestStandardRevision)
            {
                TestStandardRevision testStandardRevision = sender as TestStandardRevision;
                if (testStandardRevision.IsChecked)
                {
                    _viewModel.SelectedTestStandardRevision = testStandardRevision;
                }
            }
        }

        /// <summary>
        /// Whenever the checked trigger option changes, Disabled hides the IsTriggerPulseApplicable
        /// column and any other value shows it.
        /// </summary>
        void TriggerOptions_ItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (sender is OptionItem<TestStandardTriggerOptions>)
            {
                OptionItem<TestStandardTriggerOptions> triggerOptionItem = sender as OptionItem<TestStandardTriggerOptions>;
                if (triggerOptionItem.IsChecked)
                {
                    if (triggerOptionItem.Value == TestStandardTriggerOptions.Disabled)
                    {
                        _viewModel.TestDataGridColumns["IsTriggerPulseApplicable"].IsVisible = false;
                    }
                    else
                    {
                        _viewModel.TestDataGridColumns["IsTriggerPulseApplicable"].IsVisible = true;
                    }
                }

            }
        }

        /// <summary>
        /// Sets which phases the current graph offers, based on the steady-state phase mode. Split
        /// enables A and C, three-phase enables all three, and any other mode enables only A; A is
        /// checked in every case. The frequency field is shown only for the AC and Ext voltage
        /// modes.
        /// </summary>
        void _view_Loaded(object sender, RoutedEventArgs e)
        {

            if (PresentationEntities.DeviceContext.Instance.SteadyState.PhaseMode.Value ==
                   PowerSeries.Common.Enums.PhaseMode.Split)
            {
                _viewModel.CurrGraph_Phases[0].IsEnabled = true;
                _viewModel.CurrGraph_Phases[1].IsEnabled = false;
                _viewModel.CurrGraph_Phases[2].IsEnabled = true;
                _viewModel.CurrGraph_Phases[0].IsChecked = true;

                _viewModel.IsPhaseBVisible = false;
                _viewModel.IsPhaseCVisible = true;
            }
            else if (PresentationEntities.DeviceContext.Instance.SteadyState.PhaseMode.Value ==
                     PowerSeries.Common.Enums.PhaseMode.Three)
            {
                _viewModel.CurrGraph_Phases[0].IsEnabled = true;
                _viewModel.CurrGraph_Phases[1].IsEnabled = true;
                _viewModel.CurrGraph_Phases[2].IsEnabled = true;
                _viewModel.CurrGraph_Phases[0].IsChecked = true;

                _viewModel.IsPhaseBVisible = true;
                _viewModel.IsPhaseCVisible = true;
            }
            else
            {
                _viewModel.CurrGraph_Phases[0].IsEnabled = true;
                _viewModel.CurrGraph_Phases[1].IsEnabled = false;
                _viewModel.CurrGraph_Phases[2].IsEnabled = false;
                _viewModel.CurrGraph_Phases[0].IsChecked = true;
                _viewModel.IsPhaseBVisible = false;
                _viewModel.IsPhaseCVisible = false;
            }


            if (PresentationEntities.DeviceContext.Instance.SteadyState.VoltageMode.Value ==
                VoltageMode.Ac || PresentationEntities.DeviceContext.Instance.SteadyState.VoltageMode.Value ==
                VoltageMode.Ext)
            {
                _viewModel.IsFrequencyVisible = true;
            }
            else
            {
                _viewModel.IsFrequencyVisible = false;
            }

            // The revision's waveform list goes to the device only when it is live, and only on
            // the first load. After that, the revision-change handler resends it.
            if (PresentationEntities.DeviceContext.Instance.DeviceConnectionStatus.ConnectionStatus ==
                                            DeviceConnectionStatusMode.Live && !bWaveformsLoaded)
            {
                testStandardCommonController.DownloadWaveformsToDevice(_viewModel.SelectedTestStandardRevision.WaveformsListFileName);
                bWaveformsLoaded = true;
            }

        }
        /// <summary>
        /// Adds one second to the elapsed test time on each tick.
        /// </summary>
        void testTimer_Tick(object sender, EventArgs e)
        {
            _viewModel.TestTimeElapsed = _viewModel.TestTimeElapsed + 1;
        }

        /// <summary>
        /// Only IsChecked changes matter here; the B and C phase columns of the test-data grid are
        /// shown or hidden to match.
        /// </summary>
        void ShowBnCPhaseColumns_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsChecked")
            {
                if (_viewModel.ShowBnCPhaseColumns.IsChecked)
                {
                    testStandardCommonController.SetVisibilityofPhaseBandCColumnsOfTestDataGrid(true);
                }
                else
                {
                    testStandardCommonController.SetVisibilityofPhaseBandCColumnsOfTestDataGrid(false);
                }
            }
        }
        /// <summary>
        /// Refreshes the grid columns for the new phase mode, using the voltage mode from the
        /// device context, and reapplies the current voltage range mode to the equipment
        /// categories.
        /// </summary>
        private void phaseModes_Selected(PhaseModeMessage message)
        {
            if (message != null)
            {
                testStandardCommonController.SetTestDataGridColumnsVisibility(message.PhaseMode, PresentationEntities.DeviceContext.Instance.SteadyState.VoltageMode);
                testStandardCommonController.ChangeEquipmentCategoryBehaviourOnChangeOfVoltageRangeMode(PresentationEntities.DeviceContext.Instance.SteadyState.VoltageRangeMode);
            }
        }

        /// <summary>
        /// Applies a new voltage range mode to the equipment category behaviour.
        /// </summary>
        private void voltageRangeModes_Selected(SteadyStateVoltageRangeModeMessage message)
        {
            if (message != null)
            {
                testStandardCommonController.ChangeEquipmentCategoryBehaviourOnChangeOfVoltageRangeMode(message.VoltageRangeMode);

            }
        }

        /// <summary>
        /// Reacts to view-model property changes by name. The chart, spectrum and harmonic branches
        /// run their work through Dispatcher.Invoke, so it happens on the UI thread whichever
        /// thread raised the change.
        /// </summary>
        void _viewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {

            // A newly selected revision loads its content on first use, while it has no equipment
            // categories yet. It then ends with only its first category checked and all others
            // unchecked, and EquipmentCategories_ItemPropertyChanged turns that check into the
            // view model's EquipmentCategory.
            if (e.PropertyName == "SelectedTestStandardRevision")
            {
                if (_viewModel.SelectedTestStandardRevision != null)
                {

                    if (_viewModel.SelectedTestStandardRevision.EquipmentCategories.Count == 0)
                    {
                        _viewModel.SelectedTestStandardRevision.LoadTestStandardContent();
                    }
                    _viewModel.SelectedTestStandardRevision.EquipmentCategories.ItemPropertyChanged += EquipmentCategories_ItemPropertyChanged;

                    _viewModel.SelectedTestStandardRevision.EquipmentCategories[0].IsChecked = true;
                    _viewModel.SelectedTestStandardRevision.EquipmentCategories.Where(x => x != _viewModel.SelectedTestStandardRevision.EquipmentCategories[0]).ToList().ForEach(x =>
                    {
                        x.IsChecked = false;
                    });
                    // The current voltage and range modes are applied again so that the new
                    // revision's categories follow them.
                    testStandardCommonController.ChangeEquipmentCategoryBehaviourOnChangeOfVoltageMode(PresentationEntities.DeviceContext.Instance.SteadyState.VoltageMode);
                    testStandardCommonController.ChangeEquipmentCategoryBehaviourOnChangeOfVoltageRangeMode(PresentationEntities.DeviceContext.Instance.SteadyState.VoltageRangeMode);

                    // A revision change resends waveforms only after the first download on view
                    // load has happened. Before that, the load handler sends the selected
                    // revision's list.
                    if (bWaveformsLoaded)
                    {
                        testStandardCommonController.DownloadWaveformsToDevice(_viewModel.SelectedTestStandardRevision.WaveformsListFileName);
                    }
                }

            }
            else if (e.PropertyName == "TestSection")
            {
                // A section with no rows gets its default rows from testDataProvider. When it also
                // has no transient steps, the steps are built after those rows are added. In every
                // case, the estimated test time is then recomputed from the section's steps.
                if (_viewModel.TestSection != null)
                {
                    if (_viewModel.TestSection.TestData.Count == 0)
                    {
                        ObservableCollection<Mil704Do160AbdBoeing787TestDataSchema> Do160TestList = testDataProvider.GetTestDataByTest(_viewModel.TestSection);
                        if (Do160TestList != null)
                        {
                            if (Do160TestList.Count > 0)
                            {
                                Do160TestList.ToList().ForEach(x =>
                                {
                                    _viewModel.TestSection.TestData.Add(x);
                                });
                                if (_viewModel.TestSection.TransientSteps.Count == 0)
                                {
                                    _viewModel.TestSection.TransientSteps =
                                        testStandardCommonController.GetTransientSteps();
                                }

                            }
                        }
                        _viewModel.EstimatedTestTime = testStandardCommonController.CalculateEstimatedTestTime(_viewModel.TestSection.TransientSteps);
                    }
                    else if (_viewModel.TestSection.TestData.Count >= 0)
                    {
                        _viewModel.EstimatedTestTime = testStandardCommonController.CalculateEstimatedTestTime(_viewModel.TestSection.TransientSteps);
                    }

                }



            }
            else if (e.PropertyName == "SelectedPhaseToPlotChartData")
            {
                // Shows the stored voltage and current chart data of the newly selected phase; a
                // phase with no acquired data leaves the charts unchanged.
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    var chartdata = _viewModel.PhaseSpecificChartData.FirstOrDefault(x => x.Phase == _viewModel.SelectedPhaseToPlotChartData.Value);
                    if (chartdata != null)
                    {
                        _viewModel.ChartVoltData = chartdata.ChartVoltData;
                        _viewModel.ChartCurrentData = chartdata.ChartCurrentData;
                    }
                });

            }
            else if (e.PropertyName == "SelectedSpectrumPhase")
            {
                // Points the spectrum view at the current-spectrum entry for the selected phase,
                // when one exists.
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    var selectedSpectumphase =
                   _viewModel.PhaseSpecificCurrentSpectrum.FirstOrDefault(
                       x => x.Phase == _viewModel.SelectedSpectrumPhase.Value);
                    if (selectedSpectumphase != null)
                    {
                        _viewModel.SelectedPhaseToCurrentSpectrum = selectedSpectumphase;
                    }
                });
            }
            else if (e.PropertyName == "SelectedHarmonicGraphPhase")
            {
                // Draws the harmonic graph from the selected phase's current harmonics. This
                // happens only once a spectrum phase is selected and harmonic data has been
                // acquired.
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    if (_viewModel.SelectedSpectrumPhase != null && _viewModel.CurrentHarmnicsData != null && _viewModel.CurrentHarmnicsData.Count > 0)
                    {
                        var currentHarmonicsdata =
                        _viewModel.CurrentHarmnicsData.FirstOrDefault(
                            x => x.Phase == _viewModel.SelectedHarmonicGraphPhase.Value);

                        if (currentHarmonicsdata != null)
                        {
                            testStandardCommonController.HarmonicGraphData(currentHarmonicsdata.Data.ToArray());

                        }
                    }

                });
            }
            else if (e.PropertyName == "SelectedTestData")
            {
                // Rebuilds the transient steps whenever the selected row changes.
                // EntireTestSection takes the whole section, other options take a single step for
                // the selected row, and the list stays empty when no row is selected. The estimate
                // is published on the UI thread, and RunTest repeats the same selection before a
                // run.
                List<TransientStepScpiCommand> transientSteps = new List<TransientStepScpiCommand>();



                // FirstOrDefault picks the checked execution option; the Value read below expects
                // one option to be checked.
                var exttionType = _viewModel.TestExceutionOptions.FirstOrDefault(x => x.IsChecked);

                if (exttionType.Value == TestExceutionOption.EntireTestSection)
                {
                    transientSteps = testStandardCommonController.GetTransientSteps();
                }
                else if(_viewModel.SelectedTestData!=null)
                {
                    transientSteps = testStandardCommonController.GetSingleTransientStep();
                }

                if (_viewModel.TestSection != null)
                {
                    _viewModel.TestSection.TransientSteps = transientSteps;
                }
                var testime = testStandardCommonController.CalculateEstimatedTestTime(transientSteps);
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    _viewModel.EstimatedTestTime = testime;
                });
                
            }

        }

        /// <summary>
        /// Applies a new voltage mode and then reapplies the current range mode, in that order, to
        /// the equipment categories.
        /// </summary>
        private void voltageModes_Selected(SteadyStateVoltageModeMessage message)
        {
            if (message != null)
            {

                testStandardCommonController.ChangeEquipmentCategoryBehaviourOnChangeOfVoltageMode(message.VoltageMode);
                testStandardCommonController.ChangeEquipmentCategoryBehaviourOnChangeOfVoltageRangeMode(PresentationEntities.DeviceContext.Instance.SteadyState.VoltageRangeMode);
            }
        }

        /// <summary>
        /// Turns the check of an equipment category into the view model's EquipmentCategory;
        /// unchecking a category changes nothing.
        /// </summary>
        void EquipmentCategories_ItemPropertyChanged(object sender,
                                                                          PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsChecked" && sender is TestEquipmentCategory)
            {
                TestEquipmentCategory equipmentCategory = sender as TestEquipmentCategory;
                if (equipmentCategory.IsChecked)
                {
                    _viewModel.EquipmentCategory = equipmentCategory;

                }
            }
        }

        /// <summary>
        /// Makes the clicked row the current section. Setting TestSection first lets the property
        /// handler load the default rows, so the row count checked next already includes them: a
        /// section with no stored rows but with provider defaults ends with Run enabled. The first
        /// data row is then selected.
        /// </summary>
        private void testSectionGrid_SelectionChanged(object sender, Telerik.Windows.Controls.SelectionChangeEventArgs e)
        {
            var gridview = sender as GridViewDataControl;


            var item = gridview.SelectedItem;
            if (item != null)
            {

                _viewModel.TestSection = item as Mil704Do160AbdBoeing787TestSchema;
                if (_viewModel.TestSection.TestData.Count == 0)
                {
                    _viewModel.IsRunBtnEnable = false;
                }
                else
                {
                    _viewModel.IsRunBtnEnable = true;
                    _viewModel.IsTestDataExpanded = true;

                }
                if (_view.TestSetup.TestDataGrid.Items.Count > 0)
                {
                    _view.TestSetup.TestDataGrid.SelectedItem = _view.TestSetup.TestDataGrid.Items[0];
                }
            }
        }

        /// <summary>
        /// On first display, selects the first section when none is selected, which raises
        /// SelectionChanged and loads its rows, and then selects the first data row.
        /// </summary>
        private void testSectionGrid_Loaded(object sender, RoutedEventArgs e)
        {


            var gridview = sender as GridViewDataControl;

            if (gridview != null)
            {
                var items = gridview.ItemsSource as ObservableCollection<Mil704Do160AbdBoeing787TestSchema>;
                if (items != null)
                {
                    if (gridview.SelectedItem == null)
                    {
                        gridview.SelectedItem = items.First();
                    }
                    if (_view.TestSetup.TestDataGrid.Items.Count > 0)
                    {
                        _view.TestSetup.TestDataGrid.SelectedItem = _view.TestSetup.TestDataGrid.Items[0];
                    }
                }

            }
        }

        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread, so the grid work is
        /// marshalled to the UI thread. When the application is gone, the timer is stopped instead.
        /// </summary>
        void testTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (Application.Current == null)
            {
                testTimer.Stop();
                return;
            }

            Application.Current.Dispatcher.Invoke(
                  () =>
                  {

                      _viewModel.TestTimeElapsed = _viewModel.TestTimeElapsed + 1;
                      
                      // With more than one step, the highlighted row is the current step's
                      // StartStepNo. It updates once per second as RunTransient moves through the
                      // steps.
                      if (_viewModel.TestSection.TransientSteps.Count > 1)
                      {
                          _view.TestSetup.TestDataGrid.SelectedItem = _view.TestSetup.TestDataGrid.Items[currentStep.StartStepNo];
                      }
                      else if (_viewModel.TestSection.TransientSteps.Count == 1)
                      {
                          // With a single step, the timer walks the rows by dwell time. For
                          // example, with StartStepNo 0 and dwells [2, 5], row 0 stays highlighted
                          // until the stopwatch reaches 2 s. The index then moves to 1 and the
                          // stopwatch restarts, and row 1 stays highlighted until 5 s. At index 2
                          // the list is exhausted and the selection stays where it is.
                          if (dwellIndex < dwellTimeList.Count())
                          {
                              if (stepTimeWatch.Elapsed.Seconds >= dwellTimeList[dwellIndex])
                              {
                                  dwellIndex = dwellIndex + 1;
                                  stepTimeWatch.Stop();
                                  stepTimeWatch.Restart();
                              }
                              else
                              {
                                  if (_view.TestSetup.TestDataGrid.Items[dwellIndex] != null)
                                  {
                                      _view.TestSetup.TestDataGrid.SelectedItem =
                                          _view.TestSetup.TestDataGrid.Items[dwellIndex];
                                  }
                              }
                          }
                        
                      }

                  });



        }

        /// <summary>
        /// On Yes, closes the output relay on the UI thread. On No, sets bDontSwitchOnRelay so the
        /// pending run is dropped.
        /// </summary>
        private void OnConfirmationWindowClosed(object sender, WindowClosedEventArgs e)
        {

            if (e.DialogResult.GetValueOrDefault())
            {

                Application.Current.Dispatcher.Invoke(() =>
                {
                    controller.MakeOutputRelayOnOff(true, true);
                });
            }
            else
            {
               bDontSwitchOnRelay = true;
            }
        }
        private void ShowTestReportCommandHandler(string commandParamter)
        {
            ShowTestReport();
        }
        /// <summary>
        /// Cancels the run source first, so RunTest and its wait loops throw at their next check,
        /// and then runs AbortTest on a separate task so the device writes do not run on the UI
        /// thread. The status bar reports the abort as soon as the task starts, before the device
        /// has been restored.
        /// </summary>
        private void AbortTestCommandHandler(string commandParamter)
        {
           runTestTaskCancellationTokenSource.Cancel();
            abortTaskCancellationTokenSource = new CancellationTokenSource();
            Task abortTask = new Task(() => AbortTest(), abortTaskCancellationTokenSource.Token);
            abortTask.Start();
            controller.NotifyToStatusBar("DO 160 Test aborted");
        }
        /// <summary>
        /// Validates the request, asks for confirmation before closing an open output relay, and
        /// then starts RunTest on a task. The timer is created here, but RunTransient starts it for
        /// each step.
        /// </summary>
        private void RunTestCommandHandler(string commandParamter)
        {
            try
            {
                var executionOption = _viewModel.TestExceutionOptions.FirstOrDefault(x => x.IsChecked);
            
                // A run needs a selected section.
                if (_viewModel.TestSection == null)
                {
                    var confirmParameters = new DialogParameters
                    {
                        Content = "Please select any test section",
                        Owner = Application.Current.MainWindow
                    };

                    RadWindow.Alert(confirmParameters);
                    return;
                }

                // The single-step modes also need a selected test-data row.
                if (executionOption.Value == TestExceutionOption.SingleStep ||
                    executionOption.Value == TestExceutionOption.RepeatSingleStep)
                {
                    if (_viewModel.SelectedTestData == null)
                    {
                        var confirmParameters = new DialogParameters
                        {
                            Content = "Please select any test section",
                            Owner = Application.Current.MainWindow
                        };

                        RadWindow.Alert(confirmParameters);
                        return;
                    }
                }

                _viewModel.IsTestDataExpanded = true;
                _view.TestSetup.TestDataGrid.BringIntoView();

                // outp? reports the output relay state. A reply of 0 with any newline removed, or
                // the text 0,"No error", counts as an open relay and leads to the confirmation.
                // Any other reply, or a failed read, goes straight to starting the run.
                var reslt = communicationService.Read("outp?");
                if (reslt.IsOperationSuccessful)
                {
                    if (reslt.DeviceValue.Replace("\n", string.Empty) == "0" || reslt.DeviceValue == "0,\"No error\"")
                    {

                        string sMessage = "Output relay is not closed. Running this test" +
                                          System.Environment.NewLine + "will cause the output relay to close and power will" +
                                          System.Environment.NewLine + "be applied to the EUT. Do you wish to continue?";
                        var confirmParameters = new DialogParameters();

                        // Without a visible sync button, the device counts as synced. With one,
                        // the source is queried, and only the exact reply SYNCED lets the run
                        // continue; otherwise the run is refused with an alert.
                        var isSynced = !PresentationEntities.DeviceContext.Instance.SteadyState.IsSyncButtonVisible;

                        if (PresentationEntities.DeviceContext.Instance.SteadyState.IsSyncButtonVisible)
                        {
                            isSynced = communicationService.Read("SOUR:SYNC:STAT?").DeviceValue == "SYNCED";
                        }
                        if (!isSynced)
                        {
                            var confirmSyncParameters = new DialogParameters
                            {
                                Content = "Device must be synced to perform this operation",
                                Owner = Application.Current.MainWindow
                            };
                            RadWindow.Alert(confirmSyncParameters);
                            return;
                        }

                        confirmParameters = new DialogParameters
                        {
                            Content = sMessage,
                            OkButtonContent = "Yes",
                            CancelButtonContent = "No"
                        };
                        confirmParameters.Closed += OnConfirmationWindowClosed;
                        confirmParameters.Owner = Application.Current.MainWindow;
                        // Confirm returns once the user has answered, so bDontSwitchOnRelay holds
                        // this answer.
                        RadWindow.Confirm(confirmParameters);

                        if (bDontSwitchOnRelay)
                        {
                            bDontSwitchOnRelay = false;
                            return;
                        }

                    }
                }


                // A new source is created for each run, so a cancel left over from an earlier
                // abort does not stop this one.
                runTestTaskCancellationTokenSource = new CancellationTokenSource();
                // IsTestRunning is set on the UI thread before the task starts.
                System.Windows.Application.Current.Dispatcher.Invoke(() => _viewModel.IsTestRunning = true);
                _viewModel.TestStatusText = "Please Wait..";
                Task runTestsThread = new Task(RunTest, runTestTaskCancellationTokenSource.Token);
                _viewModel.TestTimeElapsed = 0;
                // A fresh timer for each run; RunTransient starts it for each step after :init.
                testTimer = new System.Timers.Timer();
                testTimer.Interval = 1000d;
                testTimer.Elapsed += testTimer_Elapsed;
                runTestsThread.Start();
            }
            catch (TaskCanceledException)
            {
                controller.NotifyToStatusBar("DO 160 Test Cancelled");
            }

        }
        /// <summary>
        /// Replaces the section's rows with those from a .test file. Each line is one row with 16
        /// comma-separated fields: frequency and frequency slew; voltage, slew and function for A,
        /// B and C; then dwell, repeat, link, trigger flag and comment. Example line:
        /// 400,MAX,115,MAX,sin,115,MAX,sin,115,MAX,sin,5,1,0,1,Comment.
        /// </summary>
        private void LoadTestCommandHandler(string commandparameter)
        {
            try
            {
                OpenFileDialog openfileSaveDlg = new OpenFileDialog();
                openfileSaveDlg.DefaultExt = ".test";
                openfileSaveDlg.Filter = "Test file (*.test)|*.test";
                openfileSaveDlg.FilterIndex = 1;
                string strInitialDir = AppDomain.CurrentDomain.BaseDirectory + @"TestLibrary\DO160";
                openfileSaveDlg.InitialDirectory = Path.GetFullPath(strInitialDir);
                // The dialog starts in TestLibrary\DO160 under the application folder; cancelling
                // it leaves the rows untouched.
                var res = openfileSaveDlg.ShowDialog();
                if (res.GetValueOrDefault() == true)
                {
                    string sTestFileName = openfileSaveDlg.FileName;


                    try
                    {
                        // The rows are cleared before reading, so a line that fails to parse
                        // leaves only the rows read before it. The error goes to the status bar
                        // and the log.
                        _viewModel.TestSection.TestData.Clear();
                        var doc = File.ReadLines(sTestFileName);
                        int iRowCnt = doc.Count();
                        int iColCnt = 16;
                        string[] strCell = new string[16];
                        for (int i = 0; i < iRowCnt; i++)
                        {

                            // Backslashes are stripped from each line before it is split on
                            // commas.
                            string[] strRow = doc.Skip(i).First().Replace("\\", "").Split(',');
                            var testDataItem = new Mil704Do160AbdBoeing787TestDataSchema();

                            // An empty frequency field loads as -1, which SaveTestCommandHandler
                            // writes back as an empty field, so a row without a frequency survives
                            // a save and load.
                            testDataItem.Frequency = strRow[0].Length == 0 ? -1 : Convert.ToDouble(strRow[0].ToString(CultureInfo.InvariantCulture));
                            testDataItem.FrequencySlew = (strRow[1].ToString(CultureInfo.InvariantCulture));
                            testDataItem.VoltageA = Convert.ToDouble(strRow[2].ToString(CultureInfo.InvariantCulture));
                            testDataItem.VoltageSlewA = (strRow[3].ToString(CultureInfo.InvariantCulture));
                            testDataItem.FunctionA = (strRow[4].ToString(CultureInfo.InvariantCulture));
                            testDataItem.VoltageB = Convert.ToDouble((strRow[5].ToString(CultureInfo.InvariantCulture)));
                            testDataItem.VoltageSlewB = (strRow[6].ToString(CultureInfo.InvariantCulture));
                            testDataItem.FunctionB = (strRow[7].ToString(CultureInfo.InvariantCulture));
                            testDataItem.VoltageC = Convert.ToDouble(strRow[8].ToString(CultureInfo.InvariantCulture));
                            testDataItem.VoltageSlewC = (strRow[9].ToString(CultureInfo.InvariantCulture));
                            testDataItem.FunctionC = (strRow[10].ToString(CultureInfo.InvariantCulture));
                            testDataItem.DwellTime = Convert.ToDouble(strRow[11].ToString(CultureInfo.InvariantCulture));
                            testDataItem.Repeat = Convert.ToInt32(strRow[12].ToString(CultureInfo.InvariantCulture));
                            testDataItem.Link = Convert.ToInt32((strRow[13].ToString(CultureInfo.InvariantCulture)));
                            // Only the exact text 1 marks a trigger pulse; anything else loads as
                            // false.
                            testDataItem.IsTriggerPulseApplicable = strRow[14].Equals("1") ? true : false;
                            testDataItem.Comment = (strRow[15].ToString(CultureInfo.InvariantCulture));

                            _viewModel.TestSection.TestData.Add(testDataItem);
                        }

                    }
                    catch (Exception ex)
                    {
                        controller.NotifyToStatusBar("Error in loading file :" + ex.Message);
                        Logger.Log(ex, ex.Message);
                    }

                }
            }
            catch (Exception ex)
            {
                Logger.Log(ex, ex.Message);
            }
        }
        /// <summary>
        /// Writes the section's rows in the same 16-field layout that LoadTestCommandHandler reads.
        /// </summary>
        private void SaveTestCommandHandler(string commandparameter)
        {
            try
            {
                SaveFileDialog saveFileDlg = new SaveFileDialog();
                saveFileDlg.DefaultExt = ".test";
                saveFileDlg.Filter = "Test file (*.test)|*.test";
                string strInitialDir = AppDomain.CurrentDomain.BaseDirectory + @"TestLibrary\DO160";
                saveFileDlg.InitialDirectory = Path.GetFullPath(strInitialDir);
                var res = saveFileDlg.ShowDialog();
                if (res.GetValueOrDefault() == true)
                {
                    string sFileName = saveFileDlg.FileName;
                    // A missing file is created empty and an existing one is deleted, so the
                    // appends below always start from an empty file that ends up holding only the
                    // current rows.
                    if (!File.Exists(sFileName))
                    {
                        File.Create(sFileName).Close();
                    }
                    else
                    {
                        File.Delete(sFileName);
                    }
                    FileInfo fileinfo = new FileInfo(sFileName);
                    foreach (var testData in _viewModel.TestSection.TestData)
                    {

                        string[] strings = new string[16];
                        StringBuilder builder = new StringBuilder();

                        // A negative frequency, which is how a blank field loads, is written back
                        // as an empty field.
                        strings[0] = (testData.Frequency < 0 ? string.Empty : (testData.Frequency.ToString(CultureInfo.InvariantCulture)));
                        strings[1] = (testData.FrequencySlew.ToString(CultureInfo.InvariantCulture));
                        strings[2] = (testData.VoltageA.ToString(CultureInfo.InvariantCulture));
                        strings[3] = (testData.VoltageSlewA.ToString(CultureInfo.InvariantCulture));
                        // A null function is written as an empty field instead of failing.
                        strings[4] = (testData.FunctionA == null ? string.Empty : testData.FunctionA.ToString(CultureInfo.InvariantCulture));
                        strings[5] = (testData.VoltageB.ToString(CultureInfo.InvariantCulture));
                        strings[6] = (testData.VoltageSlewB.ToString(CultureInfo.InvariantCulture));
                        strings[7] = (testData.FunctionB == null ? string.Empty : testData.FunctionB.ToString(CultureInfo.InvariantCulture));
                        strings[8] = (testData.VoltageC.ToString(CultureInfo.InvariantCulture));
                        strings[9] = (testData.VoltageSlewC.ToString(CultureInfo.InvariantCulture));
                        strings[10] = (testData.FunctionC == null ? string.Empty : testData.FunctionC.ToString(CultureInfo.InvariantCulture));
                        strings[11] = (testData.DwellTime.ToString(CultureInfo.InvariantCulture));
                        strings[12] = (testData.Repeat.ToString(CultureInfo.InvariantCulture));
                        strings[13] = (testData.Link.ToString(CultureInfo.InvariantCulture));
                        // The trigger flag is written as 0 or 1, the form the loader expects.
                        strings[14] = (!testData.IsTriggerPulseApplicable ? Convert.ToString(0, CultureInfo.InvariantCulture) : Convert.ToString(1, CultureInfo.InvariantCulture));
                        strings[15] = (testData.Comment.ToString(CultureInfo.InvariantCulture));

                        // Fields are joined with commas and no trailing comma, giving for example
                        // 400,MAX,115,...,Comment.
                        for (int j = 0; j < strings.Length; j++)
                        {
                            builder.Append(strings[j]);
                            if (j < strings.Length - 1)
                            {
                                builder.Append(",");
                            }
                        }

                        // Each row is appended with its own write and followed by a newline.
                        File.AppendAllText(sFileName, builder + Environment.NewLine);
                    }





                }
                // The edited flag is cleared after the dialog closes, whether or not a file was
                // chosen.
                bTestParametersEdited = false;
            }
            catch (Exception ex)
            {
                Logger.Log(ex, ex.Message);
            }
        }
        /// <summary>
        /// Adds a default row (MAX slews, sin functions, the text Comment) above the current row.
        /// When the current row is the first one or is not in the list, the new row goes to the
        /// top; with no current cell at all, nothing is inserted.
        /// </summary>
        private void InsertAboveCommandHandler(string commandparameter)
        {

            var newItem = new Mil704Do160AbdBoeing787TestDataSchema();
            newItem.FrequencySlew = "MAX";
            newItem.VoltageSlewA = "MAX";
            newItem.VoltageSlewB = "MAX";
            newItem.VoltageSlewC = "MAX";
            newItem.FunctionA = "sin";
            newItem.FunctionB = "sin";
            newItem.FunctionC = "sin";
            newItem.Comment = "Comment";


            if (_view.TestSetup.TestDataGrid.CurrentCellInfo != null)
            {
                if (_view.TestSetup.TestDataGrid.CurrentCellInfo.Item != null)
                {
                    int indextoInsert = _viewModel.TestSection.TestData.IndexOf((_view.TestSetup.TestDataGrid.CurrentCellInfo.Item as Mil704Do160AbdBoeing787TestDataSchema));
                    if (indextoInsert > 0)
                    {
                        _viewModel.TestSection.TestData.Insert(indextoInsert, newItem);
                    }
                    else
                    {
                        _viewModel.TestSection.TestData.Insert(0, newItem);
                    }

                }
                else
                {
                    _viewModel.TestSection.TestData.Insert(0, newItem);
                }

            }
        }

        /// <summary>
        /// Adds the same default row as InsertAbove, placed just after the current row; for
        /// example, with row 2 current, the new row becomes row 3. A current row not found in the
        /// list, or a current cell with no row, puts it at the top; with no current cell, nothing
        /// is inserted.
        /// </summary>
        private void InsertBelowCommandHandler(string commandparameter)
        {
            var newItem = new Mil704Do160AbdBoeing787TestDataSchema();
            newItem.FrequencySlew = "MAX";
            newItem.VoltageSlewA = "MAX";
            newItem.VoltageSlewB = "MAX";
            newItem.VoltageSlewC = "MAX";
            newItem.FunctionA = "sin";
            newItem.FunctionB = "sin";
            newItem.FunctionC = "sin";
            newItem.Comment = "Comment";

            if (_view.TestSetup.TestDataGrid.CurrentCellInfo != null)
            {
                if (_view.TestSetup.TestDataGrid.CurrentCellInfo.Item != null)
                {
                    int indextoInsert = _viewModel.TestSection.TestData.IndexOf((_view.TestSetup.TestDataGrid.CurrentCellInfo.Item as Mil704Do160AbdBoeing787TestDataSchema));
                    if (indextoInsert >= 0)
                    {
                        _viewModel.TestSection.TestData.Insert(indextoInsert + 1, newItem);
                    }
                    else
                    {
                        _viewModel.TestSection.TestData.Insert(0, newItem);
                    }

                }
                else
                {
                    _viewModel.TestSection.TestData.Insert(0, newItem);
                }

            }
        }

        /// <summary>
        /// Removes the current row only when it belongs to the section's rows; with no current
        /// cell, nothing happens.
        /// </summary>
        private void DeleteCommandHandler(string commandparameter)
        {
            if (_view.TestSetup.TestDataGrid.CurrentCellInfo != null)
            {
                if (_view.TestSetup.TestDataGrid.CurrentCellInfo.Item != null)
                {
                    if (
                  _viewModel.TestSection.TestData.Contains(_view.TestSetup.TestDataGrid.CurrentCellInfo.Item as Mil704Do160AbdBoeing787TestDataSchema))
                        _viewModel.TestSection.TestData.Remove(_view.TestSetup.TestDataGrid.CurrentCellInfo.Item as Mil704Do160AbdBoeing787TestDataSchema);
                }
            }
           
        }
        /// <summary>
        /// Stopping a measurement uses the same cancel-and-abort path as stopping a test.
        /// </summary>
        private void OnAbortMeasurment(string commandparameter)
        {
            try
            {
                AbortTestCommandHandler(commandparameter);

            }
            catch (Exception ex)
            {
                Logger.Log(ex, ex.Message);
            }
        }

        /// <summary>
        /// Resets the inrush current to zero for three phases by replacing the array, then rebuilds
        /// the EUT parameter list from the view model's values.
        /// </summary>
        private void ClearInrushCurrent(string commandParamter)
        {
            try
            {
                _viewModel.inRushCurrent = new double[3];
                _viewModel.EUTParametersCollections.Clear();
                _viewModel.LoadEUTParametrs();
            }
            catch (Exception ex)
            {
                Logger.Log(ex, ex.Message);
            }
        }
        /// <summary>
        /// Starts a measurement update on a background task with a fresh cancellation source. The
        /// device context's busy flag is raised first, and the steady-state view is notified on the
        /// UI thread at Render priority.
        /// </summary>
        private void OnUpdateMeasurement(string commandParameter)
        {
            try
            {
                runTestTaskCancellationTokenSource = new CancellationTokenSource();
                _viewModel.IsBusy = true;
                _viewModel.IsEnableButton = false;
                DeviceContext.Instance.IsDeviceBusy = true;
                Application.Current.Dispatcher.Invoke(() =>
                {

                    controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy");
                    _viewModel.TestStatusText = "Updating Measurements";

                }, System.Windows.Threading.DispatcherPriority.Render);

                // AcquireEUTData polls the source created above, so only an abort issued after
                // this point cancels the update.
                Task t = new Task(() => AcquireEUTData());
                t.Start();
                _viewModel.IsEnableButton = true;
                _viewModel.IsBusy = false;

            }
            catch (Exception ex)
            {
                _viewModel.IsEnableButton = true;
                _viewModel.IsBusy = false;
                Logger.Log(ex, ex.Message);
                DeviceContext.Instance.IsDeviceBusy = false;
                Application.Current.Dispatcher.Invoke(() =>
                {
                    controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy");
                }, System.Windows.Threading.DispatcherPriority.Send);
            }
            finally
            {
                _viewModel.IsEnableButton = true;
                _viewModel.IsBusy = false;
            }
        }

        /// <summary>
        /// Stops the list and restores the steady-state output. It writes abort, gives each phase
        /// its steady-state voltage back, returns frequency and list settings to fixed mode, stops
        /// the timer, has the common controller restore the saved steady-state settings, and then
        /// marks the device as not busy.
        /// </summary>
        private void AbortTest()
        {
            try
            {
                string cmd = string.Empty;

                bool isAdvOptFeat = false;
                // abort is written before any restore command.
                writeOperationResult = communicationService.Write("abort");
                isAdvOptFeat = DeviceContext.Instance.SteadyState.IsAdvOptFeatEnabled;

                if (DeviceContext.Instance.SteadyState.VoltageMode.Value != VoltageMode.Dc)
                {
                    // Phases[0], [1] and [2] go to instrument channels 1, 2 and 3. Split mode
                    // skips channel 2 and so restores A and C, while three-phase restores all
                    // three.
                    if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PowerSeries.Common.Enums.PhaseMode.Three ||
                     DeviceContext.Instance.SteadyState.PhaseMode.Value == PowerSeries.Common.Enums.PhaseMode.Split)
                    {
                        // With the advanced option, each phase also gets its function set back to
                        // sine; without it, the voltage slew mode is set to fixed instead.
                        if (isAdvOptFeat)
                        {
                            cmd = "inst:coup none;:inst:nsel 1;:volt:mode fix;:volt:ac " + DeviceContext.Instance.SteadyState.Phases[0].Voltage.ToString(CultureInfo.InvariantCulture) + ";:func sin";
                            writeOperationResult = communicationService.Write(cmd);

                            if (DeviceContext.Instance.SteadyState.PhaseMode.Value != PowerSeries.Common.Enums.PhaseMode.Split)
                            {
                                cmd = "inst:nsel 2;:volt:mode fix;:volt:ac " + DeviceContext.Instance.SteadyState.Phases[1].Voltage.ToString(CultureInfo.InvariantCulture) + ";:func sin";
                                writeOperationResult = communicationService.Write(cmd);
                            }
                            cmd = "inst:nsel 3;:volt:mode fix;:volt:ac " + DeviceContext.Instance.SteadyState.Phases[2].Voltage.ToString(CultureInfo.InvariantCulture) + ";:func sin";
                            writeOperationResult = communicationService.Write(cmd);


                        }
                        else
                        {
                            cmd = "inst:coup none;:inst:nsel 1;:volt:mode fix;:volt:slew:mode fix;:volt:ac " + DeviceContext.Instance.SteadyState.Phases[0].Voltage.ToString(CultureInfo.InvariantCulture);
                            writeOperationResult = communicationService.Write(cmd);
                            if (DeviceContext.Instance.SteadyState.PhaseMode.Value != PowerSeries.Common.Enums.PhaseMode.Split)
                            {
                                cmd = "inst:nsel 2;:volt:mode fix;:volt:slew:mode fix;:volt:ac " + DeviceContext.Instance.SteadyState.Phases[1].Voltage.ToString(CultureInfo.InvariantCulture);
                                writeOperationResult = communicationService.Write(cmd);
                            }
                            cmd = "inst:nsel 3;:volt:mode fix;:volt:slew:mode fix;:volt:ac " + DeviceContext.Instance.SteadyState.Phases[2].Voltage.ToString(CultureInfo.InvariantCulture);
                            writeOperationResult = communicationService.Write(cmd);
                        }

                    }
                    else
                    {
                        // Single phase restores phase A only, plus the sine function when the
                        // advanced option is on.
                        cmd = "volt:mode fix;:volt:slew:mode fix;:volt:ac " + DeviceContext.Instance.SteadyState.Phases[0].Voltage.ToString(CultureInfo.InvariantCulture);
                        writeOperationResult = communicationService.Write(cmd);
                        if (isAdvOptFeat)
                        {
                            cmd = "func sin";
                            writeOperationResult = communicationService.Write(cmd);
                        }

                    }
                    // Frequency, frequency slew and phase modes go back to fixed at the
                    // steady-state frequency, for example :freq 400.
                    cmd = "freq:mode fix;:freq:slew:mode fix;:phase:mode fix;:freq " + DeviceContext.Instance.SteadyState.Frequency.CurrentValue.ToString(CultureInfo.InvariantCulture);

                    writeOperationResult = communicationService.Write(cmd);

                }
                else
                {
                    // In DC, the steady-state DC levels of Phases[0], Phases[1] (except in split
                    // mode) and Phases[2] are written in turn.
                    if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PowerSeries.Common.Enums.PhaseMode.Three ||
                        DeviceContext.Instance.SteadyState.PhaseMode.Value == PowerSeries.Common.Enums.PhaseMode.Split)
                    {
                        cmd = "volt:dc " + DeviceContext.Instance.SteadyState.Phases[0].Voltage.ToString(CultureInfo.InvariantCulture);
                        writeOperationResult = communicationService.Write(cmd);
                        if (DeviceContext.Instance.SteadyState.PhaseMode.Value != PowerSeries.Common.Enums.PhaseMode.Split)
                        {
                            cmd = "volt:dc " + DeviceContext.Instance.SteadyState.Phases[1].Voltage.ToString(CultureInfo.InvariantCulture);
                            writeOperationResult = communicationService.Write(cmd);
                        }
                        cmd = "volt:dc " + DeviceContext.Instance.SteadyState.Phases[2].Voltage.ToString(CultureInfo.InvariantCulture);
                        writeOperationResult = communicationService.Write(cmd);

                    }
                    else
                    {
                        cmd = "volt:dc " + DeviceContext.Instance.SteadyState.Phases[0].Voltage.ToString(CultureInfo.InvariantCulture);
                        writeOperationResult = communicationService.Write(cmd);
                    }
                }

                if (DeviceContext.Instance.SteadyState.IsAdvOptFeatEnabled)
                {
                    writeOperationResult = communicationService.Write("func:mode fix");
                }

                // The list end mode and the TTL trigger output mode and source are set back before
                // the steady-state settings are restored.
                writeOperationResult = communicationService.Write("LIST:MODE EOT");
                writeOperationResult = communicationService.Write("OUTP:TTLT:MODE FSTR");

                writeOperationResult = communicationService.Write("outp:ttlt:sour bot");
                if (testTimer != null)
                {
                    testTimer.Stop();
                }
                testStandardCommonController.ReturnToSteadyStateSettings();

                DeviceContext.Instance.IsDeviceBusy = false;
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    _viewModel.IsTestRunning = false;
                    controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy");
                });

            }
            catch (Exception ex)
            {
                // A failed write still releases the run and the device, and the status bar says
                // the abort failed.
                DeviceContext.Instance.IsDeviceBusy = false;
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    _viewModel.IsTestRunning = false;
                    controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy");
                }));
                controller.NotifyToStatusBar("DO 160 Test abort failed: " + ex.Message);
            }
            finally

            {
                // Whatever happened above, the FM status is set to restart and the Run button is
                // enabled again.
                controller.SetFMStatusToRestart();
                System.Windows.Application.Current.Dispatcher.Invoke(() => _viewModel.IsRunBtnEnable = true);


            }
        }

        /// <summary>
        /// Body of the run task. It marks the device busy, suspends the FM status, rebuilds the
        /// transient steps for the chosen execution option, programs the list and trigger modes,
        /// and runs the transients. After the run, it returns the source to fixed mode and acquires
        /// either the full EUT data or only the harmonic results. An OperationCanceledException
        /// from any cancel check ends the run as a cancellation.
        /// </summary>
        private void RunTest()
        {
            try
            {
                CancellationToken cancellationToken;
                DeviceContext.Instance.IsDeviceBusy = true;
                // IsRunBtnEnable is set from this task's thread; the finally block re-enables it
                // on the UI thread.
                _viewModel.IsRunBtnEnable = false;
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy");
                });
                controller.SetFMStatusToSuspended();
                // After suspending the FM status, the task waits 500 ms and leaves at once if an
                // abort has already arrived.
                Thread.Sleep(500);
                var response = string.Empty;
                if (runTestTaskCancellationTokenSource.Token.IsCancellationRequested)
                {
                    DeviceContext.Instance.IsDeviceBusy = false;
                    System.Windows.Application.Current.Dispatcher.Invoke(() =>
                    {
                        _viewModel.IsRunBtnEnable = true;
                        controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy");
                    });
                    return;
                }
                List<TransientStepScpiCommand> transientSteps = new List<TransientStepScpiCommand>();



                var exttionType = _viewModel.TestExceutionOptions.FirstOrDefault(x => x.IsChecked);

                if (exttionType.Value == TestExceutionOption.EntireTestSection)
                {
                    transientSteps = testStandardCommonController.GetTransientSteps();
                }
                else if (_viewModel.SelectedTestData != null)
                {
                    transientSteps = testStandardCommonController.GetSingleTransientStep();
                }
                if (_viewModel.TestSection != null)
                {
                    _viewModel.TestSection.TransientSteps = transientSteps;
                }

                var testime = testStandardCommonController.CalculateEstimatedTestTime(transientSteps);

                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    _viewModel.EstimatedTestTime = testime;
                });


                // Array measurements are switched to ascii, and the trigger must be idle, before
                // the list is programmed.
                writeOperationResult = communicationService.Write("meas:array:mode asc");
                AbortAndWaitTillTriggerStateGetsIdle(runTestTaskCancellationTokenSource.Token);
                testStandardCommonController.ProgramTransientListmode();


                var triggerOptions = testStandardCommonController.GetSelectedTriggerOption();
               // The source trigger uses the selected option, with no retrigger and no automatic
               // return to steady state.
               var transientOptions = new PresentationEntities.TransientListItem.TransientOptions
               {
                   TriggerOption = triggerOptions,
                   IsRetrigger = false,
                   IsReturnToSteadyState = false
               };
                testStandardCommonController.ProgramSourceTrigger(transientOptions);


                // Repeat mode reruns the steps until the run source is cancelled, and the cancel
                // then ends the run through the cancellation handler.
                if (exttionType.Value == TestExceutionOption.RepeatSingleStep)
                {
                    while (!runTestTaskCancellationTokenSource.IsCancellationRequested)
                    {
                        cancellationToken = runTestTaskCancellationTokenSource.Token;
                        cancellationToken.ThrowIfCancellationRequested();
                        RunTransient();
                    }
                }
                else
                {
                    RunTransient();
                }

                _viewModel.TestStatusText = "Test is completed";
                testTimer.Stop();
                testStandardCommonController.ProgramSourceToFixedMode();
                // With auto-acquire checked, the full EUT acquisition runs, images included.
                // Otherwise, only the distortion limits, harmonics, spectrum and frequencies are
                // refreshed.
                if (_viewModel.AutoAcquireEutData.IsChecked)
                {
                    AcquireEUTData();
                }
                else
                {
                    testStandardCommonController.LoadDistortionLimits();
                    testStandardCommonController.GetHormonicsFromDevice();
                    testStandardCommonController.DisplayCurrentSpectrum();
                    _viewModel.LoadFrequencies();
                }

                // A cancel that arrives during the acquisition still ends the run as cancelled
                // rather than completed.
                cancellationToken = runTestTaskCancellationTokenSource.Token;
                cancellationToken.ThrowIfCancellationRequested();
                _viewModel.IsTestRunning = false;
                controller.SetFMStatusToRestart();
                DeviceContext.Instance.IsDeviceBusy = false;
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy");
                });
            }
            catch (OperationCanceledException)
            {
                // Cancellation releases the device and restarts the FM status, and the status bar
                // shows the cancellation.
                DeviceContext.Instance.IsDeviceBusy = false;
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy");
                });
                controller.SetFMStatusToRestart();
                controller.NotifyToStatusBar("Test Cancelled");
            }
            catch (Exception ex)
            {
                // Any other error ends the run as a cancel does, and also stops the timer.
                this.testTimer.Stop();
                _viewModel.IsTestRunning = false;
                DeviceContext.Instance.IsDeviceBusy = false;
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy");
                });
                controller.SetFMStatusToRestart();
                controller.NotifyToStatusBar("Test failed: " + ex.Message);
            }
            finally
            {
                // The Run button is re-enabled on every exit path.
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    _viewModel.IsRunBtnEnable = true;
                });
            }
           
        }

        public string Name
        {
            get { return typeof(Do160SoftwareViewController).Name; }
        }

        public IView View
        {
            get { return _view; }
        }

        public IViewModel ViewModel
        {
            get { return _viewModel; }
        }

        public void Init(ref IView view, ref IViewModel viewModel)
        {
        }

        public void Run()
        {
        }

        /// <summary>
        /// Builds the Telerik report from the current category, section, measurements and captured
        /// images, and shows it in the report viewer. Nothing happens without a selected equipment
        /// category. The waveform and harmonic lists are cleared first, so repeated reports do not
        /// pile up graphs.
        /// </summary>
        private void ShowTestReport()
        {
            if (_viewModel.EquipmentCategory != null)
            {

                if (_viewModel.EquipmentCategory.TestData.Count >= 0)
                {
                    Do160TestReport = new Do160TestReport();
                    Do160TestReport.PageSettings.Landscape = false;
                    var dataSource = new ObjectDataSource();

                    _viewModel.TestReportDataSource.WaveformData.Clear();
                    _viewModel.TestReportDataSource.HarmonicData.Clear();
                    // TestSections come from the equipment category and TestData from the selected
                    // section; with no section selected, TestData keeps whatever an earlier report
                    // set.
                    _viewModel.TestReportDataSource.TestSections = _viewModel.EquipmentCategory.TestData;
                    _viewModel.TestReportDataSource.PhaseSpecificCurrentSpectrum = _viewModel.PhaseSpecificCurrentSpectrum;
                    _viewModel.TestReportDataSource.EUTParametersCollections = _viewModel.EUTParametersCollections;
                    if (_viewModel.TestSection != null)
                    {
                        _viewModel.TestReportDataSource.TestData = _viewModel.TestSection.TestData;

                    }
                    _viewModel.TestReportDataSource.SelectedTestSection = _viewModel.TestSection;
                    // The report name, title, category and revision come from the selected
                    // revision and category, so both must be set before a report is built.
                    _viewModel.TestReportDataSource.TestReportMetadata.ReportName = "Test Report " + _viewModel.SelectedTestStandardRevision.TestStandard.TestStandardName;
                    _viewModel.TestReportDataSource.TestReportMetadata.TestStandard = "RTCA/DO160";
                    _viewModel.TestReportDataSource.TestReportMetadata.ReportTitle = "Power Group: " + _viewModel.EquipmentCategory.CategoryName;
                    // The device manufacturer is used when device information is present;
                    // otherwise a fixed label is used.
                    _viewModel.TestReportDataSource.TestReportMetadata.ApplicationVersion = DeviceContext.Instance.DeviceInfo != null ? DeviceContext.Instance.DeviceInfo.Manufacturer : "GarviZo Virtual Panels";
                    _viewModel.TestReportDataSource.TestReportMetadata.EquipmentCategory = _viewModel.EquipmentCategory.CategoryName;
                    _viewModel.TestReportDataSource.TestReportMetadata.TestRevision = _viewModel.SelectedTestStandardRevision.RevisionName;

                    // Concatenating with an empty string gives the device information's text, or
                    // an empty string when it is null.
                    _viewModel.TestReportDataSource.TestReportMetadata.DeviceModel = (DeviceContext.Instance.DeviceInfo)+"";

                    if (_viewModel.TestSection != null)
                    {
                        // SectionName joins the section name and its subject with a comma.
                        _viewModel.TestReportDataSource.TestReportMetadata.SectionName = _viewModel.TestSection.SectionName + "," + _viewModel.TestSection.Subject;
                    }
                    
                    _viewModel.TestReportDataSource.UserData = _viewModel.UserData;

                    _viewModel.TestReportDataSource.UserData.Voltage =
                        DeviceContext.Instance.SteadyState.Voltage.CurrentValue;
                    _viewModel.TestReportDataSource.UserData.Frequency =
                        DeviceContext.Instance.SteadyState.Frequency.CurrentValue;
                    _viewModel.TestReportDataSource.EUTObservations = _viewModel.EUTObservations;

                    // Graph images are added only outside DC, so a DC report carries no waveform
                    // or harmonic graphs.
                    if (DeviceContext.Instance.SteadyState.VoltageMode.Value != VoltageMode.Dc)
                    {
                        if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PowerSeries.Common.Enums.PhaseMode.Three || DeviceContext.Instance.SteadyState.PhaseMode.Value == PowerSeries.Common.Enums.PhaseMode.Split)
                        {
                            // phaseNo is the phase's own index, so each checked phase is paired
                            // with its own image. In split mode with phases A and C checked, C
                            // gets image 2.
                            var phaseNo = 0;

                            DeviceContext.Instance.SteadyState.Phases.ToList().ForEach(p =>
                            {
                                if (p.IsChecked)
                                {
                                    if (WaveformImagePhase.Count > 0)
                                    {
                                        _viewModel.TestReportDataSource.WaveformData.Add(
                                            new ReportGraph
                                            {
                                                Title = p.DisplayText,
                                                GraphImage = WaveformImagePhase.FirstOrDefault(x => x.PhaseNo == phaseNo).Image
                                            });
                                    }

                                    if (CurrGraphImagePhase.Count > 0)
                                    {
                                        _viewModel.TestReportDataSource.HarmonicData.Add(
                                            new ReportGraph
                                            {
                                                Title = p.DisplayText,
                                                GraphImage = CurrGraphImagePhase.FirstOrDefault(x => x.PhaseNo == phaseNo).Image
                                            });
                                    }
                                }
                                phaseNo++;
                            });


                        }
                        else
                        {
                            // Single phase reports only the PhaseNo 0 images, titled Phase A.
                            if (WaveformImagePhase.Count > 0)
                            {
                                _viewModel.TestReportDataSource.WaveformData.Add(
                                  new ReportGraph
                                  {
                                      Title = "Phase A",
                                      GraphImage = WaveformImagePhase.FirstOrDefault(x => x.PhaseNo == 0).Image
                                  });
                            }

                            if (CurrGraphImagePhase.Count > 0)
                            {
                                _viewModel.TestReportDataSource.HarmonicData.Add(
                                  new ReportGraph
                                  {
                                      Title = "Phase A",
                                      GraphImage = CurrGraphImagePhase.FirstOrDefault(x => x.PhaseNo == 0).Image
                                  });
                            }
                        }


                    }

                    // The single data-source object is wrapped in a list for the ObjectDataSource,
                    // and the report reaches the viewer through an InstanceReportSource.
                    dataSource.DataSource = new List<TestReportDataSource> { _viewModel.TestReportDataSource };
                    Do160TestReport.DataSource = dataSource;

                    var instanceReportSource = new InstanceReportSource();
                    instanceReportSource.ReportDocument = Do160TestReport;

                    _view.TestReport.ReportViewer1.ReportSource = instanceReportSource;

                    _view.TestReport.ReportViewer1.RefreshReport();
                }


            }
        }

        /// <summary>
        /// Checks the requested phase on the current graph and renders that panel to an image. The
        /// height is the panel's actual height plus 40. The width is its render width, or 1600 when
        /// that width is 0, as it is for a panel not yet laid out.
        /// </summary>
        private System.Drawing.Image CaptureCurrGraphImage(int phaseNo)
        {
            _viewModel.CurrGraph_Phases[phaseNo].IsChecked = true;
            int width;
            var height = ((int)_view.TestEutParameter.CurrGraphPanel.ActualHeight) + 40;
            _view.TestEutParameter.CurrGraphPanel.Refresh();
            if ((_view.TestEutParameter.CurrGraphPanel.RenderSize.Width == 0) ||
                (_view.TestEutParameter.CurrGraphPanel.RenderSize.Width == Double.NaN))
            {
                width = 1600;
            }
            else
            {
                width = (int)(_view.TestEutParameter.CurrGraphPanel.RenderSize.Width + 0);
            }
            return testStandardCommonController.GetWaveFormImage(_view.TestEutParameter.CurrGraphPanel, width, height);
        }

        /// <summary>
        /// Switches the waveform chart to the given phase, which loads that phase's chart data
        /// through _viewModel_PropertyChanged. The panel is then rendered at its actual height plus
        /// 60 and at its render width, or 1600 when that width is 0.
        /// </summary>
        private System.Drawing.Image CaptureWaveformImage(int phaseNo)
        {

            _viewModel.SelectedPhaseToPlotChartData = _viewModel.Phases[phaseNo];
            _view.TestEutParameter.WaveFormPanel.Refresh();
            int width;
            var height = ((int)_view.TestEutParameter.WaveFormPanel.ActualHeight) + 60;
            if ((_view.TestEutParameter.WaveFormPanel.RenderSize.Width == 0) ||
                (_view.TestEutParameter.WaveFormPanel.RenderSize.Width == Double.NaN))
            {
                width = 1600;
            }
            else
            {
                width = (int)(_view.TestEutParameter.WaveFormPanel.RenderSize.Width + 0);
            }

            return testStandardCommonController.GetWaveFormImage(_view.TestEutParameter.WaveFormPanel, width, height);


        }
        

        /// <summary>
        /// Adds revisions E and F, then the exported DO160 revisions, on the UI thread. The last
        /// one added becomes selected and checked, so an exported revision is chosen when any
        /// exist, and F otherwise.
        /// </summary>
        private static void LoadRevisions()
        {
            var Do160RevisionE = new Do160TestRevisionE();
            var Do160RevisionF = new Do160TestRevisionF();
            Application.Current.Dispatcher.Invoke(() =>
            {
                _viewModel.Revisions.Add(Do160RevisionE);
                _viewModel.Revisions.Add(Do160RevisionF);
                LoadExportedRevisions();
                _viewModel.SelectedTestStandardRevision = _viewModel.Revisions.LastOrDefault();
                _viewModel.SelectedTestStandardRevision.IsChecked = true;
            });

        }
        /// <summary>
        /// Adds revisions exported by other components whose test standard name is exactly DO160. A
        /// failure is logged and leaves the built-in revisions in place.
        /// </summary>
        private static void LoadExportedRevisions()
        {
            try
            {
                var revsnCollection = DeviceContext.Instance.ExportedComponentProvider.TestRevisions.Where(x => x.TestStandard.TestStandardName == "DO160");
                if (revsnCollection != null)
                {
                    if (revsnCollection.Count() > 0)
                    {
                        foreach (var item in revsnCollection)
                        {
                            _viewModel.Revisions.Add(item as TestStandardRevision); ;
                        }


                    }

                }
            }
            catch (Exception ex)
            {
                Logger.Log(ex, ex.Message);
            }
        }

        /// <summary>
        /// Programs and runs each transient step in turn, after saving the steady-state settings
        /// and waiting for the trigger to be idle. Each step's list commands are written phase by
        /// phase, and the list is started with :init once the trigger is idle. The thread then
        /// sleeps for the step's total dwell time and waits for idle again.
        /// </summary>
        private void RunTransient()
        {
          
            runTestTaskCancellationTokenSource.Token.ThrowIfCancellationRequested();

            if (_viewModel.TestSection == null)
            {
                return;
            }
            if (runTestTaskCancellationTokenSource.Token.IsCancellationRequested)
            {

                DeviceContext.Instance.IsDeviceBusy = false;
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy");
                }, System.Windows.Threading.DispatcherPriority.Render);
                return;
            }

            testStandardCommonController.SaveSteadyStateSettings();
           

            AbortAndWaitTillTriggerStateGetsIdle(runTestTaskCancellationTokenSource.Token);

            foreach (var itemTransientSteps in _viewModel.TestSection.TransientSteps)
            {
                // Before anything is written, each step stops the timer and stopwatch, takes over
                // currentStep, empties the dwell list and points dwellIndex at its first row, so
                // the timer reads the new step's values once it restarts.
                stepTimeWatch.Stop();
                testTimer.Stop();
                currentStep = itemTransientSteps;

                dwellTimeList.Clear();
                dwellIndex = itemTransientSteps.StartStepNo;
                runTestTaskCancellationTokenSource.Token.ThrowIfCancellationRequested();
                if (runTestTaskCancellationTokenSource.Token.IsCancellationRequested)
                {
                    DeviceContext.Instance.IsDeviceBusy = false;
                    System.Windows.Application.Current.Dispatcher.Invoke(() =>
                    {
                        controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy");
                    }, System.Windows.Threading.DispatcherPriority.Render);
                    return;
                }

                // Any trailing comma left by a builder is trimmed. Two commands are joined with ;:
                // so one write carries both, here the loop count and the repeat count.
                string listcount = itemTransientSteps.LoopCountBuilder.ToString().TrimEnd(',') + ";:" + itemTransientSteps.RepeatCountBuilder.ToString().TrimEnd(',');
                string frequency = itemTransientSteps.FrequencyBuilder.ToString().TrimEnd(',') + ";:" + itemTransientSteps.FrequencySlewBuilder.ToString().TrimEnd(',');
                string voltage1 = string.Empty;
                string voltage2 = string.Empty;
                string dwelltime = itemTransientSteps.DwellTimeBuilder.ToString().TrimEnd(',');
                string triggerPulse = string.Empty;

                var triggerOption = _viewModel.TriggerOptions.FirstOrDefault(x => x.IsChecked);

                // Disabled writes list:ttlt 0, and Enabled writes the step's trigger list. With no
                // option checked, an empty string is written in their place.
                if (triggerOption != null && triggerOption.Value == TestStandardTriggerOptions.Disabled)
                {
                    
                    triggerPulse = "list:ttlt 0";
                }
                else if (triggerOption != null && triggerOption.Value == TestStandardTriggerOptions.Enabled)
                {
                   triggerPulse = itemTransientSteps.TriggerListBuilder.ToString().TrimEnd(',');
                }
                writeOperationResult = communicationService.Write(listcount);
                // Frequency lists are written only outside DC.
                if (DeviceContext.Instance.SteadyState.VoltageMode.Value != VoltageMode.Dc)
                {
                    writeOperationResult = communicationService.Write(frequency);
                }
                // Coupling is turned off so each phase can be programmed on its own. The channel
                // loop steps by 1 for three-phase (channels 1, 2, 3) and by 2 for split (channels
                // 1 and 3). Every selected channel gets its voltage and slew, its function outside
                // DC, and then the dwell and trigger lists.
                if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PowerSeries.Common.Enums.PhaseMode.Three || DeviceContext.Instance.SteadyState.PhaseMode.Value == PowerSeries.Common.Enums.PhaseMode.Split)
                {
                    string cmd = "inst:coup none";
                    writeOperationResult = communicationService.Write(cmd);
                    int phaseIncrement = 1;
                    if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PowerSeries.Common.Enums.PhaseMode.Split)
                    {
                        phaseIncrement = 2;
                    }
                    for (int iphase = 1; iphase <= 3; iphase = iphase + phaseIncrement)
                    {
                        cmd = "inst:nsel " + iphase.ToString();
                        writeOperationResult = communicationService.Write(cmd);
                        if (iphase == 1)
                        {

                            voltage1 = itemTransientSteps.VoltABuilder.ToString().TrimEnd(',') + ";:" +
                                       itemTransientSteps.VoltASlewBuilder.ToString().TrimEnd(',');
                            voltage2 = itemTransientSteps.VoltAFunctionBuilder.ToString().Trim().TrimEnd(',');

                        }
                        else if (iphase == 2)
                        {

                            voltage1 = itemTransientSteps.VoltBBuilder.ToString().TrimEnd(',') + ";:" +
                                       itemTransientSteps.VoltBSlewBuilder.ToString().TrimEnd(',');
                            voltage2 = itemTransientSteps.VoltBFunctionBuilder.ToString().Trim().TrimEnd(',');
                        }
                        else if (iphase == 3)
                        {

                            voltage1 = itemTransientSteps.VoltCBuilder.ToString().TrimEnd(',') + ";:" +
                                       itemTransientSteps.VoltCSlewBuilder.ToString().TrimEnd(',');
                            voltage2 = itemTransientSteps.VoltCFunctionBuilder.ToString().Trim().TrimEnd(',');
                        }
                        writeOperationResult = communicationService.Write(voltage1);
                        if (DeviceContext.Instance.SteadyState.VoltageMode.Value != VoltageMode.Dc)
                        {
                            writeOperationResult = communicationService.Write(voltage2);
                        }
                        writeOperationResult = communicationService.Write(dwelltime);
                        writeOperationResult = communicationService.Write(triggerPulse);

                    }


                }
                else
                {
                    // Single phase writes only phase A's lists.
                    string phase = "inst:coup none;:inst:nsel 1";
                    voltage1 = itemTransientSteps.VoltABuilder.ToString().TrimEnd(',') + ";:" +
                               itemTransientSteps.VoltASlewBuilder.ToString().TrimEnd(',');
                    voltage2 = itemTransientSteps.VoltAFunctionBuilder.ToString().Trim().TrimEnd(',');
                    writeOperationResult = communicationService.Write(voltage1);
                    if (DeviceContext.Instance.SteadyState.VoltageMode.Value != VoltageMode.Dc)
                    {
                        writeOperationResult = communicationService.Write(voltage2);
                    }
                    writeOperationResult = communicationService.Write(dwelltime);
                    writeOperationResult = communicationService.Write(triggerPulse);
                }

                // Example: list:dwell 0.5,2 with list:count 3 gives dwellTimeList [0.5, 2] and a
                // total of (0.5 + 2) × 3 = 7.5 s. Convert.ToInt32 rounds 7.5 to 8, so the sleep
                // below lasts 8000 ms.
                PopulateDwellList(dwelltime.ToString().TrimEnd(','), itemTransientSteps.LoopCountBuilder.ToString().TrimEnd(','));
                totalDwellTime = CalculateTotalDwellTime(dwelltime.ToString().TrimEnd(','), itemTransientSteps.LoopCountBuilder.ToString().TrimEnd(','));
                // The previous list must have finished before :init starts this one.
                WaitTillTriggerStateGetsIdle(runTestTaskCancellationTokenSource.Token);
                writeOperationResult = communicationService.Write(":init");
                // The timer and stopwatch start together with the list, so the grid highlight
                // follows the dwell times from the start of this step.
                testTimer.Start();
                stepTimeWatch.Start();
                System.Windows.Application.Current.Dispatcher.Invoke(() => _viewModel.TestStatusText = "Test is in progress");
                // The task blocks for the whole step; a cancel during the sleep is picked up by
                // the idle wait that follows.
                Thread.Sleep(Convert.ToInt32(totalDwellTime) * 1000);
                WaitTillTriggerStateGetsIdle(runTestTaskCancellationTokenSource.Token);

            }
            // After the last step, the task waits until the trigger returns to idle.
            AbortAndWaitTillTriggerStateGetsIdle(runTestTaskCancellationTokenSource.Token);
        }


        /// <summary>
        /// Strips the LIST:DWELL prefix, matched after upper-casing, and appends each
        /// comma-separated value to dwellTimeList, parsed with the invariant culture; the caller
        /// clears the list first. For list:dwell 1,2.5 it adds 1 and 2.5.
        /// </summary>
        private void PopulateDwellList(string dwellList, string loopCount)
        {
            dwellList = dwellList.ToUpper().Replace("LIST:DWELL ", "");
            var count = double.Parse(loopCount.ToUpper().Replace("LIST:COUNT ", ""));
            var items = dwellList.Split(',');

            for (var i = 0; i < items.Length; i++)
            {
                dwellTimeList.Add(double.Parse(items[i], CultureInfo.InvariantCulture));
            }
        }
        /// <summary>
        /// Sums the dwell values and multiplies the sum by the loop count taken from the list:count
        /// text. For list:dwell 1,2.5 and list:count 2, the result is 7.
        /// </summary>
        private double CalculateTotalDwellTime(string dwellList, string loopCount)
        {
            double dwellTotal = 0.0;
            dwellList = dwellList.ToUpper().Replace("LIST:DWELL ", "");
            {
                double count = 0.0;
                count = double.Parse(loopCount.ToUpper().Replace("LIST:COUNT ", ""));
                var items = dwellList.Split(',');
                for (var i = 0; i < items.Length; i++)
                {
                    dwellTotal = dwellTotal + double.Parse(items[i], CultureInfo.InvariantCulture);
                }
                return dwellTotal * count;
            }
        }

        /// <summary>
        /// Polls trig:stat? every 500 ms until the reply is idle, in any letter case, or the given
        /// token is cancelled. The state starts as idle, so a failed first read ends the wait,
        /// while a failed later read repeats the last reply. A cancel of the run source throws
        /// OperationCanceledException before the next query.
        /// </summary>
        private void WaitTillTriggerStateGetsIdle(CancellationToken token)
        {
            string operationstate = "idle";
            do
            {
                Thread.Sleep(500);
                runTestTaskCancellationTokenSource.Token.ThrowIfCancellationRequested();
                var result = (communicationService.Read("trig:stat?"));
                if (result.IsOperationSuccessful)
                {
                    operationstate = result.DeviceValue;
                }
            } while (operationstate.ToLowerInvariant() != "idle" && !token.IsCancellationRequested);
        }

        /// <summary>
        /// The same idle wait without the 500 ms pause, so the device is queried back to back.
        /// </summary>
        private void AbortAndWaitTillTriggerStateGetsIdle(CancellationToken token)
        {
            string operationstate = "idle";
            do
            {
                runTestTaskCancellationTokenSource.Token.ThrowIfCancellationRequested();
                var result = (communicationService.Read("trig:stat?"));
                if (result.IsOperationSuccessful)
                {
                    operationstate = result.DeviceValue;
                }
            } while (operationstate.ToLowerInvariant() != "idle" && !token.IsCancellationRequested);
        }
        /// <summary>
        /// Fetches EUT data after a run or on request. It clears the charts, arms a synced
        /// acquisition, and reads voltage and current waveforms for each checked phase, simulating
        /// them when the device is not live. It then fetches harmonics, spectrum and scalar
        /// measurements, and captures each phase's waveform and harmonic graph as images for the
        /// report. The cancel checks between stages release the device and return.
        /// </summary>
        private void AcquireEUTData()
        {
            try
            {
                DeviceContext.Instance.IsDeviceBusy = true;
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy");
                }, System.Windows.Threading.DispatcherPriority.Render);

                System.Threading.Thread.Sleep(100);

                Application.Current.Dispatcher.Invoke(() =>
                {
                    _viewModel.ChartVoltData.Clear();
                    _viewModel.ChartCurrentData.Clear();

                    _viewModel.PhaseSpecificChartData.Clear();



                }, System.Windows.Threading.DispatcherPriority.Send);
                if (runTestTaskCancellationTokenSource.Token.IsCancellationRequested)
                {
                    DeviceContext.Instance.IsDeviceBusy = false;
                    System.Windows.Application.Current.Dispatcher.Invoke(() =>
                    {
                        controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy");
                    }, System.Windows.Threading.DispatcherPriority.Render);
                    return;
                }

               testStandardCommonController.SetTriggerMeasurementOptions();

                if (runTestTaskCancellationTokenSource.Token.IsCancellationRequested)
                {
                    DeviceContext.Instance.IsDeviceBusy = false;
                    System.Windows.Application.Current.Dispatcher.Invoke(() =>
                    {
                        controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy");
                    }, System.Windows.Threading.DispatcherPriority.Render);
                    return;
                }

               
                // Acquisition is triggered by the sync source, set to phase angle 0.
                communicationService.Write("trig:sync:sour phase");

                communicationService.Write("trig:sync:phas 0");
                communicationService.Write("trig:acq:sour sync");
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    // The X axis gets ten major ticks over the record; for example, 1000 data
                    // points give a tick every 100 points.
                    _view.TestEutParameter.XAxis.MajorTickInterval = (int)(_viewModel.MeasTriggerOption.DataPoints / 10);
                }, System.Windows.Threading.DispatcherPriority.Send);


                // Three-phase and split modes measure every checked phase, voltage first and then
                // current, into a new PhaseSpecificChartData for each phase. Other modes measure
                // phase A only.
                if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PowerSeries.Common.Enums.PhaseMode.Three || DeviceContext.Instance.SteadyState.PhaseMode.Value == PowerSeries.Common.Enums.PhaseMode.Split)
                {
                    DeviceContext.Instance.SteadyState.Phases.ToList().ForEach(phaseentity =>
                    {
                        if (phaseentity.IsChecked)
                        {
                            if (runTestTaskCancellationTokenSource.Token.IsCancellationRequested)
                            {
                                DeviceContext.Instance.IsDeviceBusy = false;
                                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                                {
                                    controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy");
                                }, System.Windows.Threading.DispatcherPriority.Render);
                                return;
                            }
                            _viewModel.TestStatusText = string.Format("Fetching Phase {0} {1} waveform data", phaseentity.Phase.ToString(), "Voltage");
                            var phaseSpecificChartData = new PhaseSpecificChartData { Phase = phaseentity.Phase };
                            _viewModel.PhaseSpecificChartData.Add(phaseSpecificChartData);
                            // A live device is measured; otherwise the common controller simulates
                            // the waveform into the same chart data.
                            if (DeviceContext.Instance.DeviceConnectionStatus.ConnectionStatus ==
                                DeviceConnectionStatusMode.Live)
                            {
                                testStandardCommonController.MeasureWaveformData(phaseentity.Phase, true, _viewModel.MeasTriggerOption, phaseSpecificChartData);

                            }
                            else
                            {
                                testStandardCommonController.SimulateWaveform(phaseSpecificChartData, true, _viewModel.MeasTriggerOption);
                            }

                            _viewModel.TestStatusText = string.Format("Fetching Phase {0} {1} waveform data", phaseentity.Phase.ToString(), "Current");
                            if (DeviceContext.Instance.DeviceConnectionStatus.ConnectionStatus ==
                                DeviceConnectionStatusMode.Live)
                            {
                                testStandardCommonController.MeasureWaveformData(phaseentity.Phase, false, _viewModel.MeasTriggerOption, phaseSpecificChartData);

                            }
                            else
                            {
                                testStandardCommonController.SimulateWaveform(phaseSpecificChartData, false, _viewModel.MeasTriggerOption);
                            }
                        }
                    });
                }
                else
                {
                    if (runTestTaskCancellationTokenSource.Token.IsCancellationRequested)
                    {
                        DeviceContext.Instance.IsDeviceBusy = false;
                        System.Windows.Application.Current.Dispatcher.Invoke(() =>
                        {
                            controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy");
                        }, System.Windows.Threading.DispatcherPriority.Render);
                        return;
                    }
                    var phaseSpecificChartData = new PhaseSpecificChartData { Phase = Phase.A };
                    _viewModel.PhaseSpecificChartData.Add(phaseSpecificChartData);
                    _viewModel.TestStatusText = string.Format("Fetching Phase {0} {1} waveform data", "A", "Voltage");
                    if (DeviceContext.Instance.DeviceConnectionStatus.ConnectionStatus ==
                        DeviceConnectionStatusMode.Live)
                    {
                        testStandardCommonController.MeasureWaveformData(
                            DeviceContext.Instance.SteadyState.Phases.FirstOrDefault().Phase, true, _viewModel.MeasTriggerOption, phaseSpecificChartData);

                    }
                    else
                    {
                        testStandardCommonController.SimulateWaveform(phaseSpecificChartData, true, _viewModel.MeasTriggerOption);
                    }
                    _viewModel.TestStatusText = string.Format("Fetching Phase {0} {1} waveform data", "A", "Current");
                    if (DeviceContext.Instance.DeviceConnectionStatus.ConnectionStatus ==
                        DeviceConnectionStatusMode.Live)
                    {
                        testStandardCommonController.MeasureWaveformData(
                            DeviceContext.Instance.SteadyState.Phases.FirstOrDefault().Phase, false, _viewModel.MeasTriggerOption, phaseSpecificChartData);

                    }
                    else
                    {
                        testStandardCommonController.SimulateWaveform(phaseSpecificChartData, false, _viewModel.MeasTriggerOption);
                    }

                }

                if (runTestTaskCancellationTokenSource.Token.IsCancellationRequested)
                {
                    DeviceContext.Instance.IsDeviceBusy = false;
                    System.Windows.Application.Current.Dispatcher.Invoke(() =>
                    {
                        controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy");
                    }, System.Windows.Threading.DispatcherPriority.Render);
                    return;
                }

                _viewModel.TestStatusText = "Fetching Current spectrum data";



                // Distortion limits are loaded before the harmonics are read and the spectrum is
                // shown.
                testStandardCommonController.LoadDistortionLimits();

                testStandardCommonController.GetHormonicsFromDevice();
                testStandardCommonController.DisplayCurrentSpectrum();

                _viewModel.TestStatusText = "Fetching Measurement data";

                _viewModel.LoadFrequencies();
                if (runTestTaskCancellationTokenSource.Token.IsCancellationRequested)
                {
                    DeviceContext.Instance.IsDeviceBusy = false;
                    System.Windows.Application.Current.Dispatcher.Invoke(() =>
                    {
                        controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy");
                    }, System.Windows.Threading.DispatcherPriority.Render);
                    return;
                }

                // Scalar readings for every phase are fetched and saved to the measurement XML
                // file before the images are captured.
                UpdateMeasurement(DeviceContext.Instance.SteadyState.PhaseMode.Value);

                if (runTestTaskCancellationTokenSource.Token.IsCancellationRequested)
                {
                    DeviceContext.Instance.IsDeviceBusy = false;
                    System.Windows.Application.Current.Dispatcher.Invoke(() =>
                    {
                        controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy");
                    }, System.Windows.Threading.DispatcherPriority.Render);
                    return;
                }
                // Images from earlier acquisitions are dropped, so the report uses only this
                // acquisition's images.
                WaveformImagePhase.Clear();
                CurrGraphImagePhase.Clear();

                // The EUT tab and its waveform tab are shown first, so the chart panel is laid out
                // before it is captured.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    _view.EUTTab.IsSelected = true;
                    _view.EUTTabControl.SelectedItem = _view.TestEutParameter.WaveformTab;
                    _view.TestEutParameter.WaveformTab.IsSelected = true;
                }, System.Windows.Threading.DispatcherPriority.Render);
                
                Application.Current.Dispatcher.Invoke(() =>
                {
                    _viewModel.SelectedPhaseToPlotChartData = _viewModel.Phases[0];
                }, System.Windows.Threading.DispatcherPriority.Render);

                // Each phase change is queued at Render priority. The task then waits one second
                // before capturing at Send priority, which gives the chart time to redraw with
                // that phase's data.
                System.Threading.Thread.Sleep(1000);
                Application.Current.Dispatcher.Invoke(() =>
                {
                    WaveformImagePhase.Add(new WaveformImage { Image = CaptureWaveformImage(0), PhaseNo = 0 });
                }, System.Windows.Threading.DispatcherPriority.Send);

                // Split captures phases 0 and 2, three-phase captures 0, 1 and 2, and single phase
                // captures only 0. The PhaseNo tags match the indexes ShowTestReport looks up.
                if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PowerSeries.Common.Enums.PhaseMode.Three || DeviceContext.Instance.SteadyState.PhaseMode.Value == PowerSeries.Common.Enums.PhaseMode.Split)
                {
                    if (DeviceContext.Instance.SteadyState.PhaseMode.Value != PowerSeries.Common.Enums.PhaseMode.Split)
                    {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        _viewModel.SelectedPhaseToPlotChartData = _viewModel.Phases[1];
                    }, System.Windows.Threading.DispatcherPriority.Render);

                    System.Threading.Thread.Sleep(1000);
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        WaveformImagePhase.Add(new WaveformImage { Image = CaptureWaveformImage(1), PhaseNo = 1 });
                    }, System.Windows.Threading.DispatcherPriority.Send);

                    }


                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        _viewModel.SelectedPhaseToPlotChartData = _viewModel.Phases[2];
                    }, System.Windows.Threading.DispatcherPriority.Render);

                    System.Threading.Thread.Sleep(1000);
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        WaveformImagePhase.Add(new WaveformImage { Image = CaptureWaveformImage(2), PhaseNo = 2 });
                    }, System.Windows.Threading.DispatcherPriority.Send);

                }


                    // The same capture sequence then runs on the harmonic current graph tab,
                    // selecting both the spectrum phase and the harmonic graph phase before each
                    // capture.
                    Application.Current.Dispatcher.Invoke(() =>
                        {
                            _view.EUTTabControl.SelectedItem = _view.TestEutParameter.CurrGraphTab;
                            _view.TestEutParameter.CurrGraphTab.IsSelected = true;
                        }, System.Windows.Threading.DispatcherPriority.Render);
                    System.Threading.Thread.Sleep(1000);

                  Application.Current.Dispatcher.Invoke(() =>
                    {
                        _viewModel.SelectedSpectrumPhase = _viewModel.SpectrumPhases[0];
                        _viewModel.SelectedHarmonicGraphPhase = _viewModel.CurrGraph_Phases[0];
                    }, System.Windows.Threading.DispatcherPriority.Render);

                System.Threading.Thread.Sleep(1000);


                Application.Current.Dispatcher.Invoke(() =>
                {
                    CurrGraphImagePhase.Add(new WaveformImage { Image = CaptureCurrGraphImage(0), PhaseNo = 0 });
                }, System.Windows.Threading.DispatcherPriority.Send);

                if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PowerSeries.Common.Enums.PhaseMode.Three || DeviceContext.Instance.SteadyState.PhaseMode.Value == PowerSeries.Common.Enums.PhaseMode.Split)
                {
                    if (DeviceContext.Instance.SteadyState.PhaseMode.Value != PowerSeries.Common.Enums.PhaseMode.Split)
                    {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        _viewModel.SelectedSpectrumPhase =_viewModel.SpectrumPhases[1];
                        _viewModel.SelectedHarmonicGraphPhase = _viewModel.CurrGraph_Phases[1];
                    }, System.Windows.Threading.DispatcherPriority.Render);

                    System.Threading.Thread.Sleep(1000);
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        CurrGraphImagePhase.Add(new WaveformImage { Image = CaptureCurrGraphImage(1), PhaseNo = 1 });
                    }, System.Windows.Threading.DispatcherPriority.Send);

                    }

                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        _viewModel.SelectedSpectrumPhase = _viewModel.SpectrumPhases[2];
                        _viewModel.SelectedHarmonicGraphPhase = _viewModel.CurrGraph_Phases[2];
                    }, System.Windows.Threading.DispatcherPriority.Render);

                    System.Threading.Thread.Sleep(1000);
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        CurrGraphImagePhase.Add(new WaveformImage { Image = CaptureCurrGraphImage(2), PhaseNo = 2 });
                    }, System.Windows.Threading.DispatcherPriority.Send);


                }
                // Finally, the charts and spectrum return to the first phase that has chart data.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    _viewModel.SelectedPhaseToPlotChartData = _viewModel.Phases.FirstOrDefault(x => x.Value == _viewModel.PhaseSpecificChartData.FirstOrDefault().Phase);
                    _viewModel.SelectedSpectrumPhase = _viewModel.SpectrumPhases.FirstOrDefault(x => x.Value == _viewModel.PhaseSpecificChartData.FirstOrDefault().Phase);
                }, System.Windows.Threading.DispatcherPriority.Render);
            }
            catch (Exception ex)
            {

            }
            finally
            {
                // The busy flag is cleared and the steady-state view notified on every exit,
                // including after a swallowed error.
                DeviceContext.Instance.IsDeviceBusy = false;
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy");
                }, System.Windows.Threading.DispatcherPriority.Send);
            }
        }

        /// <summary>
        /// Loads the measurement file saved for the selected test frequency, rounded to whole
        /// hertz. For example, 399.6 Hz reads Reports\MeaseData_Do160_400_Hz.xml under the current
        /// directory, the same name SerializeDo160 writes. A missing file raises an alert.
        /// </summary>
        private void OnMeasurmentFromFile(string commandParameter)
        {

            try
            {
                _viewModel.IsBusy = true;
                var saveFile = Environment.CurrentDirectory + "\\" + "Reports" + "\\MeaseData_Do160_" +
                               Math.Round((_viewModel.SelectedtestFrequency), 0).ToString(CultureInfo.InvariantCulture) +
                               "_Hz.xml";

                if (File.Exists(saveFile))
                {
                    FetachDataFromFile(saveFile);

                }
                else
                {
                    var confirmParameters = new DialogParameters
                    {
                        Content = "File Does Not Exist",
                        Owner = Application.Current.MainWindow
                    };

                    RadWindow.Alert(confirmParameters);
                }

            }
            catch (Exception ex)
            {
                Logger.Log(ex, ex.Message);
            }
            finally
            {
                _viewModel.IsBusy = false;
            }
        }
        /// <summary>
        /// Runs AcquireDataAtAllFrequencies on a background task; IsBusy and IsEnableButton are
        /// restored once the task has been started.
        /// </summary>
        private void OnAcquireDataForAllFrequency(string commandParameter)
        {
            try
            {
                _viewModel.IsBusy = true;
                _viewModel.IsEnableButton = false;
                Task t = new Task(() => AcquireDataAtAllFrequencies());
                t.Start();
                _viewModel.IsEnableButton = true;
                _viewModel.IsBusy = false;

            }
            catch (Exception ex)
            {
                _viewModel.IsEnableButton = true;
                _viewModel.IsBusy = false;
                Logger.Log(ex, ex.Message);
            }
        }

        /// <summary>
        /// In DC mode a single measurement is taken. Outside DC a frequency list is built from the
        /// checked category, and the source is set to each frequency and measured in turn.
        /// </summary>
        private void AcquireDataAtAllFrequencies()
        {
            if (DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.Dc)
            {
                UpdateMeasurement(DeviceContext.Instance.SteadyState.PhaseMode.Value);
                testStandardCommonController.DisplayCurrentSpectrum();
            }
            else
            {
                // The category checked in the selected revision sets the frequency range.
                var eutEquipCategory = _viewModel.SelectedTestStandardRevision.EquipmentCategories.Where(x => x.IsChecked).SingleOrDefault() as TestEquipmentCategory;

                _viewModel.TestFrequencies.Clear();
                var maxFreq = 800d;
                // 360 Hz is included only when the category's range reaches down to it. The upper
                // limit is the category maximum, capped at 800 Hz.
                if (eutEquipCategory.FrequencyRange.Min <= 360d)
                {
                    _viewModel.TestFrequencies.Add(360d);
                }
                if (eutEquipCategory.FrequencyRange.Max >= 800d)
                {
                    maxFreq = 800d;
                }
                else
                {
                    maxFreq = Convert.ToDouble(eutEquipCategory.FrequencyRange.Max, CultureInfo.InvariantCulture);
                }
                // Adds 400 Hz and every 50 Hz above it up to the limit. A category spanning 360 to
                // 800 Hz gives 360, 400, 450 and so on up to 800, ten frequencies in all. One with
                // a maximum of 650 Hz gets 400 to 650, six frequencies from this loop.
                for (int i = 400; i <=maxFreq; i = i + 50)
                {
                    _viewModel.TestFrequencies.Add(i);
                }
                foreach (var freq in _viewModel.TestFrequencies)
                {
                    // Each pass sets the source to the frequency it measures and saves under.
                    _viewModel.SelectedtestFrequency = freq;
                    _viewModel.Frequency = freq;
                    communicationService.Write("freq " + freq.ToString(CultureInfo.InvariantCulture));
                    // On a live device, each UpdateMeasurement also writes its results to the file
                    // named for that frequency, so every frequency in the sweep gets its own file.
                    UpdateMeasurement(DeviceContext.Instance.SteadyState.PhaseMode.Value);
                }
            }
        }

        /// <summary>
        /// Copies the latest readings from the view model into
        /// TestStandardSoftwareMeasurementsData, creating it when absent. Array indexes 0, 1 and 2
        /// become phases A, B and C. Nothing is copied in DC mode.
        /// </summary>
        private void GetMeasurementData()
        {
            try
            {
                if (DeviceContext.Instance.SteadyState.VoltageMode.Value != VoltageMode.Dc)
                {
                    if (_viewModel.TestStandardSoftwareMeasurementsData == null)
                    {
                        var teststandardsoftmeasdata = new TestStandardSoftwareMeasurementsData();
                        _viewModel.TestStandardSoftwareMeasurementsData = teststandardsoftmeasdata;
                    }
                    // The stored frequency, which is later used in the file name, is the selected
                    // test frequency, not the measured one.
                    _viewModel.TestStandardSoftwareMeasurementsData.Frequency = _viewModel.SelectedtestFrequency;
                    _viewModel.TestStandardSoftwareMeasurementsData.TotalVA = _viewModel.TotalVA;
                    _viewModel.TestStandardSoftwareMeasurementsData.DistLimit = _viewModel.DistortionLimit;

                    _viewModel.TestStandardSoftwareMeasurementsData.PhaseA.VoltRMS = _viewModel.voltRMS[0];
                    _viewModel.TestStandardSoftwareMeasurementsData.PhaseA.CurrRMS = _viewModel.currRMS[0];
                    _viewModel.TestStandardSoftwareMeasurementsData.PhaseA.AppPower = _viewModel.appPower[0];
                    _viewModel.TestStandardSoftwareMeasurementsData.PhaseA.InRushCurrent = _viewModel.inRushCurrent[0];
                    _viewModel.TestStandardSoftwareMeasurementsData.PhaseA.PowerFactor = _viewModel.powerFactor[0];
                    _viewModel.TestStandardSoftwareMeasurementsData.PhaseA.CurrentDistortion = _viewModel.currentDistortion[0];
                    _viewModel.TestStandardSoftwareMeasurementsData.PhaseA.VoltageDistortion = _viewModel.voltageDistoration[0];

                    _viewModel.TestStandardSoftwareMeasurementsData.PhaseB.VoltRMS = _viewModel.voltRMS[1];
                    _viewModel.TestStandardSoftwareMeasurementsData.PhaseB.CurrRMS = _viewModel.currRMS[1];
                    _viewModel.TestStandardSoftwareMeasurementsData.PhaseB.AppPower = _viewModel.appPower[1];
                    _viewModel.TestStandardSoftwareMeasurementsData.PhaseB.InRushCurrent = _viewModel.inRushCurrent[1];
                    _viewModel.TestStandardSoftwareMeasurementsData.PhaseB.PowerFactor = _viewModel.powerFactor[1];
                    _viewModel.TestStandardSoftwareMeasurementsData.PhaseB.CurrentDistortion = _viewModel.currentDistortion[1];
                    _viewModel.TestStandardSoftwareMeasurementsData.PhaseB.VoltageDistortion = _viewModel.voltageDistoration[1];

                    _viewModel.TestStandardSoftwareMeasurementsData.PhaseC.VoltRMS = _viewModel.voltRMS[2];
                    _viewModel.TestStandardSoftwareMeasurementsData.PhaseC.CurrRMS = _viewModel.currRMS[2];
                    _viewModel.TestStandardSoftwareMeasurementsData.PhaseC.AppPower = _viewModel.appPower[2];
                    _viewModel.TestStandardSoftwareMeasurementsData.PhaseC.InRushCurrent = _viewModel.inRushCurrent[2];
                    _viewModel.TestStandardSoftwareMeasurementsData.PhaseC.PowerFactor = _viewModel.powerFactor[2];
                    _viewModel.TestStandardSoftwareMeasurementsData.PhaseC.CurrentDistortion = _viewModel.currentDistortion[2];
                    _viewModel.TestStandardSoftwareMeasurementsData.PhaseC.VoltageDistortion = _viewModel.voltageDistoration[2];

                    _viewModel.TestStandardSoftwareMeasurementsData.CurrentHarmnicsData = _viewModel.CurrentHarmnicsData;
                    _viewModel.TestStandardSoftwareMeasurementsData.VoltageHarmnicsData = _viewModel.VoltageHarmnicsData;

                    _viewModel.TestStandardSoftwareMeasurementsData.WaveFormData = _viewModel.PhaseSpecificChartData;
                }
              

            }
            catch (Exception e)
            {
                Logger.Log(e, e.Message);
            }

        }
        /// <summary>
        /// Writes the measurements as XML to Reports under the current directory, creating the
        /// folder if needed. The file name uses the frequency rounded to whole hertz, so a later
        /// measurement at 400.2 Hz replaces one taken at 399.8 Hz. Failures are logged.
        /// </summary>
        private void SerializeDo160(TestStandardSoftwareMeasurementsData do160Soft)
        {
            try
            {
                var basefolder = Environment.CurrentDirectory + "\\" + "Reports" + "\\";
                if (!Directory.Exists(basefolder))
                {
                    Directory.CreateDirectory(basefolder);
                }
                var saveFile = basefolder + "MeaseData_Do160_" +
                               Math.Round((do160Soft.Frequency), 0).ToString(CultureInfo.InvariantCulture) +
                               "_Hz.xml";
                ObjectXMLSerializer<TestStandardSoftwareMeasurementsData>.Save(do160Soft, saveFile);
            }
            catch (Exception ex)
            {
                string errMessage = "Unable to save Steady state settings!" + Environment.NewLine + Environment.NewLine + ex.Message;
                Logger.Log(ex, ex.Message);
            }

        }
        /// <summary>
        /// Restores the view model's frequency, total VA, distortion limit, per-phase scalar
        /// readings and harmonics from a saved measurement file. It then rebuilds the EUT parameter
        /// list and reloads the frequencies on a background task. The waveform data held in the
        /// file is not copied back.
        /// </summary>
        private void FetachDataFromFile(string FileName)
        {
            try
            {
                XmlSerializer deserializer = new XmlSerializer(typeof(TestStandardSoftwareMeasurementsData));
                TextReader reader = new StreamReader(FileName);
                var olditem = (TestStandardSoftwareMeasurementsData)deserializer.Deserialize(reader);
                reader.Close();
                _viewModel.Frequency = olditem.Frequency;
                _viewModel.TotalVA = olditem.TotalVA;
                _viewModel.DistortionLimit = olditem.DistLimit;
                _viewModel.voltRMS[0] = olditem.PhaseA.VoltRMS;
                _viewModel.currRMS[0] = olditem.PhaseA.CurrRMS;
                _viewModel.appPower[0] = olditem.PhaseA.AppPower;
                _viewModel.inRushCurrent[0] = olditem.PhaseA.InRushCurrent;
                _viewModel.powerFactor[0] = olditem.PhaseA.PowerFactor;
                _viewModel.currentDistortion[0] = olditem.PhaseA.CurrentDistortion;
                _viewModel.voltageDistoration[0] = olditem.PhaseA.VoltageDistortion;

                _viewModel.voltRMS[1] = olditem.PhaseB.VoltRMS;
                _viewModel.currRMS[1] = olditem.PhaseB.CurrRMS;
                _viewModel.appPower[1] = olditem.PhaseB.AppPower;
                _viewModel.inRushCurrent[1] = olditem.PhaseB.InRushCurrent;
                _viewModel.powerFactor[1] = olditem.PhaseB.PowerFactor;
                _viewModel.currentDistortion[1] = olditem.PhaseB.CurrentDistortion;
                _viewModel.voltageDistoration[1] = olditem.PhaseB.VoltageDistortion;

                _viewModel.voltRMS[2] = olditem.PhaseC.VoltRMS;
                _viewModel.currRMS[2] = olditem.PhaseC.CurrRMS;
                _viewModel.appPower[2] = olditem.PhaseC.AppPower;
                _viewModel.inRushCurrent[2] = olditem.PhaseC.InRushCurrent;
                _viewModel.powerFactor[2] = olditem.PhaseC.PowerFactor;
                _viewModel.currentDistortion[2] = olditem.PhaseC.CurrentDistortion;
                _viewModel.voltageDistoration[2] = olditem.PhaseC.VoltageDistortion;

                _viewModel.CurrentHarmnicsData = olditem.CurrentHarmnicsData;
                _viewModel.VoltageHarmnicsData = olditem.VoltageHarmnicsData;

                _viewModel.LoadEUTParametrs();

                Task voltGraphTask =
                new Task(() => _viewModel.LoadFrequencies());
                voltGraphTask.Start();
            }
            catch (Exception ex)
            {
                Logger.Log(ex, ex.Message);
            }

        }
        /// <summary>
        /// Reads scalar measurements for each active phase and saves them; nothing happens unless
        /// the device is live. Outside DC, the source frequency is read first and stored on both
        /// the device context and the view model.
        /// </summary>
        private void UpdateMeasurement(PowerSeries.Common.Enums.PhaseMode phMode)
        {
            double totalVA = 0;
            int num_channels;

            try
            {
                if (DeviceContext.Instance.DeviceConnectionStatus.ConnectionStatus == DeviceConnectionStatusMode.Live)
                {
                    int increment;


                    if (DeviceContext.Instance.SteadyState.VoltageMode.Value != VoltageMode.Dc)
                    {
                        // freq? returns the present source frequency, which is parsed with the
                        // invariant culture.
                        var result = communicationService.Read("freq?");


                        DeviceContext.Instance.SteadyState.Frequency.CurrentValue = Double.Parse
                                                (result.DeviceValue, CultureInfo.InvariantCulture);
                        _viewModel.Frequency = DeviceContext.Instance.SteadyState.Frequency.CurrentValue;

                    }

                    // Single reads index 0 only. Split and three-phase both count three channels,
                    // but split steps by 2 below and so reads indexes 0 and 2. Any other mode
                    // reads none.
                    switch (phMode)
                    {
                        case PowerSeries.Common.Enums.PhaseMode.Single:
                            num_channels = 1;
                            break;

                        case PowerSeries.Common.Enums.PhaseMode.Split:
                            num_channels = 3;
                            break;

                        case PowerSeries.Common.Enums.PhaseMode.Three:
                            num_channels = 3;
                            break;
                        default:
                            num_channels = 0;
                            break;
                    }

                    increment = 1;
                    if (phMode == PowerSeries.Common.Enums.PhaseMode.Split)
                    {
                        increment = 2;

                    }


                    // The loop advances by increment inside its body. TotalVA sums the apparent
                    // power of the phases read; for example, 1200 and 800 in split mode give 2000.
                    for (var iphase = 0; iphase < num_channels;)
                    {
                        // A cancel between phases releases the device and returns before anything
                        // is saved.
                        if (runTestTaskCancellationTokenSource.Token.IsCancellationRequested)
                        {
                            DeviceContext.Instance.IsDeviceBusy = false;
                            System.Windows.Application.Current.Dispatcher.Invoke(() =>
                            {
                                controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy");
                            }, System.Windows.Threading.DispatcherPriority.Render);
                            return;
                        }
                        FetchScalarMeasurements(iphase);

                        totalVA = totalVA + _viewModel.appPower[iphase];

                        iphase = iphase + increment;

                    }

                    _viewModel.TotalVA = totalVA;
                    // Both limit fields read n/a after every update.
                    _viewModel.Limit1 = "n/a";
                    _viewModel.Limit2 = "n/a";
                    // The order matters: the EUT list is rebuilt from the new values, then they
                    // are copied into the measurement object, which SerializeDo160 writes to disk.
                    _viewModel.LoadEUTParametrs();
                    GetMeasurementData();
                    SerializeDo160(_viewModel.TestStandardSoftwareMeasurementsData);
                }

            }
            catch (Exception ex)
            {
                Logger.Log(ex, ex.Message);
            }


        }

        /// <summary>
        /// Arms a synced ascii acquisition and reads voltage, then current, waveforms into new
        /// PhaseSpecificChartData entries. Split skips phase B, three-phase reads every phase, and
        /// other modes read phase A. Entries are appended without clearing earlier ones, and errors
        /// are logged.
        /// </summary>
        private void UpdateWaveFormData()
        {
            try
            {

                communicationService.Write("meas:array:mode asc");

                testStandardCommonController.SetTriggerMeasurementOptions();

                communicationService.Write("trig:sync:sour phase");
                communicationService.Write("trig:sync:phas 0");
                communicationService.Write("trig:acq:sour sync");
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    _view.TestEutParameter.XAxis.MajorTickInterval = (int)(_viewModel.MeasTriggerOption.DataPoints / 10);
                }, System.Windows.Threading.DispatcherPriority.Send);

              
                if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PowerSeries.Common.Enums.PhaseMode.Split)
                {
                    DeviceContext.Instance.SteadyState.Phases.ToList().ForEach(phaseentity =>
                    {
                        if (phaseentity.Phase != Phase.B)
                        {

                            var phaseSpecificChartData = new PhaseSpecificChartData { Phase = phaseentity.Phase };
                            _viewModel.PhaseSpecificChartData.Add(phaseSpecificChartData);


                            testStandardCommonController.MeasureWaveformData(phaseentity.Phase, true, _viewModel.MeasTriggerOption, phaseSpecificChartData);

                            testStandardCommonController.MeasureWaveformData(phaseentity.Phase, false, _viewModel.MeasTriggerOption, phaseSpecificChartData);
                        }
                    });
                }
                else if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PowerSeries.Common.Enums.PhaseMode.Three)
                {
                    DeviceContext.Instance.SteadyState.Phases.ToList().ForEach(phaseentity =>
                    {
                        var phaseSpecificChartData = new PhaseSpecificChartData { Phase = phaseentity.Phase };
                        _viewModel.PhaseSpecificChartData.Add(phaseSpecificChartData);

                        testStandardCommonController.MeasureWaveformData(phaseentity.Phase, true, _viewModel.MeasTriggerOption, phaseSpecificChartData);

                        testStandardCommonController.MeasureWaveformData(phaseentity.Phase, false, _viewModel.MeasTriggerOption, phaseSpecificChartData);
                    });
                }
                else
                {
                    var phaseSpecificChartData = new PhaseSpecificChartData { Phase = Phase.A };
                    _viewModel.PhaseSpecificChartData.Add(phaseSpecificChartData);

                    testStandardCommonController.MeasureWaveformData(DeviceContext.Instance.SteadyState.Phases.FirstOrDefault().Phase, true, _viewModel.MeasTriggerOption, phaseSpecificChartData);

                    testStandardCommonController.MeasureWaveformData(DeviceContext.Instance.SteadyState.Phases.FirstOrDefault().Phase, false, _viewModel.MeasTriggerOption, phaseSpecificChartData);
                }




            }
            catch (Exception ex)
            {
                Logger.Log(ex, ex.Message);
            }
        }

        /// <summary>
        /// Reads one phase's scalar values into the view model arrays at index iphase. Instrument
        /// channels are numbered from 1, so iphase 2 selects channel 3 with inst:coup
        /// none;:inst:nsel 3.
        /// </summary>
        private void FetchScalarMeasurements(int iphase)
        {
            try
            {               
                string cmd;
                // The measured frequency is fetched once per update, on the first phase, and only
                // outside DC.
                if (iphase == 0)
                {
                    if (DeviceContext.Instance.SteadyState.VoltageMode.Value != VoltageMode.Dc)
                    {
                        cmd = "fetc:freq?";
                        var result = communicationService.Read(cmd);
                        _viewModel.Frequency = double.Parse(result.DeviceValue, System.Globalization.CultureInfo.InvariantCulture);
                    }
                }

                cmd = "inst:coup none;:inst:nsel " + (iphase + 1).ToString();
                communicationService.Write(cmd);

                string cmd2;
                string cmd3;
                string cmd4;
                string cmd5;
                string cmd6;
                string cmd7;
                string cmd8;


                cmd2 = "";
                cmd3 = "";
                cmd4 = "";
                cmd5 = "";
                cmd6 = "";
                cmd7 = "";
                cmd8 = "";

                // DC reads voltage, current and power. Power replies are multiplied by 1000, so
                // 1.2 becomes 1200.
                if (DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.Dc)
                {
                     cmd2 = "meas:volt:dc?";
                    var result = communicationService.Read(cmd2);
                    _viewModel.voltRMS[iphase] = double.Parse(result.DeviceValue, System.Globalization.CultureInfo.InvariantCulture);

                     cmd3 = "fetc:curr:dc?";
                    var result1 = communicationService.Read(cmd3);
                    _viewModel.currRMS[iphase] = double.Parse(result1.DeviceValue, System.Globalization.CultureInfo.InvariantCulture);

                     cmd4 = "fetc:pow:dc?";
                    var result2 = communicationService.Read(cmd4);
                    _viewModel.appPower[iphase] = double.Parse(result2.DeviceValue, System.Globalization.CultureInfo.InvariantCulture) * 1000;

                }
                else
                {
                     // AC also reads the power factor, plus the total harmonic distortion of
                     // current and voltage when the advanced option is on. Without that option,
                     // the distortion arrays keep their earlier values.
                     cmd2 = "meas:volt:ac?";
                    var result = communicationService.Read(cmd2);
                    _viewModel.voltRMS[iphase] = double.Parse(result.DeviceValue, System.Globalization.CultureInfo.InvariantCulture);

                     cmd3 = "fetc:curr:ac?";
                    var result1 = communicationService.Read(cmd3);
                    _viewModel.currRMS[iphase] = double.Parse(result1.DeviceValue, System.Globalization.CultureInfo.InvariantCulture);

                     cmd4 = "fetc:pow:ac:app?";
                    var result2 = communicationService.Read(cmd4);
                    _viewModel.appPower[iphase] = double.Parse(result2.DeviceValue, System.Globalization.CultureInfo.InvariantCulture) * 1000;

                     cmd5 = "fetc:pow:ac:pfac?";
                    var result3 = communicationService.Read(cmd5);
                    _viewModel.powerFactor[iphase] = double.Parse(result3.DeviceValue, System.Globalization.CultureInfo.InvariantCulture);

                    if (DeviceContext.Instance.SteadyState.IsAdvOptFeatEnabled)
                    {
                         cmd6 = "fetc:curr:harm:thd?";
                        var result5 = communicationService.Read(cmd6);
                        _viewModel.currentDistortion[iphase] = double.Parse(result5.DeviceValue, System.Globalization.CultureInfo.InvariantCulture);

                         cmd7 = "fetc:volt:harm:thd?";
                        var result6 = communicationService.Read(cmd7);
                        _viewModel.voltageDistoration[iphase] = double.Parse(result6.DeviceValue, System.Globalization.CultureInfo.InvariantCulture);
                    }

                }
                // In both modes, the peak current amplitude is stored as the phase's inrush
                // current. A reply that fails to parse is logged and leaves the remaining values
                // of this phase unchanged.
                cmd8 = "meas:curr:ampl:max?";
                var result7 = communicationService.Read(cmd8);
                _viewModel.inRushCurrent[iphase] = double.Parse(result7.DeviceValue, System.Globalization.CultureInfo.InvariantCulture);
               
            }
            catch (Exception ex)
            {
                Logger.Log(ex, ex.Message);
            }
        }

    }

}
