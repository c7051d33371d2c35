/*
 * Drives a DC ripple test on a programmable power source from a WPF view. It owns one static view
 * and view model, wires their Run and Abort commands, and keeps the phase checkboxes in step with
 * phase-mode messages. A run marks the device busy, checks the output relay and may ask the user
 * to close it. Then, on a worker thread, it uploads two sine traces, programs an eight-step
 * frequency and voltage list for every checked phase, starts it and polls the trigger state until
 * idle or cancelled. Abort cancels that poll through the shared run token and sends an abort to
 * the device.
 */
using Unity;
using NorveRex.Controller;
using NorveRex.PresentationEntities;
using PowerSeries.Communication.Contracts.Exceptions;
using PowerSeries.Core.Mvvm;
using PowerSeries.Core.Mvvm.Extensions;
using PowerSeries.Core.Mvvm.Messanger;
using PowerSeries.Services;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using Telerik.Windows.Controls;

namespace NorveRex.Views
{
    /// <summary>
    /// Singleton reached through Instance; every use of the controller shares the static view and
    /// view model.
    /// </summary>
    public class BoeingDCRippleTestViewController
    {
        #region Data members

        /// <summary>
        /// Static field initializers run before the static constructor body, so both objects
        /// already exist when it assigns DataContext and builds Instance.
        /// </summary>
        private static BoeingDCRippleTestControl view = new BoeingDCRippleTestControl();
        private static BoeingDCRippleTestViewModel viewModel = new BoeingDCRippleTestViewModel();
        private static DeviceCommunicationService communicationService;
        /// <summary>
        /// Created for each run in OnRunCommand and read by both StartTest and OnAbortCommand, so
        /// the token Abort cancels is the one from the latest Run.
        /// </summary>
        private CancellationTokenSource runTaskCancellationTokenSource;
        private CancellationTokenSource abortTaskCancellationTokenSource;
        private static ApplicationController controller;
        /// <summary>
        /// Set by the confirmation dialog's Closed handler when the user answers No, and read and
        /// reset by OnRunCommand so it affects a single run.
        /// </summary>
        private bool bDontSwitchOnRelay;

        public static readonly BoeingDCRippleTestViewController Instance;

        #endregion Data members

        #region Constructor

        static BoeingDCRippleTestViewController()
        {
            // Both services come from the Unity container by named registration; the "as" casts
            // yield null rather than throwing if the resolved object has another type.
            controller = PresentationEntities.DeviceContext.Instance.UnityContainer.Resolve(typeof(ApplicationController), "ApplicationController") as ApplicationController;
            communicationService = PresentationEntities.DeviceContext.Instance.UnityContainer.Resolve(typeof(DeviceCommunicationService), "DeviceCommunicationService") as DeviceCommunicationService;
            view.DataContext = viewModel;
            // Built last, so the private constructor can rely on the resolved controller and on
            // the view model already bound to the view.
            Instance = new BoeingDCRippleTestViewController();
        }

        private BoeingDCRippleTestViewController()
        {
          

            // Only one setting (28V) and one category are offered, and both start checked.
            viewModel.CategorySettingList = new ObservableCollectionEx<OptionItem<BoeingCategorySetting>>();
            viewModel.CategorySettingList.Add(new OptionItem<BoeingCategorySetting>
            {
                Text = "28V",
                Value = BoeingCategorySetting.Category28V,
                IsChecked = true
            });

            viewModel.CategoryList = new ObservableCollectionEx<OptionItem<BoeingCategory>>();
            viewModel.CategoryList.Add(new OptionItem<BoeingCategory>
            {
                Text = "Figure-7",
                Value = BoeingCategory.Figure7,
                IsChecked = true
            });  

            viewModel.GraphParamsCollection = new List<string>();

            viewModel.RunCommand = new RelayCommand<string>((commandParamter) =>
            {
                OnRunCommand(commandParamter);
            });

            viewModel.AbortCommand = new RelayCommand<string>((commandParamter) =>
            {
                OnAbortCommand(commandParamter);
            });

             // Voltage-mode messages reach a handler with an empty body; phase-mode messages
             // update the phase checkboxes.
             Messenger.Default.Register<SteadyStateVoltageModeMessage>(this, voltageModes_Selected);

            Messenger.Default.Register<PhaseModeMessage>(this, phaseModes_Selected);
            // Subscribed after the lists are filled, so the initial IsChecked = true values above
            // do not trigger the handler.
            viewModel.CategorySettingList.ItemPropertyChanged += CategoryList_ItemPropertyChanged;
        }

        #endregion Constructor

        #region Public functions

        /// <summary>
        /// Rebuilds CategoryList only when a setting becomes checked; unchecking, or a change to
        /// any other property, leaves it alone.
        /// </summary>
        private void CategoryList_ItemPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsChecked")
            {
                var optionItem = sender as OptionItem<BoeingCategorySetting>;
                if (optionItem != null && optionItem.IsChecked)
                {
                    // Cleared before adding, so a setting with no branch below leaves the list
                    // empty. Example: checking 28V replaces the initial "Figure-7" item with one
                    // labelled "32.0" that carries the same Figure7 value.
                    viewModel.CategoryList.Clear();
                    if(optionItem.Value == BoeingCategorySetting.Category28V)
                    {
                        viewModel.CategoryList.Add(new OptionItem<BoeingCategory>
                        {
                            Text = "32.0",
                            Value = BoeingCategory.Figure7,
                            IsChecked = true
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Replays the current voltage and phase modes from DeviceContext through the message
        /// handlers, so the phase checkboxes match the device state before any message arrives.
        /// </summary>
        public void Initialize()
        {
            voltageModes_Selected(new SteadyStateVoltageModeMessage() { VoltageMode = PresentationEntities.DeviceContext.Instance.SteadyState.VoltageMode });
            phaseModes_Selected(new PhaseModeMessage { PhaseMode = PresentationEntities.DeviceContext.Instance.SteadyState.PhaseMode });
        }

        #endregion Public functions

        #region Private functions

        /// <summary>
        /// Cancels the run token first so the trigger-state poll in StartTest stops. The device
        /// abort is then sent off the UI thread. If Run was never pressed, there is no run token
        /// to cancel.
        /// </summary>
        private async void OnAbortCommand(string commandParamter)
        {
            runTaskCancellationTokenSource?.Cancel();
            abortTaskCancellationTokenSource = new CancellationTokenSource();
            await Task.Run(() =>
            {
                AbortTest();
            });
            // Runs after the abort write and its one-second pause complete, so the status text and
            // IsRunning change only once the device has been told to stop.
            controller.NotifyToStatusBar("Test aborted");
            viewModel.IsRunning = false;
        }

        /// <summary>
        /// Blocks for one second after writing, so the caller resumes only after the device has had
        /// that time; OnAbortCommand keeps this off the UI thread.
        /// </summary>
        private void AbortTest()
        {
            communicationService.Write("abort");
            Thread.Sleep(1000);
        }

        /// <summary>
        /// Marks the device busy and queries the output relay before starting. An open relay
        /// triggers a confirmation dialog. If the user declines, the run returns early and
        /// IsDeviceBusy is cleared.
        /// </summary>
        private async void OnRunCommand(string commandParamter)
        {
            //set busy flag
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                // Send priority puts the busy flag ahead of other queued dispatcher work;
                // NotifyProperty refreshes the steady-state bindings that read it.
                DeviceContext.Instance.IsDeviceBusy = true;

                controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy");
            }), DispatcherPriority.Send);

            //check if relays are on
            runTaskCancellationTokenSource = new CancellationTokenSource();
            // If this read fails, the dialog is skipped and the test starts without asking about
            // the relay.
            var result = communicationService.Read("outp?");
            if (result.IsOperationSuccessful)
            {
                // The relay counts as open when the reply, with newlines removed, is "0", or when
                // it is exactly "0,\"No error\""; any other reply skips the dialog.
                if (result.DeviceValue.Replace("\n", string.Empty) == "0" || result.DeviceValue == "0,\"No error\"")
                {
                    var message = "Output relay is OPEN." + Environment.NewLine
                                + "In order to acquire waveform output relay should be closed." + Environment.NewLine
                                + "Do you want output relay to CLOSE ";
                    // Yes closes the relay in OnConfirmationWindowClosed; No sets
                    // bDontSwitchOnRelay.
                    var confirmationWindow = new DialogParameters
                    {
                        Content = message,
                        OkButtonContent = "Yes",
                        CancelButtonContent = "No",
                        Closed = OnConfirmationWindowClosed
                    };

                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        confirmationWindow.Owner = Application.Current.MainWindow;
                        RadWindow.Confirm(confirmationWindow);
                    }));

                    // Declining undoes the busy flag set at the start and returns before any test
                    // command is sent.
                    if(bDontSwitchOnRelay)
                    {
                        bDontSwitchOnRelay = false;
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            DeviceContext.Instance.IsDeviceBusy = false;
                            controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy");
                        }), DispatcherPriority.Send);
                        return;
                    }
                }
            }
            // StartTest runs on a pool thread; the trigger poll inside it reads the same token,
            // which is how Abort ends the wait.
            await Task.Factory.StartNew(StartTest, runTaskCancellationTokenSource.Token);
            // Reached after StartTest returns, whether the list finished or Abort cut the poll
            // short; the busy flag is then cleared the same way it was set.
            viewModel.IsRunning = false;
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                DeviceContext.Instance.IsDeviceBusy = false;
                controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy");
            }), DispatcherPriority.Send);
        }

        /// <summary>
        /// Command order matters. Trace limits are lifted and both traces defined before any list
        /// names DCRIP2 or DCRIP16. Coupling all channels applies the shared AC/DC settings and
        /// frequency lists once. Coupling none before each channel select gives every checked phase
        /// its own voltage and function lists.
        /// </summary>
        private void StartTest()
        {
            viewModel.IsRunning = true;

            viewModel.ProgessStatusText = "DC Ripple Test...In Progress...";
            communicationService.Write("trac:lim off");
            LoadWaveforms();
         
            communicationService.Write("source:mode acdc");
            communicationService.Write("inst:coup all");
            communicationService.Write("volt:ac 0;:volt:offs 28");

            // A declined dialog never reaches this step, because OnRunCommand returns first.
            controller.MakeOutputRelayOnOff(true, true);

            communicationService.Write("trig:tran:source imm;:list:step auto;:list:rep 0;:list:coun 1");
            communicationService.Write("freq:mode list;:freq:slew:mode list");
            // Each list holds eight entries; the dwell, voltage, slew and function lists must keep
            // that count so that step n of every list lines up.
            communicationService.Write("list:freq 16.01,200,100,500,62.5,250,312.5,16.01");
            communicationService.Write("list:freq:slew max,0.094,max,0.248,max,0.261,0.348,max");
            communicationService.Write("list:dwell 0.001,1980,0.001,1620,0.001,720,180,0.001");
            // ToList copies the checked phases first; each phase's enum value, cast to int,
            // becomes the channel number sent with inst:nsel.
            viewModel.PhaseList.Where(x => x.IsChecked == true).ToList().ForEach(phase =>
            {
                communicationService.Write("inst:coup none;:inst:nsel " + (int)phase.Value);                
                communicationService.Write("volt:mode list;:volt:slew:mode list");
                communicationService.Write("func:mode list");
                communicationService.Write("list:volt 0.4,0.4,1.1,1.1,2.8,4,3.8,0");
                communicationService.Write("list:volt:slew max,max,max,max,max,0.003,0.002,max");
                // Steps three to seven use the DCRIP2 and DCRIP16 traces uploaded by
                // LoadWaveforms; the first and last steps use SIN.
                communicationService.Write("list:func SIN,SIN,DCRIP2,DCRIP2,DCRIP16,DCRIP16,DCRIP16,SIN");              
            });

            communicationService.Write(":init");
            // Blocks this worker thread until the trigger state reads idle or the run token is
            // cancelled.
            WaitTillTriggerStateGetsIdle(runTaskCancellationTokenSource.Token);
            // Both traces are deleted after every run, including an aborted one, so the next run
            // can define them again.
            communicationService.Write("trac:del dcrip2");
            communicationService.Write("trac:del dcrip16");           
        }

        /// <summary>
        /// Builds two 1024-point sine tables, two cycles for DCRIP2 and sixteen for DCRIP16, and
        /// uploads each as a comma-separated trace. Invariant culture keeps the decimal point a
        /// dot. GraphParamsCollection serves as scratch space and ends up holding the DCRIP16
        /// points.
        /// </summary>
        private void LoadWaveforms()
        {            
            viewModel.GraphParamsCollection.Clear();
            var voltMax = DeviceContext.Instance.SteadyState.Voltage.Max;
            //1023 selected as there is a weird issue with device if point value is other than this (*ESR Error : -254)
            for (int i = 0; i <= 1023; i++)
            {
                // 8*Atan(1) is 2π, so the angle runs from 0 to 4π over i = 0..1023, which is two
                // full cycles. Example: i = 128 gives about 1.572 rad, whose sine rounds to 1.
                double angle = i * 8 * Math.Atan(1) * 2 / 1023;
                double sineValue = (Math.Sin(angle));
                viewModel.GraphParamsCollection.Add(Math.Round(sineValue,3).ToString(CultureInfo.InvariantCulture));
            }

            communicationService.Write("trace:def dcrip2");
            // If the status reply after defining contains -254, the error is cleared, every trace
            // deleted and DCRIP2 defined again; this check is made only for DCRIP2.
            if (communicationService.Read("*esr?").DeviceValue.Contains("-254"))
            {
                communicationService.Write("*CLS");
                communicationService.Write("trac:del:all"); //Trace's are dropping maybe because of clash with prev test
                communicationService.Write("trace:def dcrip2");
            }
            // Concatenating in the loop leaves a trailing comma, which TrimEnd removes before
            // sending.
            string vectorValue = string.Empty;
            for (int i = 0; i <= 1023; i++)
            {
                vectorValue += viewModel.GraphParamsCollection[i] + ",";
            }
            // Without the advanced option, the traces are defined but no data is written to them.
            if (DeviceContext.Instance.SteadyState.IsAdvOptFeatEnabled)
            {
                communicationService.Write("trace:data dcrip2," + vectorValue.TrimEnd(','));
            }
            viewModel.GraphParamsCollection.Clear();
            for (int i = 0; i <= 1023; i++)
            {
                // Same formula with 16 in place of 2: the angle reaches 32π at i = 1023, giving
                // sixteen cycles over the same 1024 points.
                double angle = i * 8 * Math.Atan(1) * 16 / 1023;
                double sineValue = (Math.Sin(angle));
                viewModel.GraphParamsCollection.Add(Math.Round(sineValue,3).ToString(CultureInfo.InvariantCulture));
            }

            communicationService.Write("trace:def dcrip16");
            vectorValue = string.Empty;
            for (int i = 0; i <= 1023; i++)
            {
                vectorValue += viewModel.GraphParamsCollection[i] + ",";
            }
            if (DeviceContext.Instance.SteadyState.IsAdvOptFeatEnabled)
            {
                communicationService.Write("trace:data dcrip16," + vectorValue.TrimEnd(','));
            }            
        }

        /// <summary>
        /// Runs when the relay dialog closes; GetValueOrDefault makes a null DialogResult count as
        /// No.
        /// </summary>
        private void OnConfirmationWindowClosed(object sender, Telerik.Windows.Controls.WindowClosedEventArgs e)
        {
            if (e.DialogResult.GetValueOrDefault())
            {
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    controller.MakeOutputRelayOnOff(true, true);
                }));                
                return;
            }
            else
            {
                bDontSwitchOnRelay = true;
                return;
            }
        }

        private void voltageModes_Selected(SteadyStateVoltageModeMessage message)
        {

        }

        /// <summary>
        /// Ignores a null message; otherwise it passes the mode item to OnPhaseSelection.
        /// </summary>
        private void phaseModes_Selected(PhaseModeMessage message)
        {
            if (message != null)
            {
                OnPhaseSelection(message.PhaseMode);
            }
        }

        /// <summary>
        /// Three-phase enables all phases without changing their checks. Split-phase disables and
        /// unchecks B, and enables and checks A and C. Any other mode disables and unchecks B and
        /// C, leaving A as it was.
        /// </summary>
        private void OnPhaseSelection(OptionItem<PowerSeries.Common.Enums.PhaseMode> phaseMode)
        {
            if (phaseMode.Value == PowerSeries.Common.Enums.PhaseMode.ThreePhase)
            {
                viewModel.PhaseList.ToList().ForEach(x =>
                {
                    x.IsEnabled = true;
                });
            }
            else if (phaseMode.Value == PowerSeries.Common.Enums.PhaseMode.SplitPhase)
            {
                viewModel.PhaseList.ToList().ForEach(x =>
                {
                    if (x.Value == Phase.B)
                    {
                        x.IsEnabled = false;
                        x.IsChecked = false;
                    }
                    else
                    {
                        x.IsEnabled = true;
                        x.IsChecked = true;
                    }
                });
            }
            else
            {
                viewModel.PhaseList.ToList().ForEach(x =>
                {
                    if (x.Value != Phase.A)
                    {
                        x.IsEnabled = false;
                        x.IsChecked = false;
                    }
                });
            }
        }

        #endregion Private functions

        #region Properties

        public BoeingDCRippleTestControl View
        {
            // The private setter writes the shared static field, so it replaces the view for every
            // holder of Instance.
            get => view; private set => view = value;
        }

        public string Name => this.GetType().Name;

        public string ViewName => "Boeing DC Ripple Test";

        public BoeingDCRippleTestViewModel ViewModel
        {
            get => viewModel; private set => viewModel = value;
        }

        #endregion Properties

        /// <summary>
        /// Sleeps one second before every read, so the shortest wait is one second. A failed read
        /// keeps the previous state, and because triggerState starts as "idle", a failed first read
        /// ends the loop at once. The whole reply is lowercased before comparing, so "IDLE" matches
        /// but a reply with extra characters does not.
        /// </summary>
        public void WaitTillTriggerStateGetsIdle(CancellationToken token)
        {
            string triggerState = "idle";
            do
            {
                System.Threading.Thread.Sleep((int)TimeSpan.FromMilliseconds(1000).TotalMilliseconds);
                if (token.IsCancellationRequested)
                {
                    break;
                }
                var triggerStateResult = communicationService.Read("trig:stat?");
                if (triggerStateResult.IsOperationSuccessful)
                {
                    triggerState = triggerStateResult.DeviceValue;
                }
                if (triggerState.ToLowerInvariant() == "idle" && !triggerState.Contains("No Error"))
                {
                    //Wait for Idle, Completed
                    break;
                }
            } while (!token.IsCancellationRequested);
        }
    }
}
