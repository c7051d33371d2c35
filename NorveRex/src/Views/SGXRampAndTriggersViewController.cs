/*
 * Drives a power source's ramp-and-trigger screen. It builds the view and its view model once,
 * binds six commands, and turns each command into text commands sent through the device
 * communication service for the current channel. Voltage and current ramps follow the same path:
 * an initialize command sets the start level and the limit, then arms the ramp with an immediate,
 * software or hardware trigger. A trigger-or-abort command, whose action is chosen by the button
 * caption, then fires or aborts the ramp. Blocking polls run on thread-pool tasks and coordinate
 * through view model flags such as IsVoltRampAborted. After a ramp, the device setpoints are read
 * back into the shared steady-state settings.
 */
using NorveRex.Controller;
using NorveRex.PresentationEntities;
using PowerSeries.Communication.Contracts;
using PowerSeries.UiPlugin.Core;
using Unity;
using PowerSeries.Communication.Contracts.Exceptions;
using PowerSeries.Core.Mvvm;
using PowerSeries.DeviceDescription;
using PowerSeries.Services;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace NorveRex.Views
{
    /// <summary>
    /// Singleton controller for the ramp screen. All of its working state lives in static fields,
    /// so every instance shares the same view, view model and services.
    /// </summary>
    public class SGXRampAndTriggersViewController : IViewController
    {
        #region Private Members

        /// <summary>
        /// The single view instance. It is created in the static constructor, and its DataContext
        /// is the shared view model.
        /// </summary>
        private static SGXRampAndTriggersControl view;
        /// <summary>
        /// Shared view model holding the ramp inputs, trigger-mode flags, button caption and enable
        /// state. Worker tasks read and write it while ramps run.
        /// </summary>
        private static SGXRampAndTriggersViewModel viewModel;
        private static ApplicationController controller;
        /// <summary>
        /// Sends the text commands and queries. Every Write and Read in this class goes through it.
        /// </summary>
        private static DeviceCommunicationService communicationService;

        #endregion //Private Members

        #region Properties

        /// <summary>
        /// The steady-state screen's view model, taken from the controller's list. It is null if
        /// the controller holds none. UpdateSteadyStateSettings uses it to bracket code-driven
        /// updates.
        /// </summary>
        private SteadyStateControlViewModel SteadystateVm;
        private UserActionValue IsUserActionForVoltageChange { get; set; }

        #endregion //Properties

        #region SingletonFactory

        /// <summary>
        /// Process-wide instance, assigned at the end of the static constructor.
        /// </summary>
        public static readonly SGXRampAndTriggersViewController Instance;

        /// <summary>
        /// Runs once before first use. The order matters: the view model and the resolved
        /// controller must exist before Instance is built, because the instance constructor binds
        /// commands on viewModel and queries controller.ViewModels.
        /// </summary>
        static SGXRampAndTriggersViewController()
        {
            view = new SGXRampAndTriggersControl();
            viewModel = new SGXRampAndTriggersViewModel();
            view.DataContext = viewModel;
            // Both services are resolved from the Unity container by type and registration name.
            // The `as` cast gives null if the registration has a different type.
            controller = DeviceContext.Instance.UnityContainer.Resolve(typeof(ApplicationController), "ApplicationController") as ApplicationController;
            communicationService = DeviceContext.Instance.UnityContainer.Resolve(typeof(DeviceCommunicationService), "DeviceCommunicationService") as DeviceCommunicationService;
            // Created last so that the constructor below finds the static fields already filled.
            Instance = new SGXRampAndTriggersViewController();
        }

        #endregion SingletonFactory

        /// <summary>
        /// Binds each view model command to its handler and caches the steady-state view model. The
        /// fields are static, so building any further instance rebinds the same commands on the
        /// shared view model and adds another PropertyChanged subscription.
        /// </summary>
        public SGXRampAndTriggersViewController()
        {
            viewModel.InitializeVoltageRampCommand = new RelayCommand<string>((commandParamter) => OnInitializeVoltageRampCommand(commandParamter));
            viewModel.InitializeCurrRampCommand = new RelayCommand<string>((commandParamter) => OnInitializeCurrRampCommand(commandParamter));
            viewModel.TrigOrAbortVoltageRampCommand = new RelayCommand<string>((commandParamter) => OnTrigOrAbortVoltageRampCommand(commandParamter));
            viewModel.TrigOrAbortCurrentRampCommand = new RelayCommand<string>((commandParamter) => OnTrigOrAbortCurrentRampCommand(commandParamter));
            viewModel.VoltRampCancelCommand = new RelayCommand<string>((commandParamter) => OnVoltRampCancelCommand(commandParamter));
            viewModel.CurrRampCancelCommand = new RelayCommand<string>((commandParamter) => OnCurrRampCancelCommand(commandParamter));
            // Picks the first view model of type SteadyStateControlViewModel. The result is null
            // when there is none.
            SteadystateVm = controller.ViewModels.FirstOrDefault(x => x is SteadyStateControlViewModel) as SteadyStateControlViewModel;
            viewModel.PropertyChanged += new PropertyChangedEventHandler (viewModel_PropertyChanged);

        }
       
        #region IViewController methods

        /// <summary>
        /// Resets the screen from the current steady-state settings. It gives the eight range
        /// objects fresh instances, caps them from the steady-state limits, selects software
        /// trigger for both ramps, and disables both trigger/abort buttons with the idle caption.
        /// </summary>
        public void Initialize()
        {
            SteadyStateControlViewModel steadyStateControlViewModel = controller.ViewModels.FirstOrDefault(x => x is SteadyStateControlViewModel) as SteadyStateControlViewModel;
            // New range objects replace any values left over from an earlier visit, so both ramps
            // start from the device's present state.
            viewModel.FromVoltage = new PowerSourceSettingRange();
            viewModel.ToVoltage = new PowerSourceSettingRange();
            viewModel.VoltRampCurrLim = new PowerSourceSettingRange();
            viewModel.VoltRampTime = new PowerSourceSettingRange();
            viewModel.FromCurrent = new PowerSourceSettingRange();
            viewModel.ToCurrent = new PowerSourceSettingRange();
            viewModel.CurrRampVoltage = new PowerSourceSettingRange();
            viewModel.CurrRampTime = new PowerSourceSettingRange();

            viewModel.FromVoltage.Max = DeviceContext.Instance.SteadyState.Voltage.Max;
            viewModel.ToVoltage.Max = DeviceContext.Instance.SteadyState.Voltage.Max;
            // The voltage ramp's current limit is capped by the steady-state current limit's
            // present value, not by a maximum.
            viewModel.VoltRampCurrLim.Max = DeviceContext.Instance.SteadyState.CurrentLimit.CurrentValue;
            // Ramp time defaults to 0.1 and is capped at 999. The value is passed unchanged as the
            // second argument of the RAMP command.
            viewModel.VoltRampTime.CurrentValue = 0.1;
            viewModel.VoltRampTime.Max = 999;
            viewModel.FromCurrent.Max = DeviceContext.Instance.SteadyState.CurrentLimit.CurrentValue;
            viewModel.ToCurrent.Max = DeviceContext.Instance.SteadyState.CurrentLimit.CurrentValue;
            viewModel.CurrRampVoltage.Max = DeviceContext.Instance.SteadyState.Voltage.Max;
            viewModel.CurrRampTime.CurrentValue = 0.1;
            viewModel.CurrRampTime.Max = 999;
            // Software trigger is preselected for both ramps. AbortRamp, InitializeVoltRamp and
            // TrigOrAbortVoltageRamp branch on these mode flags.
            viewModel.IsVoltRampSWTrigger = true;
            viewModel.IsCurrRampSWTrigger = true;
            viewModel.IsVoltTrigOrAbortBtnEnabled = false;
            viewModel.IsCurrTrigOrAbortBtnEnabled = false;
            // The caption doubles as state. TrigOrAbortVoltageRamp compares it with "Trig. for
            // Ramp", "Abort Volt Ramp" and "Abort Wait for Trig." to pick its action, so these
            // strings must match exactly.
            viewModel.VoltTriggerOrAbortText = "Trig. for Ramp";
            viewModel.CurrTriggerOrAbortText = "Trig. for Ramp";

            // Start values are seeded from the device's present voltage and current. The
            // from-voltage is later read back as the level to return to after a ramp.
            viewModel.FromVoltage.CurrentValue = DeviceContext.Instance.SteadyState.Voltage.CurrentValue;
            viewModel.VoltRampCurrLim.CurrentValue = DeviceContext.Instance.SteadyState.Current.CurrentValue;
            viewModel.FromCurrent.CurrentValue = DeviceContext.Instance.SteadyState.Current.CurrentValue;
            viewModel.CurrRampVoltage.CurrentValue = DeviceContext.Instance.SteadyState.Voltage.CurrentValue;

        }
       

        public void Run()
        {
        }

        #endregion //IViewController methods

        #region Private Methods



        private void viewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
           
        }

        #endregion //Private Methods

        #region Commands

        /// <summary>
        /// Runs InitializeVoltRamp on a thread-pool task so that device I/O and the
        /// hardware-trigger wait don't block the UI thread. Exceptions from the task are caught
        /// here and not passed on.
        /// </summary>
        private async void OnInitializeVoltageRampCommand(string commandParamter)
        {
            try
            {
                await Task.Run(() => InitializeVoltRamp());
            }
            catch (Exception)
            {

            }
        }

        private async void OnInitializeCurrRampCommand(string commandParamter)
        {
            try
            {
                await Task.Run(() => InitializeCurrRamp());
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// The trigger/abort work can block for seconds while polling, so it runs on its own task.
        /// A second press starts another task that runs alongside the first one.
        /// </summary>
        private async void OnTrigOrAbortVoltageRampCommand(string commandParamter)
        {
            await Task.Run(() => TrigOrAbortVoltageRamp());
            
        }

        private async void OnTrigOrAbortCurrentRampCommand(string commandParamter)
        {
            await Task.Run(() => TrigOrAbortCurrentRamp());

        }

        /// <summary>
        /// Cancel runs AbortRamp on a task. The IsVoltRampAborted flag that AbortRamp sets is what
        /// ends a pending WaitForVoltHWTrigger loop on another task.
        /// </summary>
        private async void OnVoltRampCancelCommand(string commandParamter)
        {
            await Task.Run(() => AbortRamp());

        }

        private async void OnCurrRampCancelCommand(string commandParamter)
        {
            await Task.Run(() => AbortCurrRamp());
        }

        /// <summary>
        /// cancels the curr ramp
        /// </summary>
        private void AbortCurrRamp()
        {
            // The abort command depends on the trigger mode. With channel 1, software mode sends
            // "TRIG1:ABOR" and hardware mode sends "HTRIG1:ABOR". In immediate mode neither branch
            // runs and nothing is sent.
            if (viewModel.IsCurrRampSWTrigger)
            {
                communicationService.Write("TRIG" + DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":ABOR");
                viewModel.CurrTriggerOrAbortText = "Trig. for Ramp";
                viewModel.IsCurrRampAborted = true;
            }
            else if (viewModel.IsCurrRampHWTrigger)
            {
                communicationService.Write("HTRIG" + DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":ABOR");
                viewModel.CurrTriggerOrAbortText = "Trig. for Ramp";
                // In hardware mode the button is also disabled. In software mode it stays enabled,
                // so the ramp can be triggered again.
                viewModel.IsCurrTrigOrAbortBtnEnabled = false;
                viewModel.IsCurrRampAborted = true;
            }
        }

        /// <summary>
        /// cancels the volt ramp
        /// </summary>
        private void AbortRamp()
        {
            // Voltage counterpart of AbortCurrRamp, with the same mode-dependent commands. Setting
            // IsVoltRampAborted ends the loop in WaitForVoltHWTrigger.
            if (viewModel.IsVoltRampSWTrigger)
            {
                communicationService.Write("TRIG" + DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":ABOR");
                viewModel.VoltTriggerOrAbortText = "Trig. for Ramp";
                viewModel.IsVoltRampAborted = true;
            }
            else if (viewModel.IsVoltRampHWTrigger)
            {
                communicationService.Write("HTRIG" + DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":ABOR");
                viewModel.VoltTriggerOrAbortText = "Trig. for Ramp";
                viewModel.IsVoltTrigOrAbortBtnEnabled = false;
                viewModel.IsVoltRampAborted = true;
            }
        }

        /// <summary>
        /// Arms a voltage ramp. It first clears the abort flag and disables the button. It then
        /// switches the output relay on, sets the start voltage and the current limit, and sends
        /// the ramp command for the selected trigger mode. For a hardware trigger it then blocks
        /// until the device reports the trigger or the user aborts.
        /// </summary>
        private void InitializeVoltRamp()
        {
            // The flag is cleared first so that an abort left over from an earlier ramp doesn't
            // end the hardware-trigger wait at once.
            viewModel.IsVoltRampAborted = false;
            viewModel.IsVoltTrigOrAbortBtnEnabled = false;
            viewModel.VoltTriggerOrAbortText = "Trig. for Ramp";
            controller.MakeOutputRelayOnOff(true, true);
            // Start level and current limit are written before the ramp command, so the ramp
            // begins from FromVoltage. InvariantCulture keeps '.' as the decimal separator
            // whatever the PC's locale.
            communicationService.Write("SOURCE" + DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":VOLT  " + viewModel.FromVoltage.CurrentValue.ToString(CultureInfo.InvariantCulture));
            communicationService.Write("SOURCE" + DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":CURR  " + viewModel.VoltRampCurrLim.CurrentValue.ToString(CultureInfo.InvariantCulture));
            // The three modes differ only in the command suffix. With channel 1, target 12 and
            // time 0.5, software mode sends "SOURCE1:VOLT:RAMP:TRIG  12 0.5". If no mode flag is
            // set, no ramp command is sent.
            if (viewModel.IsVoltRampImmediateTrigger)
            {
                communicationService.Write("SOURCE" + DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":VOLT:RAMP  " + viewModel.ToVoltage.CurrentValue.ToString(CultureInfo.InvariantCulture) + " " + viewModel.VoltRampTime.CurrentValue.ToString(CultureInfo.InvariantCulture));
            }
            else if (viewModel.IsVoltRampSWTrigger)
            {
                communicationService.Write("SOURCE" + DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":VOLT:RAMP:TRIG  " + viewModel.ToVoltage.CurrentValue.ToString(CultureInfo.InvariantCulture) + " " + viewModel.VoltRampTime.CurrentValue.ToString(CultureInfo.InvariantCulture));
            }
            else if (viewModel.IsVoltRampHWTrigger)
            {
                communicationService.Write("SOURCE" + DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":VOLT:RAMP:HTRIG  " + viewModel.ToVoltage.CurrentValue.ToString(CultureInfo.InvariantCulture) + " " + viewModel.VoltRampTime.CurrentValue.ToString(CultureInfo.InvariantCulture));
            }
            // Software mode enables the button with the "Trig. for Ramp" caption, and a later
            // press fires the ramp. Immediate mode leaves the button disabled.
            if (viewModel.IsVoltRampSWTrigger)
            {
                viewModel.IsVoltTrigOrAbortBtnEnabled = true;
                viewModel.VoltTriggerOrAbortText = "Trig. for Ramp";
            }
            else if (viewModel.IsVoltRampHWTrigger)
            {
                // The caption "Abort Wait for Trig." routes a press during the wait into the third
                // branch of TrigOrAbortVoltageRamp. That branch sets IsVoltRampAborted and so ends
                // WaitForVoltHWTrigger.
                viewModel.IsVoltTrigOrAbortBtnEnabled = true;
                viewModel.VoltTriggerOrAbortText = "Abort Wait for Trig.";
                WaitForVoltHWTrigger();
                // Reached once the device reports the ramp state as "1" or after an abort. The
                // button is then disabled.
                viewModel.IsVoltTrigOrAbortBtnEnabled = false;
            }
        }

        /// <summary>
        /// Current counterpart of InitializeVoltRamp. It sets the start current and the voltage
        /// setting, then arms "SOURCE&lt;ch&gt;:CURR:RAMP" in the selected mode, and for a hardware
        /// trigger it blocks in WaitForCurrHWTrigger.
        /// </summary>
        private void InitializeCurrRamp()
        {
            viewModel.IsCurrRampAborted = false;
            viewModel.IsCurrTrigOrAbortBtnEnabled = false;
            viewModel.CurrTriggerOrAbortText = "Trig. for Ramp";
            controller.MakeOutputRelayOnOff(true, true);
            communicationService.Write("SOURCE" + DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":CURR  " + viewModel.FromCurrent.CurrentValue.ToString(CultureInfo.InvariantCulture));
            communicationService.Write("SOURCE" + DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":VOLT  " + viewModel.CurrRampVoltage.CurrentValue.ToString(CultureInfo.InvariantCulture));
            if (viewModel.IsCurrRampImmediateTrigger)
            {
                communicationService.Write("SOURCE" + DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":CURR:RAMP  " + viewModel.ToCurrent.CurrentValue.ToString(CultureInfo.InvariantCulture) + " " + viewModel.CurrRampTime.CurrentValue.ToString(CultureInfo.InvariantCulture));
            }
            else if (viewModel.IsCurrRampSWTrigger)
            {
                communicationService.Write("SOURCE" + DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":CURR:RAMP:TRIG  " + viewModel.ToCurrent.CurrentValue.ToString(CultureInfo.InvariantCulture) + " " + viewModel.CurrRampTime.CurrentValue.ToString(CultureInfo.InvariantCulture));
            }
            else if (viewModel.IsCurrRampHWTrigger)
            {
                communicationService.Write("SOURCE" + DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":CURR:RAMP:HTRIG  " + viewModel.ToCurrent.CurrentValue.ToString(CultureInfo.InvariantCulture) + " " + viewModel.CurrRampTime.CurrentValue.ToString(CultureInfo.InvariantCulture));
            }
            if (viewModel.IsCurrRampSWTrigger)
            {
                viewModel.IsCurrTrigOrAbortBtnEnabled = true;
                viewModel.CurrTriggerOrAbortText = "Trig. for Ramp";
            }
            else if (viewModel.IsCurrRampHWTrigger)
            {
                viewModel.IsCurrTrigOrAbortBtnEnabled = true;
                viewModel.CurrTriggerOrAbortText = "Abort Wait for Trig.";
                WaitForCurrHWTrigger();
                viewModel.IsCurrTrigOrAbortBtnEnabled = false;
            }
        }

        /// <summary>
        /// Button handler for the voltage ramp. The current caption chooses between firing the
        /// ramp, aborting a running ramp and abandoning a hardware-trigger wait. Each path may
        /// restore the start voltage and then reads the device setpoints back into the steady
        /// state.
        /// </summary>
        private void TrigOrAbortVoltageRamp()
        {
            try
            {
                // Captured before anything else, so the voltage to restore is the start value
                // shown when the button was pressed.
                double origVoltage = viewModel.FromVoltage.CurrentValue;
                if (viewModel.VoltTriggerOrAbortText == "Trig. for Ramp")
                {
                    viewModel.IsVoltRampAborted = false;
                    if (viewModel.IsVoltRampSWTrigger)
                    {
                        // Software trigger: the caption changes to "Abort Volt Ramp" before the
                        // blocking poll. A press made while this task waits therefore takes the
                        // abort branch on another task.
                        communicationService.Write("TRIG" + DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":RAMP");
                        viewModel.VoltTriggerOrAbortText = "Abort Volt Ramp";
                        // Blocks until the device reports the ramp state as "0" (see
                        // WaitForVoltRampTrigStatus).
                        WaitForVoltRampTrigStatus();
                        viewModel.VoltTriggerOrAbortText = "Trig. for Ramp";
                        viewModel.IsVoltTrigOrAbortBtnEnabled = false;
                        // A 200 ms pause before restoring the voltage or reading values back.
                        Thread.Sleep(200);
                        if (viewModel.IsVoltReturnToStartVoltage)
                        {
                            // With channel 1 and a start of 5, this sends "SOURCE1:VOLTAGE 5",
                            // which puts the output back where the ramp began.
                            communicationService.Write("SOURCE" + DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":VOLTAGE " + origVoltage.ToString(CultureInfo.InvariantCulture));
                        }
                        UpdateSteadyStateSettings();
                    }
                    else if (viewModel.IsVoltRampHWTrigger)
                    {
                        // Hardware trigger: this path does not poll. It changes the caption,
                        // pauses, then optionally restores the voltage and refreshes the steady
                        // state right away.
                        communicationService.Write("HTRIG" + DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":RAMP");
                        viewModel.VoltTriggerOrAbortText = "Abort Volt Ramp";
                        Thread.Sleep(200);
                        if (viewModel.IsVoltReturnToStartVoltage)
                        {
                            communicationService.Write("SOURCE" + DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":VOLTAGE " + origVoltage.ToString(CultureInfo.InvariantCulture));
                        }
                        UpdateSteadyStateSettings();
                    }
                }
                else if (viewModel.VoltTriggerOrAbortText == "Abort Volt Ramp")
                {
                    // Setting the flag here also stops any WaitForVoltHWTrigger loop still running
                    // on another task.
                    viewModel.IsVoltRampAborted = true;
                    if (viewModel.IsVoltRampSWTrigger)
                    {
                        communicationService.Write("TRIG" + DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":ABOR");
                        viewModel.VoltTriggerOrAbortText = "Trig. for Ramp";
                        Thread.Sleep(200);
                        if (viewModel.IsVoltReturnToStartVoltage)
                        {
                            communicationService.Write("SOURCE" + DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":VOLTAGE " + origVoltage.ToString(CultureInfo.InvariantCulture));
                        }
                        UpdateSteadyStateSettings();
                    }
                    else if (viewModel.IsVoltRampHWTrigger)
                    {
                        communicationService.Write("HTRIG" + DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":ABOR");
                        viewModel.VoltTriggerOrAbortText = "Trig. for Ramp";
                        viewModel.IsVoltTrigOrAbortBtnEnabled = false;
                        Thread.Sleep(200);
                        if (viewModel.IsVoltReturnToStartVoltage)
                        {
                            communicationService.Write("SOURCE" + DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":VOLTAGE " + origVoltage.ToString(CultureInfo.InvariantCulture));
                        }
                        UpdateSteadyStateSettings();
                    }
                }
                else if (viewModel.VoltTriggerOrAbortText == "Abort Wait for Trig.")
                {
                    // Only reached from the hardware-trigger wait armed in InitializeVoltRamp. The
                    // flag set here ends that wait, and the HTRIG abort disarms the device.
                    viewModel.IsVoltRampAborted = true;
                    if (viewModel.IsVoltRampHWTrigger)
                    {
                        communicationService.Write("HTRIG" + DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":ABOR");
                        viewModel.VoltTriggerOrAbortText = "Trig. for Ramp";
                        viewModel.IsVoltTrigOrAbortBtnEnabled = false;
                        Thread.Sleep(200);
                        if (viewModel.IsVoltReturnToStartVoltage)
                        {
                            communicationService.Write("SOURCE" + DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":VOLTAGE " + origVoltage.ToString(CultureInfo.InvariantCulture));
                        }
                        UpdateSteadyStateSettings();
                    }
                }
            }
            catch (Exception)
            {
                
            }
        }

        /// <summary>
        /// Current counterpart of TrigOrAbortVoltageRamp. It uses the captions "Abort Curr Ramp"
        /// and "Abort Wait for Trig.", restores FromCurrent through "SOURCE&lt;ch&gt;:CURRENT", and
        /// uses the current-ramp flags.
        /// </summary>
        private void TrigOrAbortCurrentRamp()
        {
            try
            {
                // Start current captured before any branch, so the value to return to is the one
                // shown when the button was pressed.
                double origCurrent = viewModel.FromCurrent.CurrentValue;
                if (viewModel.CurrTriggerOrAbortText == "Trig. for Ramp")
                {
                    viewModel.IsCurrRampAborted = false;
                    if (viewModel.IsCurrRampSWTrigger)
                    {
                        communicationService.Write("TRIG" + DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":RAMP");
                        viewModel.CurrTriggerOrAbortText = "Abort Curr Ramp";
                        // Blocks until the current ramp's state reads "0". A press made meanwhile
                        // takes the "Abort Curr Ramp" branch on another task.
                        WaitForCurrRampTrigStatus();
                        viewModel.CurrTriggerOrAbortText = "Trig. for Ramp";
                        viewModel.IsCurrTrigOrAbortBtnEnabled = false;
                        Thread.Sleep(200);
                        if(viewModel.IsCurrReturnToStartCurrent)
                        {
                            communicationService.Write("SOURCE" + DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":CURRENT " + origCurrent.ToString(CultureInfo.InvariantCulture));
                        }
                        UpdateSteadyStateSettings();
                    }
                    else if (viewModel.IsCurrRampHWTrigger)
                    {
                        communicationService.Write("HTRIG" + DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":RAMP");
                        viewModel.CurrTriggerOrAbortText = "Abort Curr Ramp";
                        Thread.Sleep(200);
                        if (viewModel.IsCurrReturnToStartCurrent)
                        {
                            communicationService.Write("SOURCE" + DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":CURRENT " + origCurrent.ToString(CultureInfo.InvariantCulture));
                        }
                        UpdateSteadyStateSettings();
                    }
                }
                else if (viewModel.CurrTriggerOrAbortText == "Abort Curr Ramp")
                {
                    viewModel.IsCurrRampAborted = true;
                    if (viewModel.IsCurrRampSWTrigger)
                    {
                        communicationService.Write("TRIG" + DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":ABOR");
                        viewModel.CurrTriggerOrAbortText = "Trig. for Ramp";
                        Thread.Sleep(200);
                        if (viewModel.IsCurrReturnToStartCurrent)
                        {
                            communicationService.Write("SOURCE" + DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":CURRENT " + origCurrent.ToString(CultureInfo.InvariantCulture));
                        }
                        UpdateSteadyStateSettings();
                    }
                    else if (viewModel.IsCurrRampHWTrigger)
                    {
                        communicationService.Write("HTRIG" + DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":ABOR");
                        viewModel.CurrTriggerOrAbortText = "Trig. for Ramp";
                        viewModel.IsCurrTrigOrAbortBtnEnabled = false;
                        Thread.Sleep(200);
                        if (viewModel.IsCurrReturnToStartCurrent)
                        {
                            communicationService.Write("SOURCE" + DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":CURRENT " + origCurrent.ToString(CultureInfo.InvariantCulture));
                        }
                        UpdateSteadyStateSettings();
                    }
                }
                else if (viewModel.CurrTriggerOrAbortText == "Abort Wait for Trig.")
                {
                    viewModel.IsCurrRampAborted = true;
                    if (viewModel.IsCurrRampHWTrigger)
                    {
                        communicationService.Write("HTRIG" + DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":ABOR");
                        viewModel.CurrTriggerOrAbortText = "Trig. for Ramp";
                        viewModel.IsCurrTrigOrAbortBtnEnabled = false;
                        Thread.Sleep(200);
                        if (viewModel.IsCurrReturnToStartCurrent)
                        {
                            communicationService.Write("SOURCE" + DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":CURRENT " + origCurrent.ToString(CultureInfo.InvariantCulture));
                        }
                        UpdateSteadyStateSettings();
                    }
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Copies the device's present voltage, current, power (for some models) and over-voltage
        /// setting into the shared steady-state settings. The writes are bracketed by FromCode and
        /// FromUI user-action states on the steady-state view model.
        /// </summary>
        private void UpdateSteadyStateSettings()
        {
            // Marks the following writes as code-driven. The closing call at the end sets the
            // state back to FromUI.
            SteadystateVm.SetUserActionState(UserActionValue.FromCode);
            double applyValue;
            ReadOperationResult result = communicationService.Read("SOURCE" + DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":VOLTAGE?");
            // An empty reply leaves the stored value unchanged. A reply that fails to parse leaves
            // applyValue at 0, and 0 is stored. Values are rounded to two decimals, so 12.3456
            // becomes 12.35.
            if (!string.IsNullOrEmpty(result.DeviceValue))
            {
                double.TryParse(result.DeviceValue, NumberStyles.Float, CultureInfo.InvariantCulture, out applyValue);
                DeviceContext.Instance.SteadyState.Voltage.CurrentValue = Math.Round(applyValue, 2);
            }
            result = communicationService.Read("SOURCE" + DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":CURRENT?");
            if (!string.IsNullOrEmpty(result.DeviceValue))
            {
                double.TryParse(result.DeviceValue, NumberStyles.Float, CultureInfo.InvariantCulture, out applyValue);
                DeviceContext.Instance.SteadyState.Current.CurrentValue = Math.Round(applyValue, 2);
            }
            // The power query is sent only when the lower-cased model name starts with "sgx",
            // "ast" or "ash".
            if ((DeviceContext.Instance.DeviceInfo.Model.ToLower().StartsWith("sgx")) || (DeviceContext.Instance.DeviceInfo.Model.ToLower().StartsWith("ast")) || (DeviceContext.Instance.DeviceInfo.Model.ToLower().StartsWith("ash")))
            {
                result = communicationService.Read("SOURCE" + DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":POWER?");
                if (!string.IsNullOrEmpty(result.DeviceValue))
                {
                    // The reply is cut at the first 'w' and the number before it is rounded and
                    // divided by 1000. A reply of "1500.456w" becomes 1500.46, which is stored as
                    // 1.50046.
                    string[] powerValue = result.DeviceValue.Split('w');
                    if (powerValue.Length > 0)
                    {
                        double.TryParse(powerValue[0], NumberStyles.Float, CultureInfo.InvariantCulture, out applyValue);
                        DeviceContext.Instance.SteadyState.Power.CurrentValue = Math.Round(applyValue, 2) / 1000;
                    }
                }
            }
            // Over-voltage protection setting, stored rounded to two decimals like the voltage and
            // current.
            result = communicationService.Read("SOURCE" + DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":VOLT:PROTECTION?");
            if (!string.IsNullOrEmpty(result.DeviceValue))
            {
                double.TryParse(result.DeviceValue, NumberStyles.Float, CultureInfo.InvariantCulture, out applyValue);
                DeviceContext.Instance.SteadyState.OVP.CurrentValue = Math.Round(applyValue, 2);
            }
            SteadystateVm.SetUserActionState(UserActionValue.FromUI);
        }
       
        /// <summary>
        /// Polls the voltage ramp state every 2 seconds. It stops when the last successful reply is
        /// "1" or when IsVoltRampAborted is set. A failed read keeps the previous value, so if the
        /// first read fails, the initial "1" ends the loop after one pause.
        /// </summary>
        private void WaitForVoltHWTrigger()
        {
            string val = "1";
            do
            {
                var result = communicationService.Read("SOURCE" + DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":VOLT:RAMP?");
                if (result.IsOperationSuccessful)
                {
                    val = result.DeviceValue;
                }
                System.Threading.Thread.Sleep(2000);
            }
            while (val.ToLowerInvariant() != "1" && (!viewModel.IsVoltRampAborted));
        }

        /// <summary>
        /// Current counterpart of WaitForVoltHWTrigger. It polls "SOURCE&lt;ch&gt;:CURR:RAMP?"
        /// every 2 seconds until the reply is "1" or IsCurrRampAborted is set.
        /// </summary>
        private void WaitForCurrHWTrigger()
        {
            string val = "1";
            do
            {
                var result = communicationService.Read("SOURCE" + DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":CURR:RAMP?");
                if (result.IsOperationSuccessful)
                {
                    val = result.DeviceValue;
                }
                System.Threading.Thread.Sleep(2000);
            }
            while (val.ToLowerInvariant() != "1" && (!viewModel.IsCurrRampAborted));
        }

        /// <summary>
        /// Waits for a software-triggered voltage ramp to finish. The device is queried only while
        /// the trigger/abort button is enabled, and the loop ends once the last stored reply is
        /// "0". If the button is disabled on the first pass, val keeps its initial "0" and the
        /// method returns at once.
        /// </summary>
        private void WaitForVoltRampTrigStatus()
        {
            string val = "0";
            do
            {
                if (viewModel.IsVoltTrigOrAbortBtnEnabled)
                {
                    var result = communicationService.Read("SOURCE" + DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":VOLT:RAMP?");
                    if (result.IsOperationSuccessful)
                    {
                        val = result.DeviceValue;
                    }
                    // Each enabled pass waits 2 seconds, so a ramp that ends is noticed up to 2
                    // seconds late.
                    System.Threading.Thread.Sleep(2000);
                }
            }
            while (val.ToLowerInvariant() != "0" );
        }

        /// <summary>
        /// Current counterpart of WaitForVoltRampTrigStatus. It polls the current ramp state while
        /// the current button is enabled and stops on "0".
        /// </summary>
        private void WaitForCurrRampTrigStatus()
        {
            string val = "0";
            do
            {
                if (viewModel.IsCurrTrigOrAbortBtnEnabled)
                {
                    var result = communicationService.Read("SOURCE" + DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":CURR:RAMP?");
                    if (result.IsOperationSuccessful)
                    {
                        val = result.DeviceValue;
                    }
                    System.Threading.Thread.Sleep(2000);
                }
            }
            while (val.ToLowerInvariant() != "0");
        }
        #endregion //Commands

        #region IViewController properties

        /// <summary>
        /// Exposes the shared view model. The private setter casts with `as`, so a view model of
        /// another type stores null.
        /// </summary>
        public IViewModel ViewModel
        {
            get { return viewModel; }
            private set { viewModel = value as SGXRampAndTriggersViewModel; }
        }

        /// <summary>
        /// Exposes the shared view. As with ViewModel, a value of the wrong type is stored as null.
        /// </summary>
        public IView View
        {
            get { return view; }
            private set { view = value as SGXRampAndTriggersControl; }
        }

        /// <summary>
        /// Returns the class name, "SGXRampAndTriggersViewController".
        /// </summary>
        public string Name
        {
            get
            {
                return typeof(SGXRampAndTriggersViewController).Name;
            }
        }

        /// <summary>
        /// Fixed display title for the screen.
        /// </summary>
        public string ViewName
        {
            get
            {
                return "Ramp and Triggers";
            }
        }
        #endregion //IViewController properties

        public void Init(ref IView view, ref IViewModel viewModel)
        {
           
        }
    }
}
