/*
 * Drives a periodic measurement display. A start/stop command toggles a System.Timers.Timer whose
 * handler queries the device for voltage, current and, on some models, power, and writes the
 * rounded results into the first phase of the steady-state view model. The view, view model,
 * controller and communication service live in static fields set up once by the static
 * constructor, which also creates Instance. The button text doubles as the running state, and the
 * shared IsMeasurementUpdateTimerPaused flag in DeviceContext tells the timer handler whether to
 * keep reading.
 */
using NorveRex.Controller;
using PowerSeries.Communication.Contracts.Exceptions;
using NorveRex.PresentationEntities;
using PowerSeries.Core.Mvvm;
using PowerSeries.UiPlugin.Core;
using System;
using Unity;
using PowerSeries.Services;
using NorveRex.Controls;
using System.Linq;
using Telerik.Windows.Controls;
using System.Globalization;
using System.Threading;
using System.Timers;
using System.Windows;
using System.Windows.Threading;

namespace NorveRex.Views
{
    public class MeasurementsControlViewController : IViewController
    {
        #region Fields

        /// <summary>
        /// Static, so the view and view model are created once and shared by every instance, while
        /// the timer and the steady-state reference belong to each instance.
        /// </summary>
        private static MeasurementsControl view;
        private static MeasurementsControlViewModel viewModel;
        private static ApplicationController controller;
        private static DeviceCommunicationService communicationService;
        public static readonly MeasurementsControlViewController Instance;
        private SteadyStateControlViewModel SteadystateVm;
        /// <summary>
        /// A new Timer is created on every start and this field then points to it; the stop path
        /// acts only on the timer the field currently holds.
        /// </summary>
        private System.Timers.Timer MeasurementUpdateTimer;
        #endregion

        #region Constructor
        /// <summary>
        /// The view and view model must exist before Instance is built, because the instance
        /// constructor wires the command and events on these static fields.
        /// </summary>
        static MeasurementsControlViewController()
        {
            view = new MeasurementsControl();
            viewModel = new MeasurementsControlViewModel();
            view.DataContext = viewModel;
            controller = DeviceContext.Instance.UnityContainer.Resolve(typeof(ApplicationController), "ApplicationController") as ApplicationController;
            communicationService = DeviceContext.Instance.UnityContainer.Resolve(typeof(DeviceCommunicationService), "DeviceCommunicationService") as DeviceCommunicationService;
            Instance = new MeasurementsControlViewController();
            viewModel.IsMeasurementNotRunning = true;
        }
        public MeasurementsControlViewController()
        {
            // Because the targets are static, each construction adds another set of handlers to
            // the shared view and view model.
            viewModel.StartStopMeasurementTimerCommand = new RelayCommand<string>(commandParamter => OnStartStopMeasurementTimerCommand(commandParamter));
            view.Loaded += view_Loaded;
            view.Unloaded += view_Unloaded;
            viewModel.PropertyChanged += viewModel_PropertyChanged;
        }
        private void view_Unloaded(object sender, RoutedEventArgs e)
        {
            StopMeaurementUpdateTimer();
        }

        /// <summary>
        /// On every load the timer is stopped and the text is reset to "Start Measurement", so a
        /// view shown again never resumes measuring on its own.
        /// </summary>
        private void view_Loaded(object sender, RoutedEventArgs e)
        {
            StopMeaurementUpdateTimer();
            viewModel.StartStopMeasurementButtonText = "Start Measurement";
        }
        #endregion
        #region IViewController Members
        public PowerSeries.UiPlugin.Core.IViewModel ViewModel
        {
            get { return viewModel; }
            private set { viewModel = value as MeasurementsControlViewModel; }
        }

        public PowerSeries.UiPlugin.Core.IView View
        {
            get { return view; }
            private set { view = value as MeasurementsControl; }
        }

        public string Name
        {
            get { return typeof(MeasurementsControlViewController).Name; }
        }

        public string ViewName
        {
            get
            {
                return "Measurements";
            }
        }
        public void Initialize()
        {
            // FirstOrDefault returns null if no SteadyStateControlViewModel has registered with
            // the controller yet. The timer handler dereferences this reference, so Initialize has
            // to run before a timer is started.
            SteadystateVm = controller.ViewModels.FirstOrDefault(x => x is SteadyStateControlViewModel) as SteadyStateControlViewModel;
            viewModel.StartStopMeasurementButtonText = "Start Measurement";
            this.Run();
        }

        public void Init(ref PowerSeries.UiPlugin.Core.IView view, ref PowerSeries.UiPlugin.Core.IViewModel viewModel)
        {
        }

        void viewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
        }

        public void Run()
        {

        }
        #endregion

        #region Command Handlers
        /// <summary>
        /// The button text is the only state used: "Stop Measurement" stops, "Start Measurement"
        /// starts, and any other text leaves everything unchanged. The parameter is ignored.
        /// </summary>
        private void OnStartStopMeasurementTimerCommand(string commandParamter)
        {
            if (viewModel.StartStopMeasurementButtonText == "Stop Measurement")
            {
                StopMeaurementUpdateTimer();
                viewModel.StartStopMeasurementButtonText = "Start Measurement";
            }
            else if (viewModel.StartStopMeasurementButtonText == "Start Measurement")
            {
                StartMeaurementUpdateTimer();
                viewModel.StartStopMeasurementButtonText = "Stop Measurement";
            }

        }
        private void StartMeaurementUpdateTimer()
        {
            // Runs synchronously on the UI dispatcher at Send priority, so the view-model flag and
            // the timer setup happen on the UI thread before the command returns.
            Application.Current.Dispatcher.Invoke(new Action(() =>
                                                    {
                                                        viewModel.IsMeasurementNotRunning = false;
                                                        MeasurementUpdateTimer = new System.Timers.Timer();
                                                        // MeasurementInterval is in seconds and Interval is
                                                        // in milliseconds, so the default 3 gives 3000 ms. A
                                                        // value of 0 or less makes Timer.Interval throw
                                                        // ArgumentException.
                                                        MeasurementUpdateTimer.Interval = viewModel.MeasurementInterval * 1000;
                                                        // A newly created timer has no handler yet, so the
                                                        // removal changes nothing and exactly one handler is
                                                        // attached after the add.
                                                        MeasurementUpdateTimer.Elapsed -= new ElapsedEventHandler(MeaurementUpdateTimer_Elapsed);
                                                        MeasurementUpdateTimer.Elapsed += MeaurementUpdateTimer_Elapsed;
                                                        DeviceContext.Instance.SteadyState.IsMeasurementUpdateTimerPaused = false;
                                                        MeasurementUpdateTimer.Start();
                                                    }), DispatcherPriority.Send);
        }
        private void StopMeaurementUpdateTimer()
        {
            Application.Current.Dispatcher.Invoke(new Action(() =>
                                                                 {
                                                                     if (MeasurementUpdateTimer != null)
                                                                     {
                                                                         viewModel.IsMeasurementNotRunning = true;
                                                                         MeasurementUpdateTimer.Elapsed -= new ElapsedEventHandler(MeaurementUpdateTimer_Elapsed);
                                                                         // The pause flag is set before Stop because
                                                                         // System.Timers.Timer can still raise Elapsed on a
                                                                         // pool thread after Stop; the handler checks this
                                                                         // flag before each read, so such a late callback
                                                                         // skips its device reads. The 500 ms sleep runs
                                                                         // inside the dispatcher call, so both the UI thread
                                                                         // and the caller wait that long.
                                                                         DeviceContext.Instance.SteadyState.IsMeasurementUpdateTimerPaused = true;
                                                                         MeasurementUpdateTimer.Stop();
                                                                         Thread.Sleep(500);
                                                                     }
                                                                 }), DispatcherPriority.Send);
        }

        /// <summary>
        /// Runs on a thread-pool thread. The pause flag is checked again before each read, so a
        /// stop that lands mid-tick skips any reads still pending.
        /// </summary>
        private void MeaurementUpdateTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (!DeviceContext.Instance.SteadyState.IsMeasurementUpdateTimerPaused)
            {
                double measVal;
                ReadOperationResult measDeviceValue;

                if (!DeviceContext.Instance.SteadyState.IsMeasurementUpdateTimerPaused)
                {
                    // Each assignment is bracketed by FromCode and FromUI, so the steady-state
                    // view model is in the FromCode state while the measured value is written and
                    // returns to FromUI afterwards.
                    SteadystateVm.SetUserActionState(UserActionValue.FromCode);
                    // For channel 1 the query is "MEASURE1:VOLTAGE?". If parsing fails, TryParse
                    // leaves measVal at 0 and 0 is written; a reading of 12.3456 is stored as
                    // 12.35.
                    measDeviceValue = communicationService.Read("MEASURE" + DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":VOLTAGE?");
                    Double.TryParse(measDeviceValue.DeviceValue, NumberStyles.Float, CultureInfo.InvariantCulture, out measVal);
                    if (SteadystateVm.SteadyState.Phases[0] != null) SteadystateVm.SteadyState.Phases[0].Voltage = Math.Round(measVal, 2);
                    SteadystateVm.SetUserActionState(UserActionValue.FromUI);
                }

                if (!DeviceContext.Instance.SteadyState.IsMeasurementUpdateTimerPaused)
                {
                    SteadystateVm.SetUserActionState(UserActionValue.FromCode);
                    measDeviceValue = communicationService.Read("MEASURE" + DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":CURRENT?");
                    Double.TryParse(measDeviceValue.DeviceValue, NumberStyles.Float, CultureInfo.InvariantCulture, out measVal);
                    if (SteadystateVm.SteadyState.Phases[0] != null) SteadystateVm.SteadyState.Phases[0].Current = Math.Round(measVal, 2);
                    SteadystateVm.SetUserActionState(UserActionValue.FromUI);

                }

                // Power is read only when the model name starts with sgx, ast or ash. The
                // comparison is made in lower case, so "SGX" matches too.
                if (!DeviceContext.Instance.SteadyState.IsMeasurementUpdateTimerPaused && (DeviceContext.Instance.DeviceInfo.Model.ToLower().StartsWith("sgx") || DeviceContext.Instance.DeviceInfo.Model.ToLower().StartsWith("ast") || DeviceContext.Instance.DeviceInfo.Model.ToLower().StartsWith("ash")))
                {
                    SteadystateVm.SetUserActionState(UserActionValue.FromCode);
                    measDeviceValue = communicationService.Read("MEASURE" + DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":POWER?");
                    Double.TryParse(measDeviceValue.DeviceValue, NumberStyles.Float, CultureInfo.InvariantCulture, out measVal);
                    // The reading is divided by 1000 before rounding: 2500 becomes 2.5 and 1234
                    // becomes 1.23.
                    if (SteadystateVm.SteadyState.Phases[0] != null) SteadystateVm.SteadyState.Phases[0].Power = Math.Round(measVal / 1000, 2);
                    SteadystateVm.SetUserActionState(UserActionValue.FromUI);
                }
            }
        }


        /// <summary>
        /// After a confirmed dialog, sends the voltage protection clear command, reads the output
        /// state back and passes it to MakeOutputRelayOnOff. A cancelled dialog returns before the
        /// timer is restarted.
        /// </summary>
        private void OnConfirmationVoltClearProtectionErrorWindowClosed(object sender, WindowClosedEventArgs e)
        {
            if (e.DialogResult == true)
            {
                communicationService.Read("SOURCE" + DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":VOLT:PROTECTION:CLEAR");
                ReadOperationResult response = communicationService.Read("OUTPUT" + DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":STATE?");
                if (!string.IsNullOrEmpty(response.DeviceValue))
                {
                    // The reply is parsed as an integer and any nonzero value counts as on, so "1"
                    // gives true and "0" gives false. A non-numeric reply makes Convert.ToInt32
                    // throw FormatException.
                    bool outputChannelState = Convert.ToBoolean(Convert.ToInt32(response.DeviceValue));
                    if (outputChannelState)
                        controller.MakeOutputRelayOnOff(true, true);
                    else
                        controller.MakeOutputRelayOnOff(false, true);

                }

            }
            else
                return;
            // Restarts the timer the field currently holds; Start does not clear the shared pause
            // flag, and the Elapsed handler reads nothing while that flag stays set.
            MeasurementUpdateTimer.Start();
        }


        /// <summary>
        /// Same sequence as the voltage handler, but with the current protection clear command.
        /// </summary>
        private void OnConfirmationCurrClearProtectionErrorWindowClosed(object sender, WindowClosedEventArgs e)
        {
            if (e.DialogResult == true)
            {
                communicationService.Read("SOURCE" + DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":CURR:PROTECTION:CLEAR");
                ReadOperationResult response = communicationService.Read("OUTPUT" + DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":STATE?");
                if (!string.IsNullOrEmpty(response.DeviceValue))
                {
                    bool outputChannelState = Convert.ToBoolean(Convert.ToInt32(response.DeviceValue));
                    if (outputChannelState)
                        controller.MakeOutputRelayOnOff(true, true);
                    else
                        controller.MakeOutputRelayOnOff(false, true);

                }

            }
            else
                return;

            MeasurementUpdateTimer.Start();

        }
        #endregion
    }
}
