/*
 * Drives a screen that runs transient test step lists on a programmable power source, measures the
 * equipment under test and builds a printable report. The static constructor creates one shared
 * view, one view model and the single Instance. The private constructor binds every view-model
 * command, grid event and messenger subscription to handlers in this class. A run starts in
 * RunTestCommandHandler, which checks the output relay and starts RunTest on a task; RunTest calls
 * RunTransient for the step lists and then, optionally, AcquireEUTData, which fetches waveforms,
 * harmonics and scalar readings and captures chart images for ShowTestReport. Background work
 * shares runTestTaskCancellationTokenSource for cancellation and sets
 * DeviceContext.Instance.IsDeviceBusy while it talks to the device.
 */
using PowerSeries.UiPlugin.Core;
using System.Collections.Generic;
using System.Linq;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using NorveRex.PresentationEntities;
using PowerSeries.Core.Mvvm;
using PowerSeries.Core.Mvvm.Extensions;
using PowerSeries.Core.Mvvm.Helpers;
using PowerSeries.Core.Mvvm.Messanger;
using System;
using System.Globalization;
using PowerSeries.Communication.Contracts.Exceptions;
using NorveRex.Controller;
using Telerik.Reporting;
using PowerSeries.Common.Enums;
using NorveRex.PresentationEntities.Enums;
using PowerSeries.Common.Entities;
using PowerSeries.Common.Logging;
using NorveRex.Views.TestStandards.Entities;
using NorveRex.Views.TestStandards.MIL704.Software;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Text;
using NorveRex.Views.TestStandards.Core;
using System.IO;
using System.Windows.Threading;
using System.Xml.Serialization;
using System.Timers;
using PowerSeries.Common;
using DeviceContext = NorveRex.PresentationEntities.DeviceContext;
using System.ComponentModel;
using Unity;
using System.Windows;
using PowerSeries.Services;
using NorveRex.Views.TestStandards.AirbusAMD24.Software.Report;
using NorveRex.Views.TestStandards.AirbusAMD24.Software.Revisions;

namespace NorveRex.Views.TestStandards.AirbusAMD24.Software
{
    /// <summary>
    /// Only one instance ever exists: the constructor is private and is called once, from the
    /// static constructor. Callers reach it through Instance.
    /// </summary>
    public class AirbusAMD24SoftwareViewController : IViewController
    {
        #region Private Members

        /// <summary>
        /// Created once in the static constructor, so every handler and every capture in this class
        /// works on the same controls.
        /// </summary>
        private static readonly AirbusAMD24SoftwareView _view;

        /// <summary>
        /// A new timer with a 1000 ms interval is built on each RunTestCommandHandler call, but it
        /// is not started there. RunTransient stops it before each step and starts it after the
        /// step's :init. It stays null until the first run, which is why AbortTest checks it before
        /// stopping it.
        /// </summary>
        private System.Timers.Timer testTimer;

        /// <summary>
        /// Shared by every method here and set as the view's DataContext, so any property assigned
        /// on it shows up in the bound controls.
        /// </summary>
        private static readonly AirbusAMD24SoftwareViewModel _viewModel;

        /// <summary>
        /// Resolved by registration name from the Unity container. The as cast leaves it null if
        /// the registration has another type.
        /// </summary>
        private static NorveRex.Controller.ApplicationController controller =null;

        readonly DeviceCommunicationService communicationService;
        /// <summary>
        /// Supplies step rows for a selected test section whose TestData is still empty; see the
        /// TestSection branch of _viewModel_PropertyChanged.
        /// </summary>
        IniFileProviderForMil704Do160AbdBoeing787Test testDataProvider = new IniFileProviderForMil704Do160AbdBoeing787Test();
        /// <summary>
        /// Shared cancellation signal for the run, the transient loop, the trigger polling and the
        /// measurement acquisition. RunTestCommandHandler and OnUpdateMeasurement each replace it
        /// with a fresh source, so a cancel left over from an earlier abort does not stop new work.
        /// AbortTestCommandHandler cancels whichever source is current at that moment.
        /// </summary>
        private CancellationTokenSource runTestTaskCancellationTokenSource = new CancellationTokenSource();

        /// <summary>
        /// Its token goes only to the task that runs AbortTest. It is replaced on every abort.
        /// </summary>
        private CancellationTokenSource abortTaskCancellationTokenSource = new CancellationTokenSource();

        /// <summary>
        /// A new report object is created on each ShowTestReport call and handed to the report
        /// viewer.
        /// </summary>
        private AirbusAMD24TestReport AirbusAMD24TestReport;

        /// <summary>
        /// Carries the No answer from OnConfirmationWindowClosed back to RunTestCommandHandler. The
        /// handler resets it to false after reading it, so a No affects only one run attempt.
        /// </summary>
        private bool bDontSwitchOnRelay = false;

       /// <summary>
       /// These three arrays are allocated in the constructor with MAX_HARMS entries from the
       /// common controller.
       /// </summary>
       private double[] ArrPhaseACurrent;
        private double[] ArrPhaseBCurrent;
        private double[] ArrPhaseCCurrent;
       

        /// <summary>
        /// Keeps the result of the frequency write sent in Initialize.
        /// </summary>
        private SimpleOperationResult writeOperationResult;
        /// <summary>
        /// Created with the shared view model. It does the list programming, waveform measurement,
        /// harmonic display, time estimates and chart-to-image conversion that the handlers here
        /// ask for.
        /// </summary>
        private readonly TestStandardCommonController testStandardCommonController;

        /// <summary>
        /// Chart snapshots are tagged with PhaseNo 0, 1 or 2. AcquireEUTData clears and refills
        /// them, and ShowTestReport looks each one up by phase index when it builds the report
        /// graphs.
        /// </summary>
        private ObservableCollection<WaveformImage> WaveformImagePhase = new ObservableCollection<WaveformImage>();
        private ObservableCollection<WaveformImage> CurrGraphImagePhase = new ObservableCollection<WaveformImage>();

        /// <summary>
        /// Set after the first waveform download, which happens when the view loads while the
        /// connection is live. From then on, a revision change downloads the new revision's
        /// waveforms and the load handler does not download again.
        /// </summary>
        private bool bWaveformsLoaded = false;
        #endregion

        /// <summary>
        /// Runs once, before Instance is first used. The view, the view model and the column
        /// binding must exist before Instance is built, because the instance constructor subscribes
        /// to the view's grids and reads _viewModel.
        /// </summary>
        static AirbusAMD24SoftwareViewController()
        {
            controller =DeviceContext.Instance.UnityContainer.Resolve(typeof(ApplicationController), "ApplicationController") as ApplicationController;
            _viewModel = new AirbusAMD24SoftwareViewModel();
            _view = new AirbusAMD24SoftwareView();
            _viewModel.Revisions = new ObservableCollectionEx<TestStandardRevision>();
            _view.DataContext = _viewModel;
            // The view model gets the grid's own column collection.
            // TriggerOptions_ItemPropertyChanged and the common controller can then show or hide
            // columns by name.
            _viewModel.TestDataGridColumns = _view.TestSetup.TestDataGrid.Columns;

            // Assigned last, after the view and view model are fully wired.
            Instance = new AirbusAMD24SoftwareViewController();
        }

        /// <summary>
        /// Binds the shared view and view model to this instance. testStandardCommonController is
        /// created first because its MAX_HARMS sizes the three current arrays below.
        /// </summary>
        private AirbusAMD24SoftwareViewController()
        {
            testStandardCommonController = new TestStandardCommonController(_viewModel);

            _view.TestSetup.testSectionGrid.SelectionChanged += testSectionGrid_SelectionChanged;
            _view.TestSetup.testSectionGrid.Loaded += testSectionGrid_Loaded;
            this.ArrPhaseACurrent = new double[this.testStandardCommonController.MAX_HARMS];
            this.ArrPhaseBCurrent = new double[this.testStandardCommonController.MAX_HARMS];
            this.ArrPhaseCCurrent = new double[this.testStandardCommonController.MAX_HARMS];
            communicationService =
                DeviceContext.Instance.UnityContainer.Resolve(typeof(DeviceCommunicationService),
                                                              "DeviceCommunicationService") as DeviceCommunicationService;

            // Each RelayCommand forwards its string parameter to a handler. None of the handlers
            // in this class read that parameter.
            _viewModel.RunTestCommand = new RelayCommand<string>((commandParamter) =>
            {
                RunTestCommandHandler(commandParamter);

            });

            _viewModel.AbortTestCommand = new RelayCommand<string>((commandParamter) =>
            {
                AbortTestCommandHandler(commandParamter);

            });

            _viewModel.ShowTestReportCommand = new RelayCommand<string>((commandParamter) =>
            {
                this.ShowTestReportCommandHandler(commandParamter);

            });

            _viewModel.LoadTestCommand = new RelayCommand<string>((commandParamter) =>
            {
                this.LoadTestCommandHandler(commandParamter);

            });
            _viewModel.SaveTestCommand = new RelayCommand<string>((commandParamter) =>
            {
                this.SaveTestCommandHandler(commandParamter);
            });

            _viewModel.InsertAboveCommand = new RelayCommand<string>((commandParamter) =>
            {
                this.InsertAboveCommandHandler(commandParamter);
            });
            _viewModel.InsertBelowCommand = new RelayCommand<string>((commandParamter) =>
            {
                this.InsertBelowCommandHandler(commandParamter);
            });

            _viewModel.DeleteCommand = new RelayCommand<string>((commandParamter) =>
            {
                this.DeleteCommandHandler(commandParamter);
            });

            _view.TestSetup.TestDataGrid.CellEditEnded += this.TestDataGrid_CellEditEnded;
            _view.TestSetup.testSectionGrid.SelectionChanging += testSectionGrid_SelectionChanging;
            // When the global voltage mode, phase mode or range mode changes, the column and
            // equipment-category rules are applied again, so the grids follow the steady-state
            // settings.
            Messenger.Default.Register<SteadyStateVoltageModeMessage>(this,voltageModes_Selected);
            Messenger.Default.Register<PhaseModeMessage>(this,phaseModes_Selected);
            Messenger.Default.Register<SteadyStateVoltageRangeModeMessage>(this,voltageRangeModes_Selected);

            // Subscribed before LoadRevisions runs. The revision selection made inside
            // LoadRevisions therefore reaches the SelectedTestStandardRevision branch, which loads
            // the categories and checks the first one.
            _viewModel.PropertyChanged += _viewModel_PropertyChanged;

            // Revisions starts empty from the static constructor, and this constructor runs once,
            // so revisions are loaded exactly once. The item handler is attached only after
            // loading, so the IsChecked set inside LoadRevisions does not pass through
            // Revisions_ItemPropertyChanged.
            if (_viewModel.Revisions.Count == 0)
            {
                LoadRevisions();
                _viewModel.Revisions.ItemPropertyChanged +=
                Revisions_ItemPropertyChanged;
            }

            _viewModel.ShowBnCPhaseColumns.PropertyChanged += ShowBnCPhaseColumns_PropertyChanged;
          
            // Uses the first font family found in the application's resources folder as the
            // digital display font. Digitalfont is null if none is found.
            var dataCollection = System.Windows.Media.Fonts.GetFontFamilies(new Uri("pack://application:,,,/"), 
                "./resources/");
            _viewModel.Digitalfont = dataCollection.FirstOrDefault();
            // Subscribed before Initialize checks the first trigger option, so that check
            // immediately sets the visibility of the trigger-pulse column.
            _viewModel.TriggerOptions.ItemPropertyChanged += TriggerOptions_ItemPropertyChanged;
            _view.Loaded += _view_Loaded;
            _viewModel.ClearCommand = new RelayCommand<string>((commandParamter) =>
            {
                ClearInrushCurrent(commandParamter);
            });

            _viewModel.UpdateMeasurmentCommand = new RelayCommand<string>((commandParameter) =>
            {
                OnUpdateMeasurement(commandParameter);
            });

            _viewModel.MeasurementFromFileCommand = new RelayCommand<string>((commandParameter) =>
            {
                OnMeasurmentFromFile(commandParameter);
            });

            _viewModel.AquireFrequencyCommand = new RelayCommand<string>((commandParameter) =>
            {
                OnAcquireDataForAllFrequency(commandParameter);
            });

            _viewModel.AbortMeasurmentCommand = new RelayCommand<string>((commandParameter) =>
            {
                this.OnAbortMeasurment(commandParameter);
            });

            this.WaveformImagePhase = new ObservableCollection<WaveformImage>();
            this.CurrGraphImagePhase = new ObservableCollection<WaveformImage>();

            // testTimer_Elapsed reads these fields on every tick, so they must be non-null before
            // the first run starts the timer.
            this.currentStep = new TransientStepScpiCommand();
            this.stepTimeWatch = new Stopwatch();
            this.dwellTimeList = new ObservableCollection<double>();

        }
        /// <summary>
        /// Fires before the section selection moves. It keeps the current step row scrolled into
        /// view and, if cells were edited, asks whether to save while the old section's rows are
        /// still the current ones.
        /// </summary>
        private void testSectionGrid_SelectionChanging(object sender, SelectionChangingEventArgs e)
        {

            if (_view.TestSetup.TestDataGrid.SelectedItem != null)
            {
                _view.TestSetup.TestDataGrid.ScrollIntoView(_view.TestSetup.TestDataGrid.SelectedItem);
            }
            if (this.bTestParametersEdited)
            {
                PromptUserToSaveTestList();
            }
        }

        /// <summary>
        /// Non-modal confirmation. The answer is handled in OnTestSaveConfirmationWindowClosed,
        /// where Yes maps to the OK button.
        /// </summary>
        public void PromptUserToSaveTestList()
        {
            string strMessage = string.Empty;
            strMessage = "You made changes to test parameters\nWould you like to save these changes?";
            DialogParameters parameters = new DialogParameters();
            parameters.Content = strMessage;
            parameters.OkButtonContent = "Yes";
            parameters.CancelButtonContent = "No";
            parameters.Closed += OnTestSaveConfirmationWindowClosed;
            parameters.Owner = System.Windows.Application.Current.MainWindow;

            RadWindow.Confirm(parameters);
        }
        /// <summary>
        /// Flags an edit only when both the old and the new value are non-null and their string
        /// forms differ. Changing 400 to 400 is not flagged, and neither is an edit whose old or
        /// new value is null.
        /// </summary>
        private void TestDataGrid_CellEditEnded(object sender, GridViewCellEditEndedEventArgs e)
        {
            if (e != null)
            {
                if (e.NewData != null && e.OldData != null)
                {
                    if (e.NewData.ToString() != e.OldData.ToString())
                    {
                        this.bTestParametersEdited = true;
                    }
                }
            }
        }

        /// <summary>
        /// Yes opens the save dialog through SaveTestCommandHandler. Either answer clears the edit
        /// flag, even if the save dialog is then cancelled.
        /// </summary>
        private void OnTestSaveConfirmationWindowClosed(object sender, WindowClosedEventArgs e)
        {
            if (e.DialogResult.HasValue && e.DialogResult.Value)
            {
                this.SaveTestCommandHandler(null);
                this.bTestParametersEdited = false;
            }
            else
            {
                this.bTestParametersEdited = false;
            }
        }
        /// <summary>
        /// Applies the current steady-state voltage, range and phase modes to the categories and
        /// the grid columns. It then checks the first trigger option, so TriggerOptions must not be
        /// empty.
        /// </summary>
        public void Initialize()
        {
            testStandardCommonController.ChangeEquipmentCategoryBehaviourOnChangeOfVoltageMode(DeviceContext.Instance.SteadyState.VoltageMode);
            testStandardCommonController.ChangeEquipmentCategoryBehaviourOnChangeOfVoltageRangeMode(DeviceContext.Instance.SteadyState.VoltageRangeMode);
            testStandardCommonController.SetTestDataGridColumnsVisibility(DeviceContext.Instance.SteadyState.PhaseMode, DeviceContext.Instance.SteadyState.VoltageMode);

            _viewModel.TriggerOptions.FirstOrDefault().IsChecked = true;

            // For any mode except DcOnly, the frequency list is loaded and the selected frequency
            // is written as "freq <value>" in invariant culture, so 400.5 is sent as "freq 400.5"
            // whatever the UI culture is.
            if (DeviceContext.Instance.SteadyState.VoltageMode.Value != VoltageMode.DcOnly)
            {
                _viewModel.LoadFrequencies();
                writeOperationResult = communicationService.Write("freq " + _viewModel.SelectedtestFrequency.ToString(CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// A revision that becomes checked is made the selected revision. Unchecking raises nothing
        /// here, so the selection stays on the last revision that was checked.
        /// </summary>
        void Revisions_ItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (sender is TestStandardRevision)
            {
                TestStandardRevision revision = sender as TestStandardRevision;
                if (revision.IsChecked)
                {
                    _viewModel.SelectedTestStandardRevision = revision;
                }
            }
        }

        /// <summary>
        /// Only the newly checked option decides: Off hides the trigger-pulse column and any other
        /// option shows it. Events from unchecked options are ignored, so the order in which
        /// options toggle does not matter.
        /// </summary>
        void TriggerOptions_ItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (sender is OptionItem<TestStandardTriggerOptions>)
            {
                OptionItem<TestStandardTriggerOptions> optn = sender as OptionItem<TestStandardTriggerOptions>;
                if (optn.IsChecked)
                {
                    if (optn.Value == TestStandardTriggerOptions.Off)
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
        /// Enables the harmonic-graph phase choices to match the wiring. Four_Wire uses A and C
        /// (indexes 0 and 2), ThreePhase uses all three, and any other mode uses A alone. Phase A
        /// is checked in every case. The frequency field is shown only for AC and AcDc.
        /// </summary>
        void _view_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.Four_Wire)
            {
                _viewModel.CurrGraph_Phases[0].IsEnabled = true;
                _viewModel.CurrGraph_Phases[1].IsEnabled = false;
                _viewModel.CurrGraph_Phases[2].IsEnabled = true;
                _viewModel.CurrGraph_Phases[0].IsChecked = true;
                _viewModel.IsPhaseBVisible = false;
                _viewModel.IsPhaseCVisible = true;
            }
            else if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.ThreePhase)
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
            if (DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.AC || DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.AcDc)
            {
                _viewModel.IsFrequencyVisible = true;
            }
            else
            {
                _viewModel.IsFrequencyVisible = false;
            }
            // Sends the selected revision's waveform list to the device once, the first time the
            // view loads while the connection is live. Later loads skip it because of the flag.
            if ((DeviceContext.Instance.DeviceConnectionStatus.ConnectionStatus == DeviceConnectionStatusMode.Live) && (!bWaveformsLoaded))
            {
                testStandardCommonController.DownloadWaveformsToDevice(_viewModel.SelectedTestStandardRevision.WaveformsListFileName);
                bWaveformsLoaded = true;
            }
        }
        private void testTimer_Tick(object sender, EventArgs e)
        {
            _viewModel.TestTimeElapsed += 1.0d;
        }

        /// <summary>
        /// Shows the phase B and C columns of the step grid while the checkbox is checked and hides
        /// them otherwise. Other property changes on the checkbox are ignored.
        /// </summary>
        void ShowBnCPhaseColumns_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsChecked")
            {
                if (_viewModel.ShowBnCPhaseColumns.IsChecked)
                    testStandardCommonController.SetVisibilityofPhaseBandCColumnsOfTestDataGrid(true);
                else
                    testStandardCommonController.SetVisibilityofPhaseBandCColumnsOfTestDataGrid(false);
            }
        }
        /// <summary>
        /// Uses the phase mode from the message together with the current voltage mode, because the
        /// message carries only the phase mode. Range rules are then applied again.
        /// </summary>
        private void phaseModes_Selected(PhaseModeMessage message)
        {
            if (message != null)
            {
                testStandardCommonController.SetTestDataGridColumnsVisibility(message.PhaseMode, DeviceContext.Instance.SteadyState.VoltageMode);
                testStandardCommonController.ChangeEquipmentCategoryBehaviourOnChangeOfVoltageRangeMode(DeviceContext.Instance.SteadyState.VoltageRangeMode);
            }
        }
        /// <summary>
        /// Only the range rules depend on this message. Columns are not touched.
        /// </summary>
        private void voltageRangeModes_Selected(SteadyStateVoltageRangeModeMessage message)
        {
            if (message != null)
            {
                testStandardCommonController.ChangeEquipmentCategoryBehaviourOnChangeOfVoltageRangeMode(message.VoltageRangeMode);
            }
        }
        /// <summary>
        /// Routes view-model changes by property-name string. If a property is renamed in the view
        /// model, the matching branch here stops running, and no error is reported.
        /// </summary>
        void _viewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SelectedTestStandardRevision")
            {
                if (_viewModel.SelectedTestStandardRevision != null)
                {
                    // A revision's content is loaded lazily, the first time it is selected with no
                    // categories.
                    if (_viewModel.SelectedTestStandardRevision.EquipmentCategories.Count == 0)
                    {
                        _viewModel.SelectedTestStandardRevision.LoadTestStandardContent();
                    }

                    _viewModel.SelectedTestStandardRevision.EquipmentCategories.ItemPropertyChanged += (EquipmentCategories_ItemPropertyChanged);
                    // Checks the first category and unchecks all the others, so exactly one is
                    // checked afterwards. AcquireDataAtAllFrequencies relies on this through
                    // SingleOrDefault. The revision must have at least one category.
                    _viewModel.SelectedTestStandardRevision.EquipmentCategories[0].IsChecked = true;

                    _viewModel.SelectedTestStandardRevision.EquipmentCategories.Where(x => x != _viewModel.SelectedTestStandardRevision.EquipmentCategories[0])
                        .ToList().ForEach(x => x.IsChecked = false);
                    testStandardCommonController.ChangeEquipmentCategoryBehaviourOnChangeOfVoltageMode(DeviceContext.Instance.SteadyState.VoltageMode);
                    testStandardCommonController.ChangeEquipmentCategoryBehaviourOnChangeOfVoltageRangeMode(DeviceContext.Instance.SteadyState.VoltageRangeMode);

                    // Waveforms for a newly selected revision are downloaded only after the
                    // view-load path has done the first download. Before that, nothing is sent.
                    if (bWaveformsLoaded)
                    {
                        testStandardCommonController.DownloadWaveformsToDevice(_viewModel.SelectedTestStandardRevision.WaveformsListFileName);
                    }
                }
            }
            else if (e.PropertyName == "TestSection")
            {
                // When the selected section has no rows, the provider fills them and default
                // transient steps are built if the section has none. The estimated time is then
                // computed from the section's steps. A section that already has rows only gets the
                // estimate recalculated.
                if (_viewModel.TestSection != null)
                {
                    if (_viewModel.TestSection.TestData.Count == 0)
                    {
                        ObservableCollection<Mil704Do160AbdBoeing787TestDataSchema> filetestData = testDataProvider.GetTestDataByTest(_viewModel.TestSection);
                        if (filetestData != null)
                        {
                            if (filetestData.Count > 0)
                            {
                                filetestData.ToList().ForEach(x => _viewModel.TestSection.TestData.Add(x));
                                if (_viewModel.TestSection.TransientSteps.Count == 0)
                                {
                                    _viewModel.TestSection.TransientSteps = testStandardCommonController.GetTransientSteps();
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
                // Dispatcher.Invoke runs the swap on the UI thread whether the change was raised
                // there or on a worker thread. It finds the chart data for the chosen phase and
                // binds its voltage and current series. If no entry has that phase, the charts
                // keep their old data.
                System.Windows.Application.Current.Dispatcher.Invoke((Action)(() =>
                {
                    PhaseSpecificChartData phasecharData = _viewModel.PhaseSpecificChartData.FirstOrDefault(x => x.Phase == _viewModel.SelectedPhaseToPlotChartData.Value);
                    if (phasecharData != null)
                    {
                        _viewModel.ChartVoltData = phasecharData.ChartVoltData;
                        _viewModel.ChartCurrentData = phasecharData.ChartCurrentData;
                    }
                }));
            }
            else if (e.PropertyName == "SelectedSpectrumPhase")
            {
                System.Windows.Application.Current.Dispatcher.Invoke((Action)(() =>
                {
                    PhaseSpecificCurrentSpectrum phasecharData = _viewModel.PhaseSpecificCurrentSpectrum.FirstOrDefault(x => x.Phase == _viewModel.SelectedSpectrumPhase.Value);
                    if (phasecharData != null)
                    {
                        _viewModel.SelectedPhaseToCurrentSpectrum = phasecharData;
                    }
                }));
            }
            else if (e.PropertyName == "SelectedHarmonicGraphPhase")
            {
                System.Windows.Application.Current.Dispatcher.Invoke((Action)(() =>
                {
                    // Plots harmonics only when a spectrum phase is selected and harmonic data
                    // exists. The data used is the entry whose phase matches the harmonic-graph
                    // selection.
                    if ((_viewModel.SelectedSpectrumPhase != null) && (_viewModel.CurrentHarmnicsData != null) && _viewModel.CurrentHarmnicsData.Count > 0)
                    {
                        HarmnicsData harmonic = _viewModel.CurrentHarmnicsData.FirstOrDefault(x => x.Phase == _viewModel.SelectedHarmonicGraphPhase.Value);
                        if (harmonic != null)
                            testStandardCommonController.HarmonicGraphData(harmonic.Data.ToArray());
                    }
                }));
            }
            else if (e.PropertyName == "SelectedTestData")
            {
                // FullTest builds steps from every row. Other options build a single step from the
                // selected row, or leave the list empty when no row is selected, which gives the
                // estimate for zero steps. One execution option must be checked, since .Value is
                // read from FirstOrDefault.
                List<TransientStepScpiCommand> transList = new List<TransientStepScpiCommand>();
                if (_viewModel.TestExceutionOptions.FirstOrDefault(x => x.IsChecked).Value == TestExceutionOption.FullTest)
                    transList = testStandardCommonController.GetTransientSteps();
                else if (_viewModel.SelectedTestData!=null)
                    transList = testStandardCommonController.GetSingleTransientStep();

                if (_viewModel.TestSection != null)
                {
                    _viewModel.TestSection.TransientSteps = transList;
                }
                // The estimate is computed on the calling thread, and only the assignment is moved
                // to the UI thread.
                string testTime = testStandardCommonController.CalculateEstimatedTestTime(transList);
                System.Windows.Application.Current.Dispatcher.Invoke((Action)(() =>
                {
                    _viewModel.EstimatedTestTime = testTime;
                }));
            }
        }
        /// <summary>
        /// Applies the voltage-mode rules from the message, then the range rules from the current
        /// settings, because a new voltage mode can change which ranges apply.
        /// </summary>
        private void voltageModes_Selected(SteadyStateVoltageModeMessage message)
        {
            if (message != null)
            {
                testStandardCommonController.ChangeEquipmentCategoryBehaviourOnChangeOfVoltageMode(message.VoltageMode);
                testStandardCommonController.ChangeEquipmentCategoryBehaviourOnChangeOfVoltageRangeMode(DeviceContext.Instance.SteadyState.VoltageRangeMode);
            }
        }
        /// <summary>
        /// Only a category that has just become checked is made the current EquipmentCategory.
        /// Uncheck events are ignored.
        /// </summary>
        void EquipmentCategories_ItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsChecked")
            {
                var check = sender as TestEquipmentCategory;
                if (check != null)
                    if (check.IsChecked)
                        _viewModel.EquipmentCategory = (sender as TestEquipmentCategory);
            }
        }
        /// <summary>
        /// The Run button is enabled only if the section has rows. The count is read after
        /// TestSection is assigned, so rows added by the TestSection branch of
        /// _viewModel_PropertyChanged during that assignment are counted.
        /// </summary>
        private void testSectionGrid_SelectionChanged(object sender, SelectionChangeEventArgs e)
        {
            object selectedItem = (sender as GridViewDataControl).SelectedItem;

            if (selectedItem != null)
            {
                _viewModel.TestSection = selectedItem as Mil704Do160AbdBoeing787TestSchema;
                if (_viewModel.TestSection.TestData.Count == 0)
                {
                    _viewModel.IsRunBtnEnable = false;

                }
                else
                {
                    _viewModel.IsRunBtnEnable = true;
                    _viewModel.IsTestDataExpanded = true;
                }
                // Selects the first step row whenever the grid has rows, so later step-based
                // commands have a row to work on.
                if (_view.TestSetup.TestDataGrid.Items.Count > 0)
                {
                    _view.TestSetup.TestDataGrid.SelectedItem = _view.TestSetup.TestDataGrid.Items[0];
                }
            }
        }

        /// <summary>
        /// On first load, selects the first section if none is selected. ItemsSource must be an
        /// ObservableCollection of the section type with at least one item, because First throws on
        /// an empty collection.
        /// </summary>
        private void testSectionGrid_Loaded(object sender, RoutedEventArgs e)
        {
            GridViewDataControl grid = sender as GridViewDataControl;

            if (grid != null && grid.ItemsSource != null)
            {
                if (grid.SelectedItem == null)
                {
                    grid.SelectedItem = (grid.ItemsSource as ObservableCollection<Mil704Do160AbdBoeing787TestSchema>).First();
                }
                if (_view.TestSetup.TestDataGrid.Items.Count > 0)
                {
                    _view.TestSetup.TestDataGrid.SelectedItem = _view.TestSetup.TestDataGrid.Items[0];
                }
            }
        }
        /// <summary>
        /// Runs on a thread-pool thread once per second. If the application is shutting down, it
        /// stops the timer. Otherwise it marshals the work to the UI thread, adds one second to the
        /// elapsed time and moves the highlighted step row.
        /// </summary>
        private void testTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (System.Windows.Application.Current == null)
            {
                testTimer.Stop();
                return;
            }

            System.Windows.Application.Current.Dispatcher.Invoke((Action)(() =>
            {
                _viewModel.TestTimeElapsed += 1.0d;
                // With several transient steps, the row highlighted is the current step's
                // StartStepNo. With one step, the single list's dwell times are walked instead.
                if (_viewModel.TestSection.TransientSteps.Count > 1)
                {
                    _view.TestSetup.TestDataGrid.SelectedItem = _view.TestSetup.TestDataGrid.Items[currentStep.StartStepNo];
                }
                else if (_viewModel.TestSection.TransientSteps.Count == 1)
                {
                    if (dwellIndex < dwellTimeList.Count())
                    {
                        // Elapsed.Seconds is the whole-seconds component of the stopwatch. With
                        // dwells 2 and 3 starting at index 0, row 0 stays highlighted until the
                        // tick where Seconds reaches 2. Then the index moves to 1 and the
                        // stopwatch restarts, and the next tick highlights row 1.
                        if (stepTimeWatch.Elapsed.Seconds >= dwellTimeList[dwellIndex])
                        {
                            dwellIndex++;
                            this.stepTimeWatch.Stop();
                            this.stepTimeWatch.Restart();
                        }
                        else
                        {
                            if (_view.TestSetup.TestDataGrid.Items[dwellIndex] != null)
                            {
                                _view.TestSetup.TestDataGrid.SelectedItem = _view.TestSetup.TestDataGrid.Items[dwellIndex];
                            }
                        }
                    }
                }
            }));
        }
        /// <summary>
        /// Yes closes the output relay through the application controller on the UI thread. Any
        /// other result, including closing the dialog without an answer, sets the flag that
        /// RunTestCommandHandler checks.
        /// </summary>
        private void OnConfirmationWindowClosed(object sender, WindowClosedEventArgs e)
        {
            if (e.DialogResult.HasValue && e.DialogResult.Value)
            {
                System.Windows.Application.Current.Dispatcher.Invoke((Action)(() =>
                {
                    controller.MakeOutputRelayOnOff(true, true);
                }));
            }
            else
            {
                this.bDontSwitchOnRelay = true;
            }
        }
        private void ShowTestReportCommandHandler(string commandParamter)
        {
            this.ShowTestReport();
        }
        /// <summary>
        /// The run source is cancelled first, so the running task stops at its next check.
        /// AbortTest then runs on a separate task with a fresh token. The status bar message is
        /// posted at once, before the abort commands have been written.
        /// </summary>
        private void AbortTestCommandHandler(string commandParamter)
        {
            this.runTestTaskCancellationTokenSource.Cancel();
            abortTaskCancellationTokenSource = new CancellationTokenSource();
            Task abortTask = new Task(() => AbortTest(), abortTaskCancellationTokenSource.Token);
            abortTask.Start();
            controller.NotifyToStatusBar("Airbus AMD Test aborted");
        }
        /// <summary>
        /// Checks run in this order: a section is selected; a row is selected for the two
        /// transition options; the output state is read; if the output is off, sync is checked and
        /// then confirmation is asked. Only then is RunTest started on a task.
        /// </summary>
        private void RunTestCommandHandler(string commandParamter)
        {
            try
            {
                var execOption = _viewModel.TestExceutionOptions.FirstOrDefault(x => x.IsChecked);
                if (_viewModel.TestSection == null)
                {
                    RadWindow.Alert(new DialogParameters() { Content = "Please select any test section", Owner = System.Windows.Application.Current.MainWindow });
                    return;
                }
                else if (execOption.Value == TestExceutionOption.TransitionalStepAndContinous || execOption.Value == TestExceutionOption.TransitionStepOnce)
                {
                    if (_viewModel.SelectedTestData == null)
                    {
                        RadWindow.Alert(new DialogParameters() { Content = "Please select any test section", Owner = System.Windows.Application.Current.MainWindow });
                        return;
                    }
                }

                _viewModel.IsTestDataExpanded = true;
                _view.TestSetup.TestDataGrid.BringIntoView();

                // The output state is read with "outp?". If the read fails, the relay prompt is
                // skipped and the run goes ahead.
                ReadOperationResult outputReadOperationResult = communicationService.Read("outp?");
                if (outputReadOperationResult.IsOperationSuccessful == true)
                {
                    // The output counts as off when the reply, with newlines removed, is "0", or
                    // when it is exactly the "0,\"No error\"" reply. Any other reply skips the
                    // prompt.
                    if (outputReadOperationResult.DeviceValue.Replace("\n", string.Empty) == "0" || outputReadOperationResult.DeviceValue == "0,\"No error\"")
                    {
                        string strMessage = "Output relay is not closed. Running this test" + Environment.NewLine + "will cause the output relay to close and power will" + Environment.NewLine + "be applied to the EUT. Do you wish to continue?";
                        DialogParameters parameters = new DialogParameters();

                        bool bsyncmode = true;
                        // Sync is queried only while the sync button is visible, and the reply
                        // must be exactly "SYNCED". When the button is hidden, bsyncmode stays
                        // true and no query is sent.
                        if (DeviceContext.Instance.SteadyState.IsSyncButtonVisible == true)
                        {
                            ReadOperationResult syncmode = communicationService.Read("SOUR:SYNC:STAT?");
                            if (syncmode.DeviceValue == "SYNCED")
                            {
                                bsyncmode = true; ;
                            }
                            else
                            {
                                bsyncmode = false;
                            }
                        }
                        if (bsyncmode == false)
                        {
                            RadWindow.Alert(new DialogParameters() { Content = "Device must be synced to perform this operation", Owner = System.Windows.Application.Current.MainWindow });
                            return;
                        }
                        parameters.Content = strMessage;
                        parameters.OkButtonContent = "Yes";
                        parameters.CancelButtonContent = "No";
                        parameters.Closed += OnConfirmationWindowClosed;
                        parameters.Owner = System.Windows.Application.Current.MainWindow;

                        // RadWindow.Confirm returns once the user has answered; a "No" sets
                        // bDontSwitchOnRelay in OnConfirmationWindowClosed, so the run stops here.
                        RadWindow.Confirm(parameters);
                        if (bDontSwitchOnRelay == true)
                        {
                            bDontSwitchOnRelay = false;
                            return;
                        }
                    }
                }

                // A fresh source is needed because an earlier abort leaves the old one cancelled.
                // IsTestRunning is set on the UI thread before the task starts.
                runTestTaskCancellationTokenSource = new CancellationTokenSource();
                System.Windows.Application.Current.Dispatcher.Invoke(new Func<bool>(() => _viewModel.IsTestRunning = true));
                _viewModel.TestStatusText = "Please Wait..";
                // The task is only created here and is started last, so testTimer already exists
                // when RunTransient first calls Stop on it.
                Task runTestTask = new Task(RunTest, runTestTaskCancellationTokenSource.Token);
                _viewModel.TestTimeElapsed = 0;
                // The timer is created and subscribed but not started. RunTransient starts it
                // after each step's :init.
                testTimer = new System.Timers.Timer();
                testTimer.Interval = 1000;
                testTimer.Elapsed += testTimer_Elapsed;
                runTestTask.Start();
            }
            catch (TaskCanceledException) { controller.NotifyToStatusBar("Airbus AMD Test Cancelled"); }
        }
        /// <summary>
        /// Opens a .test file from the TestLibrary subfolder of the application's base directory
        /// and replaces the current section's rows with one row per line. If a line fails to parse,
        /// the rows read before it stay, and the error is shown on the status bar and logged.
        /// </summary>
        private void LoadTestCommandHandler(string commandparameter)
        {
            try
            {
                Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
                dlg.DefaultExt = ".test"; // Default file extension
                dlg.Filter = "Test file (*.test)|*.test"; // Filter files by extension
                dlg.FilterIndex = 1;
                string testPath = AppDomain.CurrentDomain.BaseDirectory + "TestLibrary\\AirbusAMD24";
                dlg.InitialDirectory = Path.GetFullPath(testPath);
                var result = dlg.ShowDialog();

                if (result == true)
                {
                    // Open document
                    string filePath = dlg.FileName;
                    try
                    {
                        {
                            // Rows are cleared before reading, so a cancelled dialog keeps the old
                            // rows, while a failed read leaves a partial list.
                            _viewModel.TestSection.TestData.Clear();
                            IEnumerable<string> contents = File.ReadLines(filePath);

                            int itemCount = contents.Count();
                            string[] linesplit = new string[16];
                            // Each line has sixteen comma-separated fields: frequency, frequency
                            // slew, then voltage, slew and function for A, B and C, then dwell,
                            // repeat, link, trigger flag and comment. For example,
                            // "400,MAX,115,MAX,sin,115,MAX,sin,115,MAX,sin,2,1,0,1,Comment".
                            // Backslashes are removed before splitting, and a line with fewer than
                            // sixteen fields throws and is caught.
                            for (int index = 0; index < contents.Count(); index++)
                            {
                                linesplit = contents.Skip(index).First().Replace("\\", "").Split(',');
                                Mil704Do160AbdBoeing787TestDataSchema item = new Mil704Do160AbdBoeing787TestDataSchema();
                                // An empty first field becomes -1. This matches
                                // SaveTestCommandHandler, which writes an empty field for any
                                // negative frequency, so rows with no frequency survive a save and
                                // reload.
                                item.Frequency = linesplit[0].Length == 0 ? -1 : Convert.ToDouble(linesplit[0].ToString(CultureInfo.InvariantCulture));
                                item.FrequencySlew = linesplit[1].ToString(CultureInfo.InvariantCulture);
                                item.VoltageA = Convert.ToDouble(linesplit[2].ToString(CultureInfo.InvariantCulture));
                                item.VoltageSlewA = linesplit[3].ToString(CultureInfo.InvariantCulture);
                                item.FunctionA =linesplit[4].ToString(CultureInfo.InvariantCulture);

                                item.VoltageB = Convert.ToDouble(linesplit[5].ToString(CultureInfo.InvariantCulture));
                                item.VoltageSlewB = linesplit[6].ToString(CultureInfo.InvariantCulture);
                                item.FunctionB =linesplit[7].ToString(CultureInfo.InvariantCulture);

                                item.VoltageC = Convert.ToDouble(linesplit[8].ToString(CultureInfo.InvariantCulture));
                                item.VoltageSlewC = linesplit[9].ToString(CultureInfo.InvariantCulture);
                                item.FunctionC =linesplit[10].ToString(CultureInfo.InvariantCulture);

                                item.DwellTime = Convert.ToDouble(linesplit[11].ToString(CultureInfo.InvariantCulture));
                                item.Repeat = Convert.ToInt32(linesplit[12].ToString(CultureInfo.InvariantCulture));

                                item.Link = Convert.ToInt32(linesplit[13].ToString(CultureInfo.InvariantCulture));
                                // Only the exact text "1" sets the trigger flag. Anything else,
                                // including "true", clears it. This mirrors the 0/1 that saving
                                // writes.
                                item.IsTriggerPulseApplicable = linesplit[14].Equals("1")?true:false;
                                item.Comment = linesplit[15].ToString(CultureInfo.InvariantCulture);

                                _viewModel.TestSection.TestData.Add(item);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        controller.NotifyToStatusBar("Error in loading file :" + ex.Message);
                        Logger.Log(ex, ex.Message);
                    }
                    
                }
                // The edit flag is cleared even when the dialog was cancelled or the load failed.
                this.bTestParametersEdited = false;
            }
            catch (Exception ex) { Logger.Log(ex, ex.Message); }
        }
        /// <summary>
        /// Writes the current section's rows to a .test file in the same sixteen-field order that
        /// LoadTestCommandHandler reads. Any exception is logged and the remaining rows are not
        /// written.
        /// </summary>
        private void SaveTestCommandHandler(string commandparameter)
        {
            try
            {
                Microsoft.Win32.SaveFileDialog dlg = new Microsoft.Win32.SaveFileDialog();
                dlg.DefaultExt = ".test"; // Default file extension
                dlg.Filter = "Test file (*.test)|*.test"; // Filter files by extension
                string testPath = AppDomain.CurrentDomain.BaseDirectory + "TestLibrary\\AirbusAMD24";
                dlg.InitialDirectory = Path.GetFullPath(testPath);

                var result = dlg.ShowDialog();

                if (result == true)
                {
                    // Save document
                    string filePath = dlg.FileName;
                    // A missing file is created empty, and an existing file is deleted. Either way
                    // the appends below start from an empty file instead of adding to old content.
                    if (!File.Exists(filePath))
                    {
                        File.Create(filePath).Close();
                    }
                    else
                    {
                        File.Delete(filePath);
                    }
                    FileInfo file = new FileInfo(filePath);

                  
                    foreach (Mil704Do160AbdBoeing787TestDataSchema data in _viewModel.TestSection.TestData)
                    {
                        string[] linesplit = new string[16];
                        // A negative frequency is written as an empty field. For example, -1 gives
                        // a line that starts with ",MAX,". Other frequencies use invariant
                        // culture, so a decimal point is written.
                        linesplit[0] = data.Frequency < 0 ? string.Empty : data.Frequency.ToString(CultureInfo.InvariantCulture);
                        linesplit[1] = data.FrequencySlew.ToString(CultureInfo.InvariantCulture);
                        linesplit[2] = data.VoltageA.ToString(CultureInfo.InvariantCulture);
                        linesplit[3] = data.VoltageSlewA.ToString(CultureInfo.InvariantCulture);
                        linesplit[4] = data.FunctionA == null ? String.Empty : data.FunctionA.ToString(CultureInfo.InvariantCulture);

                        linesplit[5] = data.VoltageB.ToString(CultureInfo.InvariantCulture);
                        linesplit[6] = data.VoltageSlewB.ToString(CultureInfo.InvariantCulture);
                        linesplit[7] = data.FunctionB == null ? String.Empty : data.FunctionB.ToString(CultureInfo.InvariantCulture);

                        linesplit[8] = data.VoltageC.ToString(CultureInfo.InvariantCulture);
                        linesplit[9] = data.VoltageSlewC.ToString(CultureInfo.InvariantCulture);
                        linesplit[10] = data.FunctionC == null ? String.Empty : data.FunctionC.ToString(CultureInfo.InvariantCulture);


                        linesplit[11] = data.DwellTime.ToString(CultureInfo.InvariantCulture);
                        linesplit[12] = data.Repeat.ToString(CultureInfo.InvariantCulture);
                        linesplit[13] = data.Link.ToString(CultureInfo.InvariantCulture);
                        // The trigger flag is written as 1 or 0. A null Comment makes the ToString
                        // call below throw, which stops the save at that row.
                        linesplit[14] = data.IsTriggerPulseApplicable == false ? Convert.ToString(0, CultureInfo.InvariantCulture) : Convert.ToString(1, CultureInfo.InvariantCulture);
                        linesplit[15] = data.Comment.ToString(CultureInfo.InvariantCulture);
                        
                        StringBuilder sb = new StringBuilder();
                        for (int i = 0; i < linesplit.Length; i++)
                        {
                            sb.Append(linesplit[i]);
                            if (i < linesplit.Length - 1)
                            {
                                sb.Append(",");
                            }
                        }

                        File.AppendAllText(filePath, sb + System.Environment.NewLine);
                    }
                    // Cleared only after a confirmed save. Cancelling the dialog leaves the edit
                    // flag as it was.
                    this.bTestParametersEdited = false;
                }
            }
            catch (Exception ex) { Logger.Log(ex, ex.Message); }
        }
        /// <summary>
        /// Builds a new row with MAX slews, sine functions and placeholder comment text, and
        /// inserts it at the position of the current cell's row, which moves that row down. With
        /// rows r0, r1, r2 and r2 current, the new row lands at index 2. Nothing is inserted when
        /// there is no current cell.
        /// </summary>
        private void InsertAboveCommandHandler(string commandparameter)
        {
            Mil704Do160AbdBoeing787TestDataSchema item = new Mil704Do160AbdBoeing787TestDataSchema();
            item.FrequencySlew = "MAX";
            item.VoltageSlewA = "MAX";
            item.VoltageSlewB = "MAX";
            item.VoltageSlewC = "MAX";
            item.FunctionA = "sin";
            item.FunctionB = "sin";
            item.FunctionC = "sin";
            item.Comment = "Comment";
            if (_view.TestSetup.TestDataGrid.CurrentCellInfo != null)
            {
                if (_view.TestSetup.TestDataGrid.CurrentCellInfo.Item != null)
                {
                    // An index of 0, and -1 when the row is not in the list, both insert at the
                    // top.
                    int index = _viewModel.TestSection.TestData.IndexOf(_view.TestSetup.TestDataGrid.CurrentCellInfo.Item as Mil704Do160AbdBoeing787TestDataSchema);
                    if (index > 0)
                    {
                        _viewModel.TestSection.TestData.Insert(index, item);
                    }
                    else
                    {
                        _viewModel.TestSection.TestData.Insert(0, item);
                    }
                }
                else
                {
                    _viewModel.TestSection.TestData.Insert(0, item);
                }
            }
        }
        /// <summary>
        /// Same defaults as InsertAboveCommandHandler, but the new row goes just after the current
        /// row. With r0 current, it lands at index 1. A row not in the list, or a current cell with
        /// no row, puts it at the top.
        /// </summary>
        private void InsertBelowCommandHandler(string commandparameter)
        {
            Mil704Do160AbdBoeing787TestDataSchema item = new Mil704Do160AbdBoeing787TestDataSchema();
            item.FrequencySlew = "MAX";
            item.VoltageSlewA = "MAX";
            item.VoltageSlewB = "MAX";
            item.VoltageSlewC = "MAX";
            item.FunctionA = "sin";
            item.FunctionB = "sin";
            item.FunctionC = "sin";
            item.Comment = "Comment";
            if (_view.TestSetup.TestDataGrid.CurrentCellInfo != null)
            {
                if (_view.TestSetup.TestDataGrid.CurrentCellInfo.Item != null)
                {
                    int index = _viewModel.TestSection.TestData.IndexOf(_view.TestSetup.TestDataGrid.CurrentCellInfo.Item as Mil704Do160AbdBoeing787TestDataSchema);
                    // Index 0 counts as found here, unlike the insert-above case, so a row below
                    // the first row is possible.
                    if (index >= 0)
                    {
                        _viewModel.TestSection.TestData.Insert(index + 1, item);
                    }
                    else
                    {
                        _viewModel.TestSection.TestData.Insert(0, item);
                    }
                }
                else
                {
                    _viewModel.TestSection.TestData.Insert(0, item);
                }
            }
        }
        /// <summary>
        /// Removes the current cell's row only if it belongs to the selected section's rows.
        /// Otherwise nothing changes.
        /// </summary>
        private void DeleteCommandHandler(string commandparameter)
        {
            if (_view.TestSetup.TestDataGrid.CurrentCellInfo != null)
            {
                if (_view.TestSetup.TestDataGrid.CurrentCellInfo.Item != null)
                {
                    if (_viewModel.TestSection.TestData.Contains(_view.TestSetup.TestDataGrid.CurrentCellInfo.Item as Mil704Do160AbdBoeing787TestDataSchema))
                        _viewModel.TestSection.TestData.Remove(_view.TestSetup.TestDataGrid.CurrentCellInfo.Item as Mil704Do160AbdBoeing787TestDataSchema);
                }
            }
        }
        /// <summary>
        /// Stopping a measurement takes the same path as stopping a test, so it cancels the shared
        /// run source too.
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
        /// Resets the inrush readings to three zeros and rebuilds the EUT parameter rows from the
        /// view model's arrays.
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
        /// Adds the one revision this screen ships with, on the UI thread. Selecting it raises
        /// SelectedTestStandardRevision, which loads its categories before the constructor
        /// continues.
        /// </summary>
        private static void LoadRevisions()
        {
            AirbusAMD24TestRevisionC Revi = new AirbusAMD24TestRevisionC();
            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                _viewModel.Revisions.Add(Revi);
                // Selects the last revision in the list, which is the one just added, because
                // Revisions is empty when this runs.
                _viewModel.SelectedTestStandardRevision = _viewModel.Revisions.LastOrDefault();
                _viewModel.SelectedTestStandardRevision.IsChecked = true;
            }));
        }
        /// <summary>
        /// Adds revisions from the exported component provider whose standard name matches this
        /// screen's standard. Items of another type are added as null by the as cast. Errors are
        /// logged and not rethrown.
        /// </summary>
        private static void LoadExportedRevisions()
        {
            try
            {
                var rev = DeviceContext.Instance.ExportedComponentProvider.TestRevisions.Where(x => x.TestStandard.TestStandardName == "AirbusAMD24");
                if (rev != null)
                {
                    if (rev.Count() > 0)
                    {
                        foreach (var rev1 in rev)
                        {
                            _viewModel.Revisions.Add(rev1 as TestStandardRevision);
                        }
                    }
                }
            }
            catch (Exception ex) { Logger.Log(ex, ex.Message); }

        }
        #region Transients
        /// <summary>
        /// Programs and runs each transient step of the selected section in turn on the worker
        /// thread. For each step it writes the list commands, waits for the trigger to be idle,
        /// starts the list with :init, sleeps for the step's total dwell, and then waits for idle
        /// again.
        /// </summary>
        private void RunTransient()
        {
            // A cancel here throws OperationCanceledException, which RunTest catches to release
            // the device and report the cancellation.
            runTestTaskCancellationTokenSource.Token.ThrowIfCancellationRequested();
            if (_viewModel.TestSection == null) return;
            if (runTestTaskCancellationTokenSource.Token.IsCancellationRequested)
            {
                DeviceContext.Instance.IsDeviceBusy = false;
                System.Windows.Application.Current.Dispatcher.Invoke((Action)(() => controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy")),
                    DispatcherPriority.Render);
                return;
            }

            // Steady-state settings are saved before any list is written. AbortTest later calls
            // ReturnToSteadyStateSettings.
            testStandardCommonController.SaveSteadyStateSettings();
            AbortAndWaitTillTriggerStateGetsIdle(runTestTaskCancellationTokenSource.Token);

            // Before each step the timer and stopwatch are stopped and the dwell list is cleared,
            // so the grid highlight starts fresh for the new step.
            foreach (TransientStepScpiCommand transientStep in _viewModel.TestSection.TransientSteps)
            {
                this.stepTimeWatch.Stop();
                this.testTimer.Stop();
                currentStep = transientStep;
                dwellTimeList.Clear();
                dwellIndex = transientStep.StartStepNo;
                runTestTaskCancellationTokenSource.Token.ThrowIfCancellationRequested();
                if (runTestTaskCancellationTokenSource.Token.IsCancellationRequested)
                {
                    DeviceContext.Instance.IsDeviceBusy = false;
                    System.Windows.Application.Current.Dispatcher.Invoke((Action)(() => controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy")), DispatcherPriority.Render);
                    return;
                }
                // Each builder's trailing comma is removed, and two commands are joined with ";:"
                // into one write. If the loop builder held "list:count 2," and the repeat builder
                // held "list:rep 1,", the write would be "list:count 2;:list:rep 1".
                var step = transientStep.LoopCountBuilder.ToString().TrimEnd(',') + ";:" + transientStep.RepeatCountBuilder.ToString().TrimEnd(',');
                var freqscpi = transientStep.FrequencyBuilder.ToString().TrimEnd(',') + ";:" + transientStep.FrequencySlewBuilder.ToString().TrimEnd(',');
                var voltAWithselect = string.Empty;
                var funcAcpi = string.Empty;
                var dwellList = transientStep.DwellTimeBuilder.ToString().TrimEnd(',');
                var triggerListBuilder = string.Empty;
                // Off sends "list:ttlt 0", and ExternalTrigger sends the step's trigger list. Any
                // other checked option, or none checked, leaves an empty string, which is still
                // written for each phase.
                OptionItem<TestStandardTriggerOptions> selectedTrigger = _viewModel.TriggerOptions.FirstOrDefault(x => x.IsChecked);
                if (selectedTrigger != null)
                {
                    if (selectedTrigger.Value == TestStandardTriggerOptions.Off)
                    {
                        triggerListBuilder = "list:ttlt 0";
                    }
                    else if (selectedTrigger.Value == TestStandardTriggerOptions.ExternalTrigger)
                    {
                        triggerListBuilder = transientStep.TriggerListBuilder.ToString().TrimEnd(',');
                    }
                }

                // The count and repeat write is sent in every voltage mode. The frequency lists
                // are skipped for DcOnly.
                communicationService.Write(step);
                if (DeviceContext.Instance.SteadyState.VoltageMode.Value != VoltageMode.DcOnly)
                {
                    communicationService.Write(freqscpi);
                }
                // "inst:coup none" makes each selected phase take its own lists. ThreePhase writes
                // phases 1, 2 and 3. Four_Wire steps by 2 and writes only phases 1 and 3. The
                // dwell and trigger lists are repeated for every phase.
                if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.ThreePhase || DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.Four_Wire)
                {
                    string cpi = "inst:coup none";
                    communicationService.Write(cpi);
                    int iteration = 1;
                    if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.Four_Wire)
                        iteration = 2;
                    for (int i = 1; i <= 3; i += iteration)
                    {
                        cpi = "inst:nsel " + i;
                        communicationService.Write(cpi);

                        if (i == 1)
                        {
                            voltAWithselect = transientStep.VoltABuilder.ToString().TrimEnd(',') + ";:" + transientStep.VoltASlewBuilder.ToString().TrimEnd(',');
                            // Trim comes before TrimEnd(','), so a function list ending in a comma
                            // followed by spaces still loses that comma.
                            funcAcpi = transientStep.VoltAFunctionBuilder.ToString().Trim().TrimEnd(',');
                        }
                        else if (i == 2)
                        {
                            voltAWithselect = transientStep.VoltBBuilder.ToString().TrimEnd(',') + ";:" + transientStep.VoltBSlewBuilder.ToString().TrimEnd(',');
                            funcAcpi = transientStep.VoltBFunctionBuilder.ToString().Trim().TrimEnd(',');
                        }
                        else if (i == 3)
                        {
                            voltAWithselect = transientStep.VoltCBuilder.ToString().TrimEnd(',') + ";:" + transientStep.VoltCSlewBuilder.ToString().TrimEnd(',');
                            funcAcpi = transientStep.VoltCFunctionBuilder.ToString().Trim().TrimEnd(',');
                        }
                        communicationService.Write(voltAWithselect);
                        if (DeviceContext.Instance.SteadyState.VoltageMode.Value != VoltageMode.DcOnly)
                        {
                            communicationService.Write(funcAcpi);
                        }
                        communicationService.Write(dwellList);
                        communicationService.Write(triggerListBuilder);
                    }
                }
                else
                {
                    {
                        voltAWithselect = transientStep.VoltABuilder.ToString().TrimEnd(',') + ";:" + transientStep.VoltASlewBuilder.ToString().TrimEnd(',');
                        funcAcpi = transientStep.VoltAFunctionBuilder.ToString().Trim().TrimEnd(',');
                        communicationService.Write(voltAWithselect);
                        if (DeviceContext.Instance.SteadyState.VoltageMode.Value != VoltageMode.DcOnly)
                        {
                            communicationService.Write(funcAcpi);
                        }
                        communicationService.Write(dwellList);
                        communicationService.Write(triggerListBuilder);

                    }
                }
                // The dwell list feeds the one-step grid highlighting in testTimer_Elapsed, and
                // the total dwell sets how long this thread sleeps.
                this.PopulateDwellList(dwellList.ToString().TrimEnd(','), transientStep.LoopCountBuilder.ToString().TrimEnd(','));
                totalDwellTime = this.CalculateTotalDwellTime(dwellList.ToString().TrimEnd(','), transientStep.LoopCountBuilder.ToString().TrimEnd(','));
                // The trigger must be idle before :init so the new list is not started while the
                // previous one is still running. The timer and stopwatch start right after :init
                // so the highlight follows this step.
                WaitTillTriggerStateGetsIdle(runTestTaskCancellationTokenSource.Token);
                communicationService.Write(":init");
                this.testTimer.Start();
                this.stepTimeWatch.Start();
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() => _viewModel.TestStatusText = "Test is in progress"));
                // Convert.ToInt32 rounds to the nearest whole number, with halves going to the
                // even number. A total of 4.0 s sleeps 4000 ms, and 2.5 s sleeps 2000 ms. The idle
                // poll afterwards covers any time the device needs beyond that.
                System.Threading.Thread.Sleep(Convert.ToInt32(totalDwellTime) * 1000);
                WaitTillTriggerStateGetsIdle(runTestTaskCancellationTokenSource.Token);
            }
            // After the last step, the trigger state is polled back-to-back with no delay until it
            // is idle. This poll sends no abort command.
            AbortAndWaitTillTriggerStateGetsIdle(runTestTaskCancellationTokenSource.Token);
        }

        /// <summary>
        /// Written by RunTransient on the worker thread and read by testTimer_Elapsed on the UI
        /// thread to track which row to highlight.
        /// </summary>
        private double totalDwellTime = 0.0d;
        private TransientStepScpiCommand currentStep = null;
        private Stopwatch stepTimeWatch = null;
        private double currentDwell = 0.0d;
        private ObservableCollection<double> dwellTimeList = null;
        private int dwellIndex = 0;

        /// <summary>
        /// Removes the "LIST:DWELL " prefix after upper-casing and adds each comma-separated value,
        /// parsed in invariant culture, to dwellTimeList. For example, "list:dwell 1,2.5" adds 1.0
        /// and 2.5. An item that is not a number throws FormatException out of RunTransient.
        /// </summary>
        private void PopulateDwellList(string dwellList, string loopCount)
        {
            dwellList = dwellList.ToUpper().Replace("LIST:DWELL ", "");
            double loopCnt = 0;
            loopCnt = double.Parse(loopCount.ToUpper().Replace("LIST:COUNT ", ""));
            string[] dwells = dwellList.Split(',');

            for (int i = 0; i < dwells.Length; i++)
            {
                dwellTimeList.Add(double.Parse(dwells[i], CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Adds the dwell values and multiplies the sum by the loop count. "list:dwell 0.5,1.5"
        /// with "list:count 2" gives 2.0 × 2 = 4.0 seconds.
        /// </summary>
        private double CalculateTotalDwellTime(string dwellList, string loopCount)
        {
            double totalDwell = 0.0d;
            dwellList = dwellList.ToUpper().Replace("LIST:DWELL ", "");
            double loopCnt = 0;
            loopCnt = double.Parse(loopCount.ToUpper().Replace("LIST:COUNT ", ""));
            string[] dwells = dwellList.Split(',');

            for (int i = 0; i < dwells.Length; i++)
            {
                totalDwell += double.Parse(dwells[i], CultureInfo.InvariantCulture);
            }

            return totalDwell * loopCnt;
        }

        /// <summary>
        /// Waits 500 ms before each "trig:stat?" query, and throws if the shared run source has
        /// been cancelled. A failed read keeps the previous value, which starts as "idle", so a
        /// failed first read ends the wait. The loop exits on a case-insensitive "idle" reply or
        /// when the token passed in is cancelled.
        /// </summary>
        private void WaitTillTriggerStateGetsIdle(CancellationToken token)
        {
            string triggerReadValue = "idle";
            do
            {
                System.Threading.Thread.Sleep(500);
                runTestTaskCancellationTokenSource.Token.ThrowIfCancellationRequested();
                ReadOperationResult triggerReadOperationResult =communicationService.Read("trig:stat?");
                if (triggerReadOperationResult.IsOperationSuccessful == true)
                {
                    triggerReadValue = triggerReadOperationResult.DeviceValue;
                }

            } while (triggerReadValue.ToLowerInvariant() != "idle" && !token.IsCancellationRequested);
        }
        /// <summary>
        /// Same idle wait without the 500 ms pause, so the device is polled as fast as the reads
        /// return.
        /// </summary>
        private void AbortAndWaitTillTriggerStateGetsIdle(CancellationToken token)
        {
            string triggerReadValue = "idle";
            do
            {
                runTestTaskCancellationTokenSource.Token.ThrowIfCancellationRequested();
                ReadOperationResult triggerReadOperationResult = communicationService.Read("trig:stat?");
                if (triggerReadOperationResult.IsOperationSuccessful == true)
                {
                    triggerReadValue = triggerReadOperationResult.DeviceValue;
                }

            } while (triggerReadValue.ToLowerInvariant() != "idle" && !token.IsCancellationRequested);
        }


        #endregion
        /// <summary>
        /// Runs on a worker task. It fetches voltage and current waveforms per phase, the current
        /// spectrum and the scalar readings, then switches tabs and phases to capture chart images
        /// for the report. It checks the shared run source between stages. Any exception is
        /// swallowed, and the finally block always releases the busy flag.
        /// </summary>
        private void AcquireEUTData()
        {
            try
            {
                DeviceContext.Instance.IsDeviceBusy = true;

                System.Windows.Application.Current.Dispatcher.Invoke((Action)(() => controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy")),
                    DispatcherPriority.Render);

                Thread.Sleep(100);
                System.Windows.Application.Current.Dispatcher.Invoke((Action)(() =>
                {
                    _viewModel.ChartVoltData.Clear();
                    _viewModel.ChartCurrentData.Clear();
                    _viewModel.PhaseSpecificChartData.Clear();
                }), DispatcherPriority.Send);
                // If cancelled after the charts are cleared, the method returns with empty charts.
                if (runTestTaskCancellationTokenSource.Token.IsCancellationRequested)
                {
                    DeviceContext.Instance.IsDeviceBusy = false;
                    System.Windows.Application.Current.Dispatcher.Invoke((Action)(() => controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy")),
                        DispatcherPriority.Render);
                    return;
                }
                // The trigger measurement options are applied before the sync-trigger writes
                // below, which set acquisition to sync on phase angle 0.
                testStandardCommonController.SetTriggerMeasurementOptions();
                if (runTestTaskCancellationTokenSource.Token.IsCancellationRequested)
                {
                    DeviceContext.Instance.IsDeviceBusy = false;
                    System.Windows.Application.Current.Dispatcher.Invoke((Action)(() => controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy")),
                        DispatcherPriority.Render);
                    return;
                }

                communicationService.Write("trig:sync:sour phase");
                communicationService.Write("trig:sync:phas 0");
                communicationService.Write("trig:acq:sour sync");

                // Sets the chart to show about ten major ticks: 1000 data points give a tick every
                // 100 points.
                System.Windows.Application.Current.Dispatcher.Invoke((Action)(() => _view.TestEutParameter.XAxis.MajorTickInterval = (int)(_viewModel.MeasTriggerOption.DataPoints / 10)),
                    DispatcherPriority.Send);


                    // In three-phase and Four_Wire modes, only phases checked in the steady-state
                    // settings are measured. Each gets voltage then current, from the device when
                    // the connection is live and simulated otherwise.
                    if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.ThreePhase || DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.Four_Wire)
                {
                    DeviceContext.Instance.SteadyState.Phases.ToList().ForEach(phaseentity =>
                    {
                        if (phaseentity.IsChecked)
                        {

                            if (runTestTaskCancellationTokenSource.Token.IsCancellationRequested)
                            {
                                DeviceContext.Instance.IsDeviceBusy = false;
                                System.Windows.Application.Current.Dispatcher.Invoke((Action)(() => controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy")),
                                    DispatcherPriority.Render);
                                return;
                            }
                            _viewModel.TestStatusText = string.Format("Fetching Phase {0} {1} waveform data", phaseentity.Phase.ToString(), "Voltage");
                            PhaseSpecificChartData specificData = new PhaseSpecificChartData() { Phase = phaseentity.Phase };
                            _viewModel.PhaseSpecificChartData.Add(specificData);
                            if (DeviceContext.Instance.DeviceConnectionStatus.ConnectionStatus == DeviceConnectionStatusMode.Live)
                            {
                                testStandardCommonController.MeasureWaveformData(phaseentity.Phase, true, _viewModel.MeasTriggerOption, specificData);
                            }
                            else
                            {
                                testStandardCommonController.SimulateWaveform(specificData, true, _viewModel.MeasTriggerOption);
                            }

                            _viewModel.TestStatusText = string.Format("Fetching Phase {0} {1} waveform data", phaseentity.Phase.ToString(), "Current");
                            if (DeviceContext.Instance.DeviceConnectionStatus.ConnectionStatus == DeviceConnectionStatusMode.Live)
                            {
                                testStandardCommonController.MeasureWaveformData(phaseentity.Phase, false, _viewModel.MeasTriggerOption, specificData);
                            }
                            else
                            {
                                testStandardCommonController.SimulateWaveform(specificData, false, _viewModel.MeasTriggerOption);
                            }
                        }
                    });
                }
                else
                {
                    if (runTestTaskCancellationTokenSource.Token.IsCancellationRequested)
                    {
                        DeviceContext.Instance.IsDeviceBusy = false;
                        System.Windows.Application.Current.Dispatcher.Invoke((Action)(() => controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy")),
                            DispatcherPriority.Render);
                        return;
                    }
                    // In single-phase mode the chart entry is labelled Phase.A, but the data comes
                    // from the first entry in the steady-state phase list.
                    PhaseSpecificChartData specificData = new PhaseSpecificChartData() { Phase = Phase.A };
                    _viewModel.PhaseSpecificChartData.Add(specificData);
                    _viewModel.TestStatusText = string.Format("Fetching Phase {0} {1} waveform data", "A", "Voltage");
                    if (DeviceContext.Instance.DeviceConnectionStatus.ConnectionStatus == DeviceConnectionStatusMode.Live)
                    {
                        testStandardCommonController.MeasureWaveformData(DeviceContext.Instance.SteadyState.Phases.FirstOrDefault().Phase, true, _viewModel.MeasTriggerOption, specificData);
                    }
                    else
                    {
                        testStandardCommonController.SimulateWaveform(specificData, true, _viewModel.MeasTriggerOption);
                    }

                    _viewModel.TestStatusText = string.Format("Fetching Phase {0} {1} waveform data", "A", "Current");
                    if (DeviceContext.Instance.DeviceConnectionStatus.ConnectionStatus == DeviceConnectionStatusMode.Live)
                    {
                        testStandardCommonController.MeasureWaveformData(DeviceContext.Instance.SteadyState.Phases.FirstOrDefault().Phase, false, _viewModel.MeasTriggerOption, specificData);
                    }
                    else
                    {
                        testStandardCommonController.SimulateWaveform(specificData, false, _viewModel.MeasTriggerOption);
                    }
                }
                if (runTestTaskCancellationTokenSource.Token.IsCancellationRequested)
                {
                    DeviceContext.Instance.IsDeviceBusy = false;
                    System.Windows.Application.Current.Dispatcher.Invoke((Action)(() => controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy")),
                        DispatcherPriority.Render);
                    return;
                }
                _viewModel.TestStatusText = "Fetching Current spectrum data";

                // Distortion limits are loaded before the harmonics are fetched, and the spectrum
                // is displayed after both.
                testStandardCommonController.LoadDistortionLimits();
                testStandardCommonController.GetHormonicsFromDevice();
                testStandardCommonController.DisplayCurrentSpectrum();
                _viewModel.TestStatusText = "Fetching Measurement data";
                _viewModel.LoadFrequencies();

                if (runTestTaskCancellationTokenSource.Token.IsCancellationRequested)
                {
                    DeviceContext.Instance.IsDeviceBusy = false;
                    System.Windows.Application.Current.Dispatcher.Invoke((Action)(() => controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy")),
                        DispatcherPriority.Render);
                    return;
                }
                // Reads the scalar values and writes the per-frequency XML file, but only when the
                // connection is live.
                UpdateMeasurement(DeviceContext.Instance.SteadyState.PhaseMode.Value);
                // Images from any earlier acquisition are discarded, so the report shows only this
                // acquisition's charts.
                WaveformImagePhase.Clear();
                CurrGraphImagePhase.Clear();
                if (runTestTaskCancellationTokenSource.Token.IsCancellationRequested)
                {
                    DeviceContext.Instance.IsDeviceBusy = false;
                    System.Windows.Application.Current.Dispatcher.Invoke((Action)(() => controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy")),
                        DispatcherPriority.Render);
                    return;
                }
                // The EUT and waveform tabs are selected first, so the panels are on screen and
                // laid out when they are captured.
                System.Windows.Application.Current.Dispatcher.Invoke((Action)(() => _view.EUTTab.IsSelected = true), DispatcherPriority.Render);
                System.Windows.Application.Current.Dispatcher.Invoke((Action)(() => _view.EUTTabControl.SelectedItem = _view.TestEutParameter.WaveformTab), DispatcherPriority.Render);
                System.Windows.Application.Current.Dispatcher.Invoke((Action)(() => _view.TestEutParameter.WaveformTab.IsSelected = true), DispatcherPriority.Render);


                // Each phase is selected, then the thread sleeps one second to let the chart
                // redraw before the snapshot is taken on the UI thread.
                System.Windows.Application.Current.Dispatcher.Invoke((Action)(() => _viewModel.SelectedPhaseToPlotChartData = _viewModel.Phases[0]), DispatcherPriority.Render);

                System.Threading.Thread.Sleep(1000);
                System.Windows.Application.Current.Dispatcher.Invoke((Action)(() => WaveformImagePhase.Add(new WaveformImage()
                {
                    Image = CaptureWaveformImage(0), PhaseNo = 0
                })), DispatcherPriority.Send);

                if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.ThreePhase || DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.Four_Wire)
                {
                    // Four_Wire has no phase B, so images are taken only at indexes 0 and 2.
                    // ShowTestReport pairs each checked phase with the image of its own index.
                    if (DeviceContext.Instance.SteadyState.PhaseMode.Value != PhaseMode.Four_Wire)
                    {
                        System.Windows.Application.Current.Dispatcher.Invoke((Action)(() => _viewModel.SelectedPhaseToPlotChartData = _viewModel.Phases[1]), DispatcherPriority.Render);

                        System.Threading.Thread.Sleep(1000);
                        System.Windows.Application.Current.Dispatcher.Invoke((Action)(() => WaveformImagePhase.Add(new WaveformImage()
                        {
                            Image = CaptureWaveformImage(1),
                            PhaseNo = 1
                        })), DispatcherPriority.Send);
                    }

                    System.Windows.Application.Current.Dispatcher.Invoke((Action)(() => _viewModel.SelectedPhaseToPlotChartData = _viewModel.Phases[2]), DispatcherPriority.Render);

                    System.Threading.Thread.Sleep(1000);
                    System.Windows.Application.Current.Dispatcher.Invoke((Action)(() => WaveformImagePhase.Add(new WaveformImage()
                    {
                        Image = CaptureWaveformImage(2),
                        PhaseNo = 2
                    })), DispatcherPriority.Send);
                }

                // Harmonic graphs are captured the same way: the spectrum and graph phase are set,
                // there is a one-second wait, and then the image is taken. Indexes are 0 alone, 0
                // and 2, or 0, 1 and 2 depending on the phase mode.
                System.Windows.Application.Current.Dispatcher.Invoke((Action)(() => _view.EUTTabControl.SelectedItem = _view.TestEutParameter.CurrGraphTab), DispatcherPriority.Render);
                System.Windows.Application.Current.Dispatcher.Invoke((Action)(() => _view.TestEutParameter.CurrGraphTab.IsSelected = true), DispatcherPriority.Render);
                System.Threading.Thread.Sleep(1000);
                System.Windows.Application.Current.Dispatcher.Invoke((Action)(() =>
                {
                    _viewModel.SelectedSpectrumPhase = _viewModel.SpectrumPhases[0];
                    _viewModel.SelectedHarmonicGraphPhase = _viewModel.CurrGraph_Phases[0];
                }), DispatcherPriority.Render);
                System.Threading.Thread.Sleep(1000);
                System.Windows.Application.Current.Dispatcher.Invoke((Action)(()
                    => CurrGraphImagePhase.Add(new WaveformImage() { Image = CaptureCurrGraphImage(0), PhaseNo = 0 })), DispatcherPriority.Send);
                if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.ThreePhase || DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.Four_Wire)
                {
                    if (DeviceContext.Instance.SteadyState.PhaseMode.Value != PhaseMode.Four_Wire)
                    {
                        System.Windows.Application.Current.Dispatcher.Invoke((Action)(() =>
                        {
                            _viewModel.SelectedSpectrumPhase = _viewModel.SpectrumPhases[1];
                            _viewModel.SelectedHarmonicGraphPhase = _viewModel.CurrGraph_Phases[1];
                        }), DispatcherPriority.Render);
                        System.Threading.Thread.Sleep(1000);
                        System.Windows.Application.Current.Dispatcher.Invoke((Action)(()
                            => CurrGraphImagePhase.Add(new WaveformImage() { Image = CaptureCurrGraphImage(1), PhaseNo = 1 })), DispatcherPriority.Send);
                    }
                    System.Windows.Application.Current.Dispatcher.Invoke((Action)(() =>
                    {
                        _viewModel.SelectedSpectrumPhase = _viewModel.SpectrumPhases[2];
                        _viewModel.SelectedHarmonicGraphPhase = _viewModel.CurrGraph_Phases[2];
                    }), DispatcherPriority.Render);
                    System.Threading.Thread.Sleep(1000);
                    System.Windows.Application.Current.Dispatcher.Invoke((Action)(()
                        => CurrGraphImagePhase.Add(new WaveformImage() { Image = CaptureCurrGraphImage(2), PhaseNo = 2 })), DispatcherPriority.Send);
                }

                // Returns the chart and spectrum selection to the phase of the first measured
                // entry, so the screen shows the first phase instead of the last one captured.
                System.Windows.Application.Current.Dispatcher.Invoke((Action)(() =>
                {
                    _viewModel.SelectedPhaseToPlotChartData =
                        _viewModel.Phases.FirstOrDefault(x => x.Value == _viewModel.PhaseSpecificChartData.FirstOrDefault().Phase);
                    _viewModel.SelectedSpectrumPhase =
                        _viewModel.SpectrumPhases.FirstOrDefault(x => x.Value == _viewModel.PhaseSpecificChartData.FirstOrDefault().Phase);
                }), DispatcherPriority.Render);
            }
            catch (Exception) { }
            finally
            {
                // Runs on every exit: completion, an early return on cancel, or a swallowed
                // exception.
                DeviceContext.Instance.IsDeviceBusy = false;
                System.Windows.Application.Current.Dispatcher.Invoke((Action)(() => controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy")),
                    DispatcherPriority.Send);
            }
        }

        /// <summary>
        /// Loads the snapshot saved for the selected frequency. The file name matches the one the
        /// XML save method writes: frequency rounded to whole hertz under Reports in the current
        /// directory. Math.Round rounds halves to even, so 400.5 looks for the 400 Hz file.
        /// </summary>
        private void OnMeasurmentFromFile(string commandParameter)
        {
            try
            {
                _viewModel.IsBusy = true;

                string CompletePath = (Environment.CurrentDirectory + "\\Reports\\" + "MeaseData_AirbusAMD24_" + Math.Round(_viewModel.SelectedtestFrequency,0).ToString(CultureInfo.InvariantCulture) + "_Hz.xml");
                if (System.IO.File.Exists(CompletePath))
                {
                    FetachDataFromFile(CompletePath);
                }
                else
                {
                    RadWindow.Alert(new DialogParameters() { Content = "File Does Not Exist", Owner = System.Windows.Application.Current.MainWindow });
                }
            }
            catch (Exception ex)
            {
                Logger.Log(ex, ex.Message);
            }
            finally { _viewModel.IsBusy = false; }
        }

        /// <summary>
        /// Starts AcquireDataAtAllFrequencies on a task and restores IsBusy and IsEnableButton as
        /// soon as the task has started, not when it finishes.
        /// </summary>
        private void OnAcquireDataForAllFrequency(string commandParameter)
        {
            try
            {
                _viewModel.IsBusy = true;
                _viewModel.IsEnableButton = false;

                Task runTestTask = new Task(() => AcquireDataAtAllFrequencies());
                runTestTask.Start();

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
        /// In DcOnly mode, this only refreshes the measurement. With AC present it builds a
        /// frequency list from the checked category: 360 Hz if the minimum allows it, then 400 Hz
        /// in 50 Hz steps up to a maximum of 800 Hz, and sets the source to each in turn. For
        /// example, Max 600 gives 360?, 400, 450, 500, 550, 600.
        /// </summary>
        private void AcquireDataAtAllFrequencies()
        {
            // In DcOnly mode there is no frequency sweep: one measurement is taken and the
            // spectrum is displayed.
            if (DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.DcOnly)
            {
                UpdateMeasurement(DeviceContext.Instance.SteadyState.PhaseMode.Value);
                testStandardCommonController.DisplayCurrentSpectrum();
                return;
            }

            // SingleOrDefault returns null when no category is checked, and the method then does
            // nothing. It throws if more than one category is checked. The revision branch of
            // _viewModel_PropertyChanged leaves exactly one checked.
            TestEquipmentCategory EquipmentCategory = _viewModel.SelectedTestStandardRevision.EquipmentCategories.Where(x => x.IsChecked == true).Cast<TestEquipmentCategory>().SingleOrDefault();
            if (EquipmentCategory == null)
            {
                return;
            }

            _viewModel.TestFrequencies.Clear();
            double maxfreq = 800;

            if (EquipmentCategory.FrequencyRange.Min <= 360.0d)
            {
                _viewModel.TestFrequencies.Add(360.0d);
            }
            if (EquipmentCategory.FrequencyRange.Max >= 800.0d)
            {
                maxfreq = 800.0d;
            }
            else
            {
                maxfreq = Convert.ToDouble(EquipmentCategory.FrequencyRange.Max, CultureInfo.InvariantCulture);
            }

            // If Max is below 400, nothing is added here. For example, Max 380 with Min 300 gives
            // only 360 Hz.
            for (int FrequencyVal = 400; FrequencyVal <= maxfreq; FrequencyVal += 50)
            {
                _viewModel.TestFrequencies.Add(Convert.ToDouble(FrequencyVal));
            }

            // Each frequency is written to the device, and UpdateMeasurement then reads it back,
            // measures and saves one XML file per frequency.
            foreach (double Frequency in _viewModel.TestFrequencies)
            {
                _viewModel.SelectedtestFrequency = Frequency;
                _viewModel.Frequency = Frequency;
                communicationService.Write("freq " + Frequency.ToString(CultureInfo.InvariantCulture));

                UpdateMeasurement(DeviceContext.Instance.SteadyState.PhaseMode.Value);
            }
        }

        /// <summary>
        /// Copies the latest readings into the measurement data object. It creates that object on
        /// first use and reuses the same instance afterwards. Array indexes 0, 1 and 2 go to phases
        /// A, B and C. In DcOnly mode nothing is copied.
        /// </summary>
        private void GetMeasurementData()
        {
            try
            {
                if (DeviceContext.Instance.SteadyState.VoltageMode.Value != VoltageMode.DcOnly)
                {
                    if(_viewModel.TestStandardSoftwareMeasurementsData==null)
                    {
                        TestStandardSoftwareMeasurementsData testStandardMeasurementData = new TestStandardSoftwareMeasurementsData();
                        _viewModel.TestStandardSoftwareMeasurementsData = testStandardMeasurementData;
                    }
                    _viewModel.TestStandardSoftwareMeasurementsData.Frequency = _viewModel.SelectedtestFrequency;
                    _viewModel.TestStandardSoftwareMeasurementsData.TotalVA = _viewModel.TotalVA;
                    _viewModel.TestStandardSoftwareMeasurementsData.DistLimit = _viewModel.DistortionLimit;

                    // The per-phase arrays need at least three entries. Phases that were not
                    // measured keep their earlier values.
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
            catch (Exception ex)
            {
                Logger.Log(ex, ex.Message);
            }
        }

        /// <summary>
        /// Saves a measurement snapshot as XML under Reports in the current directory, creating the
        /// folder if needed. The name holds the frequency rounded to whole hertz, so each frequency
        /// has its own file. Errors are logged and not rethrown.
        /// </summary>
        private void SerializeAirbusAMD24(TestStandardSoftwareMeasurementsData AirbusAMD24Soft)
        {
            try
            {
                string destination = System.Environment.CurrentDirectory + "\\Reports\\";
                if (!System.IO.Directory.Exists(destination))
                {
                    System.IO.Directory.CreateDirectory(destination);
                }
                // A null snapshot, as in DcOnly mode before any copy, throws here and ends up in
                // the log.
                string CompletePath = (destination + "MeaseData_AirbusAMD24_" + Math.Round(AirbusAMD24Soft.Frequency, 0).ToString(CultureInfo.InvariantCulture) + "_Hz.xml");
                ObjectXMLSerializer<TestStandardSoftwareMeasurementsData>.Save(AirbusAMD24Soft, CompletePath);
            }
            catch (System.Exception exc)
            {
                var message = "Unable to save Steady state settings!" + System.Environment.NewLine + System.Environment.NewLine
                              + exc.Message;
                Logger.Log(exc, exc.Message);
            }
        }

        /// <summary>
        /// This loads a saved measurement snapshot back into the view model's per-phase arrays.
        /// Harmonics also come from the file that was read.
        /// </summary>
        private void FetachDataFromFile(string FileName)
        {
            // The file is deserialized into the same type that the XML save method writes, then
            // copied field by field into the per-phase arrays. The view model's arrays must have
            // at least three entries.
            try
            {
                XmlSerializer objXmlSerializer = new XmlSerializer(typeof(TestStandardSoftwareMeasurementsData));
                TextReader textReader = new StreamReader(FileName);

                var settings = (TestStandardSoftwareMeasurementsData)objXmlSerializer.Deserialize(textReader);
                textReader.Close();

                _viewModel.Frequency = settings.Frequency;
                _viewModel.TotalVA = settings.TotalVA;
                _viewModel.DistortionLimit = settings.DistLimit;
                _viewModel.voltRMS[0] = settings.PhaseA.VoltRMS;
                _viewModel.currRMS[0] = settings.PhaseA.CurrRMS;
                _viewModel.appPower[0] = settings.PhaseA.AppPower;
                _viewModel.inRushCurrent[0] = settings.PhaseA.InRushCurrent;
                _viewModel.powerFactor[0] = settings.PhaseA.PowerFactor;
                _viewModel.currentDistortion[0] = settings.PhaseA.CurrentDistortion;
                _viewModel.voltageDistoration[0] = settings.PhaseA.VoltageDistortion;
                _viewModel.voltRMS[1] = settings.PhaseB.VoltRMS;
                _viewModel.currRMS[1] = settings.PhaseB.CurrRMS;
                _viewModel.appPower[1] = settings.PhaseB.AppPower;
                _viewModel.inRushCurrent[1] = settings.PhaseB.InRushCurrent;
                _viewModel.powerFactor[1] = settings.PhaseB.PowerFactor;
                _viewModel.currentDistortion[1] = settings.PhaseB.CurrentDistortion;
                _viewModel.voltageDistoration[1] = settings.PhaseB.VoltageDistortion;
                _viewModel.voltRMS[2] = settings.PhaseC.VoltRMS;
                _viewModel.currRMS[2] = settings.PhaseC.CurrRMS;
                _viewModel.appPower[2] = settings.PhaseC.AppPower;
                _viewModel.inRushCurrent[2] = settings.PhaseC.InRushCurrent;
                _viewModel.powerFactor[2] = settings.PhaseC.PowerFactor;
                _viewModel.currentDistortion[2] = settings.PhaseC.CurrentDistortion;
                _viewModel.voltageDistoration[2] = settings.PhaseC.VoltageDistortion;
                _viewModel.CurrentHarmnicsData = settings.CurrentHarmnicsData;
                _viewModel.VoltageHarmnicsData = settings.VoltageHarmnicsData;
                _viewModel.LoadEUTParametrs();
                // After the EUT rows are refreshed, the frequency list is reloaded on a separate
                // task, so this method returns without waiting for it.
                var loadfrequency = new Task(() => _viewModel.LoadFrequencies());
                loadfrequency.Start();
            }
            catch (Exception ex)
            {
                Logger.Log(ex, ex.Message);
            }
        }


        /// <summary>
        /// Does nothing unless the connection is live. It reads the frequency for AC modes, then
        /// reads scalars for each phase: Single measures index 0, Four_Wire measures 0 and 2,
        /// ThreePhase measures 0, 1 and 2. It sums apparent power into TotalVA, refreshes the EUT
        /// rows, copies the readings and saves the XML snapshot.
        /// </summary>
        private void UpdateMeasurement(PhaseMode phMode)
        {
            double totalAppPower = 0.0;
            short nIter = 0;
            try
            {
                if (DeviceContext.Instance.DeviceConnectionStatus.ConnectionStatus == DeviceConnectionStatusMode.Live)
                {
                    if (DeviceContext.Instance.SteadyState.VoltageMode.Value != VoltageMode.DcOnly)
                    {
                        ReadOperationResult freqReadOperationResult = communicationService.Read("freq?");
                        DeviceContext.Instance.SteadyState.Frequency.CurrentValue = Double.Parse(freqReadOperationResult.DeviceValue, CultureInfo.InvariantCulture);
                        _viewModel.Frequency = DeviceContext.Instance.SteadyState.Frequency.CurrentValue;
                    }
                    // Phase modes not listed leave nIter at 0, so no phase is measured and TotalVA
                    // becomes 0.
                    switch (phMode)
                    {
                        case (PhaseMode.Single):
                            {
                                nIter = 1;
                                break;
                            }
                         case (PhaseMode.Four_Wire):
                            {
                                nIter = 3;
                                break;
                            }
                        case (PhaseMode.ThreePhase):
                            {
                                nIter = 3;
                                break;
                            }
                    }
                    {
                      // Four_Wire has nIter 3 with a step of 2, giving indexes 0 and 2 only.
                      int index = 1;
                      if (phMode == PhaseMode.Four_Wire) index = 2;
                      for (int i = 0;i < nIter;i += index)
                        {
                            if (runTestTaskCancellationTokenSource.Token.IsCancellationRequested)
                            {
                                DeviceContext.Instance.IsDeviceBusy = false;
                                System.Windows.Application.Current.Dispatcher.Invoke((Action)(() => controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy")),
                                    DispatcherPriority.Render);
                                return;
                            }
                            FetchScalarMeasurements(i);
                            // For example, three phases at 500, 480 and 510 give TotalVA 1490. In
                            // Four_Wire only phases 0 and 2 are added.
                            totalAppPower = totalAppPower + _viewModel.appPower[i];
                       }
                    }
                    // The two limit fields always show "n/a" after an update.
                    _viewModel.TotalVA = totalAppPower;
                    _viewModel.Limit1 = "n/a";
                    _viewModel.Limit2 = "n/a";
                    _viewModel.LoadEUTParametrs();
                    this.GetMeasurementData();
                    SerializeAirbusAMD24(_viewModel.TestStandardSoftwareMeasurementsData);

                }
            }
            catch (Exception ex)
            {
                Logger.Log(ex, ex.Message);
            }
        }
        
        /// <summary>
        /// Same setup as the waveform stage of AcquireEUTData, but with no cancel checks and with
        /// every measurement taken from the device. Four_Wire skips phase B, and ThreePhase
        /// measures every phase whether or not it is checked.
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

                System.Windows.Application.Current.Dispatcher.Invoke((Action)(() => _view.TestEutParameter.XAxis.MajorTickInterval = (int)(_viewModel.MeasTriggerOption.DataPoints / 10)),
                    DispatcherPriority.Send);

                // Four_Wire measures every phase entry except B.
                if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.Four_Wire)
                {
                    DeviceContext.Instance.SteadyState.Phases.ToList().ForEach(phaseentity =>
                    {
                        if (phaseentity.Phase != Phase.B)
                        {
                            PhaseSpecificChartData specificData = new PhaseSpecificChartData() { Phase = phaseentity.Phase };
                            _viewModel.PhaseSpecificChartData.Add(specificData);
                            testStandardCommonController.MeasureWaveformData(phaseentity.Phase, true, _viewModel.MeasTriggerOption, specificData);
                            testStandardCommonController.MeasureWaveformData(phaseentity.Phase, false, _viewModel.MeasTriggerOption, specificData);
                        }
                    });

                }
                else if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.ThreePhase)
                {
                    DeviceContext.Instance.SteadyState.Phases.ToList().ForEach(phaseentity =>
                    {
                        PhaseSpecificChartData specificData = new PhaseSpecificChartData() { Phase = phaseentity.Phase };
                        _viewModel.PhaseSpecificChartData.Add(specificData);
                        testStandardCommonController.MeasureWaveformData(phaseentity.Phase, true, _viewModel.MeasTriggerOption, specificData);
                        testStandardCommonController.MeasureWaveformData(phaseentity.Phase, false, _viewModel.MeasTriggerOption, specificData);
                    });
                }
                else
                {
                    PhaseSpecificChartData specificData = new PhaseSpecificChartData() { Phase = Phase.A };
                    _viewModel.PhaseSpecificChartData.Add(specificData);
                    testStandardCommonController.MeasureWaveformData(DeviceContext.Instance.SteadyState.Phases.FirstOrDefault().Phase, true, _viewModel.MeasTriggerOption, specificData);
                    testStandardCommonController.MeasureWaveformData(DeviceContext.Instance.SteadyState.Phases.FirstOrDefault().Phase, false, _viewModel.MeasTriggerOption, specificData);
                }
            }
            catch (Exception ex)
            {
                Logger.Log(ex, ex.Message);
            }
        }


        /// <summary>
        /// Selects the phase with index iphase+1 and reads its scalar values into the view model's
        /// arrays at index iphase. If one reply fails to parse, the remaining readings for that
        /// phase are skipped. Values read before the failure are updated, later ones keep their old
        /// values, and the error is logged.
        /// </summary>
        void FetchScalarMeasurements(int iphase)
        {
            try
            {
                string strCommand;
                string strCommandVolt;
                string strCommandCurr;
                string strCommandPow;
                string strCommandFreq;
                string strCommandPf;
                string strCommandCrestFlf;
                string strCommandDistortion;

                // The fetched frequency is read only once per update, while the first phase is
                // selected.
                if ((iphase == 0) && DeviceContext.Instance.SteadyState.VoltageMode.Value != VoltageMode.DcOnly)
                {
                    ReadOperationResult triggerstatReadOperationResult =
                                            communicationService.Read("fetc:freq?");
                    _viewModel.Frequency = Double.Parse(triggerstatReadOperationResult.DeviceValue, CultureInfo.InvariantCulture);
                }
                // Uncoupling and selecting in one write makes the queries below apply only to this
                // phase.
                strCommand = "inst:coup none;:inst:nsel " + (iphase + 1);

                communicationService.Write(strCommand);

                strCommandVolt = "";
                strCommandCurr = "";
                strCommandPow = "";
                strCommandPf = "";
                strCommandCrestFlf = "";
                strCommandDistortion = "";
                // In DC mode only voltage, current and power are read. Power factor and distortion
                // keep their previous values.
                if(DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.DcOnly)
                {
                    strCommandVolt = "meas:volt:dc?";
                    ReadOperationResult voltRMSReadOperationResult =
                                    communicationService.Read(strCommandVolt);
                    _viewModel.voltRMS[iphase] = double.Parse(voltRMSReadOperationResult.DeviceValue, CultureInfo.InvariantCulture);

                    strCommandCurr = "fetc:curr:dc?";
                    ReadOperationResult currRMSReadOperationResult =
                                    communicationService.Read(strCommandCurr);
                    _viewModel.currRMS[iphase] = double.Parse(currRMSReadOperationResult.DeviceValue, CultureInfo.InvariantCulture);

                    strCommandPow = "fetc:pow:dc?";
                    ReadOperationResult appPowerReadOperationResult =
                                   communicationService.Read(strCommandPow);
                    _viewModel.appPower[iphase] = double.Parse(appPowerReadOperationResult.DeviceValue, CultureInfo.InvariantCulture) * 1000;
                }
                else
                {
                    strCommandVolt = "meas:volt:ac?";
                    ReadOperationResult voltRMSReadOperationResult =
                                    communicationService.Read(strCommandVolt);

                    _viewModel.voltRMS[iphase] = double.Parse(voltRMSReadOperationResult.DeviceValue, CultureInfo.InvariantCulture);

                    strCommandCurr = "fetc:curr:ac?";
                    ReadOperationResult currRMSReadOperationResult =
                                    communicationService.Read(strCommandCurr);
                    _viewModel.currRMS[iphase] = double.Parse(currRMSReadOperationResult.DeviceValue, CultureInfo.InvariantCulture);

                    strCommandPow = "fetc:pow:ac:app?";
                    ReadOperationResult appPowerReadOperationResult =
                                   communicationService.Read(strCommandPow);
                    _viewModel.appPower[iphase] = double.Parse(appPowerReadOperationResult.DeviceValue, CultureInfo.InvariantCulture) * 1000;

                    strCommandPf = "fetc:pow:ac:pfac?";
                    ReadOperationResult powerFactorReadOperationResult =
                                   communicationService.Read(strCommandPf);
                    _viewModel.powerFactor[iphase] = double.Parse(powerFactorReadOperationResult.DeviceValue, CultureInfo.InvariantCulture);

                    // Current and voltage distortion are read only when the advanced option is
                    // enabled. Otherwise the arrays keep their earlier values.
                    if (DeviceContext.Instance.SteadyState.IsAdvOptFeatEnabled)
                    {
                        strCommandCurr = "fetc:curr:harm:thd?";
                        ReadOperationResult currentDistorationReadOperationResult =
                                        communicationService.Read(strCommandCurr);
                        _viewModel.currentDistortion[iphase] = double.Parse(currentDistorationReadOperationResult.DeviceValue, CultureInfo.InvariantCulture);

                        strCommandDistortion = "fetc:volt:harm:thd?";
                        ReadOperationResult voltDistortionFactorReadOperationResult =
                                       communicationService.Read(strCommandDistortion);
                        _viewModel.voltageDistoration[iphase] = double.Parse(voltDistortionFactorReadOperationResult.DeviceValue, CultureInfo.InvariantCulture);
                    }
                }

                // The maximum current amplitude becomes the inrush value in both DC and AC modes.
                strCommand = "meas:curr:ampl:max?";
                ReadOperationResult inRushCurrentReadOperationResult =
                                   communicationService.Read(strCommand);
                _viewModel.inRushCurrent[iphase] = double.Parse(inRushCurrentReadOperationResult.DeviceValue, CultureInfo.InvariantCulture);
            }
            catch (Exception ex)
            {
                Logger.Log(ex, ex.Message);
            }

        }
        /// <summary>
        /// Returns the class name through typeof, so it changes if the class is renamed.
        /// </summary>
        public string Name { get { return typeof(AirbusAMD24SoftwareViewController).Name; } }

        public IView View { get { return _view; } }

        public IViewModel ViewModel { get { return _viewModel; } }

        public static readonly AirbusAMD24SoftwareViewController Instance;

        /// <summary>
        /// Both interface members have empty bodies. All setup happens in the two constructors.
        /// </summary>
        public void Init(ref IView view, ref IViewModel viewModel)
        {
        }

        public void Run()
        {
        }

        /// <summary>
        /// Set when a cell value changes. Cleared by a load, by a confirmed save and by either
        /// answer to the save prompt. Read when the section selection is about to change.
        /// </summary>
        public bool bTestParametersEdited = false;

        /// <summary>
        /// Does nothing unless an equipment category is selected. Each call builds a new report,
        /// clears the graph lists, fills the shared report data source with the current rows,
        /// metadata, user data and captured images, and refreshes the viewer.
        /// </summary>
        private void ShowTestReport()
        {
            if (_viewModel.EquipmentCategory != null)
            {
                if (_viewModel.EquipmentCategory.TestData.Count >= 0)
                {
                    this.AirbusAMD24TestReport = new AirbusAMD24TestReport();
                    this.AirbusAMD24TestReport.PageSettings.Landscape = false;

                    ObjectDataSource objDataSource = new ObjectDataSource();


                    _viewModel.TestReportDataSource.WaveformData.Clear();
                    _viewModel.TestReportDataSource.HarmonicData.Clear();

                    _viewModel.TestReportDataSource.TestSections = _viewModel.EquipmentCategory.TestData;
                    _viewModel.TestReportDataSource.PhaseSpecificCurrentSpectrum = _viewModel.PhaseSpecificCurrentSpectrum;
                    _viewModel.TestReportDataSource.EUTParametersCollections = _viewModel.EUTParametersCollections;
                    if (_viewModel.TestSection != null)
                    {
                        _viewModel.TestReportDataSource.TestData = _viewModel.TestSection.TestData;
                    }

                    _viewModel.TestReportDataSource.SelectedTestSection = _viewModel.TestSection;

                    _viewModel.TestReportDataSource.TestReportMetadata.ReportName = "Test Report " + _viewModel.SelectedTestStandardRevision.TestStandard.TestStandardName;
                    _viewModel.TestReportDataSource.TestReportMetadata.TestStandard = "AirbusAMD24";
                    _viewModel.TestReportDataSource.TestReportMetadata.ReportTitle = "Power Group: " + _viewModel.EquipmentCategory.CategoryName;
                    // Falls back to a fixed text when no device info is available.
                    _viewModel.TestReportDataSource.TestReportMetadata.ApplicationVersion = DeviceContext.Instance.DeviceInfo != null ? DeviceContext.Instance.DeviceInfo.Manufacturer : "Contoso Virtual Panels";
                    _viewModel.TestReportDataSource.TestReportMetadata.EquipmentCategory = _viewModel.EquipmentCategory.CategoryName;
                    _viewModel.TestReportDataSource.TestReportMetadata.TestRevision = _viewModel.SelectedTestStandardRevision.RevisionName;
                    _viewModel.TestReportDataSource.TestReportMetadata.DeviceModel = DeviceContext.Instance.DeviceInfo + "";
                    if (_viewModel.TestSection != null)
                    {
                        _viewModel.TestReportDataSource.TestReportMetadata.SectionName = _viewModel.TestSection.SectionName + "," + _viewModel.TestSection.Subject;
                    }
                    _viewModel.TestReportDataSource.UserData = _viewModel.UserData;
                    _viewModel.TestReportDataSource.UserData.Voltage = DeviceContext.Instance.SteadyState.Voltage.CurrentValue;
                    _viewModel.TestReportDataSource.UserData.Frequency = DeviceContext.Instance.SteadyState.Frequency.CurrentValue;
                    _viewModel.TestReportDataSource.EUTObservations = _viewModel.EUTObservations;


                    // No graphs are added in DcOnly mode.
                    if (DeviceContext.Instance.SteadyState.VoltageMode.Value != VoltageMode.DcOnly)
                    {
                        if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.ThreePhase || DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.Four_Wire)
                        {
                            // phaseNo goes up for every phase entry, checked or not, so skipping
                            // an unchecked phase keeps later indexes aligned. With phases A, B and
                            // C and only A and C checked, images 0 and 2 are used.
                            int phaseNo = 0;
                            DeviceContext.Instance.SteadyState.Phases.ToList().ForEach(p =>
                            {
                                if (p.IsChecked)
                                {
                                    if (WaveformImagePhase.Count > 0)
                                    {
                                        _viewModel.TestReportDataSource.WaveformData.Add
                                            (new ReportGraph()
                                            {
                                                Title = p.DisplayText,
                                                GraphImage = WaveformImagePhase.FirstOrDefault(x => x.PhaseNo == phaseNo).Image
                                            });
                                    }
                                    if (CurrGraphImagePhase.Count > 0)
                                    {
                                        _viewModel.TestReportDataSource.HarmonicData.Add
                                            (new ReportGraph()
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
                            if (WaveformImagePhase.Count > 0)
                            {
                                _viewModel.TestReportDataSource.WaveformData.Add
                                    (new ReportGraph()
                                    {
                                        Title = "Phase A",
                                        GraphImage = WaveformImagePhase.FirstOrDefault(x => x.PhaseNo == 0).Image
                                    });
                            }
                            if (CurrGraphImagePhase.Count > 0)
                            {
                                _viewModel.TestReportDataSource.HarmonicData.Add
                                    (new ReportGraph()
                                    {
                                        Title = "Phase A",
                                        GraphImage = CurrGraphImagePhase.FirstOrDefault(x => x.PhaseNo == 0).Image
                                    });
                            }
                        }
                    }

                    // The report binds to a list holding the single data source, wrapped in an
                    // ObjectDataSource and shown through an InstanceReportSource.
                    objDataSource.DataSource = new List<TestReportDataSource>() { _viewModel.TestReportDataSource };
                    this.AirbusAMD24TestReport.DataSource = objDataSource;
                    InstanceReportSource instanceReportSource = new InstanceReportSource();

                    instanceReportSource.ReportDocument = this.AirbusAMD24TestReport;
                    _view.TestReport.ReportViewer1.ReportSource = instanceReportSource;
                    _view.TestReport.ReportViewer1.RefreshReport();
                }
            }
        }

        /// <summary>
        /// Runs on the UI thread through AcquireEUTData's Dispatcher calls. It checks the graph's
        /// phase, refreshes the panel and renders it to an image. The height gets a 40-pixel
        /// margin, so an ActualHeight of 300 gives 340. A zero width falls back to 1600.
        /// </summary>
        private System.Drawing.Image CaptureCurrGraphImage(int phaseNo)
        {
            _viewModel.CurrGraph_Phases[phaseNo].IsChecked = true;
            int rendesize;
            int panelHeight = (int)(_view.TestEutParameter.CurrGraphPanel.ActualHeight) + 40;
            _view.TestEutParameter.CurrGraphPanel.Refresh();
            if (_view.TestEutParameter.CurrGraphPanel.RenderSize.Width == 0 || _view.TestEutParameter.CurrGraphPanel.RenderSize.Width == double.NaN)
                rendesize = 1600;
            else
                rendesize =(int)_view.TestEutParameter.CurrGraphPanel.RenderSize.Width;
            return testStandardCommonController.GetWaveFormImage(_view.TestEutParameter.CurrGraphPanel, rendesize, panelHeight);
        }
        /// <summary>
        /// Selecting the phase swaps the chart's series through _viewModel_PropertyChanged before
        /// the refresh. The height gets a 60-pixel margin, so an ActualHeight of 300 gives 360. A
        /// zero width falls back to 1600.
        /// </summary>
        private System.Drawing.Image CaptureWaveformImage(int phaseNo)
        {
            _viewModel.SelectedPhaseToPlotChartData = _viewModel.Phases[phaseNo];
            _view.TestEutParameter.WaveFormPanel.Refresh();
            int rendesize,panelHeight = (int)(_view.TestEutParameter.WaveFormPanel.ActualHeight) + (60);
            if (_view.TestEutParameter.WaveFormPanel.RenderSize.Width == 0 || _view.TestEutParameter.WaveFormPanel.RenderSize.Width == double.NaN)
                rendesize = 1600;
            else
                rendesize = (int)_view.TestEutParameter.WaveFormPanel.RenderSize.Width;
            return testStandardCommonController.GetWaveFormImage(_view.TestEutParameter.WaveFormPanel, rendesize, panelHeight);
        }

        /// <summary>
        /// Starts AcquireEUTData on a task with a fresh run source, so a cancel from an earlier
        /// abort does not stop it. The button flags are restored at once, while the device busy
        /// flag is cleared by AcquireEUTData's finally block.
        /// </summary>
        private void OnUpdateMeasurement(string commandParameter)
        {
            try
            {
                runTestTaskCancellationTokenSource = new CancellationTokenSource();
                _viewModel.IsBusy = true;
                _viewModel.IsEnableButton = false;
                DeviceContext.Instance.IsDeviceBusy = true;

                System.Windows.Application.Current.Dispatcher.Invoke((Action)(() =>
                {
                    controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy");
                    _viewModel.TestStatusText = "Updating Measurements";
                }), DispatcherPriority.Render);
                // The task is started and not awaited, so the finally block below runs while the
                // acquisition is still in progress.
                Task runTestTask = new Task(() => AcquireEUTData());
                runTestTask.Start();
                _viewModel.IsEnableButton = true;
                _viewModel.IsBusy = false;
            }
            catch (Exception ex)
            {
                _viewModel.IsEnableButton = true;
                _viewModel.IsBusy = false;
                Logger.Log(ex, ex.Message);

                DeviceContext.Instance.IsDeviceBusy = false;
                System.Windows.Application.Current.Dispatcher.Invoke((Action)(() => controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy")),
                    DispatcherPriority.Send);
            }
            finally
            {
                _viewModel.IsEnableButton = true;
                _viewModel.IsBusy = false;
            }
        }
        /// <summary>
        /// Stops the list run with "abort" and returns the output to fixed steady-state values
        /// taken from DeviceContext. It then sets list and TTL trigger output modes, stops the
        /// timer, clears the running and busy flags and restores the saved steady-state settings.
        /// The finally block always restarts the FM status and re-enables Run.
        /// </summary>
        private void AbortTest()
        {
            try
            {
                string strCommand = string.Empty;
                bool bAdvOptSelected = false;
                communicationService.Write("abort");
                bAdvOptSelected = DeviceContext.Instance.SteadyState.IsAdvOptFeatEnabled;

                // In AC modes each phase is set back to fixed voltage mode at its steady-state
                // voltage. Four_Wire skips phase 2, matching the phases that RunTransient
                // programs.
                if (DeviceContext.Instance.SteadyState.VoltageMode.Value != VoltageMode.DcOnly)
                {
                    if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.ThreePhase || DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.Four_Wire)
                    {
                        // With the advanced option, the same write resets the function to sine.
                        // Without it, the voltage slew mode is fixed instead.
                        if (bAdvOptSelected == true)
                            strCommand = "inst:coup none;:inst:nsel 1;:volt:mode fix;:volt:ac " + DeviceContext.Instance.SteadyState.Phases[0].Voltage.ToString(CultureInfo.InvariantCulture) + ";:func sin";
                        else
                            strCommand = "inst:coup none;:inst:nsel 1;:volt:mode fix;:volt:slew:mode fix;:volt:ac " + DeviceContext.Instance.SteadyState.Phases[0].Voltage.ToString(CultureInfo.InvariantCulture);
                        communicationService.Write(strCommand);
                        if (DeviceContext.Instance.SteadyState.PhaseMode.Value != PhaseMode.Four_Wire)
                        {
                            if (bAdvOptSelected == true)
                                strCommand = "inst:nsel 2;:volt:mode fix;:volt:ac " + DeviceContext.Instance.SteadyState.Phases[1].Voltage.ToString(CultureInfo.InvariantCulture) + ";:func sin";
                            else
                                strCommand = "inst:nsel 2;:volt:mode fix;:volt:slew:mode fix;:volt:ac " + DeviceContext.Instance.SteadyState.Phases[1].Voltage.ToString(CultureInfo.InvariantCulture);
                            communicationService.Write(strCommand);
                        }
                        if (bAdvOptSelected == true)
                            strCommand = "inst:nsel 3;:volt:mode fix;:volt:ac " + DeviceContext.Instance.SteadyState.Phases[2].Voltage.ToString(CultureInfo.InvariantCulture) + ";:func sin";
                        else
                            strCommand = "inst:nsel 3;:volt:mode fix;:volt:slew:mode fix;:volt:ac " + DeviceContext.Instance.SteadyState.Phases[2].Voltage.ToString(CultureInfo.InvariantCulture);
                        communicationService.Write(strCommand);
                    }
                    else
                    {
                        strCommand = "volt:mode fix;:volt:slew:mode fix;:volt:ac " + DeviceContext.Instance.SteadyState.Phases[0].Voltage.ToString(CultureInfo.InvariantCulture);
                        communicationService.Write(strCommand);
                        if (bAdvOptSelected == true)
                        {
                            strCommand = "func sin";
                            communicationService.Write(strCommand);
                        }
                    }
                    // Frequency, frequency slew and phase modes are fixed, and the steady-state
                    // frequency is restored. With 400 Hz the write is "freq:mode
                    // fix;:freq:slew:mode fix;:phase:mode fix;:freq 400".
                    strCommand = "freq:mode fix;:freq:slew:mode fix;:phase:mode fix;:freq " + DeviceContext.Instance.SteadyState.Frequency.CurrentValue.ToString(CultureInfo.InvariantCulture);
                    communicationService.Write(strCommand);
                }
                else
                {
                    // In DcOnly mode only the DC voltages are written back. Four_Wire again skips
                    // the second phase.
                    if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.ThreePhase || DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.Four_Wire)
                    {
                        strCommand = "volt:dc " + DeviceContext.Instance.SteadyState.Phases[0].Voltage.ToString(CultureInfo.InvariantCulture);
                        communicationService.Write(strCommand);
                        if(DeviceContext.Instance.SteadyState.PhaseMode.Value != PhaseMode.Four_Wire)
                        {
                            strCommand = "volt:dc " + DeviceContext.Instance.SteadyState.Phases[1].Voltage.ToString(CultureInfo.InvariantCulture);
                            communicationService.Write(strCommand);
                        }
                        strCommand = "volt:dc " + DeviceContext.Instance.SteadyState.Phases[2].Voltage.ToString(CultureInfo.InvariantCulture);
                        communicationService.Write(strCommand);
                    }
                    else
                    {
                        strCommand = "volt:dc " + DeviceContext.Instance.SteadyState.Phases[0].Voltage.ToString(CultureInfo.InvariantCulture);
                        communicationService.Write(strCommand);
                    }
                }
                // The function mode is set to fixed only when the advanced option is enabled.
                if (DeviceContext.Instance.SteadyState.IsAdvOptFeatEnabled)
                {
                    communicationService.Write("func:mode fix");
                }
                // These three writes set the list end behaviour and the TTL trigger output for
                // later steady-state use, whatever the voltage mode.
                communicationService.Write("LIST:MODE EOT");
                communicationService.Write("OUTP:TTLT:MODE FSTR");
                communicationService.Write("outp:ttlt:sour bot");
                // The timer is null if no run was ever started, for example when stopping a
                // measurement before any test.
                if (this.testTimer != null)
                {
                    this.testTimer.Stop();
                }
                DeviceContext.Instance.IsDeviceBusy = false;
                System.Windows.Application.Current.Dispatcher.Invoke((Action)(() => _viewModel.IsTestRunning = false));
                System.Windows.Application.Current.Dispatcher.Invoke((Action)(() => controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy")),
                        DispatcherPriority.Render);
                // Returns to the settings that RunTransient saved with SaveSteadyStateSettings
                // before writing its lists.
                testStandardCommonController.ReturnToSteadyStateSettings();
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
                controller.NotifyToStatusBar("Airbus AMD Test abort failed: " + ex.Message);
            }

            finally
            {
                // Runs after both success and failure, so the FM status and the Run button are
                // always restored.
                controller.SetFMStatusToRestart();
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(()
                            => _viewModel.IsRunBtnEnable = true));
            }
        }

        /// <summary>
        /// Body of the run task. It marks the device busy, suspends the FM status, rebuilds the
        /// step lists and estimate, programs list mode and the source trigger, and runs the
        /// transients once or until cancelled. It then switches the source to fixed mode and either
        /// acquires EUT data or only fetches harmonics. A cancel anywhere ends in the
        /// OperationCanceledException handler.
        /// </summary>
        private void RunTest()
        {

            try
            {
                // IsRunBtnEnable is set here on the worker thread. The finally block sets it back
                // on the UI thread.
                DeviceContext.Instance.IsDeviceBusy = true;
                _viewModel.IsRunBtnEnable = false;
                System.Windows.Application.Current.Dispatcher.Invoke((Action)(() => controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy")),
                    DispatcherPriority.Render);

                controller.SetFMStatusToSuspended();
                // A 500 ms pause after suspending the FM status. The cancel check below then
                // catches an abort pressed during that pause.
                System.Threading.Thread.Sleep(500);
                string strCommand = string.Empty;
                CancellationToken ct = runTestTaskCancellationTokenSource.Token;
                if (ct.IsCancellationRequested)
                {
                    {
                        DeviceContext.Instance.IsDeviceBusy = false;
                        System.Windows.Application.Current.Dispatcher.Invoke((Action)(() =>
                        {
                            _viewModel.IsRunBtnEnable = true;
                            controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy");
                        }), DispatcherPriority.Render);
                        return;
                    }
                }
                {
                    // Rebuilt here with the same rule as the SelectedTestData branch, so the run
                    // uses the current execution option and selected row even if they changed
                    // after the last estimate.
                    List<TransientStepScpiCommand> transList = new List<TransientStepScpiCommand>();
                    var execOption = _viewModel.TestExceutionOptions.FirstOrDefault(x => x.IsChecked);
                    if (execOption.Value == TestExceutionOption.FullTest)
                        transList = testStandardCommonController.GetTransientSteps();
                    else if (_viewModel.SelectedTestData!=null)
                        transList = testStandardCommonController.GetSingleTransientStep();

                    if (_viewModel.TestSection != null)
                    {
                        _viewModel.TestSection.TransientSteps = transList;
                    }
                    string testTime = testStandardCommonController.CalculateEstimatedTestTime(transList);
                    System.Windows.Application.Current.Dispatcher.Invoke((Action)(() =>
                    {
                        _viewModel.EstimatedTestTime = testTime;
                    }));

                    // Sets the measurement array mode before list programming. UpdateWaveFormData
                    // sends the same command.
                    communicationService.Write("meas:array:mode asc");

                    //Since the command response is too fast, previous trigger idle state (from the last test) might not 
                    //have hit in testStandardCommonController.ProgramTransientListmode();

                    AbortAndWaitTillTriggerStateGetsIdle(runTestTaskCancellationTokenSource.Token);

                    // Both calls run after the idle wait, so the trigger is idle before the list
                    // and trigger are programmed.
                    testStandardCommonController.ProgramTransientListmode();
                    TestStandardTriggerOptions selectedTriggerOption = testStandardCommonController.GetSelectedTriggerOption();
                    // Retrigger and return-to-steady-state are both off; AbortTest handles the
                    // return to steady state instead.
                    NorveRex.PresentationEntities.TransientListItem.TransientOptions transientOption = new NorveRex.PresentationEntities.TransientListItem.TransientOptions
                    {
                        TriggerOption = selectedTriggerOption,
                        IsRetrigger = false,
                        IsReturnToSteadyState = false
                    };
                    testStandardCommonController.ProgramSourceTrigger(transientOption);

                    // The continuous loop ends only once the run source is cancelled. Usually the
                    // cancel is thrown from RunTransient or its idle waits, which skips the
                    // completion steps below.
                    if (execOption.Value == TestExceutionOption.TransitionalStepAndContinous)
                    {
                        while (!runTestTaskCancellationTokenSource.IsCancellationRequested)
                        {
                            ct = runTestTaskCancellationTokenSource.Token;
                            ct.ThrowIfCancellationRequested();
                            RunTransient();
                        }
                    }
                    else
                    {
                        RunTransient();
                    }

                    // Reached after a single pass, or after a continuous loop whose cancel was
                    // noticed by the while condition. In that case the check further down throws.
                    _viewModel.TestStatusText = "Test is completed";
                    testTimer.Stop();

                    testStandardCommonController.ProgramSourceToFixedMode();

                    // With auto-acquire, AcquireEUTData runs on this same worker thread. Otherwise
                    // only the distortion limits, harmonics, spectrum and frequency list are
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

                    // A cancel during acquisition throws here, so the cancel handler runs instead
                    // of the normal completion flags.
                    ct = runTestTaskCancellationTokenSource.Token;
                    ct.ThrowIfCancellationRequested();
                    _viewModel.IsTestRunning = false;
                    controller.SetFMStatusToRestart();
                    DeviceContext.Instance.IsDeviceBusy = false;

                    System.Windows.Application.Current.Dispatcher.Invoke((Action)(() => controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy")),
                        DispatcherPriority.Render);

                }
            }
            catch (OperationCanceledException)
            {
                // Clears the busy flag, restarts the FM status and reports the cancel.
                // IsTestRunning is reset by AbortTest, which the abort command runs alongside.
                DeviceContext.Instance.IsDeviceBusy = false;
                System.Windows.Application.Current.Dispatcher.Invoke((Action)(() => controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy")),
                    DispatcherPriority.Render);
                controller.SetFMStatusToRestart();
                controller.NotifyToStatusBar("Test Cancelled");
            }
            finally
            {

                // Runs on every exit, including exceptions that are not caught here, so the Run
                // button is always re-enabled on the UI thread.
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(()
                            => _viewModel.IsRunBtnEnable = true));

            }
        }
    }
}
