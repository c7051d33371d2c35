/*
 * Runs a DC ripple test on a power source by sending text commands through a device communication
 * service. A single instance fills the shared view model with category and average-voltage options
 * and wires its Run and Abort commands. A run marks the device busy, checks the output relay and
 * may ask to close it, then on a worker task uploads two sine traces, programs an eight-step list
 * for each checked phase, starts it and polls the trigger state until idle. Abort cancels the run
 * token and sends an abort command. The view, view model, device service and application
 * controller are static and shared by every call.
 */
using NorveRex.Controller;
using NorveRex.PresentationEntities;
using PowerSeries.Common.Enums;
using PowerSeries.Core.Mvvm.Messanger;
using PowerSeries.Services;
using System;
using System.Collections.Generic;
using System.Globalization;

using System.Linq;

using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Telerik.Charting;
using Telerik.Windows.Controls;
using Unity;
using System.ComponentModel;
using Telerik.Windows.Controls.Docking;
using Telerik.Windows.Controls.ChartView;

namespace NorveRex.Views
{
    /// <summary>
    /// Singleton: the constructor is private and Instance is the only object created here.
    /// </summary>
    public class AirbusAMDDCRippleViewController
    {
        private static AirbusAMDDCRippleView view = new AirbusAMDDCRippleView();
        private static AirbusAMDDCRippleViewModel viewModel = new AirbusAMDDCRippleViewModel();
        private static DeviceCommunicationService communicationService;

        #region Cancellation Token

        /// <summary>
        /// Created fresh for each run; StartTest passes its token to the trigger poll, and Abort
        /// cancels it.
        /// </summary>
        private CancellationTokenSource runTaskCancellationTokenSource;
        private CancellationTokenSource abortTaskCancellationTokenSource;
        #endregion

        private static ApplicationController controller = PresentationEntities.DeviceContext.Instance.UnityContainer.Resolve(typeof(ApplicationController), "ApplicationController") as ApplicationController;

        /// <summary>
        /// Set by the confirmation handler when closing the relay is refused, and read by
        /// OnRunCommand to skip that run.
        /// </summary>
        private bool bDontSwitchOnRelay = false;
        /// <summary>
        /// Built by a static field initializer, so the private constructor runs before the static
        /// constructor body: viewModel already exists then, but communicationService is still unset
        /// and the view has no DataContext yet.
        /// </summary>
        public static readonly AirbusAMDDCRippleViewController Instance = new AirbusAMDDCRippleViewController();

        #region Constructor
        static AirbusAMDDCRippleViewController()
        {
            communicationService = PresentationEntities.DeviceContext.Instance.UnityContainer.Resolve(typeof(DeviceCommunicationService), "DeviceCommunicationService") as DeviceCommunicationService;
            view.DataContext = viewModel;
        }

        private AirbusAMDDCRippleViewController()
        {
            // LDC103 starts checked, and the two averages added next match what the change handler
            // builds for LDC103, so the start state agrees with that selection.
            viewModel.CategoryList = new PowerSeries.Core.Mvvm.Extensions.ObservableCollectionEx<OptionItem<AirbusAMDCategoryType>>();
            viewModel.CategoryList.Add(new OptionItem<AirbusAMDCategoryType>() { Text = "LDC103", Value = AirbusAMDCategoryType.LDC103, IsChecked = true });
            viewModel.CategoryList.Add(new OptionItem<AirbusAMDCategoryType>() { Text = "LDC103-APU", Value = AirbusAMDCategoryType.LDC103APU });
            viewModel.CategoryList.Add(new OptionItem<AirbusAMDCategoryType>() { Text = "LDC302", Value = AirbusAMDCategoryType.LDC302 });


            viewModel.CategoryAvgList = new PowerSeries.Core.Mvvm.Extensions.ObservableCollectionEx<OptionItem<AirbusAMDCategoryAvgType>>();
            viewModel.CategoryAvgList.Add(new OptionItem<AirbusAMDCategoryAvgType>() { Text = "32.0", Value = AirbusAMDCategoryAvgType.LDC10332, IsChecked = true });
            viewModel.CategoryAvgList.Add(new OptionItem<AirbusAMDCategoryAvgType>() { Text = "24.0", Value = AirbusAMDCategoryAvgType.LDC10324, IsChecked = true });

            viewModel.GraphParamsCollection = new List<string>();

            viewModel.RunCommand = new PowerSeries.Core.Mvvm.RelayCommand<string>(commandParamter =>
            {
                OnRunCommand(commandParamter);
            });

            viewModel.AbortCommand = new PowerSeries.Core.Mvvm.RelayCommand<string>(commandParamter =>
            {
                OnAbortCommand(commandParamter);
            });

            // Mode messages from the steady-state screen update which phases are available;
            // Initialize calls the same handlers with the current modes.
            PowerSeries.Core.Mvvm.Messanger.Messenger.Default.Register<SteadyStateVoltageModeMessage>(this, voltageModes_Selected);
            PowerSeries.Core.Mvvm.Messanger.Messenger.Default.Register<PhaseModeMessage>(this, phaseModes_Selected);

            // Raised for property changes on items inside the list, which lets checking a category
            // rebuild the average options.
            viewModel.CategoryList.ItemPropertyChanged += CategoryList_ItemPropertyChanged;
        }

        private void CategoryList_ItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {


            // Only a category becoming checked matters; unchecking an item leaves the averages as
            // they are.
            if (e.PropertyName == "IsChecked")
            {
                var item = sender as OptionItem<AirbusAMDCategoryType>; 
                if (item != null && item.IsChecked)
                {
                    // The first entry added in each case becomes the DC offset StartTest sends,
                    // e.g. 32.5 for LDC103-APU or 32.0 for LDC302.
                    viewModel.CategoryAvgList.Clear();

                    switch (item.Value)
                    {
                        case AirbusAMDCategoryType.LDC103:
                            viewModel.CategoryAvgList.Add(new OptionItem<AirbusAMDCategoryAvgType>() { Text = "32.0", Value = AirbusAMDCategoryAvgType.LDC10332, IsChecked = true });
                            viewModel.CategoryAvgList.Add(new OptionItem<AirbusAMDCategoryAvgType>() { Text = "24.0", Value = AirbusAMDCategoryAvgType.LDC10324, IsChecked = true });
                            break;

                        case AirbusAMDCategoryType.LDC103APU:

                            viewModel.CategoryAvgList.Add(new OptionItem<AirbusAMDCategoryAvgType>() { Text = "32.5", Value = AirbusAMDCategoryAvgType.LDC103APU325, IsChecked = true });
                            viewModel.CategoryAvgList.Add(new OptionItem<AirbusAMDCategoryAvgType>() { Text = "23.5", Value = AirbusAMDCategoryAvgType.LDC103APU235, IsChecked = true });
                            break;

                        case AirbusAMDCategoryType.LDC302:

                            viewModel.CategoryAvgList.Add(new OptionItem<AirbusAMDCategoryAvgType>() { Text = "32.0", Value = AirbusAMDCategoryAvgType.LDC30232, IsChecked = true });
                            viewModel.CategoryAvgList.Add(new OptionItem<AirbusAMDCategoryAvgType>() { Text = "18.5", Value = AirbusAMDCategoryAvgType.LDC302185, IsChecked = true });
                            break;
                        default:
                            break;
                    }


                }

            }

        }

        public void Initialize()
        {
            // Replays the current steady-state modes through the message handlers so the phase
            // options match them before any message arrives.
            voltageModes_Selected(new SteadyStateVoltageModeMessage() { VoltageMode = DeviceContext.Instance.SteadyState.VoltageMode });
            phaseModes_Selected(new PhaseModeMessage() { PhaseMode = DeviceContext.Instance.SteadyState.PhaseMode });
        }

        private async void OnAbortCommand(string commandParamter)
        {
            // Cancelling ends WaitTillTriggerStateGetsIdle at its next check after the one-second
            // sleep, after which StartTest still deletes the two traces.
            runTaskCancellationTokenSource.Cancel();
            abortTaskCancellationTokenSource = new CancellationTokenSource();
            // Runs off the UI thread because AbortTest blocks for one second after writing abort.
            await Task.Run(() => AbortTest());
            controller.NotifyToStatusBar("Test aborted");

            viewModel.IsRunning = false;
        }

        private void AbortTest()
        {

            communicationService.Write("abort");

            System.Threading.Thread.Sleep(1000);
        }

        private async void OnRunCommand(string commandParamter)
        {

            // Marks the device busy at Send priority before any I/O; both returns below clear it
            // the same way so the steady-state screen is released.
            Application.Current.Dispatcher.Invoke(() =>
            {
                DeviceContext.Instance.IsDeviceBusy = true;
                controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy");
            }, System.Windows.Threading.DispatcherPriority.Send);

            runTaskCancellationTokenSource = new CancellationTokenSource();

            // The relay counts as open when the reply with newlines removed is exactly 0, or when
            // the raw reply is 0,"No error"; a failed read skips the prompt and the run goes
            // ahead.
            var isOutputOn = communicationService.Read("outp?");
            if (isOutputOn.IsOperationSuccessful && (isOutputOn.DeviceValue.Replace("\n", String.Empty) == "0" || isOutputOn.DeviceValue == "0,\"No error\""))
            {
                string windowMessageText = "Output relay is OPEN." + Environment.NewLine + "In order to acquire waveform output relay should be closed." +
                Environment.NewLine + "Do you want output relay to CLOSE ";

                DialogParameters dp = new DialogParameters
                {
                    Content = windowMessageText,
                    OkButtonContent = "Yes",
                    CancelButtonContent = "No"
                };

                // The closed handler either closes the relay on Yes or sets bDontSwitchOnRelay for
                // any other result, which the check below reads.
                dp.Closed += OnConfirmationWindowClosed;

                Application.Current.Dispatcher.Invoke(() =>
                {
                    dp.Owner = Application.Current.MainWindow;
                    RadWindow.Confirm(dp);
                });

                // Set when this dialog was refused. It is reset here so only this run is
                // skipped, and the device is released on this return path.
                if (bDontSwitchOnRelay)
                {
                    bDontSwitchOnRelay = false;
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        DeviceContext.Instance.IsDeviceBusy = false;
                        controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy");
                    }, System.Windows.Threading.DispatcherPriority.Send);
                    return;
                }
            }

            // The token only prevents the task from starting if it is already cancelled; once
            // running, StartTest sees cancellation only through the trigger poll.
            await Task.Factory.StartNew(
                () => StartTest(),
            runTaskCancellationTokenSource.Token);
            viewModel.IsRunning = false;

            Application.Current.Dispatcher.Invoke(() =>
            {
                DeviceContext.Instance.IsDeviceBusy = false;
                controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy");
            }, System.Windows.Threading.DispatcherPriority.Send);
        }



        /// <summary>
        /// Runs on a worker task: uploads the traces, programs the list sequence, starts it with
        /// :init and blocks until the trigger state reads idle or the run is cancelled.
        /// </summary>
        private void StartTest()
        {
            viewModel.IsRunning = true;
            viewModel.ProgessStatusText = "DC Ripple Test...In Progress...";

            communicationService.Write("trac:lim off");

            LoadWaveforms();


            communicationService.Write("source:mode acdc");
            communicationService.Write("inst:coup all");
            // Sets a pure DC level on all coupled outputs: zero AC plus an offset taken from the
            // first average option's Text, whether or not it is checked; for LDC103 this sends
            // volt:offs 32.0.
            communicationService.Write("volt:ac 0;:volt:offs " + viewModel.CategoryAvgList[0].Text);
            // Called here even if the prompt already asked for the relay to close.
            controller.MakeOutputRelayOnOff(true, true);


            // Immediate trigger, automatic stepping, one pass through the list.
            communicationService.Write("trig:tran:source imm;:list:step auto;:list:rep 0;:list:coun 1");

            communicationService.Write("freq:mode list;:freq:slew:mode list");
            // The frequency, slew and dwell lists each hold eight entries and line up step by step
            // with the per-phase voltage, voltage slew and function lists; e.g. step four runs at
            // 500 with slew 0.248 for a dwell of 1620, using dcrip2 at 1.1.
            communicationService.Write("list:freq 16.01,200,100,500,62.5,250,312.5,16.01");

            communicationService.Write("list:freq:slew max,0.094,max,0.248,max,0.261,0.348,max");
            communicationService.Write("list:dwell 0.001,1980,0.001,1620,0.001,720,180,0.001");

            // Each checked phase is uncoupled and selected by its enum's integer value, then given
            // the same voltage and function lists; unchecked phases get no list commands.
            viewModel.PhaseList.Where(x => x.IsChecked == true).ToList().ForEach(phase =>
            {
                communicationService.Write("inst:coup none;:inst:nsel " + ((int)phase.Value).ToString());
                communicationService.Write("volt:mode list;:volt:slew:mode list");
                communicationService.Write("func:mode list");
                communicationService.Write("list:volt 0.4,0.4,1.1,1.1,2.8,4,3.8,0");

                communicationService.Write("list:volt:slew max,max,max,max,max,0.003,0.002,max");
                communicationService.Write("list:func sin,sin,dcrip2,dcrip2,dcrip16,dcrip16,dcrip16,sin");
            });

            // Starts the sequence; both traces must already exist because the function list names
            // dcrip2 and dcrip16.
            communicationService.Write(":init");

            WaitTillTriggerStateGetsIdle(runTaskCancellationTokenSource.Token);


            // Removes the uploaded traces after the wait ends, whether the run finished or was
            // cancelled.
            communicationService.Write("trac:del dcrip2");
            communicationService.Write("trac:del dcrip16");
        }

        /// <summary>
        /// Defines two 1024-point traces on the device and fills GraphParamsCollection with each in
        /// turn, so afterwards it holds the dcrip16 points.
        /// </summary>
        private void LoadWaveforms()
        {

            viewModel.GraphParamsCollection.Clear();

            double amplitude = DeviceContext.Instance.SteadyState.Voltage.Max;

            for (int i = 0; i <= 1023; i++)
            {
                // 8·atan(1) is 2π, so the argument spans two full cycles over i = 0..1023; e.g. i
                // = 128 gives about 1.5723 rad, stored as "1". Invariant culture keeps a dot as
                // the decimal separator in the command text.
                var value = Math.Sin(i * 8 * Math.Atan(1) * 2 / 1023);

                viewModel.GraphParamsCollection.Add(Math.Round(value, 3).ToString(CultureInfo.InvariantCulture));
            }

            communicationService.Write("trace:def dcrip2");
            var err = communicationService.Read("*esr?");
            // This recovery check runs only after defining dcrip2; dcrip16 is defined without it.
            if (err.DeviceValue.Contains("-254"))
            {
                communicationService.Write("*CLS");
                communicationService.Write("trac:del:all");
                communicationService.Write("trace:def dcrip2");
            }


            string sendstring = string.Empty;
            for (int i = 0; i <= 1023; i++)
            {

                sendstring += viewModel.GraphParamsCollection[i] + ",";

            }

            // The trace is defined in every case, but its points are sent only when the advanced
            // option is enabled.
            if (PresentationEntities.DeviceContext.Instance.SteadyState.IsAdvOptFeatEnabled)
                communicationService.Write("trace:data dcrip2," + sendstring.TrimEnd(','));

            viewModel.GraphParamsCollection.Clear();

            for (int i = 0; i <= 1023; i++)
            {
                // Same formula with 16 in place of 2, giving sixteen cycles over the 1024 points.
                var value = Math.Sin(i * 8 * Math.Atan(1) * 16 / 1023);

                viewModel.GraphParamsCollection.Add(Math.Round(value, 3).ToString(CultureInfo.InvariantCulture));

            }

            communicationService.Write("trace:def dcrip16");
            sendstring = string.Empty;
            for (int i = 0; i <= 1023; i++)
            {

                sendstring += viewModel.GraphParamsCollection[i] + ",";

            }
            if (PresentationEntities.DeviceContext.Instance.SteadyState.IsAdvOptFeatEnabled)
                communicationService.Write("trace:data dcrip16," + sendstring.TrimEnd(','));
        }

        private void OnConfirmationWindowClosed(object sender, WindowClosedEventArgs e)
        {
            var dialogResult = e.DialogResult;

            // A null result counts as No.
            if (dialogResult != null && dialogResult.Value == true)
            {

                Application.Current.Dispatcher.Invoke(() =>
                {
                    controller.MakeOutputRelayOnOff(true, true);
                });
            }
            else
            {
                bDontSwitchOnRelay = true;
            }

        }
        #endregion

        private void voltageModes_Selected(SteadyStateVoltageModeMessage message)
        {
        }

        /// <summary>
        /// A null message is ignored.
        /// </summary>
        private void phaseModes_Selected(PhaseModeMessage message)
        {
            if (message != null)
            {
                OnPhaseSelection(message.PhaseMode);
            }


        }


        /// <summary>
        /// BC enables every phase and leaves checks as they are; AN disables and unchecks B while
        /// enabling and checking A and C; any other mode disables and unchecks B and C and leaves A
        /// untouched.
        /// </summary>
        private void OnPhaseSelection(OptionItem<PhaseMode> phaseMode)
        {

            if (phaseMode.Value == PhaseMode.BC)
            {
                viewModel.PhaseList.ToList().ForEach(x => x.IsEnabled = true);
            }
            else if (phaseMode.Value == PhaseMode.AN)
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
                }
                    );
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
                }
                    );
            }
        }

        public AirbusAMDDCRippleView View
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
            get
            {
                return typeof(AirbusAMDDCRippleViewController).Name;
            }
        }

        /// <summary>
        /// Display title; Name returns the class name instead.
        /// </summary>
        public string ViewName
        {
            get
            {
                return "AMD DC Ripple Test";
            }

        }

        public AirbusAMDDCRippleViewModel ViewModel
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
        /// Waits one second before each poll. trigStatus starts as idle and keeps its last value
        /// when a read fails, so a failed first read ends the wait at once. The reply must equal
        /// idle after lowercasing, so any extra characters such as a trailing newline keep it
        /// polling until cancellation.
        /// </summary>
        public void WaitTillTriggerStateGetsIdle(CancellationToken token)
        {

            string trigStatus = "idle";
            do
            {
                Thread.Sleep(1000);
                if (token.IsCancellationRequested)
                {
                    break;
                }
                var operationResult = communicationService.Read("trig:stat?");

                if (operationResult.IsOperationSuccessful)
                {
                    trigStatus = operationResult.DeviceValue;
                }

                if (trigStatus.ToLowerInvariant() == "idle" && !trigStatus.Contains("No Error"))
                    break;

            } while (!token.IsCancellationRequested);


        }
    }
}
