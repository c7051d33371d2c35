/*
 * Drives the Airbus ABD0100.18 switching-transients test screen through a single controller, built
 * by the static constructor together with the one view and view model it binds. The instance
 * constructor wires commands, grid and messenger events, fills the N/T test-setting dictionary and
 * builds the N/T tree from it. Choosing an N/T entry looks up its device setting, then on worker
 * tasks downloads the matching .abw waveform to the device and, if that succeeds, runs Do.
 * UpdateFrequency reads the hardware and device minimum frequencies, may rewrite the device
 * low-frequency limit, and records the earlier values in public fields.
 */
using Unity;
using NorveRex.Controller;
using NorveRex.PresentationEntities;
using NorveRex.Views.TestStandards.Entities;
using NorveRex.Views.TestStandards.AirbusABD010018.Switching_Transients.Report;
using NorveRex.PresentationEntities.Enums;
using PowerSeries.Common.Enums;
using PowerSeries.Core.Mvvm;
using PowerSeries.Core.Mvvm.Extensions;
using PowerSeries.Core.Mvvm.Messanger;
using PowerSeries.Communication.Contracts.Exceptions;
using PowerSeries.DeviceDescription;
using PowerSeries.Services;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Timers;
using Telerik.Reporting.Processing;
using Telerik.Windows.Controls.GridView;
using NorveRex.PresentationEntities.TransientListItem;
using Telerik.Windows.Controls;
using System.Windows.Threading;


namespace NorveRex.Views.TestStandards.AirbusABD010018.Switching_Transients
{
    /// <summary>
    /// This class is the View controller class for Airbus ABD0100.18 Switching Transients view.
    /// </summary>
    public partial class AirbusABD010018SwitchingTransientsViewController
    {
        #region private fields

        /// <summary>
        /// Static, so the class uses one view and one view model, both created in the static
        /// constructor before Instance is built.
        /// </summary>
        private static AirbusABD010018SwitchingTransientsView view;
        private static AirbusABD010018SwitchingTransientsViewModel viewModel;
        private ApplicationController controller;
        private readonly DeviceCommunicationService communicationService;
        private bool bDontSwitchOnRelay = false;
        private bool bEditItem = false;
        private string filePath;
        IniFile ini;
        private CancellationTokenSource cancelTokenSource;
        private bool bUserAborted = false;
        private ABDSwitchingTransientReport SwitchingTransientReport;

        #endregion

        /// <summary>
        /// The instance field
        /// </summary>
        public static readonly AirbusABD010018SwitchingTransientsViewController Instance;
        
        /// <summary>
        /// The Static constructor for initial set up of the parameters.
        /// </summary>
        static AirbusABD010018SwitchingTransientsViewController()
        {
            // The order is needed: the view model is attached as DataContext and only then is
            // Instance created, because the instance constructor and its field initializers read
            // both static fields.
            view = new AirbusABD010018SwitchingTransientsView();
            viewModel = new AirbusABD010018SwitchingTransientsViewModel();

            view.DataContext = viewModel;

            Instance = new AirbusABD010018SwitchingTransientsViewController();
        }

        /// <summary>
        /// Built from the process working directory at the moment Instance is created; a later
        /// change of working directory does not move this path.
        /// </summary>
        private string defaultDirectory = System.Environment.CurrentDirectory + "\\TestLibrary\\ABD010018SwitchingTransients";


        CancellationTokenSource runTransientAbortTokenSource = new CancellationTokenSource();

        Task runTransientTask;
        double steadyStateVoltA;
        double steadyStateVoltB;
        double steadyStateVoltC;
        string steadyStateWaveformA;
        string steadyStateWaveformB;
        string steadyStateWaveformC;
        double steadyStateFreq;
        PhaseMode phaseMode;
        VoltageMode steadyStateVoltMode;

        private System.Timers.Timer transientTimer;
        Task startTransientTask;
        int startPhaseIndex;
        int numTransBlocks;
        double deviceVoltageA;
        double deviceVoltageB;
        double deviceVoltageC;
        double deviceFrequency;
        double totalDwellTime;
        Task runTask;


        /// <summary>
        /// These field initializers run once, before the constructor body, so they hold the
        /// device's voltage mode and frequency as they were when the singleton was built, not later
        /// values.
        /// </summary>
        VoltageMode ActualSelectedVoltageMode = DeviceContext.Instance.SteadyState.VoltageMode.Value;
        double ActualSelectedFrequeny = DeviceContext.Instance.SteadyState.Frequency.CurrentValue;
        Dictionary<Phase, double> ActualPhaseDCOffset = new Dictionary<Phase, double>();

        /// <summary>
        /// Both stay -1 until UpdateFrequency succeeds in writing a new low limit; then they hold
        /// the device's earlier minimum and the steady-state frequency from before the change.
        /// </summary>
        public double ActualUserLimitFreqBeforeChange = -1;
        public double ActualFreqBeforeChange = -1;


        /// <summary>
        /// Initializes a new instance of the <see cref="AirbusABD010018SwitchingTransientsViewController"/> class.
        /// </summary>
        public AirbusABD010018SwitchingTransientsViewController()
        {
            // Resolved by registration name; if that registration is not an ApplicationController,
            // the as cast yields null and the next line throws.
            controller = DeviceContext.Instance.UnityContainer.Resolve(typeof(ApplicationController), "ApplicationController") as ApplicationController;
            controller.RegisterViewModel(ViewModel);

            communicationService = DeviceContext.Instance.UnityContainer.Resolve(typeof(DeviceCommunicationService), "DeviceCommunicationService") as DeviceCommunicationService;

            //Command handlers.
            viewModel.StartCommand = new RelayCommand<object>(commandArgument => { this.StartCommandHandler(); }, commandArgument => { return this.CanExecuteStartCommand(); });
            // Each command pairs a handler with its CanExecute method, so the buttons' enabled
            // state follows those methods.
            viewModel.AbortCommand = new RelayCommand<object>(commandArgument => { this.AbortCommandHandler(); }, commandArgument => { return this.CanExecuteAbortCommand(); });
            viewModel.SaveCommand = new RelayCommand<object>(commandArgument => { this.SaveCommandHandler(); }, commandArgument => { return this.CanExecuteSaveCommand(); });
            viewModel.OpenCommand = new RelayCommand<object>(commandArgument => { this.OpenCommandHandler(); }, commandArgument => { return this.CanExecuteOpenCommand(); });
            viewModel.PrintReportCommand = new RelayCommand<object>(commandArgument => { this.PrintReportCommandHandler(); }, commandArgument => { return this.CanExecutePrintReportCommand(); });

            // Always executable; the argument must be the Tuple of N and T options that
            // CreateN_T_TreeView stores on each T_InterruptTest.
            viewModel.TestInterruptCheckedCommand = new RelayCommand<object>(commandArgument => { this.TestInterruptCheckedCommandHanlder(commandArgument); }, commandArg => { return true; });
            viewModel.ClearTransientCommand = new RelayCommand<string>(commandArgument => { ClearTransientCommandHandler(commandArgument); }, commandArgument => { return CanClearTransientCommandHandler(commandArgument); });

            viewModel.ABD010018SwitchingTransientsReport.ReportGraphDataCollection = new ObservableCollectionEx<PermutationsGraph>();
            viewModel.ABD010018SwitchingTransientsReport.ReportGraphCollection = new ObservableCollectionEx<ReportGraph>();

            viewModel.TransientOptions = new PresentationEntities.TransientListItem.TransientOptions();
            

            viewModel.DataModes = new ObservableCollectionEx<OptionItem<PresentationEntities.Enums.DataModes>>();
            // Absolute is the checked default; Relative (%) starts unchecked.
            viewModel.DataModes.Add(new OptionItem<PresentationEntities.Enums.DataModes>() { Text = "Absolute", Value = PresentationEntities.Enums.DataModes.Absolute, IsChecked = true });
            viewModel.DataModes.Add(new OptionItem<PresentationEntities.Enums.DataModes>() { Text = "Relative (%)", Value = PresentationEntities.Enums.DataModes.Relative,  });

            view.TransientGrid.CellEditEnded += TransientGrid_CellEditEnded;
                        
            viewModel.TransientListItems = new ObservableCollectionEx<PresentationEntities.TransientListItem.TransientListItem>();
            // The transient list starts with one default TransientListItem rather than empty.
            viewModel.TransientListItems.Add(new PresentationEntities.TransientListItem.TransientListItem());

            viewModel.SelectedTransientListItem = new PresentationEntities.TransientListItem.TransientListItem();

            viewModel.TestNumberDeviceSettings = new Dictionary<N_OptionsEnum, Dictionary<T_InterruptEnum, TestNumberDeviceSetting>>();
            // The settings dictionary must be filled before CreateN_T_TreeView runs, because the
            // tree is built only from its existing entries; an empty dictionary gives an empty
            // tree.
            this.InitTestNumberDeviceSettingsDict();

            this.CreateN_T_TreeView();

            viewModel.TransientColumns = this.View.TransientGrid.Columns;
            // The trigger-pulse column is looked up by its column name and hidden from the start.
            viewModel.TransientColumns["IsTriggerPulseApplicable"].IsVisible = false;
            
            view.Loaded += view_Loaded;
            
            // Voltage-mode and phase-mode changes sent elsewhere in the application arrive here
            // through the shared messenger.
            Messenger.Default.Register<SteadyStateVoltageModeMessage>(this, new Action<SteadyStateVoltageModeMessage>(voltageModes_Selected));
            Messenger.Default.Register<PhaseModeMessage>(this, new Action<PhaseModeMessage>(phaseModes_Selected));

            viewModel.Phases.ItemPropertyChanged += Phases_ItemPropertyChanged;
            viewModel.N_Options.ItemPropertyChanged += N_Options_ItemPropertyChanged;
            viewModel.TransparencyTests.ItemPropertyChanged += TransparencyTests_ItemPropertyChanged;

            // Each default selection is guarded, so an empty collection leaves that selection
            // unset instead of throwing.
            if (viewModel.Phases.Count > 0)
            {
                viewModel.SelectedPhase = viewModel.Phases[0];
            }

            if (viewModel.TransparencyTests.Count > 0)
            {
                viewModel.SelectedTranparencyTest = viewModel.TransparencyTests[0];
            }

            if (viewModel.N_Options.Count > 0)
            {
                viewModel.SelectedN_Option = viewModel.N_Options[0];
                // The first N option is both selected and marked checked.
                viewModel.SelectedN_Option.IsChecked = true;
            }

            viewModel.Phases.ItemPropertyChanged += Phases_ItemPropertyChanged;
            viewModel.TransparencyTests.ItemPropertyChanged += TransparencyTests_ItemPropertyChanged;

            viewModel.PropertyChanged += this.viewModel_PropertyChanged;

            view.rgvTransientGrid.RowEditEnded += this.rgvTransientGrid_RowEditEnded;
            view.rgvTransientGrid.CellValidating += this.rgvTransientGrid_CellValidating;

            
            // Invariant culture keeps a dot as decimal separator whatever the system locale, so
            // 115.5 becomes "115.5", not "115,5".
            viewModel.NominalVoltage = DeviceContext.Instance.SteadyState.Voltage.CurrentValue.ToString(CultureInfo.InvariantCulture);


            // The flag is true only when the summed DwellTime of all list items is above zero.
            if (viewModel.TransientListItems.Sum(x => x.DwellTime) > 0)
            {
                viewModel.IsTransientNotRunning = true;
            }
            else
            {
                viewModel.IsTransientNotRunning = false;
            }

            viewModel.StartPhaseAngleModes = new ObservableCollectionEx<OptionItem<StartPhaseAngleMode>>();
            // Random start phase is the checked default; "Start at:" selects a specific phase
            // angle.
            viewModel.StartPhaseAngleModes.Add(new OptionItem<StartPhaseAngleMode>() { Text = "Start Randomly", Value = PresentationEntities.Enums.StartPhaseAngleMode.Randomly, IsChecked = true });
            viewModel.StartPhaseAngleModes.Add(new OptionItem<StartPhaseAngleMode>() { Text = "Start at:", Value = PresentationEntities.Enums.StartPhaseAngleMode.SpecificPhaseAngle });

            viewModel.SecondExpanderText = "Permutation Data";
        }

        private void TestInterruptCheckedCommandHanlder(object commandArgs)
        {
            // A non-Tuple argument makes the as cast return null, and the next line then throws.
            Tuple<N_OptionsEnum, T_InterruptEnum> selection = commandArgs as Tuple<N_OptionsEnum, T_InterruptEnum>;

            viewModel.Selected_N_Option = selection.Item1;
            viewModel.Selected_T_Option = selection.Item2;

            // Works as a two-level dictionary lookup; a key pair not present gives a default
            // KeyValuePair whose null Value makes the chained Where throw.
            TestNumberDeviceSetting sel = viewModel.TestNumberDeviceSettings
                .Where(x => x.Key == viewModel.Selected_N_Option)
                .FirstOrDefault().Value.Where(x => x.Key == viewModel.Selected_T_Option)
                .FirstOrDefault().Value;

            viewModel.SelectedTestDeviceSetting = sel;

            // The load runs on a thread-pool task so the file check and device download do not
            // block the UI thread.
            Task tsk = new Task(LoadTrasientOnInterruptSelection);
            tsk.Start();
        }


        public async void LoadTrasientOnInterruptSelection()
        {
            // Built as defaultDirectory\<N name>\<waveform name>.abw; for an N value named N3 and
            // waveform name X the file is ...\ABD010018SwitchingTransients\N3\X.abw.
            string waveformFile = defaultDirectory + "\\" + viewModel.Selected_N_Option.ToString() + "\\" + viewModel.SelectedTestDeviceSetting.GetWaveformFile() + ".abw";
            string transientFilepath = defaultDirectory + "\\" + viewModel.Selected_N_Option.ToString() + "\\" + ViewModel.Selected_N_Option.ToString() + ViewModel.SelectedTestDeviceSetting.GetWaveformFile() + ".trl";


            try
            {
                // A missing waveform file stops the sequence here with an alert, so Do never runs
                // without a downloaded waveform.
                if (File.Exists(waveformFile))
                {
                    // A failed download is reported to the user and Do is not started.
                    await DownloadWaveformsToDevice(waveformFile);
                }
                else
                {
                    string msg = "Waveform File not found for this transient.";
                    
                    // The method runs on a worker thread, so the alert is marshalled to the UI
                    // thread through the dispatcher at Send priority.
                    Application.Current.Dispatcher.Invoke(new Action(() => {
                        Telerik.Windows.Controls.RadWindow.Alert(msg);

                    }), DispatcherPriority.Send);

                    return;
                }
            }
            catch (Exception ex)
            {
                // Any exception thrown by the download is shown with its message, and the method
                // returns before Do is started.
                string errorMsg = "Waveform download to the device failed: " + ex.Message;

                Application.Current.Dispatcher.Invoke(new Action(() => {
                    Telerik.Windows.Controls.RadWindow.Alert(errorMsg);

                }), DispatcherPriority.Send);

                return;
                
            }

            try
            {
                // Do is started on its own task only after the download finished without an
                // exception; this method does not wait for it.
                Task oko = new Task(Do);
                oko.Start();
            }
            catch (Exception)
            {

            }
        }


        public void CreateN_T_TreeView()
        {
            // The tree list is replaced on every call, not appended to, so calling it again
            // rebuilds it from the current dictionary.
            viewModel.N_T_TestsTreeView = new List<N_TestNumber>();

            foreach (var item in viewModel.TestNumberDeviceSettings)
            {
                N_TestNumber n_TestNumber = new N_TestNumber();
                // The label drops the first character of the enum name, so a key named N3 is shown
                // as "N=3".
                n_TestNumber.Name = "N=" + item.Key.ToString().Substring(1); ;
                n_TestNumber.InterruptTests = new List<T_InterruptTest>();
                
                foreach (var interruptItem in item.Value)
                {
                    T_InterruptTest t_InterruptTest = new T_InterruptTest();
                    t_InterruptTest.Name = interruptItem.Value.DisplayText();
                    // The stored tuple is the command argument TestInterruptCheckedCommandHanlder
                    // casts back, pairing this T entry with its parent N key.
                    t_InterruptTest.SelectedInterrupt = new Tuple<N_OptionsEnum, T_InterruptEnum>(item.Key, interruptItem.Key);

                    n_TestNumber.InterruptTests.Add(t_InterruptTest);
                }

                viewModel.N_T_TestsTreeView.Add(n_TestNumber);
            }
        }


        /// <summary>
        /// Returns true only when a device setting is selected, ReduceFreq is true and reading the
        /// minimum frequencies did not throw; with ReduceFreq false nothing is written and false is
        /// returned.
        /// </summary>
        public bool UpdateFrequency(bool ReduceFreq)
        {
            bool result = false;
            if (ViewModel.SelectedTestDeviceSetting != null)
            {
                double hardwareMinFrequency = -1;
                double deviceMinFrequency = -1;

                try
                {
                    hardwareMinFrequency = DeviceContext.Instance.HardwareLimit.Frequency.Min;
                    // If the query reports failure, deviceMinFrequency stays -1, both limit
                    // branches below are skipped, and only the steady-state frequency is set.
                    PowerSeries.Communication.Contracts.Exceptions.ReadOperationResult readResult = communicationService.Read("freq?min");

                    if (readResult.IsOperationSuccessful)
                    {
                        deviceMinFrequency = Convert.ToDouble(readResult.DeviceValue);
                    }
                }
                catch (Exception)
                {
                    // Any exception while reading either minimum aborts with false before any
                    // value is written to the device.
                    return false;
                }

                TestNumberDeviceSetting sel;

                if (viewModel.SelectedTestDeviceSetting != null)
                {
                    sel = viewModel.SelectedTestDeviceSetting;
                }
                else
                {
                    sel = viewModel.TestNumberDeviceSettings
                    .Where(x => x.Key == viewModel.Selected_N_Option)
                    .FirstOrDefault().Value.Where(x => x.Key == viewModel.Selected_T_Option)
                    .FirstOrDefault().Value;
                    viewModel.SelectedTestDeviceSetting = sel;
                }

                double testFrequency = sel.Frequency;

                if (ReduceFreq)
                {
                    // Lowers the limit when the test frequency lies strictly between hardware and
                    // device minimum, e.g. hardware 10, device 45, test 40.5 gives floor 40 and
                    // writes "freq:low 40".
                    if (hardwareMinFrequency != -1 && deviceMinFrequency != -1 && testFrequency > hardwareMinFrequency && testFrequency < deviceMinFrequency)
                    {
                        int newLowLimit = Convert.ToInt32(Math.Floor(testFrequency));

                        if (communicationService.Write("freq:low " + newLowLimit.ToString()).IsOperationSuccessful)
                        {
                            // The earlier values are saved only after the device accepted the
                            // write, so the -1 sentinels mark that no limit was changed.
                            ActualUserLimitFreqBeforeChange = deviceMinFrequency;
                            ActualFreqBeforeChange = DeviceContext.Instance.SteadyState.Frequency.CurrentValue;
                            DeviceContext.Instance.SteadyState.Frequency.Min = newLowLimit;
                        }
                    }
                    else if (hardwareMinFrequency != -1 && deviceMinFrequency != -1 && deviceMinFrequency < 16 && testFrequency < 16 && testFrequency > deviceMinFrequency + 1)
                    {
                        int newLowLimit = Convert.ToInt32(Math.Floor(testFrequency));

                        if (communicationService.Write("freq:low " + newLowLimit.ToString()).IsOperationSuccessful)
                        {
                            ActualUserLimitFreqBeforeChange = deviceMinFrequency;
                            ActualFreqBeforeChange = DeviceContext.Instance.SteadyState.Frequency.CurrentValue;
                            DeviceContext.Instance.SteadyState.Frequency.Min = newLowLimit;
                        }
                    }

                    // The test frequency is set whether or not either branch changed the low
                    // limit.
                    DeviceContext.Instance.SteadyState.Frequency.CurrentValue = testFrequency;
                    result = true;
                }
            }
            return result;
        }
    }
}
