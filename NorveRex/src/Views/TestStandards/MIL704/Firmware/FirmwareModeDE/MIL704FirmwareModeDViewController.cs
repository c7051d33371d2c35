/*
 * Runs the MIL704 firmware-mode test screen. A static constructor builds one shared control, view
 * model and device communication service, and each constructed instance wires the view model's
 * commands, per-item change handlers and messenger subscriptions to itself. Checking or unchecking
 * test items moves a running TotalTime and projected end time (dtTime), which Initialize and the
 * mode-change messages reset. Start validates the steady-state settings, then runs OnStartCommand
 * on a background task that sets phase coupling and the standard revision over SCPI and runs the
 * steady-state, transient, emergency and abnormal groups in that order. Each test blocks until the
 * device reports completion, and Abort cancels the shared token those loops check. Save and Open
 * move the screen's collections through DeviceContext.Instance.MIL704Firmware and an XML file, and
 * the report commands fill ViewModel.FirmwareReport for a Telerik report viewer.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using NorveRex.PresentationEntities;
using NorveRex.PresentationEntities.Enums;
using PowerSeries.Core.Mvvm;
using PowerSeries.Core.Mvvm.Helpers;
using PowerSeries.Core.Mvvm.Messanger;
using PowerSeries.Services;
using System.Threading.Tasks;
using Telerik.Reporting;
using Unity;
using NorveRex.Controller;
using PowerSeries.Common;
using PowerSeries.Common.Enums;
using PowerSeries.Communication.Contracts.Exceptions;
using PowerSeries.PresentationEntities;
using System.IO;
using Microsoft.Win32;
using System.Windows.Media;
using Telerik.Reporting.Processing;
using NorveRex.Views.TestStandards.MIL704.Firmware.FirmwareModeDE.Report;
using PowerSeries;


namespace NorveRex.Views.TestStandards.MIL704.Firmware.FirmwareModeDE
{
    public class MIL704FirmwareModeDViewController
    {
        #region fields

        /// <summary>
        /// Static, so the control and the view model below are shared by every instance of this
        /// controller, including the one in Instance.
        /// </summary>
        private static MIL704FirmwareModeDControl view;
        /// <summary>
        /// Shared view model; every handler in this class reads and writes it, from the UI thread
        /// and from the background test task alike.
        /// </summary>
        private static MIL704FirmwareModeDViewModel viewModel;
        /// <summary>
        /// Resolved per instance from the Unity container under the name "ApplicationController";
        /// it sends SCPI commands, switches the output relay, posts to the status bar and judges
        /// waveform names.
        /// </summary>
        private ApplicationController controller;
        /// <summary>
        /// Replaced with a fresh source on every Start; Abort cancels it and every run loop and
        /// wait loop polls its token. It stays null until the first Start, which is why
        /// OnAbortCommand checks it before cancelling.
        /// </summary>
        private CancellationTokenSource cancelTokenSource;       
        /// <summary>
        /// Sum of the durations of all currently checked test items, kept by the four
        /// ItemPropertyChanged handlers. The mode-change messages reset it to zero, and
        /// UpdateUISettings parses it back from a saved TestDuration string.
        /// </summary>
        private TimeSpan TotalTime;
        /// <summary>
        /// Projected clock time at which the run would end; the handlers move it by the same
        /// amounts as TotalTime so EndTime stays in step with TestDuration.
        /// </summary>
        private DateTime dtTime;
        /// <summary>
        /// Set by Abort and cleared at the start of each run; the group loops skip remaining
        /// checked items while it is set.
        /// </summary>
        private bool bUserAborted;
        /// <summary>
        /// Last report document built by TestReport or PrintReport; each of them replaces it with a
        /// new instance.
        /// </summary>
        private MIL704FirmwareModeReport FirmwareModeReport;
        /// <summary>
        /// Created once in the static constructor after the shared view and view model exist.
        /// </summary>
        public static readonly MIL704FirmwareModeDViewController Instance;
        /// <summary>
        /// Resolved once for the type and used for the ProductRange check that picks the OPC prefix
        /// and for the "*OPC?" reads in WaitForPollStatus.
        /// </summary>
        private static DeviceCommunicationService communicationService;
        /// <summary>
        /// Background task that runs OnStartCommand; it is created with the token of the current
        /// cancelTokenSource.
        /// </summary>
        private Task runTask;
        private int iIntrRepeat;

        #endregion

        #region constructor

        /// <summary>
        /// Runs once before the type is first used. The order matters: the view, the view model and
        /// the service must exist and the DataContext must be set before Instance is built, because
        /// the instance constructor reads viewModel and view.
        /// </summary>
        static MIL704FirmwareModeDViewController()
        {
            view = new MIL704FirmwareModeDControl();
            viewModel = new MIL704FirmwareModeDViewModel();
            // The "as" cast yields null if the container returns something other than a
            // DeviceCommunicationService.
            communicationService = DeviceContext.Instance.UnityContainer.Resolve(
                    typeof(DeviceCommunicationService), "DeviceCommunicationService") as DeviceCommunicationService;

            // Binds the shared control to the shared view model so the command and collection
            // wiring below is what the view sees.
            view.DataContext = viewModel;
            Instance = new MIL704FirmwareModeDViewController();
        }


        /// <summary>
        /// Each call rewires the shared view model's commands to this instance's handlers and adds
        /// another set of collection and messenger subscriptions, so the most recently constructed
        /// instance is the one the commands reach.
        /// </summary>
        public MIL704FirmwareModeDViewController()
        {
            controller = DeviceContext.Instance.UnityContainer.Resolve(
                typeof(ApplicationController), "ApplicationController") as ApplicationController;
            // All six CanExecute methods return true, so none of these commands reports itself
            // disabled; gating happens through flags such as TestStart that the handlers set.
            viewModel.StartCommand = new RelayCommand<string>(
                 param => StartCommandHandler(),
                 param => CanExecuteStartCommand());
            viewModel.AbortCommand = new RelayCommand<string>(
                param => AbortCommandHandler(),
                 param => CanExecuteAbortCommand());
            viewModel.ShowTestReportCommand = new RelayCommand<string>(
                param => ShowReportCommandHandler(),
                 param => CanExecuteShowReportCommand());
            viewModel.SaveCommand = new RelayCommand<string>(
                param => SaveCommandHandler(),
                 param => CanExecuteSaveCommand());
            viewModel.OpenCommand = new RelayCommand<string>(
                param => OpenCommandHandler(),
                 param => CanExecuteOpenCommand());
            viewModel.PrintReportCommand = new RelayCommand<string>(
                CommandArgument => PrintReportCommandHandler(),
                CommandArgument => CanExecutePrintReportCommand());

            // Per-item change handlers keep TotalTime and the end time current as the user ticks
            // tests in each of the four groups.
            viewModel.SteadyStateCollection.ItemPropertyChanged +=
                new System.ComponentModel.PropertyChangedEventHandler(SteadyStateCollection_ItemPropertyChanged);
            viewModel.TransientCollection.ItemPropertyChanged +=
                new System.ComponentModel.PropertyChangedEventHandler(TransientCollection_ItemPropertyChanged);
            viewModel.EmergencyCollection.ItemPropertyChanged +=
                new System.ComponentModel.PropertyChangedEventHandler(EmergencyCollection_ItemPropertyChanged);
            viewModel.AbnormalCollection.ItemPropertyChanged +=
                new System.ComponentModel.PropertyChangedEventHandler(AbnormalCollection_ItemPropertyChanged);
            // These two handlers copy whichever phase or standard becomes checked into
            // SelectedPhase and SelectedStandard.
            viewModel.Phases.ItemPropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(Phases_ItemPropertyChanged);
            viewModel.TestStandards.ItemPropertyChanged +=
                new System.ComponentModel.PropertyChangedEventHandler(TestStandards_ItemPropertyChanged);

            // Falls back to the first phase and the first standard as the initial selection when
            // the lists are not empty.
            if (viewModel.Phases.Count > 0)
            {
                viewModel.SelectedPhase = viewModel.Phases[0];
            }

            if (viewModel.TestStandards.Count > 0)
            {
                viewModel.SelectedStandard = viewModel.TestStandards[0];
            }
            // Phase enablement is recomputed from the steady-state settings each time the control
            // raises Loaded.
            view.Loaded += new RoutedEventHandler(view_Loaded);
            // A change of steady-state voltage mode, phase mode or voltage range each resets the
            // timing and reloads all four test collections.
            Messenger.Default.Register<SteadyStateVoltageModeMessage>(this, voltageModes_Selected);
            Messenger.Default.Register<PhaseModeMessage>(this, phaseModes_Selected);
            Messenger.Default.Register<SteadyStateVoltageRangeModeMessage>(this, voltageRangeModes_Selected);

            // The pack URI with "./resources/" enumerates font families stored under the
            // application's resources folder; FirstOrDefault leaves Digitalfont null if none are
            // found.
            ICollection<FontFamily> _FontFamilies = Fonts.GetFontFamilies(new Uri("pack://application:,,,/"), "./resources/"); ;

            viewModel.Digitalfont = _FontFamilies.FirstOrDefault();

            viewModel.PropertyChanged += viewModel_PropertyChanged;
        }

        /// <summary>
        /// Reacts to any property change on a standard item but acts only when the item is checked,
        /// so unchecking one leaves SelectedStandard as it was.
        /// </summary>
        private void TestStandards_ItemPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            var item = sender as NorveRex.PresentationEntities.OptionItem<NorveRex.PresentationEntities.FirmwareTestRevision>;

            if (item.IsChecked)
            {
                viewModel.SelectedStandard = item;
            }
        }

        /// <summary>
        /// Same pattern as the standards handler: the sender becomes SelectedPhase only when its
        /// IsChecked is true.
        /// </summary>
        private void Phases_ItemPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            var item = sender as NorveRex.PresentationEntities.OptionItem<IEC411PhaseSelection>;

            if (item.IsChecked)
            {
                viewModel.SelectedPhase = item;
            }
        }

        #endregion

        #region properties

        /// <summary>
        /// The private setters write the static fields, so replacing the view model or the control
        /// here affects every instance.
        /// </summary>
        public MIL704FirmwareModeDViewModel ViewModel { get { return viewModel; } private set { viewModel = value; } }
        public MIL704FirmwareModeDControl View { get { return view; } private set { view = value; } }
        public string Name { get { return typeof(MIL704FirmwareModeDViewController).Name; } }
        /// <summary>
        /// Fixed display title for the screen, independent of the selected revision.
        /// </summary>
        public string ViewName { get { return "MIL704 Firmware Mode"; } }

        #endregion

        #region public methods

        /// <summary>
        /// Initializes the view.
        /// </summary>
        public void Initialize()
        {
            // Recomputes the projected end as now plus the current TotalTime, which Initialize
            // does not reset. For example, TotalTime 00:06:00 at 10:00 gives EndTime 10:06.
            // TestStart is cleared so Start has to pass the prerequisite check again.
            ViewModel.TestStart = false;
            dtTime = DateTime.Now;
            dtTime = dtTime.Add(TotalTime);
            iIntrRepeat = 0;
            bUserAborted = false;
            viewModel.TestDuration = TotalTime.ToString();
            viewModel.EndTime = dtTime.ToShortTimeString();
            // Each collection is cleared and refilled from the view model's default test data, so
            // ticks made before Initialize are replaced.
            viewModel.SteadyStateCollection.Clear();
            foreach (var item in viewModel.GetSteadyStateTestData())
            {
                viewModel.SteadyStateCollection.Add(item);
            }

            viewModel.EmergencyCollection.Clear();
            foreach (var item in viewModel.GetEmergencyTestData())
            {
                viewModel.EmergencyCollection.Add(item);
            }

            viewModel.AbnormalCollection.Clear();
            foreach (var item in viewModel.GetAbnormalTestData())
            {
                viewModel.AbnormalCollection.Add(item);
            }

            viewModel.TransientCollection.Clear();
            foreach (var item in viewModel.GetTransientTestData())
            {
                viewModel.TransientCollection.Add(item);
            }

            // Brings phase enablement into line with the phase mode currently set on the
            // steady-state page.
            SetPhaseVisibility(DeviceContext.Instance.SteadyState.PhaseMode.Value);

        }
       
        /// <summary>
        /// Validates the steady-state settings for a firmware run and sets ShowFirmwareMode,
        /// TestStart, ShowMsg and HintMsg as side effects. It returns a result whose ErrorMessage
        /// always holds the two header lines, plus the hint on failure. The argument only decides
        /// whether the hint is cleared on success; StartCommandHandler passes false so an existing
        /// hint stays.
        /// </summary>
        public SimpleOperationResult CheckforTestPrerequisites(bool takeActionAfterPrerequisitesCheck = true)
        {
            SimpleOperationResult result = new SimpleOperationResult();
            StringBuilder errorBuilder = new StringBuilder();
            result.IsOperationSuccessful = true;
            var voltagemode = DeviceContext.Instance.SteadyState.VoltageMode.Value;

            // Header lines are appended before any check, so they reach ErrorMessage on success
            // too.
            errorBuilder.AppendLine("MIL704 firmware mode test should meet below criteria to run test");
            errorBuilder.AppendLine("=============================================");
            // AC requires exactly 400 Hz, 114 to 116 V inclusive and sine waveforms. Single phase
            // also needs phase A at 0°, two-phase needs A=0° with C at 90° or 180°, and three-phase
            // needs A=0°, B=240°, C=120°. Any other setting blocks Start and sets HintMsg.
            if (DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.AC)
            {
                // The firmware-mode panel is shown for AC and DC; only the final branch hides it.
                ViewModel.ShowFirmwareMode = true;
                if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.Single)
                {
                    // Frequency is compared for exact equality and the voltage bounds are
                    // inclusive: 400 Hz at 114 V or at 116 V passes, while 113.9 V or 116.1 V
                    // fails.
                    if (DeviceContext.Instance.SteadyState.Frequency.CurrentValue == 400 &&
                        DeviceContext.Instance.SteadyState.Phases[0].PhaseAngle == 0 &&
                        controller.IsSineWaveform(DeviceContext.Instance.SteadyState.Phases[0].WaveformName) &&
                        DeviceContext.Instance.SteadyState.Voltage.CurrentValue >= 114 &&
                        DeviceContext.Instance.SteadyState.Voltage.CurrentValue <= 116)
                    {
                        ViewModel.TestStart = true;
                        ViewModel.ShowMsg = false;
                    }
                    else
                    {
                        ViewModel.HintMsg = "Steady State settings are in AC Mode must be between 114V and 116V, \n Frequency must be 400Hz.\n Waveform must be SineWave";
                        ViewModel.ShowMsg = true;
                        ViewModel.TestStart = false;
                        result.IsOperationSuccessful = false;
                        errorBuilder.AppendLine(ViewModel.HintMsg);
                    }
                }
                else if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.Double)
                {
                    // Two-phase mode is judged on Phases[0] and Phases[2] only; Phases[1] is
                    // neither angle- nor waveform-checked here.
                    if (DeviceContext.Instance.SteadyState.Frequency.CurrentValue == 400 &&
                        controller.IsSineWaveform(DeviceContext.Instance.SteadyState.Phases[0].WaveformName) &&
                        controller.IsSineWaveform(DeviceContext.Instance.SteadyState.Phases[2].WaveformName) &&
                        controller.IsSineWaveform(DeviceContext.Instance.SteadyState.Phases[0].WaveformName) &&
                        DeviceContext.Instance.SteadyState.Phases[0].PhaseAngle == 0 &&
                        (DeviceContext.Instance.SteadyState.Phases[2].PhaseAngle == 90 ||
                        DeviceContext.Instance.SteadyState.Phases[2].PhaseAngle == 180) &&
                        DeviceContext.Instance.SteadyState.Voltage.CurrentValue >= 114 &&
                        DeviceContext.Instance.SteadyState.Voltage.CurrentValue <= 116)
                    {
                        ViewModel.TestStart = true;
                        ViewModel.ShowMsg = false;
                    }
                    else
                    {
                        ViewModel.HintMsg = "Steady State settings are in AC Mode must be between 114V and 116V,\n Frequency must be 400Hz.\n Waveform must be SineWave.\n In 2 Phase φA=0°,,φC=90° or 180°";
                        ViewModel.ShowMsg = true;
                        ViewModel.TestStart = false;
                        result.IsOperationSuccessful = false;
                        errorBuilder.AppendLine(ViewModel.HintMsg);
                    }
                }
                else
                {
                    // Reached for any phase mode that is neither Single nor Double; it requires
                    // all three phases to be sine waves at angles 0, 240 and 120.
                    if (DeviceContext.Instance.SteadyState.Frequency.CurrentValue == 400 &&
                        controller.IsSineWaveform(DeviceContext.Instance.SteadyState.Phases[0].WaveformName) &&
                        controller.IsSineWaveform(DeviceContext.Instance.SteadyState.Phases[1].WaveformName) &&
                        controller.IsSineWaveform(DeviceContext.Instance.SteadyState.Phases[2].WaveformName) &&
                        DeviceContext.Instance.SteadyState.Phases[0].PhaseAngle == 0 &&
                        DeviceContext.Instance.SteadyState.Phases[1].PhaseAngle == 240 &&
                        DeviceContext.Instance.SteadyState.Phases[2].PhaseAngle == 120 &&
                        DeviceContext.Instance.SteadyState.Voltage.CurrentValue >= 114 &&
                        DeviceContext.Instance.SteadyState.Voltage.CurrentValue <= 116)
                    {
                        ViewModel.TestStart = true;
                        ViewModel.ShowMsg = false;
                    }
                    else
                    {
                        ViewModel.HintMsg = "Steady State settings are in AC Mode must be between 114V and 116V,\n Frequency must be 400Hz.\n Waveform must be SineWave.\n In 3 Phase φA=0°,φB=240°,φC=120°";
                        ViewModel.ShowMsg = true;
                        ViewModel.TestStart = false;
                        result.IsOperationSuccessful = false;
                        errorBuilder.AppendLine(ViewModel.HintMsg);
                    }
                }
                
            }
            else if (DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.DC)
            {
                ViewModel.ShowFirmwareMode = true;
                // DC accepts two inclusive bands: 28 V or 270 V passes, while 30 V or 265 V fails
                // with the hint below.
                if ((DeviceContext.Instance.SteadyState.Voltage.CurrentValue >= 27 &&
                    DeviceContext.Instance.SteadyState.Voltage.CurrentValue <= 29) ||
                    (DeviceContext.Instance.SteadyState.Voltage.CurrentValue >= 268 &&
                    DeviceContext.Instance.SteadyState.Voltage.CurrentValue <= 272))
                {
                    ViewModel.ShowMsg = false;
                    ViewModel.TestStart = true;
                }
                else
                {
                    ViewModel.HintMsg = "Steady State settings are in DC Mode must be 27V to 29V or 268V to 272V";
                    ViewModel.ShowMsg = true;
                    ViewModel.TestStart = false;
                    result.IsOperationSuccessful = false;
                    errorBuilder.AppendLine(ViewModel.HintMsg);
                }
            }
            else 
            {
                // Any voltage mode other than AC or DC ends up here, hides the firmware-mode panel
                // and blocks Start.
                ViewModel.ShowFirmwareMode = false;
                ViewModel.HintMsg = "FirmwareMode is not applicable for the AC+DC Voltage Mode.";
                ViewModel.ShowMsg = true;
                ViewModel.TestStart = false;
                result.IsOperationSuccessful = false;
                errorBuilder.AppendLine(ViewModel.HintMsg);
            }

            // On failure the whole builder text, header included, goes to the status bar; on
            // success the hint is cleared only when the caller asks for it.
            if (!result.IsOperationSuccessful)
            {
                controller.NotifyToStatusBar(errorBuilder.ToString());
            }
            else if (takeActionAfterPrerequisitesCheck)
            {
                viewModel.ShowMsg = false;
                viewModel.HintMsg = string.Empty;               
            }
            // ErrorMessage is filled whether the check passed or not.
            result.ErrorMessage = errorBuilder.ToString();
            return result;
        }


        #endregion

        #region Private Methods

        /// <summary>
        /// Each time the control loads, Start is disabled until prerequisites are checked again,
        /// and phase items are enabled for the current phase mode.
        /// </summary>
        private void view_Loaded(object sender, RoutedEventArgs e)
        {
            if (viewModel != null)
            {
                ViewModel.TestStart = false;
            }

            // Phase choices are shown only for AC or DC; any other voltage mode hides them.
            if (DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.AC
                ||
                DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.DC
                )
            {
                // The index-based code below expects at least four phase items in the list.
                if (viewModel.Phases != null)
                {
                    ViewModel.ShowPhases = true;
                    //update the multi-phase value
                    if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.Three)
                    {
                        viewModel.Phases[0].IsEnabled = true;
                        viewModel.Phases[1].IsEnabled = true;
                        viewModel.Phases[2].IsEnabled = true;
                        viewModel.Phases[3].IsEnabled = true;
                        viewModel.Phases[3].IsChecked = true;
                    }
                    else if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.Double)
                    {
                        viewModel.Phases[0].IsEnabled = true;
                        viewModel.Phases[1].IsEnabled = false;
                        viewModel.Phases[2].IsEnabled = true;
                        viewModel.Phases[3].IsEnabled = true;
                        viewModel.Phases[3].IsChecked = true;
                    }
                    else
                    {
                        viewModel.Phases[0].IsEnabled = true;
                        viewModel.Phases[1].IsEnabled = false;
                        viewModel.Phases[2].IsEnabled = false;
                        viewModel.Phases[3].IsEnabled = false;
                        viewModel.Phases[0].IsChecked = true;
                    }
                }
            }
            else
            {
                ViewModel.ShowPhases = false;

            }
        }

        private void viewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Voltages the range modes_ selected.
        /// </summary>
        /// <param name="message">The message.</param>
        private void voltageRangeModes_Selected(SteadyStateVoltageRangeModeMessage message)
        {
            if (message != null)
            {
                dtTime = DateTime.Now;
                TotalTime = new TimeSpan(0, 0, 0);
                viewModel.TestDuration = TotalTime.ToString();
                viewModel.EndTime = dtTime.ToShortTimeString();
                // Dispatcher.Invoke runs the rebuild synchronously on the dispatcher thread, so
                // the bound collections are changed there whichever thread publishes the message.
                Application.Current.Dispatcher.Invoke(() => {
                    viewModel.SteadyStateCollection.Clear();
                    foreach (var item in viewModel.GetSteadyStateTestData())
                    {
                        viewModel.SteadyStateCollection.Add(item);
                    }

                    viewModel.EmergencyCollection.Clear();
                    foreach (var item in viewModel.GetEmergencyTestData())
                    {
                        viewModel.EmergencyCollection.Add(item);
                    }

                    viewModel.AbnormalCollection.Clear();
                    foreach (var item in viewModel.GetAbnormalTestData())
                    {
                        viewModel.AbnormalCollection.Add(item);
                    }

                    viewModel.TransientCollection.Clear();
                    foreach (var item in viewModel.GetTransientTestData())
                    {
                        viewModel.TransientCollection.Add(item);
                    }
                });
            }
        }

        /// <summary>
        /// Same reset and reload as for a voltage-range change, followed by phase enablement for
        /// the phase mode carried in the message rather than the one in DeviceContext.
        /// </summary>
        private void phaseModes_Selected(PhaseModeMessage message)
        {
            if (message != null)
            {
                dtTime = DateTime.Now;
                TotalTime = new TimeSpan(0, 0, 0);
                viewModel.TestDuration = TotalTime.ToString();
                viewModel.EndTime = dtTime.ToShortTimeString();
                Application.Current.Dispatcher.Invoke(() => {
                    viewModel.SteadyStateCollection.Clear();
                    foreach (var item in viewModel.GetSteadyStateTestData())
                    {
                        viewModel.SteadyStateCollection.Add(item);
                    }

                    viewModel.EmergencyCollection.Clear();
                    foreach (var item in viewModel.GetEmergencyTestData())
                    {
                        viewModel.EmergencyCollection.Add(item);
                    }

                    viewModel.AbnormalCollection.Clear();
                    foreach (var item in viewModel.GetAbnormalTestData())
                    {
                        viewModel.AbnormalCollection.Add(item);
                    }

                    viewModel.TransientCollection.Clear();
                    foreach (var item in viewModel.GetTransientTestData())
                    {
                        viewModel.TransientCollection.Add(item);
                    }
                });

                // Runs after the reload, using the message's phase mode.
                SetPhaseVisibility(message.PhaseMode.Value);
            }
        }

        /// <summary>
        /// Enables and checks phase items to suit the phase mode. Three-phase only enables every
        /// item and leaves the checks as they are. Two-phase disables and unchecks B. Single
        /// enables and checks A and disables and unchecks the rest. If nothing is left checked, All
        /// (three-phase) or AC (two-phase) is checked, so a two-phase switch with B selected ends
        /// with AC selected.
        /// </summary>
        private void SetPhaseVisibility(PhaseMode phaseMode)
        {

            // ToList iterates a snapshot, and changes to IsChecked made during the loop can raise
            // Phases_ItemPropertyChanged and update SelectedPhase.
            viewModel.Phases.ToList().ForEach(x =>
               {
                   if (phaseMode == PhaseMode.Three)
                   {
                       x.IsEnabled = true;
                   }
                   else if (phaseMode == PhaseMode.Double)
                   {
                       if (x.Value == IEC411PhaseSelection.B)
                       {
                           x.IsEnabled = false;
                           x.IsChecked = false;
                       }
                       else
                       {
                           x.IsEnabled = true;
                       }
                   }
                   else if (phaseMode == PhaseMode.Single)
                   {
                       if (x.Value == IEC411PhaseSelection.A)
                       {
                           x.IsEnabled = true;
                           x.IsChecked = true;
                       }
                       else
                       {
                           x.IsChecked = false;
                           x.IsEnabled = false;
                       }
                   }

               });

            // Single mode never needs this fallback because A was checked in the loop; the
            // fallback expects an All item and an AC item to exist in the list.
            if (viewModel.Phases.FirstOrDefault(x => x.IsChecked) == null)
            {
                if (phaseMode == PhaseMode.Three)
                {
                    viewModel.Phases.FirstOrDefault(x => x.Value == IEC411PhaseSelection.All).IsChecked = true;
                }
                else if (phaseMode == PhaseMode.Double)
                {
                    viewModel.Phases.FirstOrDefault(x => x.Value == IEC411PhaseSelection.AC).IsChecked = true;
                }
            }
        }


        /// <summary>
        /// Voltages the modes_ selected.
        /// </summary>
        /// <param name="message">The message.</param>
        private void voltageModes_Selected(SteadyStateVoltageModeMessage message)
        {
            var mode= message.VoltageMode.Value;

            if (message != null)
            {
                dtTime = DateTime.Now;
                TotalTime = new TimeSpan(0, 0, 0);
                viewModel.TestDuration = TotalTime.ToString();
                viewModel.EndTime = dtTime.ToShortTimeString();
                Application.Current.Dispatcher.Invoke(() =>
                {
                    viewModel.SteadyStateCollection.Clear();
                    foreach (var item in viewModel.GetSteadyStateTestData())
                    {
                        viewModel.SteadyStateCollection.Add(item);
                    }

                    viewModel.EmergencyCollection.Clear();
                    foreach (var item in viewModel.GetEmergencyTestData())
                    {
                        viewModel.EmergencyCollection.Add(item);
                    }

                    viewModel.AbnormalCollection.Clear();
                    foreach (var item in viewModel.GetAbnormalTestData())
                    {
                        viewModel.AbnormalCollection.Add(item);
                    }

                    viewModel.TransientCollection.Clear();
                    foreach (var item in viewModel.GetTransientTestData())
                    {
                        viewModel.TransientCollection.Add(item);
                    }
                });
            }
        }

        /// <summary>
        /// Handles the ItemPropertyChanged event of the SteadyStateCollection control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.ComponentModel.PropertyChangedEventArgs"/> instance containing the event data.</param>
        private void SteadyStateCollection_ItemPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            var type = sender as FirmwareType;

            // dtTime moves with TotalTime so the end time shifts by the same amount. Checking Dips
            // and VoltageRipple from zero gives 303 s.
            if (type.Type == FirmwareTestTypes.Dips ||
                type.Type == FirmwareTestTypes.VoltageUnbalance ||
                type.Type == FirmwareTestTypes.FrequencyTest)
            {
                var timespan = new TimeSpan(0, 0, 180);
                if (type.IsChecked)
                {
                    TotalTime = TotalTime.Add(timespan);
                    dtTime = dtTime.Add(timespan);
                }
                else
                {
                    TotalTime = TotalTime.Subtract(timespan);
                    dtTime = dtTime.Subtract(timespan);
                }
            }

            if (type.Type == FirmwareTestTypes.VoltageModulation ||
                type.Type == FirmwareTestTypes.VoltagePhaseUnbalance ||
                type.Type == FirmwareTestTypes.WaveformDistortion)
            {
                var timespan = new TimeSpan(0, 0, 121);
                if (type.IsChecked)
                {
                    TotalTime = TotalTime.Add(timespan);
                    dtTime = dtTime.Add(timespan);
                }
                else
                {
                    TotalTime = TotalTime.Subtract(timespan);
                    dtTime = dtTime.Subtract(timespan);
                }
            }

            if (type.Type == FirmwareTestTypes.FrequencyModulation)
            {
                var timespan = new TimeSpan(0, 0, 242);
                if (type.IsChecked)
                {
                    TotalTime = TotalTime.Add(timespan);
                    dtTime = dtTime.Add(timespan);
                }
                else
                {
                    TotalTime = TotalTime.Subtract(timespan);
                    dtTime = dtTime.Subtract(timespan);
                }
            }
            if (type.Type == FirmwareTestTypes.VoltageRipple)
            {
                var timespan = new TimeSpan(0, 0, 123);
                if (type.IsChecked)
                {
                    TotalTime = TotalTime.Add(timespan);
                    dtTime = dtTime.Add(timespan);
                }
                else
                {
                    TotalTime = TotalTime.Subtract(timespan);
                    dtTime = dtTime.Subtract(timespan);
                }
            }

            // Types outside the lists above leave the totals unchanged but still refresh the
            // display. TimeSpan.ToString gives the constant "hh:mm:ss" form, so 303 s shows as
            // "00:05:03".
            viewModel.TestDuration = TotalTime.ToString();
            viewModel.EndTime = dtTime.ToShortTimeString();
        }

        /// <summary>
        /// Transient durations are 15 s for HighVoltage, 20 s each for LowFrequency and
        /// HighFrequency and 7 s for LowVoltage. Checking all four from zero adds 62 s, shown as
        /// "00:01:02".
        /// </summary>
        private void TransientCollection_ItemPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            var type = sender as FirmwareType;

            if (type.Type == FirmwareTestTypes.HighVoltage)
            {
                var timespan = new TimeSpan(0, 0, 15);
                if (type.IsChecked)
                {
                    TotalTime = TotalTime.Add(timespan);
                    dtTime = dtTime.Add(timespan);
                }
                else
                {
                    TotalTime = TotalTime.Subtract(timespan);
                    dtTime = dtTime.Subtract(timespan);
                }
            }

            if (type.Type == FirmwareTestTypes.LowFrequency ||
                type.Type == FirmwareTestTypes.HighFrequency)
            {
                var timespan = new TimeSpan(0, 0, 20);
                if (type.IsChecked)
                {
                    TotalTime = TotalTime.Add(timespan);
                    dtTime = dtTime.Add(timespan);
                }
                else
                {
                    TotalTime = TotalTime.Subtract(timespan);
                    dtTime = dtTime.Subtract(timespan);
                }
            }

            if (type.Type == FirmwareTestTypes.LowVoltage)
            {
                var timespan = new TimeSpan(0, 0, 7);
                if (type.IsChecked)
                {
                    TotalTime = TotalTime.Add(timespan);
                    dtTime = dtTime.Add(timespan);
                }
                else
                {
                    TotalTime = TotalTime.Subtract(timespan);
                    dtTime = dtTime.Subtract(timespan);
                }
            }

            viewModel.TestDuration = TotalTime.ToString();
            viewModel.EndTime = dtTime.ToShortTimeString();
        }

        /// <summary>
        /// Emergency items add 180 s for Dips or FrequencyTest. The same type values cost the same
        /// here as in the steady-state group but are counted separately per collection.
        /// </summary>
        private void EmergencyCollection_ItemPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            var type = sender as FirmwareType;

            if (type.Type == FirmwareTestTypes.Dips ||
                type.Type == FirmwareTestTypes.FrequencyTest)
            {
                var timespan = new TimeSpan(0, 0, 180);
                if (type.IsChecked)
                {
                    TotalTime = TotalTime.Add(timespan);
                    dtTime = dtTime.Add(timespan);
                }
                else
                {
                    TotalTime = TotalTime.Subtract(timespan);
                    dtTime = dtTime.Subtract(timespan);
                }
            }

            viewModel.TestDuration = TotalTime.ToString();
            viewModel.EndTime = dtTime.ToShortTimeString();
        }

        /// <summary>
        /// Abnormal durations are 111 s for OverVoltage, 101 s for UnderVoltage and 19 s each for
        /// OverFrequency and UnderFrequency. All four checked add 250 s, shown as "00:04:10".
        /// </summary>
        private void AbnormalCollection_ItemPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            var type = sender as FirmwareType;

            if (type.Type == FirmwareTestTypes.OverVoltage)
            {
                var timespan = new TimeSpan(0, 0, 111);
                if (type.IsChecked)
                {
                    TotalTime = TotalTime.Add(timespan);
                    dtTime = dtTime.Add(timespan);
                }
                else
                {
                    TotalTime = TotalTime.Subtract(timespan);
                    dtTime = dtTime.Subtract(timespan);
                }
            }
            if (type.Type == FirmwareTestTypes.UnderVoltage)
            {
                var timespan = new TimeSpan(0, 0, 101);
                if (type.IsChecked)
                {
                    TotalTime = TotalTime.Add(timespan);
                    dtTime = dtTime.Add(timespan);
                }
                else
                {
                    TotalTime = TotalTime.Subtract(timespan);
                    dtTime = dtTime.Subtract(timespan);
                }
            }

            if (type.Type == FirmwareTestTypes.OverFrequency ||
                type.Type == FirmwareTestTypes.UnderFrequency)
            {
                var timespan = new TimeSpan(0, 0, 19);
                if (type.IsChecked)
                {
                    TotalTime = TotalTime.Add(timespan);
                    dtTime = dtTime.Add(timespan);
                }
                else
                {
                    TotalTime = TotalTime.Subtract(timespan);
                    dtTime = dtTime.Subtract(timespan);
                }
            }

            viewModel.TestDuration = TotalTime.ToString();
            viewModel.EndTime = dtTime.ToShortTimeString();
        }

    

        /// <summary>
        /// Validates the settings, creates a fresh cancellation source and starts OnStartCommand on
        /// a background task. The await covers only starting that task, so the handler returns
        /// while tests are still running and any exception thrown by the run is handled inside
        /// OnStartCommand.
        /// </summary>
        private async void StartCommandHandler()
        {
            try
            {
                bool takeActionAftercheck = false;

                // Passing false keeps any existing hint on screen; a failed check has already
                // posted its message to the status bar, so the handler just returns.
                var preCheckResult = this.CheckforTestPrerequisites(takeActionAftercheck);

                if (!preCheckResult.IsOperationSuccessful)
                {
                    return;
                }

                this.cancelTokenSource = new CancellationTokenSource();
                // Giving the token to the Task constructor means the task will not run if the
                // source is cancelled before it starts.
                runTask = new Task(OnStartCommand,
                                               cancelTokenSource.Token);

                await Task.Run(() =>
                {
                    runTask.Start();
                });
            }
            catch (TaskCanceledException)
            {
                this.controller.NotifyToStatusBar("MIL 704 firmware Test Cancelled");
            }
        }

        /// <summary>
        /// Called when [start]
        /// </summary>
        private void OnStartCommand()
        {
            try
            {
                // The token is checked before each device step so an Abort between steps stops the
                // run without sending further commands.
                cancelTokenSource.Token.ThrowIfCancellationRequested();

                DateTime dtTimeTemp = DateTime.Now;
                dtTimeTemp = dtTimeTemp.Add(TotalTime);
                // The end time is recomputed from the actual start moment plus the accumulated
                // TotalTime.
                ViewModel.EndTime = dtTimeTemp.ToShortTimeString();
                bUserAborted = false;
                ViewModel.FirmwareReport.StartTime = DateTime.Now.ToString(CultureInfo.InvariantCulture);

                // Without a live connection no commands are sent and the run goes straight to the
                // completion flags and EndTime.
                if (DeviceContext.Instance.DeviceConnectionStatus.ConnectionStatus == DeviceConnectionStatusMode.Live)
                {
                    cancelTokenSource.Token.ThrowIfCancellationRequested();

                    ViewModel.IsTestRunning = true;
                    // Every coupling command starts with ABORT. The SCPI parts are joined with
                    // ";:" so each header starts again from the command root.
                    string scpicommand = "ABORT";
                    // Coupling to ALL needs a non-single phase mode and a checked All item; any
                    // other case decouples and selects the checked phase by the integer value of
                    // its enum.
                    if (DeviceContext.Instance.SteadyState.PhaseMode.Value != PhaseMode.Single &&ViewModel.Phases.Any(x=>x.Value == IEC411PhaseSelection.All && x.IsChecked))
                    {
                        scpicommand += ";:INST:COUP ALL";
                        this.controller.SendScpiCommandToDevice(scpicommand);
                    }
                    else
                    {
                        cancelTokenSource.Token.ThrowIfCancellationRequested();
                        var phasecheck = viewModel.Phases.FirstOrDefault(x => x.IsChecked);
                        scpicommand += ";:INST:COUP NONE;:INST:NSEL " + ((int)phasecheck.Value).ToString();
                        this.controller.SendScpiCommandToDevice(scpicommand);
                    }

                    ClearLogMessages();
                    AddTestprogressMessage("MIL 704 test Started", TestProgressItemType.Message);

                    // Only the D, E and F revisions send a version command; any other checked
                    // revision runs with the device's current setting.
                    var selectedstandard = viewModel.TestStandards.FirstOrDefault(x => x.IsChecked);
                    if (selectedstandard.Value == FirmwareTestRevision.MIL704D1980)
                    {
                        this.controller.SendScpiCommandToDevice("mil704:vers D");
                    }
                    else if (selectedstandard.Value == FirmwareTestRevision.MIL704E1991)
                    {
                        this.controller.SendScpiCommandToDevice("mil704:vers E");
                    }
                    else if (selectedstandard.Value == FirmwareTestRevision.MIL704F2004)
                    {
                        this.controller.SendScpiCommandToDevice("mil704:vers F");
                    }

                    string strTemp = string.Empty;


                    // Groups run in a fixed order; each one returns at once when none of its items
                    // is checked.
                    RunSteadyStateTests();

                    RunTransientTests();

                    RunEmergencyTests();

                    RunAbnormalTests();
                }

                // A cancellation during the last group throws here, so the completion flags and
                // the report EndTime are set only when the run finishes uncancelled.
                cancelTokenSource.Token.ThrowIfCancellationRequested();
                ViewModel.TestStart = true;
                ViewModel.IsTestRunning = false;
                ViewModel.FirmwareReport.EndTime = DateTime.Now.ToString(CultureInfo.InvariantCulture);
            }
            catch (OperationCanceledException)
            {
                this.controller.NotifyToStatusBar("MIL 704 Firmware Test Cancelled");
            }
            catch (Exception ex)
            {
                // On an unexpected error Start is re-enabled but the report EndTime is left as it
                // was.
                PowerSeries.Common.Logging.Logger.Log(ex, ex.Message);
                ViewModel.TestStart = true;
                ViewModel.IsTestRunning = false;
            }
        }

        /// <summary>
        /// Runs the abort on a thread-pool thread so the device call does not block the UI thread.
        /// </summary>
        private async void AbortCommandHandler()
        {

            await Task.Run(() =>
            {
                OnAbortCommand();
            });
        }

        /// <summary>
        /// Called when [abort].
        /// </summary>
        private void OnAbortCommand()
        {

            if (cancelTokenSource != null)
            {
                cancelTokenSource.Cancel();
            }
            this.controller.SendScpiCommandToDevice("ABORT");
            bUserAborted = true;

            if (!ViewModel.TestStart && bUserAborted)
            {
                ViewModel.HintMsg = "Test is Aborted";
                viewModel.TestProgressText = "Test Execution is Aborted";
                ViewModel.ShowMsg = true;
            }
            ViewModel.TestStart = true;
            ViewModel.IsTestRunning = false;

        }

        /// <summary>
        /// Copies the screen state into DeviceContext.Instance.MIL704Firmware off the UI thread,
        /// then shows the save dialog on the dispatcher thread.
        /// </summary>
        private async void SaveCommandHandler()
        {
            await Task.Run(() =>
            {
                OnSaveFirmwareSettings();
            });



        }

        /// <summary>
        /// DeviceContext is updated before the dialog opens, so cancelling the dialog still leaves
        /// the copied settings in DeviceContext but writes no file.
        /// </summary>
        private void OnSaveFirmwareSettings()
        {

            DeviceContext.Instance.MIL704Firmware.TestDuration = viewModel.TestDuration;
            // DC saves a frequency of 0; OpenFirmwareSettings uses that zero to tell a DC file
            // from an AC one.
            if (DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.DC)
                DeviceContext.Instance.MIL704Firmware.Frequency.CurrentValue = 0;
            else
                DeviceContext.Instance.MIL704Firmware.Frequency.CurrentValue = DeviceContext.Instance.SteadyState.Frequency.CurrentValue;
            DeviceContext.Instance.MIL704Firmware.Voltage = DeviceContext.Instance.SteadyState.Voltage;
            DeviceContext.Instance.MIL704Firmware.SteadyStateCollection.Clear();

            // The same item objects are added, so the saved model and the screen share them until
            // the screen's collections are rebuilt.
            foreach (var item in ViewModel.SteadyStateCollection)
            {
                DeviceContext.Instance.MIL704Firmware.SteadyStateCollection.Add(item);
            }

            DeviceContext.Instance.MIL704Firmware.TransientCollection.Clear();

            foreach (var item in ViewModel.TransientCollection)
            {
                DeviceContext.Instance.MIL704Firmware.TransientCollection.Add(item);
            }


            DeviceContext.Instance.MIL704Firmware.EmergencyCollection.Clear();

            foreach (var item in ViewModel.EmergencyCollection)
            {
                DeviceContext.Instance.MIL704Firmware.EmergencyCollection.Add(item);
            }

            DeviceContext.Instance.MIL704Firmware.AbnormalCollection.Clear();

            foreach (var item in ViewModel.AbnormalCollection)
            {
                DeviceContext.Instance.MIL704Firmware.AbnormalCollection.Add(item);
            }

            DeviceContext.Instance.MIL704Firmware.UserDataCollection.Clear();
            // Only the current UserData is stored, as the single entry of the collection.
            DeviceContext.Instance.MIL704Firmware.UserDataCollection.Add(ViewModel.UserData);

            DeviceContext.Instance.MIL704Firmware.Phases.Clear();
            foreach (var phase in ViewModel.Phases)
            {
                DeviceContext.Instance.MIL704Firmware.Phases.Add(phase);
            }

            // If more than one standard were checked, the last one's Text would win.
            foreach (var teststandard in ViewModel.TestStandards.Where(x => x.IsChecked))
            {
                DeviceContext.Instance.MIL704Firmware.TestStandard = teststandard.Text;
            }

            // The dialog must be shown on the dispatcher thread; FileName and DefaultExt give the
            // default name and the ".704" extension.
            Application.Current.Dispatcher.Invoke(() =>
            {
                var dialog = new System.Windows.Forms.SaveFileDialog
                {
                    FileName = "FirmwareSettings",
                    DefaultExt = ".704",
                    Filter = "Firmware|*.704"
                };

                if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                {
                    return;
                }

                SaveFirmwareSettings(dialog.FileName);
            });
        }

        /// <summary>
        /// Shows the open dialog on the dispatcher thread via OnOpenFirmwareSettings; the loading
        /// runs inside that same Invoke.
        /// </summary>
        private async void OpenCommandHandler()
        {
            await Task.Run(() =>
            {
                OnOpenFirmwareSettings();
            });



        }
        private void OnOpenFirmwareSettings()
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                var dialog = new System.Windows.Forms.OpenFileDialog
                {
                    RestoreDirectory = true,
                    Filter = "Firmware|*.704"
                };

                // The dialog result is not inspected; a cancelled dialog leaves FileName empty,
                // which the check below turns into a silent return, as does a path that no longer
                // exists.
                dialog.ShowDialog();

                if (String.IsNullOrEmpty(dialog.FileName))
                {

                    return;
                }
                else if (!System.IO.File.Exists(dialog.FileName))
                {
                    return;
                }

                OpenFirmwareSettings(dialog.FileName);
            });




        }

        /// <summary>
        /// Builds and displays the report on the dispatcher thread through TestReport.
        /// </summary>
        private async void ShowReportCommandHandler()
        {
            await Task.Run(() =>
            {
                TestReport();
            });



        }


        /// <summary>
        /// Fills ViewModel.FirmwareReport from the steady-state settings, the checked phase and
        /// standard, the user data and the current HintMsg. It then binds a new report document to
        /// a one-item ObjectDataSource and refreshes the viewer. The four collections are passed by
        /// reference, so the report reflects the ticks and results at the moment it is built.
        /// </summary>
        private void TestReport()
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                ViewModel.FirmwareReport.Voltage = DeviceContext.Instance.SteadyState.Voltage.CurrentValue.ToString(CultureInfo.InvariantCulture);
                if (DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.AC)
                {
                    ViewModel.FirmwareReport.TestType = "AC Frequency and Voltage Test";
                    ViewModel.FirmwareReport.Frequency = DeviceContext.Instance.SteadyState.Frequency.CurrentValue.ToString(CultureInfo.InvariantCulture);
                    // AC and DC both take the first checked phase's text; FirstOrDefault returns
                    // null when no phase is checked.
                    ViewModel.FirmwareReport.Selectedphase = ViewModel.Phases.FirstOrDefault(x => x.IsChecked).Text.ToString(CultureInfo.InvariantCulture);
                }

                else
                {
                    ViewModel.FirmwareReport.TestType = "DC Voltage Test";
                    ViewModel.FirmwareReport.Frequency = "N/A";
                    ViewModel.FirmwareReport.Selectedphase = ViewModel.Phases.FirstOrDefault(x => x.IsChecked).Text.ToString(CultureInfo.InvariantCulture);
                }
                ViewModel.FirmwareReport.Standard = ViewModel.TestStandards.FirstOrDefault(x => x.IsChecked).Text.ToString(CultureInfo.InvariantCulture);
                ViewModel.FirmwareReport.Observations = ViewModel.Observations;
                FirmwareModeReport = new MIL704FirmwareModeReport();
                var objectsource = new ObjectDataSource();
                FirmwareModeReport.PageSettings.Landscape = false;
                FirmwareModeReport.PageSettings.PaperKind = System.Drawing.Printing.PaperKind.A4;
                ViewModel.FirmwareReport.ReportName = "MIL704 Firmware Test Report";
                ViewModel.FirmwareReport.Version = DeviceContext.Instance.GuiInfo.Version;
                ViewModel.FirmwareReport.SourceInfo = DeviceContext.Instance.DeviceInfo.Model;
                // The test result shown is whatever hint is on screen, for example the last "...
                // Test Completed" or "Test is Aborted".
                ViewModel.FirmwareReport.TestResult = ViewModel.HintMsg;
                ViewModel.FirmwareReport.TestOperator = ViewModel.UserData.TestedBy;
                ViewModel.FirmwareReport.EUTDesc = ViewModel.UserData.EUT;
                ViewModel.FirmwareReport.UserComments = ViewModel.UserData.Comment;
                ViewModel.FirmwareReport.Temp = ViewModel.UserData.Temperature;
                ViewModel.FirmwareReport.Humidity = ViewModel.UserData.Humidity;
                ViewModel.FirmwareReport.Pressure = ViewModel.UserData.Pressure;
                ViewModel.FirmwareReport.TestSite = ViewModel.UserData.TestSite;
                ViewModel.FirmwareReport.ReportPrintedDate = DateTime.Now.ToShortDateString();
                ViewModel.FirmwareReport.SteadyStateCollection = ViewModel.SteadyStateCollection;
                ViewModel.FirmwareReport.TransientCollection = ViewModel.TransientCollection;
                ViewModel.FirmwareReport.EmergencyCollection = ViewModel.EmergencyCollection;
                ViewModel.FirmwareReport.AbnormalCollection = ViewModel.AbnormalCollection;

                // Telerik binds the report to the single FirmwareReport object wrapped in a list;
                // InstanceReportSource passes the built document instance straight to the viewer.
                objectsource.DataSource = new List<MIL704FirmwareReport>() { ViewModel.FirmwareReport };
                FirmwareModeReport.DataSource = objectsource;
                var instanceReportSource = new InstanceReportSource();
                instanceReportSource.ReportDocument = FirmwareModeReport;
                view.ReportViewer1.ReportSource = instanceReportSource;
                view.ReportViewer1.RefreshReport();
            });
        }

        /// <summary>
        /// Runs PrintReport, which first selects the report tab and then builds and shows the
        /// report exactly as TestReport does.
        /// </summary>
        private async void PrintReportCommandHandler()
        {
            await Task.Run(() =>
            {
                PrintReport();
            });



        }


        /// <summary>
        /// Besides selecting tabReport first, this builds and displays the same report as
        /// TestReport.
        /// </summary>
        private void PrintReport()
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                view.tabReport.IsSelected = true;

                ViewModel.FirmwareReport.Voltage = DeviceContext.Instance.SteadyState.Voltage.CurrentValue.ToString(CultureInfo.InvariantCulture);
                if (DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.AC)
                {
                    ViewModel.FirmwareReport.TestType = "AC Frequency and Voltage Test";
                    ViewModel.FirmwareReport.Frequency = DeviceContext.Instance.SteadyState.Frequency.CurrentValue.ToString(CultureInfo.InvariantCulture);
                    ViewModel.FirmwareReport.Selectedphase = ViewModel.Phases.FirstOrDefault(x => x.IsChecked).Text.ToString(CultureInfo.InvariantCulture);
                }

                else
                {
                    ViewModel.FirmwareReport.TestType = "DC Voltage Test";
                    ViewModel.FirmwareReport.Frequency = "N/A";
                    ViewModel.FirmwareReport.Selectedphase = ViewModel.Phases.FirstOrDefault(x => x.IsChecked).Text.ToString(CultureInfo.InvariantCulture);
                }
                ViewModel.FirmwareReport.Standard = ViewModel.TestStandards.FirstOrDefault(x => x.IsChecked).Text.ToString(CultureInfo.InvariantCulture);
                ViewModel.FirmwareReport.Observations = ViewModel.Observations;
                FirmwareModeReport = new MIL704FirmwareModeReport();
                var objectsource = new ObjectDataSource();
                FirmwareModeReport.PageSettings.Landscape = false;
                FirmwareModeReport.PageSettings.PaperKind = System.Drawing.Printing.PaperKind.A4;
                ViewModel.FirmwareReport.ReportName = "MIL704 Firmware Test Report";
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
                ViewModel.FirmwareReport.SteadyStateCollection = ViewModel.SteadyStateCollection;
                ViewModel.FirmwareReport.TransientCollection = ViewModel.TransientCollection;
                ViewModel.FirmwareReport.EmergencyCollection = ViewModel.EmergencyCollection;
                ViewModel.FirmwareReport.AbnormalCollection = ViewModel.AbnormalCollection;

                objectsource.DataSource = new List<MIL704FirmwareReport>() { ViewModel.FirmwareReport };
                FirmwareModeReport.DataSource = objectsource;
                var instanceReportSource = new InstanceReportSource();
                instanceReportSource.ReportDocument = FirmwareModeReport;
                view.ReportViewer1.ReportSource = instanceReportSource;
                view.ReportViewer1.RefreshReport();
            });
        }

        /// <summary>
        /// Determines whether this instance [can execute start command].
        /// </summary>
        /// <returns>
        ///   <c>true</c> if this instance [can execute start command]; otherwise, <c>false</c>.
        /// </returns>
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

        #endregion

        #region Public Methods

        /// <summary>
        /// Serializes DeviceContext.Instance.MIL704Firmware, not the view model, so
        /// OnSaveFirmwareSettings must copy the screen into it first. Errors are reported through
        /// HintMsg and the log and are not rethrown.
        /// </summary>
        public void SaveFirmwareSettings(string xmlFileName)
        {
            try
            {
                MIL704Firmware testmode = DeviceContext.Instance.MIL704Firmware;

                ObjectXMLSerializer<MIL704Firmware>.Save(testmode, xmlFileName);
            }
            catch (Exception ex)
            {
                var msg = "Unable to save Firmware Mode settings!" + Environment.NewLine + Environment.NewLine + ex.Message;
                ViewModel.HintMsg = msg;
                PowerSeries.Common.Logging.Logger.Log(ex, ex.Message);
            }
        }
        /// <summary>
        /// Replaces DeviceContext.Instance.MIL704Firmware with the file's contents and refreshes
        /// the screen only when the saved frequency fits the current voltage mode. DC needs a saved
        /// frequency of 0 and AC a non-zero one, so an AC file at 400 Hz opened while in DC is
        /// loaded but leaves the screen unchanged; other voltage modes never refresh it.
        /// </summary>
        public void OpenFirmwareSettings(string xmlFileName)
        {
            try
            {
                DeviceContext.Instance.MIL704Firmware = ObjectXMLSerializer<MIL704Firmware>.Load(xmlFileName, SerializedFormat.Xml);
                if ((DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.DC &&
                    DeviceContext.Instance.MIL704Firmware.Frequency.CurrentValue == 0)
                    || (DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.AC
                    && DeviceContext.Instance.MIL704Firmware.Frequency.CurrentValue != 0))
                    UpdateUISettings();
            }
            catch (Exception ex)
            {
                var msg = "Unable to Open Firmware Mode Settings!" + Environment.NewLine + Environment.NewLine + ex.Message;
                ViewModel.HintMsg = msg;

                PowerSeries.Common.Logging.Logger.Log(ex, ex.Message);
            }
        }

        /// <summary>
        /// Pushes the loaded settings onto the screen. TestDuration is parsed back into TotalTime
        /// with the invariant culture, which matches the "hh:mm:ss" text TimeSpan.ToString produced
        /// when saving; dtTime is not moved here.
        /// </summary>
        public void UpdateUISettings()
        {
            viewModel.TestDuration = DeviceContext.Instance.MIL704Firmware.TestDuration;
            TotalTime = TimeSpan.Parse(DeviceContext.Instance.MIL704Firmware.TestDuration, CultureInfo.InvariantCulture);

            // Phases and the four test collections are replaced with the loaded objects rather
            // than updated in place.
            ViewModel.Phases.Clear();
            foreach (var phase in DeviceContext.Instance.MIL704Firmware.Phases)
            {
                this.ViewModel.Phases.Add(phase);
            }

            ViewModel.SteadyStateCollection.Clear();
            foreach (var item in DeviceContext.Instance.MIL704Firmware.SteadyStateCollection)
            {
                ViewModel.SteadyStateCollection.Add(item);
            }

            ViewModel.TransientCollection.Clear();
            foreach (var item in DeviceContext.Instance.MIL704Firmware.TransientCollection)
            {
                ViewModel.TransientCollection.Add(item);
            }

            ViewModel.EmergencyCollection.Clear();
            foreach (var item in DeviceContext.Instance.MIL704Firmware.EmergencyCollection)
            {
                ViewModel.EmergencyCollection.Add(item);
            }
            ViewModel.AbnormalCollection.Clear();
            foreach (var item in DeviceContext.Instance.MIL704Firmware.AbnormalCollection)
            {
                ViewModel.AbnormalCollection.Add(item);
            }

            // If the collection held several entries the last would win; the save path stores
            // exactly one.
            foreach (var item in DeviceContext.Instance.MIL704Firmware.UserDataCollection)
            {
                ViewModel.UserData = item;
            }

            // Checks every standard whose Text equals the saved name; standards already checked
            // are left as they are.
            foreach (var opitem in ViewModel.TestStandards.Where(x => x.Text == DeviceContext.Instance.MIL704Firmware.TestStandard))
            {
                opitem.IsChecked = true;
            }

        }
        #endregion

        #region test execution methods

        /// <summary>
        /// Runs the abnormal tests.
        /// </summary>
        private void RunAbnormalTests()
        {
            // Returns before logging anything when no abnormal item is checked.
            if (viewModel.AbnormalCollection.Where(x => x.IsChecked).Count() == 0)
            {
                return;
            }

            string strTemp = string.Empty;
            // The prefix is "*OPC 1" unless the service reports one of the two listed product
            // ranges, which get a plain "*OPC"; each group repeats this choice.
            string OPC = "*OPC 1";
            if (communicationService.ProductRange == ((ProductRangeName)ProductRangeName.I34106A).ToString()
                || communicationService.ProductRange == ((ProductRangeName)ProductRangeName.E470480).ToString())
            {
                OPC = "*OPC";
            }

            //Start of Abnormal Tests
            AddTestprogressMessage("---------------------------------------", TestProgressItemType.Message);
            AddTestprogressMessage("Abnormal tests Started", TestProgressItemType.Message);
            foreach (FirmwareType item in viewModel.AbnormalCollection)
            {
                // Checked per item so an Abort between tests stops the group with
                // OperationCanceledException.
                cancelTokenSource.Token.ThrowIfCancellationRequested();

                if (item.IsChecked && !bUserAborted)
                {
                    cancelTokenSource.Token.ThrowIfCancellationRequested();

                    // TestStart goes false while an item executes; OnAbortCommand uses that state
                    // to decide whether to show the abort message.
                    ViewModel.TestStart = false;
                    ViewModel.HintMsg = string.Format("Executing {0} test...", item.Name);

                    viewModel.TestProgressText = "Executing Abnormal Tests...";
                    // The output relay is switched on before every checked item, including a type
                    // not matched below, which sends no test command.
                    controller.MakeOutputRelayOnOff(true, true);
                    if (item.Type == FirmwareTestTypes.OverVoltage)
                    {
                        cancelTokenSource.Token.ThrowIfCancellationRequested();
                        strTemp = OPC + ";:MIL704:ABN:VOLT:OVER";
                        RunSpecificTest(strTemp, item.Name);
                    }
                    else if (item.Type == FirmwareTestTypes.UnderVoltage)
                    {
                        cancelTokenSource.Token.ThrowIfCancellationRequested();
                        strTemp = OPC + ";:MIL704:ABN:VOLT:UND";
                        RunSpecificTest(strTemp, item.Name);
                    }
                    else if (item.Type == FirmwareTestTypes.OverFrequency)
                    {
                        cancelTokenSource.Token.ThrowIfCancellationRequested();
                        strTemp = OPC + ";:MIL704:ABN:FREQ:OVER";
                        RunSpecificTest(strTemp, item.Name);
                    }
                    else if (item.Type == FirmwareTestTypes.UnderFrequency)
                    {
                        cancelTokenSource.Token.ThrowIfCancellationRequested();
                        strTemp = OPC + ";:MIL704:ABN:FREQ:UND";
                        RunSpecificTest(strTemp, item.Name);
                    }
                }
            }

            // Completion lines are logged even when bUserAborted made the loop skip every item.
            AddTestprogressMessage("Abnormal tests Completed", TestProgressItemType.Message);
            AddTestprogressMessage("---------------------------------------", TestProgressItemType.Message);
        }

        /// <summary>
        /// Runs the emergency tests.
        /// </summary>
        private void RunEmergencyTests()
        {
            if (viewModel.EmergencyCollection.Where(x => x.IsChecked).Count() == 0)
            {
                return;
            }
            string strTemp = string.Empty;
            string OPC = "*OPC 1";
            if (communicationService.ProductRange == ((ProductRangeName)ProductRangeName.I34106A).ToString()
                || communicationService.ProductRange == ((ProductRangeName)ProductRangeName.E470480).ToString())
            {
                OPC = "*OPC";
            }

            //Start of Emergency tests
            AddTestprogressMessage("---------------------------------------", TestProgressItemType.Message);
            AddTestprogressMessage("Emergency tests Started", TestProgressItemType.Message);
            foreach (FirmwareType item in viewModel.EmergencyCollection)
            {
                cancelTokenSource.Token.ThrowIfCancellationRequested();

                if (item.IsChecked && !bUserAborted)
                {
                    cancelTokenSource.Token.ThrowIfCancellationRequested();

                    ViewModel.TestStart = false;
                    ViewModel.HintMsg = string.Format("Executing {0} test...", item.Name);

                    viewModel.TestProgressText = "Executing Emergency Tests...";
                    controller.MakeOutputRelayOnOff(true, true);
                    if (item.Type == FirmwareTestTypes.Dips)
                    {
                        cancelTokenSource.Token.ThrowIfCancellationRequested();
                        strTemp = OPC + ";:MIL704:EMER:VOLT";
                        RunSpecificTest(strTemp, item.Name);
                    }
                    else if (item.Type == FirmwareTestTypes.FrequencyTest)
                    {
                        cancelTokenSource.Token.ThrowIfCancellationRequested();
                        strTemp = OPC + ";:MIL704:EMER:FREQ";
                        RunSpecificTest(strTemp, item.Name);
                    }
                }
            }
            AddTestprogressMessage("Emergency tests Completed", TestProgressItemType.Message);
            AddTestprogressMessage("---------------------------------------", TestProgressItemType.Message);
        }

        /// <summary>
        /// Runs the transient tests.
        /// </summary>
        private void RunTransientTests()
        {
            if (viewModel.TransientCollection.Where(x => x.IsChecked).Count() == 0)
            {
                return;
            }
            string strTemp = string.Empty;
            string OPC = "*OPC 1";
            if (communicationService.ProductRange == ((ProductRangeName)ProductRangeName.I34106A).ToString()
                || communicationService.ProductRange == ((ProductRangeName)ProductRangeName.E470480).ToString())
            {
                OPC = "*OPC";
            }

            //Start of Transient tests
            AddTestprogressMessage("---------------------------------------", TestProgressItemType.Message);
            AddTestprogressMessage("Transient tests Started", TestProgressItemType.Message);
            foreach (FirmwareType item in viewModel.TransientCollection)
            {
                cancelTokenSource.Token.ThrowIfCancellationRequested();

                if (item.IsChecked && !bUserAborted)
                {
                    cancelTokenSource.Token.ThrowIfCancellationRequested();

                    ViewModel.TestStart = false;
                    ViewModel.HintMsg = string.Format("Executing {0} test...", item.Name);

                    viewModel.TestProgressText = "Executing Transient Tests";
                    controller.MakeOutputRelayOnOff(true, true);

                    if (item.Type == FirmwareTestTypes.HighVoltage)
                    {
                        cancelTokenSource.Token.ThrowIfCancellationRequested();
                        strTemp = OPC + ";:MIL704:TRAN:VOLT:HIGH";
                        RunSpecificTest(strTemp, item.Name);
                    }
                    else if (item.Type == FirmwareTestTypes.LowVoltage)
                    {
                        cancelTokenSource.Token.ThrowIfCancellationRequested();
                        strTemp = OPC + ";:MIL704:TRAN:VOLT:LOW";
                        RunSpecificTest(strTemp, item.Name);
                    }
                    else if (item.Type == FirmwareTestTypes.HighFrequency)
                    {
                        cancelTokenSource.Token.ThrowIfCancellationRequested();
                        strTemp = OPC + ";:MIL704:TRAN:FREQ:HIGH";
                        RunSpecificTest(strTemp, item.Name);
                    }
                    else if (item.Type == FirmwareTestTypes.LowFrequency)
                    {
                        cancelTokenSource.Token.ThrowIfCancellationRequested();
                        strTemp = OPC + ";:MIL704:TRAN:FREQ:LOW";
                        RunSpecificTest(strTemp, item.Name);
                    }
                }
            }
            AddTestprogressMessage("Transient tests Completed", TestProgressItemType.Message);
            AddTestprogressMessage("---------------------------------------", TestProgressItemType.Message);
        }

        /// <summary>
        /// Runs the steady state tests.
        /// </summary>
        private void RunSteadyStateTests()
        {
            if (viewModel.SteadyStateCollection.Where(x => x.IsChecked).Count() == 0)
            {
                return;
            }
            string strTemp = string.Empty;
            string OPC = "*OPC 1";
            if (communicationService.ProductRange == ((ProductRangeName)ProductRangeName.I34106A).ToString()
                || communicationService.ProductRange == ((ProductRangeName)ProductRangeName.E470480).ToString())
            {
                OPC = "*OPC";
            }

            //Start of Steady State tests
            AddTestprogressMessage("---------------------------------------", TestProgressItemType.Message);
            AddTestprogressMessage("Steady State tests Started", TestProgressItemType.Message);
            foreach (FirmwareType item in viewModel.SteadyStateCollection)
            {
                cancelTokenSource.Token.ThrowIfCancellationRequested();

                if (item.IsChecked && !bUserAborted)
                {
                    cancelTokenSource.Token.ThrowIfCancellationRequested();

                    ViewModel.TestStart = false;
                    ViewModel.ShowMsg = true;
                    ViewModel.HintMsg = string.Format("Executing {0} test...", item.Name);
                    viewModel.TestProgressText = "Executing Steady State Tests";
                    controller.MakeOutputRelayOnOff(true, true);
                    if (item.Type == FirmwareTestTypes.Dips)
                    {
                        cancelTokenSource.Token.ThrowIfCancellationRequested();
                        strTemp = OPC + ";:MIL704:SST:VOLT:LEV";
                        RunSpecificTest(strTemp, item.Name);
                    }
                    else if (item.Type == FirmwareTestTypes.VoltageModulation)
                    {
                        cancelTokenSource.Token.ThrowIfCancellationRequested();
                        strTemp = OPC + ";:MIL704:SST:VOLT:MOD";
                        RunSpecificTest(strTemp, item.Name);
                    }
                    else if (item.Type == FirmwareTestTypes.VoltageUnbalance)
                    {
                        cancelTokenSource.Token.ThrowIfCancellationRequested();
                        strTemp = OPC + ";:MIL704:SST:VOLT:UNB";
                        RunSpecificTest(strTemp, item.Name);
                    }
                    else if (item.Type == FirmwareTestTypes.VoltagePhaseUnbalance)
                    {
                        cancelTokenSource.Token.ThrowIfCancellationRequested();
                        strTemp = OPC + ";:MIL704:SST:PHAS:DIFF";
                        RunSpecificTest(strTemp, item.Name);
                    }
                    else if (item.Type == FirmwareTestTypes.WaveformDistortion)
                    {
                        cancelTokenSource.Token.ThrowIfCancellationRequested();
                        strTemp = OPC + ";:MIL704:SST:WAV:DIST";
                        RunSpecificTest(strTemp, item.Name);
                    }
                    else if (item.Type == FirmwareTestTypes.FrequencyTest)
                    {
                        cancelTokenSource.Token.ThrowIfCancellationRequested();
                        strTemp = OPC + ";:MIL704:SST:FREQ:LEV";
                        RunSpecificTest(strTemp, item.Name);
                    }
                    else if (item.Type == FirmwareTestTypes.FrequencyModulation)
                    {
                        cancelTokenSource.Token.ThrowIfCancellationRequested();
                        strTemp = OPC + ";:MIL704:SST:FREQ:MOD";
                        RunSpecificTest(strTemp, item.Name);
                    }
                    else if (item.Type == FirmwareTestTypes.VoltageRipple)
                    {
                        cancelTokenSource.Token.ThrowIfCancellationRequested();
                        strTemp = OPC + ";:MIL704:SST:VOLT:RIPP";
                        RunSpecificTest(strTemp, item.Name);
                    }
                }
            }
            AddTestprogressMessage("Steady State tests Completed", TestProgressItemType.Message);
            AddTestprogressMessage("---------------------------------------", TestProgressItemType.Message);
        }

        /// <summary>
        /// Runs the specific test.
        /// </summary>
        /// <param name="scpicommand">The scpicommand.</param>
        /// <param name="TestName">Name of the test.</param>
        private void RunSpecificTest(string scpicommand, string TestName)
        {
            //Making Sure that no other command is processing.
            controller.SendScpiCommandToDevice("*OPC?");

            AddTestprogressMessage(string.Format("{0} Test Started", TestName), TestProgressItemType.Message);
            controller.SendScpiCommandToDevice(scpicommand);
            // Blocks this background thread, at least one second per poll, until the device
            // answers complete or the token is cancelled.
            WaitForPollStatus();
            cancelTokenSource.Token.ThrowIfCancellationRequested();
            ViewModel.HintMsg = string.Format("{0} Test Completed", TestName);
            AddTestprogressMessage(string.Format("{0} Test Completed", TestName), TestProgressItemType.Message);
            ViewModel.ShowMsg = true;
        }

        /// <summary>
        /// Waits for poll status.
        /// </summary>
        private void WaitForPollStatus()
        {
            // The loop polls "*OPC?" once a second until the device answers "1" or "+1". strStatus
            // starts empty, so the loop exits only after a successful read reports completion. A
            // failed read keeps the last value.
            string strStatus = string.Empty;
            do
            {
                // Throws at the top of each pass; if cancellation arrives during the sleep, the
                // loop condition ends the wait instead and RunSpecificTest throws right after.
                cancelTokenSource.Token.ThrowIfCancellationRequested();
                ReadOperationResult result = communicationService.Read("*OPC?");

                if (result.IsOperationSuccessful)
                {
                    strStatus = result.DeviceValue;
                }

                // The sleep comes before the status test, so even an immediate "1" on the first
                // read returns only after about one second.
                Thread.Sleep(1000);
                if (strStatus.ToLowerInvariant() == "1" || strStatus.ToLowerInvariant() == "+1")
                {
                    break;
                }



            } while (true && !cancelTokenSource.Token.IsCancellationRequested);
        }

        /// <summary>
        /// Dispatcher.Invoke is synchronous, so the background test thread waits until the log
        /// entry is added on the UI thread and the entries keep their call order.
        /// </summary>
        private void AddTestprogressMessage(string message, TestProgressItemType type)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                ViewModel.TestProgressMessageLogs.Add(new TestProgressItem() { Message = message, ItemType = type });
            });


        }

        /// <summary>
        /// Clears the progress log on the dispatcher thread; OnStartCommand calls it before writing
        /// the first message of a run.
        /// </summary>
        private void ClearLogMessages()
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                ViewModel.TestProgressMessageLogs.Clear();
            });
        }
        #endregion
    }
}
