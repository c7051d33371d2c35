/*
 * Drives a DO-160 firmware-mode test screen: one shared view and view model, a running estimate of
 * test duration and end time, a check of steady-state settings before a run, the run itself as
 * SCPI commands with operation-complete polling, and saving, loading and reporting of the chosen
 * settings. Item-change handlers add a fixed span to TotalTime and dtTime when a test is checked
 * and subtract it when the test is unchecked, while mode messages reset both. A run flows from
 * StartCommandHandler through OnStartCommand, the three Run*Tests loops, RunSpecificTest and
 * WaitForPollStatus, stopped by bUserAborted or the token. Saved and loaded settings pass through
 * DeviceContext.Instance.RTCAFirmwareMode.
 */
using NorveRex.Controller;
using NorveRex.PresentationEntities;
using NorveRex.Views.TestStandards.DO160.Firmware.FirmwareModeD.Report;
using PowerSeries.Communication.Contracts.Exceptions;
using PowerSeries.Core.Mvvm;
using PowerSeries.Core.Mvvm.Extensions;
using PowerSeries.Core.Mvvm.Helpers;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Media;
using Unity;
using PowerSeries;
using NorveRex.PresentationEntities.Enums;
using OpenFileDialog = System.Windows.Forms.OpenFileDialog;
using SaveFileDialog = System.Windows.Forms.SaveFileDialog;
using TestProgressItem = PowerSeries.PresentationEntities.TestProgressItem;
using TestProgressItemType = PowerSeries.PresentationEntities.TestProgressItemType;
using PowerSeries.Common.Enums;
using System.Text;
using System.Globalization;
using PowerSeries.Services;
using PowerSeries.Common.Logging;
using PowerSeries.Core.Mvvm.Messanger;using Telerik.ReportViewer.Wpf;
using Telerik.Reporting;

namespace NorveRex.Views.TestStandards.DO160.Firmware.FirmwareModeD
{
    /// <summary>
    /// Reaches the view and view model only through static fields, so any instance of this class
    /// reads and writes the same screen state. The public constructor can still be called again; a
    /// second call would replace the commands on the shared view model and add a second set of
    /// change handlers to its collections.
    /// </summary>
    public class DO160FirmwareModeDViewController
    {
        /// <summary>
        /// Built in the static constructor only after view and viewModel exist, because the
        /// instance constructor dereferences viewModel straight away.
        /// </summary>
        public static readonly DO160FirmwareModeDViewController Instance;
        /// <summary>
        /// Static, so the control is created once per application domain and every caller of View
        /// gets this same instance.
        /// </summary>
        private static DO160FirmwareModeDControl view;
        /// <summary>
        /// Static and shared with the view as its DataContext; the instance constructor, every
        /// handler and the background test thread all work on this one object.
        /// </summary>
        private static DO160FirmwareModeDViewModel viewModel;
        /// <summary>
        /// Resolved by name from the Unity container in each constructor call; it sends SCPI
        /// commands, switches the output relay, registers the view model and writes status-bar
        /// text.
        /// </summary>
        private ApplicationController controller;
        /// <summary>
        /// Static and assigned in the static constructor after Instance has been created, so the
        /// instance constructor must not use it; only the Run*Tests methods and WaitForPollStatus
        /// read it.
        /// </summary>
        private static DeviceCommunicationService communicationService;
        /// <summary>
        /// A new source is created on every start; the Run*Tests loops, RunSpecificTest and
        /// WaitForPollStatus call ThrowIfCancellationRequested on its token, and the resulting
        /// exception ends the run in StartCommandHandler's catch.
        /// </summary>
        private CancellationTokenSource cancelTokenSource;
        /// <summary>
        /// Running duration estimate. Each item handler adds a fixed span when a test becomes
        /// checked and subtracts the same kind of span when it is cleared; mode messages reset it
        /// to zero and UpdateUISettings parses it from a saved file.
        /// </summary>
        private TimeSpan TotalTime;
        /// <summary>
        /// Projected finish clock time, moved by exactly the same spans as TotalTime so EndTime and
        /// TestDuration stay in step; reset to the current time by the mode messages.
        /// </summary>
        private DateTime dtTime;
        /// <summary>
        /// Set by OnAbortCommand and cleared by Initialize and OnStartCommand. The test loops skip
        /// the remaining tests once it is set, and WaitForPollStatus leaves its loop, so an abort
        /// ends the run without throwing.
        /// </summary>
        private bool bUserAborted = false;
        /// <summary>
        /// Repetition count last applied to the duration estimate for power interruption, kept so
        /// unchecking the test or changing the repeat value removes the same number of extra
        /// 3-second blocks that were added before.
        /// </summary>
        private int iIntrRepeat;
        /// <summary>
        /// Replaced with a new report object each time TestReport or PrintReport runs.
        /// </summary>
        private DO160FirmwareModeReport FirmwareModeReport;
        /// <summary>
        /// Cold task created in StartCommandHandler and started separately, so it can be awaited
        /// for the real end of the run.
        /// </summary>
        private Task runTask;

        /// <summary>
        /// The order of the statements matters: view and viewModel must be assigned and bound
        /// before Instance is constructed, since the instance constructor registers the view model
        /// and sets commands on it.
        /// </summary>
        static DO160FirmwareModeDViewController()
        {
            view = new DO160FirmwareModeDControl();
            viewModel = new DO160FirmwareModeDViewModel();
            // Binding the view model as DataContext here lets the XAML commands and properties
            // work before any controller instance exists.
            view.DataContext = viewModel;
            Instance = new DO160FirmwareModeDViewController();
            // The `as` cast yields null if the container returns an object of another type.
            communicationService = DeviceContext.Instance.UnityContainer.Resolve(typeof(DeviceCommunicationService), "DeviceCommunicationService") as DeviceCommunicationService;
        }

        /// <summary>
        /// Wires every command, picks default selections, subscribes to item changes of the test
        /// collections and phases, and registers for three steady-state messages. Handlers for
        /// standards, groups, test modes and DC categories are added later in view_Loaded.
        /// </summary>
        public DO160FirmwareModeDViewController()
        {
            controller = DeviceContext.Instance.UnityContainer.Resolve(
                typeof(ApplicationController), "ApplicationController") as ApplicationController;

            // Uses the ViewModel property, which returns the shared static field, so the
            // application controller registers the same view model the view is bound to.
            controller.RegisterViewModel(ViewModel);


            // All CanExecute callbacks in this class return true and the string parameter is
            // ignored, so these commands never disable themselves; button state has to come from
            // other view-model properties such as TestStart.
            viewModel.StartCommand = new RelayCommand<string>((param) => StartCommandHandler(), (param) => CanExecuteStartCommand());

            viewModel.AbortCommand = new RelayCommand<string>((param) => AbortCommandHandler(), (param) => CanExecuteAbortCommand());

            viewModel.ShowTestReportCommand = new RelayCommand<string>((param) => ShowReportCommandHandler(), (param) => CanExecuteShowReportCommand());

            viewModel.SaveCommand = new RelayCommand<string>((param) => SaveCommandHandler(), (param) => CanExecuteSaveCommand());

            viewModel.OpenCommand = new RelayCommand<string>((param) => OpenCommandHandler(), (param) => CanExecuteOpenCommand());

            viewModel.PrintReportCommand = new RelayCommand<string>((CommandArgument) => PrintReportCommandHandler(), (CommandArgument) => CanExecutePrintReportCommand());

            // Indexes [0] without a count check, so an empty FrequencyCollection,
            // VoltageCollection or PowerCollection throws here and the constructor fails;
            // invariant culture keeps a decimal point in the stored string.
            ViewModel.FreqSelectedValue = viewModel.FrequencyCollection[0].ToString(CultureInfo.InvariantCulture);

            ViewModel.VoltageSelectedValue = viewModel.VoltageCollection[0].ToString(CultureInfo.InvariantCulture);

            ViewModel.PowerSelectedValue = viewModel.PowerCollection[0].ToString(CultureInfo.InvariantCulture);

            ViewModel.PowerRepeatationValue = 2; // set to 2 as default repeatation value

            // These three selections are guarded by Count, so an empty list leaves the selection
            // unset instead of throwing.
            if (viewModel.TestStandards.Count > 0)
                viewModel.SelectedStandard = viewModel.TestStandards[0];

            if (viewModel.GroupSelectors.Count > 0)
                viewModel.SelectedGroupSelector = viewModel.GroupSelectors[0];

            if (viewModel.DCCategory.Count > 0)
                viewModel.SelectedDCCategory = viewModel.DCCategory[0];

            // Each item notification changes TotalTime and dtTime: the handler reads the item's
            // IsChecked and adds its span when true or subtracts it when false.
            ViewModel.NormalCollection.ItemPropertyChanged += new PropertyChangedEventHandler(NormalCollection_ItemPropertyChanged);

            
            viewModel.EmergencyCollection.ItemPropertyChanged += new PropertyChangedEventHandler(EmergencyCollection_ItemPropertyChanged);

           viewModel.AbnormalCollection.ItemPropertyChanged += new PropertyChangedEventHandler(AbnormalCollection_ItemPropertyChanged);

            // Keeps SelectedPhase following whichever phase option becomes checked.
            viewModel.Phases.ItemPropertyChanged += new PropertyChangedEventHandler(Phases_ItemPropertyChanged);

            // The rest of the collection handlers are attached when the control loads, together
            // with the phase enable state that depends on the current phase mode.
            view.Loaded += new RoutedEventHandler(view_Loaded);

            // Each of these three messages resets the duration estimate and rebuilds the normal,
            // emergency and abnormal lists, because the available tests depend on voltage mode,
            // phase mode and voltage range.
            PowerSeries.Core.Mvvm.Messanger.Messenger.Default.Register<NorveRex.PresentationEntities.SteadyStateVoltageModeMessage>(this, new System.Action<SteadyStateVoltageModeMessage>(this.voltageModes_Selected));
            PowerSeries.Core.Mvvm.Messanger.Messenger.Default.Register<NorveRex.PresentationEntities.PhaseModeMessage>(this, new System.Action<PhaseModeMessage>(this.phaseModes_Selected));
            PowerSeries.Core.Mvvm.Messanger.Messenger.Default.Register<NorveRex.PresentationEntities.SteadyStateVoltageRangeModeMessage>(this, new System.Action<SteadyStateVoltageRangeModeMessage>(this.voltageRangeModes_Selected));
            // Starts the report with an empty normal list; TestReport and PrintReport later point
            // it at the view model's live collections.
            ViewModel.FirmwareReport.NormalCollection = new ObservableCollectionEx<FirmwareType>();
	    // Only PowerRepeatationValue is acted on by this handler, to rescale the
	    // power-interruption part of the estimate.
	    viewModel.PropertyChanged += viewModel_PropertyChanged;
        }

        /// <summary>
        /// Records a phase only when it becomes checked; unchecking does not clear SelectedPhase,
        /// so the last checked option stays selected until another one is checked.
        /// </summary>
        private void Phases_ItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OptionItem<IEC411PhaseSelection> item = sender as OptionItem<IEC411PhaseSelection>;
            if (item.IsChecked)
            {
                viewModel.SelectedPhase = item;
                
            }
        }

        /// <summary>
        /// Both accessors go through the static field, so the private setter would also change the
        /// view model seen by the view's owner and by every handler.
        /// </summary>
        public DO160FirmwareModeDViewModel ViewModel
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
        public DO160FirmwareModeDControl View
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
        /// Returns the class's own type name, so renaming the class changes this value.
        /// </summary>
        public string Name
        {
            get
            {
                return typeof(DO160FirmwareModeDViewController).Name;
            }
        }

        /// <summary>
        /// Yields "DO 160-Rev-D-Firmware".
        /// </summary>
        public string ViewName
        {
            get
            {
                return "DO 160-" + "Rev-D" + "-Firmware";
            }
        }

        /// <summary>
        /// Resets run state and reloads the three test lists from the view model's defaults.
        /// TotalTime is not cleared here, so the end time is now plus whatever duration is already
        /// accumulated; for example 00:35:00 at 10:00 gives EndTime 10:35 in short-time format.
        /// </summary>
        public void Initialize()
        {
            ViewModel.TestStart = false;

            dtTime = System.DateTime.Now;
            dtTime = dtTime.Add(TotalTime);
            // Clearing the stored repeat count means the next power-interruption uncheck subtracts
            // only the first 3-second block.
            iIntrRepeat = 0;
            bUserAborted = false;

            viewModel.TestDuration = TotalTime.ToString();
            viewModel.EndTime = dtTime.ToShortTimeString();

            // Each list is cleared and refilled in place rather than replaced, so bindings and the
            // item-change subscriptions made in the constructor stay on the same collection
            // objects.
            viewModel.NormalCollection.Clear();
            foreach (FirmwareType data in viewModel.GetNormalTestData())
            {
                viewModel.NormalCollection.Add(data);
            }
            viewModel.EmergencyCollection.Clear();
            foreach (FirmwareType data in viewModel.GetEmergencyTestData())
            {
                viewModel.EmergencyCollection.Add(data);
            }
            viewModel.AbnormalCollection.Clear();
            foreach (FirmwareType data in viewModel.GetAbnormalTestData())
            {
                viewModel.AbnormalCollection.Add(data);
            }

            // Loads fonts packed under the application's resources folder; FirstOrDefault gives
            // null when none are found, leaving Digitalfont null.
            var fontFamilies = Fonts.GetFontFamilies(new Uri("pack://application:,,,/"),
                                              "./resources/");
            FontFamily font = fontFamilies.FirstOrDefault();
            viewModel.Digitalfont = font;
            // Category options apply only to DC mode, so every other voltage mode hides them.
            if (DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.DC)
            {
                ViewModel.ShowCategories = true;
            }
            else
                ViewModel.ShowCategories = false;
        }

        /// <summary>
        /// Validates the steady-state settings for the current voltage and phase mode and records
        /// the outcome both in the returned result and on the view model (TestStart, ShowMsg,
        /// HintMsg, ShowFirmwareMode). Success starts true and any failing branch sets it false and
        /// appends its hint. On success with takeActionAfterPrerequisitesCheck true, the hint is
        /// cleared; StartCommandHandler passes false, so it leaves the current hint as it is.
        /// </summary>
        public SimpleOperationResult CheckforTestPrerequisites(bool takeActionAfterPrerequisitesCheck = true)
        {
            SimpleOperationResult result = new SimpleOperationResult();

            StringBuilder operationMessageBuilder = new StringBuilder();

            result.IsOperationSuccessful = true;

            // Read once for the branch choice; the phase, frequency, voltage and waveform values
            // below are read from DeviceContext at each use.
            VoltageMode Voltagemode = DeviceContext.Instance.SteadyState.VoltageMode.Value;

            // These two header lines open every message, so the status-bar text and ErrorMessage
            // show the criteria heading before the specific hint.
            operationMessageBuilder.AppendLine("DO160 firmware mode test should meet below criteria to run test");
            operationMessageBuilder.AppendLine("=============================================");

            if (Voltagemode == VoltageMode.AC)
            {
                ViewModel.ShowFirmwareMode = true;

                // Single phase needs frequency 360–800 Hz inclusive, phase A at 0° and a sine
                // waveform on phase A, and only then is the voltage checked; a failure of either
                // test produces the same hint text.
                if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.SinglePhaseMode)
                {
                    if (((DeviceContext.Instance.SteadyState.Frequency.CurrentValue >= 360) && (DeviceContext.Instance.SteadyState.Frequency.CurrentValue <= 800)) && (DeviceContext.Instance.SteadyState.Phases[0].PhaseAngle == 0) && controller.IsSineWaveform(DeviceContext.Instance.SteadyState.Phases[0].WaveformName))
                        {
                        // Voltage must lie in 114–116 V or 228–232 V, both inclusive: 115 V
                        // passes, 120 V and 117 V fail.
                        if (((DeviceContext.Instance.SteadyState.Voltage.CurrentValue >= 114) && (DeviceContext.Instance.SteadyState.Voltage.CurrentValue <= 116)) || ((DeviceContext.Instance.SteadyState.Voltage.CurrentValue >= 228) && (DeviceContext.Instance.SteadyState.Voltage.CurrentValue <= 232)))
                        {
                            ViewModel.TestStart = true;
                            ViewModel.ShowMsg = false;
                        }
                        else
                        {
                            result.IsOperationSuccessful = false;
                            ViewModel.HintMsg = "Steady State settings are in AC Mode must be between 114V and 116V or 228V and 232V, \n Frequency must be between 360 to 800Hz.Waveform must be sinewave.\n In 3 Phase φA=0°,φB=240°,φC=120°";
                            operationMessageBuilder.AppendLine(ViewModel.HintMsg);
                            ViewModel.ShowMsg = true;
                            ViewModel.TestStart = false;
                            result.IsOperationSuccessful = false;

                        }
                    }
                    else
                    {
                        ViewModel.HintMsg = "Steady State settings are in AC Mode must be between 114V and 116V or 228V and 232V, \n Frequency must be between 360 to 800Hz.Waveform must be sinewave.\n In 3 Phase φA=0°,φB=240°,φC=120°";
                        ViewModel.ShowMsg = true;
                        ViewModel.TestStart = false;
                        result.IsOperationSuccessful = false;
                        operationMessageBuilder.AppendLine(ViewModel.HintMsg);                        
                    }
                }
                else if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.TwoPhaseMode)
                {
                    if (((DeviceContext.Instance.SteadyState.Frequency.CurrentValue >= 360) && (DeviceContext.Instance.SteadyState.Frequency.CurrentValue <= 800)) && (controller.IsSineWaveform(DeviceContext.Instance.SteadyState.Phases[0].WaveformName) && controller.IsSineWaveform(DeviceContext.Instance.SteadyState.Phases[2].WaveformName)) && (DeviceContext.Instance.SteadyState.Phases[0].PhaseAngle == 0)
                        && ((DeviceContext.Instance.SteadyState.Phases[2].PhaseAngle == 90) || (DeviceContext.Instance.SteadyState.Phases[2].PhaseAngle == 180))
                        && (((DeviceContext.Instance.SteadyState.Voltage.CurrentValue >= 114) && (DeviceContext.Instance.SteadyState.Voltage.CurrentValue <= 116)) || ((DeviceContext.Instance.SteadyState.Voltage.CurrentValue >= 228) && (DeviceContext.Instance.SteadyState.Voltage.CurrentValue <= 232))))
                    {
                        ViewModel.TestStart = true;
                        ViewModel.ShowMsg = false;
                    }
                    else
                    {
                        ViewModel.HintMsg = "Steady State settings are in AC Mode must be between 114V and 116V or 228V and 232V,\n Frequency must be between 360 to 800Hz. \n Waveform must be sinewave. \n In 2 Phase φA=0°,φC=90° or 180°";
                        ViewModel.ShowMsg = true;
                        ViewModel.TestStart = false;
                        result.IsOperationSuccessful = false;
                        operationMessageBuilder.AppendLine(ViewModel.HintMsg);                        
                    }
                }
                else
                {
                    if ((((DeviceContext.Instance.SteadyState.Frequency.CurrentValue >= 360) && (DeviceContext.Instance.SteadyState.Frequency.CurrentValue <= 800)) && controller.IsSineWaveform(DeviceContext.Instance.SteadyState.Phases[0].WaveformName) && controller.IsSineWaveform(DeviceContext.Instance.SteadyState.Phases[1].WaveformName) && controller.IsSineWaveform(DeviceContext.Instance.SteadyState.Phases[2].WaveformName)) && ((DeviceContext.Instance.SteadyState.Phases[0].PhaseAngle == 0) && (DeviceContext.Instance.SteadyState.Phases[1].PhaseAngle == 240) && (DeviceContext.Instance.SteadyState.Phases[2].PhaseAngle == 120))
                        && (((DeviceContext.Instance.SteadyState.Voltage.CurrentValue >= 114) && (DeviceContext.Instance.SteadyState.Voltage.CurrentValue <= 116)) || ((DeviceContext.Instance.SteadyState.Voltage.CurrentValue >= 228) && (DeviceContext.Instance.SteadyState.Voltage.CurrentValue <= 232))))
                    {
                        ViewModel.TestStart = true;
                        ViewModel.ShowMsg = false;
                    }
                    else
                    {
                        ViewModel.HintMsg = "Steady State settings are in AC Mode must be between 114V and 116V or 228V and 232V,\n Frequency must be between 360 to 800Hz. \n Waveform must be sinewave. \n In 3 Phase φA=0°,φB=240°,φC=120°";
                        ViewModel.ShowMsg = true;
                        ViewModel.TestStart = false;
                        result.IsOperationSuccessful = false;
                        operationMessageBuilder.AppendLine(ViewModel.HintMsg);                        
                    }
                }
            }
            else if (Voltagemode == VoltageMode.DC)
            {
                ViewModel.ShowFirmwareMode = true;
                if (((DeviceContext.Instance.SteadyState.Voltage.CurrentValue >= 13) && (DeviceContext.Instance.SteadyState.Voltage.CurrentValue <= 15)) || ((DeviceContext.Instance.SteadyState.Voltage.CurrentValue >= 27) && (DeviceContext.Instance.SteadyState.Voltage.CurrentValue <= 29)))
                {
                    ViewModel.ShowMsg = false;
                    ViewModel.TestStart = true;                    
                }
                else
                {
                    ViewModel.HintMsg = "Steady State settings are in DC Mode must be 27V to 29V or 13V to 15V";
                    ViewModel.ShowMsg = true;
                    ViewModel.TestStart = false;
                    result.IsOperationSuccessful = false;
                    operationMessageBuilder.AppendLine(ViewModel.HintMsg);                    
                }
            }
            else
            {
                ViewModel.ShowFirmwareMode = false;
                ViewModel.HintMsg = "FirmwareMode is not applicable for the AC+DC Voltage Mode.";
                ViewModel.ShowMsg = true;
                ViewModel.TestStart = false;
                result.IsOperationSuccessful = false;
                operationMessageBuilder.AppendLine(ViewModel.HintMsg);                
            }

            // The status bar gets the whole message only on failure; a success sends nothing
            // there.
            if (!result.IsOperationSuccessful)
            {
                controller.NotifyToStatusBar(operationMessageBuilder.ToString());
            }
            else if (takeActionAfterPrerequisitesCheck)
            {
                viewModel.ShowMsg = false;
                viewModel.HintMsg = "";
            }

            // Set on success as well, in which case it holds only the two header lines.
            result.ErrorMessage = operationMessageBuilder.ToString();

            return result;
        }

        /// <summary>
        /// Attaches the change handlers for standards, group selectors, test modes and DC
        /// categories, then enables and checks phase options to match the phase mode. The fourth
        /// phase entry is checked in three-phase and two-phase mode and the first in single phase,
        /// so OnStartCommand always finds a checked phase after loading.
        /// </summary>
        private void view_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (viewModel != null)
                {
                    ViewModel.TestStart = false;
                }
                viewModel.TestStandards.ItemPropertyChanged += new PropertyChangedEventHandler(TestStandards_ItemPropertyChanged);

                viewModel.GroupSelectors.ItemPropertyChanged += new PropertyChangedEventHandler(GroupSelectors_ItemPropertyChanged);

                viewModel.TestModes.ItemPropertyChanged += new PropertyChangedEventHandler(VoltageRanges_ItemPropertyChanged);

                ViewModel.DCCategory.ItemPropertyChanged += new PropertyChangedEventHandler(DCCategory_ItemPropertyChanged);

                VoltageMode Voltagemode = DeviceContext.Instance.SteadyState.VoltageMode.Value;

                // Phase options are shown for AC and DC; any other voltage mode hides them without
                // changing their checked state.
                if (Voltagemode == VoltageMode.AC || Voltagemode == VoltageMode.DC)
                {
                    if (ViewModel.Phases != null)
                    {
                        ViewModel.ShowPhases = true;

                        // Three phase enables all four entries; two phase disables the second
                        // entry, matching the phases used by the two-phase prerequisite check.
                        if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.ThreePhaseMode)
                        {
                            ViewModel.Phases[0].IsEnabled = true;
                            ViewModel.Phases[1].IsEnabled = true;
                            ViewModel.Phases[2].IsEnabled = true;
                            ViewModel.Phases[3].IsEnabled = true;
                            ViewModel.Phases[3].IsChecked = true;
                        }
                        else if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.TwoPhaseMode)
                        {
                            ViewModel.Phases[0].IsEnabled = true;
                            ViewModel.Phases[1].IsEnabled = false;
                            ViewModel.Phases[2].IsEnabled = true;
                            ViewModel.Phases[3].IsEnabled = true;
                            ViewModel.Phases[3].IsChecked = true;
                        }
                        else
                        {
                            ViewModel.Phases[0].IsEnabled = true;
                            ViewModel.Phases[1].IsEnabled = false;
                            ViewModel.Phases[2].IsEnabled = false;
                            ViewModel.Phases[3].IsEnabled = false;
                            ViewModel.Phases[0].IsChecked = true;
                        }
                    }
                }
                else
                {
                    ViewModel.ShowPhases = false;
                }

                
            }
            catch (Exception)
            {
                
                // Rethrows the exception unchanged, keeping its original stack trace.
                throw;
            }
           
        }

        /// <summary>
        /// Rescales the power-interruption part of the estimate when PowerRepeatationValue changes
        /// while that test is checked. It first removes the extra blocks for the old count and then
        /// adds blocks for the new one: old count 2 and new count 4 subtract one 3-second block and
        /// add three, a net gain of 6 seconds. Runs on the UI thread through Dispatcher.Invoke.
        /// </summary>
        private void viewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
		System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                DO160FirmwareModeDViewModel viewmodel = sender as DO160FirmwareModeDViewModel;
                if (viewmodel.NormalCollection != null)
                {
                    // Three seconds per repetition; the first repetition is counted by the
                    // NormalCollection handler when the test is checked, so these loops start at
                    // 2.
                    TimeSpan powtime1 = new TimeSpan(0, 0, 03);

                    foreach (FirmwareType item in viewmodel.NormalCollection)
                    {
                        if (e.PropertyName == "PowerRepeatationValue")
                        {
                            // Matches the item by its display name here, whereas the
                            // NormalCollection handler matches by Type; renaming the item would
                            // stop this rescaling.
                            if ((item.Name == "Power Interruption #") && (item.IsChecked))
                            {
                                for (int i = 2; i <= iIntrRepeat; i++)
                                {
                                    TotalTime = TotalTime.Subtract(powtime1);
                                    dtTime = dtTime.Subtract(powtime1);
                                }
                                        // With a new value of zero, the old extra blocks are
                                        // removed and no new ones are added.
                                        if ((double)ViewModel.PowerRepeatationValue != 0)
                                        {
                                    iIntrRepeat = Convert.ToInt32(ViewModel.PowerRepeatationValue, CultureInfo.InvariantCulture);
                                            for (int i = 2; i <= iIntrRepeat; i++)
                                            {
                                                TotalTime = TotalTime.Add(powtime1);
                                                dtTime = dtTime.Add(powtime1);
                                            }
                                }
                                viewModel.TestDuration = TotalTime.ToString();
                                viewModel.EndTime = dtTime.ToShortTimeString();
                            }
                        }
                    }
                }
            });
        }

        /// <summary>
        /// On a voltage range change, the estimate restarts at zero duration ending now, and the
        /// lists are rebuilt on the UI thread because they are bound to the view.
        /// </summary>
        private void voltageRangeModes_Selected(SteadyStateVoltageRangeModeMessage message)
        {
            if (message != null)
            {
                dtTime = System.DateTime.Now;
                TotalTime = new System.TimeSpan(0, 0, 0);
                viewModel.TestDuration = TotalTime.ToString();
                viewModel.EndTime = dtTime.ToShortTimeString();

                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    viewModel.NormalCollection.Clear();
                    foreach (FirmwareType data in viewModel.GetNormalTestData())
                    {
                        viewModel.NormalCollection.Add(data);
                    }
                    viewModel.EmergencyCollection.Clear();
                    foreach (FirmwareType data in viewModel.GetEmergencyTestData())
                    {
                        viewModel.EmergencyCollection.Add(data);
                    }
                    viewModel.AbnormalCollection.Clear();
                    foreach (FirmwareType data in viewModel.GetAbnormalTestData())
                    {
                        viewModel.AbnormalCollection.Add(data);
                    }
                });
            }
        }
        /// <summary>
        /// Same reset and rebuild as for a voltage range change, triggered by a phase mode change.
        /// </summary>
        private void phaseModes_Selected(PhaseModeMessage message)
        {
            if (message != null)
            {
                dtTime = System.DateTime.Now;
                TotalTime = new System.TimeSpan(0, 0, 0);
                viewModel.TestDuration = TotalTime.ToString();
                viewModel.EndTime = dtTime.ToShortTimeString();

                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    viewModel.NormalCollection.Clear();
                    foreach (FirmwareType data in viewModel.GetNormalTestData())
                    {
                        viewModel.NormalCollection.Add(data);
                    }
                    viewModel.EmergencyCollection.Clear();
                    foreach (FirmwareType data in viewModel.GetEmergencyTestData())
                    {
                        viewModel.EmergencyCollection.Add(data);
                    }
                    viewModel.AbnormalCollection.Clear();
                    foreach (FirmwareType data in viewModel.GetAbnormalTestData())
                    {
                        viewModel.AbnormalCollection.Add(data);
                    }
                });
            }
        }
        /// <summary>
        /// Same reset and rebuild as the other mode messages, then it sets category and group
        /// visibility from the new voltage mode: DC shows categories and hides groups, and AC shows
        /// groups only if EUROCAE is checked. In AC without EUROCAE, ShowGroups keeps its previous
        /// value.
        /// </summary>
        private void voltageModes_Selected(SteadyStateVoltageModeMessage message)
        {
            VoltageMode voltageMode = message.VoltageMode.Value;
            if (message != null)
            {
                dtTime = System.DateTime.Now;
                TotalTime = new System.TimeSpan(0, 0, 0);
                viewModel.TestDuration = TotalTime.ToString();
                viewModel.EndTime = dtTime.ToShortTimeString();

                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    viewModel.NormalCollection.Clear();
                    foreach (FirmwareType data in viewModel.GetNormalTestData())
                    {
                        viewModel.NormalCollection.Add(data);
                    }
                    viewModel.EmergencyCollection.Clear();
                    foreach (FirmwareType data in viewModel.GetEmergencyTestData())
                    {
                        viewModel.EmergencyCollection.Add(data);
                    }
                    viewModel.AbnormalCollection.Clear();
                    foreach (FirmwareType data in viewModel.GetAbnormalTestData())
                    {
                        viewModel.AbnormalCollection.Add(data);
                    }
                });
            }
            if (voltageMode == VoltageMode.DC)
            {
                ViewModel.ShowCategories = true;
                viewModel.ShowGroups = false;
            }
            else
                ViewModel.ShowCategories = false;

            if (voltageMode == VoltageMode.AC)
            {
                // Matches EUROCAE by its text here, while most other handlers match by the
                // FirmwareTestRevision value.
                if(viewModel.TestStandards.Any(x => x.Text.Equals("EUROCAE") && x.IsChecked))
                {
                    ViewModel.ShowCategories = false;
                    viewModel.ShowGroups = true;
                }
                    
            }
        }



        /// <summary>
        /// Keeps the duration estimate in step with the normal-test list. The span for an item
        /// depends on the standard and group in force at the moment it is toggled, so an item
        /// checked under one group and unchecked under another subtracts a different span. Example
        /// without EUROCAE: checking VoltFreqMinimum (30 min) and VoltMinimum (31 min) moves
        /// TotalTime to 01:01:00.
        /// </summary>
        private void NormalCollection_ItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            FirmwareType normalitem = sender as FirmwareType;

            if (viewModel.TestStandards.Any(x => (x.Value == FirmwareTestRevision.EUROCAE) && (x.IsChecked)))
            {
                // EUROCAE with Group 2 or 3 uses the longer spans: 60 minutes per
                // voltage-frequency or unbalance test and 391 s (6 min 31 s) for surge.
                if (viewModel.GroupSelectors.Any(x => ((x.Text.Equals("Group 2")) && (x.IsChecked))) || viewModel.GroupSelectors.Any(x => ((x.Text.Equals("Group 3")) && (x.IsChecked))))
                {
                    if ((normalitem.Type == FirmwareTestTypes.VoltFreqMinimum) || (normalitem.Type == FirmwareTestTypes.VoltFreqMaximum) || (normalitem.Type == FirmwareTestTypes.VoltageUnbalance))
                    {
                        // TimeSpan normalizes 60 minutes to one hour, so TestDuration shows
                        // 01:00:00.
                        TimeSpan voltFreqTime = new TimeSpan(0, 60, 00);
                        if (normalitem.IsChecked)
                        {
                            TotalTime = TotalTime.Add(voltFreqTime);
                            dtTime = dtTime.Add(voltFreqTime);
                        }
                        else
                        {
                            TotalTime = TotalTime.Subtract(voltFreqTime);
                            dtTime = dtTime.Subtract(voltFreqTime);
                        }
                    }
                    if (normalitem.Type == FirmwareTestTypes.VoltageSurge)
                    {
                        TimeSpan voltSurgeTime = new TimeSpan(0, 0, 391);
                        if (normalitem.IsChecked)
                        {
                            TotalTime = TotalTime.Add(voltSurgeTime);
                            dtTime = dtTime.Add(voltSurgeTime);
                        }
                        else
                        {
                            TotalTime = TotalTime.Subtract(voltSurgeTime);
                            dtTime = dtTime.Subtract(voltSurgeTime);
                        }
                    }
                }
                else
                {
                    // EUROCAE with Group 1 or with no group checked uses 30 minutes for these
                    // tests and 331 s (5 min 31 s) for surge.
                    if ((normalitem.Type == FirmwareTestTypes.VoltFreqMinimum) || (normalitem.Type == FirmwareTestTypes.VoltFreqMaximum) || (normalitem.Type == FirmwareTestTypes.VoltageUnbalance))
                    {
                        TimeSpan voltFreqTime = new TimeSpan(0, 30, 00);
                        if (normalitem.IsChecked)
                        {
                            TotalTime = TotalTime.Add(voltFreqTime);
                            dtTime = dtTime.Add(voltFreqTime);
                        }
                        else
                        {
                            TotalTime = TotalTime.Subtract(voltFreqTime);
                            dtTime = dtTime.Subtract(voltFreqTime);
                        }
                    }

                    if (normalitem.Type == FirmwareTestTypes.VoltageSurge)
                    {
                        TimeSpan voltSurgeTime = new TimeSpan(0, 0, 331);
                        if (normalitem.IsChecked)
                        {
                            TotalTime = TotalTime.Add(voltSurgeTime);
                            dtTime = dtTime.Add(voltSurgeTime);
                        }
                        else
                        {
                            TotalTime = TotalTime.Subtract(voltSurgeTime);
                            dtTime = dtTime.Subtract(voltSurgeTime);
                        }
                    }
                }
                // Under EUROCAE, frequency transient and frequency variation each take 360 s (6
                // min); the lower blocks give the other standards 350 s and 345 s.
                if (normalitem.Type == FirmwareTestTypes.FrequencyTransient)
                {
                    TimeSpan freqTransTime = new TimeSpan(0, 0, 360);
                    if (normalitem.IsChecked)
                    {
                        TotalTime = TotalTime.Add(freqTransTime);
                        dtTime = dtTime.Add(freqTransTime);
                    }
                    else
                    {
                        TotalTime = TotalTime.Subtract(freqTransTime);
                        dtTime = dtTime.Subtract(freqTransTime);
                    }
                }
                if (normalitem.Type == FirmwareTestTypes.FrequencyVariation)
                {
                    TimeSpan freqVarTime = new TimeSpan(0, 0, 360);
                    if (normalitem.IsChecked)
                    {
                        TotalTime = TotalTime.Add(freqVarTime);
                        dtTime = dtTime.Add(freqVarTime);
                    }
                    else
                    {
                        TotalTime = TotalTime.Subtract(freqVarTime);
                        dtTime = dtTime.Subtract(freqVarTime);
                    }
                }
            }
            else
            {
                // Without EUROCAE, the same three test types take 30 minutes and surge takes 330 s
                // (5 min 30 s).
                if ((normalitem.Type == FirmwareTestTypes.VoltFreqMinimum) || (normalitem.Type == FirmwareTestTypes.VoltFreqMaximum) || (normalitem.Type == FirmwareTestTypes.VoltageUnbalance))
                {
                    TimeSpan recFreqTime = new TimeSpan(0, 30, 00);
                    if (normalitem.IsChecked)
                    {
                        TotalTime = TotalTime.Add(recFreqTime);
                        dtTime = dtTime.Add(recFreqTime);
                    }
                    else
                    {
                        TotalTime = TotalTime.Subtract(recFreqTime);
                        dtTime = dtTime.Subtract(recFreqTime);
                    }
                }
                if (normalitem.Type == FirmwareTestTypes.VoltageSurge)
                {
                    TimeSpan voltSurgeTime = new TimeSpan(0, 0, 330);
                    if (normalitem.IsChecked)
                    {
                        TotalTime = TotalTime.Add(voltSurgeTime);
                        dtTime = dtTime.Add(voltSurgeTime);
                    }
                    else
                    {
                        TotalTime = TotalTime.Subtract(voltSurgeTime);
                        dtTime = dtTime.Subtract(voltSurgeTime);
                    }
                }
            }
            // The tests from here on apply to every standard; waveform distortion is 1800 s, shown
            // as 00:30:00.
            if (normalitem.Type == FirmwareTestTypes.WaveformDistortion)
            {
                TimeSpan wavedisTime = new TimeSpan(0, 0, 1800);
                if (normalitem.IsChecked)
                {
                    TotalTime = TotalTime.Add(wavedisTime);
                    dtTime = dtTime.Add(wavedisTime);
                }
                else
                {
                    TotalTime = TotalTime.Subtract(wavedisTime);
                    dtTime = dtTime.Subtract(wavedisTime);
                }
            }
            // Minimum and maximum voltage take 31 minutes each.
            if ((normalitem.Type == FirmwareTestTypes.VoltMinimum) || (normalitem.Type == FirmwareTestTypes.VoltMaximum))
            {
                TimeSpan recMinTime = new TimeSpan(0, 31, 00);
                if (normalitem.IsChecked)
                {
                    TotalTime = TotalTime.Add(recMinTime);
                    dtTime = dtTime.Add(recMinTime);
                }
                else
                {
                    TotalTime = TotalTime.Subtract(recMinTime);
                    dtTime = dtTime.Subtract(recMinTime);
                }
            }
            // Both modulation tests take 2 minutes each.
            if ((normalitem.Type == FirmwareTestTypes.FrequencyModulation) || (normalitem.Type == FirmwareTestTypes.VoltageModulation))
            {
                TimeSpan minutetime = new TimeSpan(0, 2, 00);
                if (normalitem.IsChecked)
                {
                    TotalTime = TotalTime.Add(minutetime);
                    dtTime = dtTime.Add(minutetime);
                }
                else
                {
                    TotalTime = TotalTime.Subtract(minutetime);
                    dtTime = dtTime.Subtract(minutetime);
                }
            }
            // Counts one 3-second block for the first interruption, then reads the repeat count,
            // stores it in iIntrRepeat and adds one block per further repetition: a repeat value
            // of 2 gives 6 s. Unchecking subtracts using the stored count, not the current
            // property value, so it removes what was added.
            if (normalitem.Type == FirmwareTestTypes.PowerInterruption)
            {
                TimeSpan powtime = new TimeSpan(0, 0, 03);
                if (normalitem.IsChecked)
                {
                    TotalTime = TotalTime.Add(powtime);
                    dtTime = dtTime.Add(powtime);

                    int val = Convert.ToInt32(ViewModel.PowerRepeatationValue, CultureInfo.InvariantCulture);
                    iIntrRepeat = val;
                    for (int i = 2; i <= iIntrRepeat; i++)
                    {
                        TotalTime = TotalTime.Add(powtime);
                        dtTime = dtTime.Add(powtime);
                    }
                }
                else
                {

                    TotalTime = TotalTime.Subtract(powtime);
                    dtTime = dtTime.Subtract(powtime);

                    for (int i = 2; i <= iIntrRepeat; i++)
                    {
                        TotalTime = TotalTime.Subtract(powtime);
                        dtTime = dtTime.Subtract(powtime);
                    }

                }
            }
            // The EUROCAE exclusion keeps these from adding to the 360-second spans already
            // applied above for EUROCAE.
            if ((normalitem.Type == FirmwareTestTypes.FrequencyTransient) && !viewModel.TestStandards.Any(x => (x.Value == FirmwareTestRevision.EUROCAE) && (x.IsChecked)))
            {
                TimeSpan freqTransTime = new TimeSpan(0, 0, 350);
                if (normalitem.IsChecked)
                {
                    TotalTime = TotalTime.Add(freqTransTime);
                    dtTime = dtTime.Add(freqTransTime);
                }
                else
                {
                    TotalTime = TotalTime.Subtract(freqTransTime);
                    dtTime = dtTime.Subtract(freqTransTime);
                }
            }
            if ((normalitem.Type == FirmwareTestTypes.FrequencyVariation) && !viewModel.TestStandards.Any(x => (x.Value == FirmwareTestRevision.EUROCAE) && (x.IsChecked)))
            {
                TimeSpan freqVarTime = new TimeSpan(0, 0, 345);
                if (normalitem.IsChecked)
                {
                    TotalTime = TotalTime.Add(freqVarTime);
                    dtTime = dtTime.Add(freqVarTime);
                }
                else
                {
                    TotalTime = TotalTime.Subtract(freqVarTime);
                    dtTime = dtTime.Subtract(freqVarTime);
                }
            }
            // UnderVoltage is in the list only when DC category B or Z is checked (see
            // DCCategory_ItemPropertyChanged), and counts 32 s.
            if (normalitem.Type == FirmwareTestTypes.UnderVoltage)
            {
                TimeSpan voltSurgeTime = new TimeSpan(0, 0, 32);
                if (normalitem.IsChecked)
                {
                    TotalTime = TotalTime.Add(voltSurgeTime);
                    dtTime = dtTime.Add(voltSurgeTime);
                }
                else
                {
                    TotalTime = TotalTime.Subtract(voltSurgeTime);
                    dtTime = dtTime.Subtract(voltSurgeTime);
                }
            }
            // TestDuration uses the TimeSpan constant format, e.g. 01:01:32, which
            // UpdateUISettings can parse back after a save.
            viewModel.TestDuration = TotalTime.ToString();
            viewModel.EndTime = dtTime.ToShortTimeString();
        }

        /// <summary>
        /// Keeps the estimate in step with the emergency list. Only voltage unbalance depends on
        /// the standard and group: 60 minutes for EUROCAE with Group 2 or 3, otherwise 30 minutes.
        /// Voltage-frequency tests take 60 minutes and voltage tests 30 minutes under every
        /// standard.
        /// </summary>
        private void EmergencyCollection_ItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            FirmwareType purityitem = sender as FirmwareType;

            if (viewModel.TestStandards.Any(x => ((x.Text.Equals("EUROCAE")) && (x.IsChecked))))
            {
                if (viewModel.GroupSelectors.Any(x => ((x.Text.Equals("Group 2")) && (x.IsChecked))) || viewModel.GroupSelectors.Any(x => ((x.Text.Equals("Group 3")) && (x.IsChecked))))
                {
                    if (purityitem.Type == FirmwareTestTypes.VoltageUnbalance)
                    {
                        TimeSpan voltUnblTime = new TimeSpan(0, 60, 00);
                        if (purityitem.IsChecked)
                        {
                            TotalTime = TotalTime.Add(voltUnblTime);
                            dtTime = dtTime.Add(voltUnblTime);
                        }
                        else
                        {
                            TotalTime = TotalTime.Subtract(voltUnblTime);
                            dtTime = dtTime.Subtract(voltUnblTime);
                        }
                    }
                }
                else
                {
                    if (purityitem.Type == FirmwareTestTypes.VoltageUnbalance)
                    {
                        TimeSpan voltUnblTime = new TimeSpan(0, 30, 00);
                        if (purityitem.IsChecked)
                        {
                            TotalTime = TotalTime.Add(voltUnblTime);
                            dtTime = dtTime.Add(voltUnblTime);
                        }
                        else
                        {
                            TotalTime = TotalTime.Subtract(voltUnblTime);
                            dtTime = dtTime.Subtract(voltUnblTime);
                        }
                    }
                }
            }
            else
            {
                if (purityitem.Type == FirmwareTestTypes.VoltageUnbalance)
                {
                    TimeSpan voltUnblTime = new TimeSpan(0, 30, 00);
                    if (purityitem.IsChecked)
                    {
                        TotalTime = TotalTime.Add(voltUnblTime);
                        dtTime = dtTime.Add(voltUnblTime);
                    }
                    else
                    {
                        TotalTime = TotalTime.Subtract(voltUnblTime);
                        dtTime = dtTime.Subtract(voltUnblTime);
                    }
                }
            }
            if ((purityitem.Type == FirmwareTestTypes.VoltFreqMinimum) || (purityitem.Type == FirmwareTestTypes.VoltFreqMaximum))
            {
                TimeSpan volFreqMinTime = new TimeSpan(0, 60, 00);

                if (purityitem.IsChecked)
                {
                    TotalTime = TotalTime.Add(volFreqMinTime);
                    dtTime = dtTime.Add(volFreqMinTime);
                }
                else
                {
                    TotalTime = TotalTime.Subtract(volFreqMinTime);
                    dtTime = dtTime.Subtract(volFreqMinTime);
                }
            }
            if ((purityitem.Type == FirmwareTestTypes.VoltMinimum) || (purityitem.Type == FirmwareTestTypes.VoltMaximum))
            {
                TimeSpan volMinTime = new TimeSpan(0, 30, 00);
                if (purityitem.IsChecked)
                {
                    TotalTime = TotalTime.Add(volMinTime);
                    dtTime = dtTime.Add(volMinTime);
                }
                else
                {
                    TotalTime = TotalTime.Subtract(volMinTime);
                    dtTime = dtTime.Subtract(volMinTime);
                }
            }
            viewModel.TestDuration = TotalTime.ToString();
            viewModel.EndTime = dtTime.ToShortTimeString();
        }

        /// <summary>
        /// Keeps the estimate in step with the abnormal list. Minimum and maximum voltage depend on
        /// standard, voltage mode and group: EUROCAE in AC gives 10 minutes for Group 2 or 3 and 15
        /// minutes otherwise; DC gives 6 minutes; non-EUROCAE AC gives 5 minutes. Any other voltage
        /// mode adds nothing for these two tests.
        /// </summary>
        private void AbnormalCollection_ItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            FirmwareType normCollection = sender as FirmwareType;

            if (viewModel.TestStandards.Any(x => ((x.Value == FirmwareTestRevision.EUROCAE) && (x.IsChecked))))
            {
                if (DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.AC)
                {
                    if (viewModel.GroupSelectors.Any(x => ((x.Text.Equals("Group 2")) && (x.IsChecked))) || viewModel.GroupSelectors.Any(x => ((x.Text.Equals("Group 3")) && (x.IsChecked))))
                    {
                        if ((normCollection.Type == FirmwareTestTypes.VoltMinimum) || (normCollection.Type == FirmwareTestTypes.VoltMaximum))
                        {
                            TimeSpan minTime = new TimeSpan(0, 10, 00);
                            if (normCollection.IsChecked)
                            {
                                TotalTime = TotalTime.Add(minTime);
                                dtTime = dtTime.Add(minTime);
                            }
                            else
                            {
                                TotalTime = TotalTime.Subtract(minTime);
                                dtTime = dtTime.Subtract(minTime);
                            }

                        }
                    }
                    else
                    {
                        if ((normCollection.Type == FirmwareTestTypes.VoltMinimum) || (normCollection.Type == FirmwareTestTypes.VoltMaximum))
                        {
                            TimeSpan minTime = new TimeSpan(0, 15, 00);
                            if (normCollection.IsChecked)
                            {
                                TotalTime = TotalTime.Add(minTime);
                                dtTime = dtTime.Add(minTime);
                            }
                            else
                            {
                                TotalTime = TotalTime.Subtract(minTime);
                                dtTime = dtTime.Subtract(minTime);
                            }
                        }
                    }
                }
                else
                {
                    if ((normCollection.Type == FirmwareTestTypes.VoltMinimum) || (normCollection.Type == FirmwareTestTypes.VoltMaximum))
                    {
                        if (DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.AC)
                        {
                            TimeSpan minTime = new TimeSpan(0, 5, 00);
                            if (normCollection.IsChecked)
                            {
                                TotalTime = TotalTime.Add(minTime);
                                dtTime = dtTime.Add(minTime);
                            }
                            else
                            {
                                TotalTime = TotalTime.Subtract(minTime);
                                dtTime = dtTime.Subtract(minTime);
                            }
                        }
                        else if (DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.DC)
                        {
                            TimeSpan minTime = new TimeSpan(0, 6, 00);
                            if (normCollection.IsChecked)
                            {
                                TotalTime = TotalTime.Add(minTime);
                                dtTime = dtTime.Add(minTime);
                            }
                            else
                            {
                                TotalTime = TotalTime.Subtract(minTime);
                                dtTime = dtTime.Subtract(minTime);
                            }
                        }
                    }
                }
            }
            else
            {
                if ((normCollection.Type == FirmwareTestTypes.VoltMinimum) || (normCollection.Type == FirmwareTestTypes.VoltMaximum))
                {
                    if (DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.AC)
                    {
                        TimeSpan minTime = new TimeSpan(0, 5, 00);
                        if (normCollection.IsChecked)
                        {
                            TotalTime = TotalTime.Add(minTime);
                            dtTime = dtTime.Add(minTime);
                        }
                        else
                        {
                            TotalTime = TotalTime.Subtract(minTime);
                            dtTime = dtTime.Subtract(minTime);
                        }
                    }
                    else if (DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.DC)
                    {
                        TimeSpan minTime = new TimeSpan(0, 6, 00);
                        if (normCollection.IsChecked)
                        {
                            TotalTime = TotalTime.Add(minTime);
                            dtTime = dtTime.Add(minTime);
                        }
                        else
                        {
                            TotalTime = TotalTime.Subtract(minTime);
                            dtTime = dtTime.Subtract(minTime);
                        }
                    }
                }
            }

            // The remaining abnormal tests are fixed: voltage drop 9 s, surge 36 s, low voltage 12
            // minutes, frequency transient 390 s (6 min 30 s).
            if (normCollection.Type == FirmwareTestTypes.VoltageDrop)
            {
                TimeSpan voldropTime = new TimeSpan(0, 0, 9);

                if (normCollection.IsChecked)
                {
                    TotalTime = TotalTime.Add(voldropTime);
                    dtTime = dtTime.Add(voldropTime);
                }
                else
                {
                    TotalTime = TotalTime.Subtract(voldropTime);
                    dtTime = dtTime.Subtract(voldropTime);
                }
            }
            if (normCollection.Type == FirmwareTestTypes.VoltageSurge)
            {
                TimeSpan surgeTime = new TimeSpan(0, 0, 36);
                if (normCollection.IsChecked)
                {
                    TotalTime = TotalTime.Add(surgeTime);
                    dtTime = dtTime.Add(surgeTime);
                }
                else
                {
                    TotalTime = TotalTime.Subtract(surgeTime);
                    dtTime = dtTime.Subtract(surgeTime);
                }
            }
            if (normCollection.Type == FirmwareTestTypes.LowVoltage)
            {
                TimeSpan lowVolTime = new TimeSpan(0, 12, 00);
                if (normCollection.IsChecked)
                {
                    TotalTime = TotalTime.Add(lowVolTime);
                    dtTime = dtTime.Add(lowVolTime);
                }
                else
                {
                    TotalTime = TotalTime.Subtract(lowVolTime);
                    dtTime = dtTime.Subtract(lowVolTime);
                }
            }
            if (normCollection.Type == FirmwareTestTypes.FrequencyTransient)
            {
                TimeSpan freqTransTime = new TimeSpan(0, 0, 390);
                if (normCollection.IsChecked)
                {
                    TotalTime = TotalTime.Add(freqTransTime);
                    dtTime = dtTime.Add(freqTransTime);
                }
                else
                {
                    TotalTime = TotalTime.Subtract(freqTransTime);
                    dtTime = dtTime.Subtract(freqTransTime);
                }
            }
            viewModel.TestDuration = TotalTime.ToString();
            viewModel.EndTime = dtTime.ToShortTimeString();
        }

        /// <summary>
        /// Records the checked group and switches the frequency test offered: Group 1 uses
        /// frequency transients in both the normal and abnormal lists, while Group 2 or 3 removes
        /// them and offers frequency variations in the normal list. The Any checks before each Add
        /// keep a test from being listed twice.
        /// </summary>
        private void GroupSelectors_ItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OptionItem item = sender as OptionItem;
            if (item.IsChecked)
            {
                viewModel.SelectedGroupSelector = item;
            }

            if (viewModel.GroupSelectors.Any(x => ((x.Text.Equals("Group 1")) && (x.IsChecked))))
            {
                // Only the first matching item is removed, so the list is expected to hold at most
                // one item of each type.
                FirmwareType data4 = viewModel.NormalCollection.Where(item1 => item1.Type == FirmwareTestTypes.FrequencyVariation).FirstOrDefault();
                if (data4 != null)
                    viewModel.NormalCollection.Remove(data4);


                if (!(viewModel.NormalCollection.Any(x => x.Type == FirmwareTestTypes.FrequencyTransient)))
                {
                    viewModel.NormalCollection.Add(new FirmwareType { Name = "Frequency Transients", Type = FirmwareTestTypes.FrequencyTransient, IsEnabled = true });
                }
                if (!(viewModel.AbnormalCollection.Any(x => x.Type == FirmwareTestTypes.FrequencyTransient)))
                {
                    viewModel.AbnormalCollection.Add(new FirmwareType { Name = "Frequency Transients", Type = FirmwareTestTypes.FrequencyTransient, IsEnabled = true });
                }
            }
            else if (viewModel.GroupSelectors.Any(x => ((x.Text.Equals("Group 2")) && (x.IsChecked)) || viewModel.GroupSelectors.Any(x => ((x.Text.Equals("Group 3")) && (x.IsChecked)))))
            {
                FirmwareType data = viewModel.NormalCollection.Where(item1 => item1.Type == FirmwareTestTypes.FrequencyTransient).FirstOrDefault();
                if (data != null)
                    viewModel.NormalCollection.Remove(data);

                FirmwareType data1 = viewModel.AbnormalCollection.Where(item1 => item1.Type == FirmwareTestTypes.FrequencyTransient).FirstOrDefault();
                if (data1 != null)
                    viewModel.AbnormalCollection.Remove(data1);

                if (!(viewModel.NormalCollection.Any(x => x.Type == FirmwareTestTypes.FrequencyVariation)))
                {
                    viewModel.NormalCollection.Add(new FirmwareType { Name = "Frequency Variations", Type = FirmwareTestTypes.FrequencyVariation, IsEnabled = true });
                }
                
            }
            
        }        

        /// <summary>
        /// Records the checked standard and, in AC mode, adjusts the group options and frequency
        /// tests. EUROCAE rebuilds the groups with Group 1 checked, while DO160D1997 and AIRBUS
        /// hide groups and remove the transient and variation tests. Other standards leave the
        /// lists as they are, and non-AC modes only hide groups.
        /// </summary>
        private void TestStandards_ItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {

            OptionItem<FirmwareTestRevision> item = sender as OptionItem<FirmwareTestRevision>;
            if (item.IsChecked)
            {
                viewModel.SelectedStandard = item;
            }
            if (DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.AC)
            {
                if (viewModel.TestStandards.Any(x => ((x.Value == FirmwareTestRevision.EUROCAE) && (x.IsChecked))))
                {
                    viewModel.ShowGroups = true;

                    // The group list is rebuilt each time EUROCAE is checked, so a group chosen
                    // earlier is dropped and Group 1 becomes the selection again.
                    viewModel.GroupSelectors.Clear();
                    // IsChecked is set in the initializer before the item joins the collection, so
                    // no item change is reported for it; the Group 1 list additions below are
                    // therefore made directly.
                    viewModel.GroupSelectors.Add(new OptionItem { Text = "Group 1", IsChecked = true });
                    viewModel.GroupSelectors.Add(new OptionItem { Text = "Group 2" });
                    viewModel.GroupSelectors.Add(new OptionItem { Text = "Group 3" });
                    viewModel.SelectedGroupSelector = viewModel.GroupSelectors[0];

                    if (viewModel.GroupSelectors.Any(x => ((x.Text.Equals("Group 1")) && (x.IsChecked))))
                    {
                        if (!(viewModel.NormalCollection.Any(x => x.Type == FirmwareTestTypes.FrequencyTransient)))
                        {
                            viewModel.NormalCollection.Add(new FirmwareType { Name = "Frequency Transients", Type = FirmwareTestTypes.FrequencyTransient, IsEnabled = true });
                        }
                        if (!(viewModel.AbnormalCollection.Any(x => x.Type == FirmwareTestTypes.FrequencyTransient)))
                        {
                            viewModel.AbnormalCollection.Add(new FirmwareType { Name = "Frequency Transients", Type = FirmwareTestTypes.FrequencyTransient, IsEnabled = true });
                        }
                    }
                }
                else if (viewModel.TestStandards.Any(x => ((x.Value == FirmwareTestRevision.DO160D1997) && (x.IsChecked))) || viewModel.TestStandards.Any(x => ((x.Value == FirmwareTestRevision.AIRBUS) && (x.IsChecked))))
                {
                    viewModel.ShowGroups = false;
                    FirmwareType data1 = viewModel.NormalCollection.Where(item1 => item1.Type == FirmwareTestTypes.FrequencyTransient).FirstOrDefault();
                    if (data1 != null)
                        viewModel.NormalCollection.Remove(data1);

                    FirmwareType data2 = viewModel.AbnormalCollection.Where(item1 => item1.Type == FirmwareTestTypes.FrequencyTransient).FirstOrDefault();
                    if (data2 != null)
                        viewModel.AbnormalCollection.Remove(data2);

                    FirmwareType data4 = viewModel.NormalCollection.Where(item1 => item1.Type == FirmwareTestTypes.FrequencyVariation).FirstOrDefault();
                    if (data4 != null)
                        viewModel.NormalCollection.Remove(data4);
                }
            }
            else
                viewModel.ShowGroups = false;
        }

        
        /// <summary>
        /// Records the checked DC category and adjusts the tests that depend on it. Category A
        /// offers neither under-voltage nor low voltage, B offers both, and Z offers under-voltage
        /// only. Duplicates are avoided by the Any checks, and removals take only the first
        /// matching item.
        /// </summary>
        private void DCCategory_ItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OptionItem item = sender as OptionItem;
            if (item.IsChecked)
            {
                viewModel.SelectedDCCategory = item;
            }

            if (ViewModel.DCCategory.Any(x => ((x.Text.Equals("B")) && (x.IsChecked))) || ViewModel.DCCategory.Any(x => ((x.Text.Equals("Z")) && (x.IsChecked))))
            {
                if (!(viewModel.NormalCollection.Any(x => x.Type == FirmwareTestTypes.UnderVoltage)))
                {
                    viewModel.NormalCollection.Add(new FirmwareType { Name = "Under Voltage(Engine Start)", Type = FirmwareTestTypes.UnderVoltage, IsEnabled = true });
                }
            }
            else if (ViewModel.DCCategory.Any(x => ((x.Text.Equals("A")) && (x.IsChecked))))
            {
                FirmwareType data = viewModel.NormalCollection.Where(item1 => item1.Type == FirmwareTestTypes.UnderVoltage).FirstOrDefault();
                if (data != null)
                    viewModel.NormalCollection.Remove(data);
            }

            if (ViewModel.DCCategory.Any(x => ((x.Text.Equals("B")) && (x.IsChecked))))
            {
                if (!(viewModel.AbnormalCollection.Any(x => x.Type == FirmwareTestTypes.LowVoltage)))
                {
                    viewModel.AbnormalCollection.Add(new FirmwareType { Name = "Voltage Low", Type = FirmwareTestTypes.LowVoltage, IsEnabled = true });
                }
            }
            else if (ViewModel.DCCategory.Any(x => ((x.Text.Equals("A")) && (x.IsChecked))) || ViewModel.DCCategory.Any(x => ((x.Text.Equals("Z")) && (x.IsChecked))))
            {
                FirmwareType data = viewModel.AbnormalCollection.Where(item1 => item1.Type == FirmwareTestTypes.LowVoltage).FirstOrDefault();
                if (data != null)
                    viewModel.AbnormalCollection.Remove(data);
            }
        }

        private void VoltageRanges_ItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {


        }
        ////To control the button's status

        private bool CanExecuteStartCommand()
        {            
            return true;
        }
        private bool CanExecuteAbortCommand()
        {
            return true;
        }
        private bool CanExecuteSaveCommand()
        {
            return true;
        }
        private bool CanExecuteOpenCommand()
        {
            return true;
        }
        private bool CanExecuteShowReportCommand()
        {
            return true;
        }
        private bool CanExecutePrintReportCommand()
        {
            return true;
        }

        /// <summary>
        /// The report is built on a pool thread, which immediately marshals back to the UI thread;
        /// an exception there is rethrown by the await in this async void method and is not caught
        /// here.
        /// </summary>
        private async void PrintReportCommandHandler()
        {
            await Task.Run(() =>
            {
                PrintReport();
            });
        }

        private async void ShowReportCommandHandler()
        {
            await Task.Run(() =>
            {
                TestReport();
            });
        }

        /// <summary>
        /// The file dialog itself is shown on the UI thread inside OnOpenFirmwareSettings; this
        /// wrapper only moves the call off the command's calling thread.
        /// </summary>
        private async void OpenCommandHandler()
        {
            await Task.Run(() =>
            {
                OnOpenFirmwareSettings();
            });
        }

        /// <summary>
        /// Checks prerequisites without clearing the hint, then runs the whole sequence on a new
        /// task with a fresh token source. Any exception from the run, including the one thrown on
        /// cancellation, is logged and the start button state is restored.
        /// </summary>
        private async void StartCommandHandler()
        {
            bool takeActionAfterPrerequisitesCheck = false;

            if (!CheckforTestPrerequisites(takeActionAfterPrerequisitesCheck).IsOperationSuccessful)
                return;

            cancelTokenSource = new CancellationTokenSource();

            // Created cold with the token, so the task can be started on the thread pool and still
            // be awaited afterwards.
            runTask = new Task(OnStartCommand, cancelTokenSource.Token);

            // This await ends once Start has queued the task, not when the test finishes; the
            // await below waits for the run itself.
            await Task.Run(() => runTask.Start());
            try
            {
                await runTask;
            }
            catch (Exception exception)
            {
                Logger.Log(exception, exception.Message);
                // Restores the same flags OnStartCommand sets on normal completion, since an
                // exception skips those lines.
                ViewModel.TestStart = true;
                ViewModel.IsTestRunning = false;
            }
        }

        /// <summary>
        /// Runs on a pool thread: it clears the log, stamps the report start time, selects
        /// standard, group, phase coupling and DC category on the device, then runs normal,
        /// emergency and abnormal tests in that order. If the device isn't live, none of this is
        /// sent, but the start message and start and end times are still recorded.
        /// </summary>
        void OnStartCommand()
        {
            // This local hides the field of the same name, so the end-time estimate kept by the
            // item handlers is not moved here.
            DateTime dtTime = DateTime.Now;
            dtTime = dtTime.Add(TotalTime);
            ViewModel.EndTime = dtTime.ToShortTimeString();
            bUserAborted = false;
            ClearLogMessages();

            AddTestprogressMessage("DO 160 test Started", TestProgressItemType.Message);

            ViewModel.FirmwareReport.StartTime = DateTime.Now.ToString(CultureInfo.InvariantCulture);

            if (DeviceContext.Instance.DeviceConnectionStatus.ConnectionStatus == DeviceConnectionStatusMode.Live)
            {
                viewModel.IsTestRunning = true;
                // If no standard is checked this is null and the next line throws, which ends the
                // run through the catch in StartCommandHandler.
                OptionItem<FirmwareTestRevision> selectedStandard = viewModel.TestStandards.FirstOrDefault(x => x.IsChecked);

                if (selectedStandard.Value == FirmwareTestRevision.DO160D1997)
                {
                    controller.SendScpiCommandToDevice("do160:stan rtca");
                }
                else if (selectedStandard.Value == FirmwareTestRevision.EUROCAE)
                {
                    controller.SendScpiCommandToDevice("do160:stan eur");
                // Sends the checked group's 1-based position, so a checked second entry gives
                // "do160:gro 2".
                for (int i = 0; i < viewModel.GroupSelectors.Count; i++)
                {
                    if (viewModel.GroupSelectors[i].IsChecked)
                        {
                            controller.SendScpiCommandToDevice("do160:gro " + Convert.ToString(i + 1));
                        }
                    }
                }
                else if (selectedStandard.Value == FirmwareTestRevision.AIRBUS)
                {
                    controller.SendScpiCommandToDevice("do160:stan airb");
                    }
              else if (selectedStandard.Value == FirmwareTestRevision.RTCATWO)
                {
                    controller.SendScpiCommandToDevice("do160:stan rtca2");
                }

                // ABORT opens the phase-selection command and the next command follows in the same
                // string after ";:".
                string commandString = "ABORT";


                if ((DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.ThreePhaseMode) || (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.TwoPhaseMode))
                {
                    // With all phases chosen, coupling is set to ALL; otherwise coupling is turned
                    // off and the checked phase is selected by its enum's integer value, e.g. a
                    // value of 2 gives "ABORT;:INST:COUP NONE;:INST:NSEL 2".
                    if (viewModel.Phases.Any(x => ((x.Value == IEC411PhaseSelection.All) && (x.IsChecked))))
                    {
                        commandString = commandString + String.Format(";:INST:COUP ALL");
                        controller.SendScpiCommandToDevice(commandString);
                    }
                    else
                    {
                        OptionItem<IEC411PhaseSelection> selectedphase = viewModel.Phases.FirstOrDefault(x => x.IsChecked);
                        commandString = commandString + String.Format(";:INST:COUP NONE;:INST:NSEL {0}", (int)selectedphase.Value);
                        controller.SendScpiCommandToDevice(commandString);
                    }
                }
                else
                {
                    // Single phase has no coupling choice and always selects the checked phase;
                    // view_Loaded checks the first entry in this mode.
                    OptionItem<IEC411PhaseSelection> selectedphase = viewModel.Phases.FirstOrDefault(x => x.IsChecked);
                    commandString = commandString + String.Format(";:INST:COUP NONE;:INST:NSEL {0}", (int)selectedphase.Value);
                    controller.SendScpiCommandToDevice(commandString);
                }
                // Sends "DO160:CAT A", "B" or "Z" from the first of these that is checked; with
                // none checked, "DO160:CAT " is sent with no letter.
                if (DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.DC)
                {
                    commandString = "DO160:CAT ";

                    if (ViewModel.DCCategory.Any(x => ((x.Text.Equals("A"))) && (x.IsChecked)))
                    {
                        commandString = commandString + String.Format("A");
                    }
                    else if (ViewModel.DCCategory.Any(x => ((x.Text.Equals("B"))) && (x.IsChecked)))
                    {
                        commandString = commandString + String.Format("B");
                    }
                    else if (ViewModel.DCCategory.Any(x => ((x.Text.Equals("Z"))) && (x.IsChecked)))
                    {
                        commandString = commandString + String.Format("Z");
                    }
                    controller.SendScpiCommandToDevice(commandString);
                }

                // Each runner returns at once when none of its tests is checked, and skips the
                // rest after an abort without throwing, so the lines below still run.
                RunNormalTests();
                RunEmergencyTests();
                RunAbnormalTests();
            }
            // Re-enables starting and stamps the report end time for both completed and aborted
            // runs.
            ViewModel.TestStart = true;
            ViewModel.IsTestRunning = false;
            ViewModel.FirmwareReport.EndTime = DateTime.Now.ToString(CultureInfo.InvariantCulture);


        }

        /// <summary>
        /// Runs on a pool thread so the ABORT command goes out while the test thread is blocked
        /// polling.
        /// </summary>
        private async void AbortCommandHandler()
        {
            await Task.Run(() => OnAbortCommand());
        }

        /// <summary>
        /// Sends ABORT to the device at once, then sets the flag that makes the poll loop exit and
        /// the test loops skip their remaining tests.
        /// </summary>
        void OnAbortCommand()
        {
            controller.SendScpiCommandToDevice("ABORT");
            bUserAborted = true;
            // TestStart is set false only while a test is executing, so the aborted message
            // appears only when a test was actually running.
            if (!(ViewModel.TestStart) && bUserAborted)
            {
                ViewModel.HintMsg = "Test is Aborted";
                viewModel.TestProgressText = "Test Execution is Aborted";
                ViewModel.ShowMsg = true;
            }
            ViewModel.TestStart = true;

            ViewModel.IsTestRunning = false;
        }



        private async void SaveCommandHandler()
        {
            await Task.Run(() => OnSaveFirmwareSettings());
        }

        /// <summary>
        /// Copies the current view-model selections into the shared DeviceContext settings object
        /// and then lets the user choose a file. The shared object is updated even if the dialog is
        /// cancelled.
        /// </summary>
        void OnSaveFirmwareSettings()
        {
            DeviceContext.Instance.RTCAFirmwareMode.TestDuration = viewModel.TestDuration;

            // DC settings are saved with frequency 0; OpenFirmwareSettings uses that zero to tell
            // a DC file from an AC file.
            if (DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.DC)
            {
                DeviceContext.Instance.RTCAFirmwareMode.Frequency.CurrentValue = 0;
            }
            else
            {
                // This copies the steady-state frequency value, not the object itself.
                DeviceContext.Instance.RTCAFirmwareMode.Frequency.CurrentValue = DeviceContext.Instance.SteadyState.Frequency.CurrentValue;
            }
            DeviceContext.Instance.RTCAFirmwareMode.Voltage = DeviceContext.Instance.SteadyState.Voltage;
            // Each list is cleared and refilled item by item in the order shown on screen.
            DeviceContext.Instance.RTCAFirmwareMode.NormalCollection.Clear();
            foreach (FirmwareType data in ViewModel.NormalCollection)
            {
                DeviceContext.Instance.RTCAFirmwareMode.NormalCollection.Add(data);
            }
            DeviceContext.Instance.RTCAFirmwareMode.EmergencyCollection.Clear();
            foreach (FirmwareType data in ViewModel.EmergencyCollection)
            {
                DeviceContext.Instance.RTCAFirmwareMode.EmergencyCollection.Add(data);
            }
            DeviceContext.Instance.RTCAFirmwareMode.AbnormalCollection.Clear();
            foreach (FirmwareType data in ViewModel.AbnormalCollection)
            {
                DeviceContext.Instance.RTCAFirmwareMode.AbnormalCollection.Add(data);
            }
            // Modulation values are stored only for non-DC modes; in DC the settings object keeps
            // whatever values it held before.
            if (DeviceContext.Instance.SteadyState.VoltageMode.Value != VoltageMode.DC)
            {
            DeviceContext.Instance.RTCAFirmwareMode.FrequencyModValue = ViewModel.FreqSelectedValue.ToString(CultureInfo.InvariantCulture);

            DeviceContext.Instance.RTCAFirmwareMode.VoltageModValue = ViewModel.VoltageSelectedValue.ToString(CultureInfo.InvariantCulture);
            }
            DeviceContext.Instance.RTCAFirmwareMode.PowerInterruptionValue = ViewModel.PowerSelectedValue.ToString(CultureInfo.InvariantCulture);

            DeviceContext.Instance.RTCAFirmwareMode.PowIntrRepeatValue = ViewModel.PowerRepeatationValue;

            DeviceContext.Instance.RTCAFirmwareMode.UserDataCollection.Clear();
            DeviceContext.Instance.RTCAFirmwareMode.UserDataCollection.Add(ViewModel.UserData);

            DeviceContext.Instance.RTCAFirmwareMode.Phases.Clear();
            foreach (OptionItem<IEC411PhaseSelection> option in ViewModel.Phases)
            {
                DeviceContext.Instance.RTCAFirmwareMode.Phases.Add(option);
            }

            // The last checked standard wins; with none checked, the previous TestStandard value
            // remains.
            foreach (var testitem in ViewModel.TestStandards.Where(x => x.IsChecked))
            {
                DeviceContext.Instance.RTCAFirmwareMode.TestStandard = testitem.Text; 
            }


            // Only one of EURGroup and DCCategory is written per save, and the other keeps its
            // earlier value; UpdateUISettings decides which panel to show by which of them is
            // non-null.
            if (DeviceContext.Instance.SteadyState.VoltageMode.Value != VoltageMode.DC)
            {
                foreach (var groupitem in viewModel.GroupSelectors.Where(x => x.IsChecked))
                {
                    DeviceContext.Instance.RTCAFirmwareMode.EURGroup = groupitem.Text;
                }
            }
            else
            {
                foreach (var categoryitem in viewModel.DCCategory.Where(x => x.IsChecked))
                {
                    DeviceContext.Instance.RTCAFirmwareMode.DCCategory = categoryitem.Text;
                }
            }
            // The WinForms dialog runs on the UI thread through a blocking Invoke, so the pool
            // thread waits until the dialog closes and the file is written.
            System.Windows.Application.Current.Dispatcher.Invoke((System.Action)(() =>
            {
                SaveFileDialog dialog = new SaveFileDialog();
                dialog.FileName = "FirmwareDSettings";
                dialog.DefaultExt = ".160";
                dialog.Filter = "Firmware|*.160";
                var result = dialog.ShowDialog();
                // Any result other than OK, such as Cancel, writes nothing, though the shared
                // settings have already been changed above.
                if (result == System.Windows.Forms.DialogResult.OK)
                    SaveFirmwareSettings(dialog.FileName);

            }));


        }

        /// <summary>
        /// Shows the open dialog on the UI thread and loads the chosen file there.
        /// </summary>
        void OnOpenFirmwareSettings()
        {
            System.Windows.Application.Current.Dispatcher.Invoke((System.Action)(() =>
            {
                OpenFileDialog dialog = new OpenFileDialog();
                dialog.RestoreDirectory = true;
                dialog.Filter = "Firmware|*.160";
                var result = dialog.ShowDialog();
                // The dialog result is not read; a cancelled dialog leaves FileName empty, which
                // ends the method here.
                if (string.IsNullOrEmpty(dialog.FileName))
                {
                    return;
                }

                if (!File.Exists(dialog.FileName))
                {
                    return;
                }

                OpenFirmwareSettings(dialog.FileName);

            }));
        }

        /// <summary>
        /// Fills the shared report entity from the device context, view model and user data, then
        /// binds a new report to the viewer through a one-record object data source. Runs wholly on
        /// the UI thread because it touches the viewer control. Each FirstOrDefault(...).Text below
        /// throws when nothing in that list is checked.
        /// </summary>
        void TestReport()
        {
            System.Windows.Application.Current.Dispatcher.Invoke((System.Action)(() =>
            {
                // Invariant culture keeps a decimal point in the report regardless of the user's
                // regional settings.
                ViewModel.FirmwareReport.Voltage = DeviceContext.Instance.SteadyState.Voltage.CurrentValue.ToString(CultureInfo.InvariantCulture);
                if (DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.AC)
                {
                    ViewModel.FirmwareReport.TestType = "AC Frequency and Voltage Test";
                    ViewModel.FirmwareReport.Frequency = DeviceContext.Instance.SteadyState.Frequency.CurrentValue.ToString(CultureInfo.InvariantCulture);
                    ViewModel.FirmwareReport.Selectedphase = viewModel.Phases.FirstOrDefault(x => x.IsChecked).Text.ToString(CultureInfo.InvariantCulture);


                }
                else
                {
                    ViewModel.FirmwareReport.TestType = "DC Voltage Test";
                    ViewModel.FirmwareReport.Frequency = "N/A";
                    ViewModel.FirmwareReport.Selectedphase = viewModel.Phases.FirstOrDefault(x => x.IsChecked).Text.ToString(CultureInfo.InvariantCulture);
                }


                // The group is reported only for AC with EUROCAE checked; every other case prints
                // "N/A".
                if (DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.AC)
                {
                    if (viewModel.TestStandards.Any(x => x.Text.Equals("EUROCAE") && x.IsChecked))
                    {
                        ViewModel.FirmwareReport.Group = viewModel.GroupSelectors.FirstOrDefault(x => x.IsChecked).Text.ToString(CultureInfo.InvariantCulture);
                    }
                    else
                        ViewModel.FirmwareReport.Group = "N/A";
                }
                else
                    ViewModel.FirmwareReport.Group = "N/A";
                if (DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.DC)
                {
                    ViewModel.FirmwareReport.Category = viewModel.DCCategory.FirstOrDefault(x => x.IsChecked).Text.ToString(CultureInfo.InvariantCulture);
                }
                else
                {
                    ViewModel.FirmwareReport.Category = "N/A";
                }
                ViewModel.FirmwareReport.Standard = viewModel.TestStandards.FirstOrDefault(x => x.IsChecked).Text.ToString(CultureInfo.InvariantCulture);



                ViewModel.FirmwareReport.Observations = ViewModel.Observations;
                FirmwareModeReport = new DO160FirmwareModeReport();
                Telerik.Reporting.ObjectDataSource objectDataSource1 = new Telerik.Reporting.ObjectDataSource();

                FirmwareModeReport.PageSettings.Landscape = false;
                FirmwareModeReport.PageSettings.PaperKind = System.Drawing.Printing.PaperKind.A4;
                ViewModel.FirmwareReport.ReportName = "RTCA/DO160 Immunity Test Report";
                ViewModel.FirmwareReport.Version = DeviceContext.Instance.GuiInfo.Version;
                ViewModel.FirmwareReport.SourceInfo = DeviceContext.Instance.DeviceInfo.Model;
                // The result is whatever HintMsg holds at this moment, e.g. "<name> Test
                // Completed" after a run or "Test is Aborted" after an abort.
                ViewModel.FirmwareReport.TestResult = ViewModel.HintMsg;
                ViewModel.FirmwareReport.TestOperator = ViewModel.UserData.TestedBy;
                ViewModel.FirmwareReport.EUTDesc = ViewModel.UserData.EUT;
                ViewModel.FirmwareReport.UserComments = ViewModel.UserData.Comment;
                ViewModel.FirmwareReport.Temp = ViewModel.UserData.Temperature;
                ViewModel.FirmwareReport.Humidity = ViewModel.UserData.Humidity;
                ViewModel.FirmwareReport.Pressure = ViewModel.UserData.Pressure;
                ViewModel.FirmwareReport.TestSite = ViewModel.UserData.TestSite;
                ViewModel.FirmwareReport.ReportPrintedDate = DateTime.Now.ToShortDateString();
                // The report is given the view model's own collections, so it reflects their
                // current content and checked state.
                ViewModel.FirmwareReport.NormalCollection = viewModel.NormalCollection;
                ViewModel.FirmwareReport.EmergencyCollection = viewModel.EmergencyCollection;
                ViewModel.FirmwareReport.AbnormalCollection = viewModel.AbnormalCollection;

                // A single-element list makes the report bind exactly one record.
                objectDataSource1.DataSource = new List<DO160FirmwareReport>() { ViewModel.FirmwareReport };
                FirmwareModeReport.DataSource = objectDataSource1;

                Telerik.Reporting.InstanceReportSource reportSource = new Telerik.Reporting.InstanceReportSource();
                reportSource.ReportDocument = FirmwareModeReport;
                view.ReportViewer1.ReportSource = reportSource;
                view.ReportViewer1.RefreshReport();

            }));
        }

        /// <summary>
        /// Selects the report tab first so the viewer is visible, then fills and binds the report
        /// exactly as TestReport does; a change to the report fields must be made in both methods.
        /// </summary>
        void PrintReport()
        {
            System.Windows.Application.Current.Dispatcher.Invoke((System.Action)(() =>
            {
                view.tabReport.IsSelected = true;
                ViewModel.FirmwareReport.Voltage = DeviceContext.Instance.SteadyState.Voltage.CurrentValue.ToString(CultureInfo.InvariantCulture);
                if (DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.AC)
                {
                    ViewModel.FirmwareReport.TestType = "AC Frequency and Voltage Test";
                    ViewModel.FirmwareReport.Frequency = DeviceContext.Instance.SteadyState.Frequency.CurrentValue.ToString(CultureInfo.InvariantCulture);
                    ViewModel.FirmwareReport.Selectedphase = viewModel.Phases.FirstOrDefault(x => x.IsChecked).Text.ToString(CultureInfo.InvariantCulture);


                }
                else
                {
                    ViewModel.FirmwareReport.TestType = "DC Voltage Test";
                    ViewModel.FirmwareReport.Frequency = "N/A";
                    ViewModel.FirmwareReport.Selectedphase = viewModel.Phases.FirstOrDefault(x => x.IsChecked).Text.ToString(CultureInfo.InvariantCulture);
                }


                if (DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.AC)
                {
                    if (viewModel.TestStandards.Any(x => x.Text.Equals("EUROCAE") && x.IsChecked))
                    {
                        ViewModel.FirmwareReport.Group = viewModel.GroupSelectors.FirstOrDefault(x => x.IsChecked).Text.ToString(CultureInfo.InvariantCulture);
                    }
                    else
                        ViewModel.FirmwareReport.Group = "N/A";
                }
                else
                    ViewModel.FirmwareReport.Group = "N/A";
                if (DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.DC)
                {
                    ViewModel.FirmwareReport.Category = viewModel.DCCategory.FirstOrDefault(x => x.IsChecked).Text.ToString(CultureInfo.InvariantCulture);
                }
                else
                {
                    ViewModel.FirmwareReport.Category = "N/A";
                }
                ViewModel.FirmwareReport.Standard = viewModel.TestStandards.FirstOrDefault(x => x.IsChecked).Text.ToString(CultureInfo.InvariantCulture);



                ViewModel.FirmwareReport.Observations = ViewModel.Observations;
                FirmwareModeReport = new DO160FirmwareModeReport();
                Telerik.Reporting.ObjectDataSource objectDataSource1 = new Telerik.Reporting.ObjectDataSource();

                FirmwareModeReport.PageSettings.Landscape = false;
                FirmwareModeReport.PageSettings.PaperKind = System.Drawing.Printing.PaperKind.A4;
                ViewModel.FirmwareReport.ReportName = "RTCA/DO160 Immunity Test Report";
                ViewModel.FirmwareReport.Version = DeviceContext.Instance.GuiInfo.Version;
                ViewModel.FirmwareReport.SourceInfo = DeviceContext.Instance.DeviceInfo.Model;
                ViewModel.FirmwareReport.TestResult = ViewModel.HintMsg;
                ViewModel.FirmwareReport.TestOperator = ViewModel.UserData.TestedBy;
                ViewModel.FirmwareReport.EUTDesc = ViewModel.UserData.EUT;
                ViewModel.FirmwareReport.UserComments = ViewModel.UserData.Comment;
                ViewModel.FirmwareReport.Temp = ViewModel.UserData.Temperature;
                ViewModel.FirmwareReport.Humidity = ViewModel.UserData.Humidity;
                ViewModel.FirmwareReport.Pressure = ViewModel.UserData.Pressure;
                ViewModel.FirmwareReport.TestSite = ViewModel.UserData.TestSite;
                ViewModel.FirmwareReport.ReportPrintedDate = DateTime.Now.ToShortDateString();
                ViewModel.FirmwareReport.NormalCollection = viewModel.NormalCollection;
                ViewModel.FirmwareReport.EmergencyCollection = viewModel.EmergencyCollection;
                ViewModel.FirmwareReport.AbnormalCollection = viewModel.AbnormalCollection;

                objectDataSource1.DataSource = new List<DO160FirmwareReport>() { ViewModel.FirmwareReport };
                FirmwareModeReport.DataSource = objectDataSource1;

                Telerik.Reporting.InstanceReportSource reportSource = new Telerik.Reporting.InstanceReportSource();
                reportSource.ReportDocument = FirmwareModeReport;
                view.ReportViewer1.ReportSource = reportSource;
                view.ReportViewer1.RefreshReport();

            }));
        }

        /// <summary>
        /// Serializes the shared settings object to the given path. A failure is logged and shown
        /// in HintMsg but not rethrown, so the caller gets no sign of it.
        /// </summary>
        public void SaveFirmwareSettings(string xmlFileName)
        {
            try
            {
                ObjectXMLSerializer<RTCAFirmwareMode>.Save(DeviceContext.Instance.RTCAFirmwareMode, xmlFileName);
            }
            catch (Exception exception)
            {
                string Message = "Unable to save Firmware Mode settings!" + Environment.NewLine + Environment.NewLine + exception.Message;

                ViewModel.HintMsg = Message;
                Logger.Log(exception, exception.Message);
            }
        }

        /// <summary>
        /// Loads the file into the shared settings object, replacing it even when the mode check
        /// below fails. The screen is updated only when the file matches the current mode:
        /// &amp;&amp; binds tighter than ||, so a DC file (frequency 0) loads in DC mode and an AC
        /// file (non-zero frequency) in AC mode. An AC file saved at 400 Hz opened in DC mode
        /// changes the settings object but not the screen.
        /// </summary>
        public void OpenFirmwareSettings(string xmlFileName)
        {
            try
            {
                DeviceContext.Instance.RTCAFirmwareMode = ObjectXMLSerializer<RTCAFirmwareMode>.Load(xmlFileName, SerializedFormat.Document);

                if ((DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.DC) && (DeviceContext.Instance.RTCAFirmwareMode.Frequency.CurrentValue == 0) || (DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.AC) && (DeviceContext.Instance.RTCAFirmwareMode.Frequency.CurrentValue != 0))
                {
                    UpdateUISettings();
                }
            }
            catch (Exception exception)
            {
                string Message = "Unable to Open Firmware Mode Settings!" + Environment.NewLine + Environment.NewLine + exception.Message;

                ViewModel.HintMsg = Message;
                Logger.Log(exception, exception.Message);
            }
        }

        /// <summary>
        /// Copies the loaded settings back into the view model: duration, phases, the three test
        /// lists, modulation and interruption values, user data, standard, and group or category.
        /// dtTime is not touched, so the end time is not recomputed here.
        /// </summary>
        public void UpdateUISettings()
        {
            viewModel.TestDuration = DeviceContext.Instance.RTCAFirmwareMode.TestDuration;
            // Parses the string written from TotalTime.ToString() at save time, e.g. "01:01:32"; a
            // malformed value throws, and OpenFirmwareSettings catches it.
            TotalTime = TimeSpan.Parse(DeviceContext.Instance.RTCAFirmwareMode.TestDuration, CultureInfo.InvariantCulture);

            ViewModel.Phases.Clear();
            foreach (OptionItem<IEC411PhaseSelection> option in DeviceContext.Instance.RTCAFirmwareMode.Phases)
            {
                ViewModel.Phases.Add(option);
            }

            viewModel.NormalCollection.Clear();
            foreach (FirmwareType data in DeviceContext.Instance.RTCAFirmwareMode.NormalCollection)
            {
                viewModel.NormalCollection.Add(data);
            }
            viewModel.EmergencyCollection.Clear();
            foreach (FirmwareType data in DeviceContext.Instance.RTCAFirmwareMode.EmergencyCollection)
            {
                viewModel.EmergencyCollection.Add(data);
            }
            viewModel.AbnormalCollection.Clear();
            foreach (FirmwareType data in DeviceContext.Instance.RTCAFirmwareMode.AbnormalCollection)
            {
                viewModel.AbnormalCollection.Add(data);
            }

            ViewModel.FreqSelectedValue = DeviceContext.Instance.RTCAFirmwareMode.FrequencyModValue;

            ViewModel.VoltageSelectedValue = DeviceContext.Instance.RTCAFirmwareMode.VoltageModValue;

            ViewModel.PowerSelectedValue = DeviceContext.Instance.RTCAFirmwareMode.PowerInterruptionValue;

            ViewModel.PowerRepeatationValue = DeviceContext.Instance.RTCAFirmwareMode.PowIntrRepeatValue;

            // Only the last entry is kept; the save path stores exactly one.
            foreach (UserData userdata in DeviceContext.Instance.RTCAFirmwareMode.UserDataCollection)
            {
                ViewModel.UserData = userdata;
            }

            // The saved standard is checked by matching its text, but other standards are not
            // unchecked here.
            foreach (var testitem in viewModel.TestStandards.Where(x => x.Text == DeviceContext.Instance.RTCAFirmwareMode.TestStandard))
            {
                testitem.IsChecked = true;
            }


            // Visibility comes from which of the two saved fields is non-null, not from the
            // current voltage mode.
            if (DeviceContext.Instance.RTCAFirmwareMode.DCCategory != null)
            {
                ViewModel.ShowCategories = true;
            }
            else
                ViewModel.ShowCategories = false;

            if (DeviceContext.Instance.RTCAFirmwareMode.EURGroup != null)
            {
                ViewModel.ShowGroups = true;
            }
            else
                ViewModel.ShowGroups = false;
            // Exactly the saved group is checked and all others cleared; a null EURGroup leaves
            // every group unchecked. The category loop below follows the same rule.
            foreach (OptionItem item in viewModel.GroupSelectors)
            {
                if (item.Text == DeviceContext.Instance.RTCAFirmwareMode.EURGroup)
                {
                    item.IsChecked = true;
                }
                else
                    item.IsChecked = false;
            }
            foreach (OptionItem item in viewModel.DCCategory)
            {
                if (item.Text == DeviceContext.Instance.RTCAFirmwareMode.DCCategory)
                {
                    item.IsChecked = true;
                }
                else
                    item.IsChecked = false;
            }
        }

        /// <summary>
        /// Runs the checked abnormal tests one after another, each as "&lt;OPC
        /// prefix&gt;;:DO160:ABN:..." through RunSpecificTest. The OPC prefix is "*OPC 1" except on
        /// the two listed product ranges, which take plain "*OPC"; e.g. VoltMinimum sends "*OPC
        /// 1;:DO160:ABN:VOLT:MIN".
        /// </summary>
        private void RunAbnormalTests()
        {
            // The Where query is lazy, so Count() and the loop each re-read IsChecked from the
            // live collection.
            var abnormalCollection = viewModel.AbnormalCollection.Where(x => x.IsChecked);

            // With nothing checked, the method returns before any progress message is written.
            if (abnormalCollection.Count() == 0)
            {
                return;
            }

            string command = string.Empty;
            string OPCCommandformat = "*OPC 1";

            if (communicationService.ProductRange == ProductRangeName.CMX300X10X36.ToString() || communicationService.ProductRange == ProductRangeName.CMX150x25X36.ToString())
                OPCCommandformat = "*OPC";

            AddTestprogressMessage("---------------------------------------", TestProgressItemType.Message);
            AddTestprogressMessage("Abnormal tests Started", TestProgressItemType.Message);

            foreach (FirmwareType test in abnormalCollection)
            {
                // A cancelled token throws OperationCanceledException, which leaves the whole run
                // and reaches the catch in StartCommandHandler.
                cancelTokenSource.Token.ThrowIfCancellationRequested();

                // After an abort the remaining tests are skipped without throwing, so the
                // completion messages below are still logged.
                if (test.IsChecked && !bUserAborted)
                {
                    cancelTokenSource.Token.ThrowIfCancellationRequested();
                    ViewModel.TestStart = false;
                    ViewModel.HintMsg = String.Format("Executing {0} test...", test.Name);
                    ViewModel.TestProgressText = "Executing Abnormal Tests...";

                    // The output relay is switched on before every test, including a checked test
                    // type with no branch below, which then sends no command.
                    controller.MakeOutputRelayOnOff(true, true);
                    if (test.Type == FirmwareTestTypes.VoltMinimum)
                    {
                        cancelTokenSource.Token.ThrowIfCancellationRequested();
                        command = OPCCommandformat + ";:DO160:ABN:VOLT:MIN";
                        RunSpecificTest(command, test.Name);
                    }
                    else if (test.Type == FirmwareTestTypes.VoltMaximum)
                    {
                        cancelTokenSource.Token.ThrowIfCancellationRequested();
                        command = OPCCommandformat + ";:DO160:ABN:VOLT:MAX";
                        RunSpecificTest(command, test.Name);
                    }
                    else if (test.Type == FirmwareTestTypes.VoltageDrop)
                    {
                        cancelTokenSource.Token.ThrowIfCancellationRequested();
                        command = OPCCommandformat + ";:DO160:ABN:VOLT:UND";
                        RunSpecificTest(command, test.Name);
                    }
                    else if (test.Type == FirmwareTestTypes.VoltageSurge)
                    {
                        cancelTokenSource.Token.ThrowIfCancellationRequested();
                        command = OPCCommandformat + ";:DO160:ABN:VOLT:OVER";
                        RunSpecificTest(command, test.Name);
                    }
                    else if (test.Type == FirmwareTestTypes.LowVoltage)
                    {
                        cancelTokenSource.Token.ThrowIfCancellationRequested();
                        command = OPCCommandformat + ";:DO160:ABN:VOLT:DC:LOW";
                        RunSpecificTest(command, test.Name);
                    }
                    else if (test.Type == FirmwareTestTypes.FrequencyTransient)
                    {
                        cancelTokenSource.Token.ThrowIfCancellationRequested();
                        command = OPCCommandformat + ";:DO160:ABN:FREQ:TRAN";
                        RunSpecificTest(command, test.Name);
                    }
                }
            }
            AddTestprogressMessage("Abnormal tests Completed", TestProgressItemType.Message);
            AddTestprogressMessage("---------------------------------------", TestProgressItemType.Message);
        }

        /// <summary>
        /// Runs the checked emergency tests with "*OPC 1" or "*OPC" prefixed to "DO160:EMER:..."
        /// commands, skipping the rest after an abort. Unlike the other runners, the loop goes over
        /// the whole collection and filters by IsChecked inside the loop.
        /// </summary>
        private void RunEmergencyTests()
        {
            var emergencyCollection = viewModel.EmergencyCollection.Where(x => x.IsChecked);
            if (emergencyCollection.Count() == 0)
            {
                return;
            }

            string command = string.Empty;
            string OPCCommandformat = "*OPC 1";

            if (communicationService.ProductRange == ProductRangeName.CMX300X10X36.ToString() || communicationService.ProductRange == ProductRangeName.CMX150x25X36.ToString())
                OPCCommandformat = "*OPC";

            AddTestprogressMessage("---------------------------------------", TestProgressItemType.Message);
            AddTestprogressMessage("Emergency tests Started", TestProgressItemType.Message);

            foreach (FirmwareType test in ViewModel.EmergencyCollection)
            {
                cancelTokenSource.Token.ThrowIfCancellationRequested();

                if (test.IsChecked && !bUserAborted)
                {
                    cancelTokenSource.Token.ThrowIfCancellationRequested();
                    ViewModel.TestStart = false;
                    ViewModel.HintMsg = String.Format("Executing {0} test...", test.Name);
                    ViewModel.TestProgressText = "Executing Emergency Tests...";

                    controller.MakeOutputRelayOnOff(true, true);
                    if (test.Type == FirmwareTestTypes.VoltFreqMinimum)
                    {
                        cancelTokenSource.Token.ThrowIfCancellationRequested();
                        command = OPCCommandformat + ";:DO160:EMER:VOLT_FREQ:MIN";
                        RunSpecificTest(command, test.Name);
                    }else if (test.Type == FirmwareTestTypes.VoltFreqMaximum)
                    {
                        cancelTokenSource.Token.ThrowIfCancellationRequested();
                        command = OPCCommandformat + ";:DO160:EMER:VOLT_FREQ:MAX";
                        RunSpecificTest(command, test.Name);
                    }
                    else if (test.Type == FirmwareTestTypes.VoltMinimum)
                    {
                        cancelTokenSource.Token.ThrowIfCancellationRequested();
                        command = OPCCommandformat + ";:DO160:EMER:VOLT:MIN";
                        RunSpecificTest(command, test.Name);
                    }
                    else if (test.Type == FirmwareTestTypes.VoltMaximum)
                    {
                        cancelTokenSource.Token.ThrowIfCancellationRequested();
                        command = OPCCommandformat + ";:DO160:EMER:VOLT:MAX";
                        RunSpecificTest(command, test.Name);
                    }
                    else if (test.Type == FirmwareTestTypes.VoltageUnbalance)
                    {
                        cancelTokenSource.Token.ThrowIfCancellationRequested();
                        command = OPCCommandformat + ";:DO160:EMER:VOLT:UNB";
                        RunSpecificTest(command, test.Name);
                    }
                }
            }
            AddTestprogressMessage("Emergency tests Completed", TestProgressItemType.Message);
            AddTestprogressMessage("---------------------------------------", TestProgressItemType.Message);
        }

        /// <summary>
        /// Runs the checked normal tests with the same prefix rule, and is the only runner that
        /// sets ShowMsg before each test. Modulation tests append the selected value, e.g. a
        /// selected voltage value of 5 gives "*OPC 1;:DO160:NORM:VOLT:MOD 5".
        /// </summary>
        private void RunNormalTests()
        {
            var normalCollection = viewModel.NormalCollection.Where(x => x.IsChecked);
            if (normalCollection.Count() == 0)
            {
                return;
            }

            string command = string.Empty;
            string OPCCommandformat = "*OPC 1";

            if (communicationService.ProductRange == ProductRangeName.CMX300X10X36.ToString() || communicationService.ProductRange == ProductRangeName.CMX150x25X36.ToString())
                OPCCommandformat = "*OPC";
            
            AddTestprogressMessage("---------------------------------------", TestProgressItemType.Message);
            AddTestprogressMessage("Normal tests Started", TestProgressItemType.Message);
            foreach (FirmwareType test in viewModel.NormalCollection)
            {
                cancelTokenSource.Token.ThrowIfCancellationRequested();

                if (test.IsChecked && !bUserAborted)
                {
                    cancelTokenSource.Token.ThrowIfCancellationRequested();
                    ViewModel.TestStart = false;
                    ViewModel.ShowMsg = true;
                    ViewModel.HintMsg = String.Format("Executing {0} test...", test.Name);
                    ViewModel.TestProgressText = "Executing SteadyState Tests";
                    controller.MakeOutputRelayOnOff(true, true);
                    if (test.Type == FirmwareTestTypes.VoltFreqMinimum)
                    {
                        cancelTokenSource.Token.ThrowIfCancellationRequested();
                        command = OPCCommandformat + ";:DO160:NORM:VOLT_FREQ:MIN";
                        RunSpecificTest(command, test.Name);
                    }
                    else if (test.Type == FirmwareTestTypes.VoltageUnbalance)
                    {
                        cancelTokenSource.Token.ThrowIfCancellationRequested();
                        command = OPCCommandformat + ";:DO160:NORM:VOLT:UNB";
                        RunSpecificTest(command, test.Name);
                    }
                    else if (test.Type == FirmwareTestTypes.VoltFreqMaximum)
                    {
                        cancelTokenSource.Token.ThrowIfCancellationRequested();
                        command = OPCCommandformat + ";:DO160:NORM:VOLT_FREQ:MAX";
                        RunSpecificTest(command, test.Name);
                    }
                    else if (test.Type == FirmwareTestTypes.VoltageModulation)
                    {
                        cancelTokenSource.Token.ThrowIfCancellationRequested();
                        command = OPCCommandformat + ";:DO160:NORM:VOLT:MOD " + ViewModel.VoltageSelectedValue.ToString(CultureInfo.InvariantCulture);
                        RunSpecificTest(command, test.Name);
                    }
                    else if (test.Type == FirmwareTestTypes.VoltageSurge)
                    {
                        cancelTokenSource.Token.ThrowIfCancellationRequested();
                        command = OPCCommandformat + ";:DO160:NORM:VOLT:SURGE";
                        RunSpecificTest(command, test.Name);
                    }
                    else if (test.Type == FirmwareTestTypes.PowerInterruption)
                    {
                        // Power interruption is sent once per repetition with a full poll wait
                        // each time: a repeat value of 2 runs it twice, 0 not at all, and an abort
                        // stops it before the next repetition.
                        for (int i = 1; i <= ViewModel.PowerRepeatationValue; i++)
                        {
                            cancelTokenSource.Token.ThrowIfCancellationRequested();
                            if (bUserAborted)
                                break;
                            command = OPCCommandformat + ";:DO160:NORM:VOLT:INT " + ViewModel.PowerSelectedValue.ToString(CultureInfo.InvariantCulture);
                            RunSpecificTest(command, test.Name);
                        }
                    }
                    else if (test.Type == FirmwareTestTypes.FrequencyTransient)
                    {
                        cancelTokenSource.Token.ThrowIfCancellationRequested();
                        command = OPCCommandformat + ";:DO160:NORM:FREQ:TRAN";
                        RunSpecificTest(command, test.Name);
                    }
                    else if (test.Type == FirmwareTestTypes.FrequencyVariation)
                    {
                        cancelTokenSource.Token.ThrowIfCancellationRequested();
                        command = OPCCommandformat + ";:DO160:NORM:FREQ:VAR";
                        RunSpecificTest(command, test.Name);
                    }
                    else if (test.Type == FirmwareTestTypes.FrequencyModulation)
                    {
                        cancelTokenSource.Token.ThrowIfCancellationRequested();
                        command = OPCCommandformat + ";:DO160:NORM:FREQ:MOD " + ViewModel.FreqSelectedValue.ToString(CultureInfo.InvariantCulture);
                        RunSpecificTest(command, test.Name);
                    }
                    else if (test.Type == FirmwareTestTypes.VoltageRipple)
                    {
                        cancelTokenSource.Token.ThrowIfCancellationRequested();
                        command = OPCCommandformat + ";:DO160:NORM:VOLT:RIPP";
                        RunSpecificTest(command, test.Name);
                    }
                    else if (test.Type == FirmwareTestTypes.WaveformDistortion)
                    {
                        cancelTokenSource.Token.ThrowIfCancellationRequested();
                        command = OPCCommandformat + ";:DO160:NORM:WAV:DIST";
                        RunSpecificTest(command, test.Name);
                    }
                }
            }
            AddTestprogressMessage("Normal tests Completed", TestProgressItemType.Message);
            AddTestprogressMessage("---------------------------------------", TestProgressItemType.Message);
        }

        /// <summary>
        /// Sends an "*OPC?" query, logs the start, sends the test command, then blocks in
        /// WaitForPollStatus until the device reports completion, an abort or cancellation. The
        /// token is checked again afterwards, so a cancellation during the wait throws before the
        /// test is logged as completed.
        /// </summary>
        private void RunSpecificTest(string scpicommand, string TestName)
        {
            controller.SendScpiCommandToDevice("*OPC?");
            AddTestprogressMessage(String.Format("{0} Test Started", TestName), TestProgressItemType.Message);
            controller.SendScpiCommandToDevice(scpicommand);
            WaitForPollStatus();
            cancelTokenSource.Token.ThrowIfCancellationRequested();
            ViewModel.HintMsg = String.Format("{0} Test Completed", TestName);
            AddTestprogressMessage(String.Format("{0} Test Completed", TestName), TestProgressItemType.Message);
            ViewModel.ShowMsg = true;
        }

        /// <summary>
        /// Polls "*OPC?" once a second until the device answers "1" or "+1", until the token is
        /// cancelled or until the user aborts. A failed read keeps the previous poll value. The
        /// one-second sleep runs before each check, so every test takes at least one second.
        /// </summary>
        private void WaitForPollStatus()
        {
            // Starts at "1", so if every read fails the loop ends after its first one-second
            // sleep.
            String pollval = "1";

            do
            {
                CancellationToken token = cancelTokenSource.Token;
                token.ThrowIfCancellationRequested();
                ReadOperationResult result = communicationService.Read("*OPC?");
                if (result.IsOperationSuccessful)
                    pollval = result.DeviceValue;

                Thread.Sleep(1000);

                // The device may answer "1" or "+1"; either ends the wait.
                if ((pollval.ToLowerInvariant() == "1") || (pollval.ToLowerInvariant() == "+1"))
                {
                    break;
                }

                token = cancelTokenSource.Token;
            } while (!cancelTokenSource.Token.IsCancellationRequested && !bUserAborted);
        }

        /// <summary>
        /// The log collection is bound to the view, so additions are marshalled to the UI thread
        /// with a blocking Invoke; the test thread waits until the message is added, which keeps
        /// log entries in call order.
        /// </summary>
        private void AddTestprogressMessage(string message, TestProgressItemType type)
        {
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                ViewModel.TestProgressMessageLogs.Add(new TestProgressItem { Message = message, ItemType = type });
            });
        }

        /// <summary>
        /// Runs at the start of each run and, like AddTestprogressMessage, blocks the test thread
        /// until the UI thread has cleared the log.
        /// </summary>
        private void ClearLogMessages()
        {
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                ViewModel.TestProgressMessageLogs.Clear();
            });
            
        }
    }
}
