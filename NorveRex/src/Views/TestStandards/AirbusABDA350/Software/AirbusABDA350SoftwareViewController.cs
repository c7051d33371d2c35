/*
 * Drives a power-source test-standard screen: one shared controller ties the static view and view
 * model together, turns UI commands into handler calls, and reacts to view model property changes
 * and to mode messages from the rest of the application. Users edit a transient test list, load
 * and save it as comma-separated .test files, and run it on a worker task that writes SCPI
 * commands through the communication service step by step, while a one-second timer moves the
 * highlighted row. Abort cancels the run token and then writes commands that put each output back
 * to the saved steady-state settings. After a run, or on request, the controller reads per-phase
 * measurements, waveforms and harmonic spectra, captures chart images for the report, and saves
 * the measurements as one XML file per frequency. The run token source, the timer, the dwell list
 * and the image collections are shared between the UI thread and the worker tasks.
 */
using PowerSeries.Common.Entities;
using PowerSeries.Common.Enums;
using PowerSeries.Common.Logging;
using PowerSeries.Communication.Contracts.Exceptions;
using PowerSeries.Core.Mvvm;
using PowerSeries.Core.Mvvm.Extensions;
using PowerSeries.Core.Mvvm.Helpers;
using PowerSeries.Core.Mvvm.Messanger;
using PowerSeries.DeviceDescription;
using PowerSeries.Services;
using PowerSeries.UiPlugin.Core;
using NorveRex.Controller;
using NorveRex.PresentationEntities;
using NorveRex.PresentationEntities.Enums;
using NorveRex.Views.TestStandards.AirbusABDA350.Software.Report;
using NorveRex.Views.TestStandards.Core;
using NorveRex.Views.TestStandards.Entities;
using NorveRex.Views.TestStandards.MIL704.Software;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.AccessControl;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Xml.Serialization;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using NorveRex.Controller;
using PowerSeries.Common.Entities;
using PowerSeries.Common.Enums;
using PowerSeries.Core.Mvvm;
using PowerSeries.Core.Mvvm.Extensions;
using PowerSeries.Core.Mvvm.Helpers;
using PowerSeries.Core.Mvvm.Messanger;
using PowerSeries.Services;
using PowerSeries.UiPlugin.Core;
using PowerSeries.Common.Logging;
using NorveRex.Views.TestStandards.MIL704.Software;
using NorveRex.Views.TestStandards.Entities;
using NorveRex.Views.TestStandards.Core;
using PowerSeries.DeviceDescription;
using NorveRex.PresentationEntities.Enums;
using NorveRex.PresentationEntities;
using NorveRex.Views.TestStandards.AirbusABDA350.Software.Report;
using PowerSeries.Communication.Contracts.Exceptions;
using NorveRex.Views.TestStandards.AirbusABDA350.Software.Revisions;

namespace NorveRex.Views.TestStandards.AirbusABDA350.Software
{
    /// <summary>
    /// Only one instance exists: the constructor is private and the static constructor stores the
    /// single object in Instance. Because the view and view model are static, every handler here
    /// reads and writes the same UI objects, whichever thread calls it.
    /// </summary>
    public class AirbusABDA350SoftwareViewController : IViewController
    {
        #region members
        /// <summary>
        /// Set by TestDataGrid_CellEditEnded when a cell's text changes. It is cleared by a load,
        /// by a finished save, or by either answer to the save prompt. While it is true, leaving
        /// the current test section asks the user to save.
        /// </summary>
        public bool bTestParametersEdited = false;
        /// <summary>
        /// The number of seconds the current transient step lasts, as returned by
        /// CalculateTotalDwellTime. RunTransient sleeps for this long after starting the step.
        /// </summary>
        double totalDwellTime = 0;

        /// <summary>
        /// The step RunTransient is running. testTimer_Elapsed reads its StartStepNo to highlight a
        /// grid row when the section has more than one transient step.
        /// </summary>
        TransientStepScpiCommand currentStep = new TransientStepScpiCommand();
        /// <summary>
        /// Times the current dwell entry for sections with a single step. testTimer_Elapsed
        /// compares its whole seconds with the entry's dwell and restarts it when moving to the
        /// next entry.
        /// </summary>
        Stopwatch stepTimeWatch = new Stopwatch();

        double currentDwell = 0;
        /// <summary>
        /// Dwell times of the current step's list entries, in list order. PopulateDwellList parses
        /// them from the step's dwell command, and the list is cleared at the start of every step.
        /// </summary>
        ObservableCollection<double> dwellTimeList = new ObservableCollection<double>();
        /// <summary>
        /// Index used both into dwellTimeList and into the test data grid rows. RunTransient sets
        /// it to the step's StartStepNo and testTimer_Elapsed advances it.
        /// </summary>
        int dwellIndex = 0;
        /// <summary>
        /// Supplies the stored rows of a test section when the section is selected and has no rows
        /// of its own.
        /// </summary>
        PowerSeries.Common.IniFileProviderForMil704Do160AbdBoeing787Test testDataProvider = new PowerSeries.Common.IniFileProviderForMil704Do160AbdBoeing787Test();

        /// <summary>
        /// Cancelled by AbortTestCommandHandler and replaced with a fresh source at the start of
        /// each run and each measurement update, so an earlier abort does not end a later
        /// operation. The worker methods read this field each time they check, rather than a token
        /// captured at start.
        /// </summary>
        CancellationTokenSource runTestTaskCancellationTokenSource = new CancellationTokenSource();
        /// <summary>
        /// A new source is made for each abort, and its token is given only to that abort task.
        /// </summary>
        CancellationTokenSource abortTaskCancellationTokenSource = new CancellationTokenSource();
        #endregion

        #region properties
        public string Name => typeof(AirbusABDA350SoftwareViewController).Name;

        /// <summary>
        /// Created once in the static constructor and shared by the single instance. The view's
        /// DataContext is the static view model.
        /// </summary>
        private static readonly AirbusABDA350SoftwareView _view;
        /// <summary>
        /// A new timer is made for every run, with a 1000 ms interval. RunTransient starts it for
        /// each step, and RunTest or AbortTest stops it. It is null until the first run starts.
        /// </summary>
        private System.Timers.Timer testTimer;
        private static readonly AirbusABDA350SoftwareViewModel _viewModel;

        /// <summary>
        /// Resolved by name from the Unity container when the type is first used. The "as" cast
        /// leaves it null if the resolved object is of another type. It is used for the output
        /// relay, the status bar text and the steady-state view's busy flag.
        /// </summary>
        private static ApplicationController controller = PresentationEntities.DeviceContext.Instance.UnityContainer.Resolve(typeof(ApplicationController), "ApplicationController") as ApplicationController;

        /// <summary>
        /// Every SCPI read and write in this class goes through this service, which is resolved by
        /// name in the constructor.
        /// </summary>
        private readonly DeviceCommunicationService communicationService;

        public IView View => _view;
        public IViewModel ViewModel => _viewModel;

        /// <summary>
        /// Init and Run are part of IViewController and do nothing here, as in the sibling
        /// controllers; setup happens in the constructors.
        /// </summary>
        public void Init(ref IView view, ref IViewModel viewModel)
        {
        }

        public void Run()
        {
        }
        /// <summary>
        /// Rebuilt on each ShowTestReport call and handed to the report viewer.
        /// </summary>
        private AirbusABDA350TestReport AirbusABDA350TestReport;

        /// <summary>
        /// Set when the user answers No to closing the output relay. RunTestCommandHandler reads it
        /// after the prompt, clears it and returns without starting the test.
        /// </summary>
        private bool bDontSwitchOnRelay = false;

        private double[] ArrPhaseACurrent;
        private double[] ArrPhaseBCurrent;
        private double[] ArrPhaseCCurrent;

        /// <summary>
        /// Holds the result of the frequency write made in Initialize.
        /// </summary>
        SimpleOperationResult writeOperationResult = null;
        /// <summary>
        /// Shared helper built around the same view model. It does the work common to test
        /// standards: column visibility, building transient steps, programming the list and
        /// trigger, measuring waveforms and harmonics, and saving and restoring steady-state
        /// settings.
        /// </summary>
        private readonly TestStandardCommonController testStandardCommonController;
        /// <summary>
        /// Chart snapshots of the voltage and current waveforms, one per captured phase, tagged
        /// with PhaseNo 0 to 2. AcquireEUTData refills it and ShowTestReport looks the images up by
        /// PhaseNo.
        /// </summary>
        private ObservableCollection<WaveformImage> WaveformImagePhase;
        /// <summary>
        /// Snapshots of the current harmonic graph, filled and read the same way as
        /// WaveformImagePhase.
        /// </summary>
        private ObservableCollection<WaveformImage> CurrGraphImagePhase;
        /// <summary>
        /// Becomes true after the first waveform download on a live connection. From then on,
        /// choosing another revision also downloads that revision's waveforms.
        /// </summary>
        private bool bWaveformsLoaded = false;

        /// <summary>
        /// The single shared controller, created last in the static constructor.
        /// </summary>
        public static readonly AirbusABDA350SoftwareViewController Instance;
        #endregion
        /// <summary>
        /// The order matters. The view model and view must exist before the instance constructor
        /// runs, because that constructor subscribes to their events and checks Revisions.Count,
        /// which must already be an empty collection.
        /// </summary>
        static AirbusABDA350SoftwareViewController()
        {
            _viewModel = new AirbusABDA350SoftwareViewModel();
            _view = new AirbusABDA350SoftwareView();

            // Starting with an empty collection makes the instance constructor see a count of 0
            // and call LoadRevisions.
            _viewModel.Revisions = new ObservableCollectionEx<TestStandardRevision>();


            _view.DataContext = _viewModel;

            // The grid's column collection is shared with the view model so code can show or hide
            // columns by name, as TriggerOptions_ItemPropertyChanged does.
            _viewModel.TestDataGridColumns = _view.TestSetup.TestDataGrid.Columns;

            Instance = new AirbusABDA350SoftwareViewController();
        }

        private AirbusABDA350SoftwareViewController()
        {
            // Built before the commands and event handlers below, all of which call into it.
            testStandardCommonController = new TestStandardCommonController(_viewModel);

            // Choosing a section in the section grid sets the view model's TestSection. The Loaded
            // handler picks the first section when nothing is selected.
            _view.TestSetup.testSectionGrid.SelectionChanged += testSectionGrid_SelectionChanged;
            _view.TestSetup.testSectionGrid.Loaded += testSectionGrid_Loaded;

            //initialize test data

            ArrPhaseACurrent = new double[testStandardCommonController.MAX_HARMS];
            ArrPhaseBCurrent = new double[testStandardCommonController.MAX_HARMS];
            ArrPhaseCCurrent = new double[testStandardCommonController.MAX_HARMS];

            // Resolved by name from the Unity container. Every handler that talks to the device
            // uses this instance.
            communicationService = PresentationEntities.DeviceContext.Instance.UnityContainer.Resolve(typeof(DeviceCommunicationService), "DeviceCommunicationService") as DeviceCommunicationService;

            // None of the handlers wired to commands here read the string parameter; each command
            // only calls its handler.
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
                ShowTestReportCommandHandler(commandParamter);
            });
            _viewModel.LoadTestCommand = new RelayCommand<string>((commandParamter) =>
            {
                LoadTestCommandHandler(commandParamter);
            });
            _viewModel.SaveTestCommand = new RelayCommand<string>((commandParamter) =>
            {
                SaveTestCommandHandler(commandParamter);
            });
            _viewModel.InsertAboveCommand = new RelayCommand<string>((commandParamter) =>
            {
                InsertAboveCommandHandler(commandParamter);
            });
            _viewModel.InsertBelowCommand = new RelayCommand<string>((commandParamter) =>
            {
                InsertBelowCommandHandler(commandParamter);
            });

            _viewModel.DeleteCommand = new RelayCommand<string>((commandParamter) =>
            {
                DeleteCommandHandler(commandParamter);
            });

            // A finished cell edit marks the list as changed. The next change of section then asks
            // whether to save it.
            _view.TestSetup.TestDataGrid.CellEditEnded += TestDataGrid_CellEditEnded;
            _view.TestSetup.testSectionGrid.SelectionChanging += testSectionGrid_SelectionChanging;
            // Mode changes announced elsewhere in the application arrive through these messages.
            // They update the equipment category behaviour and the column visibility for the new
            // mode.
            Messenger.Default.Register<SteadyStateVoltageModeMessage>(this, voltageModes_Selected);
            Messenger.Default.Register<PhaseModeMessage>(this, phaseModes_Selected);
            Messenger.Default.Register<SteadyStateVoltageRangeModeMessage>(this, voltageRangeModes_Selected);
            // All reactions to view model properties go through one handler that switches on the
            // property name.
            _viewModel.PropertyChanged += _viewModel_PropertyChanged;
            // _viewModel_PropertyChanged is already subscribed, so selecting a revision inside
            // LoadRevisions loads its content and checks its first equipment category. The item
            // handler is attached afterwards and therefore only sees later checkbox changes.
            if (_viewModel.Revisions.Count == 0)
            {
                LoadRevisions();

                _viewModel.Revisions.ItemPropertyChanged += Revisions_ItemPropertyChanged;
            }

            // The phase B and C columns follow this checkbox; see
            // ShowBnCPhaseColumns_PropertyChanged.
            _viewModel.ShowBnCPhaseColumns.PropertyChanged += ShowBnCPhaseColumns_PropertyChanged;

            // Looks up the font families packed with the application under its resources folder
            // and uses the first one for the digital display. If none is found, the font is null.
            ICollection<System.Windows.Media.FontFamily> fonts = Fonts.GetFontFamilies(new Uri("pack://application:,,,/"), "./resources/");
            _viewModel.Digitalfont = fonts.FirstOrDefault();
            // Checking a trigger option shows or hides the per-row trigger pulse column.
            _viewModel.TriggerOptions.ItemPropertyChanged += TriggerOptions_ItemPropertyChanged;
            // The phase buttons, the frequency visibility and the first waveform download are set
            // up when the view has loaded.
            _view.Loaded += _view_Loaded;

            // Clears the inrush current values; see ClearInrushCurrent.
            _viewModel.ClearCommand = new RelayCommand<string>((commandParamter) =>
            {
                ClearInrushCurrent(commandParamter);
            });

            // Starts a measurement acquisition on a worker task; see OnUpdateMeasurement.
            _viewModel.UpdateMeasurmentCommand = new RelayCommand<string>((commandParameter) =>
            {
                OnUpdateMeasurement(commandParameter);
            });

            // Reloads saved measurements for the selected frequency from XML; see
            // OnMeasurmentFromFile.
            _viewModel.MeasurementFromFileCommand = new RelayCommand<string>((commandParameter) =>
            {
                OnMeasurmentFromFile(commandParameter);
            });

            // Steps the source through a list of frequencies and saves measurements at each one;
            // see AcquireDataAtAllFrequencies.
            _viewModel.AquireFrequencyCommand = new RelayCommand<string>((commandParameter) =>
            {
                OnAcquireDataForAllFrequency(commandParameter);
            });

            // Uses the same abort path as the test Abort button.
            _viewModel.AbortMeasurmentCommand = new RelayCommand<string>((commandParameter) =>
            {
                OnAbortMeasurment(commandParameter);
            });

            // Created empty. AcquireEUTData fills them and ShowTestReport reads them.
            WaveformImagePhase = new ObservableCollection<WaveformImage>();
            CurrGraphImagePhase = new ObservableCollection<WaveformImage>();
        }

        /// <summary>
        /// Keeps the selected test data row in view and, when the list has unsaved edits, shows the
        /// save prompt. The section change itself is not cancelled; the answer is handled in
        /// OnTestSaveConfirmationWindowClosed.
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
        /// Public so other code can ask before moving on. A Yes answer runs the save dialog through
        /// OnTestSaveConfirmationWindowClosed.
        /// </summary>
        public void PromptUserToSaveTestList()
        {
            string msg = "You made changes to test parameters\nWould you like to save these changes?";


            DialogParameters args = new DialogParameters
            {
                Content = msg,
                OkButtonContent = "Yes",
                CancelButtonContent = "No",
            };
            args.Closed += OnTestSaveConfirmationWindowClosed;
            args.Owner = Application.Current.MainWindow;
            RadWindow.Confirm(args);
        }

        /// <summary>
        /// Compares the text of the old and new values. An edit that keeps the same text does not
        /// count, and neither does one where either value is null, such as filling a cell that was
        /// empty.
        /// </summary>
        private void TestDataGrid_CellEditEnded(object sender, GridViewCellEditEndedEventArgs e)
        {
                if (e != null && e.NewData != null && e.OldData != null && e.NewData.ToString() != e.OldData.ToString())
                {
                    bTestParametersEdited = true;
                }
        }

        /// <summary>
        /// Yes opens the save dialog. The flag is cleared whatever the answer, even when the save
        /// dialog is then cancelled, so the same edits are not prompted for again.
        /// </summary>
        private void OnTestSaveConfirmationWindowClosed(object sender, WindowClosedEventArgs e)
        {
            if (e.DialogResult == true)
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
        /// Public setup for the current steady-state modes. Equipment categories and grid columns
        /// follow the voltage, range and phase modes, and the first trigger option is checked,
        /// which sets the trigger pulse column through TriggerOptions_ItemPropertyChanged. When
        /// there are no trigger options, FirstOrDefault returns null and the assignment throws.
        /// </summary>
        public void Initialize()
        {
            testStandardCommonController.ChangeEquipmentCategoryBehaviourOnChangeOfVoltageMode(PresentationEntities.DeviceContext.Instance.SteadyState.VoltageMode);
            testStandardCommonController.ChangeEquipmentCategoryBehaviourOnChangeOfVoltageRangeMode(PresentationEntities.DeviceContext.Instance.SteadyState.VoltageRangeMode);
            testStandardCommonController.SetTestDataGridColumnsVisibility(PresentationEntities.DeviceContext.Instance.SteadyState.PhaseMode, PresentationEntities.DeviceContext.Instance.SteadyState.VoltageMode);
            _viewModel.TriggerOptions.FirstOrDefault().IsChecked = true;

            // Outside DC, the test frequencies are loaded and the selected one is sent to the
            // source. Invariant culture keeps the decimal separator a dot, so 400.5 goes out as
            // "freq 400.5" on any locale.
            if (PresentationEntities.DeviceContext.Instance.SteadyState.VoltageMode.Value != VoltageMode.DC)
            {
                _viewModel.LoadFrequencies();
                writeOperationResult = communicationService.Write("freq " + (_viewModel.SelectedtestFrequency).ToString(CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Checking a revision makes it the selected one. Unchecking does nothing, so the selection
        /// stays on the last revision checked.
        /// </summary>
        private void Revisions_ItemPropertyChanged(object sender, PropertyChangedEventArgs e)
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
        /// Only a checked option acts. DirectOutputOnLowTTL hides the grid's trigger pulse column,
        /// and RunTransient then sends a fixed trigger list; every other option shows the column.
        /// </summary>
        private void TriggerOptions_ItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (sender is OptionItem<TestStandardTriggerOptions>)
            {
                OptionItem<TestStandardTriggerOptions> Option = sender as OptionItem<TestStandardTriggerOptions>;
                if (Option.IsChecked)
                {
                    if (Option.Value == TestStandardTriggerOptions.DirectOutputOnLowTTL)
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
        /// Enables the current graph's phase buttons to match the phase mode. Left/right single
        /// phase uses phases A and C (indices 0 and 2), three phase uses all three, and any other
        /// mode uses only A. Phase A is checked in every case.
        /// </summary>
        private void _view_Loaded(object sender, RoutedEventArgs e)
        {
            if (PresentationEntities.DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.SinglePhaseLeftRight)
            {
                _viewModel.CurrGraph_Phases[0].IsEnabled = true;
                _viewModel.CurrGraph_Phases[1].IsEnabled = false;
                _viewModel.CurrGraph_Phases[2].IsEnabled = true;
                _viewModel.CurrGraph_Phases[0].IsChecked = true;
                _viewModel.IsPhaseBVisible = false;
                _viewModel.IsPhaseCVisible = true;
            }
            else if (PresentationEntities.DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.ThreePhase)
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

            // The frequency field is shown only for the AC and ACVar voltage modes.
            if (PresentationEntities.DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.AC ||
                PresentationEntities.DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.ACVar)
            {
                _viewModel.IsFrequencyVisible = true;
            }
            else
            {
                _viewModel.IsFrequencyVisible = false;
            }
            // The selected revision's waveforms are downloaded the first time the view loads while
            // the connection is live. The flag then lets later revision changes download theirs.
            if (PresentationEntities.DeviceContext.Instance.DeviceConnectionStatus.ConnectionStatus == DeviceConnectionStatusMode.Live && bWaveformsLoaded == false)
            {
                testStandardCommonController.DownloadWaveformsToDevice(_viewModel.SelectedTestStandardRevision.WaveformsListFileName);
                bWaveformsLoaded = true;
            }
        }

        private void testTimer_Tick(object sender, EventArgs e)
        {
            _viewModel.TestTimeElapsed += 1;
        }

        /// <summary>
        /// Only IsChecked changes act. The checkbox state is passed on as the visibility of the B
        /// and C columns.
        /// </summary>
        private void ShowBnCPhaseColumns_PropertyChanged(object sender, PropertyChangedEventArgs e)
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
        /// Uses the new phase mode from the message together with the current voltage mode, then
        /// reapplies the current voltage range behaviour. A null message is ignored.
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
        /// A null message is ignored.
        /// </summary>
        private void voltageRangeModes_Selected(SteadyStateVoltageRangeModeMessage message)
        {
            if (message != null)
            {
                testStandardCommonController.ChangeEquipmentCategoryBehaviourOnChangeOfVoltageRangeMode(message.VoltageRangeMode);
            }
        }

        /// <summary>
        /// Branches on the property name string, so these names must match the view model's
        /// property names exactly. Any other property is ignored.
        /// </summary>
        private void _viewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SelectedTestStandardRevision")
            {
                // For a new revision, its content is loaded only when it has no equipment
                // categories yet. Then the first category is checked and every other one is
                // unchecked.
                if (_viewModel.SelectedTestStandardRevision != null)
                {
                    if (_viewModel.SelectedTestStandardRevision.EquipmentCategories.Count == 0)
                    {
                        _viewModel.SelectedTestStandardRevision.LoadTestStandardContent();
                    }

                    // This subscription is what turns a checked category into the view model's
                    // EquipmentCategory.
                    _viewModel.SelectedTestStandardRevision.EquipmentCategories.ItemPropertyChanged += EquipmentCategories_ItemPropertyChanged;
                    // Checking the first category raises EquipmentCategories_ItemPropertyChanged,
                    // which makes it the current category. At least one category is required, or
                    // the index throws.
                    _viewModel.SelectedTestStandardRevision.EquipmentCategories[0].IsChecked = true;
                    _viewModel.SelectedTestStandardRevision.EquipmentCategories.Where(x => x != _viewModel.SelectedTestStandardRevision.EquipmentCategories[0]).ToList().ForEach(x => { x.IsChecked = false; });
                    testStandardCommonController.ChangeEquipmentCategoryBehaviourOnChangeOfVoltageMode(PresentationEntities.DeviceContext.Instance.SteadyState.VoltageMode);
                    testStandardCommonController.ChangeEquipmentCategoryBehaviourOnChangeOfVoltageRangeMode(PresentationEntities.DeviceContext.Instance.SteadyState.VoltageRangeMode);
                    // Once the first download has happened, a revision change also sends that
                    // revision's waveforms to the device.
                    if (bWaveformsLoaded)
                    {
                        testStandardCommonController.DownloadWaveformsToDevice(_viewModel.SelectedTestStandardRevision.WaveformsListFileName);
                    }
                }
            }
            else if (e.PropertyName == "TestSection")
            {
                // A section with no rows gets them from the data provider, so rows that were
                // already loaded or edited are never replaced. Transient steps are built only when
                // the section has none, and the estimated test time is recalculated in either
                // case.
                if (_viewModel.TestSection != null && _viewModel.TestSection.TestData.Count == 0)
                {
                    var testData = testDataProvider.GetTestDataByTest(_viewModel.TestSection);
                    if (testData != null && testData.Count > 0)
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
                    // Recalculated even when the provider returned no rows, using whatever
                    // transient steps the section holds.
                    _viewModel.EstimatedTestTime = testStandardCommonController.CalculateEstimatedTestTime(_viewModel.TestSection.TransientSteps);
                }
                else if (_viewModel.TestSection != null && _viewModel.TestSection.TestData.Count >= 0)
                {
                    // A section that already has rows only gets its estimated time refreshed.
                    _viewModel.EstimatedTestTime = testStandardCommonController.CalculateEstimatedTestTime(_viewModel.TestSection.TransientSteps);
                }

            }
            else if (e.PropertyName == "SelectedPhaseToPlotChartData")
            {
                // Runs on the UI thread because the chart collections are bound to the view. When
                // no chart data matches the selected phase, the charts keep showing the previous
                // phase.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {

                    var phaseSpecificChartData = _viewModel.PhaseSpecificChartData.FirstOrDefault(x => x.Phase == _viewModel.SelectedPhaseToPlotChartData.Value);
                    if (phaseSpecificChartData != null)
                    {
                        _viewModel.ChartVoltData = phaseSpecificChartData.ChartVoltData;
                        _viewModel.ChartCurrentData = phaseSpecificChartData.ChartCurrentData;
                    }
                }));

            }
            else if (e.PropertyName == "SelectedSpectrumPhase")
            {
                // Shows the spectrum of the selected phase. When nothing matches, the previous
                // spectrum stays.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    var specrum = _viewModel.PhaseSpecificCurrentSpectrum.FirstOrDefault(x => x.Phase == _viewModel.SelectedSpectrumPhase.Value);
                    if (specrum != null)
                    {
                        _viewModel.SelectedPhaseToCurrentSpectrum = specrum;
                    }
                }));

            }
            else if (e.PropertyName == "SelectedHarmonicGraphPhase")
            {
                // Draws the harmonic graph for the selected phase, but only once a spectrum phase
                // is selected and current harmonics exist. For this reason, AcquireEUTData sets
                // the spectrum phase first in the same dispatcher call.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    if (_viewModel.SelectedSpectrumPhase != null &&
                        _viewModel.CurrentHarmnicsData != null && _viewModel.CurrentHarmnicsData.Count > 0)
                    {
                        HarmnicsData harmnicsData =
                            _viewModel.CurrentHarmnicsData.FirstOrDefault(
                                x => x.Phase == _viewModel.SelectedHarmonicGraphPhase.Value);
                        if (harmnicsData != null)
                        {
                            testStandardCommonController.HarmonicGraphData(harmnicsData.Data.ToArray());
                        }
                    }
                }));

            }
            else if (e.PropertyName == "SelectedTestData")
            {
                // Auto mode builds steps for every row of the section. The other modes build one
                // step for the selected row; with no row selected the list stays empty and the
                // estimate is made from no steps. A checked option must exist, or .Value throws.
                List<TransientStepScpiCommand> transientSteps = new List<TransientStepScpiCommand>();
                if (_viewModel.TestExceutionOptions.FirstOrDefault(x => x.IsChecked).Value == TestExceutionOption.Auto)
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
                // The estimate is computed on the calling thread, and only the assignment is sent
                // to the UI thread.
                var testime = testStandardCommonController.CalculateEstimatedTestTime(transientSteps);
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    _viewModel.EstimatedTestTime = testime;
                }));
            }
        }

        /// <summary>
        /// A null message is ignored. The current voltage range behaviour is reapplied after the
        /// voltage mode.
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
        /// Only a category being checked changes the current category; unchecking leaves it as it
        /// was.
        /// </summary>
        private void EquipmentCategories_ItemPropertyChanged(object sender, PropertyChangedEventArgs e)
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
        /// Assigning TestSection starts the "TestSection" branch of _viewModel_PropertyChanged,
        /// which may fill the rows, so the row count is read after the assignment. Run stays
        /// disabled for a section with no rows.
        /// </summary>
        private void testSectionGrid_SelectionChanged(object sender, SelectionChangeEventArgs e)
        {
            var selectedItem = (sender as GridViewDataControl).SelectedItem;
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
                // Selects the first row of the section's list whenever it has rows.
                if (_view.TestSetup.TestDataGrid.Items.Count > 0)
                {
                    _view.TestSetup.TestDataGrid.SelectedItem = _view.TestSetup.TestDataGrid.Items[0];
                }
            }
        }

        /// <summary>
        /// Selects the first section when the grid loads with nothing selected, then the first test
        /// row. First throws if the section collection is empty.
        /// </summary>
        private void testSectionGrid_Loaded(object sender, RoutedEventArgs e)
        {
            GridViewDataControl gridView = sender as GridViewDataControl;
            if (gridView != null && gridView.ItemsSource as ObservableCollection<Mil704Do160AbdBoeing787TestSchema> != null)
            {
                if (gridView.SelectedItem == null)
                {
                    gridView.SelectedItem = (gridView.ItemsSource as ObservableCollection<Mil704Do160AbdBoeing787TestSchema>).First();
                }
                if (_view.TestSetup.TestDataGrid.Items.Count > 0)
                {
                    _view.TestSetup.TestDataGrid.SelectedItem = (_view.TestSetup.TestDataGrid.Items[0]);
                }
            }
        }
        /// <summary>
        /// Runs on a thread-pool thread once a second, so grid changes go through the dispatcher.
        /// When the application is closing, Application.Current is null and the timer stops itself.
        /// </summary>
        void testTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (System.Windows.Application.Current == null)
            {
                testTimer.Stop();
            }
            else
            {
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    _viewModel.TestTimeElapsed += 1;
                    // With several transient steps, the row at the current step's start number is
                    // highlighted. With exactly one step, the timer walks through the dwell
                    // entries itself.
                    if (_viewModel.TestSection.TransientSteps.Count > 1)
                    {
                        _view.TestSetup.TestDataGrid.SelectedItem = _view.TestSetup.TestDataGrid.Items[currentStep.StartStepNo];
                    }
                    else if (_viewModel.TestSection.TransientSteps.Count == 1)
                    {
                        if (dwellIndex < dwellTimeList.Count())
                        {
                            // Elapsed.Seconds is a whole-seconds count, so a dwell is passed only
                            // on the first tick whose whole seconds reach it. Example with dwells
                            // [2, 0.5]: ticks reading below 2 highlight row 0, and the first tick
                            // reading 2 moves to index 1 and restarts the watch. The 0.5 s entry
                            // then still waits for a tick reading at least 1. The row is not
                            // reselected on the tick that advances.
                            if (stepTimeWatch.Elapsed.Seconds >= dwellTimeList[dwellIndex])
                            {
                                dwellIndex++;
                                stepTimeWatch.Stop();
                                stepTimeWatch.Restart();
                            }
                            else if (_view.TestSetup.TestDataGrid.Items[dwellIndex] != null)
                            {
                                _view.TestSetup.TestDataGrid.SelectedItem = _view.TestSetup.TestDataGrid.Items[dwellIndex];
                            }
                        }
                    }
                }));
            }
        }

        /// <summary>
        /// Yes closes the output relay on the UI thread. No sets the flag that stops
        /// RunTestCommandHandler from starting the run.
        /// </summary>
        private void OnConfirmationWindowClosed(object sender, WindowClosedEventArgs e)
        {
            if (e.DialogResult == true)
            {
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    controller.MakeOutputRelayOnOff(true, true);
                }));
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
        /// The run token is cancelled first so the worker stops at its next check, and then
        /// AbortTest runs on its own task. The status bar shows "aborted" at once, before the abort
        /// commands finish; AbortTest reports a failure with its own message.
        /// </summary>
        private void AbortTestCommandHandler(string commandParamter)
        {
            runTestTaskCancellationTokenSource.Cancel();
            abortTaskCancellationTokenSource = new CancellationTokenSource();
            Task aT = new Task(() => { AbortTest(); }, abortTaskCancellationTokenSource.Token);
            aT.Start();
            controller.NotifyToStatusBar("Airbus ABD A350 Test aborted");
        }

        /// <summary>
        /// Runs on the UI thread. It checks that a section is chosen and, in Manual or Continuous
        /// mode, that a row is chosen. It then asks about an open output relay and starts RunTest
        /// on a worker task.
        /// </summary>
        private void RunTestCommandHandler(string commandParamter)
        {
            try
            {
                OptionItem<TestExceutionOption> SelectedTestExcOption = _viewModel.TestExceutionOptions.FirstOrDefault(x => x.IsChecked);
                if (_viewModel.TestSection == null)
                {
                    object dialogParameterContent = "Please select any test section";
                    var window = System.Windows.Application.Current.MainWindow;
                    var parameters = new DialogParameters
                    {
                        Content = dialogParameterContent,
                        Owner = window
                    };
                    RadWindow.Alert(parameters);
                    return;
                }
                else if (SelectedTestExcOption.Value == TestExceutionOption.Manual || SelectedTestExcOption.Value == TestExceutionOption.Continuous)
                {
                    if (_viewModel.SelectedTestData == null)
                    {
                        object dialogParameterContent = "Please select any test section";
                        var window = System.Windows.Application.Current.MainWindow;
                        var parameters = new DialogParameters
                        {
                            Content = dialogParameterContent,
                            Owner = window
                        };
                        RadWindow.Alert(parameters);
                        return;
                    }
                }

                _viewModel.IsTestDataExpanded = true;
                _view.TestSetup.TestDataGrid.BringIntoView();


                // The output is treated as open when the reply, with newlines removed, is "0", or
                // when it exactly matches the other reply form checked here. If the read fails, no
                // prompt is shown and the run goes ahead.
                var outputRelayResult = communicationService.Read("outp?");
                if (outputRelayResult.IsOperationSuccessful)
                {
                    if ((outputRelayResult.DeviceValue.Replace("\n", string.Empty) == "0" || outputRelayResult.DeviceValue == "0,\"No error\""))
                    {

                        string message = "Output relay is not closed. Running this test" +
                                         Environment.NewLine +
                                         "will cause the output relay to close and power will" +
                                         Environment.NewLine +
                                         "be applied to the EUT. Do you wish to continue?";


                        DialogParameters args = new DialogParameters();

                        // Without a sync button, the source counts as synced. With one, the reply
                        // must equal "SYNCED" exactly. An unsynced source ends the run before the
                        // relay prompt.
                        bool isSynced = !PresentationEntities.DeviceContext.Instance.SteadyState.IsSyncButtonVisible;
                        if (PresentationEntities.DeviceContext.Instance.SteadyState.IsSyncButtonVisible)
                        {
                            var response = communicationService.Read("SOUR:SYNC:STAT?");
                            isSynced = response.DeviceValue == "SYNCED";
                        }
                        if (!isSynced)
                        {
                            object dialogParameterContent = "Device must be synced to perform this operation";
                            var window = System.Windows.Application.Current.MainWindow;
                            var parameters = new DialogParameters
                            {
                                Content = dialogParameterContent,
                                Owner = window
                            };
                            RadWindow.Alert(parameters);
                            return;
                        }
                        args.Content = message;
                        args.OkButtonContent = "Yes";
                        args.CancelButtonContent = "No";

                        args.Closed += OnConfirmationWindowClosed;
                        args.Owner = Application.Current.MainWindow;
                        // RadWindow.Confirm returns once the user has answered: the relay switch-on
                        // and bDontSwitchOnRelay are set in OnConfirmationWindowClosed.
                        RadWindow.Confirm(args);
                        if (bDontSwitchOnRelay)
                        {
                            bDontSwitchOnRelay = false;
                            return;
                        }
                    }
                }
                // A fresh token source for each run keeps an earlier abort from cancelling this
                // one. The task is created with this source's token.
                runTestTaskCancellationTokenSource = new CancellationTokenSource();
                // A Func<bool> is used because the assignment is an expression. The dispatcher
                // waits for it to finish before the handler continues.
                System.Windows.Application.Current.Dispatcher.Invoke(new Func<bool>(() => _viewModel.IsTestRunning = true));
                _viewModel.TestStatusText = "Please Wait..";
                Task task = new Task(RunTest, runTestTaskCancellationTokenSource.Token);
                // The timer is created here but not started; RunTransient starts it when each step
                // begins.
                _viewModel.TestTimeElapsed = 0;
                testTimer = new System.Timers.Timer();
                testTimer.Interval = 1000;
                testTimer.Elapsed += testTimer_Elapsed;
                task.Start();
            }
            catch (System.Threading.Tasks.TaskCanceledException)
            {
                controller.NotifyToStatusBar("Airbus ABD A350 Test Cancelled");
            }
        }

        /// <summary>
        /// Reads a .test file in which every line is one row of 16 comma-separated fields, in the
        /// order SaveTestCommandHandler writes them: frequency, frequency slew, then voltage, slew
        /// and function for A, B and C, then dwell, repeat, link, trigger flag and comment.
        /// Example: "400,MAX,115,MAX,sin,115,MAX,sin,115,MAX,sin,2,1,0,1,Comment" gives Frequency
        /// 400, VoltageA 115, DwellTime 2, Repeat 1, Link 0 and the trigger pulse on.
        /// </summary>
        private void LoadTestCommandHandler(string commandparameter)
        {
            try
            {
                OpenFileDialog openFileDialog = new OpenFileDialog();
                openFileDialog.DefaultExt = ".test";
                openFileDialog.Filter = "Test file (*.test)|*.test";
                openFileDialog.FilterIndex = 1;
                // The dialog opens in this standard's TestLibrary folder under the application's
                // base directory.
                string fdPath = AppDomain.CurrentDomain.BaseDirectory + @"TestLibrary\AirbusABDA350";
                openFileDialog.InitialDirectory = System.IO.Path.GetFullPath(fdPath);
                if (openFileDialog.ShowDialog() == true)
                {
                    string file = openFileDialog.FileName;
                    try
                    {
                        // The rows are cleared before parsing, so a bad line leaves only the rows
                        // read before it, plus a status bar message. A cancelled dialog leaves the
                        // rows as they were.
                        _viewModel.TestSection.TestData.Clear();
                        IEnumerable<string> lines = System.IO.File.ReadLines(file);
                        long LineCount = lines.Count();
                        string[] readText = new string[16];
                        for (int i = 0; i < lines.Count(); i++)
                        {
                            string line = lines.Skip(i).First();


                            // Backslashes are removed from the line before it is split. A line
                            // with fewer than 16 fields throws and ends the load.
                            var items = line.Replace("\\", "").Split(',');
                            Mil704Do160AbdBoeing787TestDataSchema testTrans = new Mil704Do160AbdBoeing787TestDataSchema();
                            // An empty frequency field is stored as -1, the value
                            // SaveTestCommandHandler writes back as an empty field.
                            testTrans.Frequency = items[0].Length == 0 ? -1 : Convert.ToDouble(items[0].ToString(System.Globalization.CultureInfo.InvariantCulture));
                            testTrans.FrequencySlew = items[1].ToString(System.Globalization.CultureInfo.InvariantCulture);
                            testTrans.VoltageA = Convert.ToDouble(items[2].ToString(System.Globalization.CultureInfo.InvariantCulture));
                            testTrans.VoltageSlewA = items[3].ToString(System.Globalization.CultureInfo.InvariantCulture);
                            testTrans.FunctionA = items[4].ToString(System.Globalization.CultureInfo.InvariantCulture);
                            testTrans.VoltageB = Convert.ToDouble(items[5].ToString(System.Globalization.CultureInfo.InvariantCulture));
                            testTrans.VoltageSlewB = items[6].ToString(System.Globalization.CultureInfo.InvariantCulture);
                            testTrans.FunctionB = items[7].ToString(System.Globalization.CultureInfo.InvariantCulture);
                            testTrans.VoltageC = Convert.ToDouble(items[8].ToString(System.Globalization.CultureInfo.InvariantCulture));
                            testTrans.VoltageSlewC = items[9].ToString(System.Globalization.CultureInfo.InvariantCulture);
                            testTrans.FunctionC = items[10].ToString(System.Globalization.CultureInfo.InvariantCulture);
                            testTrans.DwellTime = Convert.ToDouble(items[11].ToString(System.Globalization.CultureInfo.InvariantCulture));
                            testTrans.Repeat = Convert.ToInt32(items[12].ToString(System.Globalization.CultureInfo.InvariantCulture));
                            testTrans.Link = Convert.ToInt32(items[13].ToString(System.Globalization.CultureInfo.InvariantCulture));
                            // Only the exact text "1" turns the trigger pulse on; anything else,
                            // including "true", leaves it off.
                            testTrans.IsTriggerPulseApplicable = items[14].Equals("1") ? true : false;
                            testTrans.Comment = (items[15].ToString(System.Globalization.CultureInfo.InvariantCulture));

                            _viewModel.TestSection.TestData.Add(testTrans);
                        }
                    }
                    catch (Exception ex)
                    {
                        controller.NotifyToStatusBar("Error in loading file :" + ex.Message);
                        Logger.Log(ex, ex.Message);
                    }
                }
                // Cleared even when the dialog was cancelled or the file failed to load.
                bTestParametersEdited = false;
            }
            catch (Exception ex)
            {
                Logger.Log(ex, ex.Message);
            }

        }

        /// <summary>
        /// Writes the current section's rows to a .test file, one line per row, in the field order
        /// LoadTestCommandHandler reads. An existing file is deleted first and lines are then
        /// appended, so the file holds only this save. With no rows, a new file stays empty and an
        /// existing one is removed and not recreated.
        /// </summary>
        private void SaveTestCommandHandler(string commandparameter)
        {
            try
            {
                SaveFileDialog saveFileDialog = new SaveFileDialog();
                saveFileDialog.DefaultExt = ".test";
                saveFileDialog.Filter = "Test file (*.test)|*.test";
                string fdPath = AppDomain.CurrentDomain.BaseDirectory + @"TestLibrary\AirbusABDA350";
                saveFileDialog.InitialDirectory = System.IO.Path.GetFullPath(fdPath);
                if (saveFileDialog.ShowDialog() == true)
                {
                    string file = saveFileDialog.FileName;
                    if (!System.IO.File.Exists(file))
                    {
                        System.IO.File.Create(file).Close();
                    }
                    else
                    {
                        System.IO.File.Delete(file);
                    }
                    FileInfo fileInfo = new FileInfo(file);

                    foreach (Mil704Do160AbdBoeing787TestDataSchema testSchema in _viewModel.TestSection.TestData)
                    {
                        string[] readText = new string[16];


                        StringBuilder sentence = new StringBuilder();
                        // A frequency below zero, such as the -1 set for an empty field on load,
                        // is written as an empty field, so an empty frequency survives a save and
                        // reload.
                        readText[0] = testSchema.Frequency < 0 ? string.Empty : testSchema.Frequency.ToString(System.Globalization.CultureInfo.InvariantCulture);
                        readText[1] = testSchema.FrequencySlew.ToString(System.Globalization.CultureInfo.InvariantCulture);
                        readText[2] = testSchema.VoltageA.ToString(System.Globalization.CultureInfo.InvariantCulture);
                        readText[3] = testSchema.VoltageSlewA.ToString(System.Globalization.CultureInfo.InvariantCulture);
                        readText[4] = (testSchema.FunctionA == null) ? string.Empty : testSchema.FunctionA.ToString(System.Globalization.CultureInfo.InvariantCulture);
                        readText[5] = testSchema.VoltageB.ToString(System.Globalization.CultureInfo.InvariantCulture);
                        readText[6] = testSchema.VoltageSlewB.ToString(System.Globalization.CultureInfo.InvariantCulture);
                        readText[7] = (testSchema.FunctionB == null) ? string.Empty : testSchema.FunctionB.ToString(System.Globalization.CultureInfo.InvariantCulture);
                        readText[8] = testSchema.VoltageC.ToString(System.Globalization.CultureInfo.InvariantCulture);
                        readText[9] = testSchema.VoltageSlewC.ToString(System.Globalization.CultureInfo.InvariantCulture);
                        readText[10] = (testSchema.FunctionC == null) ? string.Empty : testSchema.FunctionC.ToString(System.Globalization.CultureInfo.InvariantCulture);
                        readText[11] = testSchema.DwellTime.ToString(System.Globalization.CultureInfo.InvariantCulture);
                        readText[12] = testSchema.Repeat.ToString(System.Globalization.CultureInfo.InvariantCulture);
                        readText[13] = testSchema.Link.ToString(System.Globalization.CultureInfo.InvariantCulture);
                        // The trigger flag is written as 1 or 0, the form the loader reads.
                        readText[14] = testSchema.IsTriggerPulseApplicable == false ? Convert.ToString(0, System.Globalization.CultureInfo.InvariantCulture) : Convert.ToString(1, System.Globalization.CultureInfo.InvariantCulture);
                        readText[15] = testSchema.Comment.ToString(System.Globalization.CultureInfo.InvariantCulture);

                        // Joins the 16 fields with commas and no trailing comma. Numbers use
                        // invariant culture, so 2.5 is written as "2.5" on any locale.
                        for (int i = 0; i < readText.Length; i++)
                        {
                            sentence.Append(readText[i]);
                            if (i < readText.Length - 1)
                                sentence.Append(",");
                        }
                        System.IO.File.AppendAllText(file, sentence.ToString() + Environment.NewLine);
                    }
                    // Cleared only when a file was chosen; a cancelled dialog keeps the
                    // unsaved-edits flag.
                    bTestParametersEdited = false;
                }
            }
            catch (Exception ex)
            {
                Logger.Log(ex, ex.Message);
            }

        }

        /// <summary>
        /// Adds a default row above the row of the current cell, with slews MAX, functions sin and
        /// comment "Comment". The new row goes at the current row's index, pushing that row down.
        /// Index 0, a row not in the list (-1) or no current item all put it at the top. With no
        /// current cell info, nothing is added.
        /// </summary>
        private void InsertAboveCommandHandler(string commandparameter)
        {
            Mil704Do160AbdBoeing787TestDataSchema tHarmonic = new Mil704Do160AbdBoeing787TestDataSchema();
            tHarmonic.FrequencySlew = "MAX";
            tHarmonic.VoltageSlewA = "MAX";
            tHarmonic.VoltageSlewB = "MAX";
            tHarmonic.VoltageSlewC = "MAX";
            tHarmonic.FunctionA = "sin";
            tHarmonic.FunctionB = "sin";
            tHarmonic.FunctionC = "sin";
            tHarmonic.Comment = "Comment";
            if (_view.TestSetup.TestDataGrid.CurrentCellInfo != null)
            {
                if (_view.TestSetup.TestDataGrid.CurrentCellInfo.Item != null)
                {
                    int index = _viewModel.TestSection.TestData.IndexOf(_view.TestSetup.TestDataGrid.CurrentCellInfo.Item as Mil704Do160AbdBoeing787TestDataSchema);
                    if (index > 0)
                    {
                        _viewModel.TestSection.TestData.Insert(index, tHarmonic);
                    }
                    else
                    {
                        _viewModel.TestSection.TestData.Insert(0, tHarmonic);
                    }
                }
                else if (_view.TestSetup.TestDataGrid.CurrentCellInfo.Item == null)
                {
                    _viewModel.TestSection.TestData.Insert(0, tHarmonic);
                }
            }
        }

        /// <summary>
        /// Adds the same default row below the current cell's row, at its index plus one. A row
        /// that is not found, or no current item, puts it at the top; no current cell info adds
        /// nothing.
        /// </summary>
        private void InsertBelowCommandHandler(string commandparameter)
        {
            Mil704Do160AbdBoeing787TestDataSchema tHarmonic = new Mil704Do160AbdBoeing787TestDataSchema();
            tHarmonic.FrequencySlew = "MAX";
            tHarmonic.VoltageSlewA = "MAX";
            tHarmonic.VoltageSlewB = "MAX";
            tHarmonic.VoltageSlewC = "MAX";
            tHarmonic.FunctionA = "sin";
            tHarmonic.FunctionB = "sin";
            tHarmonic.FunctionC = "sin";
            tHarmonic.Comment = "Comment";
            if (_view.TestSetup.TestDataGrid.CurrentCellInfo != null)
            {
                if (_view.TestSetup.TestDataGrid.CurrentCellInfo.Item != null)
                {
                    int index = _viewModel.TestSection.TestData.IndexOf(_view.TestSetup.TestDataGrid.CurrentCellInfo.Item as Mil704Do160AbdBoeing787TestDataSchema);
                    if (index >= 0)
                    {
                        _viewModel.TestSection.TestData.Insert(index + 1, tHarmonic);
                    }
                    else if (index < 0)
                    {
                        _viewModel.TestSection.TestData.Insert(0, tHarmonic);
                    }
                }
                else if (_view.TestSetup.TestDataGrid.CurrentCellInfo.Item == null)
                {
                    _viewModel.TestSection.TestData.Insert(0, tHarmonic);
                }
            }
        }

        /// <summary>
        /// Removes the current cell's row only when it belongs to the selected section's list;
        /// nothing else is deleted.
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
        /// Stops a measurement through the same path as aborting a test. Any error is logged and
        /// not shown.
        /// </summary>
        private void OnAbortMeasurment(string commandparameter)
        {
            try
            {
                AbortTestCommandHandler(commandparameter);
            }
            catch (Exception e)
            {
                Logger.Log(e, e.Message);
            }
        }

        /// <summary>
        /// Replaces the inrush values with three zeros and rebuilds the EUT parameter collection
        /// from the view model, so the table shows the cleared values.
        /// </summary>
        private void ClearInrushCurrent(string commandParamter)
        {
            try
            {
                _viewModel.inRushCurrent = new double[3];
                _viewModel.EUTParametersCollections.Clear();
                _viewModel.LoadEUTParametrs();
            }
            catch (Exception e)
            {
                Logger.Log(e, e.Message);
            }
        }

        /// <summary>
        /// Starts AcquireEUTData on a worker task with a fresh token source, so an earlier abort
        /// does not cancel it. The steady-state view is told the device is busy, at Render
        /// priority, before the task starts.
        /// </summary>
        private void OnUpdateMeasurement(string commandParameter)
        {
            try
            {
                 runTestTaskCancellationTokenSource = new CancellationTokenSource();
                _viewModel.IsBusy = true;
                _viewModel.IsEnableButton = false;

                DeviceContext.Instance.IsDeviceBusy = true;
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy");
                    _viewModel.TestStatusText = "Updating Measurements";
                }), System.Windows.Threading.DispatcherPriority.Render);
                // Acquisition runs on a worker task. The busy and enable flags below are reset as
                // soon as the task starts, not when it ends; the device busy flag is cleared when
                // the acquisition ends.
                Task task = new Task(() =>
                {
                    try
                    {
                        AcquireEUTData();
                    }
                    finally
                    {
                        // The device busy flag is cleared whether the acquisition finishes,
                        // returns early on a cancel, or throws.
                        DeviceContext.Instance.IsDeviceBusy = false;
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy");
                        }), System.Windows.Threading.DispatcherPriority.Send);
                    }
                });
                task.Start();
                _viewModel.IsEnableButton = true;
                _viewModel.IsBusy = false;
            }
            catch (Exception e)
            {
                _viewModel.IsEnableButton = true;
                _viewModel.IsBusy = false;
                Logger.Log(e, e.Message);
                DeviceContext.Instance.IsDeviceBusy = false;
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy");
                }), System.Windows.Threading.DispatcherPriority.Send);
            }
            finally
            {
                _viewModel.IsEnableButton = true;
                _viewModel.IsBusy = false;
            }
        }

        /// <summary>
        /// Runs on its own task after the run token is cancelled. "abort" goes first to stop list
        /// execution. Each output is then set back to its steady-state voltage in fixed mode, the
        /// frequency too for AC; the list and TTL trigger settings are reset, the timer stops and
        /// ReturnToSteadyStateSettings runs. The finally block always resets the FM status and
        /// re-enables Run.
        /// </summary>
        void AbortTest()
        {
            try
            {
                string redBackOutputCommand = string.Empty;
                bool bAdvOpEnable = false;
                communicationService.Write("abort");
                bAdvOpEnable = DeviceContext.Instance.SteadyState.IsAdvOptFeatEnabled;
                if (DeviceContext.Instance.SteadyState.VoltageMode.Value != VoltageMode.DC)
                {
                    // Three phase programs outputs 1, 2 and 3 from Phases[0] to Phases[2].
                    // Left/right single phase skips output 2 and programs outputs 1 and 3, the A
                    // and C phases.
                    if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.ThreePhase || DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.SinglePhaseLeftRight)
                    {
                        // With advanced options, each output also gets its function set back to
                        // sine. Without them, the voltage slew mode is set to fixed instead.
                        if (bAdvOpEnable)
                        {
                            redBackOutputCommand = "inst:coup none;:inst:nsel 1;:volt:mode fix;:volt:ac " +
                                                    DeviceContext.Instance.SteadyState.Phases[0].Voltage.ToString(CultureInfo.InvariantCulture) + ";:func sin";
                            communicationService.Write(redBackOutputCommand);
                            if (DeviceContext.Instance.SteadyState.PhaseMode.Value != PhaseMode.SinglePhaseLeftRight)
                            {
                                redBackOutputCommand = "inst:nsel 2;:volt:mode fix;:volt:ac " +
                                                        DeviceContext.Instance.SteadyState.Phases[1].Voltage.ToString(CultureInfo.InvariantCulture) +
                                                        ";:func sin";
                                communicationService.Write(redBackOutputCommand);
                            }
                            redBackOutputCommand = "inst:nsel 3;:volt:mode fix;:volt:ac " +
                                                    DeviceContext.Instance.SteadyState.Phases[2].Voltage.ToString(CultureInfo.InvariantCulture) +
                                                    ";:func sin";
                            communicationService.Write(redBackOutputCommand);
                        }
                        else
                        {
                            redBackOutputCommand = "inst:coup none;:inst:nsel 1;:volt:mode fix;:volt:slew:mode fix;:volt:ac " +
                                                   DeviceContext.Instance.SteadyState.Phases[0].Voltage.ToString(CultureInfo.InvariantCulture);
                            communicationService.Write(redBackOutputCommand);
                            if (DeviceContext.Instance.SteadyState.PhaseMode.Value != PhaseMode.SinglePhaseLeftRight)
                            {
                                redBackOutputCommand = "inst:nsel 2;:volt:mode fix;:volt:slew:mode fix;:volt:ac " +
                                                       DeviceContext.Instance.SteadyState.Phases[1].Voltage.ToString(CultureInfo.InvariantCulture);
                                communicationService.Write(redBackOutputCommand);
                            }
                            redBackOutputCommand = "inst:nsel 3;:volt:mode fix;:volt:slew:mode fix;:volt:ac " +
                                                   DeviceContext.Instance.SteadyState.Phases[2].Voltage.ToString(CultureInfo.InvariantCulture);
                            communicationService.Write(redBackOutputCommand);
                        }
                    }
                    else
                    {
                        // Single phase has one output, so no output is selected first.
                        redBackOutputCommand = "volt:mode fix;:volt:slew:mode fix;:volt:ac " +
                                               DeviceContext.Instance.SteadyState.Phases[0].Voltage.ToString(CultureInfo.InvariantCulture);
                        communicationService.Write(redBackOutputCommand);
                        if (bAdvOpEnable)
                        {
                            redBackOutputCommand = "func sin";
                            communicationService.Write(redBackOutputCommand);
                        }
                    }

                    // For AC, the frequency, its slew and the phase mode go back to fixed and the
                    // steady-state frequency is sent. Invariant culture keeps the decimal point a
                    // dot.
                    redBackOutputCommand = "freq:mode fix;:freq:slew:mode fix;:phase:mode fix;:freq " +
                                           DeviceContext.Instance.SteadyState.Frequency.CurrentValue.ToString(CultureInfo.InvariantCulture);
                    communicationService.Write(redBackOutputCommand);
                }
                else
                {
                    // DC sets only the voltage, from the same phase entries, following the same
                    // three-phase and left/right rules as AC.
                    if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.ThreePhase || DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.SinglePhaseLeftRight)
                    {
                        redBackOutputCommand = "volt:dc " + DeviceContext.Instance.SteadyState.Phases[0].Voltage.ToString(CultureInfo.InvariantCulture);
                        communicationService.Write(redBackOutputCommand);
                        if (DeviceContext.Instance.SteadyState.PhaseMode.Value != PhaseMode.SinglePhaseLeftRight)
                        {
                            redBackOutputCommand = "volt:dc " + DeviceContext.Instance.SteadyState.Phases[1].Voltage.ToString(CultureInfo.InvariantCulture);
                            communicationService.Write(redBackOutputCommand);
                        }
                        redBackOutputCommand = "volt:dc " + DeviceContext.Instance.SteadyState.Phases[2].Voltage.ToString(CultureInfo.InvariantCulture);
                        communicationService.Write(redBackOutputCommand);
                    }
                    else
                    {
                        redBackOutputCommand = "volt:dc " + DeviceContext.Instance.SteadyState.Phases[0].Voltage.ToString(CultureInfo.InvariantCulture);
                        communicationService.Write(redBackOutputCommand);
                    }
                }
                if (DeviceContext.Instance.SteadyState.IsAdvOptFeatEnabled)
                {
                    communicationService.Write("func:mode fix");
                }

                // The list mode and the output TTL trigger settings are reset after the outputs,
                // and the timer stops so the grid highlighting ends.
                communicationService.Write("LIST:MODE EOT");
                communicationService.Write("OUTP:TTLT:MODE FSTR");
                communicationService.Write("outp:ttlt:sour bot");
                // Null when no run has started yet.
                if (testTimer != null)
                {
                    this.testTimer.Stop();
                }
                DeviceContext.Instance.IsDeviceBusy = false;
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    _viewModel.IsTestRunning = false;
                    controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy");
                }));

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
                controller.NotifyToStatusBar("Airbus ABD A350 Test abort failed: " + ex.Message);
            }
            finally
            {
                controller.SetFMStatusToRestart();
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    _viewModel.IsRunBtnEnable = true;
                }));
            }
        }

        /// <summary>
        /// Runs on the task started by RunTestCommandHandler. It marks the device busy, builds the
        /// transient steps, waits for the trigger system to be idle, and programs the list and the
        /// trigger. It then runs the section once, or in Continuous mode until cancelled, returns
        /// the source to fixed mode and reads measurements. A cancel ends in the
        /// OperationCanceledException handler; any other error also ends the run and is reported on
        /// the status bar.
        /// </summary>
        void RunTest()
        {
            try
            {
                DeviceContext.Instance.IsDeviceBusy = true;
                _viewModel.IsRunBtnEnable = false;
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy");
                }));
                // The FM status is suspended for the run and set back to restart on every exit
                // path below.
                controller.SetFMStatusToSuspended();
                System.Threading.Thread.Sleep(500);
                string command = string.Empty;
                CancellationToken token = runTestTaskCancellationTokenSource.Token;

                // An abort that arrived before the run got going releases the device and returns
                // without sending any list commands.
                if (token.IsCancellationRequested)
                {
                    DeviceContext.Instance.IsDeviceBusy = false;
                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        _viewModel.IsRunBtnEnable = true;
                        controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy");
                    }));
                    return;
                }

                // Steps are rebuilt from the current rows using the same rule as the
                // "SelectedTestData" branch, so edits made after the selection are included.
                List<TransientStepScpiCommand> transientSteps = new List<TransientStepScpiCommand>();
                var tExecutionOption = _viewModel.TestExceutionOptions.FirstOrDefault(x => x.IsChecked);
                if (tExecutionOption.Value == TestExceutionOption.Auto)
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
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    _viewModel.EstimatedTestTime = testime;
                }));
                communicationService.Write("meas:array:mode asc");
                // Programming the list waits until the trigger system reports idle or the token is
                // cancelled.
                AbortAndWaitTillTriggerStateGetsIdle(runTestTaskCancellationTokenSource.Token);
                testStandardCommonController.ProgramTransientListmode();
                TestStandardTriggerOptions testStandardTriggerOptions = testStandardCommonController.GetSelectedTriggerOption();
                // No retrigger and no return to steady state. After the list ends, the code below
                // or AbortTest puts the source back into fixed mode.
                PresentationEntities.TransientListItem.TransientOptions option = new PresentationEntities.TransientListItem.TransientOptions()
                {
                    TriggerOption = testStandardTriggerOptions,
                    IsRetrigger = false,
                    IsReturnToSteadyState = false
                };

                testStandardCommonController.ProgramSourceTrigger(option);

                // Checking for Continous execution is on/off
                if (tExecutionOption.Value == TestExceutionOption.Continuous)
                {
                    // Continuous mode repeats the whole section until cancelled, so it ends only
                    // through cancellation. The throw here or inside RunTransient goes to the
                    // OperationCanceledException handler.
                    while (!runTestTaskCancellationTokenSource.IsCancellationRequested)
                    {
                        token = runTestTaskCancellationTokenSource.Token;
                        token.ThrowIfCancellationRequested();
                        RunTransient();
                    }
                }
                else
                {
                    RunTransient();
                }

                // The timer stops and the source goes back to fixed mode before any measurement is
                // read.
                _viewModel.TestStatusText = "Test is completed";
                this.testTimer.Stop();
                testStandardCommonController.ProgramSourceToFixedMode();

                // With auto acquisition, the full EUT measurement, including chart images, runs
                // here. Otherwise only the distortion limits, harmonics, current spectrum and
                // frequency list are refreshed.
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
                // A cancel during acquisition skips the normal completion and goes to the cancel
                // handler instead.
                token = runTestTaskCancellationTokenSource.Token;
                token.ThrowIfCancellationRequested();
                _viewModel.IsTestRunning = false;
                controller.SetFMStatusToRestart();
                DeviceContext.Instance.IsDeviceBusy = false;
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy");
                }));
            }
            catch (OperationCanceledException)
            {
                // A cancel does not reset IsTestRunning here; AbortTest, started by the same
                // abort, does that.
                DeviceContext.Instance.IsDeviceBusy = false;
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy");
                }));
                controller.SetFMStatusToRestart();
                controller.NotifyToStatusBar("Test Cancelled");
            }
            catch (Exception ex)
            {
                // Any other error ends the run as a cancel does, and also stops the timer.
                this.testTimer.Stop();
                _viewModel.IsTestRunning = false;
                DeviceContext.Instance.IsDeviceBusy = false;
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy");
                }));
                controller.SetFMStatusToRestart();
                controller.NotifyToStatusBar("Test failed: " + ex.Message);
            }
            finally
            {
                // Run is re-enabled whether the run finished, was cancelled or failed.
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    _viewModel.IsRunBtnEnable = true;
                }));
            }
        }

        /// <summary>
        /// Builds the report only when an equipment category is chosen. It copies the test
        /// sections, spectrum, EUT parameters, rows, metadata and user data into the view model's
        /// report data source, adds chart images for AC, and binds that single object to a new
        /// report in the viewer.
        /// </summary>
        private void ShowTestReport()
        {
            int phaseNo;
            if (_viewModel.EquipmentCategory != null && _viewModel.EquipmentCategory.TestData.Count >= 0)
            {
                AirbusABDA350TestReport = new Report.AirbusABDA350TestReport();
                AirbusABDA350TestReport.PageSettings.Landscape = false;
                Telerik.Reporting.ObjectDataSource dataSource = new Telerik.Reporting.ObjectDataSource();
              

                // Images from an earlier report are cleared before this report's images are added.
                _viewModel.TestReportDataSource.WaveformData.Clear();
                _viewModel.TestReportDataSource.HarmonicData.Clear();

                _viewModel.TestReportDataSource.TestSections = (_viewModel.EquipmentCategory.TestData);
                _viewModel.TestReportDataSource.PhaseSpecificCurrentSpectrum = _viewModel.PhaseSpecificCurrentSpectrum;
                _viewModel.TestReportDataSource.EUTParametersCollections = _viewModel.EUTParametersCollections;
                if (_viewModel.TestSection != null)
                {
                    _viewModel.TestReportDataSource.TestData = _viewModel.TestSection.TestData;
                }
                _viewModel.TestReportDataSource.SelectedTestSection = _viewModel.TestSection;
                _viewModel.TestReportDataSource.TestReportMetadata.ReportName = "Test Report " + _viewModel.SelectedTestStandardRevision.TestStandard.TestStandardName;
                _viewModel.TestReportDataSource.TestReportMetadata.TestStandard = "AirbusABDA350";
                _viewModel.TestReportDataSource.TestReportMetadata.ReportTitle = "Power Group: " + _viewModel.EquipmentCategory.CategoryName;
                // Filled from the device info's Manufacturer when device info exists, and from a
                // fixed text otherwise.
                _viewModel.TestReportDataSource.TestReportMetadata.ApplicationVersion = PresentationEntities.DeviceContext.Instance.DeviceInfo != null ? PresentationEntities.DeviceContext.Instance.DeviceInfo.Manufacturer : "Example Devices Virtual Panels";
                _viewModel.TestReportDataSource.TestReportMetadata.EquipmentCategory = (_viewModel.EquipmentCategory.CategoryName);
                _viewModel.TestReportDataSource.TestReportMetadata.TestRevision = (_viewModel.SelectedTestStandardRevision.RevisionName);
                // Concatenating with "" gives the device info's ToString text, or an empty string
                // when it is null.
                _viewModel.TestReportDataSource.TestReportMetadata.DeviceModel = (PresentationEntities.DeviceContext.Instance.DeviceInfo) + "";
                if (_viewModel.TestSection != null)
                {
                    _viewModel.TestReportDataSource.TestReportMetadata.SectionName = (_viewModel.TestSection.SectionName) + "," + (_viewModel.TestSection.Subject);
                }

                _viewModel.TestReportDataSource.UserData = _viewModel.UserData;

                // The report's voltage and frequency come from the current steady-state values,
                // not from the test rows.
                _viewModel.TestReportDataSource.UserData.Voltage = PresentationEntities.DeviceContext.Instance.SteadyState.Voltage.CurrentValue;
                _viewModel.TestReportDataSource.UserData.Frequency = PresentationEntities.DeviceContext.Instance.SteadyState.Frequency.CurrentValue;
                _viewModel.TestReportDataSource.EUTObservations = _viewModel.EUTObservations;

                // DC reports carry no waveform or harmonic images.
                if (DeviceContext.Instance.SteadyState.VoltageMode.Value != VoltageMode.DC)
                {
                    if (PresentationEntities.DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.ThreePhase || PhaseMode.SinglePhaseLeftRight == PresentationEntities.DeviceContext.Instance.SteadyState.PhaseMode.Value)
                    {
                        // phaseNo counts every phase in Phases order, checked or not, so it
                        // matches the PhaseNo under which AcquireEUTData stored each image: A is
                        // 0, B is 1, C is 2.
                        phaseNo = 0;
                        PresentationEntities.DeviceContext.Instance.SteadyState.Phases.ToList().ForEach(
                           p =>
                           {
                               if (p.IsChecked)
                               {
                                   // phaseNo is the phase's own index, the number its image was
                                   // captured under. FirstOrDefault returns null when no image has
                                   // that number, and .Image then throws.
                                   if (WaveformImagePhase.Count > 0)
                                   {
                                       _viewModel.TestReportDataSource.WaveformData.Add(new ReportGraph()
                                       {
                                           Title = p.DisplayText,
                                           GraphImage = WaveformImagePhase.FirstOrDefault(x => x.PhaseNo == phaseNo).Image
                                       });
                                   }
                                   if (CurrGraphImagePhase.Count > 0)
                                   {
                                       _viewModel.TestReportDataSource.HarmonicData.Add(new ReportGraph()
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
                        // Single phase uses only the phase A images.
                        if (WaveformImagePhase.Count > 0)
                        {
                            _viewModel.TestReportDataSource.WaveformData.Add(new ReportGraph()
                            {
                                Title = "Phase A",
                                GraphImage = WaveformImagePhase.FirstOrDefault(x => x.PhaseNo == 0).Image
                            });
                        }
                        if (CurrGraphImagePhase.Count > 0)
                        {
                            _viewModel.TestReportDataSource.HarmonicData.Add(new ReportGraph()
                            {
                                Title = "Phase A",
                                GraphImage = CurrGraphImagePhase.FirstOrDefault(x => x.PhaseNo == 0).Image
                            });
                        }
                    }
                }
                // The report reads the one data source object through Telerik's ObjectDataSource,
                // wrapped in a one-item list.
                dataSource.DataSource = new List<TestReportDataSource>() { _viewModel.TestReportDataSource };
                AirbusABDA350TestReport.DataSource = dataSource;
                Telerik.Reporting.InstanceReportSource reportSource = new Telerik.Reporting.InstanceReportSource();
                reportSource.ReportDocument = AirbusABDA350TestReport;
                _view.TestReport.ReportViewer1.ReportSource = reportSource;
                _view.TestReport.ReportViewer1.RefreshReport();
            }
        }

        /// <summary>
        /// Called on the UI thread from AcquireEUTData after the harmonic graph phase has been
        /// chosen. The phase button is checked and the panel refreshed before the capture. The
        /// image height is the panel's actual height plus 40 pixels, and the width falls back to
        /// 1600 when the panel has no rendered width.
        /// </summary>
        private System.Drawing.Image CaptureCurrGraphImage(int phaseNo)
        {
            _viewModel.CurrGraph_Phases[phaseNo].IsChecked = true;
            int height = (int)_view.TestEutParameter.CurrGraphPanel.ActualHeight + 40;

            _view.TestEutParameter.CurrGraphPanel.Refresh();
            int width;
            if (_view.TestEutParameter.CurrGraphPanel.RenderSize.Width == 0 || _view.TestEutParameter.CurrGraphPanel.RenderSize.Width == double.NaN)
            {
                width = 1600;
            }
            else
            {
                width = (int)_view.TestEutParameter.CurrGraphPanel.RenderSize.Width;
            }

            var image = testStandardCommonController.GetWaveFormImage(_view.TestEutParameter.CurrGraphPanel, width, height);
            return image;
        }

        /// <summary>
        /// Called on the UI thread from AcquireEUTData. Selecting the phase raises
        /// "SelectedPhaseToPlotChartData", which swaps the chart data to that phase before the
        /// panel is refreshed and captured. The height adds 60 pixels to the panel's actual height,
        /// and the width falls back to 1600 when the panel has no rendered width.
        /// </summary>
        private System.Drawing.Image CaptureWaveformImage(int phaseNo)
        {
            _viewModel.SelectedPhaseToPlotChartData = _viewModel.Phases[phaseNo];

            _view.TestEutParameter.WaveFormPanel.Refresh();
            int height = (int)_view.TestEutParameter.WaveFormPanel.ActualHeight + 60;
            int width;
            if (_view.TestEutParameter.WaveFormPanel.RenderSize.Width == 0 || _view.TestEutParameter.WaveFormPanel.RenderSize.Width == double.NaN)
            {
                width = 1600;
            }
            else
            {
                width = (int)_view.TestEutParameter.WaveFormPanel.RenderSize.Width;
            }

            var image = testStandardCommonController.GetWaveFormImage(_view.TestEutParameter.WaveFormPanel, width, height);
            return image;
        }

        /// <summary>
        /// Adds revisions B, C and D, in that order, on the UI thread. Dispatcher.Invoke waits
        /// until this is done, so the constructor sees the filled collection when the call returns.
        /// </summary>
        private static void LoadRevisions()
        {
            var revisionB = new AirbusABDA350TestRevisionB();
            var revisionC = new AirbusABDA350TestRevisionC();
            var revisionD = new AirbusABDA350TestRevisionD();

            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                _viewModel.Revisions.Add(revisionB);
                _viewModel.Revisions.Add(revisionC);
                _viewModel.Revisions.Add(revisionD);
                // The last revision added, revision D, is selected by default.
                _viewModel.SelectedTestStandardRevision = _viewModel.Revisions.LastOrDefault();

                // Marks the default revision as checked in the list. The item handler is not
                // attached yet, so this does not pass through Revisions_ItemPropertyChanged.
                _viewModel.SelectedTestStandardRevision.IsChecked = true;
            }));
        }
        /// <summary>
        /// Adds the revisions published through the exported component provider whose test standard
        /// name matches this standard. Errors are logged.
        /// </summary>
        private static void LoadExportedRevisions()
        {
            try
            {
                var eachRevision = DeviceContext.Instance.ExportedComponentProvider.TestRevisions.Where(x => x.TestStandard.TestStandardName == "AirbusABDA350");
                if (eachRevision != null && eachRevision.Count() > 0)
                {
                    foreach (ITestRevision it in eachRevision)
                    {
                        _viewModel.Revisions.Add(it as TestStandardRevision);
                    }
                }
            }
            catch (Exception ex)
            {
                PowerSeries.Common.Logging.Logger.Log(ex, ex.Message);
            }
        }
        /// <summary>
        /// Programs and runs each transient step of the section in turn. For each step it writes
        /// the loop and repeat counts, the frequency lists for AC, and then, per output, the
        /// voltage and slew lists, the function list for AC, the dwell list and the trigger list.
        /// It then waits for idle, sends :init, starts the timer and sleeps for the step's total
        /// dwell before waiting for idle again.
        /// </summary>
        private void RunTransient()
        {
            // A cancel before the first step throws straight to RunTest's cancel handler.
            runTestTaskCancellationTokenSource.Token.ThrowIfCancellationRequested();
            if (_viewModel.TestSection == null)
            {
                return;
            }

            if (runTestTaskCancellationTokenSource.Token.IsCancellationRequested)
            {
                DeviceContext.Instance.IsDeviceBusy = false;
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy");
                }), System.Windows.Threading.DispatcherPriority.Render);
                return;
            }
            // The steady-state settings are saved before any list command is sent, so they can be
            // restored after the test.
            testStandardCommonController.SaveSteadyStateSettings();
            AbortAndWaitTillTriggerStateGetsIdle(runTestTaskCancellationTokenSource.Token);
            foreach (TransientStepScpiCommand transientStep in _viewModel.TestSection.TransientSteps)
            {
                // The timer and stopwatch stop while the next step is programmed, so the timer
                // does not move the highlighted row while the dwell list is cleared and refilled.
                stepTimeWatch.Stop();
                testTimer.Stop();

                currentStep = transientStep;

                dwellTimeList.Clear();
                dwellIndex = transientStep.StartStepNo;

                runTestTaskCancellationTokenSource.Token.ThrowIfCancellationRequested();
                if (runTestTaskCancellationTokenSource.Token.IsCancellationRequested)
                {
                    DeviceContext.Instance.IsDeviceBusy = false;
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy");
                    }), System.Windows.Threading.DispatcherPriority.Render);
                    return;
                }
                // Each builder holds a comma-joined list ending in a comma, which is trimmed, and
                // ";:" joins two commands into one write. For instance, a dwell builder holding
                // "list:dwell 1,0.5,2," becomes "list:dwell 1,0.5,2".
                string LoopCmd = transientStep.LoopCountBuilder.ToString().TrimEnd(',') + ";:" + transientStep.RepeatCountBuilder.ToString().TrimEnd(',');
                string FreqCmd = transientStep.FrequencyBuilder.ToString().TrimEnd(',') + ";:" + transientStep.FrequencySlewBuilder.ToString().TrimEnd(',');
                string VoltCmd = string.Empty;
                string FuncCmd = string.Empty;
                string DwellCmd = transientStep.DwellTimeBuilder.ToString().TrimEnd(',');
                string trigListCmd = string.Empty;
                //Trigger List
                var testStandardTriggerOptions = _viewModel.TriggerOptions.FirstOrDefault(x => x.IsChecked);
                // DirectOutputOnLowTTL sends a fixed "list:ttlt 0", and DirectOutputOnHighTTLT
                // sends the step's own trigger list. Any other option leaves an empty string,
                // which is still written for each output.
                if (testStandardTriggerOptions != null && testStandardTriggerOptions.Value == TestStandardTriggerOptions.DirectOutputOnLowTTL)
                {
                    trigListCmd = "list:ttlt 0";
                }
                else if (testStandardTriggerOptions != null && testStandardTriggerOptions.Value == TestStandardTriggerOptions.DirectOutputOnHighTTLT)
                {
                    trigListCmd = transientStep.TriggerListBuilder.ToString().TrimEnd(',');
                }

                communicationService.Write(LoopCmd);
                // The frequency lists are skipped in DC mode.
                if (PresentationEntities.DeviceContext.Instance.SteadyState.VoltageMode.Value != VoltageMode.DC)
                {
                    communicationService.Write(FreqCmd);
                }

                if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.ThreePhase || DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.SinglePhaseLeftRight)
                {
                    // Uncoupled outputs let each output be selected and given its own lists.
                    string cmd1 = "inst:coup none";
                    communicationService.Write(cmd1);

                    // With an increment of 2, the loop visits outputs 1 and 3, the A and C phases
                    // of left/right single phase. Three phase visits outputs 1, 2 and 3.
                    int phaseIncrement = 1;
                    if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.SinglePhaseLeftRight)
                    {
                        phaseIncrement = 2;
                    }
                    for (int i = 1; i <= 3; i += phaseIncrement)
                    {
                        cmd1 = "inst:nsel " + (i).ToString();
                        communicationService.Write(cmd1);

                        if (i == 1)
                        {
                            VoltCmd = transientStep.VoltABuilder.ToString().TrimEnd(',') + ";:" + transientStep.VoltASlewBuilder.ToString().TrimEnd(',');
                            FuncCmd = transientStep.VoltAFunctionBuilder.ToString().Trim().TrimEnd(',');
                        }
                        else if (i == 2)
                        {
                            VoltCmd = transientStep.VoltBBuilder.ToString().TrimEnd(',') + ";:" + transientStep.VoltBSlewBuilder.ToString().TrimEnd(',');
                            FuncCmd = transientStep.VoltBFunctionBuilder.ToString().Trim().TrimEnd(',');
                        }
                        else if (i == 3)
                        {
                            VoltCmd = transientStep.VoltCBuilder.ToString().TrimEnd(',') + ";:" + transientStep.VoltCSlewBuilder.ToString().TrimEnd(',');
                            FuncCmd = transientStep.VoltCFunctionBuilder.ToString().Trim().TrimEnd(',');
                        }
                        communicationService.Write(VoltCmd);
                        if (PresentationEntities.DeviceContext.Instance.SteadyState.VoltageMode.Value != VoltageMode.DC)
                        {
                            communicationService.Write(FuncCmd);
                        }
                        // The dwell and trigger lists are written for every selected output.
                        communicationService.Write(DwellCmd);
                        communicationService.Write(trigListCmd);
                    }
                }
                else
                {
                    // Single phase writes only phase A's voltage, slew, function, dwell and
                    // trigger lists.
                    string cmd1 = "inst:coup none;:inst:nsel 1";
                    VoltCmd = transientStep.VoltABuilder.ToString().TrimEnd(',') + ";:" + transientStep.VoltASlewBuilder.ToString().TrimEnd(',');
                    FuncCmd = transientStep.VoltAFunctionBuilder.ToString().Trim().TrimEnd(',');
                    communicationService.Write(VoltCmd);
                    if (PresentationEntities.DeviceContext.Instance.SteadyState.VoltageMode.Value != VoltageMode.DC)
                    {
                        communicationService.Write(FuncCmd);
                    }
                    communicationService.Write(DwellCmd);
                    communicationService.Write(trigListCmd);
                }
                // The dwell list and the total use the same trimmed dwell and loop count text.
                // Example: dwells "1,0.5,2" with a loop count of 3 give a list of [1, 0.5, 2] and
                // a total of 3.5 × 3 = 10.5 seconds.
                PopulateDwellList(DwellCmd.ToString().TrimEnd(','), transientStep.LoopCountBuilder.ToString().TrimEnd(','));
                totalDwellTime = CalculateTotalDwellTime(DwellCmd.ToString().TrimEnd(','), transientStep.LoopCountBuilder.ToString().TrimEnd(','));

                // The list is started only once the trigger system is idle.
                WaitTillTriggerStateGetsIdle(runTestTaskCancellationTokenSource.Token);
                communicationService.Write(":init");
                testTimer.Start();

                stepTimeWatch.Start();
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    _viewModel.TestStatusText = "Test is in progress";
                }));
                // Convert.ToInt32 rounds half to even, so 10.5 s sleeps 10 000 ms and 11.5 s
                // sleeps 12 000 ms. A cancel during the sleep is seen only when the idle wait that
                // follows checks the token.
                Thread.Sleep(Convert.ToInt32(totalDwellTime) * 1000);
                WaitTillTriggerStateGetsIdle(runTestTaskCancellationTokenSource.Token);
            }
            // After the last step, the method waits for idle once more before RunTest continues.
            AbortAndWaitTillTriggerStateGetsIdle(runTestTaskCancellationTokenSource.Token);
        }

        /// <summary>
        /// Strips the "LIST:DWELL " prefix after upper-casing, so any letter case matches, and
        /// parses each comma-separated dwell with invariant culture into dwellTimeList. A value
        /// that does not parse throws to the caller. Example: "list:dwell 1,0.5,2" adds 1, 0.5 and
        /// 2.
        /// </summary>
        private void PopulateDwellList(string dwellList, string loopCount)
        {
            dwellList = dwellList.ToUpper().Replace("LIST:DWELL ", "");
            double dLoopCount = 0.0;
            loopCount = loopCount.ToUpper().Replace("LIST:COUNT ", "");
            dLoopCount = double.Parse(loopCount);
            string[] dwellArray = dwellList.Split(',');
            for (int i = 0; i < dwellArray.Length; i++)
            {
                dwellTimeList.Add(double.Parse(dwellArray[i], System.Globalization.CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Strips both prefixes, sums the dwells of one pass and multiplies by the loop count.
        /// Example: "list:dwell 1,0.5,2" with "list:count 3" gives (1 + 0.5 + 2) × 3 = 10.5. A loop
        /// count of 0 gives 0.
        /// </summary>
        private double CalculateTotalDwellTime(string dwellList, string loopCount)
        {
            double totalDwell = 0.0;
            dwellList = dwellList.ToUpper().Replace("LIST:DWELL ", "");

            double dLoopCount = 0.0;
            dLoopCount = double.Parse(loopCount.ToUpper().Replace("LIST:COUNT ", ""));

            string[] dwellArray = dwellList.Split(',');
            for (int i = 0; i < dwellArray.Length; i++)
            {
                totalDwell += double.Parse(dwellArray[i], System.Globalization.CultureInfo.InvariantCulture);
            }
            return (totalDwell * dLoopCount);
        }

        /// <summary>
        /// Polls "trig:stat?" every half second and sleeps before the first read, so even an idle
        /// device costs 500 ms. A failed read keeps the previous state, which starts as "idle", so
        /// a failed first read ends the wait. A cancel on the run token source throws and ends the
        /// wait before the loop condition is reached.
        /// </summary>
        private void WaitTillTriggerStateGetsIdle(CancellationToken token)
        {
            string triggerState = "idle";
            do
            {
                Thread.Sleep(500);
                runTestTaskCancellationTokenSource.Token.ThrowIfCancellationRequested();
                var scpiResponse = communicationService.Read("trig:stat?");
                if (scpiResponse.IsOperationSuccessful)
                {
                    triggerState = scpiResponse.DeviceValue;
                }
            } while (triggerState.ToLowerInvariant() != "idle" && !token.IsCancellationRequested);
        }

        /// <summary>
        /// The same wait as WaitTillTriggerStateGetsIdle, but it polls back to back with no pause.
        /// It returns at once when the first reply is idle or the first read fails.
        /// </summary>
        private void AbortAndWaitTillTriggerStateGetsIdle(CancellationToken token)
        {
            string triggerState = "idle";
            do
            {
                runTestTaskCancellationTokenSource.Token.ThrowIfCancellationRequested();
                var scpiResponse = communicationService.Read("trig:stat?");
                if (scpiResponse.IsOperationSuccessful)
                {
                    triggerState = scpiResponse.DeviceValue;
                }
            } while (triggerState.ToLowerInvariant() != "idle" && !token.IsCancellationRequested);
        }
        /// <summary>
        /// Reads the EUT data on a worker thread, after a run or on request. It clears the charts,
        /// sets the trigger measurement options and phase-synchronised acquisition, and fetches
        /// voltage and current waveforms per phase, or simulates them when not live. It then reads
        /// the harmonics, spectrum and scalar measurements and captures one waveform image and one
        /// harmonic graph image per phase for the report. Several checkpoints clear the busy flag
        /// and return when the run token is cancelled.
        /// </summary>
        private void AcquireEUTData()
        {
            DeviceContext.Instance.IsDeviceBusy = true;

            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy");
            }), System.Windows.Threading.DispatcherPriority.Render);
            System.Threading.Thread.Sleep(100);

            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                _viewModel.ChartVoltData.Clear();
                _viewModel.ChartCurrentData.Clear();
                _viewModel.PhaseSpecificChartData.Clear();
            }), System.Windows.Threading.DispatcherPriority.Send);
            if (runTestTaskCancellationTokenSource.Token.IsCancellationRequested)
            {
                DeviceContext.Instance.IsDeviceBusy = false;
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy");
                }), System.Windows.Threading.DispatcherPriority.Render);
                return;
            }

            testStandardCommonController.SetTriggerMeasurementOptions();

            if (runTestTaskCancellationTokenSource.Token.IsCancellationRequested)
            {
                DeviceContext.Instance.IsDeviceBusy = false;
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy");
                }), System.Windows.Threading.DispatcherPriority.Render);
                return;
            }
            // Acquisition is triggered by phase synchronisation at phase 0.
            communicationService.Write("trig:sync:sour phase");
            communicationService.Write("trig:sync:phas 0");
            communicationService.Write("trig:acq:sour sync");

            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                // One major tick per tenth of the data points, so 1000 points give a tick every
                // 100.
                _view.TestEutParameter.XAxis.MajorTickInterval = (int)(_viewModel.MeasTriggerOption.DataPoints / 10.0);
            }), System.Windows.Threading.DispatcherPriority.Send);

            // Three phase and left/right single phase measure each checked phase and skip the
            // unchecked ones.
            if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.ThreePhase || DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.SinglePhaseLeftRight)
            {
                DeviceContext.Instance.SteadyState.Phases.ToList().ForEach(phaseentity =>
                {
                    if (phaseentity.IsChecked)
                    {
                        // The return only leaves the lambda for this phase. ForEach moves on to
                        // the next phase, which checks again, and the check after the loop ends
                        // the method.
                        if (runTestTaskCancellationTokenSource.Token.IsCancellationRequested)
                        {
                            DeviceContext.Instance.IsDeviceBusy = false;
                            Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy");
                            }), System.Windows.Threading.DispatcherPriority.Render);
                            return;
                        }
                        _viewModel.TestStatusText = string.Format("Fetching Phase {0} {1} waveform data", phaseentity.Phase.ToString(), "Voltage");
                        PhaseSpecificChartData phaseSpecificChartData = new PhaseSpecificChartData()
                        {
                            Phase = phaseentity.Phase
                        };
                        _viewModel.PhaseSpecificChartData.Add(phaseSpecificChartData);

                        // On a live connection both waveforms are read from the device. Otherwise
                        // SimulateWaveform fills the same chart data object.
                        if (PresentationEntities.DeviceContext.Instance.DeviceConnectionStatus.ConnectionStatus == DeviceConnectionStatusMode.Live)
                            testStandardCommonController.MeasureWaveformData(phaseentity.Phase, true, _viewModel.MeasTriggerOption, phaseSpecificChartData);
                        else
                            testStandardCommonController.SimulateWaveform(phaseSpecificChartData, true, _viewModel.MeasTriggerOption);
                        _viewModel.TestStatusText = string.Format("Fetching Phase {0} {1} waveform data", phaseentity.Phase.ToString(), "Current");
                        if (PresentationEntities.DeviceContext.Instance.DeviceConnectionStatus.ConnectionStatus == DeviceConnectionStatusMode.Live)
                            testStandardCommonController.MeasureWaveformData(phaseentity.Phase, false, _viewModel.MeasTriggerOption, phaseSpecificChartData);
                        else
                            testStandardCommonController.SimulateWaveform(phaseSpecificChartData, false, _viewModel.MeasTriggerOption);
                    }
                });
            }
            else
            {
                if (runTestTaskCancellationTokenSource.Token.IsCancellationRequested)
                {
                    DeviceContext.Instance.IsDeviceBusy = false;
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy");
                    }), System.Windows.Threading.DispatcherPriority.Render);
                    return;
                }
                PhaseSpecificChartData phaseSpecificChartData = new PhaseSpecificChartData()
                {
                    Phase = Phase.A
                };
                _viewModel.PhaseSpecificChartData.Add(phaseSpecificChartData);

                _viewModel.TestStatusText = string.Format("Fetching Phase {0} {1} waveform data", "A", "Voltage");
                // Single phase measures the first steady-state phase but stores and labels the
                // data as phase A.
                if (PresentationEntities.DeviceContext.Instance.DeviceConnectionStatus.ConnectionStatus == DeviceConnectionStatusMode.Live)
                    testStandardCommonController.MeasureWaveformData(PresentationEntities.DeviceContext.Instance.SteadyState.Phases.FirstOrDefault().Phase, true, _viewModel.MeasTriggerOption, phaseSpecificChartData);
                else
                    testStandardCommonController.SimulateWaveform(phaseSpecificChartData, true, _viewModel.MeasTriggerOption);
                _viewModel.TestStatusText = string.Format("Fetching Phase {0} {1} waveform data", "A", "Current");
                if (PresentationEntities.DeviceContext.Instance.DeviceConnectionStatus.ConnectionStatus == DeviceConnectionStatusMode.Live)
                    testStandardCommonController.MeasureWaveformData(PresentationEntities.DeviceContext.Instance.SteadyState.Phases.FirstOrDefault().Phase, false, _viewModel.MeasTriggerOption, phaseSpecificChartData);
                else
                    testStandardCommonController.SimulateWaveform(phaseSpecificChartData, false, _viewModel.MeasTriggerOption);
            }
            if (runTestTaskCancellationTokenSource.Token.IsCancellationRequested)
            {
                DeviceContext.Instance.IsDeviceBusy = false;
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy");
                }), System.Windows.Threading.DispatcherPriority.Render);
                return;
            }
            // The limits are loaded before the harmonics are read and the spectrum is drawn.
            _viewModel.TestStatusText = "Fetching Current spectrum data";
            testStandardCommonController.LoadDistortionLimits();
            testStandardCommonController.GetHormonicsFromDevice();
            testStandardCommonController.DisplayCurrentSpectrum();

            _viewModel.TestStatusText = "Fetching Measurement data";
            _viewModel.LoadFrequencies();

            if (runTestTaskCancellationTokenSource.Token.IsCancellationRequested)
            {
                DeviceContext.Instance.IsDeviceBusy = false;
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy");
                }), System.Windows.Threading.DispatcherPriority.Render);
                return;
            }

            // Reads the scalar values per phase and saves them to XML. On a connection that is not
            // live, this does nothing.
            UpdateMeasurement(DeviceContext.Instance.SteadyState.PhaseMode.Value);

            // Cleared so that the report shows only images from this acquisition.
            WaveformImagePhase.Clear();
            CurrGraphImagePhase.Clear();
            
            
            // The EUT tab and its waveform tab are selected so that the chart panel is rendered
            // and has a size when it is captured.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                _view.EUTTab.IsSelected = true;
                _view.EUTTabControl.SelectedItem = _view.TestEutParameter.WaveformTab;
                _view.TestEutParameter.WaveformTab.IsSelected = true;
            }), System.Windows.Threading.DispatcherPriority.Render);

            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                _viewModel.SelectedPhaseToPlotChartData = _viewModel.Phases[0];
            }), System.Windows.Threading.DispatcherPriority.Render);
            // Each selection runs on the UI thread at Render priority, then the worker sleeps for
            // a second so the chart can redraw, and the capture runs at Send priority. The PhaseNo
            // values match ShowTestReport's index: A is 0, B is 1, C is 2.
            Thread.Sleep(1000);
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                WaveformImagePhase.Add(new WaveformImage() { Image = CaptureWaveformImage(0), PhaseNo = 0 });
            }), System.Windows.Threading.DispatcherPriority.Send);
            // Three phase also captures B and C, left/right single phase captures only C, and
            // single phase stops after A.
            if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.ThreePhase || PhaseMode.SinglePhaseLeftRight == DeviceContext.Instance.SteadyState.PhaseMode.Value)
            {
                if (PhaseMode.SinglePhaseLeftRight != DeviceContext.Instance.SteadyState.PhaseMode.Value)
                {
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        _viewModel.SelectedPhaseToPlotChartData = _viewModel.Phases[1];
                    }), System.Windows.Threading.DispatcherPriority.Render);
                    Thread.Sleep(1000);
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        WaveformImagePhase.Add(new WaveformImage() { Image = CaptureWaveformImage(1), PhaseNo = 1 });
                    }), System.Windows.Threading.DispatcherPriority.Send);
                }
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    _viewModel.SelectedPhaseToPlotChartData = _viewModel.Phases[2];
                }), System.Windows.Threading.DispatcherPriority.Render);
                Thread.Sleep(1000);
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    WaveformImagePhase.Add(new WaveformImage() { Image = CaptureWaveformImage(2), PhaseNo = 2 });
                }), System.Windows.Threading.DispatcherPriority.Send);
            }

            // Switches to the current graph tab before the harmonic captures, for the same
            // rendering reason as the waveform tab.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                _view.EUTTabControl.SelectedItem = _view.TestEutParameter.CurrGraphTab;
                _view.TestEutParameter.CurrGraphTab.IsSelected = true;
            }), System.Windows.Threading.DispatcherPriority.Render);
            Thread.Sleep(1000);

            // Setting the spectrum phase before the harmonic graph phase in one call lets the
            // "SelectedHarmonicGraphPhase" branch, which needs a spectrum phase, draw the graph.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                _viewModel.SelectedSpectrumPhase = _viewModel.SpectrumPhases[0];
                _viewModel.SelectedHarmonicGraphPhase = _viewModel.CurrGraph_Phases[0];
            }), System.Windows.Threading.DispatcherPriority.Render);

            Thread.Sleep(1000);

            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                CurrGraphImagePhase.Add(new WaveformImage() { Image = CaptureCurrGraphImage(0), PhaseNo = 0 });
            }), System.Windows.Threading.DispatcherPriority.Send);

            if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.ThreePhase || PhaseMode.SinglePhaseLeftRight == DeviceContext.Instance.SteadyState.PhaseMode.Value)
            {
                if (PhaseMode.SinglePhaseLeftRight != DeviceContext.Instance.SteadyState.PhaseMode.Value)
                {
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        _viewModel.SelectedSpectrumPhase = _viewModel.SpectrumPhases[1];
                        _viewModel.SelectedHarmonicGraphPhase = _viewModel.CurrGraph_Phases[1];
                    }), System.Windows.Threading.DispatcherPriority.Render);

                    Thread.Sleep(1000);
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        CurrGraphImagePhase.Add(new WaveformImage() { Image = CaptureCurrGraphImage(1), PhaseNo = 1 });
                    }), System.Windows.Threading.DispatcherPriority.Send);
                }
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    _viewModel.SelectedSpectrumPhase = _viewModel.SpectrumPhases[2];
                    _viewModel.SelectedHarmonicGraphPhase = _viewModel.CurrGraph_Phases[2];
                }), System.Windows.Threading.DispatcherPriority.Render);

                Thread.Sleep(1000);

                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    CurrGraphImagePhase.Add(new WaveformImage() { Image = CaptureCurrGraphImage(2), PhaseNo = 2 });
                }), System.Windows.Threading.DispatcherPriority.Send);
            }

            // Puts the charts and spectrum back on the first phase that was acquired. With no
            // chart data, FirstOrDefault returns null and reading .Phase throws.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                _viewModel.SelectedPhaseToPlotChartData = _viewModel.Phases.FirstOrDefault(x => x.Value == _viewModel.PhaseSpecificChartData.FirstOrDefault().Phase);
                _viewModel.SelectedSpectrumPhase = _viewModel.SpectrumPhases.FirstOrDefault(x => x.Value == _viewModel.PhaseSpecificChartData.FirstOrDefault().Phase);
            }), System.Windows.Threading.DispatcherPriority.Render);
        }

        /// <summary>
        /// Builds the file name the same way SerializeAirbusABDA350 does, from the selected test
        /// frequency rounded to a whole number. For 399.6 it looks for a name ending in _400_Hz.xml
        /// under Reports in the current directory. A missing file shows an alert, and the busy flag
        /// is cleared in every case.
        /// </summary>
        private void OnMeasurmentFromFile(string commandParameter)
        {
            try
            {
                _viewModel.IsBusy = true;
                string filename = Environment.CurrentDirectory + "\\Reports\\MeaseData_AirbusABDA350_" + Math.Round(_viewModel.SelectedtestFrequency, 0).ToString(CultureInfo.InvariantCulture) + "_Hz.xml";
                if (System.IO.File.Exists(filename))
                {
                    FetachDataFromFile(filename);
                }
                else
                {
                    Telerik.Windows.Controls.RadWindow.Alert(new DialogParameters()
                    {
                        Content = "File Does Not Exist",
                        Owner = Application.Current.MainWindow
                    });
                }
            }
            catch (Exception e)
            {
                Logger.Log(e, e.Message);
            }
            finally
            {
                _viewModel.IsBusy = false;
            }
        }

        /// <summary>
        /// The work runs on a worker task. The busy and enable flags are reset as soon as the task
        /// starts, not when it ends.
        /// </summary>
        private void OnAcquireDataForAllFrequency(string commandParameter)
        {
            try
            {
                _viewModel.IsBusy = true;
                _viewModel.IsEnableButton = false;
                Task task = new Task(() =>
                {
                    AcquireDataAtAllFrequencies();
                });
                task.Start();
                _viewModel.IsEnableButton = true;
                _viewModel.IsBusy = false;
            }
            catch (Exception e)
            {
                _viewModel.IsEnableButton = true;
                _viewModel.IsBusy = false;
                Logger.Log(e, e.Message);
            }

        }
        /// <summary>
        /// In DC, one measurement update and the spectrum are enough. Otherwise the frequency list
        /// starts with 360 when the checked category's range reaches down to 360, then runs from
        /// 400 upward in steps of 50 up to the smaller of 800 and the range maximum. A 360–800
        /// range gives 360, 400, 450 … 800, ten frequencies; a 380–650 range gives 400 to 650, six
        /// frequencies. Each frequency is sent to the source and measured, which saves one XML file
        /// per frequency.
        /// </summary>
        private void AcquireDataAtAllFrequencies()
        {
            if (DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.DC)
            {
                UpdateMeasurement(DeviceContext.Instance.SteadyState.PhaseMode.Value);
                testStandardCommonController.DisplayCurrentSpectrum();
            }
            else
            {
                // SingleOrDefault returns null when no category is checked and throws when more
                // than one is checked.
                TestEquipmentCategory category = (TestEquipmentCategory)_viewModel.SelectedTestStandardRevision.EquipmentCategories.Where(x => x.IsChecked).SingleOrDefault();
                _viewModel.TestFrequencies.Clear();
                double maxFreq = 800;
                if (category.FrequencyRange.Min <= 360)
                {
                    _viewModel.TestFrequencies.Add(360);
                }
                if (category.FrequencyRange.Max >= 800)
                {
                    maxFreq = 800;
                }
                else
                {
                    maxFreq = Convert.ToDouble(category.FrequencyRange.Max, CultureInfo.InvariantCulture);
                }
                // i is an int compared with a double maximum, so a maximum of 625 ends the list at
                // 600.
                for (int i = 400; i <= maxFreq; i += 50)
                {
                    _viewModel.TestFrequencies.Add(i);
                }
                foreach (double freq in _viewModel.TestFrequencies)
                {
                    // Setting the selected frequency before each update makes every saved file
                    // carry that frequency in its name; the source is set to it first.
                    _viewModel.SelectedtestFrequency = freq;
                    _viewModel.Frequency = freq;
                    communicationService.Write("freq " + freq.ToString(CultureInfo.InvariantCulture));
                    UpdateMeasurement(DeviceContext.Instance.SteadyState.PhaseMode.Value);
                }
            }
        }

        /// <summary>
        ///  Store all measurement data in Viewmodel for serializing
        /// </summary>
        private void GetMeasurementData()
        {
            try
            {
                // Values are copied only outside DC; in DC the object keeps whatever it held
                // before. The arrays are indexed 0 for A, 1 for B and 2 for C, and the object is
                // created on first use.
                if (DeviceContext.Instance.SteadyState.VoltageMode.Value != VoltageMode.DC)
                {
                    if (_viewModel.TestStandardSoftwareMeasurementsData == null)
                    {
                        TestStandardSoftwareMeasurementsData testdata = new TestStandardSoftwareMeasurementsData();
                        _viewModel.TestStandardSoftwareMeasurementsData = testdata;
                    }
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

                    // The collections the view model holds are stored in the object, not copies of
                    // them.
                    _viewModel.TestStandardSoftwareMeasurementsData.WaveFormData = _viewModel.PhaseSpecificChartData;
                }
            }
            catch (Exception e)
            {
                Logger.Log(e, e.Message);
            }
        }

        /// <summary>
        /// Save Airbus Data in path given
        /// </summary>
        /// <param name="AirbusABDA350Soft"></param>
        private void SerializeAirbusABDA350(TestStandardSoftwareMeasurementsData AirbusABDA350Soft)
        {
            try
            {
                // The Reports folder sits under the process's current directory, not under the
                // application's base directory used for .test files, and is created when missing.
                string appPath = Environment.CurrentDirectory + "\\Reports\\";
                if (!System.IO.Directory.Exists(appPath))
                {
                    System.IO.Directory.CreateDirectory(appPath);
                }
                // The frequency is rounded to a whole number for the name, so 400 gives a name
                // ending in _400_Hz.xml. Math.Round rounds half to even, so 402.5 also maps to
                // 402. Errors are only logged.
                string filename = appPath + "MeaseData_AirbusABDA350_" + Math.Round(AirbusABDA350Soft.Frequency, 0).ToString(CultureInfo.InvariantCulture) + "_Hz.xml";
                ObjectXMLSerializer<TestStandardSoftwareMeasurementsData>.Save(AirbusABDA350Soft, filename);
            }
            catch (Exception ex)
            {
                string errmsg = "Unable to save Steady state settings!" + Environment.NewLine + Environment.NewLine + ex.Message;
                Logger.Log(ex, ex.Message);
            }
        }


        /// <summary>
        ///  Fetch measurement data from serialized file
        /// </summary>
        /// <param name="FileName"></param>
        private void FetachDataFromFile(string FileName)
        {
            try
            {
                // XmlSerializer reads the whole object. The scalar values per phase and the
                // harmonic data are then copied into the view model's arrays, index 0 for A
                // through 2 for C.
                XmlSerializer ser = new XmlSerializer(typeof(TestStandardSoftwareMeasurementsData));
                TextReader reader = new StreamReader(FileName);
                TestStandardSoftwareMeasurementsData data = (TestStandardSoftwareMeasurementsData)ser.Deserialize(reader);
                reader.Close();
                _viewModel.Frequency = data.Frequency;
                _viewModel.TotalVA = data.TotalVA;
                _viewModel.DistortionLimit = data.DistLimit;
                _viewModel.voltRMS[0] = data.PhaseA.VoltRMS;
                _viewModel.currRMS[0] = data.PhaseA.CurrRMS;
                _viewModel.appPower[0] = data.PhaseA.AppPower;
                _viewModel.inRushCurrent[0] = data.PhaseA.InRushCurrent;
                _viewModel.powerFactor[0] = data.PhaseA.PowerFactor;
                _viewModel.currentDistortion[0] = data.PhaseA.CurrentDistortion;
                _viewModel.voltageDistoration[0] = data.PhaseA.VoltageDistortion;

                _viewModel.voltRMS[1] = data.PhaseB.VoltRMS;
                _viewModel.currRMS[1] = data.PhaseB.CurrRMS;
                _viewModel.appPower[1] = data.PhaseB.AppPower;
                _viewModel.inRushCurrent[1] = data.PhaseB.InRushCurrent;
                _viewModel.powerFactor[1] = data.PhaseB.PowerFactor;
                _viewModel.currentDistortion[1] = data.PhaseB.CurrentDistortion;
                _viewModel.voltageDistoration[1] = data.PhaseB.VoltageDistortion;

                _viewModel.voltRMS[2] = data.PhaseC.VoltRMS;
                _viewModel.currRMS[2] = data.PhaseC.CurrRMS;
                _viewModel.appPower[2] = data.PhaseC.AppPower;
                _viewModel.inRushCurrent[2] = data.PhaseC.InRushCurrent;
                _viewModel.powerFactor[2] = data.PhaseC.PowerFactor;
                _viewModel.currentDistortion[2] = data.PhaseC.CurrentDistortion;
                _viewModel.voltageDistoration[2] = data.PhaseC.VoltageDistortion;

                _viewModel.CurrentHarmnicsData = data.CurrentHarmnicsData;
                _viewModel.VoltageHarmnicsData = data.VoltageHarmnicsData;
                // The EUT table is rebuilt at once, and the frequency list reloads on a worker
                // task.
                _viewModel.LoadEUTParametrs();
                Task task = new Task(() =>
                {
                    _viewModel.LoadFrequencies();
                });
                task.Start();
            }
            catch (Exception ex)
            {
                Logger.Log(ex, ex.Message);
            }
        }
        /// <summary>
        /// Works only on a live connection. For AC it first reads the source frequency into the
        /// steady state and the view model. It then fetches each measured phase, sums their
        /// apparent power into TotalVA, marks both limits n/a, rebuilds the EUT table, and stores
        /// and saves the data. Any exception thrown here is logged and ends the update, so nothing
        /// is saved.
        /// </summary>
        private void UpdateMeasurement(PhaseMode phMode)
        {
            double TVA = 0.0;
            short phaseCount = 0;
            try
            {
                if (PresentationEntities.DeviceContext.Instance.DeviceConnectionStatus.ConnectionStatus == DeviceConnectionStatusMode.Live)
                {
                    if (DeviceContext.Instance.SteadyState.VoltageMode.Value != VoltageMode.DC)
                    {
                        ReadOperationResult scpiResponse = communicationService.Read("freq?");
                      
                        PresentationEntities.DeviceContext.Instance.SteadyState.Frequency.CurrentValue = Double.Parse(scpiResponse.DeviceValue, CultureInfo.InvariantCulture);
                         _viewModel.Frequency = PresentationEntities.DeviceContext.Instance.SteadyState.Frequency.CurrentValue;
                    }
                    // Left/right single phase uses a count of 3 with a step of 2, so indices 0 and
                    // 2 (A and C) are read. Three phase reads 0, 1 and 2, and single phase reads
                    // only 0.
                    switch (phMode)
                    {
                        case PhaseMode.SinglePhase:
                            phaseCount = 1;
                            break;
                        case PhaseMode.SinglePhaseLeftRight:
                            phaseCount = 3;
                            break;
                        case PhaseMode.ThreePhase:
                            phaseCount = 3;
                            break;
                    }
                    int phaseIncrement = 1;
                    if (phMode == PhaseMode.SinglePhaseLeftRight)
                    {
                        phaseIncrement = 2;
                    }
                    for (int phCount = 0; phCount < phaseCount; phCount += phaseIncrement)
                    {

                        // A cancel returns before the total is set, so a partial update is neither
                        // shown as a total nor saved.
                        if (runTestTaskCancellationTokenSource.Token.IsCancellationRequested)
                        {
                            DeviceContext.Instance.IsDeviceBusy = false;
                            Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy");
                            }), System.Windows.Threading.DispatcherPriority.Render);
                            return;
                        }
                        FetchScalarMeasurements(phCount);
                        // appPower is already scaled by 1000 in FetchScalarMeasurements. For
                        // example, three phases at 1200, 1150 and 1180 give a TotalVA of 3530.
                        TVA += _viewModel.appPower[phCount];
                    }
                    _viewModel.TotalVA = TVA;
                    _viewModel.Limit1 = "n/a";
                    _viewModel.Limit2 = "n/a";
                    _viewModel.LoadEUTParametrs();
                    /// Get Measurement data and TestSchema
                    GetMeasurementData();
                    /// Serializing the Data
                    SerializeAirbusABDA350(_viewModel.TestStandardSoftwareMeasurementsData);
                }
            }
            catch (Exception ex)
            {
                Logger.Log(ex, ex.Message);
            }
        }
        /// <summary>
        /// Sets up array mode and phase-synchronised triggering as AcquireEUTData does, then
        /// measures voltage and current waveforms for each phase. Left/right skips phase B, three
        /// phase takes every phase whether checked or not, and single phase takes the first phase
        /// as A. It always reads from the device, and errors are logged.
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
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    _view.TestEutParameter.XAxis.MajorTickInterval = (int)(_viewModel.MeasTriggerOption.DataPoints / 10.0);
                }), System.Windows.Threading.DispatcherPriority.Send);

                if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.SinglePhaseLeftRight)
                {
                    DeviceContext.Instance.SteadyState.Phases.ToList().ForEach(phaseentity =>
                    {
                        if (phaseentity.Phase != Phase.B)
                        {
                            PhaseSpecificChartData phaseSpecificChartData = new PhaseSpecificChartData()
                            {
                                Phase = phaseentity.Phase
                            };
                            _viewModel.PhaseSpecificChartData.Add(phaseSpecificChartData);
                            testStandardCommonController.MeasureWaveformData(phaseentity.Phase, true, _viewModel.MeasTriggerOption, phaseSpecificChartData);
                            testStandardCommonController.MeasureWaveformData(phaseentity.Phase, false, _viewModel.MeasTriggerOption, phaseSpecificChartData);
                        }
                    });
                }
                else if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.ThreePhase)
                {
                    DeviceContext.Instance.SteadyState.Phases.ToList().ForEach(phaseentity =>
                    {
                        PhaseSpecificChartData phaseSpecificChartData = new PhaseSpecificChartData()
                        {
                            Phase = phaseentity.Phase
                        };
                        _viewModel.PhaseSpecificChartData.Add(phaseSpecificChartData);
                        testStandardCommonController.MeasureWaveformData(phaseentity.Phase, true, _viewModel.MeasTriggerOption, phaseSpecificChartData);
                        testStandardCommonController.MeasureWaveformData(phaseentity.Phase, false, _viewModel.MeasTriggerOption, phaseSpecificChartData);
                    });
                }
                else
                {
                    PhaseSpecificChartData phaseSpecificChartData = new PhaseSpecificChartData()
                    {
                        Phase = Phase.A
                    };
                    _viewModel.PhaseSpecificChartData.Add(phaseSpecificChartData);
                    testStandardCommonController.MeasureWaveformData(PresentationEntities.DeviceContext.Instance.SteadyState.Phases.FirstOrDefault().Phase, true, _viewModel.MeasTriggerOption, phaseSpecificChartData);
                    testStandardCommonController.MeasureWaveformData(PresentationEntities.DeviceContext.Instance.SteadyState.Phases.FirstOrDefault().Phase, false, _viewModel.MeasTriggerOption, phaseSpecificChartData);
                }
            }
            catch (Exception ex)
            {
                Logger.Log(ex, ex.Message);
            }


        }
        /// <summary>
        /// Reads one phase's scalar values; iphase is 0-based and selects output iphase + 1.
        /// Outside DC, the frequency is fetched only with phase 0. Each reply is parsed with
        /// invariant culture; a reply that does not parse throws, is logged, and leaves the rest of
        /// that phase's values as they were.
        /// </summary>
        private void FetchScalarMeasurements(int iphase)
        {
            try
            {
                if (iphase == 0 && PresentationEntities.DeviceContext.Instance.SteadyState.VoltageMode.Value != VoltageMode.DC)
                {
                    string freqCommand = "fetc:freq?";
                    ReadOperationResult scpiResponse = communicationService.Read(freqCommand);
                    _viewModel.Frequency = Double.Parse(scpiResponse.DeviceValue, CultureInfo.InvariantCulture);
                }

                string phasecmd = "inst:coup none;:inst:nsel " + (iphase + 1).ToString();
                communicationService.Write(phasecmd);

                string command1 = "";
                string command2 = "";
                string command3 = "";
                string command4 = "";
                string command5 = "";
                string command6 = "";
                string command7 = "";

                // The first query is a MEASure, which under SCPI starts a new acquisition. The
                // FETCh queries that follow read from that same acquisition, so the voltage query
                // comes first.
                if (PresentationEntities.DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.DC)
                {
                    command1 = "meas:volt:dc?";
                    var scpiResponse = communicationService.Read(command1);
                    _viewModel.voltRMS[iphase] = Double.Parse(scpiResponse.DeviceValue, CultureInfo.InvariantCulture);

                    command2 = "fetc:curr:dc?";
                    scpiResponse = communicationService.Read(command2);
                    _viewModel.currRMS[iphase] = Double.Parse(scpiResponse.DeviceValue, CultureInfo.InvariantCulture);

                    command3 = "fetc:pow:dc?";
                    scpiResponse = communicationService.Read(command3);
                    // The device reading is multiplied by 1000, so 0.85 is stored as 850.
                    _viewModel.appPower[iphase] = Double.Parse(scpiResponse.DeviceValue, CultureInfo.InvariantCulture)*1000;
                }
                else
                {
                    command1 = "meas:volt:ac?";
                    var scpiResponse = communicationService.Read(command1);
                    _viewModel.voltRMS[iphase] = Double.Parse(scpiResponse.DeviceValue, CultureInfo.InvariantCulture);

                    command2 = "fetc:curr:ac?";
                    scpiResponse = communicationService.Read(command2);
                    _viewModel.currRMS[iphase] = Double.Parse(scpiResponse.DeviceValue, CultureInfo.InvariantCulture);

                    command3 = "fetc:pow:ac:app?";
                    scpiResponse = communicationService.Read(command3);
                    _viewModel.appPower[iphase] = Double.Parse(scpiResponse.DeviceValue, CultureInfo.InvariantCulture)*1000;

                    command5 = "fetc:pow:ac:pfac?";
                    scpiResponse = communicationService.Read(command5);
                    _viewModel.powerFactor[iphase] = Double.Parse(scpiResponse.DeviceValue, CultureInfo.InvariantCulture);

                    // The distortion values are read only when the advanced options feature is
                    // enabled; otherwise the previous values stay.
                    if (PresentationEntities.DeviceContext.Instance.SteadyState.IsAdvOptFeatEnabled)
                    {
                        command6 = "fetc:curr:harm:thd?";
                        scpiResponse = communicationService.Read(command6);
                        _viewModel.currentDistortion[iphase] = Double.Parse(scpiResponse.DeviceValue, CultureInfo.InvariantCulture);

                        command7 = "fetc:volt:harm:thd?";
                        scpiResponse = communicationService.Read(command7);
                        _viewModel.voltageDistoration[iphase] = Double.Parse(scpiResponse.DeviceValue, CultureInfo.InvariantCulture);
                    }
                }
                // In both modes the peak current is read with a new MEASure and stored as the
                // phase's inrush value.
                command4 = "meas:curr:ampl:max?";
                var scpiResponse1 = communicationService.Read(command4);
                _viewModel.inRushCurrent[iphase] = Double.Parse(scpiResponse1.DeviceValue, CultureInfo.InvariantCulture);


            }
            catch (Exception ex)
            {
                Logger.Log(ex, ex.Message);
            }
        }

    }
}
