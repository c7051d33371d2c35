/*
 * A single shared controller builds the transient list editor's control and view model, links them
 * as data context and data, and wires the view model's commands and events to handler methods of
 * this class. The static constructor runs first and sets the static view and view model fields;
 * the private instance constructor then reads them to resolve services from the Unity container,
 * register the view model with the application controller, seed the option lists with defaults and
 * subscribe to grid, messenger and property-change events. Tab switches and option-item changes
 * then drive later updates through those handlers.
 */
using Unity;
using NorveRex.Controller;
using NorveRex.PresentationEntities;
using NorveRex.PresentationEntities.Enums;
using NorveRex.PresentationEntities.TransientListItem;
using NorveRex.Views.Report;
using PowerSeries.Common.Enums;
using PowerSeries.Core.Mvvm.Extensions;
using PowerSeries.Core.Mvvm.Messanger;
using PowerSeries.UiPlugin.Core;
using PowerSeries.Services;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;

namespace NorveRex.Views
{
    public partial class TransientListEditorViewController
    {
        private string dwellTimeErrorMsg;
        private double minDwellTime = 0.001;
        /// <summary>
        /// Created once with the controller; a cancellation source stays cancelled after Cancel, so
        /// any token taken from this same source afterwards is already cancelled.
        /// </summary>
        private CancellationTokenSource runTransientAbortTokenSource = new CancellationTokenSource();

        /// <summary>
        /// Order matters here: view and viewModel must be assigned before Instance is built,
        /// because the instance constructor reaches them through the View and ViewModel properties;
        /// building Instance first would meet null fields there.
        /// </summary>
        static TransientListEditorViewController()
        {
            view = new TransientListEditorControl();
            viewModel = new TransientListEditorViewModel();
            // Binding the control's DataContext to the view model lets the control's bindings
            // resolve against it.
            view.DataContext = viewModel;
            Instance = new TransientListEditorViewController();
        }

        /// <summary>
        /// Private, so Instance is the only object of this class; the static constructor calls it
        /// once.
        /// </summary>
        private TransientListEditorViewController()
        {
            // Both services come from named registrations in the shared Unity container; the "as"
            // casts yield null rather than throw if the resolved object is not of the expected
            // type.
            this.communicationService = NorveRex.PresentationEntities.DeviceContext.Instance.UnityContainer.Resolve(typeof(DeviceCommunicationService), "DeviceCommunicationService") as DeviceCommunicationService;
            controller = NorveRex.PresentationEntities.DeviceContext.Instance.UnityContainer.Resolve(typeof(ApplicationController), "ApplicationController") as ApplicationController;
            // The view model is handed to the application controller before its commands and
            // collections are set below.
            this.controller.RegisterViewModel(this.ViewModel);

            // Each RelayCommand pairs an execute lambda with a can-execute predicate, both
            // forwarding the command argument unchanged to this class's handlers.
            this.ViewModel.RunTransientCommand = new PowerSeries.Core.Mvvm.RelayCommand<string>((commandArgument) => RunTransientCommandHandler(commandArgument),
                 (commandArgument) => CanRanTransientCommandHandler(commandArgument));
            this.ViewModel.AbortTransientCommand = new PowerSeries.Core.Mvvm.RelayCommand<string>((commandArgument) => AbortTransientCommandHandler(commandArgument),
                (commandArgument) => CanAbortTransientCommandHandler(commandArgument));
            this.ViewModel.SaveCommand = new PowerSeries.Core.Mvvm.RelayCommand<string>((commandArgument) => SaveCommandHandler(commandArgument),
                (commandArgument) => CanSaveCommandHandler(commandArgument));
            this.ViewModel.OpenCommand = new PowerSeries.Core.Mvvm.RelayCommand<string>((commandArgument) => OpenCommandHandler(commandArgument),
                (commandArgument) => CanOpenCommandHandler(commandArgument));
            // The row commands take a TransientListItem argument, the row they act on, rather than
            // a string.
            viewModel.InsertAboveCommand = new PowerSeries.Core.Mvvm.RelayCommand<TransientListItem>((commandArgument) => InsertAboveCommandHandler(commandArgument),
                (commandArgument) => this.CanInsertAboveCommandHandler(commandArgument));
            viewModel.InsertBelowCommand = new PowerSeries.Core.Mvvm.RelayCommand<TransientListItem>((commandArgument) => this.InsertBelowCommandHandler(commandArgument),
                (commandArgument) => this.CanInsertBelowCommandHandler(commandArgument));
            viewModel.DeleteCommand = new PowerSeries.Core.Mvvm.RelayCommand<TransientListItem>((commandArgument) => this.DeleteCommandHandler(commandArgument),
                (commandArgument) => this.CanDeleteCommandHandler(commandArgument));
            viewModel.ClearCommand = new PowerSeries.Core.Mvvm.RelayCommand<string>((commandArgument) => this.ClearCommandHandler(commandArgument),
                (commandArgument) => this.CanClearCommandHandler(commandArgument));
            // The report and print commands discard their argument and call parameterless
            // handlers.
            viewModel.ShowTestReportCommand = new PowerSeries.Core.Mvvm.RelayCommand<string>((commandArgument) => this.ShowReportCommandHandler(), (commandArgument) => { return this.CanExecuteShowReportCommand(); });
            viewModel.PrintCommand = new PowerSeries.Core.Mvvm.RelayCommand<string>((commandArgument) => this.ShowReportTabCommandHandler(), (commandArgument) => { return this.CanExecuteShowReportTabCommandHandler(); });
            this.ViewModel.ReadSourceListCommand = new PowerSeries.Core.Mvvm.RelayCommand<string>((commandArgument) => this.ReadSourceListCommandHandler(commandArgument),
                (commandArgument) => this.CanReadSourceListCommandHandler(commandArgument));
            this.ViewModel.WriteSourceListCommand = new PowerSeries.Core.Mvvm.RelayCommand<string>((commandArgument) => this.WriteSourceListCommandHandler(commandArgument),
                (commandArgument) => this.CanWriteSourceListCommandHandler(commandArgument));
            // Validation is hooked before any row exists, so every later cell edit passes through
            // TransientGrid_CellValidating.
            this.View.TransientGrid.CellValidating += TransientGrid_CellValidating;

            // Every collection is created before it is filled below and before the first row is
            // added, since the subscriptions and Add calls that follow dereference them.
            viewModel.TransientOptions = new TransientOptions();
            viewModel.ChartData = new ObservableCollectionEx<PowerSeries.PresentationEntities.ChartDataItem<double>>();
            viewModel.TransientListItems = new ObservableCollectionEx<TransientListItem>();
            viewModel.SelectedTransientListItem = new TransientListItem();

            // Both registrations use this controller as recipient, so phase-mode and steady-state
            // voltage-mode messages reach it for as long as it stays registered.
            PowerSeries.Core.Mvvm.Messanger.Messenger.Default.Register<PhaseModeMessage>(this, phaseModeChanged);
            PowerSeries.Core.Mvvm.Messanger.Messenger.Default.Register<SteadyStateVoltageModeMessage>(this, voltageModes_Selected);

            viewModel.TriggerPulseModes = new ObservableCollectionEx<OptionItem<TestStandardTriggerOptions>>();
            viewModel.TriggerSources = new ObservableCollectionEx<OptionItem<TriggerSource>>();
            viewModel.TriggerSteps = new ObservableCollectionEx<OptionItem<TriggerStep>>();
            viewModel.Phases = new ObservableCollectionEx<OptionItem<Phase>>();
            viewModel.StartPhaseAngleModes = new ObservableCollectionEx<OptionItem<StartPhaseAngleMode>>();
            viewModel.DataModes = new ObservableCollectionEx<OptionItem<DataModes>>();
            viewModel.ExecutionModes = new ObservableCollectionEx<OptionItem<ExecutionModes>>();

            // Each trigger option list follows the same steps: the first item is created already
            // checked, ItemPropertyChanged is attached after the items are added, and the selected
            // option is set to the first checked item, so it starts on the first entry.
            viewModel.TriggerPulseModes.Add(new OptionItem<TestStandardTriggerOptions>() { Text = "On All Data points", Value = TestStandardTriggerOptions.OnAllDataPoints, IsChecked = true });
            viewModel.TriggerPulseModes.Add(new OptionItem<TestStandardTriggerOptions>() { Text = "Only On Assigned Data points", Value = TestStandardTriggerOptions.OnlyOnAssignedDataPoints });
            viewModel.TriggerPulseModes.ItemPropertyChanged += TriggerPulseModes_ItemPropertyChanged;
            // FirstOrDefault returns the "On All Data points" item here, since it is the only one
            // added with IsChecked set.
            viewModel.SelectedTriggerOptionMode = viewModel.TriggerPulseModes.FirstOrDefault(x => x.IsChecked);

            viewModel.TriggerSources.Add(new OptionItem<TriggerSource>() { Text = "Immediate", Value = TriggerSource.Immediate, IsChecked = true });
            viewModel.TriggerSources.Add(new OptionItem<TriggerSource>() { Text = "External Trigger", Value = TriggerSource.External });
            viewModel.TriggerSources.Add(new OptionItem<TriggerSource>() { Text = "GPIB bus GET", Value = TriggerSource.GPIBbusGet });
            viewModel.TriggerSources.ItemPropertyChanged += TriggerSources_ItemPropertyChanged;
            viewModel.SelectedTriggerSource = viewModel.TriggerSources.FirstOrDefault(x => x.IsChecked);

            viewModel.TriggerSteps.Add(new OptionItem<TriggerStep>() { Text = "Auto", Value = TriggerStep.Auto, IsChecked = true });
            viewModel.TriggerSteps.Add(new OptionItem<TriggerStep>() { Text = "Once", Value = TriggerStep.Once });
            viewModel.TriggerSteps.ItemPropertyChanged += TriggerSteps_ItemPropertyChanged;
            viewModel.SelectedTriggerSteps = viewModel.TriggerSteps.FirstOrDefault(x => x.IsChecked);

            // Unlike the trigger lists, no selected item is assigned for these two lists; the
            // IsChecked flag alone marks "Absolute" and "Run:" as the defaults.
            viewModel.DataModes.Add(new OptionItem<DataModes>() { Text = "Absolute", Value = DataModes.Absolute, IsChecked = true });
            viewModel.DataModes.Add(new OptionItem<DataModes>() { Text = "Relative (%)", Value = DataModes.Relative });

            viewModel.ExecutionModes.Add(new OptionItem<ExecutionModes>() { Text = "Run:", Value = ExecutionModes.RunNumOfTimes, IsChecked = true });
            viewModel.ExecutionModes.Add(new OptionItem<ExecutionModes>() { Text = "Continuous", Value = ExecutionModes.Continuous });

            // A repeat count of 1 goes with the default "Run:" execution mode, so a single run is
            // the starting setting.
            this.ViewModel.RepeatCount = 1;

            viewModel.StartPhaseAngleModes.Add(new OptionItem<StartPhaseAngleMode>() { Text = "Start Randomly", Value = StartPhaseAngleMode.Randomly, IsChecked = true });
            viewModel.StartPhaseAngleModes.Add(new OptionItem<StartPhaseAngleMode>() { Text = "Start at:", Value = StartPhaseAngleMode.SpecificPhaseAngle });

            // All three phases start checked, unlike the other lists where only the first item is
            // checked.
            viewModel.Phases.Add(new OptionItem<Phase>() { Text = "ØA", IsChecked = true, Value = Phase.A });
            viewModel.Phases.Add(new OptionItem<Phase>() { Text = "ØB", IsChecked = true, Value = Phase.B });
            viewModel.Phases.Add(new OptionItem<Phase>() { Text = "ØC", IsChecked = true, Value = Phase.C });

            // Columns refers to the grid's own column collection, so setting IsVisible through the
            // view model changes the grid directly.
            viewModel.Columns = this.View.TransientGrid.Columns;
            // The column is looked up by its name and starts hidden.
            viewModel.Columns["IsTriggerPulseApplicable"].IsVisible = false;
            viewModel.Phases.ItemPropertyChanged += Phases_ItemPropertyChanged;
            this.View.Loaded += view_Loaded;
            viewModel.DataModes.ItemPropertyChanged += DataModes_ItemPropertyChanged;
            viewModel.PropertyChanged += viewModel_PropertyChanged;
            this.View.TransientGrid.CellEditEnded += TransientGrid_CellEditEnded;
            // One blank row is added so the grid opens with an editable line instead of an empty
            // list.
            this.ViewModel.TransientListItems.Add(new TransientListItem());
            // SteadyState is dereferenced here, so the view model must already hold a non-null
            // SteadyState once it is constructed.
            this.ViewModel.SteadyState.PropertyChanged += SteadyState_PropertyChanged;
            this.View.TransTabs.SelectionChanged += TransTabs_SelectionChanged;
        }

        /// <summary>
        /// Acts only when the second tab (index 1) is selected, and only if a synchronised
        /// transient run has completed; it then acquires waveform data on a worker task and clears
        /// the completed flag so that reselecting the tab does not acquire again until another run
        /// sets it. The local token source is never cancelled, so its token never stops the task.
        /// </summary>
        private async void TransTabs_SelectionChanged(object sender, Telerik.Windows.Controls.RadSelectionChangedEventArgs e)
        {
            RadTabControl radTabControl = sender as RadTabControl;
            if (radTabControl != null && radTabControl.SelectedIndex == 1)
            {
                var source = new CancellationTokenSource();
                if (PresentationEntities.DeviceContext.Instance.SteadyState.IsTransSync && PresentationEntities.DeviceContext.Instance.SteadyState.IsTransSyncRunCompleted)
                {
                    // The await resumes on the UI context, so the flag reset below runs only after
                    // acquisition finishes.
                    await Task.Factory.StartNew(() => viewModel.WaveFormViewController.AquireWaveformData(false), source.Token);
                    PresentationEntities.DeviceContext.Instance.SteadyState.IsTransSyncRunCompleted = false;
                }

            }
        }
        #region Trigger-Steps 
        /// <summary>
        /// Only an item becoming checked changes the selection; unchecking an item leaves
        /// SelectedTriggerSteps as it was.
        /// </summary>
        private void TriggerSteps_ItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (sender is OptionItem<TriggerStep>)
            {
                var triggerStepsOptionItem = sender as OptionItem<TriggerStep>;
                if (triggerStepsOptionItem.IsChecked)
                {
                    viewModel.SelectedTriggerSteps = triggerStepsOptionItem;
                }
            }
        }
        #endregion
        /// <summary>
        /// Backed by the static field, so every access sees the one view model created in the
        /// static constructor.
        /// </summary>
        public TransientListEditorViewModel ViewModel 
        { 
            get
            {
                return viewModel;
            }
            private set
            {
                viewModel = value;
            }
        }
        /// <summary>
        /// Like ViewModel, this reads the static field set in the static constructor; the setter is
        /// private.
        /// </summary>
        public TransientListEditorControl View
        {
            get
            {
                return view;
            }
            private set 
            {
                view = value;
            }
        }

        /// <summary>
        /// Assigned once in the static constructor after view and viewModel, and readonly
        /// thereafter.
        /// </summary>
        public static readonly TransientListEditorViewController Instance;
        public string Name
        {
            get
            {
                // Returns the runtime type name, "TransientListEditorViewController", unless
                // called on a derived type.
                return this.GetType().Name;
            }
        }

        public string ViewName
        {
            get
            {
                // A fixed display title, independent of Name.
                return "Transient List Editor";
            }
        }

        /// <summary>
        /// Static because the static constructor creates them before any instance exists.
        /// </summary>
        private static TransientListEditorControl view;
        private static TransientListEditorViewModel viewModel;
        private ApplicationController controller;
        private readonly DeviceCommunicationService communicationService;
        /// <summary>
        /// Task fields for the run and start work, held here so they are kept between handler
        /// calls.
        /// </summary>
        private Task runTransientTask;
        private Task startTransientTask;
        /// <summary>
        /// Per-phase voltage, current and frequency fields for A, B and C, all starting at zero.
        /// </summary>
        private double deviceVoltageA;
        private double deviceVoltageB;
        private double deviceVoltageC;
        private double deviceFrequency;
        private double deviceCurrentA;
        private double deviceCurrentB;
        private double deviceCurrentC;

        private double steadyStateVoltA;
        private double steadyStateVoltB;
        private double steadyStateVoltC;

        private double steadyStateCurrA;
        private double steadyStateCurrB;
        private double steadyStateCurrC;

        /// <summary>
        /// Steady-state waveform, frequency and mode fields held by this controller across handler
        /// calls.
        /// </summary>
        string steadyStateWaveformA;
        string steadyStateWaveformB;
        string steadyStateWaveformC;

        double steadyStateFreq;
        PhaseMode phaseMode;
        VoltageMode steadyStateVoltMode;

        /// <summary>
        /// These per-phase strings start as string.Empty rather than null.
        /// </summary>
        string voltage_A = string.Empty;
        string voltage_B = string.Empty;
        string voltage_C = string.Empty;
        string current_A = string.Empty;
        string current_B = string.Empty;
        string current_C = string.Empty;
        private System.Timers.Timer transientTimer;
        private TransientListReport TransientListReport;
        private TransientListReportPhaseA TransientListReportPhaseA;
        private TransientListReportPhaseB TransientListReportPhaseB;
        private TransientListReportPhaseC TransientListReportPhaseC;
        private TransientListReportPhaseAB TransientListReportPhaseAB;
        private TransientListReportPhaseAC TransientListReportPhaseAC;
        private TransientListReportPhaseBC TransientListReportPhaseBC;

        /// <summary>
        /// Both counters start at zero when the single instance is created.
        /// </summary>
        private int startPhaseIndex = 0;
        private int numTransBlocks = 0;

        /// <summary>
        /// The index of the block's first row that is not Empty: the list builders begin a block there.
        /// </summary>
        private int firstItemIndex = 0;

        /// <summary>
        /// The running dwell total starts at zero.
        /// </summary>
        private double totalDwellTime = 0;
        private bool slewtime;

        private bool slew_time = false;
    }
}
