/*
 * Runs a power-source test screen: the constructor binds commands, grid events and messenger
 * messages to handlers, and loads revisions whose checked category and selected section fill a
 * step grid. A run is checked on the UI thread, then RunTest on a worker task writes each
 * transient step as list commands, waits out its dwell while a one-second timer highlights grid
 * rows, and returns the source to fixed mode. Acquisition reads waveforms, harmonics and per-phase
 * scalars into view model arrays indexed 0 to 2, captures panel images for the report and saves
 * the scalars as XML. Run, acquisition and trigger polling share one cancellation source, which
 * abort cancels before restoring steady state on its own task.
 */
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
using Microsoft.Win32;
using NorveRex.Controller;
using NorveRex.PresentationEntities;
using NorveRex.PresentationEntities.Enums;
using NorveRex.Views.TestStandards.DO160.Software.Report;
using NorveRex.Views.TestStandards.Entities;
using NorveRex.Views.TestStandards.MIL704.Software;
using NorveRex.Views.TestStandards.SubViews;
using PowerSeries.Common.Entities;
using PowerSeries.Communication.Contracts.Exceptions;
using PowerSeries.Core.Mvvm;
using PowerSeries.Core.Mvvm.Extensions;
using PowerSeries.Core.Mvvm.Helpers;
using PowerSeries.Core.Mvvm.Messanger;
using PowerSeries.Services;
using PowerSeries.UiPlugin.Core;
using Telerik.Reporting;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using Logger = PowerSeries.Common.Logging.Logger;
using SaveFileDialog = Microsoft.Win32.SaveFileDialog;
using VoltageMode = PowerSeries.Common.Enums.VoltageMode;
using TestStandardTriggerOptions = PowerSeries.Common.Enums.TestStandardTriggerOptions;
using TestExceutionOption = PowerSeries.Common.Enums.TestExceutionOption;

namespace NorveRex.Views.TestStandards.Core
{
    /// <summary>
    /// The body of the added software test screens (MIL-STD-704, MIL-STD-1399, Airbus ABD0100.1.8): runs the
    /// selected test sections of the chosen revision on the source, as the DO-160 controller does. Each screen's
    /// controller derives from it, keeps its own static view, view model and Instance, and passes what differs.
    /// </summary>
    public abstract class TestStandardSoftwareViewControllerBase : IViewController
    {
        /// <summary>
        /// The screen's user control. The constructor sets its DataContext to the view model, and
        /// the View property casts it to IView, so a view that does not implement IView fails there
        /// with an invalid cast.
        /// </summary>
        private readonly System.Windows.Controls.UserControl _view;
        /// <summary>
        /// Holds the section grid and the step grid (TestDataGrid). The selection handlers, the
        /// insert and delete commands and the run timer all read or move the step grid's current
        /// and selected rows.
        /// </summary>
        private readonly TestStandardTestSetupControl testSetupControl;
        private readonly TestStandardEutParameterControl testEutParameterControl;
        /// <summary>
        /// Its ReportViewer1 receives the report that ShowTestReport builds; nothing else in this
        /// class touches it.
        /// </summary>
        private readonly TestStandardReportControl testReportControl;
        /// <summary>
        /// AcquireEUTData selects this tab control and eutTab before capturing images, so the
        /// waveform and harmonic panels are on screen and laid out when they are rendered.
        /// </summary>
        private readonly RadTabControl eutTabControl;
        private readonly RadTabItem eutTab;
        /// <summary>
        /// A new timer is created by each RunTestCommandHandler call. RunTransient starts it after
        /// each step's init, and it is stopped per step, at the end of RunTest and in AbortTest.
        /// </summary>
        private System.Timers.Timer testTimer;
        private readonly TestStandardBaseViewModel _viewModel;
        /// <summary>
        /// Resolved from the Unity container by name. The status bar, output relay and FM status
        /// calls all go through it, from both the UI thread and worker tasks.
        /// </summary>
        private readonly ApplicationController controller;
        /// <summary>
        /// Filters the exported revisions in LoadExportedRevisions and forms part of every
        /// measurement XML file name, so two screens with the same name share those files.
        /// </summary>
        private readonly string testStandardName;
        private readonly string statusName;
        /// <summary>
        /// Subfolder of TestLibrary under the application base directory, used as the starting
        /// folder of both the load and save dialogs for .test files.
        /// </summary>
        private readonly string testLibraryFolder;
        private readonly string reportTestStandard;
        /// <summary>
        /// Added to the revision list before any exported revision; when no exported revision
        /// exists, the last entry here becomes the selected revision.
        /// </summary>
        private readonly TestStandardRevision[] builtInRevisions;
        private readonly DeviceCommunicationService communicationService;
        /// <summary>
        /// Replaced by a new report on each ShowTestReport call; the previous one is dropped along
        /// with its data source.
        /// </summary>
        private Do160TestReport testReport;
        /// <summary>
        /// Read and reset to false in RunTestCommandHandler, so a single No answer affects one run
        /// attempt only.
        /// </summary>
        private bool bDontSwitchOnRelay = false;

 
        /// <summary>
        /// Holds only the result of the latest Write; each command overwrites the previous result.
        /// </summary>
        SimpleOperationResult writeOperationResult = null;
        /// <summary>
        /// Built on the same view model, so grid column visibility, transient step building and
        /// estimated test time all work on the state this class also changes.
        /// </summary>
        private readonly TestStandardCommonController testStandardCommonController;
        /// <summary>
        /// Filled by AcquireEUTData with one image per captured phase, tagged with PhaseNo 0, 1 or
        /// 2. ShowTestReport finds images by that number, not by list position.
        /// </summary>
        private ObservableCollection<WaveformImage> WaveformImagePhase;
        /// <summary>
        /// Harmonic graph images, captured and looked up the same way as WaveformImagePhase.
        /// </summary>
        private ObservableCollection<WaveformImage> CurrGraphImagePhase;
        /// <summary>
        /// Stays false until the first view load with a live device. After that, every revision
        /// change downloads that revision's waveforms again.
        /// </summary>
        private bool bWaveformsLoaded = false;

        /// <summary>
        /// Set when the test list was edited and not saved; closing the tab then offers to save it.
        /// </summary>
        public bool bTestParametersEdited = false;

        /// <summary>
        /// Seconds that RunTransient sleeps after starting a step, taken from the step's dwell list
        /// and loop count.
        /// </summary>
        private double totalDwellTime;
        /// <summary>
        /// The step being run. The timer uses its StartStepNo as the step grid row to highlight
        /// when the section has more than one transient step.
        /// </summary>
        private TransientStepScpiCommand currentStep;
        /// <summary>
        /// Measures time spent in the current dwell entry. The timer compares it with dwellTimeList
        /// to move the highlight when a section has exactly one transient step.
        /// </summary>
        private Stopwatch stepTimeWatch;

        /// <summary>
        /// Dwell seconds of the current step, cleared at the start of each step and filled by
        /// PopulateDwellList. dwellIndex indexes it.
        /// </summary>
        private ObservableCollection<double> dwellTimeList;
        /// <summary>
        /// Supplies the default step rows for a section whose TestData is empty; see the
        /// TestSection branch of _viewModel_PropertyChanged.
        /// </summary>
        private PowerSeries.Common.IniFileProviderForMil704Do160AbdBoeing787Test testDataProvider = new PowerSeries.Common.IniFileProviderForMil704Do160AbdBoeing787Test();
       
        /// <summary>
        /// Starts at the step's StartStepNo and is advanced by the timer when a dwell entry has
        /// passed. The same value selects the highlighted step grid row.
        /// </summary>
        private int dwellIndex;

        /// <summary>
        /// Called once per screen, by the screen's private constructor: its view and view model, the view's
        /// parts, the standard's name as exported revisions name it (also in the measurement file names), its
        /// name in status texts, its folder under TestLibrary, its name in the report, and its built-in
        /// revisions. All handlers below are attached once, here.
        /// </summary>
        protected TestStandardSoftwareViewControllerBase(System.Windows.Controls.UserControl view, TestStandardTestSetupControl testSetupControl, TestStandardEutParameterControl testEutParameterControl,
            TestStandardReportControl testReportControl, RadTabControl eutTabControl, RadTabItem eutTab, TestStandardBaseViewModel viewModel,
            string testStandardName, string statusName, string testLibraryFolder, string reportTestStandard, params TestStandardRevision[] builtInRevisions)
        {
            // The as cast yields null rather than throwing if the registered object is not an
            // ApplicationController.
            controller = PresentationEntities.DeviceContext.Instance.UnityContainer.Resolve(typeof(ApplicationController), "ApplicationController") as ApplicationController;
            _view = view;
            this.testSetupControl = testSetupControl;
            this.testEutParameterControl = testEutParameterControl;
            this.testReportControl = testReportControl;
            this.eutTabControl = eutTabControl;
            this.eutTab = eutTab;
            _viewModel = viewModel;
            this.testStandardName = testStandardName;
            this.statusName = statusName;
            this.testLibraryFolder = testLibraryFolder;
            this.reportTestStandard = reportTestStandard;
            this.builtInRevisions = builtInRevisions;
            // A new, empty collection, so the Count check further down passes when the controller
            // is built and LoadRevisions runs.
            _viewModel.Revisions = new ObservableCollectionEx<TestStandardRevision>();
            _view.DataContext = _viewModel;
            // Points at the grid's own column collection, so visibility set by column name through
            // the view model, such as "IsTriggerPulseApplicable", changes the grid directly.
            _viewModel.TestDataGridColumns = testSetupControl.TestDataGrid.Columns;

            // Created after the columns are linked, since the common controller reaches the grid
            // columns through this view model.
            testStandardCommonController = new TestStandardCommonController(_viewModel);
            bTestParametersEdited = false;

            // Together with the SelectionChanging and Loaded handlers, this keeps
            // _viewModel.TestSection in step with the section grid and offers to save edits before
            // it moves.
            testSetupControl.testSectionGrid.SelectionChanged += testSectionGrid_SelectionChanged;
            testSetupControl.testSectionGrid.Loaded += testSectionGrid_Loaded;
            // Resolved by name like the application controller; every SCPI read and write in this
            // class goes through this one service.
            communicationService = PresentationEntities.DeviceContext.Instance.UnityContainer.Resolve(typeof(DeviceCommunicationService), "DeviceCommunicationService") as DeviceCommunicationService;
            // Each command forwards its string parameter, but the handlers it reaches do not use
            // it.
            _viewModel.RunTestCommand = new RelayCommand<string>((commandParamter) => RunTestCommandHandler(commandParamter));
            _viewModel.AbortTestCommand = new RelayCommand<string>((commandParamter) => AbortTestCommandHandler(commandParamter));
            _viewModel.ShowTestReportCommand = new RelayCommand<string>((commandParamter) => ShowTestReportCommandHandler(commandParamter));
            _viewModel.LoadTestCommand = new RelayCommand<string>((commandParamter) => LoadTestCommandHandler(commandParamter));
            _viewModel.SaveTestCommand = new RelayCommand<string>((commandParamter) => SaveTestCommandHandler(commandParamter));
            _viewModel.InsertAboveCommand = new RelayCommand<string>((commandParamter) => InsertAboveCommandHandler(commandParamter));
            _viewModel.InsertBelowCommand = new RelayCommand<string>((commandParamter) => InsertBelowCommandHandler(commandParamter));
            _viewModel.DeleteCommand = new RelayCommand<string>((commandParamter) => DeleteCommandHandler(commandParamter));

            testSetupControl.TestDataGrid.CellEditEnded += TestDataGrid_CellEditEnded;

            testSetupControl.testSectionGrid.SelectionChanging += testSectionGrid_SelectionChanging;
            // These three registrations keep the grid columns and category behaviour in line when
            // the steady-state voltage mode, phase mode or range mode is changed on another
            // screen.
            Messenger.Default.Register<SteadyStateVoltageModeMessage>(this, voltageModes_Selected);
            Messenger.Default.Register<PhaseModeMessage>(this, phaseModes_Selected);
            Messenger.Default.Register<SteadyStateVoltageRangeModeMessage>(this, voltageRangeModes_Selected);

            // Attached before LoadRevisions, so selecting the last revision there already runs the
            // SelectedTestStandardRevision branch: content is loaded and the first equipment
            // category is checked.
            _viewModel.PropertyChanged += _viewModel_PropertyChanged;
            if (_viewModel.Revisions.Count == 0)
            {
                LoadRevisions();
                // Attached only after the initial revisions are added, so the IsChecked set inside
                // LoadRevisions does not pass through Revisions_ItemPropertyChanged; LoadRevisions
                // sets the selection itself.
                _viewModel.Revisions.ItemPropertyChanged += Revisions_ItemPropertyChanged;
            }

          
            _viewModel.ShowBnCPhaseColumns.PropertyChanged += ShowBnCPhaseColumns_PropertyChanged;
            // Looks for font families under the resources folder of the application package; the
            // first one found, or null when there is none, becomes the digital font.
            var fontFamilies = System.Windows.Media.Fonts.GetFontFamilies(new Uri("pack://application:,,,/"), "./resources/");
            _viewModel.Digitalfont = fontFamilies.FirstOrDefault();
            _viewModel.TriggerOptions.ItemPropertyChanged += TriggerOptions_ItemPropertyChanged;
            // Loaded can fire more than once, for example each time the view is shown again, and
            // the handler re-applies the phase settings each time.
            _view.Loaded += _view_Loaded;
            _viewModel.ClearCommand = new RelayCommand<string>((commandParamter) => ClearInrushCurrent(commandParamter));
            // Update measurement, measurement from file, all-frequency acquisition and abort all
            // run through the shared runTestTaskCancellationTokenSource.
            _viewModel.UpdateMeasurmentCommand = new RelayCommand<string>((commandParameter) => OnUpdateMeasurement(commandParameter));
            _viewModel.MeasurementFromFileCommand = new RelayCommand<string>((commandParameter) => OnMeasurmentFromFile(commandParameter));
            _viewModel.AquireFrequencyCommand = new RelayCommand<string>((commandParameter) => OnAcquireDataForAllFrequency(commandParameter));

            _viewModel.AbortMeasurmentCommand = new RelayCommand<string>((commandParameter) => OnAbortMeasurment(commandParameter));

            // These start empty. RunTransient fills the stopwatch and dwell list and
            // AcquireEUTData fills the image lists; none are used before a run or acquisition.
            WaveformImagePhase = new ObservableCollection<WaveformImage>();
            CurrGraphImagePhase = new ObservableCollection<WaveformImage>();
            currentStep = new TransientStepScpiCommand();
            stepTimeWatch = new Stopwatch();
            dwellTimeList = new ObservableCollection<double>();

        }

        /// <summary>
        /// Replaced with a fresh source at each run or measurement start; a cancelled source cannot
        /// be reset, so reuse would end every later run immediately.
        /// </summary>
        CancellationTokenSource runTestTaskCancellationTokenSource = new CancellationTokenSource();
        /// <summary>
        /// Replaced on each abort so each abort task gets its own token.
        /// </summary>
        CancellationTokenSource abortTaskCancellationTokenSource = new CancellationTokenSource();
        /// <summary>
        /// Raised before the test section selection moves away, which is the last moment unsaved
        /// edits to the current section's step list can be offered for saving.
        /// </summary>
        private void testSectionGrid_SelectionChanging(object sender, SelectionChangingEventArgs e)
        {
           
            // Scrolls the current step row into view before the section changes.
            if (testSetupControl.TestDataGrid.SelectedItem != null)
            {
                testSetupControl.TestDataGrid.ScrollIntoView(testSetupControl.TestDataGrid.SelectedItem);
            }

            if (bTestParametersEdited)
            {
                PromptUserToSaveTestList();
          
            }
        }

    

        /// <summary>
        /// Asks whether to save edited step parameters; the answer arrives in
        /// OnTestSaveConfirmationWindowClosed, not on return from this method.
        /// </summary>
        public void PromptUserToSaveTestList()
        {
            // Yes is the OK button and No the Cancel button, so Yes gives a DialogResult of true
            // in OnTestSaveConfirmationWindowClosed.
            string sMessage = "You made changes to test parameters\nWould you like to save these changes?";
            Telerik.Windows.Controls.DialogParameters confirmParameters = new Telerik.Windows.Controls.DialogParameters
            {
                Content = sMessage,
                OkButtonContent = "Yes",
                CancelButtonContent = "No"
            };
            // A handler is attached to this dialog's own parameters, so each prompt reports to
            // exactly one Closed call.
            confirmParameters.Closed += OnTestSaveConfirmationWindowClosed;
            confirmParameters.Owner = Application.Current.MainWindow;
            RadWindow.Confirm(confirmParameters);

        }

        /// <summary>
        /// Marks the step list as edited only when a cell's text really changed; an edit that
        /// leaves the same text, or where either value is null, does not count.
        /// </summary>
        private void TestDataGrid_CellEditEnded(object sender, GridViewCellEditEndedEventArgs e)
        {
            if (e != null && e.NewData != null && e.OldData != null)
            {
                // Compares text, so values whose text matches count as unchanged; for example a
                // double 5 and 5.0 both give "5".
                if (e.NewData.ToString() != e.OldData.ToString())
                {
                    bTestParametersEdited = true;
                }
            }

        }
        /// <summary>
        /// Either answer clears the edited flag, so the user is asked at most once per batch of
        /// edits.
        /// </summary>
        private void OnTestSaveConfirmationWindowClosed(object sender, WindowClosedEventArgs e)
        {

            // GetValueOrDefault treats a dialog closed without a button, whose result is null, the
            // same as No.
            if (e.DialogResult.GetValueOrDefault())
            {
                // SaveTestCommandHandler opens a file dialog; even if the user cancels it, that
                // method clears the flag.
                SaveTestCommandHandler(null);
                bTestParametersEdited = false;
            }
            else
            {
                bTestParametersEdited = false;
            }
        }
        
        /// <summary>
        /// Applies the current steady-state voltage mode, range and phase mode to the screen, then
        /// for AC or external mode sends the selected test frequency to the source.
        /// </summary>
        public void Initialize()
        {
            // Voltage mode is applied before range mode, matching the order used by the messenger
            // handlers.
            testStandardCommonController.ChangeEquipmentCategoryBehaviourOnChangeOfVoltageMode(PresentationEntities.DeviceContext.Instance.SteadyState.VoltageMode);
            testStandardCommonController.ChangeEquipmentCategoryBehaviourOnChangeOfVoltageRangeMode(PresentationEntities.DeviceContext.Instance.SteadyState.VoltageRangeMode);
            testStandardCommonController.SetTestDataGridColumnsVisibility(PresentationEntities.DeviceContext.Instance.SteadyState.PhaseMode, PresentationEntities.DeviceContext.Instance.SteadyState.VoltageMode);

            // Checking the first trigger option runs TriggerOptions_ItemPropertyChanged, which
            // sets the trigger pulse column's visibility for that option.
            _viewModel.TriggerOptions.FirstOrDefault().IsChecked = true;

            // Any mode other than DC, which includes AC and external, gets a test frequency.
            if (PresentationEntities.DeviceContext.Instance.SteadyState.VoltageMode.Value !=
                VoltageMode.Dc)
            {
                // Fills the frequency list first, so SelectedtestFrequency is current when it is
                // sent.
                LoadFrequencies();
                // Invariant culture keeps a decimal point in the command, for example "freq
                // 400.5", whatever the PC's regional settings.
                writeOperationResult = communicationService.Write("freq " +_viewModel.SelectedtestFrequency.ToString(CultureInfo.InvariantCulture));
            }
        }
        /// <summary>
        /// A revision becomes the selected one when it is checked; unchecking does not clear the
        /// selection.
        /// </summary>
        void Revisions_ItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (sender is TestStandardRevision)
            {
                TestStandardRevision testStandardRevision = sender as TestStandardRevision;
                if (testStandardRevision.IsChecked)
                {
                    // Setting the selected revision runs the SelectedTestStandardRevision branch
                    // of _viewModel_PropertyChanged.
                    _viewModel.SelectedTestStandardRevision = testStandardRevision;
                }
            }
        }

        /// <summary>
        /// The trigger pulse column of the step grid is shown for every checked option except
        /// Disabled.
        /// </summary>
        void TriggerOptions_ItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (sender is OptionItem<TestStandardTriggerOptions>)
            {
                OptionItem<TestStandardTriggerOptions> triggerOptionItem = sender as OptionItem<TestStandardTriggerOptions>;
                if (triggerOptionItem.IsChecked)
                {
                    // An unchecked option changes nothing, so only the newly checked option sets
                    // the column.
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
        /// Runs each time the view is loaded. Phase checkboxes for the current graph follow the
        /// phase mode: Split enables A and C, Three enables all, anything else only A; phase A is
        /// always checked.
        /// </summary>
        void _view_Loaded(object sender, RoutedEventArgs e)
        {

            // Index 0, 1 and 2 of CurrGraph_Phases are phases A, B and C. Split uses A and C,
            // which also matches the phases RunTransient programs in Split mode.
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

            // The frequency display is shown only for AC and external modes; DC hides it.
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

            // Waveforms are downloaded once per controller, on the first load while the device is
            // live; later loads skip this step.
            if (PresentationEntities.DeviceContext.Instance.DeviceConnectionStatus.ConnectionStatus ==
                                            DeviceConnectionStatusMode.Live && !bWaveformsLoaded)
            {
                // Uses the selected revision's waveform list file, so a revision must already be
                // selected, as LoadRevisions does in the constructor.
                testStandardCommonController.DownloadWaveformsToDevice(_viewModel.SelectedTestStandardRevision.WaveformsListFileName);
                bWaveformsLoaded = true;
            }

        }
        /// <summary>
        /// Only the IsChecked property toggles visibility of the phase B and C columns.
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
        /// A phase mode change alters which grid columns apply and can alter equipment category
        /// behaviour for the current range mode, so both are refreshed.
        /// </summary>
        private void phaseModes_Selected(PhaseModeMessage message)
        {
            if (message != null)
            {
                testStandardCommonController.SetTestDataGridColumnsVisibility(message.PhaseMode, PresentationEntities.DeviceContext.Instance.SteadyState.VoltageMode);
                testStandardCommonController.ChangeEquipmentCategoryBehaviourOnChangeOfVoltageRangeMode(PresentationEntities.DeviceContext.Instance.SteadyState.VoltageRangeMode);
            }
        }

        private void voltageRangeModes_Selected(SteadyStateVoltageRangeModeMessage message)
        {
            if (message != null)
            {
                testStandardCommonController.ChangeEquipmentCategoryBehaviourOnChangeOfVoltageRangeMode(message.VoltageRangeMode);

            }
        }

        /// <summary>
        /// Central reaction to view model property changes; each branch handles one property name.
        /// </summary>
        void _viewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {

            if (e.PropertyName == "SelectedTestStandardRevision")
            {
                if (_viewModel.SelectedTestStandardRevision != null)
                {

                    // Content is loaded on first selection only; a revision already loaded keeps
                    // its categories and any edits.
                    if (_viewModel.SelectedTestStandardRevision.EquipmentCategories.Count == 0)
                    {
                        _viewModel.SelectedTestStandardRevision.LoadTestStandardContent();
                    }
                    // Subscribes to this revision's categories so that checking one sets
                    // _viewModel.EquipmentCategory through
                    // EquipmentCategories_ItemPropertyChanged.
                    _viewModel.SelectedTestStandardRevision.EquipmentCategories.ItemPropertyChanged += EquipmentCategories_ItemPropertyChanged;

                    // Checking the first category selects it through that handler; the loop below
                    // then unchecks the rest, leaving exactly one checked, which
                    // AcquireDataAtAllFrequencies relies on with SingleOrDefault.
                    _viewModel.SelectedTestStandardRevision.EquipmentCategories[0].IsChecked = true;
                    _viewModel.SelectedTestStandardRevision.EquipmentCategories.Where(x => x != _viewModel.SelectedTestStandardRevision.EquipmentCategories[0]).ToList().ForEach(x =>
                    {
                        x.IsChecked = false;
                    });
                    // The new revision's categories get the behaviour of the current voltage mode
                    // and then of the current range mode.
                    testStandardCommonController.ChangeEquipmentCategoryBehaviourOnChangeOfVoltageMode(PresentationEntities.DeviceContext.Instance.SteadyState.VoltageMode);
                    testStandardCommonController.ChangeEquipmentCategoryBehaviourOnChangeOfVoltageRangeMode(PresentationEntities.DeviceContext.Instance.SteadyState.VoltageRangeMode);

                    // Re-downloads only once a first download has happened, so nothing is sent
                    // before the device has been live on a view load.
                    if (bWaveformsLoaded)
                    {
                        testStandardCommonController.DownloadWaveformsToDevice(_viewModel.SelectedTestStandardRevision.WaveformsListFileName);
                    }
                }

            }
            else if (e.PropertyName == "TestSection")
            {
                if (_viewModel.TestSection != null)
                {
                    // Default rows are read only for an empty section, so rows the user edited or
                    // loaded from a file are kept.
                    if (_viewModel.TestSection.TestData.Count == 0)
                    {
                        ObservableCollection<Mil704Do160AbdBoeing787TestDataSchema> testDataList = testDataProvider.GetTestDataByTest(_viewModel.TestSection);
                        if (testDataList != null)
                        {
                            if (testDataList.Count > 0)
                            {
                                testDataList.ToList().ForEach(x =>
                                {
                                    _viewModel.TestSection.TestData.Add(x);
                                });
                                // Transient steps are built only if the section has none yet;
                                // existing steps are reused.
                                if (_viewModel.TestSection.TransientSteps.Count == 0)
                                {
                                    _viewModel.TestSection.TransientSteps =
                                        testStandardCommonController.GetTransientSteps();
                                }

                            }
                        }
                        // The estimate is recomputed whether or not defaults were added, so an
                        // empty section still gets a value.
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
                // Invoke runs the change on the UI thread, whether this property was set there or
                // from a worker.
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    // The chart data of the selected phase replaces the displayed charts; with no
                    // match the previous charts stay.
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
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    // Needs a selected spectrum phase and harmonic data too; otherwise the
                    // harmonic graph is left as it is.
                    if (_viewModel.SelectedSpectrumPhase != null && _viewModel.CurrentHarmnicsData != null && _viewModel.CurrentHarmnicsData.Count > 0)
                    {
                        var currentHarmonicsdata =
                        _viewModel.CurrentHarmnicsData.FirstOrDefault(
                            x => x.Phase == _viewModel.SelectedHarmonicGraphPhase.Value);

                        if (currentHarmonicsdata != null)
                        {
                            // The phase's harmonic values are passed as an array to the common
                            // controller, which draws the graph.
                            testStandardCommonController.HarmonicGraphData(currentHarmonicsdata.Data.ToArray());

                        }
                    }

                });
            }
            else if (e.PropertyName == "SelectedTestData")
            {
                List<TransientStepScpiCommand> transientSteps = new List<TransientStepScpiCommand>();

                // The checked execution option decides whether the estimate covers the whole
                // section or only the selected row.
                var exttionType = _viewModel.TestExceutionOptions.FirstOrDefault(x => x.IsChecked);

                if (exttionType.Value == TestExceutionOption.EntireTestSection)
                {
                    transientSteps = testStandardCommonController.GetTransientSteps();
                }
                else if(_viewModel.SelectedTestData!=null)
                {
                    // With no selected row and a single-step option the list stays empty, so the
                    // estimate is for no steps.
                    transientSteps = testStandardCommonController.GetSingleTransientStep();
                }

                if (_viewModel.TestSection != null)
                {
                    // The steps replace the section's list, so a run started now uses the same
                    // steps this estimate is based on.
                    _viewModel.TestSection.TransientSteps = transientSteps;
                }
                // Computed on the thread that raised the change; only the assignment is marshalled
                // to the UI thread.
                var testime = testStandardCommonController.CalculateEstimatedTestTime(transientSteps);
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    _viewModel.EstimatedTestTime = testime;
                });
                
            }

        }

        /// <summary>
        /// A voltage mode change reapplies category behaviour for both the new mode and the current
        /// range mode, in that order.
        /// </summary>
        private void voltageModes_Selected(SteadyStateVoltageModeMessage message)
        {
            if (message != null)
            {

                // The new voltage mode is applied before the current range mode, as in Initialize.
                testStandardCommonController.ChangeEquipmentCategoryBehaviourOnChangeOfVoltageMode(message.VoltageMode);
                testStandardCommonController.ChangeEquipmentCategoryBehaviourOnChangeOfVoltageRangeMode(PresentationEntities.DeviceContext.Instance.SteadyState.VoltageRangeMode);
            }
        }

        /// <summary>
        /// Keeps _viewModel.EquipmentCategory pointing at the checked category; unchecking leaves
        /// the previous value.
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
        /// Selecting a section enables Run only if it has step data, and selects the first step row
        /// when the step grid has items.
        /// </summary>
        private void testSectionGrid_SelectionChanged(object sender, Telerik.Windows.Controls.SelectionChangeEventArgs e)
        {
            // The sender is the section grid; the handler expects it to be a GridViewDataControl.
            var gridview = sender as GridViewDataControl;

            var item = gridview.SelectedItem;
            if (item != null)
            {

                // The as cast yields null for any item that is not a section schema.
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
                // Selecting the first step row also raises the SelectedTestData change, which
                // recomputes the estimate.
                if (testSetupControl.TestDataGrid.Items.Count > 0)
                {
                    testSetupControl.TestDataGrid.SelectedItem = testSetupControl.TestDataGrid.Items[0];
                }
            }
        }

        /// <summary>
        /// On first load the first section is selected when none is, which also fires
        /// SelectionChanged. First throws if the section list is empty.
        /// </summary>
        private void testSectionGrid_Loaded(object sender, RoutedEventArgs e)
        {

            var gridview = sender as GridViewDataControl;

            if (gridview != null)
            {
                // Only a section grid bound to an ObservableCollection of section schemas gets a
                // default selection.
                var items = gridview.ItemsSource as ObservableCollection<Mil704Do160AbdBoeing787TestSchema>;
                if (items != null)
                {
                    if (gridview.SelectedItem == null)
                    {
                        // Setting SelectedItem raises SelectionChanged, which sets
                        // _viewModel.TestSection and the Run button state.
                        gridview.SelectedItem = items.First();
                    }
                    if (testSetupControl.TestDataGrid.Items.Count > 0)
                    {
                        testSetupControl.TestDataGrid.SelectedItem = testSetupControl.TestDataGrid.Items[0];
                    }
                }

            }
        }

        /// <summary>
        /// Raised once per second on a thread-pool thread by System.Timers.Timer, so all grid and
        /// view model access is marshalled to the UI thread.
        /// </summary>
        void testTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Application.Current is null while the application shuts down; the timer is stopped
            // so it does not keep firing.
            if (Application.Current == null)
            {
                testTimer.Stop();
                return;
            }

            Application.Current.Dispatcher.Invoke(
                  () =>
                  {

                      // One second is added per tick, so TestTimeElapsed counts seconds since the
                      // step's timer started.
                      _viewModel.TestTimeElapsed = _viewModel.TestTimeElapsed + 1;
                      
                      // With several transient steps, the highlighted row is the first row of the
                      // step now running.
                      if (_viewModel.TestSection.TransientSteps.Count > 1)
                      {
                          testSetupControl.TestDataGrid.SelectedItem = testSetupControl.TestDataGrid.Items[currentStep.StartStepNo];
                      }
                      else if (_viewModel.TestSection.TransientSteps.Count == 1)
                      {
                          // With one transient step, the highlight follows its dwell entries one
                          // by one until the list is used up.
                          if (dwellIndex < dwellTimeList.Count())
                          {
                              // Compares the stopwatch's whole-second part with the dwell value.
                              // For a dwell list 1,2 the index moves from 0 to 1 on the first tick
                              // after 1 s, and the stopwatch restarts for the next entry.
                              if (stepTimeWatch.Elapsed.Seconds >= dwellTimeList[dwellIndex])
                              {
                                  dwellIndex = dwellIndex + 1;
                                  stepTimeWatch.Stop();
                                  stepTimeWatch.Restart();
                              }
                              else
                              {
                                  // The grid row with the same index as the dwell entry is
                                  // highlighted while that entry lasts.
                                  if (testSetupControl.TestDataGrid.Items[dwellIndex] != null)
                                  {
                                      testSetupControl.TestDataGrid.SelectedItem =
                                          testSetupControl.TestDataGrid.Items[dwellIndex];
                                  }
                              }
                          }
                        
                      }

                  });

        }

        /// <summary>
        /// Yes closes the output relay on the UI thread; No sets bDontSwitchOnRelay, which is read
        /// in RunTestCommandHandler.
        /// </summary>
        private void OnConfirmationWindowClosed(object sender, WindowClosedEventArgs e)
        {

            if (e.DialogResult.GetValueOrDefault())
            {

                Application.Current.Dispatcher.Invoke(() =>
                {
                    // The relay switch is marshalled to the UI thread, as the Closed event may be
                    // raised elsewhere.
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
        /// Cancels the running test first so its loops stop, then runs the device abort sequence on
        /// its own task so the UI thread is not blocked by instrument writes.
        /// </summary>
        private void AbortTestCommandHandler(string commandParamter)
        {
           // Cancelling first makes RunTest, RunTransient, acquisition and the trigger polling
           // loops leave at their next check.
           runTestTaskCancellationTokenSource.Cancel();
            // A new source for each abort; the previous abort task keeps its own token.
            abortTaskCancellationTokenSource = new CancellationTokenSource();
            Task abortTask = new Task(() => AbortTest(), abortTaskCancellationTokenSource.Token);
            abortTask.Start();
            // The status bar reports the abort as soon as the task starts; if a device write
            // fails, AbortTest later posts a failure message.
            controller.NotifyToStatusBar(statusName + " Test aborted");
        }
        /// <summary>
        /// Validates the selection, asks about the output relay when it is open, then starts
        /// RunTest on a worker task with a fresh cancellation source and a one-second timer.
        /// </summary>
        private void RunTestCommandHandler(string commandParamter)
        {
            try
            {
                // The checked execution option; single-step options need a selected step row as
                // well as a section.
                var executionOption = _viewModel.TestExceutionOptions.FirstOrDefault(x => x.IsChecked);
            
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

                // Expands and shows the step grid so the timer's row highlighting is visible
                // during the run.
                _viewModel.IsTestDataExpanded = true;
                testSetupControl.TestDataGrid.BringIntoView();

                // Queries the output state; if the read fails, the run goes ahead without the
                // relay question.
                var reslt = communicationService.Read("outp?");
                if (reslt.IsOperationSuccessful)
                {
                    // A reply of "0", ignoring line feeds, or the exact text 0,"No error" is taken
                    // as an open relay.
                    if (reslt.DeviceValue.Replace("\n", string.Empty) == "0" || reslt.DeviceValue == "0,\"No error\"")
                    {

                        string sMessage = "Output relay is not closed. Running this test" +
                                          System.Environment.NewLine + "will cause the output relay to close and power will" +
                                          System.Environment.NewLine + "be applied to the EUT. Do you wish to continue?";
                        var confirmParameters = new DialogParameters();

                        // Sources without a sync button count as synced; with one, the device is
                        // queried and only "SYNCED" passes.
                        var isSynced = !PresentationEntities.DeviceContext.Instance.SteadyState.IsSyncButtonVisible;

                        if (PresentationEntities.DeviceContext.Instance.SteadyState.IsSyncButtonVisible)
                        {
                            isSynced = communicationService.Read("SOUR:SYNC:STAT?").DeviceValue == "SYNCED";
                        }
                        // An unsynced device stops the run here, before the relay question or any
                        // device writes.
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
                        // The answer is handled in OnConfirmationWindowClosed, which either closes
                        // the relay or sets bDontSwitchOnRelay.
                        confirmParameters.Closed += OnConfirmationWindowClosed;
                        confirmParameters.Owner = Application.Current.MainWindow;
                        RadWindow.Confirm(confirmParameters);

                        if (bDontSwitchOnRelay)
                        {
                            bDontSwitchOnRelay = false;
                            return;
                        }

                    }
                }

                // A fresh source, since the one used by an earlier abort or run may already be
                // cancelled.
                runTestTaskCancellationTokenSource = new CancellationTokenSource();
                // IsTestRunning is set on the UI thread before the task exists, so the running
                // state shows at once.
                System.Windows.Application.Current.Dispatcher.Invoke(() => _viewModel.IsTestRunning = true);
                _viewModel.TestStatusText = "Please Wait..";
                // Created with the token; if the source were cancelled before Start, the task
                // would not run RunTest.
                Task runTestsThread = new Task(RunTest, runTestTaskCancellationTokenSource.Token);
                _viewModel.TestTimeElapsed = 0;
                // Created but not started here; RunTransient starts it once each step has been
                // sent and initiated.
                testTimer = new System.Timers.Timer();
                testTimer.Interval = 1000d;
                testTimer.Elapsed += testTimer_Elapsed;
                runTestsThread.Start();
            }
            catch (TaskCanceledException)
            {
                // Catches a cancellation thrown inside this handler; exceptions inside the task
                // are not caught here.
                controller.NotifyToStatusBar(statusName + " Test Cancelled");
            }

        }
        /// <summary>
        /// Loads a step list from a .test file into the current section, replacing its rows. Each
        /// line is one step with 16 comma-separated fields in the order written by
        /// SaveTestCommandHandler.
        /// </summary>
        private void LoadTestCommandHandler(string commandparameter)
        {
            try
            {
                OpenFileDialog openfileSaveDlg = new OpenFileDialog();
                openfileSaveDlg.DefaultExt = ".test";
                openfileSaveDlg.Filter = "Test file (*.test)|*.test";
                openfileSaveDlg.FilterIndex = 1;
                // The TestLibrary folder is resolved under the application's base directory, not
                // the working directory.
                string strInitialDir = AppDomain.CurrentDomain.BaseDirectory + @"TestLibrary\" + testLibraryFolder;
                openfileSaveDlg.InitialDirectory = Path.GetFullPath(strInitialDir);
                var res = openfileSaveDlg.ShowDialog();
                if (res.GetValueOrDefault() == true)
                {
                    string sTestFileName = openfileSaveDlg.FileName;

                    try
                    {
                        // Rows are cleared before parsing, so a line that fails to parse stops the
                        // load with the rows read so far kept and the error shown on the status
                        // bar.
                        _viewModel.TestSection.TestData.Clear();
                        var doc = File.ReadLines(sTestFileName);
                        int iRowCnt = doc.Count();
                        int iColCnt = 16;
                        string[] strCell = new string[16];
                        for (int i = 0; i < iRowCnt; i++)
                        {

                            // Backslashes are removed before splitting on commas. A line such as
                            // 400,MAX,115,MAX,sin,115,MAX,sin,115,MAX,sin,1,0,0,1,Comment gives
                            // the 16 fields in save order.
                            string[] strRow = doc.Skip(i).First().Replace("\\", "").Split(',');
                            var testDataItem = new Mil704Do160AbdBoeing787TestDataSchema();

                            // An empty first field gives -1, which SaveTestCommandHandler writes
                            // back as an empty field, so a step without a frequency survives a
                            // save and reload.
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
                            // Only the text "1" turns the trigger pulse on; any other value,
                            // including an empty field, turns it off.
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
        /// Writes the current section's steps to a .test file, one line per step with 16
        /// comma-separated fields: frequency, frequency slew, then voltage, slew and function for
        /// A, B and C, dwell, repeat, link, trigger flag (0 or 1) and comment.
        /// </summary>
        private void SaveTestCommandHandler(string commandparameter)
        {
            try
            {
                SaveFileDialog saveFileDlg = new SaveFileDialog();
                saveFileDlg.DefaultExt = ".test";
                saveFileDlg.Filter = "Test file (*.test)|*.test";
                string strInitialDir = AppDomain.CurrentDomain.BaseDirectory + @"TestLibrary\" + testLibraryFolder;
                saveFileDlg.InitialDirectory = Path.GetFullPath(strInitialDir);
                var res = saveFileDlg.ShowDialog();
                if (res.GetValueOrDefault() == true)
                {
                    string sFileName = saveFileDlg.FileName;
                    // The file is created if it is missing or deleted if it exists, so the appends
                    // below always start from an empty file.
                    if (!File.Exists(sFileName))
                    {
                        File.Create(sFileName).Close();
                    }
                    else
                    {
                        File.Delete(sFileName);
                    }
                    FileInfo fileinfo = new FileInfo(sFileName);
                    // One line per step, in grid order, so LoadTestCommandHandler restores the
                    // same order.
                    foreach (var testData in _viewModel.TestSection.TestData)
                    {

                        string[] strings = new string[16];
                        StringBuilder builder = new StringBuilder();

                        // A negative frequency is written as an empty field; see the matching rule
                        // when loading.
                        strings[0] = (testData.Frequency < 0 ? string.Empty : (testData.Frequency.ToString(CultureInfo.InvariantCulture)));
                        strings[1] = (testData.FrequencySlew.ToString(CultureInfo.InvariantCulture));
                        strings[2] = (testData.VoltageA.ToString(CultureInfo.InvariantCulture));
                        strings[3] = (testData.VoltageSlewA.ToString(CultureInfo.InvariantCulture));
                        // Null functions are written as empty fields rather than throwing.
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
                        // The trigger flag is stored as 0 or 1, which loading turns back into
                        // false or true.
                        strings[14] = (!testData.IsTriggerPulseApplicable ? Convert.ToString(0, CultureInfo.InvariantCulture) : Convert.ToString(1, CultureInfo.InvariantCulture));
                        strings[15] = (testData.Comment.ToString(CultureInfo.InvariantCulture));

                        // Fields are joined with commas and no trailing comma; a default step
                        // gives ",MAX,0,MAX,sin,0,MAX,sin,0,MAX,sin,0,0,0,0,Comment" if its
                        // numbers are all zero and its frequency is negative.
                        for (int j = 0; j < strings.Length; j++)
                        {
                            builder.Append(strings[j]);
                            if (j < strings.Length - 1)
                            {
                                builder.Append(",");
                            }
                        }

                        // AppendAllText opens and closes the file for each line and creates it if
                        // it is missing.
                        File.AppendAllText(sFileName, builder + Environment.NewLine);
                    }

                }
                // Cleared even when the dialog is cancelled, so a cancelled save also counts as
                // answered.
                bTestParametersEdited = false;
            }
            catch (Exception ex)
            {
                Logger.Log(ex, ex.Message);
            }
        }
        /// <summary>
        /// Inserts a new step with default settings (MAX slews, sine functions) above the row of
        /// the current cell, or at the top when there is no current row or it is the first row.
        /// </summary>
        private void InsertAboveCommandHandler(string commandparameter)
        {

            // Defaults shared with InsertBelowCommandHandler: MAX slews, sin functions and the
            // comment text "Comment".
            var newItem = new Mil704Do160AbdBoeing787TestDataSchema();
            newItem.FrequencySlew = "MAX";
            newItem.VoltageSlewA = "MAX";
            newItem.VoltageSlewB = "MAX";
            newItem.VoltageSlewC = "MAX";
            newItem.FunctionA = "sin";
            newItem.FunctionB = "sin";
            newItem.FunctionC = "sin";
            newItem.Comment = "Comment";

            // With no current cell at all nothing is inserted, unlike a current cell with no row,
            // which inserts at the top.
            if (testSetupControl.TestDataGrid.CurrentCellInfo != null)
            {
                if (testSetupControl.TestDataGrid.CurrentCellInfo.Item != null)
                {
                    // IndexOf gives -1 for a row not in this section. For a current row at index 3
                    // the new step takes index 3 and the old row moves to 4.
                    int indextoInsert = _viewModel.TestSection.TestData.IndexOf((testSetupControl.TestDataGrid.CurrentCellInfo.Item as Mil704Do160AbdBoeing787TestDataSchema));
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
        /// Inserts a new default step after the row of the current cell; a row not found in the
        /// list inserts at the top.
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

            if (testSetupControl.TestDataGrid.CurrentCellInfo != null)
            {
                if (testSetupControl.TestDataGrid.CurrentCellInfo.Item != null)
                {
                    // For a current row at index 3 the new step goes to index 4; a row not found
                    // (-1) inserts at the top.
                    int indextoInsert = _viewModel.TestSection.TestData.IndexOf((testSetupControl.TestDataGrid.CurrentCellInfo.Item as Mil704Do160AbdBoeing787TestDataSchema));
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
        /// Removes the step row holding the current cell of the step grid, if that row belongs to
        /// the current section.
        /// </summary>
        private void DeleteCommandHandler(string commandparameter)
        {
            // As with the insert commands, no current cell means no change.
            if (testSetupControl.TestDataGrid.CurrentCellInfo != null)
            {
                if (testSetupControl.TestDataGrid.CurrentCellInfo.Item != null)
                {
                    if (
                  _viewModel.TestSection.TestData.Contains(testSetupControl.TestDataGrid.CurrentCellInfo.Item as Mil704Do160AbdBoeing787TestDataSchema))
                        _viewModel.TestSection.TestData.Remove(testSetupControl.TestDataGrid.CurrentCellInfo.Item as Mil704Do160AbdBoeing787TestDataSchema);
                }
            }
           
        }
        private void OnAbortMeasurment(string commandparameter)
        {
            try
            {
                // Measurement abort uses the same path as test abort, so it also cancels a running
                // test.
                AbortTestCommandHandler(commandparameter);

            }
            catch (Exception ex)
            {
                Logger.Log(ex, ex.Message);
            }
        }

        /// <summary>
        /// Resets the three inrush values and rebuilds the EUT parameter list from the cleared
        /// arrays.
        /// </summary>
        private void ClearInrushCurrent(string commandParamter)
        {
            try
            {
                // A new zeroed array of three values, one per phase, replaces the old inrush
                // values before the rows are rebuilt.
                _viewModel.inRushCurrent = new double[3];
                _viewModel.EUTParametersCollections.Clear();
                LoadEUTParametrs();
            }
            catch (Exception ex)
            {
                Logger.Log(ex, ex.Message);
            }
        }
        /// <summary>
        /// Starts an EUT measurement on a worker task with a fresh cancellation source. The busy
        /// flags are cleared right after Start, so they do not track the task; the task itself
        /// clears IsDeviceBusy in its finally block.
        /// </summary>
        private void OnUpdateMeasurement(string commandParameter)
        {
            try
            {
                // A fresh source, so an abort issued before this point does not stop the new
                // measurement at once.
                runTestTaskCancellationTokenSource = new CancellationTokenSource();
                _viewModel.IsBusy = true;
                _viewModel.IsEnableButton = false;
                // Marks the device busy before the task starts; AcquireEUTData sets it again and
                // clears it in its finally block.
                DeviceContext.Instance.IsDeviceBusy = true;
                // Render priority lets the status text and busy indicator update before the task
                // is started.
                Application.Current.Dispatcher.Invoke(() =>
                {

                    controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy");
                    _viewModel.TestStatusText = "Updating Measurements";

                }, System.Windows.Threading.DispatcherPriority.Render);

                // Started without a token; cancellation is seen only through the shared source
                // checked inside AcquireEUTData.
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
        /// Stops the transient list on the source and restores fixed-mode steady-state voltage,
        /// frequency and function, then resets list and trigger-output settings and the UI running
        /// state.
        /// </summary>
        private void AbortTest()
        {
            try
            {
                string cmd = string.Empty;

                bool isAdvOptFeat = false;
                // "abort" is sent first, so the running list stops before the steady-state values
                // are written back.
                writeOperationResult = communicationService.Write("abort");
                isAdvOptFeat = DeviceContext.Instance.SteadyState.IsAdvOptFeatEnabled;

                if (DeviceContext.Instance.SteadyState.VoltageMode.Value != VoltageMode.Dc)
                {
                    // For Three and Split, coupling is turned off and each phase is selected with
                    // inst:nsel and written on its own.
                    if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PowerSeries.Common.Enums.PhaseMode.Three ||
                     DeviceContext.Instance.SteadyState.PhaseMode.Value == PowerSeries.Common.Enums.PhaseMode.Split)
                    {
                        if (isAdvOptFeat)
                        {
                            // With the advanced option each phase also gets its sine function
                            // back; without it, the slew mode is fixed instead.
                            cmd = "inst:coup none;:inst:nsel 1;:volt:mode fix;:volt:ac " + DeviceContext.Instance.SteadyState.Phases[0].Voltage.ToString(CultureInfo.InvariantCulture) + ";:func sin";
                            writeOperationResult = communicationService.Write(cmd);

                            // Split skips phase 2, so only phases 1 and 3 are restored, as
                            // RunTransient programs them.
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
                        // Single phase writes phase A's voltage without selecting a phase; the
                        // function is reset only with the advanced option.
                        cmd = "volt:mode fix;:volt:slew:mode fix;:volt:ac " + DeviceContext.Instance.SteadyState.Phases[0].Voltage.ToString(CultureInfo.InvariantCulture);
                        writeOperationResult = communicationService.Write(cmd);
                        if (isAdvOptFeat)
                        {
                            cmd = "func sin";
                            writeOperationResult = communicationService.Write(cmd);
                        }

                    }
                    // Frequency, frequency slew and phase modes are fixed and the frequency is set
                    // back to the steady-state value, for every AC or external run.
                    cmd = "freq:mode fix;:freq:slew:mode fix;:phase:mode fix;:freq " + DeviceContext.Instance.SteadyState.Frequency.CurrentValue.ToString(CultureInfo.InvariantCulture);

                    writeOperationResult = communicationService.Write(cmd);

                }
                else
                {
                    // DC restores only the voltage values, following the same phase pattern as AC:
                    // 1, 2 and 3 for Three, 1 and 3 for Split, 1 otherwise.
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

                // Function mode is fixed only when the advanced option is on, matching the
                // function commands above.
                if (DeviceContext.Instance.SteadyState.IsAdvOptFeatEnabled)
                {
                    writeOperationResult = communicationService.Write("func:mode fix");
                }

                // List mode and the trigger output mode and source are set to the values shown,
                // whatever the run used.
                writeOperationResult = communicationService.Write("LIST:MODE EOT");
                writeOperationResult = communicationService.Write("OUTP:TTLT:MODE FSTR");

                writeOperationResult = communicationService.Write("outp:ttlt:sour bot");
                // The timer exists only after a run has been started, so abort before any run
                // skips this.
                if (testTimer != null)
                {
                    testTimer.Stop();
                }
                testStandardCommonController.ReturnToSteadyStateSettings();

                // The busy flag is cleared on this task; only the notification and running state
                // go through the UI thread.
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
                controller.NotifyToStatusBar(statusName + " Test abort failed: " + ex.Message);
            }
            finally

            {
                // Runs after success or failure, so the FM status is restarted and Run is enabled
                // after any abort.
                controller.SetFMStatusToRestart();
                System.Windows.Application.Current.Dispatcher.Invoke(() => _viewModel.IsRunBtnEnable = true);

            }
        }

        /// <summary>
        /// Worker-task body of a test run: suspends status polling, programs the transient list and
        /// trigger, runs the steps once or repeatedly, returns the source to fixed mode and then
        /// collects EUT measurements.
        /// </summary>
        private void RunTest()
        {
            try
            {
                CancellationToken cancellationToken;
                // The device is marked busy and Run disabled before the suspend and the 500 ms
                // pause.
                DeviceContext.Instance.IsDeviceBusy = true;
                _viewModel.IsRunBtnEnable = false;
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy");
                });
                controller.SetFMStatusToSuspended();
                Thread.Sleep(500);
                var response = string.Empty;
                // A cancel raised during the pause returns before any device write; the finally
                // block still enables Run.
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

                // The same step choice as the SelectedTestData branch of
                // _viewModel_PropertyChanged, repeated here so the run uses the current option and
                // row.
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

                // The estimate shown is updated to match the exact steps being run.
                var testime = testStandardCommonController.CalculateEstimatedTestTime(transientSteps);

                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    _viewModel.EstimatedTestTime = testime;
                });

                writeOperationResult = communicationService.Write("meas:array:mode asc");
                // Waits for the trigger system to report idle before programming the list; an
                // abort here throws OperationCanceledException.
                AbortAndWaitTillTriggerStateGetsIdle(runTestTaskCancellationTokenSource.Token);
                testStandardCommonController.ProgramTransientListmode();

                var triggerOptions = testStandardCommonController.GetSelectedTriggerOption();
               // No retrigger and no automatic return to steady state; ProgramSourceToFixedMode
               // below does the return after the steps.
               var transientOptions = new PresentationEntities.TransientListItem.TransientOptions
               {
                   TriggerOption = triggerOptions,
                   IsRetrigger = false,
                   IsReturnToSteadyState = false
               };
                testStandardCommonController.ProgramSourceTrigger(transientOptions);

                // Repeat mode reruns the transient until cancelled; the throw turns cancellation
                // into OperationCanceledException, caught below.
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

                // Reached only when the steps end without cancellation; the timer is stopped
                // before the source goes back to fixed mode.
                _viewModel.TestStatusText = "Test is completed";
                testTimer.Stop();
                testStandardCommonController.ProgramSourceToFixedMode();
                // With auto acquire, full EUT acquisition runs; otherwise only distortion limits,
                // harmonics, the spectrum and frequencies are read.
                if (_viewModel.AutoAcquireEutData.IsChecked)
                {
                    AcquireEUTData();
                }
                else
                {
                    testStandardCommonController.LoadDistortionLimits();
                    testStandardCommonController.GetHormonicsFromDevice();
                    testStandardCommonController.DisplayCurrentSpectrum();
                    LoadFrequencies();
                }

                // A cancel during acquisition throws here and ends in the catch, which also clears
                // busy and restarts the FM status.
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
                DeviceContext.Instance.IsDeviceBusy = false;
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy");
                });
                controller.SetFMStatusToRestart();
                controller.NotifyToStatusBar("Test Cancelled");
            }
            finally
            {
                // Runs in every case, so Run is enabled again after completion, cancellation or
                // any other exception.
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    _viewModel.IsRunBtnEnable = true;
                });
            }
           
        }

        /// <summary>
        /// The controller's type name.
        /// </summary>
        public string Name
        {
            get { return GetType().Name; }
        }

        /// <summary>
        /// The view this controller fills and drives.
        /// </summary>
        public IView View
        {
            // Throws an invalid cast exception if the control does not implement IView.
            get { return (IView)_view; }
        }

        /// <summary>
        /// The view model of the view.
        /// </summary>
        public IViewModel ViewModel
        {
            get { return _viewModel; }
        }

        /// <summary>
        /// Init and Run are part of IViewController and do nothing here; setup happens in the
        /// constructors.
        /// </summary>
        public void Init(ref IView view, ref IViewModel viewModel)
        {
        }

        public void Run()
        {
        }

        /// <summary>
        /// The screen's measurements, saved to and read from Reports\MeaseData_&lt;standard&gt;_&lt;frequency&gt;_Hz.xml.
        /// </summary>
        protected abstract TestStandardSoftwareMeasurementsData MeasurementsData { get; set; }

        /// <summary>
        /// Fills the screen's test frequency list.
        /// </summary>
        protected abstract void LoadFrequencies();

        /// <summary>
        /// Rebuilds the screen's EUT parameter rows from the measured values.
        /// </summary>
        protected abstract void LoadEUTParametrs();

        /// <summary>
        /// Builds the Telerik report from the selected category, section, user data and captured
        /// waveform and harmonic images, and shows it in the report viewer. Nothing happens without
        /// an equipment category.
        /// </summary>
        private void ShowTestReport()
        {
            if (_viewModel.EquipmentCategory != null)
            {

                // Count is never negative, so any equipment category builds a report.
                if (_viewModel.EquipmentCategory.TestData.Count >= 0)
                {
                    testReport = new Do160TestReport();
                    // Portrait orientation for each new report.
                    testReport.PageSettings.Landscape = false;
                    var dataSource = new ObjectDataSource();

                    // Graph lists are emptied before refilling, so images from an earlier report
                    // are not repeated.
                    _viewModel.TestReportDataSource.WaveformData.Clear();
                    _viewModel.TestReportDataSource.HarmonicData.Clear();
                    _viewModel.TestReportDataSource.TestSections = _viewModel.EquipmentCategory.TestData;
                    _viewModel.TestReportDataSource.PhaseSpecificCurrentSpectrum = _viewModel.PhaseSpecificCurrentSpectrum;
                    _viewModel.TestReportDataSource.EUTParametersCollections = _viewModel.EUTParametersCollections;
                    if (_viewModel.TestSection != null)
                    {
                        // Without a section the step data of the previous report stays in the data
                        // source.
                        _viewModel.TestReportDataSource.TestData = _viewModel.TestSection.TestData;

                    }
                    _viewModel.TestReportDataSource.SelectedTestSection = _viewModel.TestSection;
                    // The report name uses the revision's standard name, while the TestStandard
                    // field uses the name passed to the constructor.
                    _viewModel.TestReportDataSource.TestReportMetadata.ReportName = "Test Report " + _viewModel.SelectedTestStandardRevision.TestStandard.TestStandardName;
                    _viewModel.TestReportDataSource.TestReportMetadata.TestStandard = reportTestStandard;
                    _viewModel.TestReportDataSource.TestReportMetadata.ReportTitle = "Power Group: " + _viewModel.EquipmentCategory.CategoryName;
                    // Falls back to a fixed text when there is no device info.
                    _viewModel.TestReportDataSource.TestReportMetadata.ApplicationVersion = DeviceContext.Instance.DeviceInfo != null ? DeviceContext.Instance.DeviceInfo.Manufacturer : "GarviZo Virtual Panels";
                    _viewModel.TestReportDataSource.TestReportMetadata.EquipmentCategory = _viewModel.EquipmentCategory.CategoryName;
                    _viewModel.TestReportDataSource.TestReportMetadata.TestRevision = _viewModel.SelectedTestStandardRevision.RevisionName;

                    // Concatenating with an empty string gives DeviceInfo's text, or an empty
                    // string when it is null.
                    _viewModel.TestReportDataSource.TestReportMetadata.DeviceModel = (DeviceContext.Instance.DeviceInfo)+"";

                    if (_viewModel.TestSection != null)
                    {
                        // Section name and subject are joined with a comma.
                        _viewModel.TestReportDataSource.TestReportMetadata.SectionName = _viewModel.TestSection.SectionName + "," + _viewModel.TestSection.Subject;
                    }
                    
                    _viewModel.TestReportDataSource.UserData = _viewModel.UserData;

                    _viewModel.TestReportDataSource.UserData.Voltage =
                        DeviceContext.Instance.SteadyState.Voltage.CurrentValue;
                    _viewModel.TestReportDataSource.UserData.Frequency =
                        DeviceContext.Instance.SteadyState.Frequency.CurrentValue;
                    _viewModel.TestReportDataSource.EUTObservations = _viewModel.EUTObservations;

                    // Graphs are added only outside DC mode; a DC report has none.
                    if (DeviceContext.Instance.SteadyState.VoltageMode.Value != VoltageMode.Dc)
                    {
                        if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PowerSeries.Common.Enums.PhaseMode.Three || DeviceContext.Instance.SteadyState.PhaseMode.Value == PowerSeries.Common.Enums.PhaseMode.Split)
                        {
                            // phaseNo counts every phase, checked or not, so it matches the
                            // PhaseNo of 0, 1 or 2 given to images in AcquireEUTData.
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
                            // Single phase uses the image with PhaseNo 0 under the title "Phase
                            // A".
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

                    // A list with the single data source object, so the report's fields are read
                    // from its properties.
                    dataSource.DataSource = new List<TestReportDataSource> { _viewModel.TestReportDataSource };
                    testReport.DataSource = dataSource;

                    // InstanceReportSource hands the built report object to the viewer.
                    var instanceReportSource = new InstanceReportSource();
                    instanceReportSource.ReportDocument = testReport;

                    testReportControl.ReportViewer1.ReportSource = instanceReportSource;

                    testReportControl.ReportViewer1.RefreshReport();
                }

            }
        }

        /// <summary>
        /// Selects the harmonic graph phase, refreshes the panel and renders it to an image. Height
        /// gets 40 extra pixels over the panel's actual height.
        /// </summary>
        private System.Drawing.Image CaptureCurrGraphImage(int phaseNo)
        {
            // Checking the phase switches the harmonic graph before it is rendered.
            _viewModel.CurrGraph_Phases[phaseNo].IsChecked = true;
            int width;
            // Height is read before the refresh; the extra 40 pixels add to the panel's current
            // height.
            var height = ((int)testEutParameterControl.CurrGraphPanel.ActualHeight) + 40;
            testEutParameterControl.CurrGraphPanel.Refresh();
            if ((testEutParameterControl.CurrGraphPanel.RenderSize.Width == 0) ||
                (testEutParameterControl.CurrGraphPanel.RenderSize.Width == Double.NaN))
            {
                // A width of zero, as for a panel not yet laid out, falls back to 1600 pixels.
                width = 1600;
            }
            else
            {
                width = (int)(testEutParameterControl.CurrGraphPanel.RenderSize.Width + 0);
            }
            return testStandardCommonController.GetWaveFormImage(testEutParameterControl.CurrGraphPanel, width, height);
        }

        /// <summary>
        /// Same capture for the waveform panel with 60 extra pixels of height; selecting the phase
        /// triggers the chart data swap in _viewModel_PropertyChanged.
        /// </summary>
        private System.Drawing.Image CaptureWaveformImage(int phaseNo)
        {

            // Setting the phase runs the chart swap in _viewModel_PropertyChanged; here the height
            // is read after the refresh.
            _viewModel.SelectedPhaseToPlotChartData = _viewModel.Phases[phaseNo];
            testEutParameterControl.WaveFormPanel.Refresh();
            int width;
            var height = ((int)testEutParameterControl.WaveFormPanel.ActualHeight) + 60;
            if ((testEutParameterControl.WaveFormPanel.RenderSize.Width == 0) ||
                (testEutParameterControl.WaveFormPanel.RenderSize.Width == Double.NaN))
            {
                width = 1600;
            }
            else
            {
                width = (int)(testEutParameterControl.WaveFormPanel.RenderSize.Width + 0);
            }

            return testStandardCommonController.GetWaveFormImage(testEutParameterControl.WaveFormPanel, width, height);

        }
        

        /// <summary>
        /// Adds the built-in revisions, then the exported revisions of this standard, and selects the last one added.
        /// </summary>
        private void LoadRevisions()
        {
            // Runs on the UI thread because Revisions is bound to the view.
            Application.Current.Dispatcher.Invoke(() =>
            {
                foreach (TestStandardRevision revision in builtInRevisions)
                {
                    _viewModel.Revisions.Add(revision);
                }
                LoadExportedRevisions();
                // The last revision added is selected: the last exported one if any exist,
                // otherwise the last built-in one.
                _viewModel.SelectedTestStandardRevision = _viewModel.Revisions.LastOrDefault();
                _viewModel.SelectedTestStandardRevision.IsChecked = true;
            });

        }
        private void LoadExportedRevisions()
        {
            try
            {
                // Only exported revisions whose standard name equals testStandardName are added.
                var revsnCollection = DeviceContext.Instance.ExportedComponentProvider.TestRevisions.Where(x => x.TestStandard.TestStandardName == testStandardName);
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
        /// Programs and runs each transient step of the current section in order: list counts,
        /// frequency, per-phase voltages, dwell and trigger pulses, then init and wait for the
        /// dwell total.
        /// </summary>
        private void RunTransient()
        {
          
            // Ends the step run at once if an abort came before it; in repeat mode this is checked
            // each pass.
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

            // Steady-state settings are saved before any list is programmed; AbortTest later calls
            // ReturnToSteadyStateSettings.
            testStandardCommonController.SaveSteadyStateSettings();
           

            // Waits for idle before the first step is programmed, so a list still running is not
            // rewritten.
            AbortAndWaitTillTriggerStateGetsIdle(runTestTaskCancellationTokenSource.Token);

            foreach (var itemTransientSteps in _viewModel.TestSection.TransientSteps)
            {
                // Timer and stopwatch are stopped while a step is programmed, so the row highlight
                // does not advance during the writes.
                stepTimeWatch.Stop();
                testTimer.Stop();
                currentStep = itemTransientSteps;

                // The dwell list is rebuilt for each step, and dwellIndex starts at the step's
                // first row.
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

                // Builder text ends with a comma that is trimmed; ";:" joins two SCPI commands in
                // one write and returns to the root level.
                string listcount = itemTransientSteps.LoopCountBuilder.ToString().TrimEnd(',') + ";:" + itemTransientSteps.RepeatCountBuilder.ToString().TrimEnd(',');
                string frequency = itemTransientSteps.FrequencyBuilder.ToString().TrimEnd(',') + ";:" + itemTransientSteps.FrequencySlewBuilder.ToString().TrimEnd(',');
                string voltage1 = string.Empty;
                string voltage2 = string.Empty;
                string dwelltime = itemTransientSteps.DwellTimeBuilder.ToString().TrimEnd(',');
                string triggerPulse = string.Empty;

                var triggerOption = _viewModel.TriggerOptions.FirstOrDefault(x => x.IsChecked);

                // Disabled sends "list:ttlt 0", Enabled sends the step's trigger list, and any
                // other option leaves an empty string, which is still written.
                if (triggerOption != null && triggerOption.Value == TestStandardTriggerOptions.Disabled)
                {
                    
                    triggerPulse = "list:ttlt 0";
                }
                else if (triggerOption != null && triggerOption.Value == TestStandardTriggerOptions.Enabled)
                {
                   triggerPulse = itemTransientSteps.TriggerListBuilder.ToString().TrimEnd(',');
                }
                // List counts are written first; frequency follows only outside DC.
                writeOperationResult = communicationService.Write(listcount);
                if (DeviceContext.Instance.SteadyState.VoltageMode.Value != VoltageMode.Dc)
                {
                    writeOperationResult = communicationService.Write(frequency);
                }
                // Coupling is turned off so each inst:nsel addresses one phase on its own.
                if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PowerSeries.Common.Enums.PhaseMode.Three || DeviceContext.Instance.SteadyState.PhaseMode.Value == PowerSeries.Common.Enums.PhaseMode.Split)
                {
                    string cmd = "inst:coup none";
                    writeOperationResult = communicationService.Write(cmd);
                    // Split steps by 2, so phases 1 and 3 are programmed; Three programs 1, 2 and
                    // 3.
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
                            // The function text is also trimmed of spaces before the trailing
                            // comma is removed.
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
                        // Function lists are sent only outside DC, as for the frequency list.
                        if (DeviceContext.Instance.SteadyState.VoltageMode.Value != VoltageMode.Dc)
                        {
                            writeOperationResult = communicationService.Write(voltage2);
                        }
                        // Dwell and trigger lists are written for each selected phase, after its
                        // voltage.
                        writeOperationResult = communicationService.Write(dwelltime);
                        writeOperationResult = communicationService.Write(triggerPulse);

                    }

                }
                else
                {
                    string phase = "inst:coup none;:inst:nsel 1";
                    voltage1 = itemTransientSteps.VoltABuilder.ToString().TrimEnd(',') + ";:" +
                               itemTransientSteps.VoltASlewBuilder.ToString().TrimEnd(',');
                    voltage2 = itemTransientSteps.VoltAFunctionBuilder.ToString().Trim().TrimEnd(',');
                    // Single phase writes phase A's lists without a phase selection command.
                    writeOperationResult = communicationService.Write(voltage1);
                    if (DeviceContext.Instance.SteadyState.VoltageMode.Value != VoltageMode.Dc)
                    {
                        writeOperationResult = communicationService.Write(voltage2);
                    }
                    writeOperationResult = communicationService.Write(dwelltime);
                    writeOperationResult = communicationService.Write(triggerPulse);
                }

                // The same dwell and count texts feed both the timer's dwell list and the total
                // wait.
                PopulateDwellList(dwelltime.ToString().TrimEnd(','), itemTransientSteps.LoopCountBuilder.ToString().TrimEnd(','));
                totalDwellTime = CalculateTotalDwellTime(dwelltime.ToString().TrimEnd(','), itemTransientSteps.LoopCountBuilder.ToString().TrimEnd(','));
                // The previous list must be idle before ":init" starts this step.
                WaitTillTriggerStateGetsIdle(runTestTaskCancellationTokenSource.Token);
                writeOperationResult = communicationService.Write(":init");
                // Timer and stopwatch start right after init, so highlighting follows the running
                // list.
                testTimer.Start();
                stepTimeWatch.Start();
                System.Windows.Application.Current.Dispatcher.Invoke(() => _viewModel.TestStatusText = "Test is in progress");
                // Convert.ToInt32 rounds half to even: a total of 3.5 s sleeps 4 s and 2.5 s
                // sleeps 2 s.
                Thread.Sleep(Convert.ToInt32(totalDwellTime) * 1000);
                // After the sleep, polling continues until the list finishes, in case it runs
                // longer than the computed dwell.
                WaitTillTriggerStateGetsIdle(runTestTaskCancellationTokenSource.Token);

            }
            // A final idle wait after the last step, before RunTest returns the source to fixed
            // mode.
            AbortAndWaitTillTriggerStateGetsIdle(runTestTaskCancellationTokenSource.Token);
        }

        /// <summary>
        /// Parses "list:dwell a,b,c" into the dwell list used by the timer; the loop count is
        /// parsed but not used here.
        /// </summary>
        private void PopulateDwellList(string dwellList, string loopCount)
        {
            // Upper-casing lets the prefix be removed whatever its case; "list:dwell 1,2,0.5"
            // gives "1,2,0.5".
            dwellList = dwellList.ToUpper().Replace("LIST:DWELL ", "");
            var count = double.Parse(loopCount.ToUpper().Replace("LIST:COUNT ", ""));
            var items = dwellList.Split(',');

            for (var i = 0; i < items.Length; i++)
            {
                // Invariant culture reads "0.5" as one half on any regional setting.
                dwellTimeList.Add(double.Parse(items[i], CultureInfo.InvariantCulture));
            }
        }
        /// <summary>
        /// Returns the sum of dwell values times the list count; for "list:dwell 1,2,0.5" and
        /// "list:count 2" that is 3.5 × 2 = 7 seconds.
        /// </summary>
        private double CalculateTotalDwellTime(string dwellList, string loopCount)
        {
            double dwellTotal = 0.0;
            dwellList = dwellList.ToUpper().Replace("LIST:DWELL ", "");
            {
                double count = 0.0;
                // The count is read the same way, with its prefix removed; "list:count 2" gives 2.
                count = double.Parse(loopCount.ToUpper().Replace("LIST:COUNT ", ""));
                var items = dwellList.Split(',');
                for (var i = 0; i < items.Length; i++)
                {
                    dwellTotal = dwellTotal + double.Parse(items[i], CultureInfo.InvariantCulture);
                }
                // An empty or malformed entry throws a format exception, which ends the step run.
                return dwellTotal * count;
            }
        }

        /// <summary>
        /// Polls "trig:stat?" every 500 ms until the source reports idle. A failed read keeps the
        /// previous state, so the starting value "idle" ends the loop after one failed first read.
        /// </summary>
        private void WaitTillTriggerStateGetsIdle(CancellationToken token)
        {
            string operationstate = "idle";
            do
            {
                // Sleeps before each read, so even an idle source costs at least 500 ms.
                Thread.Sleep(500);
                // All calls in this class pass this same source's token, so the throw and the loop
                // test check one source.
                runTestTaskCancellationTokenSource.Token.ThrowIfCancellationRequested();
                var result = (communicationService.Read("trig:stat?"));
                if (result.IsOperationSuccessful)
                {
                    operationstate = result.DeviceValue;
                }
            } while (operationstate.ToLowerInvariant() != "idle" && !token.IsCancellationRequested);
        }

        /// <summary>
        /// Same idle polling without a delay, for a quick state check.
        /// </summary>
        private void AbortAndWaitTillTriggerStateGetsIdle(CancellationToken token)
        {
            string operationstate = "idle";
            do
            {
                // Without the sleep, reads follow one another back to back until idle or cancel.
                runTestTaskCancellationTokenSource.Token.ThrowIfCancellationRequested();
                var result = (communicationService.Read("trig:stat?"));
                if (result.IsOperationSuccessful)
                {
                    operationstate = result.DeviceValue;
                }
            } while (operationstate.ToLowerInvariant() != "idle" && !token.IsCancellationRequested);
        }
        /// <summary>
        /// Measures voltage and current waveforms per active phase (simulated when not live),
        /// harmonics and scalar values, then captures graph images for the report. Each stage
        /// checks for cancel.
        /// </summary>
        private void AcquireEUTData()
        {
            try
            {
                // Busy is set again here because this runs after a test as well as from the
                // measurement button.
                DeviceContext.Instance.IsDeviceBusy = true;
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy");
                }, System.Windows.Threading.DispatcherPriority.Render);

                System.Threading.Thread.Sleep(100);

                // Send priority clears the charts before the next step, so old data is not shown
                // with new data.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    _viewModel.ChartVoltData.Clear();
                    _viewModel.ChartCurrentData.Clear();

                    _viewModel.PhaseSpecificChartData.Clear();

                }, System.Windows.Threading.DispatcherPriority.Send);
                // Each cancel check returns early; the finally block still clears the busy flag.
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

               
                // The acquisition trigger is set to sync on phase at phase 0 before any waveform
                // is fetched.
                communicationService.Write("trig:sync:sour phase");

                communicationService.Write("trig:sync:phas 0");
                communicationService.Write("trig:acq:sour sync");
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    // Ten major ticks across the data points; for 1024 points the interval is 102.
                    testEutParameterControl.XAxis.MajorTickInterval = (int)(_viewModel.MeasTriggerOption.DataPoints / 10);
                }, System.Windows.Threading.DispatcherPriority.Send);

                if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PowerSeries.Common.Enums.PhaseMode.Three || DeviceContext.Instance.SteadyState.PhaseMode.Value == PowerSeries.Common.Enums.PhaseMode.Split)
                {
                    // Only checked phases are measured and get chart data.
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
                                // This return leaves only the lambda, so ForEach moves on to the
                                // next phase, which checks again.
                                return;
                            }
                            _viewModel.TestStatusText = string.Format("Fetching Phase {0} {1} waveform data", phaseentity.Phase.ToString(), "Voltage");
                            var phaseSpecificChartData = new PhaseSpecificChartData { Phase = phaseentity.Phase };
                            // Chart data is added to the view model before it is filled, so the
                            // phase exists even if the fetch fails.
                            _viewModel.PhaseSpecificChartData.Add(phaseSpecificChartData);
                            // Live devices are measured; otherwise a simulated waveform fills the
                            // same chart data.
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
                    // Labelled phase A, while the live fetch uses the first steady-state phase.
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

                // Limits, harmonics and spectrum are read before the scalar measurements.
                testStandardCommonController.LoadDistortionLimits();

                testStandardCommonController.GetHormonicsFromDevice();
                testStandardCommonController.DisplayCurrentSpectrum();

                _viewModel.TestStatusText = "Fetching Measurement data";

                LoadFrequencies();
                if (runTestTaskCancellationTokenSource.Token.IsCancellationRequested)
                {
                    DeviceContext.Instance.IsDeviceBusy = false;
                    System.Windows.Application.Current.Dispatcher.Invoke(() =>
                    {
                        controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy");
                    }, System.Windows.Threading.DispatcherPriority.Render);
                    return;
                }

                // Reads scalars per phase and saves them to XML; it does nothing unless the device
                // is live.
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
                // Old images are removed before new ones are captured.
                WaveformImagePhase.Clear();
                CurrGraphImagePhase.Clear();

                // The EUT and waveform tabs are selected so the panels are rendered before
                // capture.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    eutTab.IsSelected = true;
                    eutTabControl.SelectedItem = testEutParameterControl.WaveformTab;
                    testEutParameterControl.WaveformTab.IsSelected = true;
                }, System.Windows.Threading.DispatcherPriority.Render);
                
                Application.Current.Dispatcher.Invoke(() =>
                {
                    // Selecting phase A swaps the chart data, and the sleep gives the chart a
                    // second to redraw before capture.
                    _viewModel.SelectedPhaseToPlotChartData = _viewModel.Phases[0];
                }, System.Windows.Threading.DispatcherPriority.Render);

                System.Threading.Thread.Sleep(1000);
                Application.Current.Dispatcher.Invoke(() =>
                {
                    // Send priority captures ahead of other queued UI work.
                    WaveformImagePhase.Add(new WaveformImage { Image = CaptureWaveformImage(0), PhaseNo = 0 });
                }, System.Windows.Threading.DispatcherPriority.Send);

                // Phase B is captured only for Three; phase C for both Three and Split.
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

                    // Switches to the harmonic graph tab, with a one-second pause, before harmonic
                    // captures.
                    Application.Current.Dispatcher.Invoke(() =>
                        {
                            eutTabControl.SelectedItem = testEutParameterControl.CurrGraphTab;
                            testEutParameterControl.CurrGraphTab.IsSelected = true;
                        }, System.Windows.Threading.DispatcherPriority.Render);
                    System.Threading.Thread.Sleep(1000);

                  Application.Current.Dispatcher.Invoke(() =>
                    {
                        // Spectrum and harmonic graph phases are set together; the harmonic
                        // handler needs a spectrum phase selected.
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
                Application.Current.Dispatcher.Invoke(() =>
                {
                    // Selections go back to the first measured phase, so the screen shows the data
                    // that was measured.
                    _viewModel.SelectedPhaseToPlotChartData = _viewModel.Phases.FirstOrDefault(x => x.Value == _viewModel.PhaseSpecificChartData.FirstOrDefault().Phase);
                    _viewModel.SelectedSpectrumPhase = _viewModel.SpectrumPhases.FirstOrDefault(x => x.Value == _viewModel.PhaseSpecificChartData.FirstOrDefault().Phase);
                }, System.Windows.Threading.DispatcherPriority.Render);
            }
            catch (Exception ex)
            {

            }
            finally
            {
                // Runs on every exit, including the early cancel returns and caught exceptions, so
                // the device is released.
                DeviceContext.Instance.IsDeviceBusy = false;
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy");
                }, System.Windows.Threading.DispatcherPriority.Send);
            }
        }

        /// <summary>
        /// Loads saved measurements for the selected test frequency, from a name such as
        /// Reports\MeaseData_MIL704_400_Hz.xml for 400.2 Hz (MIL704 being the standard's name).
        /// </summary>
        private void OnMeasurmentFromFile(string commandParameter)
        {

            try
            {
                _viewModel.IsBusy = true;
                // Built from the working directory, like SerializeMeasurementsData, not from the
                // application base directory.
                var saveFile = Environment.CurrentDirectory + "\\" + "Reports" + "\\MeaseData_" + testStandardName + "_" +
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

                    // A missing file only shows an alert; the current values stay as they are.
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
        /// Starts measurement at all frequencies on a worker task; busy flags are cleared as soon
        /// as it starts.
        /// </summary>
        private void OnAcquireDataForAllFrequency(string commandParameter)
        {
            try
            {
                _viewModel.IsBusy = true;
                _viewModel.IsEnableButton = false;
                // Started without a token; the measurements inside check the shared run source.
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
            // DC has no frequency sweep: one measurement and a spectrum refresh.
            if (DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.Dc)
            {
                UpdateMeasurement(DeviceContext.Instance.SteadyState.PhaseMode.Value);
                testStandardCommonController.DisplayCurrentSpectrum();
            }
            else
            {
                // SingleOrDefault throws if more than one category is checked and gives null if
                // none is.
                var eutEquipCategory = _viewModel.SelectedTestStandardRevision.EquipmentCategories.Where(x => x.IsChecked).SingleOrDefault() as TestEquipmentCategory;

                _viewModel.TestFrequencies.Clear();
                // Frequencies run from 400 in steps of 50 up to the category's maximum, capped at
                // 800, with 360 added first when the minimum allows. For 360 to 800 that is 360,
                // 400, 450 … 800; for a maximum of 620 the last is 600.
                var maxFreq = 800d;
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
                for (int i = 400; i <=maxFreq; i = i + 50)
                {
                    _viewModel.TestFrequencies.Add(i);
                }
                // Each frequency is sent, then measured and saved, giving one XML file per rounded
                // frequency.
                foreach (var freq in _viewModel.TestFrequencies)
                {
                    _viewModel.SelectedtestFrequency = freq;
                    _viewModel.Frequency = freq;
                    communicationService.Write("freq " + freq.ToString(CultureInfo.InvariantCulture));
                    UpdateMeasurement(DeviceContext.Instance.SteadyState.PhaseMode.Value);
                }
            }
        }

        /// <summary>
        /// Copies the view model's current measurements into the object saved to XML; only outside
        /// DC. Index 0, 1 and 2 are phases A, B and C.
        /// </summary>
        private void GetMeasurementData()
        {
            try
            {
                if (DeviceContext.Instance.SteadyState.VoltageMode.Value != VoltageMode.Dc)
                {
                    // Created on first use; later calls overwrite the same object.
                    if (MeasurementsData == null)
                    {
                        var teststandardsoftmeasdata = new TestStandardSoftwareMeasurementsData();
                        MeasurementsData = teststandardsoftmeasdata;
                    }
                    // The selected test frequency names the saved file after rounding.
                    MeasurementsData.Frequency = _viewModel.SelectedtestFrequency;
                    MeasurementsData.TotalVA = _viewModel.TotalVA;
                    MeasurementsData.DistLimit = _viewModel.DistortionLimit;

                    MeasurementsData.PhaseA.VoltRMS = _viewModel.voltRMS[0];
                    MeasurementsData.PhaseA.CurrRMS = _viewModel.currRMS[0];
                    MeasurementsData.PhaseA.AppPower = _viewModel.appPower[0];
                    MeasurementsData.PhaseA.InRushCurrent = _viewModel.inRushCurrent[0];
                    MeasurementsData.PhaseA.PowerFactor = _viewModel.powerFactor[0];
                    MeasurementsData.PhaseA.CurrentDistortion = _viewModel.currentDistortion[0];
                    MeasurementsData.PhaseA.VoltageDistortion = _viewModel.voltageDistoration[0];

                    MeasurementsData.PhaseB.VoltRMS = _viewModel.voltRMS[1];
                    MeasurementsData.PhaseB.CurrRMS = _viewModel.currRMS[1];
                    MeasurementsData.PhaseB.AppPower = _viewModel.appPower[1];
                    MeasurementsData.PhaseB.InRushCurrent = _viewModel.inRushCurrent[1];
                    MeasurementsData.PhaseB.PowerFactor = _viewModel.powerFactor[1];
                    MeasurementsData.PhaseB.CurrentDistortion = _viewModel.currentDistortion[1];
                    MeasurementsData.PhaseB.VoltageDistortion = _viewModel.voltageDistoration[1];

                    MeasurementsData.PhaseC.VoltRMS = _viewModel.voltRMS[2];
                    MeasurementsData.PhaseC.CurrRMS = _viewModel.currRMS[2];
                    MeasurementsData.PhaseC.AppPower = _viewModel.appPower[2];
                    MeasurementsData.PhaseC.InRushCurrent = _viewModel.inRushCurrent[2];
                    MeasurementsData.PhaseC.PowerFactor = _viewModel.powerFactor[2];
                    MeasurementsData.PhaseC.CurrentDistortion = _viewModel.currentDistortion[2];
                    MeasurementsData.PhaseC.VoltageDistortion = _viewModel.voltageDistoration[2];

                    MeasurementsData.CurrentHarmnicsData = _viewModel.CurrentHarmnicsData;
                    MeasurementsData.VoltageHarmnicsData = _viewModel.VoltageHarmnicsData;

                    MeasurementsData.WaveFormData = _viewModel.PhaseSpecificChartData;
                }
              

            }
            catch (Exception e)
            {
                Logger.Log(e, e.Message);
            }

        }
        /// <summary>
        /// Saves measurements to Reports\MeaseData_&lt;standard&gt;_&lt;frequency&gt;_Hz.xml under the working
        /// directory, with the frequency rounded to a whole number; a later save at the same
        /// rounded frequency replaces the file.
        /// </summary>
        private void SerializeMeasurementsData(TestStandardSoftwareMeasurementsData measurementsData)
        {
            try
            {
                // Saved under the working directory's Reports folder, which is created if missing.
                var basefolder = Environment.CurrentDirectory + "\\" + "Reports" + "\\";
                if (!Directory.Exists(basefolder))
                {
                    Directory.CreateDirectory(basefolder);
                }
                // Math.Round rounds half to even: 400.2 gives 400 and 402.5 gives 402.
                var saveFile = basefolder + "MeaseData_" + testStandardName + "_" +
                               Math.Round((measurementsData.Frequency), 0).ToString(CultureInfo.InvariantCulture) +
                               "_Hz.xml";
                ObjectXMLSerializer<TestStandardSoftwareMeasurementsData>.Save(measurementsData, saveFile);
            }
            catch (Exception ex)
            {
                string errMessage = "Unable to save Steady state settings!" + Environment.NewLine + Environment.NewLine + ex.Message;
                Logger.Log(ex, ex.Message);
            }

        }
        /// <summary>
        /// Reads saved measurements back into the view model; index 0, 1 and 2 are phases A, B and
        /// C.
        /// </summary>
        private void FetachDataFromFile(string FileName)
        {
            try
            {
                XmlSerializer deserializer = new XmlSerializer(typeof(TestStandardSoftwareMeasurementsData));
                TextReader reader = new StreamReader(FileName);
                var olditem = (TestStandardSoftwareMeasurementsData)deserializer.Deserialize(reader);
                reader.Close();
                // Only the frequency goes to the view model; the steady-state frequency is left
                // unchanged.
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

                // Rows are rebuilt from the loaded arrays; frequencies are then reloaded on a
                // worker task.
                LoadEUTParametrs();

                Task voltGraphTask =
                new Task(() => LoadFrequencies());
                voltGraphTask.Start();
            }
            catch (Exception ex)
            {
                Logger.Log(ex, ex.Message);
            }

        }
        /// <summary>
        /// Reads frequency and per-phase scalar measurements from a live device, sums apparent
        /// power into total VA, then saves the result to XML. Nothing is done when not live.
        /// </summary>
        private void UpdateMeasurement(PowerSeries.Common.Enums.PhaseMode phMode)
        {
            double totalVA = 0;
            int num_channels;

            try
            {
                // Only a live device is read; otherwise the previous values stay and nothing is
                // saved.
                if (DeviceContext.Instance.DeviceConnectionStatus.ConnectionStatus == DeviceConnectionStatusMode.Live)
                {
                    int increment;

                    if (DeviceContext.Instance.SteadyState.VoltageMode.Value != VoltageMode.Dc)
                    {
                        // The measured frequency updates both the steady-state value and the view
                        // model.
                        var result = communicationService.Read("freq?");

                        DeviceContext.Instance.SteadyState.Frequency.CurrentValue = Double.Parse
                                                (result.DeviceValue, CultureInfo.InvariantCulture);
                        _viewModel.Frequency = DeviceContext.Instance.SteadyState.Frequency.CurrentValue;

                    }

                    // Single reads one phase, Split and Three read three channels, and other modes
                    // read none, giving a total of 0.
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

                    // Split steps by 2, reading indices 0 and 2 (A and C); Three reads 0, 1 and 2.
                    increment = 1;
                    if (phMode == PowerSeries.Common.Enums.PhaseMode.Split)
                    {
                        increment = 2;

                    }

                    for (var iphase = 0; iphase < num_channels;)
                    {
                        // Cancelling skips the rest, including the save.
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

                        // appPower is already scaled by 1000 in FetchScalarMeasurements.
                        totalVA = totalVA + _viewModel.appPower[iphase];

                        iphase = iphase + increment;

                    }

                    _viewModel.TotalVA = totalVA;
                    _viewModel.Limit1 = "n/a";
                    _viewModel.Limit2 = "n/a";
                    // Rows are rebuilt, then the values are copied and saved, in this order.
                    LoadEUTParametrs();
                    GetMeasurementData();
                    SerializeMeasurementsData(MeasurementsData);
                }

            }
            catch (Exception ex)
            {
                Logger.Log(ex, ex.Message);
            }

        }

        /// <summary>
        /// Reads one phase's voltage, current, power, power factor, distortion and peak current
        /// into the view model arrays at index iphase. Frequency is read only with the first phase.
        /// </summary>
        private void FetchScalarMeasurements(int iphase)
        {
            try
            {               
                string cmd;
                // Frequency is read for index 0 only; Split and Three both start there.
                if (iphase == 0)
                {
                    if (DeviceContext.Instance.SteadyState.VoltageMode.Value != VoltageMode.Dc)
                    {
                        cmd = "fetc:freq?";
                        var result = communicationService.Read(cmd);
                        _viewModel.Frequency = double.Parse(result.DeviceValue, System.Globalization.CultureInfo.InvariantCulture);
                    }
                }

                // Index 0, 1 and 2 select phases 1, 2 and 3.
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

                // DC reads voltage, current and power; power factor and distortion keep their
                // previous values.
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
                    // The reading is multiplied by 1000; 0.115 becomes 115.
                    _viewModel.appPower[iphase] = double.Parse(result2.DeviceValue, System.Globalization.CultureInfo.InvariantCulture) * 1000;

                }
                else
                {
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

                    // Distortion is read only with the advanced option.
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
                // Peak current is stored as the inrush value in both modes.
                cmd8 = "meas:curr:ampl:max?";
                var result7 = communicationService.Read(cmd8);
                _viewModel.inRushCurrent[iphase] = double.Parse(result7.DeviceValue, System.Globalization.CultureInfo.InvariantCulture);
               
            }
            catch (Exception ex)
            {
                // A failed read stops the rest for this phase; values already read are kept and
                // the error is logged.
                Logger.Log(ex, ex.Message);
            }
        }

    }

}
