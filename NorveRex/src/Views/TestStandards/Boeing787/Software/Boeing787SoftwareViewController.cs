/*
 * Runs transient step lists from a test-standard screen on a programmable power source, then
 * measures, charts, saves and reports the results. One shared view, view model and controller
 * instance are built statically. The instance constructor wires commands, grid events and
 * messenger messages to the handlers. Run starts RunTest on a task, which programs the device and
 * calls RunTransient once, or repeatedly until the run token is cancelled. Abort cancels that
 * token and starts AbortTest to write the steady-state values back. AcquireEUTData and
 * UpdateMeasurement read waveforms and per-phase values, capture chart images, and save XML
 * measurements that can be read back later.
 */
namespace NorveRex.Views.TestStandards.Boeing787.Software
{
    using Unity;
    using Microsoft.Win32;
    using NorveRex.Controller;
    using NorveRex.PresentationEntities;
    using NorveRex.PresentationEntities.Enums;
    using NorveRex.Views.TestStandards.Boeing787.Software.Report;
    using NorveRex.Views.TestStandards.Boeing787.Software.Revisions;
    using NorveRex.Views.TestStandards.Core;
    using NorveRex.Views.TestStandards.Entities;
    using NorveRex.Views.TestStandards.MIL704.Software;
    using PowerSeries.Common;
    using PowerSeries.Common.Entities;
    using PowerSeries.Common.Enums;
    using PowerSeries.Common.Logging;
    using PowerSeries.Communication.Contracts.Exceptions;
    using PowerSeries.Core.Mvvm;
    using PowerSeries.Core.Mvvm.Extensions;
    using PowerSeries.Core.Mvvm.Helpers;
    using PowerSeries.Core.Mvvm.Messanger;
    using PowerSeries.Services;
    using PowerSeries.UiPlugin.Core;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Timers;
    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Threading;
    using System.Xml.Serialization;
    using Telerik.Reporting;
    using Telerik.Windows.Controls;
    using Telerik.Windows.Controls.GridView;

    /// <summary>
    /// Single instance per process: the static constructor creates it, and the private constructor
    /// keeps other code from making more. Its fields hold per-run state that UI handlers, the run
    /// task and the timer's pool thread all read and write, so most changes here affect more than
    /// one thread.
    /// </summary>
    public class Boeing787SoftwareViewController : IViewController
    {
        /// <summary>
        /// Shared view whose DataContext is the view model; the handlers reach grids, tabs and
        /// chart panels through it.
        /// </summary>
        private static readonly Boeing787SoftwareView _view;
        /// <summary>
        /// Replaced with a new one-second timer on every run. RunTransient stops and restarts it
        /// around each step, and its Elapsed handler advances the elapsed time. It is null until
        /// the first run, which AbortTest checks before stopping it.
        /// </summary>
        private System.Timers.Timer testTimer;
        private static readonly Boeing787SoftwareViewModel _viewModel;
        /// <summary>
        /// Resolved by name from the Unity container with an as-cast, so a registration of another
        /// type leaves it null. It provides relay switching, status-bar text, FM status and the
        /// steady-state view model that is told about busy changes.
        /// </summary>
        private static ApplicationController controller;
        private readonly DeviceCommunicationService communicationService;
        private Report.Boeing787TestReport Boeing787TestReport;
        /// <summary>
        /// Set when the output-relay confirmation is answered with anything but Yes.
        /// RunTestCommandHandler reads it to stop the run and clears it so the next run asks again.
        /// </summary>
        private bool bDontSwitchOnRelay;
        /// <summary>
        /// Supplies default rows for a test section whose TestData is empty when that section
        /// becomes the selected one.
        /// </summary>
        private readonly IniFileProviderForMil704Do160AbdBoeing787Test testDataProvider = new IniFileProviderForMil704Do160AbdBoeing787Test();
        private double[] ArrPhaseACurrent;
        private double[] ArrPhaseBCurrent;
        private double[] ArrPhaseCCurrent;
        /// <summary>
        /// Result of the latest write made through it; each write replaces the previous value.
        /// </summary>
        private SimpleOperationResult writeOperationResult;
        /// <summary>
        /// Cancelled by the abort command and replaced by a new source at the start of each run and
        /// each measurement update. The run, transient, acquisition and measurement code read this
        /// field at their checks instead of keeping a token. Whichever source is in the field when
        /// Abort is pressed is therefore the one that stops them.
        /// </summary>
        private CancellationTokenSource runTestTaskCancellationTokenSource = new CancellationTokenSource();
        /// <summary>
        /// Gives its token to each abort task; a new source is created for every abort, and this
        /// class never cancels it.
        /// </summary>
        private CancellationTokenSource abortTaskCancellationTokenSource = new CancellationTokenSource();
        /// <summary>
        /// Helper built over the same view model. It programs list mode and triggers, estimates
        /// test time, measures or simulates waveforms, and builds the harmonic displays used below.
        /// </summary>
        private readonly TestStandardCommonController testStandardCommonController;
        /// <summary>
        /// Waveform chart images keyed by PhaseNo 0 to 2. AcquireEUTData fills them, and
        /// ShowTestReport reads them to attach one image per checked phase.
        /// </summary>
        private ObservableCollection<WaveformImage> WaveformImagePhase;
        /// <summary>
        /// Harmonic graph images, keyed by the same PhaseNo values as the waveform images.
        /// </summary>
        private ObservableCollection<WaveformImage> CurrGraphImagePhase;
        /// <summary>
        /// True once waveforms have been downloaded on a live view load. After that, changing the
        /// revision downloads that revision's waveforms again.
        /// </summary>
        private bool bWaveformsLoaded = false;

        /// <summary>
        /// The one instance, created last in the static constructor.
        /// </summary>
        public static readonly Boeing787SoftwareViewController Instance;
        /// <summary>
        /// Set when a grid cell edit changes a value's text. Saving, loading or answering the save
        /// prompt clears it. While it is set, switching test sections asks whether to save.
        /// </summary>
        public bool bTestParametersEdited;

        /// <summary>
        /// Seconds one transient step takes: the dwell times summed and multiplied by the loop
        /// count. RunTransient sleeps this long after starting the step.
        /// </summary>
        private double totalDwellTime;
        /// <summary>
        /// Step now running. When a section has more than one step, the timer selects the grid row
        /// at this step's StartStepNo.
        /// </summary>
        private TransientStepScpiCommand currentStep = new TransientStepScpiCommand();
        /// <summary>
        /// Times the current dwell in single-step runs so the timer can tell when to move to the
        /// next row.
        /// </summary>
        private Stopwatch stepTimeWatch = new Stopwatch();
        private double currentDwell;
        /// <summary>
        /// Dwell seconds parsed from the running step's dwell command, one entry per list value.
        /// </summary>
        private ObservableCollection<double> dwellTimeList = new ObservableCollection<double>();
        /// <summary>
        /// Position in dwellTimeList and in the grid rows. It starts at the running step's
        /// StartStepNo, and the timer advances it as each dwell time passes.
        /// </summary>
        private int dwellIndex;

        /// <summary>
        /// Builds the shared objects in a fixed order: the container-resolved controller, the view
        /// model, the view bound to it, an empty revision list and the grid column collection. The
        /// instance comes last because its constructor hooks view events and reads the view model.
        /// The empty revision list is what makes the instance load the built-in revisions.
        /// </summary>
        static Boeing787SoftwareViewController()
        {
            controller = DeviceContext.Instance.UnityContainer.Resolve(typeof(ApplicationController), "ApplicationController") as ApplicationController;
            _viewModel = new Boeing787SoftwareViewModel();
            _view = new Boeing787SoftwareView();
            _viewModel.Revisions = new ObservableCollectionEx<TestStandardRevision>();
            _view.DataContext = _viewModel;
            // Keeps the grid's columns on the view model so handlers can toggle a column by name,
            // such as IsTriggerPulseApplicable.
            _viewModel.TestDataGridColumns = _view.TestSetup.TestDataGrid.Columns;
            Instance = new Boeing787SoftwareViewController();
        }

        /// <summary>
        /// Runs once, from the static constructor. It connects each view-model command to its
        /// handler, subscribes to grid, view and view-model events and to messenger messages, and
        /// loads the revisions, so no handler below runs before this completes.
        /// </summary>
        private Boeing787SoftwareViewController()
        {
            // Created first because the phase arrays below are sized from its MAX_HARMS.
            testStandardCommonController = new TestStandardCommonController(_viewModel);
            _view.TestSetup.testSectionGrid.SelectionChanged += testSectionGrid_SelectionChanged;
            _view.TestSetup.testSectionGrid.Loaded += testSectionGrid_Loaded;
            ArrPhaseACurrent = new double[testStandardCommonController.MAX_HARMS];
            ArrPhaseBCurrent = new double[testStandardCommonController.MAX_HARMS];
            ArrPhaseCCurrent = new double[testStandardCommonController.MAX_HARMS];
            // Resolved by name with an as-cast, like the controller; the direct device reads and
            // writes in this class go through it.
            communicationService = DeviceContext.Instance.UnityContainer.Resolve(typeof(DeviceCommunicationService), "DeviceCommunicationService") as DeviceCommunicationService;
            // Each command forwards its string parameter to one handler; every command set up in
            // this constructor follows the same pattern.
            _viewModel.RunTestCommand = new RelayCommand<string>(
                      (commandParamter) =>
                      {
                          RunTestCommandHandler(commandParamter);
                      });

            _viewModel.AbortTestCommand = new RelayCommand<string>(
                      (commandParamter) =>
                      {
                          AbortTestCommandHandler(commandParamter);
                      });

            _viewModel.ShowTestReportCommand = new RelayCommand<string>(
               (commandParamter) =>
               {
                   ShowTestReportCommandHandler(commandParamter);
               });

            _viewModel.LoadTestCommand = new RelayCommand<string>(
                      (commandParamter) =>
                      {
                          LoadTestCommandHandler(commandParamter);
                      });

            _viewModel.SaveTestCommand = new RelayCommand<string>(
                      (commandParamter) =>
                      {
                          SaveTestCommandHandler(commandParamter);
                      });

            _viewModel.InsertAboveCommand = new RelayCommand<string>(
                     (commandParamter) =>
                     {
                         InsertAboveCommandHandler(commandParamter);
                     });

            _viewModel.InsertBelowCommand = new RelayCommand<string>(
                     (commandParamter) =>
                     {
                         InsertBelowCommandHandler(commandParamter);
                     });

            _viewModel.DeleteCommand = new RelayCommand<string>(
                    (commandParamter) =>
                    {
                        DeleteCommandHandler(commandParamter);
                    });


            // An edit that changes a value marks the list as edited. Leaving the section while it
            // is marked prompts to save.
            _view.TestSetup.TestDataGrid.CellEditEnded += TestDataGrid_CellEditEnded;
            _view.TestSetup.testSectionGrid.SelectionChanging += testSectionGrid_SelectionChanging;
            // Mode messages re-apply column visibility and equipment-category behaviour; each
            // handler ignores a null message.
            Messenger.Default.Register<SteadyStateVoltageModeMessage>(this, voltageModes_Selected);
            Messenger.Default.Register<PhaseModeMessage>(this, phaseModes_Selected);
            Messenger.Default.Register<SteadyStateVoltageRangeModeMessage>(this, voltageRangeModes_Selected);
            // Subscribed before LoadRevisions so the revision LoadRevisions selects is handled
            // here: its content loads and its first equipment category is checked.
            _viewModel.PropertyChanged += _viewModel_PropertyChanged;
            // Revisions is always empty here because the static constructor has just created it.
            // The three built-in revisions are therefore added once, and the item handler is
            // attached after them.
            if (_viewModel.Revisions.Count == 0)
            {
                LoadRevisions();
                _viewModel.Revisions.ItemPropertyChanged += Revisions_ItemPropertyChanged;
            }
            _viewModel.ShowBnCPhaseColumns.PropertyChanged += ShowBnCPhaseColumns_PropertyChanged;
            // Looks up font families under resources in the application package. The first one
            // found becomes the digital display font; if none is found it is left null.
            var fonts = Fonts.GetFontFamilies(new Uri("pack://application:,,,/"), "./resources/");
            _viewModel.Digitalfont = fonts.FirstOrDefault();
            // Checking a trigger option shows or hides the trigger-pulse column.
            _viewModel.TriggerOptions.ItemPropertyChanged += TriggerOptions_ItemPropertyChanged;
            // On each Loaded event the phase controls are set from the phase mode, and waveforms
            // may be downloaded.
            _view.Loaded += _view_Loaded;
            _viewModel.ClearCommand = new RelayCommand<string>(
                      (commandParamter) =>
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
                OnAbortMeasurment(commandParameter);

            });
            // Empty until the first acquisition; while they are empty, ShowTestReport adds no
            // images.
            WaveformImagePhase = new ObservableCollection<WaveformImage>();
            CurrGraphImagePhase = new ObservableCollection<WaveformImage>();
        }

        /// <summary>
        /// Scrolls the selected test row into view, then offers to save pending edits. The
        /// selection change itself is not cancelled; the answer is handled when the dialog closes.
        /// </summary>
        private void testSectionGrid_SelectionChanging(object sender, SelectionChangingEventArgs e)
        {
            if (_view.TestSetup.TestDataGrid.SelectedItem != null)
            {
                _view.TestSetup.TestDataGrid.ScrollIntoView(_view.TestSetup.TestDataGrid.SelectedItem);
            }
            if (bTestParametersEdited)
            {
                this.PromptUserToSaveTestList();
            }
        }

        /// <summary>
        /// Shows a Yes/No dialog owned by the main window. OnTestSaveConfirmationWindowClosed saves
        /// through the save-file dialog on Yes, and any answer clears the edited flag.
        /// </summary>
        public void PromptUserToSaveTestList()
        {
            var confirmationMessage = "You made changes to test parameters\nWould you like to save these changes?";

            var dialogParams = new DialogParameters
            {
                Content = confirmationMessage,
                OkButtonContent = "Yes",
                CancelButtonContent = "No",
            };

            dialogParams.Closed += OnTestSaveConfirmationWindowClosed;
            dialogParams.Owner = System.Windows.Application.Current.MainWindow;

            RadWindow.Confirm(dialogParams);
        }

        /// <summary>
        /// Compares the old and new values as text, so retyping the same value leaves the flag
        /// alone: 115 to 120 marks the list, 115 to 115 does not. A cell whose old or new value is
        /// null does not set it either.
        /// </summary>
        private void TestDataGrid_CellEditEnded(object sender, GridViewCellEditEndedEventArgs e)
        {
            if (e != null
                && e.NewData != null
                && e.OldData != null
                && e.NewData.ToString() != e.OldData.ToString())
            {
                this.bTestParametersEdited = true;
            }
        }

        /// <summary>
        /// DialogResult is a nullable bool and only true saves, so both No and closing the window
        /// just clear the flag.
        /// </summary>
        private void OnTestSaveConfirmationWindowClosed(object sender, WindowClosedEventArgs e)
        {
            if (e.DialogResult == true)
            {
                SaveTestCommandHandler(null);
                this.bTestParametersEdited = false;

            }
            else
            {
                this.bTestParametersEdited = false;
            }
        }

        /// <summary>
        /// Applies the current steady-state voltage mode, range mode and phase mode to the
        /// categories and grid columns. It checks the first trigger option, which requires at least
        /// one option to exist. Outside DC mode it loads the frequencies and sends the selected
        /// test frequency with invariant formatting, so 400.5 goes out as freq 400.5 whatever the
        /// UI culture.
        /// </summary>
        public void Initialize()
        {
            testStandardCommonController.ChangeEquipmentCategoryBehaviourOnChangeOfVoltageMode(DeviceContext.Instance.SteadyState.VoltageMode);
            testStandardCommonController.ChangeEquipmentCategoryBehaviourOnChangeOfVoltageRangeMode(DeviceContext.Instance.SteadyState.VoltageRangeMode);
            testStandardCommonController.SetTestDataGridColumnsVisibility(DeviceContext.Instance.SteadyState.PhaseMode, DeviceContext.Instance.SteadyState.VoltageMode);
            _viewModel.TriggerOptions.FirstOrDefault().IsChecked = true;
            if (DeviceContext.Instance.SteadyState.VoltageMode.Value != VoltageMode.DC)
            {
                _viewModel.LoadFrequencies();
                writeOperationResult = this.communicationService.Write("freq " + _viewModel.SelectedtestFrequency.ToString(CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Only a revision being checked matters. It becomes SelectedTestStandardRevision, which
        /// raises the change handled in _viewModel_PropertyChanged; unchecking is ignored.
        /// </summary>
        private void Revisions_ItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (sender is TestStandardRevision)
            {
                var revision = sender as TestStandardRevision;
                if (revision.IsChecked)
                {
                    _viewModel.SelectedTestStandardRevision = revision;
                }
            }
        }


        /// <summary>
        /// Only the option being checked decides the column: None hides the trigger-pulse column
        /// and any other option shows it. Unchecking events are ignored, so switching from Hold to
        /// None ends with the column hidden whichever event arrives first.
        /// </summary>
        private void TriggerOptions_ItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (sender is OptionItem<PowerSeries.Common.Enums.TestStandardTriggerOptions>)
            {
                var triggerOption = sender as OptionItem<PowerSeries.Common.Enums.TestStandardTriggerOptions>;
                if (triggerOption.IsChecked)
                {
                    if (triggerOption.Value == TestStandardTriggerOptions.None)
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
        /// Sets which current-graph phase buttons are enabled and which phase B and C parts are
        /// visible, based on the phase mode. It also checks phase A and shows the frequency
        /// controls only for AC and AC plus DC.
        /// </summary>
        private void _view_Loaded(object sender, RoutedEventArgs e)
        {
            // Split phase mode enables phases A and C; phase B is disabled and hidden.
            if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.Split)
            {
                _viewModel.CurrGraph_Phases[0].IsEnabled = true;
                _viewModel.CurrGraph_Phases[1].IsEnabled = false;
                _viewModel.CurrGraph_Phases[2].IsEnabled = true;

                _viewModel.CurrGraph_Phases[0].IsChecked = true;
                _viewModel.IsPhaseBVisible = false;
                _viewModel.IsPhaseCVisible = true;
            }
            else if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.Three)
            {
                // Three phase mode enables and shows all three phases.
                _viewModel.CurrGraph_Phases[0].IsEnabled = true;
                _viewModel.CurrGraph_Phases[1].IsEnabled = true;
                _viewModel.CurrGraph_Phases[2].IsEnabled = true;

                _viewModel.CurrGraph_Phases[0].IsChecked = true;
                _viewModel.IsPhaseBVisible = true;
                _viewModel.IsPhaseCVisible = true;
            }
            else
            {
                // Any other mode, such as single phase, leaves only phase A enabled and hides B
                // and C.
                _viewModel.CurrGraph_Phases[0].IsEnabled = true;
                _viewModel.CurrGraph_Phases[1].IsEnabled = false;
                _viewModel.CurrGraph_Phases[2].IsEnabled = false;

                _viewModel.CurrGraph_Phases[0].IsChecked = true;
                _viewModel.IsPhaseBVisible = false;
                _viewModel.IsPhaseCVisible = false;
            }

            if (DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.AC | DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.ACPlusDC)
                _viewModel.IsFrequencyVisible = true;
            else
                _viewModel.IsFrequencyVisible = false;

            // Waveforms are downloaded only while the device is live, and only once. If the device
            // was not live at the first load, a later Loaded event while live downloads them. This
            // step needs a selected revision, which LoadRevisions provides.
            if (DeviceContext.Instance.DeviceConnectionStatus.ConnectionStatus == DeviceConnectionStatusMode.Live && !bWaveformsLoaded)
            {
                this.testStandardCommonController.DownloadWaveformsToDevice(_viewModel.SelectedTestStandardRevision.WaveformsListFileName);
                bWaveformsLoaded = true;
            }
        }

        /// <summary>
        /// Adds one second to the elapsed time, as the Elapsed handler below does on the dispatcher
        /// during runs.
        /// </summary>
        private void testTimer_Tick(object sender, EventArgs e)
        {
            _viewModel.TestTimeElapsed += 1;
        }

        /// <summary>
        /// Reacts only to IsChecked and passes the new state to the common controller, which shows
        /// or hides the phase B and C grid columns.
        /// </summary>
        private void ShowBnCPhaseColumns_PropertyChanged(object sender,
                                                         PropertyChangedEventArgs e)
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
        /// Combines the new phase mode from the message with the current voltage mode, then
        /// re-applies the current range mode.
        /// </summary>
        private void phaseModes_Selected(PhaseModeMessage message)
        {
            if (message != null)
            {
                this.testStandardCommonController.SetTestDataGridColumnsVisibility(message.PhaseMode, DeviceContext.Instance.SteadyState.VoltageMode);
                this.testStandardCommonController.ChangeEquipmentCategoryBehaviourOnChangeOfVoltageRangeMode(DeviceContext.Instance.SteadyState.VoltageRangeMode);
            }
        }

        /// <summary>
        /// Applies the range mode carried by the message.
        /// </summary>
        private void voltageRangeModes_Selected(SteadyStateVoltageRangeModeMessage message)
        {
            if (message != null)
            {
                this.testStandardCommonController.ChangeEquipmentCategoryBehaviourOnChangeOfVoltageRangeMode(message.VoltageRangeMode);
            }
        }

        /// <summary>
        /// Handles view-model changes, branching on the property name. Branches that touch chart,
        /// spectrum or estimate properties go through Dispatcher.Invoke, which runs at once on the
        /// UI thread and otherwise waits for it.
        /// </summary>
        private void _viewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Loads the revision's content only when it has no categories yet, then subscribes to
            // its category changes. It checks the first category and unchecks the rest, so exactly
            // one is checked, which AcquireDataAtAllFrequencies needs. The subscription comes
            // before the checking so that EquipmentCategory is set through
            // EquipmentCategories_ItemPropertyChanged. A revision that still has no categories
            // after loading throws at the index.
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
                    _viewModel.SelectedTestStandardRevision.EquipmentCategories.Where(x => x != _viewModel.SelectedTestStandardRevision.EquipmentCategories[0]).ToList().ForEach(x => { x.IsChecked = false; });
                    testStandardCommonController.ChangeEquipmentCategoryBehaviourOnChangeOfVoltageMode(DeviceContext.Instance.SteadyState.VoltageMode);
                    testStandardCommonController.ChangeEquipmentCategoryBehaviourOnChangeOfVoltageRangeMode(DeviceContext.Instance.SteadyState.VoltageRangeMode);
                    // The new revision's waveforms are sent only if the first download on view
                    // load has already happened.
                    if (bWaveformsLoaded)
                    {
                        this.testStandardCommonController.DownloadWaveformsToDevice(_viewModel.SelectedTestStandardRevision.WaveformsListFileName);
                    }
                }
            }
            else if (e.PropertyName == "TestSection")
            {
                // A section with no rows gets the provider's default rows and, if it has no
                // transient steps yet, steps built from them; its test time is then estimated from
                // its steps. A section that already has rows only gets the estimate recomputed.
                if (_viewModel.TestSection != null && _viewModel.TestSection.TestData.Count == 0)
                {
                    var testData = testDataProvider.GetTestDataByTest(_viewModel.TestSection);

                    if (testData != null)
                    {
                        if (testData.Count > 0)
                        {
                            testData.ToList().ForEach(x =>
                            {
                                _viewModel.TestSection.TestData.Add(x);
                            });

                            if (_viewModel.TestSection.TransientSteps.Count == 0)
                            {
                                _viewModel.TestSection.TransientSteps = testStandardCommonController.GetTransientSteps();
                            }
                        }
                    }
                    _viewModel.EstimatedTestTime = this.testStandardCommonController.CalculateEstimatedTestTime(_viewModel.TestSection.TransientSteps);
                }
                else if (_viewModel.TestSection != null && _viewModel.TestSection.TestData.Count >= 0)
                {
                    _viewModel.EstimatedTestTime = this.testStandardCommonController.CalculateEstimatedTestTime(_viewModel.TestSection.TransientSteps);
                }
            }
            else if (e.PropertyName == "SelectedPhaseToPlotChartData")
            {
                // Swaps in the voltage and current chart data stored for the selected phase. A
                // phase with no acquired data leaves the charts unchanged.
                System.Windows.Application.Current.Dispatcher.Invoke((Action)delegate
                {
                    var phaseSpecificChartData = _viewModel.PhaseSpecificChartData.FirstOrDefault(x => x.Phase == _viewModel.SelectedPhaseToPlotChartData.Value);
                    if (phaseSpecificChartData != null)
                    {
                        _viewModel.ChartVoltData = phaseSpecificChartData.ChartVoltData;
                        _viewModel.ChartCurrentData = phaseSpecificChartData.ChartCurrentData;
                    }
                });
            }
            else if (e.PropertyName == "SelectedSpectrumPhase")
            {
                // Shows the stored current spectrum of the selected phase; if none is stored, the
                // display is left unchanged.
                System.Windows.Application.Current.Dispatcher.Invoke((Action)delegate
                {
                    var x = _viewModel.PhaseSpecificCurrentSpectrum.FirstOrDefault(y => y.Phase == _viewModel.SelectedSpectrumPhase.Value);
                    if (x != null)
                    {
                        _viewModel.SelectedPhaseToCurrentSpectrum = x;
                    }
                });
            }
            else if (e.PropertyName == "SelectedHarmonicGraphPhase")
            {
                // Redraws the harmonic graph from the current harmonics of the selected graph
                // phase. It runs only when a spectrum phase is selected and harmonics data exists;
                // otherwise the graph is left unchanged.
                System.Windows.Application.Current.Dispatcher.Invoke((Action)delegate
                {
                    if (_viewModel.SelectedSpectrumPhase != null)
                    {
                        if (_viewModel.CurrentHarmnicsData != null && _viewModel.CurrentHarmnicsData.Count > 0)
                        {
                            var currentHarmonicsDataForSelectedPhase = _viewModel.CurrentHarmnicsData.FirstOrDefault(y => y.Phase == _viewModel.SelectedHarmonicGraphPhase.Value);
                            if (currentHarmonicsDataForSelectedPhase != null)
                            {
                                testStandardCommonController.HarmonicGraphData(currentHarmonicsDataForSelectedPhase.Data.ToArray());
                            }
                        }
                    }
                });
            }
            else if (e.PropertyName == "SelectedTestData")
            {
                // Rebuilds the step script the same way RunTest does. The All option gives all
                // steps, a selected row gives that single step, and anything else gives an empty
                // list. One execution option must be checked, and the estimate is shown through
                // the dispatcher.
                List<TransientStepScpiCommand> commandScript = new List<TransientStepScpiCommand>();
                if (_viewModel.TestExceutionOptions.FirstOrDefault(x => x.IsChecked).Value == TestExceutionOption.All)
                {
                    commandScript = testStandardCommonController.GetTransientSteps();
                }
                else if (_viewModel.SelectedTestData != null)
                {
                    commandScript = testStandardCommonController.GetSingleTransientStep();
                }

                if (_viewModel.TestSection != null)
                {
                    _viewModel.TestSection.TransientSteps = commandScript;
                }
                var testTime = testStandardCommonController.CalculateEstimatedTestTime(commandScript);
                System.Windows.Application.Current.Dispatcher.Invoke((Action)delegate
                {
                    _viewModel.EstimatedTestTime = testTime;
                });
            }
        }

        /// <summary>
        /// Applies the voltage mode carried by the message, then re-applies the current range mode.
        /// </summary>
        private void voltageModes_Selected(SteadyStateVoltageModeMessage message)
        {
            if (message != null)
            {
                this.testStandardCommonController.ChangeEquipmentCategoryBehaviourOnChangeOfVoltageMode(message.VoltageMode);
                this.testStandardCommonController.ChangeEquipmentCategoryBehaviourOnChangeOfVoltageRangeMode(DeviceContext.Instance.SteadyState.VoltageRangeMode);
            }
        }

        /// <summary>
        /// The checked equipment category becomes EquipmentCategory, which reports and the
        /// all-frequency acquisition read; unchecking is ignored.
        /// </summary>
        private void EquipmentCategories_ItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsChecked")
            {
                if (sender is TestEquipmentCategory)
                {
                    var equipmentCategory = sender as TestEquipmentCategory;
                    if (equipmentCategory.IsChecked)
                    {
                        _viewModel.EquipmentCategory = equipmentCategory;
                    }
                }
            }
        }

        /// <summary>
        /// Makes the selected row the current TestSection, which raises the TestSection change that
        /// may fill default rows. Run stays disabled for a section with no rows, and the first test
        /// row is selected when the grid has any.
        /// </summary>
        private void testSectionGrid_SelectionChanged(object sender, SelectionChangeEventArgs e)
        {
            var selectedTestSection = (sender as GridViewDataControl).SelectedItem;
            if (selectedTestSection != null)
            {
                _viewModel.TestSection = selectedTestSection as Mil704Do160AbdBoeing787TestSchema;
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
        /// Selects the first section when the grid loads with none selected, then selects the first
        /// test row. ItemsSource must be a non-empty ObservableCollection of the section type, or
        /// the cast or First throws.
        /// </summary>
        private void testSectionGrid_Loaded(object sender, RoutedEventArgs e)
        {
            var gridView = sender as GridViewDataControl;
            if (gridView != null && gridView.ItemsSource != null)
            {
                if (gridView.SelectedItem == null)
                {
                    gridView.SelectedItem = (gridView.ItemsSource as ObservableCollection<Mil704Do160AbdBoeing787TestSchema>).First();
                }
                if (_view.TestSetup.TestDataGrid.Items.Count > 0)
                {
                    _view.TestSetup.TestDataGrid.SelectedItem = _view.TestSetup.TestDataGrid.Items[0];
                }
            }
        }

        /// <summary>
        /// System.Timers.Timer raises Elapsed on a pool thread, so the body runs through the
        /// dispatcher; if the application is gone, the timer is stopped instead. Each tick adds one
        /// second and moves the grid selection to the row now running.
        /// </summary>
        private void testTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (System.Windows.Application.Current == null)
            {
                this.testTimer.Stop();
                return;
            }
            System.Windows.Application.Current.Dispatcher.Invoke((Action)delegate
            {
                _viewModel.TestTimeElapsed += 1;

                // With several steps, each step's start row stays selected while that step runs.
                if (_viewModel.TestSection.TransientSteps.Count > 1)
                {
                    _view.TestSetup.TestDataGrid.SelectedItem = _view.TestSetup.TestDataGrid.Items[currentStep.StartStepNo];
                }
                else if (_viewModel.TestSection.TransientSteps.Count == 1 && dwellIndex < dwellTimeList.Count())
                {
                    // With one step, the selected row follows its dwell times. Take dwells of 2
                    // and 3 seconds starting at index 0: the tick at 1 s selects row 0, and at 2 s
                    // the index moves to 1 and the stopwatch restarts. The following ticks select
                    // row 1 until 3 s pass. A tick that advances the index does not change the
                    // selection.
                    if (stepTimeWatch.Elapsed.TotalSeconds >= dwellTimeList[dwellIndex])
                    {
                        dwellIndex++;
                        this.stepTimeWatch.Stop();
                        this.stepTimeWatch.Restart();
                    }
                    else if (_view.TestSetup.TestDataGrid.Items[dwellIndex] != null)
                    {
                        _view.TestSetup.TestDataGrid.SelectedItem = _view.TestSetup.TestDataGrid.Items[dwellIndex];
                    }
                }
            });
        }

        /// <summary>
        /// Yes calls MakeOutputRelayOnOff(true, true) on the dispatcher. No, or closing the dialog,
        /// sets bDontSwitchOnRelay for RunTestCommandHandler.
        /// </summary>
        private void OnConfirmationWindowClosed(object sender,
                                                WindowClosedEventArgs e)
        {
            if (e.DialogResult == true)
            {
                System.Windows.Application.Current.Dispatcher.Invoke((Action)delegate
                {
                    controller.MakeOutputRelayOnOff(true, true);
                });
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
        /// Cancels the run token first, so RunTest and RunTransient stop at their next check, then
        /// runs AbortTest on a new task with a fresh token. The status bar reports the abort as
        /// soon as the task starts, before the device writes are done.
        /// </summary>
        private void AbortTestCommandHandler(string commandParamter)
        {
            runTestTaskCancellationTokenSource.Cancel();
            abortTaskCancellationTokenSource = new CancellationTokenSource();
            Task abortTask = new Task(() => { AbortTest(); }, abortTaskCancellationTokenSource.Token);
            abortTask.Start();
            controller.NotifyToStatusBar("Boeing 787 Test aborted");
        }

        /// <summary>
        /// Checks that a section is selected and, for Step or Loop, a test row too. If the output
        /// reads as off, it requires sync when the sync button is shown and asks the user to
        /// confirm closing the relay. It then starts RunTest on a task with a new token and a new
        /// timer that is not yet started.
        /// </summary>
        private void RunTestCommandHandler(string commandParamter)
        {
            try
            {
                var selectedTestOption = _viewModel.TestExceutionOptions.FirstOrDefault(x => x.IsChecked);
                if (_viewModel.TestSection == null)
                {
                    RadWindow.Alert(new DialogParameters { Content = "Please select any test section", Owner = System.Windows.Application.Current.MainWindow });
                    return;
                }
                else if ((selectedTestOption.Value == TestExceutionOption.Step || selectedTestOption.Value == TestExceutionOption.Loop) && _viewModel.SelectedTestData == null)
                {
                    RadWindow.Alert(new DialogParameters { Content = "Please select any test section", Owner = System.Windows.Application.Current.MainWindow });
                    return;
                }

                _viewModel.IsTestDataExpanded = true;
                _view.TestSetup.TestDataGrid.BringIntoView();
                var result = this.communicationService.Read("outp?");
                if (result.IsOperationSuccessful)
                {
                    // Either reply counts as off: 0 with its newline removed, or the exact text
                    // 0,"No error". Any other reply, or a failed read, runs without the prompt.
                    if (result.DeviceValue.Replace("\n", string.Empty) == "0" || result.DeviceValue == "0,\"No error\"")
                    {
                        //Code to show the warning message when Outp value is 0/Off. 
                        var confirmationMessage = "Output relay is not closed. Running this test" + Environment.NewLine +
                            "will cause the output relay to close and power will" + Environment.NewLine +
                            "be applied to the EUT. Do you wish to continue?";
                        DialogParameters param = new DialogParameters();
                        // When the sync button is hidden, sync counts as met. When it is shown,
                        // only the exact reply SYNCED passes.
                        var syncValue = !DeviceContext.Instance.SteadyState.IsSyncButtonVisible;
                        if (DeviceContext.Instance.SteadyState.IsSyncButtonVisible)
                        {
                            syncValue = this.communicationService.Read("SOUR:SYNC:STAT?").DeviceValue == "SYNCED";
                        }

                        if (!syncValue)
                        {
                            RadWindow.Alert(new DialogParameters { Content = "Device must be synced to perform this operation", Owner = System.Windows.Application.Current.MainWindow });
                            return;
                        }
                        else
                        {
                            var dialogParams = new DialogParameters
                            {
                                Content = confirmationMessage,
                                OkButtonContent = "Yes",
                                CancelButtonContent = "No",
                            };

                            dialogParams.Closed += OnConfirmationWindowClosed;
                            dialogParams.Owner = System.Windows.Application.Current.MainWindow;

                            RadWindow.Confirm(dialogParams);

                            if (bDontSwitchOnRelay)
                            {
                                bDontSwitchOnRelay = false;
                                return;
                            }
                        }
                    }
                }
                // A fresh source is needed because an earlier abort leaves the previous one
                // cancelled.
                runTestTaskCancellationTokenSource = new CancellationTokenSource();
                // IsTestRunning is set on the dispatcher before the task starts, so the UI shows
                // the running state first.
                System.Windows.Application.Current.Dispatcher.Invoke(() => { return _viewModel.IsTestRunning = true; });
                _viewModel.TestStatusText = "Please Wait..";
                // The token only stops the task from starting if it is cancelled before Start;
                // once RunTest is running, it checks the field itself.
                Task t = new Task(() => { RunTest(); }, runTestTaskCancellationTokenSource.Token);
                _viewModel.TestTimeElapsed = 0;
                // The timer is only configured here; RunTransient starts it once each step is
                // initiated on the device. The one-second interval matches the one-second
                // increments of TestTimeElapsed.
                testTimer = new System.Timers.Timer();
                testTimer.Interval = 1000;
                testTimer.Elapsed += testTimer_Elapsed;
                t.Start();
            }
            catch (TaskCanceledException)
            {
                // Reached only if a TaskCanceledException is raised within this handler;
                // cancellations inside the run task are handled in RunTest.
                controller.NotifyToStatusBar("Boeing 787 Test Cancelled");                
            }
        }

        /// <summary>
        /// Replaces the section's rows with lines from a .test file chosen in the TestLibrary
        /// folder under the application directory. Each line holds 16 comma-separated fields in the
        /// order SaveTestCommandHandler writes them. The order is frequency and frequency slew,
        /// then voltage, slew and function for A, B and C, then dwell, repeat, link, trigger flag
        /// and comment.
        /// </summary>
        private void LoadTestCommandHandler(string commandparameter)
        {
            try
            {
                var openFileDialog = new OpenFileDialog();
                openFileDialog.DefaultExt = ".test";
                openFileDialog.Filter = "Test file (*.test)|*.test";
                openFileDialog.FilterIndex = 1;
                var path = AppDomain.CurrentDomain.BaseDirectory + @"TestLibrary\Boeing787";
                openFileDialog.InitialDirectory = Path.GetFullPath(path);
                var result = openFileDialog.ShowDialog();

                if (result == true)
                {
                    var fileName = openFileDialog.FileName;

                    //Read the contents of the file into a stream
                    try
                    {
                        // Rows are cleared before parsing. A line that fails stops the load but
                        // keeps the rows read before it, and the error goes to the status bar and
                        // the log.
                        _viewModel.TestSection.TestData.Clear();
                        // ReadLines is lazy, so each Count() and Skip(i).First() reads the file
                        // again from the top to reach line i.
                        var fileStream = File.ReadLines(fileName);
                        var count = fileStream.Count();
                        string[] fileData = new string[16];
                        for (int i = 0; i < fileStream.Count(); i++)
                        {
                            string[] Data = fileStream.Skip(i).First().Replace("\\", "").Split(',');
                            Mil704Do160AbdBoeing787TestDataSchema Mil704Do160TestData = new Mil704Do160AbdBoeing787TestDataSchema();

                            // An empty first field becomes -1, which SaveTestCommandHandler writes
                            // back as an empty field.
                            Mil704Do160TestData.Frequency = Data[0].Length == 0 ? -1 : Convert.ToDouble(Data[0].ToString(CultureInfo.InvariantCulture));
                            Mil704Do160TestData.FrequencySlew = Data[1].ToString(CultureInfo.InvariantCulture);
                            Mil704Do160TestData.VoltageA = Convert.ToDouble(Data[2].ToString(CultureInfo.InvariantCulture));
                            Mil704Do160TestData.VoltageSlewA = Data[3].ToString(CultureInfo.InvariantCulture);

                            Mil704Do160TestData.FunctionA = Data[4].ToString(CultureInfo.InvariantCulture);

                            Mil704Do160TestData.VoltageB = Convert.ToDouble(Data[5].ToString(CultureInfo.InvariantCulture));
                            Mil704Do160TestData.VoltageSlewB = Data[6].ToString(CultureInfo.InvariantCulture);
                            Mil704Do160TestData.FunctionB = Data[7].ToString(CultureInfo.InvariantCulture);

                            Mil704Do160TestData.VoltageC = Convert.ToDouble(Data[8].ToString(CultureInfo.InvariantCulture));
                            Mil704Do160TestData.VoltageSlewC = Data[9].ToString(CultureInfo.InvariantCulture);
                            Mil704Do160TestData.FunctionC = Data[10].ToString(CultureInfo.InvariantCulture);

                            Mil704Do160TestData.DwellTime = Convert.ToDouble(Data[11].ToString(CultureInfo.InvariantCulture));
                            Mil704Do160TestData.Repeat = Convert.ToInt32(Data[12].ToString(CultureInfo.InvariantCulture));
                            Mil704Do160TestData.Link = Convert.ToInt32(Data[13].ToString(CultureInfo.InvariantCulture));

                            // Only the exact text 1 turns the trigger pulse on; anything else
                            // leaves it off.
                            Mil704Do160TestData.IsTriggerPulseApplicable = Data[14].Equals("1") ? true : false;
                            Mil704Do160TestData.Comment = Data[15].ToString(CultureInfo.InvariantCulture);

                            _viewModel.TestSection.TestData.Add(Mil704Do160TestData);
                        }
                    }
                    catch (Exception ex)
                    {
                        controller.NotifyToStatusBar("Error in loading file :" + ex.Message);
                        Logger.Log(ex, ex.Message);
                    }
                }
                // The edited flag is cleared even when the dialog was cancelled or the load
                // failed.
                this.bTestParametersEdited = false;
            }
            catch (Exception ex)
            {
                Logger.Log(ex, ex.Message);
            }

        }

        /// <summary>
        /// Writes the section's rows to a chosen .test file, one line per row, with the 16 fields
        /// LoadTestCommandHandler reads. An existing file is deleted first and a missing one is
        /// created empty, so the appended lines replace any old content. With no rows, an existing
        /// file ends up deleted.
        /// </summary>
        private void SaveTestCommandHandler(string commandparameter)
        {
            try
            {
                var saveFileDialog = new SaveFileDialog();
                saveFileDialog.DefaultExt = ".test";
                saveFileDialog.Filter = "Test file (*.test)|*.test";
                var path = AppDomain.CurrentDomain.BaseDirectory + @"TestLibrary\Boeing787";
                saveFileDialog.InitialDirectory = Path.GetFullPath(path);
                var result = saveFileDialog.ShowDialog();
                if (result == true)
                {
                    var fileName = saveFileDialog.FileName;
                    if (File.Exists(fileName) == false)
                    {
                        File.Create(fileName).Close();
                    }
                    else
                    {
                        File.Delete(fileName);
                    }

                    var info = new FileInfo(fileName);
                    foreach (Mil704Do160AbdBoeing787TestDataSchema item in _viewModel.TestSection.TestData)
                    {
                        String[] strTestDataArray = new String[16];
                        StringBuilder stringBuilder = new StringBuilder();
                        // A negative frequency, which is what a load gives an empty field, is
                        // written as an empty field.
                        strTestDataArray[0] = item.Frequency < 0 ? string.Empty : item.Frequency.ToString(CultureInfo.InvariantCulture);
                        strTestDataArray[1] = item.FrequencySlew.ToString(CultureInfo.InvariantCulture);

                        strTestDataArray[2] = item.VoltageA.ToString(CultureInfo.InvariantCulture);
                        strTestDataArray[3] = item.VoltageSlewA.ToString(CultureInfo.InvariantCulture);
                        // Null functions are written as empty fields. The slew fields and Comment
                        // are written as they are and must not be null, or the save stops at that
                        // row and logs the error.
                        strTestDataArray[4] = item.FunctionA == null ? string.Empty : item.FunctionA.ToString(CultureInfo.InvariantCulture);


                        strTestDataArray[5] = item.VoltageB.ToString(CultureInfo.InvariantCulture);
                        strTestDataArray[6] = item.VoltageSlewB.ToString(CultureInfo.InvariantCulture);
                        strTestDataArray[7] = item.FunctionB == null ? string.Empty : item.FunctionB.ToString(CultureInfo.InvariantCulture);

                        strTestDataArray[8] = item.VoltageC.ToString(CultureInfo.InvariantCulture);
                        strTestDataArray[9] = item.VoltageSlewC.ToString(CultureInfo.InvariantCulture);
                        strTestDataArray[10] = item.FunctionC == null ? string.Empty : item.FunctionC.ToString(CultureInfo.InvariantCulture);

                        strTestDataArray[11] = item.DwellTime.ToString(CultureInfo.InvariantCulture);

                        strTestDataArray[12] = item.Repeat.ToString(CultureInfo.InvariantCulture);
                        strTestDataArray[13] = item.Link.ToString(CultureInfo.InvariantCulture);

                        // The trigger flag is written as 1 or 0, matching the load's check for 1.
                        strTestDataArray[14] = item.IsTriggerPulseApplicable ? Convert.ToString(1, CultureInfo.InvariantCulture) : Convert.ToString(0, CultureInfo.InvariantCulture);
                        strTestDataArray[15] = item.Comment.ToString(CultureInfo.InvariantCulture);

                        // Fields are joined by commas with none after the last, as in
                        // 400,MAX,115,...,1,Comment, and each line ends with Environment.NewLine.
                        for (int i = 0; i < strTestDataArray.Length; i++)
                        {
                            stringBuilder.Append(strTestDataArray[i]);
                            if (i < strTestDataArray.Length - 1)
                            {
                                stringBuilder.Append(",");
                            }
                        }
                        File.AppendAllText(fileName, stringBuilder.ToString() + Environment.NewLine);
                    }
                    // The flag is cleared only after a confirmed save; a failure is logged and
                    // leaves it set.
                    this.bTestParametersEdited = false;
                }
            }
            catch (Exception ex)
            {
                Logger.Log(ex, ex.Message);
            }
        }

        /// <summary>
        /// Adds a row with MAX slews, sine functions and the text Comment above the row of the
        /// current cell. If the current item is at index 0, or is not found in the section, the row
        /// goes to the top. A null CurrentCellInfo adds nothing.
        /// </summary>
        private void InsertAboveCommandHandler(string commandparameter)
        {
            var Mil704Do160TestData = new Mil704Do160AbdBoeing787TestDataSchema();
            Mil704Do160TestData.FrequencySlew = "MAX";
            Mil704Do160TestData.VoltageSlewA = "MAX";
            Mil704Do160TestData.VoltageSlewB = "MAX";
            Mil704Do160TestData.VoltageSlewC = "MAX";
            Mil704Do160TestData.FunctionA = "sin";
            Mil704Do160TestData.FunctionB = "sin";
            Mil704Do160TestData.FunctionC = "sin";
            Mil704Do160TestData.Comment = "Comment";
            if (_view.TestSetup.TestDataGrid.CurrentCellInfo != null)
            {
                if (_view.TestSetup.TestDataGrid.CurrentCellInfo.Item != null)
                {
                    var index = _viewModel.TestSection.TestData.IndexOf(_view.TestSetup.TestDataGrid.CurrentCellInfo.Item as Mil704Do160AbdBoeing787TestDataSchema);
                    if (index > 0)
                    {
                        _viewModel.TestSection.TestData.Insert(index, Mil704Do160TestData);
                    }
                    else
                    {
                        _viewModel.TestSection.TestData.Insert(0, Mil704Do160TestData);
                    }
                }
                else
                {
                    _viewModel.TestSection.TestData.Insert(0, Mil704Do160TestData);
                }
            }
        }

        /// <summary>
        /// Adds the same default row below the current cell's row, so a current row at index 2 puts
        /// the new row at index 3. A current item not found in the section puts it at the top; a
        /// null CurrentCellInfo adds nothing.
        /// </summary>
        private void InsertBelowCommandHandler(string commandparameter)
        {
            var Mil704Do160TestData = new Mil704Do160AbdBoeing787TestDataSchema();
            Mil704Do160TestData.FrequencySlew = "MAX";
            Mil704Do160TestData.VoltageSlewA = "MAX";
            Mil704Do160TestData.VoltageSlewB = "MAX";
            Mil704Do160TestData.VoltageSlewC = "MAX";
            Mil704Do160TestData.FunctionA = "sin";
            Mil704Do160TestData.FunctionB = "sin";
            Mil704Do160TestData.FunctionC = "sin";
            Mil704Do160TestData.Comment = "Comment";
            if (_view.TestSetup.TestDataGrid.CurrentCellInfo != null)
            {
                if (_view.TestSetup.TestDataGrid.CurrentCellInfo.Item != null)
                {
                    var index = _viewModel.TestSection.TestData.IndexOf(_view.TestSetup.TestDataGrid.CurrentCellInfo.Item as Mil704Do160AbdBoeing787TestDataSchema);
                    if (index >= 0)
                    {
                        _viewModel.TestSection.TestData.Insert(index + 1, Mil704Do160TestData);
                    }
                    else
                    {
                        _viewModel.TestSection.TestData.Insert(0, Mil704Do160TestData);
                    }
                }
                else
                {
                    _viewModel.TestSection.TestData.Insert(0, Mil704Do160TestData);
                }
            }
        }

        /// <summary>
        /// Removes the current cell's row only if it belongs to the current section; nothing
        /// happens without a current item.
        /// </summary>
        private void DeleteCommandHandler(string commandparameter)
        {
            if (_view.TestSetup.TestDataGrid.CurrentCellInfo != null && _view.TestSetup.TestDataGrid.CurrentCellInfo.Item != null)
            {
                if (_viewModel.TestSection.TestData.Contains(_view.TestSetup.TestDataGrid.CurrentCellInfo.Item as Mil704Do160AbdBoeing787TestDataSchema))
                {
                    _viewModel.TestSection.TestData.Remove(_view.TestSetup.TestDataGrid.CurrentCellInfo.Item as Mil704Do160AbdBoeing787TestDataSchema);
                }
            }
        }

        /// <summary>
        /// Follows the same path as the abort command, with any exception only logged.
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
        /// Sets the inrush values back to zero with a fresh three-element array, then clears and
        /// rebuilds the EUT parameter list from the view model.
        /// </summary>
        private void ClearInrushCurrent(string commandParamter)
        {
            try
            {
                _viewModel.inRushCurrent = new Double[3];
                _viewModel.EUTParametersCollections.Clear();
                _viewModel.LoadEUTParametrs();
            }
            catch (Exception ex)
            {
                Logger.Log(ex, ex.Message);
            }
        }

        /// <summary>
        /// Starts AcquireEUTData on a task with a new run token, so an earlier abort does not stop
        /// it at its first check. The device is marked busy and the status text set before the task
        /// starts. AcquireEUTData's finally block clears the device busy flag when it ends.
        /// </summary>
        private void OnUpdateMeasurement(string commandParameter)
        {
            try
            {

                runTestTaskCancellationTokenSource = new CancellationTokenSource();
                _viewModel.IsBusy = true;
                _viewModel.IsEnableButton = false;
                DeviceContext.Instance.IsDeviceBusy = true;
                System.Windows.Application.Current.Dispatcher.Invoke((Action)delegate
                {
                    controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy");
                    _viewModel.TestStatusText = "Updating Measurements";
                }, DispatcherPriority.Render);
                Task th = new Task(() => { AcquireEUTData(); });
                th.Start();
                _viewModel.IsEnableButton = true;
                _viewModel.IsBusy = false;
            }
            catch (Exception ex)
            {
                _viewModel.IsEnableButton = true;
                _viewModel.IsBusy = false;
                Logger.Log(ex, ex.Message);
                DeviceContext.Instance.IsDeviceBusy = false;
                System.Windows.Application.Current.Dispatcher.Invoke((Action)delegate
                {
                    controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy");
                }, DispatcherPriority.Send);            
            }
            finally
            {
                _viewModel.IsEnableButton = true;
                _viewModel.IsBusy = false;
            }
        }

        /// <summary>
        /// Runs on a task after the run token is cancelled. It writes abort, then puts each
        /// programmed phase back to its steady-state voltage; in AC modes it also restores the
        /// steady-state frequency with fixed modes. It then resets the list and trigger output
        /// settings, stops the timer, clears the busy and running flags and calls
        /// ReturnToSteadyStateSettings.
        /// </summary>
        private void AbortTest()
        {
            try
            {
                String scpistr = string.Empty;
                Boolean bIsAdvOptFeatEnbled = false;

                this.communicationService.Write("abort");
                bIsAdvOptFeatEnbled = DeviceContext.Instance.SteadyState.IsAdvOptFeatEnabled;

                if (DeviceContext.Instance.SteadyState.VoltageMode.Value != VoltageMode.DC)
                {
                    if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.Three || DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.Split)
                    {
                        if (bIsAdvOptFeatEnbled)
                        {
                            // Phases[0..2] map to instruments 1..3. In Split phase mode
                            // instrument 2 (phase B) is not written. With the advanced option the
                            // waveform is also reset to sine.
                            scpistr = "inst:coup none;:inst:nsel 1;:volt:mode fix;:volt:ac " + DeviceContext.Instance.SteadyState.Phases[0].Voltage.ToString(CultureInfo.InvariantCulture) + ";:func sin";
                            this.communicationService.Write(scpistr);
                            if (DeviceContext.Instance.SteadyState.PhaseMode.Value != PhaseMode.Split)
                            {
                                scpistr = "inst:nsel 2;:volt:mode fix;:volt:ac " + DeviceContext.Instance.SteadyState.Phases[1].Voltage.ToString(CultureInfo.InvariantCulture) + ";:func sin";
                                this.communicationService.Write(scpistr);
                            }
                            scpistr = "inst:nsel 3;:volt:mode fix;:volt:ac " + DeviceContext.Instance.SteadyState.Phases[2].Voltage.ToString(CultureInfo.InvariantCulture) + ";:func sin";
                            this.communicationService.Write(scpistr);
                        }
                        else
                        {
                            // Without the advanced option the voltage slew mode is also set to
                            // fixed and the function is not written; Split mode again skips
                            // instrument 2.
                            scpistr = "inst:coup none;:inst:nsel 1;:volt:mode fix;:volt:slew:mode fix;:volt:ac " + DeviceContext.Instance.SteadyState.Phases[0].Voltage.ToString(CultureInfo.InvariantCulture);
                            this.communicationService.Write(scpistr);
                            if (DeviceContext.Instance.SteadyState.PhaseMode.Value != PhaseMode.Split)
                            {
                                scpistr = "inst:nsel 2;:volt:mode fix;:volt:slew:mode fix;:volt:ac " + DeviceContext.Instance.SteadyState.Phases[1].Voltage.ToString(CultureInfo.InvariantCulture);
                                this.communicationService.Write(scpistr);
                            }
                            scpistr = "inst:nsel 3;:volt:mode fix;:volt:slew:mode fix;:volt:ac " + DeviceContext.Instance.SteadyState.Phases[2].Voltage.ToString(CultureInfo.InvariantCulture);
                            this.communicationService.Write(scpistr);
                        }
                    }
                    else
                    {
                        // Single phase writes to the instrument already selected, without
                        // selecting one, and resets the function to sine only with the advanced
                        // option.
                        scpistr = "volt:mode fix;:volt:slew:mode fix;:volt:ac " + DeviceContext.Instance.SteadyState.Phases[0].Voltage.ToString(CultureInfo.InvariantCulture);
                        this.communicationService.Write(scpistr);
                        if (bIsAdvOptFeatEnbled)
                        {
                            scpistr = "func sin";
                            this.communicationService.Write(scpistr);
                        }
                    }
                    // AC modes also set the frequency, frequency slew and phase modes back to
                    // fixed and restore the steady-state frequency, for example freq 400.
                    scpistr = "freq:mode fix;:freq:slew:mode fix;:phase:mode fix;:freq " + DeviceContext.Instance.SteadyState.Frequency.CurrentValue.ToString(CultureInfo.InvariantCulture);
                    this.communicationService.Write(scpistr);
                }
                else
                {
                    // DC mode only restores the DC voltage of each programmed phase, with the same
                    // Split rule as AC.
                    if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.Three || DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.Split)
                    {
                        scpistr = "inst:coup none;:inst:nsel 1;:volt:dc " + DeviceContext.Instance.SteadyState.Phases[0].Voltage.ToString(CultureInfo.InvariantCulture);
                        this.communicationService.Write(scpistr);
                        if (DeviceContext.Instance.SteadyState.PhaseMode.Value != PhaseMode.Split)
                        {
                            scpistr = "inst:nsel 2;:volt:dc " + DeviceContext.Instance.SteadyState.Phases[1].Voltage.ToString(CultureInfo.InvariantCulture);
                            this.communicationService.Write(scpistr);
                        }
                        scpistr = "inst:nsel 3;:volt:dc " + DeviceContext.Instance.SteadyState.Phases[2].Voltage.ToString(CultureInfo.InvariantCulture);
                        this.communicationService.Write(scpistr);
                    }
                    else
                    {
                        scpistr = "volt:dc " + DeviceContext.Instance.SteadyState.Phases[0].Voltage.ToString(CultureInfo.InvariantCulture);
                        this.communicationService.Write(scpistr);
                    }
                }
                // With the advanced option, the function mode is set to fixed in every voltage
                // mode.
                if (DeviceContext.Instance.SteadyState.IsAdvOptFeatEnabled)
                {
                    communicationService.Write("func:mode fix");
                }

                // These three list and trigger-output settings are sent after every successful
                // abort, whatever the phase or voltage mode.
                this.communicationService.Write("LIST:MODE EOT");
                this.communicationService.Write("OUTP:TTLT:MODE FSTR");
                this.communicationService.Write("outp:ttlt:sour bot");

                // testTimer is null if no run has started yet.
                if (testTimer != null)
                {
                    this.testTimer.Stop();
                }

                DeviceContext.Instance.IsDeviceBusy = false;
                System.Windows.Application.Current.Dispatcher.Invoke((Action)delegate { _viewModel.IsTestRunning = false; });
                System.Windows.Application.Current.Dispatcher.Invoke((Action)delegate
                {
                    controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy");
                });
                // Called last, after the busy and running flags are cleared.
                this.testStandardCommonController.ReturnToSteadyStateSettings();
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
                controller.NotifyToStatusBar("Boeing 787 Test abort failed: " + ex.Message);
            }
            finally
            {
                // The finally block runs after success or failure, so the FM status restarts and
                // Run is enabled again either way.
                controller.SetFMStatusToRestart();
                System.Windows.Application.Current.Dispatcher.Invoke((Action)delegate { _viewModel.IsRunBtnEnable = true; });
            }
                        
        }

        /// <summary>
        /// Body of the run task. It marks the device busy, suspends FM status, builds and stores
        /// the step script, waits for the trigger to read idle, and programs list mode and the
        /// source trigger. It then runs the steps once or in a loop, puts the source in fixed mode,
        /// acquires results and restarts FM status. A cancel ends in the OperationCanceledException
        /// branch; other errors end in the general catch.
        /// </summary>
        private void RunTest()
        {
            try
            {
                DeviceContext.Instance.IsDeviceBusy = true;
                // Run is disabled from this worker thread; every exit path re-enables it through
                // the dispatcher in the finally block.
                _viewModel.IsRunBtnEnable = false;
                System.Windows.Application.Current.Dispatcher.Invoke((Action)delegate
                {
                    controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy");
                });
                // FM status is suspended for the run; completion, a cancel during the run and an
                // error all set it back to restart.
                controller.SetFMStatusToSuspended();
                // After this half-second pause, an abort pressed right after Run is caught before
                // anything is programmed.
                Thread.Sleep(500);
                string scpiStr = string.Empty;
                var cancellationToken = runTestTaskCancellationTokenSource.Token;
                if (cancellationToken.IsCancellationRequested)
                {
                    DeviceContext.Instance.IsDeviceBusy = false;
                    System.Windows.Application.Current.Dispatcher.Invoke((Action)delegate
                    {
                        _viewModel.IsRunBtnEnable = true;
                        controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy");
                    });
                    return;
                }
                else
                {
                    // Uses the same script choice as the SelectedTestData branch of
                    // _viewModel_PropertyChanged, so the run uses the option and row current at
                    // start.
                    List<TransientStepScpiCommand> commandScript = new List<TransientStepScpiCommand>();
                    var selectedTestOption = _viewModel.TestExceutionOptions.FirstOrDefault(x => x.IsChecked);

                    if (selectedTestOption.Value == TestExceutionOption.All)
                    {
                        commandScript = testStandardCommonController.GetTransientSteps();
                    }
                    else if (_viewModel.SelectedTestData != null)
                    {
                        commandScript = testStandardCommonController.GetSingleTransientStep();
                    }

                    if (_viewModel.TestSection != null)
                    {
                        _viewModel.TestSection.TransientSteps = commandScript; ;
                    }
                    var testTime = testStandardCommonController.CalculateEstimatedTestTime(commandScript);
                    System.Windows.Application.Current.Dispatcher.Invoke((Action)delegate
                    {
                        _viewModel.EstimatedTestTime = testTime;
                    });

                    writeOperationResult = this.communicationService.Write("meas:array:mode asc");
                    // Polls the trigger state until it reads idle before the list is programmed; a
                    // cancel here throws out of the run.
                    this.AbortAndWaitTillTriggerStateGetsIdle(runTestTaskCancellationTokenSource.Token);

                    testStandardCommonController.ProgramTransientListmode();

                    var triggerOption = testStandardCommonController.GetSelectedTriggerOption();

                    // The source trigger is programmed with the selected trigger option, no
                    // retrigger, and no return to steady state at the end.
                    PresentationEntities.TransientListItem.TransientOptions softwareTransientOptions = new PresentationEntities.TransientListItem.TransientOptions()
                    {
                        TriggerOption = triggerOption,
                        IsRetrigger = false,
                        IsReturnToSteadyState = false
                    };
                    testStandardCommonController.ProgramSourceTrigger(softwareTransientOptions);

                    // Loop repeats the whole step list until Abort cancels the run token. The
                    // cancel usually throws from the check at the top of a pass or inside
                    // RunTransient. If the while test sees it first, the completion steps run and
                    // the check after acquisition throws.
                    if (selectedTestOption.Value == TestExceutionOption.Loop)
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
                    // After the steps, the timer stops and the source returns to fixed mode. With
                    // auto acquire checked, the full EUT acquisition runs; otherwise only limits,
                    // harmonics, spectrum and frequencies are loaded.
                    _viewModel.TestStatusText = "Test is completed";
                    this.testTimer.Stop();
                    testStandardCommonController.ProgramSourceToFixedMode();
                    if (_viewModel.AutoAcquireEutData.IsChecked)
                    {
                        this.AcquireEUTData();
                    }
                    else
                    {
                        this.testStandardCommonController.LoadDistortionLimits();
                        this.testStandardCommonController.GetHormonicsFromDevice();
                        this.testStandardCommonController.DisplayCurrentSpectrum();
                        _viewModel.LoadFrequencies();
                    }
                    // A cancel during acquisition ends in the cancel branch instead of marking the
                    // test as done.
                    cancellationToken = runTestTaskCancellationTokenSource.Token;
                    cancellationToken.ThrowIfCancellationRequested();
                    // IsTestRunning is cleared here on normal completion and in the general catch
                    // on errors; on a cancel, AbortTest clears it.
                    _viewModel.IsTestRunning = false;
                    controller.SetFMStatusToRestart();
                    DeviceContext.Instance.IsDeviceBusy = false;
                    System.Windows.Application.Current.Dispatcher.Invoke((Action)delegate
                    {
                        controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy");
                    });
                }
                return;
            }
            catch (OperationCanceledException)
            {
                // A cancel releases the busy flag, restarts the FM status and reports it;
                // IsTestRunning and the device output are left to the abort task.
                DeviceContext.Instance.IsDeviceBusy = false;
                System.Windows.Application.Current.Dispatcher.Invoke((Action)delegate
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
                System.Windows.Application.Current.Dispatcher.Invoke((Action)delegate
                {
                    controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy");
                });
                controller.SetFMStatusToRestart();
                controller.NotifyToStatusBar("Test failed: " + ex.Message);
            }
            finally
            {
                // Re-enables Run on every exit path, including the early return when the run was
                // cancelled before anything was programmed.
                System.Windows.Application.Current.Dispatcher.Invoke((Action)delegate { _viewModel.IsRunBtnEnable = true; });
            }
            
        }

        /// <summary>
        /// Builds a new report whenever an equipment category is set. It fills the view model's
        /// report data source with sections, spectrum, EUT parameters, metadata and user data, and
        /// adds captured images in AC modes. It then binds the one-item data source to the report
        /// viewer; DC mode reports carry no images.
        /// </summary>
        private void ShowTestReport()
        {
            if (_viewModel.EquipmentCategory != null && _viewModel.EquipmentCategory.TestData.Count >= 0)
            {
                Boeing787TestReport = new Report.Boeing787TestReport();
                Boeing787TestReport.PageSettings.Landscape = false;
                ObjectDataSource reportDataSource = new ObjectDataSource();
                // The image lists are cleared first so repeated reports do not stack images.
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
                // Needs a selected revision, whose standard name goes into the report name.
                _viewModel.TestReportDataSource.TestReportMetadata.ReportName = "Test Report " + _viewModel.SelectedTestStandardRevision.TestStandard.TestStandardName;
                _viewModel.TestReportDataSource.TestReportMetadata.TestStandard = "Boeing787";
                _viewModel.TestReportDataSource.TestReportMetadata.ReportTitle = "Power Group: " + _viewModel.EquipmentCategory.CategoryName;
                // The device manufacturer is used when device info is known; otherwise a fixed
                // text is used.
                _viewModel.TestReportDataSource.TestReportMetadata.ApplicationVersion = DeviceContext.Instance.DeviceInfo != null ? DeviceContext.Instance.DeviceInfo.Manufacturer : "Northwind Virtual Panels";
                _viewModel.TestReportDataSource.TestReportMetadata.EquipmentCategory = _viewModel.EquipmentCategory.CategoryName;
                _viewModel.TestReportDataSource.TestReportMetadata.TestRevision = _viewModel.SelectedTestStandardRevision.RevisionName;
                _viewModel.TestReportDataSource.TestReportMetadata.DeviceModel = DeviceContext.Instance.DeviceInfo != null ? DeviceContext.Instance.DeviceInfo.ToString() : string.Empty;
                if (_viewModel.TestSection != null)
                {
                    _viewModel.TestReportDataSource.TestReportMetadata.SectionName = _viewModel.TestSection.SectionName + "," + _viewModel.TestSection.Subject;
                }
                _viewModel.TestReportDataSource.UserData = _viewModel.UserData;
                _viewModel.TestReportDataSource.UserData.Voltage = DeviceContext.Instance.SteadyState.Voltage.CurrentValue;
                _viewModel.TestReportDataSource.UserData.Frequency = DeviceContext.Instance.SteadyState.Frequency.CurrentValue;
                _viewModel.TestReportDataSource.EUTObservations = _viewModel.EUTObservations;
                if (DeviceContext.Instance.SteadyState.VoltageMode.Value != VoltageMode.DC)
                {
                    if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.Three || DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.Split)
                    {
                        // PhaseNo is the phase's own index and selects the image with the same
                        // PhaseNo.
                        int PhaseNo = 0;
                        // The counter also advances for unchecked phases. So in Split mode with A
                        // and C checked, A takes image 0 and C takes image 2, matching what
                        // AcquireEUTData stored. Once any images exist, a checked phase with no
                        // image at its index makes the Image access throw.
                        DeviceContext.Instance.SteadyState.Phases.ToList().ForEach(p =>
                        {
                            if (p.IsChecked)
                            {
                                if (WaveformImagePhase.Count > 0)
                                {
                                    _viewModel.TestReportDataSource.WaveformData.Add(new ReportGraph
                                    {
                                        Title = p.DisplayText,

                                        GraphImage = WaveformImagePhase.FirstOrDefault(x => x.PhaseNo == PhaseNo).Image
                                    });
                                }
                                if (CurrGraphImagePhase.Count > 0)
                                {
                                    _viewModel.TestReportDataSource.HarmonicData.Add(new ReportGraph
                                    {

                                        Title = p.DisplayText,

                                        GraphImage = CurrGraphImagePhase.FirstOrDefault(x => x.PhaseNo == PhaseNo).Image
                                    });
                                }
                            }
                            PhaseNo++;
                        });
                    }
                    else
                    {
                        // Single phase attaches only the phase 0 images, titled Phase A.
                        if (WaveformImagePhase.Count > 0)
                        {
                            _viewModel.TestReportDataSource.WaveformData.Add(new ReportGraph
                            {
                                Title = "Phase A",

                                GraphImage = WaveformImagePhase.FirstOrDefault(x => x.PhaseNo == 0).Image
                            });
                        }
                        if (CurrGraphImagePhase.Count > 0)
                        {
                            _viewModel.TestReportDataSource.HarmonicData.Add(new ReportGraph
                            {
                                Title = "Phase A",

                                GraphImage = CurrGraphImagePhase.FirstOrDefault(x => x.PhaseNo == 0).Image
                            });
                        }
                    }
                }
                // The report binds to a list holding the single data source object.
                reportDataSource.DataSource = new List<TestReportDataSource> { _viewModel.TestReportDataSource };
                Boeing787TestReport.DataSource = reportDataSource;
                var reportInstanceSource = new InstanceReportSource() { ReportDocument = Boeing787TestReport };
                _view.TestReport.ReportViewer1.ReportSource = reportInstanceSource;
                _view.TestReport.ReportViewer1.RefreshReport();
            }
        }

        /// <summary>
        /// Checks the requested phase so the current-graph panel shows it, refreshes the panel, and
        /// renders it to an image 40 pixels taller than its height. A zero width falls back to
        /// 1600, so a 0 by 300 panel gives 1600 by 340, and a 1200 by 300 panel gives 1200 by 340.
        /// </summary>
        private System.Drawing.Image CaptureCurrGraphImage(int phaseNo)
        {
            _viewModel.CurrGraph_Phases[phaseNo].IsChecked = true;
            int currPanelheight = (int)_view.TestEutParameter.CurrGraphPanel.ActualHeight + 40;

            _view.TestEutParameter.CurrGraphPanel.Refresh();
            var width = _view.TestEutParameter.CurrGraphPanel.RenderSize.Width;
            int CurrGraphwidth;
            if (width == 0 || width == Double.NaN)
            {
                CurrGraphwidth = 1600;
            }
            else
            {
                CurrGraphwidth = (int)width;
            }
            var img = testStandardCommonController.GetWaveFormImage(_view.TestEutParameter.CurrGraphPanel, CurrGraphwidth, currPanelheight);
            return img;
        }

        /// <summary>
        /// Selects the phase, which swaps the chart data through _viewModel_PropertyChanged, then
        /// refreshes the waveform panel and renders it at its own width with 60 pixels added to its
        /// height. The local called width holds ActualHeight. A zero render width falls back to
        /// 1600, so a 900 by 250 panel gives 900 by 310.
        /// </summary>
        private System.Drawing.Image CaptureWaveformImage(int phaseNo)
        {
            _viewModel.SelectedPhaseToPlotChartData = _viewModel.Phases[phaseNo];
            
            _view.TestEutParameter.WaveFormPanel.Refresh();
            var width = _view.TestEutParameter.WaveFormPanel.ActualHeight;
            var WaveFormwidth = _view.TestEutParameter.WaveFormPanel.RenderSize.Width;
            int WaveformImagewidth;
            if (WaveFormwidth == 0 || WaveFormwidth == Double.NaN)
            {
                WaveformImagewidth = 1600;
            }
            else
            {
                WaveformImagewidth = (int)WaveFormwidth;
            }
            var img = testStandardCommonController.GetWaveFormImage(_view.TestEutParameter.WaveFormPanel, WaveformImagewidth, (int)width + 60);
            return img;
        }

        #region Helper methods

        /// <summary>
        /// Adds the three built-in revisions through the dispatcher, then selects and checks the
        /// last one, which raises the selection change that loads its content. Needs a running
        /// application with a dispatcher.
        /// </summary>
        private static void LoadRevisions()
        {
            var boeing787RevisionA = new Boeing787TestRevisionA();
            var boeing787RevisionB = new Boeing787TestRevisionB();
            var boeing787RevisionC = new Boeing787TestRevisionC();

            System.Windows.Application.Current.Dispatcher.Invoke((Action)delegate
            {
                _viewModel.Revisions.Add(boeing787RevisionA);
                _viewModel.Revisions.Add(boeing787RevisionB);
                _viewModel.Revisions.Add(boeing787RevisionC);
                _viewModel.SelectedTestStandardRevision = _viewModel.Revisions.LastOrDefault();
                _viewModel.SelectedTestStandardRevision.IsChecked = true;
            });
        }

        /// <summary>
        /// Adds revisions from the exported component provider whose standard name matches the
        /// filter; any exception is logged and stops further adding.
        /// </summary>
        private static void LoadExportedRevisions()
        {
            try
            {
                var actualRevisions = DeviceContext.Instance.ExportedComponentProvider.TestRevisions.Where(x => x.TestStandard.TestStandardName == "Boeing787");
                if (actualRevisions != null && actualRevisions.Count() > 0)
                {
                    foreach (var revision in actualRevisions)
                    {
                        _viewModel.Revisions.Add(revision as TestStandardRevision);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Log(ex, ex.Message);
            }
        }

        #endregion

        #region IViewController Implementation

        /// <summary>
        /// Runtime type name of this controller.
        /// </summary>
        public string Name
        {
            get { return this.GetType().Name; }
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

        #endregion

        /// <summary>
        /// Runs each step in the section's TransientSteps on the device. For each step it resets
        /// the timers and dwell tracking and writes the loop and repeat counts, plus the frequency
        /// list outside DC. It then writes each programmed phase's voltage, slew, function, dwell
        /// and trigger lists. Finally it waits for idle, sends :init, starts the timers, sleeps for
        /// the step's total dwell and waits for idle again. A missing section returns without doing
        /// anything.
        /// </summary>
        private void RunTransient()
        {
            runTestTaskCancellationTokenSource.Token.ThrowIfCancellationRequested();
            if (_viewModel.TestSection == null)
            {
                return;
            }
            else
            {
                if (runTestTaskCancellationTokenSource.Token.IsCancellationRequested)
                {
                    DeviceContext.Instance.IsDeviceBusy = false;
                    System.Windows.Application.Current.Dispatcher.Invoke((Action)delegate
                    {
                        controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy");
                    }, DispatcherPriority.Render);
                    return;
                }
                // Steady-state settings are saved once, before any step changes the source.
                this.testStandardCommonController.SaveSteadyStateSettings();
                this.AbortAndWaitTillTriggerStateGetsIdle(runTestTaskCancellationTokenSource.Token);

                foreach (var item in _viewModel.TestSection.TransientSteps)
                {
                    // The timers are stopped while the next step is programmed and started again
                    // after :init.
                    this.stepTimeWatch.Stop();
                    this.testTimer.Stop();
                    this.currentStep = item;
                    this.dwellTimeList.Clear();
                    // Dwell tracking restarts at the step's first row.
                    this.dwellIndex = item.StartStepNo;
                    runTestTaskCancellationTokenSource.Token.ThrowIfCancellationRequested();
                    if (runTestTaskCancellationTokenSource.Token.IsCancellationRequested)
                    {
                        DeviceContext.Instance.IsDeviceBusy = false;
                        System.Windows.Application.Current.Dispatcher.Invoke((Action)delegate
                        {
                            controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy");
                        }, DispatcherPriority.Render);
                        return;
                    }

                    // Builder text ends with a comma after its last value; TrimEnd removes it, and
                    // ;: joins two commands into one write. Loop count and repeat count therefore
                    // go out together, as frequency and frequency slew do on the next line.
                    string loopcountstr = item.LoopCountBuilder.ToString().TrimEnd(',') + ";:" + item.RepeatCountBuilder.ToString().TrimEnd(',');
                    string freqStr = item.FrequencyBuilder.ToString().TrimEnd(',') + ";:" + item.FrequencySlewBuilder.ToString().TrimEnd(',');

                    string volAstr = string.Empty;
                    string funAstr = string.Empty;

                    string dwelltimestr = item.DwellTimeBuilder.ToString().TrimEnd(',');
                    string triggerliststr = string.Empty;

                    // The checked trigger option picks the trigger list: None sends list:ttlt 0,
                    // and Hold sends the step's own trigger list. Any other option, or none
                    // checked, leaves it empty, and the empty string is still written after each
                    // dwell list.
                    var selectedOption = _viewModel.TriggerOptions.FirstOrDefault(x => x.IsChecked);
                    if (selectedOption != null && selectedOption.Value == TestStandardTriggerOptions.None)
                    {
                        triggerliststr = "list:ttlt 0";
                    }
                    else if (selectedOption != null && selectedOption.Value == TestStandardTriggerOptions.Hold)
                    {
                        triggerliststr = item.TriggerListBuilder.ToString().TrimEnd(',');
                    }

                    writeOperationResult = this.communicationService.Write(loopcountstr);
                    if (DeviceContext.Instance.SteadyState.VoltageMode.Value != VoltageMode.DC)
                    {
                        // Frequency lists are sent only outside DC mode.
                        writeOperationResult = this.communicationService.Write(freqStr);
                    }
                    string scpiStr = string.Empty;
                    if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.Three || DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.Split)
                    {
                        scpiStr = "inst:coup none";
                        writeOperationResult = this.communicationService.Write(scpiStr);
                        // In Split phase mode only instruments 1 and 3 (phases A and C) are
                        // programmed. Stepping by 2 skips phase B, matching the phase B column
                        // being disabled for that mode.
                        int inc = 1;
                        if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.Split)
                        {
                            inc = 2;
                        }
                        for (int p = 1; p <= 3; p += inc)
                        {
                            scpiStr = "inst:nsel " + p;
                            writeOperationResult = this.communicationService.Write(scpiStr);
                            // Instrument numbers 1, 2 and 3 take the phase A, B and C builders.
                            if (p == 1)
                            {
                                volAstr = item.VoltABuilder.ToString().TrimEnd(',') + ";:" + item.VoltASlewBuilder.ToString().TrimEnd(',');
                                funAstr = item.VoltAFunctionBuilder.ToString().Trim().TrimEnd(',');
                            }
                            else if (p == 2)
                            {
                                volAstr = item.VoltBBuilder.ToString().TrimEnd(',') + ";:" + item.VoltBSlewBuilder.ToString().TrimEnd(',');
                                funAstr = item.VoltBFunctionBuilder.ToString().Trim().TrimEnd(',');
                            }
                            else if (p == 3)
                            {
                                volAstr = item.VoltCBuilder.ToString().TrimEnd(',') + ";:" + item.VoltCSlewBuilder.ToString().TrimEnd(',');
                                funAstr = item.VoltCFunctionBuilder.ToString().Trim().TrimEnd(',');
                            }
                            writeOperationResult = this.communicationService.Write(volAstr);
                            // Function lists are sent only outside DC mode, once per phase.
                            if (DeviceContext.Instance.SteadyState.VoltageMode.Value != VoltageMode.DC)
                            {
                                writeOperationResult = this.communicationService.Write(funAstr);
                            }
                            // Dwell and trigger lists are written after each instrument is
                            // selected.
                            writeOperationResult = this.communicationService.Write(dwelltimestr);
                            writeOperationResult = this.communicationService.Write(triggerliststr);
                        }
                    }
                    else
                    {
                        // Single phase writes phase A's lists to the instrument that is already
                        // selected; no instrument selection is sent.
                        scpiStr = "inst:coup none;:inst:nsel 1";
                        volAstr = item.VoltABuilder.ToString().TrimEnd(',') + ";:" + item.VoltASlewBuilder.ToString().TrimEnd(',');
                        funAstr = item.VoltAFunctionBuilder.ToString().Trim().TrimEnd(',');
                        writeOperationResult = this.communicationService.Write(volAstr);
                        if (DeviceContext.Instance.SteadyState.VoltageMode.Value != VoltageMode.DC)
                        {
                            writeOperationResult = this.communicationService.Write(funAstr);
                        }
                        writeOperationResult = this.communicationService.Write(dwelltimestr);
                        writeOperationResult = this.communicationService.Write(triggerliststr);
                    }
                    // Both calls parse the same dwell and loop texts. For list:dwell 1,2.5 with
                    // list:count 2, the dwell list becomes 1 and 2.5 and the total is 7 seconds.
                    PopulateDwellList(dwelltimestr.ToString().TrimEnd(','), item.LoopCountBuilder.ToString().TrimEnd(','));
                    totalDwellTime = CalculateTotalDwellTime(dwelltimestr.ToString().TrimEnd(','), item.LoopCountBuilder.ToString().TrimEnd(','));
                    // :init is sent only after the trigger reads idle, so the previous step has
                    // ended.
                    this.WaitTillTriggerStateGetsIdle(runTestTaskCancellationTokenSource.Token);
                    this.communicationService.Write(":init");

                    this.testTimer.Start();
                    this.stepTimeWatch.Start();
                    System.Windows.Application.Current.Dispatcher.Invoke((Action)delegate
                    {
                        _viewModel.TestStatusText = "Test is in progress";
                    });

                    // Convert.ToInt32 rounds halves to even, so totals of 7.5 and 2.5 seconds
                    // sleep 8 and 2 seconds. A cancel is not seen during the sleep, only by the
                    // wait that follows it.
                    System.Threading.Thread.Sleep(Convert.ToInt32(this.totalDwellTime) * 1000);
                    this.WaitTillTriggerStateGetsIdle(runTestTaskCancellationTokenSource.Token);
                }//End foreach
                // After the last step, the trigger is polled until idle once more.
                this.AbortAndWaitTillTriggerStateGetsIdle(runTestTaskCancellationTokenSource.Token);
            }
        }

        /// <summary>
        /// Appends the dwell values of one dwell command to dwellTimeList. The text is upper-cased
        /// and the LIST:DWELL prefix with its space is removed, so list:dwell 1,2.5 gives 1 and
        /// 2.5. The loop-count text must also parse as a number; a bad value throws, and RunTest's
        /// general catch ends the run as failed.
        /// </summary>
        private void PopulateDwellList(string dwellList, string loopCount)
        {
            dwellList = dwellList.ToUpper().Replace("LIST:DWELL ", "");
            double _dwellTime = 0;
            double LoopCount = 0;
            LoopCount = double.Parse(loopCount.ToUpper().Replace("LIST:COUNT ", ""));

            string[] dwellarr = dwellList.Split(',');
            for (int i = 0; i < dwellarr.Length; i++)
            {
                this.dwellTimeList.Add(double.Parse(dwellarr[i], CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Sums the dwell values and multiplies by the loop count: list:dwell 1,2.5 with list:count
        /// 2 gives 3.5 times 2, which is 7 seconds.
        /// </summary>
        private double CalculateTotalDwellTime(string dwellList, string loopCount)
        {
            double totalDwellTime = 0;
            dwellList = dwellList.ToUpper().Replace("LIST:DWELL ", "");
            double _dwellTime = 0;
            double LoopCount = 0;
            LoopCount = double.Parse(loopCount.ToUpper().Replace("LIST:COUNT ", ""));

            string[] dwellarr = dwellList.Split(',');
            for (int i = 0; i < dwellarr.Length; i++)
            {
                totalDwellTime += double.Parse(dwellarr[i], CultureInfo.InvariantCulture);
            }
            return (totalDwellTime * LoopCount);
        }

        /// <summary>
        /// Polls trig:stat? every half second until the reply, compared without case, is idle or
        /// the token passed in is cancelled. The run token field is checked on every pass and
        /// throws if it is cancelled. A failed read keeps the last state; since the state starts as
        /// idle, a failed first read ends the wait at once.
        /// </summary>
        private void WaitTillTriggerStateGetsIdle(CancellationToken token)
        {
            var triggerState = "idle";
            do
            {
                System.Threading.Thread.Sleep(500);
                runTestTaskCancellationTokenSource.Token.ThrowIfCancellationRequested();

                var operationResult = this.communicationService.Read("trig:stat?");
                if (operationResult.IsOperationSuccessful)
                {
                    triggerState = operationResult.DeviceValue;
                }
            } while (triggerState.ToLowerInvariant() != "idle" && !token.IsCancellationRequested);
        }

        /// <summary>
        /// Same polling as WaitTillTriggerStateGetsIdle but without the half-second pause, so the
        /// device is queried back to back until the trigger reads idle.
        /// </summary>
        private void AbortAndWaitTillTriggerStateGetsIdle(CancellationToken token)
        {
            var triggerState = "idle";
            do
            {
                runTestTaskCancellationTokenSource.Token.ThrowIfCancellationRequested();
                var operationResult = this.communicationService.Read("trig:stat?");
                if (operationResult.IsOperationSuccessful)
                {
                    triggerState = operationResult.DeviceValue;
                }
            } while (triggerState.ToLowerInvariant() != "idle" && !token.IsCancellationRequested);
        }

        /// <summary>
        /// Acquires EUT results after a run or on the update command. It marks the device busy,
        /// clears chart data, and sets the trigger measurement options and a phase sync trigger. It
        /// then fetches or simulates voltage and current waveforms for each checked phase, loads
        /// limits, harmonics and spectrum, and reads and saves scalar measurements. Last, it
        /// captures waveform and harmonic images phase by phase. Each cancel check returns early,
        /// and the finally block always releases the busy flag.
        /// </summary>
        private void AcquireEUTData()
        {
            try
            {
                DeviceContext.Instance.IsDeviceBusy = true;
                System.Windows.Application.Current.Dispatcher.Invoke((Action)delegate
                {
                    controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy");
                }, DispatcherPriority.Render);
                Thread.Sleep(100);
                Application.Current.Dispatcher.Invoke((Action)delegate
                {
                    // Cleared through the dispatcher so the chart collections change on the UI
                    // thread.
                    _viewModel.ChartVoltData.Clear();
                    _viewModel.ChartCurrentData.Clear();
                    _viewModel.PhaseSpecificChartData.Clear();
                }, DispatcherPriority.Send);
                if (runTestTaskCancellationTokenSource.Token.IsCancellationRequested)
                {
                    DeviceContext.Instance.IsDeviceBusy = false;
                    System.Windows.Application.Current.Dispatcher.Invoke((Action)delegate
                    {
                        controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy");
                    }, DispatcherPriority.Render);
                    return;
                }
                testStandardCommonController.SetTriggerMeasurementOptions();

                if (runTestTaskCancellationTokenSource.Token.IsCancellationRequested)
                {
                    DeviceContext.Instance.IsDeviceBusy = false;
                    System.Windows.Application.Current.Dispatcher.Invoke((Action)delegate
                    {
                        controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy");
                    }, DispatcherPriority.Render);
                    return;
                }

                // These three writes set the sync source to phase, the sync phase to 0 and the
                // acquisition source to sync, as UpdateWaveFormData also does.
                writeOperationResult = communicationService.Write("trig:sync:sour phase");

                writeOperationResult = communicationService.Write("trig:sync:phas 0");
                writeOperationResult = communicationService.Write("trig:acq:sour sync");
                Application.Current.Dispatcher.Invoke((Action)delegate
                {
                    // One major tick per tenth of the data points, using integer division: 4096
                    // points give a tick every 409.
                    _view.TestEutParameter.XAxis.MajorTickInterval = (int)(_viewModel.MeasTriggerOption.DataPoints / 10);
                }, DispatcherPriority.Send);

                if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.Three || DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.Split)
                {
                    // Only checked phases are fetched. A return inside this lambda skips only the
                    // current phase; the checks after the ForEach end the method.
                    DeviceContext.Instance.SteadyState.Phases.ToList().ForEach((phaseentity) =>
                    {
                        if (phaseentity.IsChecked)
                        {
                            if (runTestTaskCancellationTokenSource.Token.IsCancellationRequested)
                            {
                                DeviceContext.Instance.IsDeviceBusy = false;
                                System.Windows.Application.Current.Dispatcher.Invoke((Action)delegate
                                {
                                    controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy");
                                }, DispatcherPriority.Render);
                                return;
                            }
                            _viewModel.TestStatusText = string.Format("Fetching Phase {0} {1} waveform data", phaseentity.Phase.ToString(), "Voltage");
                            // One chart data object per phase receives both the voltage (true) and
                            // the current (false) waveform.
                            PhaseSpecificChartData VoltagePlotData = new PhaseSpecificChartData() { Phase = phaseentity.Phase };
                            _viewModel.PhaseSpecificChartData.Add(VoltagePlotData);
                            // A live connection measures on the device; otherwise the waveform is
                            // simulated.
                            if (DeviceContext.Instance.DeviceConnectionStatus.ConnectionStatus == DeviceConnectionStatusMode.Live)
                            {
                                testStandardCommonController.MeasureWaveformData(phaseentity.Phase, true, _viewModel.MeasTriggerOption, VoltagePlotData);
                            }
                            else
                            {
                                testStandardCommonController.SimulateWaveform(VoltagePlotData, true, _viewModel.MeasTriggerOption);
                            }
                            _viewModel.TestStatusText = string.Format("Fetching Phase {0} {1} waveform data", phaseentity.Phase.ToString(), "Current");
                            if (DeviceContext.Instance.DeviceConnectionStatus.ConnectionStatus == DeviceConnectionStatusMode.Live)
                            {
                                testStandardCommonController.MeasureWaveformData(phaseentity.Phase, false, _viewModel.MeasTriggerOption, VoltagePlotData);
                            }
                            else
                            {
                                testStandardCommonController.SimulateWaveform(VoltagePlotData, false, _viewModel.MeasTriggerOption);
                            }
                        }
                    });
                }
                else
                {
                    if (runTestTaskCancellationTokenSource.Token.IsCancellationRequested)
                    {
                        DeviceContext.Instance.IsDeviceBusy = false;
                        System.Windows.Application.Current.Dispatcher.Invoke((Action)delegate
                        {
                            controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy");
                        }, DispatcherPriority.Render);
                        return;
                    }
                    // Single phase labels the data as Phase A but measures the first configured
                    // phase.
                    PhaseSpecificChartData VoltagePlotData = new PhaseSpecificChartData() { Phase = Phase.A };
                    _viewModel.PhaseSpecificChartData.Add(VoltagePlotData);
                    _viewModel.TestStatusText = string.Format("Fetching Phase {0} {1} waveform data", "A", "Voltage");
                    if (DeviceContext.Instance.DeviceConnectionStatus.ConnectionStatus == DeviceConnectionStatusMode.Live)
                    {
                        testStandardCommonController.MeasureWaveformData(DeviceContext.Instance.SteadyState.Phases.FirstOrDefault().Phase, true, _viewModel.MeasTriggerOption, VoltagePlotData);
                    }
                    else
                    {
                        testStandardCommonController.SimulateWaveform(VoltagePlotData, true, _viewModel.MeasTriggerOption);
                    }
                    _viewModel.TestStatusText = string.Format("Fetching Phase {0} {1} waveform data", "A", "Current");
                    if (DeviceContext.Instance.DeviceConnectionStatus.ConnectionStatus == DeviceConnectionStatusMode.Live)
                    {
                        testStandardCommonController.MeasureWaveformData(DeviceContext.Instance.SteadyState.Phases.FirstOrDefault().Phase, false, _viewModel.MeasTriggerOption, VoltagePlotData);
                    }
                    else
                    {
                        testStandardCommonController.SimulateWaveform(VoltagePlotData, false, _viewModel.MeasTriggerOption);
                    }
                }
                if (runTestTaskCancellationTokenSource.Token.IsCancellationRequested)
                {
                    DeviceContext.Instance.IsDeviceBusy = false;
                    System.Windows.Application.Current.Dispatcher.Invoke((Action)delegate
                    {
                        controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy");
                    }, DispatcherPriority.Render);
                    return;
                }
                // Limits are loaded before the harmonics are read and the spectrum is shown.
                _viewModel.TestStatusText = string.Format("Fetching Current spectrum data");
                this.testStandardCommonController.LoadDistortionLimits();
                this.testStandardCommonController.GetHormonicsFromDevice();
                this.testStandardCommonController.DisplayCurrentSpectrum();
                _viewModel.TestStatusText = string.Format("Fetching Measurement data");
                _viewModel.LoadFrequencies();
                if (runTestTaskCancellationTokenSource.Token.IsCancellationRequested)
                {
                    DeviceContext.Instance.IsDeviceBusy = false;
                    System.Windows.Application.Current.Dispatcher.Invoke((Action)delegate
                    {
                        controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy");
                    }, DispatcherPriority.Render);
                    return;
                }
                // Reads the per-phase scalar values and, when live, saves them to the XML file for
                // the current test frequency.
                UpdateMeasurement(DeviceContext.Instance.SteadyState.PhaseMode.Value);

                // Old images are dropped so a report shows only this acquisition.
                WaveformImagePhase.Clear();
                CurrGraphImagePhase.Clear();
                if (runTestTaskCancellationTokenSource.Token.IsCancellationRequested)
                {
                    DeviceContext.Instance.IsDeviceBusy = false;
                    System.Windows.Application.Current.Dispatcher.Invoke((Action)delegate
                    {
                        controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy");
                    }, DispatcherPriority.Render);
                    return;
                }
                // Brings the EUT and waveform tabs forward so the panel is rendered before it is
                // captured.
                System.Windows.Application.Current.Dispatcher.Invoke((Action)delegate
                {
                    _view.EUTTab.IsSelected = true;
                    _view.EUTTabControl.SelectedItem = _view.TestEutParameter.WaveformTab;
                    _view.TestEutParameter.WaveformTab.IsSelected = true;
                }, DispatcherPriority.Render);
                 // Selecting phase 0 swaps its data into the charts through
                 // _viewModel_PropertyChanged.
                 System.Windows.Application.Current.Dispatcher.Invoke((Action)delegate
                {
                    _viewModel.SelectedPhaseToPlotChartData = _viewModel.Phases[0];
                }, DispatcherPriority.Render);
                //1-sec delay is given after the Waveform Graph gets selected so that the exact 
                //image can be captured
                Thread.Sleep(1000);
                // The capture runs through the dispatcher at Send priority, ahead of other queued
                // UI work.
                System.Windows.Application.Current.Dispatcher.Invoke((Action)delegate
                {
                    WaveformImagePhase.Add(new WaveformImage { Image = CaptureWaveformImage(0), PhaseNo = 0 });
                }, DispatcherPriority.Send);
                // Waveform images are stored with PhaseNo 0 and 2 in Split mode, and 0, 1 and 2
                // in Three mode. Phase B is skipped in Split mode.
                if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.Three || DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.Split)
                {
                    // Three phase mode also captures phase 1; Split mode goes straight to phase 2.
                    if (DeviceContext.Instance.SteadyState.PhaseMode.Value != PhaseMode.Split)
                    {
                        System.Windows.Application.Current.Dispatcher.Invoke((Action)delegate
                        {
                            _viewModel.SelectedPhaseToPlotChartData = _viewModel.Phases[1];
                        }, DispatcherPriority.Render);
                        Thread.Sleep(1000);
                        System.Windows.Application.Current.Dispatcher.Invoke((Action)delegate
                        {
                            WaveformImagePhase.Add(new WaveformImage { Image = CaptureWaveformImage(1), PhaseNo = 1 });
                        }, DispatcherPriority.Send);
                    }
                    System.Windows.Application.Current.Dispatcher.Invoke((Action)delegate
                    {
                        _viewModel.SelectedPhaseToPlotChartData = _viewModel.Phases[2];
                    }, DispatcherPriority.Render);
                    Thread.Sleep(1000);
                    System.Windows.Application.Current.Dispatcher.Invoke((Action)delegate
                    {
                        WaveformImagePhase.Add(new WaveformImage { Image = CaptureWaveformImage(2), PhaseNo = 2 });
                    }, DispatcherPriority.Send);
                }
                // Switches to the current-graph tab before the harmonic images are captured.
                System.Windows.Application.Current.Dispatcher.Invoke((Action)delegate
                {
                    _view.EUTTabControl.SelectedItem = _view.TestEutParameter.CurrGraphTab;
                    _view.TestEutParameter.CurrGraphTab.IsSelected = true;
                }, DispatcherPriority.Render);
                //1-sec delay is given after the Current Graph gets selected so that the exact 
                //image can be captured
                Thread.Sleep(1000);
                // Selecting the spectrum and harmonic-graph phases fills the graph through
                // _viewModel_PropertyChanged before each capture.
                System.Windows.Application.Current.Dispatcher.Invoke((Action)delegate
                {
                    _viewModel.SelectedSpectrumPhase = _viewModel.SpectrumPhases[0];
                    _viewModel.SelectedHarmonicGraphPhase = _viewModel.CurrGraph_Phases[0];
                }, DispatcherPriority.Render);
                Thread.Sleep(1000);
                System.Windows.Application.Current.Dispatcher.Invoke((Action)delegate
                {
                    CurrGraphImagePhase.Add(new WaveformImage { Image = CaptureCurrGraphImage(0), PhaseNo = 0 });
                }, DispatcherPriority.Send);
                if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.Three || DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.Split)
                {
                    if (DeviceContext.Instance.SteadyState.PhaseMode.Value != PhaseMode.Split)
                    {
                        System.Windows.Application.Current.Dispatcher.Invoke((Action)delegate
                        {
                            _viewModel.SelectedSpectrumPhase = _viewModel.SpectrumPhases[1];
                            _viewModel.SelectedHarmonicGraphPhase = _viewModel.CurrGraph_Phases[1];
                        }, DispatcherPriority.Render);
                        Thread.Sleep(1000);
                        System.Windows.Application.Current.Dispatcher.Invoke((Action)delegate
                        {
                            CurrGraphImagePhase.Add(new WaveformImage { Image = CaptureCurrGraphImage(1), PhaseNo = 1 });
                        }, DispatcherPriority.Send);
                    }
                    System.Windows.Application.Current.Dispatcher.Invoke((Action)delegate
                    {
                        _viewModel.SelectedSpectrumPhase = _viewModel.SpectrumPhases[2];
                        _viewModel.SelectedHarmonicGraphPhase = _viewModel.CurrGraph_Phases[2];
                    }, DispatcherPriority.Render);
                    Thread.Sleep(1000);
                    System.Windows.Application.Current.Dispatcher.Invoke((Action)delegate
                    {
                        CurrGraphImagePhase.Add(new WaveformImage { Image = CaptureCurrGraphImage(2), PhaseNo = 2 });
                    }, DispatcherPriority.Send);
                }
                // Leaves the charts on the first phase that was acquired.
                Application.Current.Dispatcher.Invoke((Action)delegate
                {
                    _viewModel.SelectedPhaseToPlotChartData = _viewModel.Phases.FirstOrDefault(x => x.Value == _viewModel.PhaseSpecificChartData.FirstOrDefault().Phase);
                    _viewModel.SelectedSpectrumPhase = _viewModel.SpectrumPhases.FirstOrDefault(x => x.Value == _viewModel.PhaseSpecificChartData.FirstOrDefault().Phase);
                }, DispatcherPriority.Render);
                return;
            }
            catch (Exception) { }
            finally
            {
                // Any exception ends the acquisition without a message; this block still clears
                // the busy flag and notifies the steady-state view.
                DeviceContext.Instance.IsDeviceBusy = false;
                System.Windows.Application.Current.Dispatcher.Invoke((Action)delegate
                {
                    controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy");
                }, DispatcherPriority.Send);
            }

        }

        /// <summary>
        /// Loads measurements saved for the selected test frequency from the Reports folder of the
        /// current directory, where SerializeBoeing787 writes them; a missing file shows an alert.
        /// The frequency is rounded to whole hertz with banker's rounding, so 400.4 reads the
        /// _400_Hz.xml file and 402.5 reads the _402_Hz.xml file.
        /// </summary>
        private void OnMeasurmentFromFile(string commandParameter)
        {
            try
            {
                _viewModel.IsBusy = true;
                string filename = System.Environment.CurrentDirectory + @"\Reports\MeaseData_Boeing787_" + Math.Round(_viewModel.SelectedtestFrequency, 0).ToString(CultureInfo.InvariantCulture) + "_Hz.xml";

                if (File.Exists(filename))
                {
                    FetachDataFromFile(filename);
                }
                else
                {
                    RadWindow.Alert(new DialogParameters { Content = "File Does Not Exist", Owner = System.Windows.Application.Current.MainWindow });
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
        /// Starts AcquireDataAtAllFrequencies on a task; exceptions inside the task do not reach
        /// this catch.
        /// </summary>
        private void OnAcquireDataForAllFrequency(string commandParameter)
        {
            try
            {
                _viewModel.IsBusy = true;
                _viewModel.IsEnableButton = false;
                Task th = new Task(() => { AcquireDataAtAllFrequencies(); });
                th.Start();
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
        /// In DC mode, measures once. In AC modes it builds a frequency list from the checked
        /// equipment category, and sets the source to, measures and saves at each frequency.
        /// </summary>
        private void AcquireDataAtAllFrequencies()
        {
            // DC mode takes one measurement at the present output and shows the spectrum.
            if (DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.DC)
            {
                UpdateMeasurement(DeviceContext.Instance.SteadyState.PhaseMode.Value);
                this.testStandardCommonController.DisplayCurrentSpectrum();
            }
            else
            {
                // Exactly one category must be checked: two make SingleOrDefault throw, and none
                // leaves a null category. Selecting a revision checks only its first category,
                // which meets this.
                var _equipmentCaategory = _viewModel.SelectedTestStandardRevision.EquipmentCategories.Where(x => x.IsChecked == true).SingleOrDefault() as TestEquipmentCategory;
                _viewModel.TestFrequencies.Clear();
                // The list starts with 360 when the category's minimum is at most 360, then runs
                // from 400 upward in steps of 50 to the category maximum, capped at 800. A range
                // of 360 to 800 gives 360, 400, 450 and so on up to 800, ten values in all; a
                // range of 360 to 420 gives 360 and 400.
                double range = 800;
                if (_equipmentCaategory.FrequencyRange.Min <= 360)
                {
                    _viewModel.TestFrequencies.Add(360);
                }

                if (_equipmentCaategory.FrequencyRange.Max >= 800)
                {
                    range = 800;
                }
                else
                {
                    range = Convert.ToDouble(_equipmentCaategory.FrequencyRange.Max, CultureInfo.InvariantCulture);
                }
                for (int freq = 400; freq <= range; freq = freq + 50)
                {
                    _viewModel.TestFrequencies.Add(freq);
                }

                // At each frequency the source is set, the view model updated and the values
                // measured, so UpdateMeasurement saves one XML file per frequency when live.
                foreach (double i in _viewModel.TestFrequencies)
                {
                    _viewModel.SelectedtestFrequency = i;
                    _viewModel.Frequency = i;
                    this.communicationService.Write("freq " + i.ToString(CultureInfo.InvariantCulture));
                    UpdateMeasurement(DeviceContext.Instance.SteadyState.PhaseMode.Value);
                }
            }
        }

        /// <summary>
        /// Copies the view model's per-phase arrays, indices 0 to 2 for phases A to C, into the
        /// measurement object, together with the harmonics and waveform data, creating the object
        /// if missing. In DC mode the object is left as it was.
        /// </summary>
        private void GetMeasurementData()
        {
            try
            {
                if (DeviceContext.Instance.SteadyState.VoltageMode.Value != VoltageMode.DC)
                {
                    if (_viewModel.TestStandardSoftwareMeasurementsData == null)
                    {
                        TestStandardSoftwareMeasurementsData teststandardsoftwaremeseaurementsdata = new TestStandardSoftwareMeasurementsData();
                        _viewModel.TestStandardSoftwareMeasurementsData = teststandardsoftwaremeseaurementsdata;
                    }

                    // Frequency is the selected test frequency, not the measured one, so the saved
                    // file is named after the selected frequency.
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
            catch (Exception ex)
            {
                Logger.Log(ex, ex.Message);
            }
        }

        /// <summary>
        /// Saves the measurement object as XML in the Reports folder of the current directory,
        /// creating the folder if needed. The name uses the frequency rounded to whole hertz: 399.6
        /// gives a name ending in _400_Hz.xml, which OnMeasurmentFromFile finds for a selected 400.
        /// Failures are logged.
        /// </summary>
        private void SerializeBoeing787(TestStandardSoftwareMeasurementsData Boeing787Soft)
        {
            try
            {
                string rootFolder = System.Environment.CurrentDirectory + @"\Reports\";
                if (!Directory.Exists(rootFolder))
                {
                    Directory.CreateDirectory(rootFolder);
                }
                string filename = rootFolder + "MeaseData_Boeing787_" + Math.Round(Boeing787Soft.Frequency, 0).ToString(CultureInfo.InvariantCulture) + "_Hz.xml";
                ObjectXMLSerializer<TestStandardSoftwareMeasurementsData>.Save(Boeing787Soft, filename);
            }
            catch (Exception ex)
            {
                string message = "Unable to save Steady state settings!" + Environment.NewLine + Environment.NewLine + ex.Message;
                Logger.Log(ex, ex.Message);
            }
        }

        /// <summary>
        /// Reads a saved measurement file with XmlSerializer and copies its values back into the
        /// view model. That covers frequency, total VA, the distortion limit, the per-phase values
        /// at indices 0 to 2 and the harmonics. It then rebuilds the EUT parameters and loads the
        /// frequencies on a task; any failure is logged.
        /// </summary>
        private void FetachDataFromFile(string FileName)
        {
            try
            {
                XmlSerializer _xmlSerializer = new XmlSerializer(typeof(TestStandardSoftwareMeasurementsData));
                TextReader reader = new StreamReader(FileName);
                TestStandardSoftwareMeasurementsData TestDataObject;
                TestDataObject = (TestStandardSoftwareMeasurementsData)_xmlSerializer.Deserialize(reader);
                reader.Close();
                _viewModel.Frequency = TestDataObject.Frequency;
                _viewModel.TotalVA = TestDataObject.TotalVA;
                _viewModel.DistortionLimit = TestDataObject.DistLimit;
                _viewModel.voltRMS[0] = TestDataObject.PhaseA.VoltRMS;
                _viewModel.currRMS[0] = TestDataObject.PhaseA.CurrRMS;
                _viewModel.appPower[0] = TestDataObject.PhaseA.AppPower;
                _viewModel.inRushCurrent[0] = TestDataObject.PhaseA.InRushCurrent;
                _viewModel.powerFactor[0] = TestDataObject.PhaseA.PowerFactor;
                _viewModel.currentDistortion[0] = TestDataObject.PhaseA.CurrentDistortion;
                _viewModel.voltageDistoration[0] = TestDataObject.PhaseA.VoltageDistortion;

                _viewModel.voltRMS[1] = TestDataObject.PhaseB.VoltRMS;
                _viewModel.currRMS[1] = TestDataObject.PhaseB.CurrRMS;
                _viewModel.appPower[1] = TestDataObject.PhaseB.AppPower;
                _viewModel.inRushCurrent[1] = TestDataObject.PhaseB.InRushCurrent;
                _viewModel.powerFactor[1] = TestDataObject.PhaseB.PowerFactor;
                _viewModel.currentDistortion[1] = TestDataObject.PhaseB.CurrentDistortion;
                _viewModel.voltageDistoration[1] = TestDataObject.PhaseB.VoltageDistortion;

                _viewModel.voltRMS[2] = TestDataObject.PhaseC.VoltRMS;
                _viewModel.currRMS[2] = TestDataObject.PhaseC.CurrRMS;
                _viewModel.appPower[2] = TestDataObject.PhaseC.AppPower;
                _viewModel.inRushCurrent[2] = TestDataObject.PhaseC.InRushCurrent;
                _viewModel.powerFactor[2] = TestDataObject.PhaseC.PowerFactor;
                _viewModel.currentDistortion[2] = TestDataObject.PhaseC.CurrentDistortion;
                _viewModel.voltageDistoration[2] = TestDataObject.PhaseC.VoltageDistortion;

                _viewModel.CurrentHarmnicsData = TestDataObject.CurrentHarmnicsData;
                _viewModel.VoltageHarmnicsData = TestDataObject.VoltageHarmnicsData;
                _viewModel.LoadEUTParametrs();
                Task th = new Task(() => { _viewModel.LoadFrequencies(); });
                th.Start();
            }
            catch (Exception ex)
            {
                Logger.Log(ex, ex.Message);
            }
        }

        /// <summary>
        /// Reads scalar measurements for each phase of the mode, sums total VA, refreshes the EUT
        /// parameters, copies them into the measurement object and saves it. Without a live
        /// connection nothing is read or saved. A frequency reply that does not parse is logged and
        /// ends the update; failures inside FetchScalarMeasurements are logged there and the loop
        /// goes on.
        /// </summary>
        private void UpdateMeasurement(PhaseMode phMode)
        {
            double appPower = 0;
            short num_of_ph = 0;
            try
            {
                if (DeviceContext.Instance.DeviceConnectionStatus.ConnectionStatus == DeviceConnectionStatusMode.Live)
                {

                    int iphn;
                    if (DeviceContext.Instance.SteadyState.VoltageMode.Value != VoltageMode.DC)
                    {
                        var readOperationResult = this.communicationService.Read("freq?");
                        // The measured frequency also updates the steady-state context, so a later
                        // abort restores this frequency.
                        DeviceContext.Instance.SteadyState.Frequency.CurrentValue = double.Parse(readOperationResult.DeviceValue, CultureInfo.InvariantCulture);
                        _viewModel.Frequency = DeviceContext.Instance.SteadyState.Frequency.CurrentValue;
                    }
                    // One reads one phase. Split and Three both span three phases, and Split
                    // steps by 2 so only indices 0 and 2 are read.
                    switch (phMode)
                    {
                        case PhaseMode.One:
                            num_of_ph = 1;
                            break;
                        case PhaseMode.Split:
                            num_of_ph = 3;
                            break;
                        case PhaseMode.Three:
                            num_of_ph = 3;
                            break;
                    }
                    iphn = 1;
                    if (phMode == PhaseMode.Split)
                    {
                        //only phases A and C are read in this mode
                        iphn = 2;
                    }

                    // A phase mode outside the three cases leaves the count at 0, so nothing is
                    // read and TotalVA becomes 0.
                    for (int i = 0; i < num_of_ph; i = i + iphn)
                    {
                        // Each phase first checks for a cancel, which returns without saving.
                        if (runTestTaskCancellationTokenSource.Token.IsCancellationRequested)
                        {
                            DeviceContext.Instance.IsDeviceBusy = false;
                            System.Windows.Application.Current.Dispatcher.Invoke((Action)delegate
                            {
                                controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy");
                            }, DispatcherPriority.Render);
                            return;
                        }
                        FetchScalarMeasurements(i);
                        // TotalVA is the sum over the phases read. For example, 500 VA on A and
                        // 700 VA on C give 1200 in Split mode.
                        appPower += _viewModel.appPower[i];
                    }
                   
                    _viewModel.TotalVA = appPower;

                    // Both limit texts are set to n/a on every update.
                    _viewModel.Limit1 = "n/a";
                    _viewModel.Limit2 = "n/a";

                    _viewModel.LoadEUTParametrs();
                    this.GetMeasurementData();
                    this.SerializeBoeing787(_viewModel.TestStandardSoftwareMeasurementsData);
                }
                else
                {
                    switch (DeviceContext.Instance.DeviceConnectionStatus.ConnectionStatus)
                    {
                        case DeviceConnectionStatusMode.Init:
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Log(ex, ex.Message);
            }
        }

        /// <summary>
        /// Measures voltage and current waveforms for the programmed phases into new chart data
        /// entries. It first writes the same array mode and sync trigger settings the acquisition
        /// uses. It has no cancel checks, does not clear the chart list, and does not look at which
        /// phases are checked; Split mode only skips phase B.
        /// </summary>
        private void UpdateWaveFormData()
        {
            try
            {
                this.communicationService.Write("meas:array:mode asc");

                this.testStandardCommonController.SetTriggerMeasurementOptions();

                //Set the Trigger Source=Sync and Trigger Delay as 0
                communicationService.Write("trig:sync:sour phase");
                communicationService.Write("trig:sync:phas 0");
                communicationService.Write("trig:acq:sour sync");
                Application.Current.Dispatcher.Invoke((Action)delegate
                {
                    _view.TestEutParameter.XAxis.MajorTickInterval = (int)(_viewModel.MeasTriggerOption.DataPoints / 10);
                }, DispatcherPriority.Send);

                // Phase B is skipped in Split mode, as in the scalar reads.
                if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.Split)
                {
                    DeviceContext.Instance.SteadyState.Phases.ToList().ForEach(
                        (phaseentity) =>
                        {
                            if (phaseentity.Phase == Phase.B)
                                return;

                            PhaseSpecificChartData VoltagePlotData = new PhaseSpecificChartData() { Phase = phaseentity.Phase };
                            _viewModel.PhaseSpecificChartData.Add(VoltagePlotData);
                            this.testStandardCommonController.MeasureWaveformData(phaseentity.Phase, true, _viewModel.MeasTriggerOption, VoltagePlotData);
                            this.testStandardCommonController.MeasureWaveformData(phaseentity.Phase, false, _viewModel.MeasTriggerOption, VoltagePlotData);
                        });
                }
                else if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.Three)
                {
                    DeviceContext.Instance.SteadyState.Phases.ToList().ForEach(
                       (phaseentity) =>
                       {
                           PhaseSpecificChartData VoltagePlotData = new PhaseSpecificChartData() { Phase = phaseentity.Phase };
                           _viewModel.PhaseSpecificChartData.Add(VoltagePlotData);
                           this.testStandardCommonController.MeasureWaveformData(phaseentity.Phase, true, _viewModel.MeasTriggerOption, VoltagePlotData);
                           this.testStandardCommonController.MeasureWaveformData(phaseentity.Phase, false, _viewModel.MeasTriggerOption, VoltagePlotData);
                       });
                }
                else
                {
                    PhaseSpecificChartData VoltagePlotData = new PhaseSpecificChartData() { Phase = Phase.A };
                    _viewModel.PhaseSpecificChartData.Add(VoltagePlotData);
                    this.testStandardCommonController.MeasureWaveformData(DeviceContext.Instance.SteadyState.Phases.FirstOrDefault().Phase, true, _viewModel.MeasTriggerOption, VoltagePlotData);
                    this.testStandardCommonController.MeasureWaveformData(DeviceContext.Instance.SteadyState.Phases.FirstOrDefault().Phase, false, _viewModel.MeasTriggerOption, VoltagePlotData);
                }
            }
            catch (Exception ex)
            {
                Logger.Log(ex, ex.Message);
            }
        }

        /// <summary>
        /// Reads one phase's scalar values into the view-model arrays at index iphase after
        /// selecting instrument iphase+1; iphase 2, for example, sends inst:coup none;:inst:nsel 3.
        /// DC mode reads voltage, current and power. AC mode also reads power factor and, with the
        /// advanced option, current and voltage THD. Inrush is read in every mode. A reply that
        /// fails to parse is logged and leaves that value and the later values of this phase
        /// unchanged.
        /// </summary>
        private void FetchScalarMeasurements(int iphase)
        {
            try
            {
                // In AC modes, only the first phase reads the frequency.
                if (iphase == 0)
                {
                    if (DeviceContext.Instance.SteadyState.VoltageMode.Value != VoltageMode.DC)
                    {
                        //frequency
                        string freqstr = "fetc:freq?";
                        var readOperationResult = this.communicationService.Read(freqstr);
                        _viewModel.Frequency = double.Parse(readOperationResult.DeviceValue, CultureInfo.InvariantCulture);
                    }
                }
                string scpistr = "inst:coup none;:inst:nsel " + (iphase + 1);
                communicationService.Write(scpistr);
                string voltstr = "";
                string currstr = "";
                string appPowerStr = "";
                string powerFactorStr = "";
                string inRushCurréntStr = "";
                string currentDistortionStr="";
                string voltageDistortionStr ="";
                PowerSeries.Communication.Contracts.Exceptions.ReadOperationResult readOperationResult1;
                if (DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.DC)
                {
                    voltstr = "meas:volt:dc?";

                    readOperationResult1 = this.communicationService.Read(voltstr);
                    _viewModel.voltRMS[iphase] = double.Parse(readOperationResult1.DeviceValue, CultureInfo.InvariantCulture);
                    currstr = "fetc:curr:dc?";
                    readOperationResult1 = this.communicationService.Read(currstr);
                    _viewModel.currRMS[iphase] = double.Parse(readOperationResult1.DeviceValue, CultureInfo.InvariantCulture);
                    appPowerStr = "fetc:pow:dc?";
                    readOperationResult1 = this.communicationService.Read(appPowerStr);
                    // Power replies are multiplied by 1000, so 0.5 is stored as 500; TotalVA sums
                    // these stored values.
                    _viewModel.appPower[iphase] = double.Parse(readOperationResult1.DeviceValue, CultureInfo.InvariantCulture)*1000;
                }
                else
                {
                    //voltage and current rms
                    voltstr = "meas:volt:ac?";
                    readOperationResult1 = this.communicationService.Read(voltstr);
                    _viewModel.voltRMS[iphase] = double.Parse(readOperationResult1.DeviceValue, CultureInfo.InvariantCulture);
                    currstr = "fetc:curr:ac?";
                    readOperationResult1 = this.communicationService.Read(currstr);
                    _viewModel.currRMS[iphase] = double.Parse(readOperationResult1.DeviceValue, CultureInfo.InvariantCulture);
                    appPowerStr = "fetc:pow:ac:app?"; 
                    readOperationResult1 = this.communicationService.Read(appPowerStr);
                    _viewModel.appPower[iphase] = double.Parse(readOperationResult1.DeviceValue, CultureInfo.InvariantCulture)*1000;

                    //input power factor
                    powerFactorStr = "fetc:pow:ac:pfac?";
                    readOperationResult1 = this.communicationService.Read(powerFactorStr);
                    _viewModel.powerFactor[iphase] = double.Parse(readOperationResult1.DeviceValue, CultureInfo.InvariantCulture);
                    if (DeviceContext.Instance.SteadyState.IsAdvOptFeatEnabled)
                    {
                        currentDistortionStr = "fetc:curr:harm:thd?";
                        readOperationResult1 = this.communicationService.Read(currentDistortionStr);
                        _viewModel.currentDistortion[iphase] = double.Parse(readOperationResult1.DeviceValue, CultureInfo.InvariantCulture);
                        voltageDistortionStr = "fetc:volt:harm:thd?";
                        readOperationResult1 = this.communicationService.Read(voltageDistortionStr);
                        _viewModel.voltageDistoration[iphase] = double.Parse(readOperationResult1.DeviceValue, CultureInfo.InvariantCulture); 
                    }
                }

                //input inrush current
                inRushCurréntStr = "meas:curr:ampl:max?";
                readOperationResult1 = this.communicationService.Read(inRushCurréntStr);
                _viewModel.inRushCurrent[iphase] = double.Parse(readOperationResult1.DeviceValue, CultureInfo.InvariantCulture);
            }
            catch (Exception ex)
            {
                Logger.Log(ex, ex.Message);
            }
        }
    }
}
