/*
 * Drives the ramp and trigger screen by turning command clicks into text commands for the device's
 * current channel. One view, one view model and the single Instance are created in the static
 * constructor. The private constructor resolves the communication service and application
 * controller, registers the view model, binds every command, and sets up the ranges and their
 * limits. Ramp and triggered-level commands send one write each, with values in the invariant
 * culture. The pulse command starts a timer that keeps alternating between two voltages until
 * Abort stops it.
 */
using NorveRex.Controller;
using NorveRex.PresentationEntities;
using PowerSeries.Common;
using PowerSeries.Communication.Contracts.Exceptions;
using PowerSeries.Core.Mvvm;
using PowerSeries.Services;
using PowerSeries.UiPlugin.Core;
using System.ComponentModel;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Controls;

namespace NorveRex.Views
{
    public class RampAndTriggersControlViewController
    {
        #region private members
        /// <summary>
        /// Static, so the one view and view model are shared through Instance.
        /// </summary>
        private static RampAndTriggersControl view;

        private static RampAndTriggersControlViewModel viewModel;

        private ApplicationController controller;

        private readonly DeviceCommunicationService communicationService;

        /// <summary>
        /// The only instance, since the constructor is private; it is created after the view and
        /// view model so its constructor can use them.
        /// </summary>
        public static readonly RampAndTriggersControlViewController Instance;

        private CancellationTokenSource runTransientAbortTokenSource = new CancellationTokenSource();

        /// <summary>
        /// Replaced on each pulse start; its Elapsed handler runs on a thread-pool thread.
        /// </summary>
        private System.Timers.Timer pulseTimer;
        /// <summary>
        /// Chooses which level the next tick sends: true sends PulseVoltage1, false sends
        /// PulseVoltage2. Each tick flips it.
        /// </summary>
        private bool bSendPulseVoltage1 = false;
        #endregion

        #region ctor

        /// <summary>
        /// Creates and binds the view and view model before Instance, because the instance
        /// constructor reads both static fields.
        /// </summary>
        static RampAndTriggersControlViewController()
        {
            view = new RampAndTriggersControl();
            viewModel = new RampAndTriggersControlViewModel();
            view.DataContext = viewModel;

            Instance = new RampAndTriggersControlViewController();
        }

        /// <summary>
        /// Resolves both services with 'as', then registers the shared view model with the
        /// application controller. It wires commands whose can-execute checks all return true.
        /// </summary>
        private RampAndTriggersControlViewController()
        {
            communicationService = DeviceContext.Instance.UnityContainer.Resolve(typeof(DeviceCommunicationService), "DeviceCommunicationService") as DeviceCommunicationService;
            controller = DeviceContext.Instance.UnityContainer.Resolve(typeof(ApplicationController), "ApplicationController") as ApplicationController;
            controller.RegisterViewModel(ViewModel);

            viewModel.ShowTestReportCommand = new RelayCommand<string>(commandArgument => ShowReportCommandHandler(), commandArgument => CanExecuteShowReportCommand());
            viewModel.PrintCommand = new RelayCommand<string>(commandArgument => ShowReportTabCommandHandler(), commandArgument => CanExecuteShowReportTabCommandHandler());
            viewModel.RampTrigger = new RelayCommand<string>(commandArgument => RampTriggerCommandHandler(), commandArgument => CanExecuteRampTriggerCommandHandler());
            viewModel.VITrigger = new RelayCommand<string>(commandArgument => VITriggerCommandHandler(), commandArgument => CanExecuteVITriggerCommandHandler());
            viewModel.Abort = new RelayCommand<string>(commandArgument => AbortCommandHandler(), commandArgument => CanExecuteAbortCommandHandler());

            viewModel.InitiateVoltageRamp = new RelayCommand<string>(commandArgument => InitiateVoltageRampCommandHandler(), commandArgument => CanExecuteInitiateVoltageRampCommandHandler());
            viewModel.InitiateCurrentRamp = new RelayCommand<string>(commandArgument => InitiateCurrentRampCommandHandler(), commandArgument => CanExecuteInitiateCurrentRampCommandHandler());

            viewModel.InitiateTriggeredVoltage = new RelayCommand<string>(commandArgument => InitiateTriggeredVoltageCommandHandler(), commandArgument => CanExecuteInitiateTriggeredVoltageCommandHandler());
            viewModel.InitiateTriggeredCurrent = new RelayCommand<string>(commandArgument => InitiateTriggeredCurrentCommandHandler(), commandArgument => CanExecuteInitiateTriggeredCurrentCommandHandler());

            viewModel.StartPulse = new RelayCommand<string>(commandArgument => StartPulseCommandHandler(), commandArgument => CanExecuteStartPulseCommandHandler());

            view.Loaded += new RoutedEventHandler(view_Loaded);
            viewModel.PropertyChanged += new PropertyChangedEventHandler(viewModel_PropertyChanged);

            viewModel.SteadyState.PropertyChanged += new PropertyChangedEventHandler(SteadyState_PropertyChanged);

            viewModel.RampVoltage = new PowerSourceSettingRange();
            viewModel.RampVoltageTime = new PowerSourceSettingRange();
            viewModel.RampCurrent = new PowerSourceSettingRange();
            viewModel.RampCurrentTime = new PowerSourceSettingRange();

            viewModel.TriggerredVoltage = new PowerSourceSettingRange();
            viewModel.TriggerredCurrent = new PowerSourceSettingRange();

            viewModel.PulseVoltage1 = new PowerSourceSettingRange();
            viewModel.PulseVoltage2 = new PowerSourceSettingRange();
            viewModel.PulseVoltageTime = new PowerSourceSettingRange();


            // Voltage and current limits copy the steady-state maxima once here, so later changes
            // to those maxima are not carried over. The three time fields are capped at 999.
            viewModel.RampVoltage.Max = viewModel.SteadyState.Voltage.Max;
            viewModel.RampVoltageTime.Max = 999;

            viewModel.RampCurrent.Max = viewModel.SteadyState.Current.Max;
            viewModel.RampCurrentTime.Max = 999;

            viewModel.TriggerredVoltage.Max = viewModel.SteadyState.Voltage.Max;
            viewModel.TriggerredCurrent.Max = viewModel.SteadyState.Current.Max;

            viewModel.PulseVoltage1.Max = viewModel.SteadyState.Voltage.Max;
            viewModel.PulseVoltage2.Max = viewModel.SteadyState.Voltage.Max;
            viewModel.PulseVoltageTime.Max = 999;

            // The pulse button starts enabled. StartPulse disables it, and only StopPulseTimer,
            // called from Abort, enables it again.
            viewModel.IsPulseButtonEnabled = true;
        }
        #endregion

        #region public members

        public RampAndTriggersControlViewModel ViewModel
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

        public RampAndTriggersControl View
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

        public string Name
        {
            // Returns the class name, RampAndTriggersControlViewController.
            get { return typeof(RampAndTriggersControlViewController).Name; }
        }

        public string ViewName
        {
            get { return "Ramp and Trigger Control"; }
        }

        #endregion

        public void Initialize()
        {
        }

        #region event handler

        private void viewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        void view_Loaded(object sender, RoutedEventArgs e)
        {
        }

        void SteadyState_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Method of Command Hander for PrintCommand
        /// </summary>
        private void ShowReportTabCommandHandler()
        {
            // Runs ShowReport on a thread-pool task so the command returns at once; the task is
            // not awaited.
            Task showReportTask = new Task(ShowReport);
            showReportTask.Start();
        }

        /// <summary>
        /// This method checks whether this Command is enabled or not.
        /// </summary>
        /// <returns></returns>
        public bool CanExecuteShowReportTabCommandHandler()
        {
            return true;
        }

        /// <summary>
        /// Method of Command Hander for ShowReportCommand
        /// </summary>
        private void ShowReportCommandHandler()
        {
            // Same pattern as the print command, running TestReport on a thread-pool task.
            Task showReportTask = new Task(TestReport);
            showReportTask.Start();
        }

        /// <summary>
        /// This method checks whether this Command is enabled or not.
        /// </summary>
        /// <returns></returns>
        private bool CanExecuteShowReportCommand()
        {
            return true;
        }

        /// <summary>
        /// Sends TRIG&lt;channel&gt;:RAMP, for example TRIG1:RAMP on channel 1.
        /// </summary>
        private void RampTriggerCommandHandler()
        {
            this.communicationService.Write("TRIG" + DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":RAMP");
        }

        private bool CanExecuteRampTriggerCommandHandler()
        {
            return true;
        }

        /// <summary>
        /// Sends TRIG&lt;channel&gt;:TYPE3.
        /// </summary>
        private void VITriggerCommandHandler()
        {
            this.communicationService.Write("TRIG" + DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":TYPE3");
        }

        private bool CanExecuteVITriggerCommandHandler()
        {
            return true;
        }

        /// <summary>
        /// Stops the pulse timer and re-enables the pulse button before sending
        /// TRIG&lt;channel&gt;:ABOR.
        /// </summary>
        private void AbortCommandHandler()
        {
            StopPulseTimer();
            this.communicationService.Write("TRIG" + DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":ABOR");
        }

        private bool CanExecuteAbortCommandHandler()
        {
            return true;
        }

        /// <summary>
        /// IsVoltageTriggered picks the SOUR&lt;channel&gt;:VOLT:RAMP:TRIG form or the plain
        /// SOUR&lt;channel&gt;:VOLT:RAMP form. Both send the level, then the time. For example, 10
        /// and 5 on channel 1 give SOUR1:VOLT:RAMP 10,5.
        /// </summary>
        private void InitiateVoltageRampCommandHandler()
        {
            if (viewModel.IsVoltageTriggered)
                this.communicationService.Write("SOUR" + DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":VOLT:RAMP:TRIG " + viewModel.RampVoltage.CurrentValue.ToString(CultureInfo.InvariantCulture) + "," + viewModel.RampVoltageTime.CurrentValue.ToString(CultureInfo.InvariantCulture));
            else
                this.communicationService.Write("SOUR" + DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":VOLT:RAMP " + viewModel.RampVoltage.CurrentValue.ToString(CultureInfo.InvariantCulture) + "," + viewModel.RampVoltageTime.CurrentValue.ToString(CultureInfo.InvariantCulture));
        }

        private bool CanExecuteInitiateVoltageRampCommandHandler()
        {
            return true;
        }

        /// <summary>
        /// Same as the voltage ramp with CURR, chosen by IsCurrentTriggered. The invariant culture
        /// keeps '.' as the decimal point, so ',' stays free as the field separator.
        /// </summary>
        private void InitiateCurrentRampCommandHandler()
        {
            if (viewModel.IsCurrentTriggered)
                this.communicationService.Write("SOUR" + DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":CURR:RAMP:TRIG " + viewModel.RampCurrent.CurrentValue.ToString(CultureInfo.InvariantCulture) + "," + viewModel.RampCurrentTime.CurrentValue.ToString(CultureInfo.InvariantCulture));
            else
                this.communicationService.Write("SOUR" + DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":CURR:RAMP " + viewModel.RampCurrent.CurrentValue.ToString(CultureInfo.InvariantCulture) + "," + viewModel.RampCurrentTime.CurrentValue.ToString(CultureInfo.InvariantCulture));
        }

        private bool CanExecuteInitiateCurrentRampCommandHandler()
        {
            return true;
        }

        /// <summary>
        /// Sends a single level with no time, for example SOUR1:VOLT:TRIG 12.5.
        /// </summary>
        private void InitiateTriggeredVoltageCommandHandler()
        {
            this.communicationService.Write("SOUR" + DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":VOLT:TRIG " + viewModel.TriggerredVoltage.CurrentValue.ToString(CultureInfo.InvariantCulture));
        }

        private bool CanExecuteInitiateTriggeredVoltageCommandHandler()
        {
            return true;
        }

        private void InitiateTriggeredCurrentCommandHandler()
        {
            // Current counterpart, for example SOUR1:CURR:TRIG 2.
            this.communicationService.Write("SOUR" + DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":CURR:TRIG " + viewModel.TriggerredCurrent.CurrentValue.ToString(CultureInfo.InvariantCulture));
        }

        private bool CanExecuteInitiateTriggeredCurrentCommandHandler()
        {
            return true;
        }

        /// <summary>
        /// Starts the alternating pulse. A non-positive time returns before the button is disabled,
        /// so nothing changes.
        /// </summary>
        private void StartPulseCommandHandler()
        {
            if (viewModel.PulseVoltageTime.CurrentValue <= 0)
                return;

            viewModel.IsPulseButtonEnabled = false;

            // Detaching the handler from the old timer keeps it from writing levels alongside the
            // new one.
            if (pulseTimer != null)
            {
                pulseTimer.Stop();
                pulseTimer.Elapsed -= pulseTimer_Elapsed;
            }

            pulseTimer = new System.Timers.Timer();
            // The time is in seconds, so 2.5 gives 2500 ms. A time of 0 or less, which the
            // Interval setter would refuse, returned above with the button still enabled.
            pulseTimer.Interval = viewModel.PulseVoltageTime.CurrentValue * 1000.0;
            pulseTimer.Elapsed += pulseTimer_Elapsed;
            // Resetting the flag makes the first tick of a new pulse send PulseVoltage1.
            bSendPulseVoltage1 = true;
            // System.Timers.Timer repeats by default, so ticks continue every Interval until the
            // timer is stopped.
            pulseTimer.Start();
        }

        /// <summary>
        /// Alternates writes of SOURCE&lt;channel&gt;:VOLT with the two levels. For example, with a
        /// time of 2, PulseVoltage1 of 5 and PulseVoltage2 of 0, it sends 5 at 2 s, 0 at 4 s, 5 at
        /// 6 s, and so on. Reads the view model from the timer's thread.
        /// </summary>
        void pulseTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (bSendPulseVoltage1)
            {
                this.communicationService.Write("SOURCE" + DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":VOLT " + viewModel.PulseVoltage1.CurrentValue.ToString());
                bSendPulseVoltage1 = false;
            }
            else
            {

                this.communicationService.Write("SOURCE" + DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":VOLT " + viewModel.PulseVoltage2.CurrentValue.ToString());
                bSendPulseVoltage1 = true;
            }
        }

        private bool CanExecuteStartPulseCommandHandler()
        {
            return true;
        }

        /// <summary>
        /// Stops and detaches the current timer but keeps the object, which the next start
        /// replaces. The button is re-enabled even when no timer exists.
        /// </summary>
        private void StopPulseTimer()
        {
            if (pulseTimer != null)
            {
                pulseTimer.Stop();
                pulseTimer.Elapsed -= pulseTimer_Elapsed;
            }
            viewModel.IsPulseButtonEnabled = true;
        }

        #endregion

        #region Private methods
        private void TestReport()
        {
        }

        private void ShowReport()
        {
        }

        private void TransientEntryValidation()
        {
        }
        #endregion

    }
}
