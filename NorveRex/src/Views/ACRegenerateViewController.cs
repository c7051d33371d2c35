/*
 * Drives the AC regenerate screen of a power device, linking a shared view and view model to
 * commands that send text commands to the device and read its replies through a communication
 * service. When the view loads in AC mode, LoadContent turns the output relay off and sets which
 * phases can be chosen from the device's phase mode. It then reads the current regenerate state
 * and, if the measured frequency is within 40 to 80 Hz, fills the form from the device. Each
 * command handler runs its device I/O on a thread-pool task, and alerts and one status update go
 * back through the UI dispatcher.
 */
using Unity;
using PowerSeries.Communication.Contracts;
using PowerSeries.Services;
using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Telerik.Windows.Controls;
using NorveRex.PresentationEntities;
using NorveRex.Controller;

namespace NorveRex.Views
{
    public class ACRegenerateViewController
    {
        /// <summary>
        /// Static, so one view, view model and service are shared by all instances; the static
        /// constructor creates them before Instance is built.
        /// </summary>
        private static ACRegenerateControl view;
        private static ACRegenerateViewModel viewModel;
        private static DeviceCommunicationService communicationService;
        private ApplicationController controller;
        /// <summary>
        /// Overwritten by every command handler, so it only ever refers to the latest run.
        /// </summary>
        private CancellationTokenSource cancelTokenSource;
        private Task runTask;
        
        public static readonly ACRegenerateViewController Instance;

        public ACRegenerateViewModel ViewModel
        {
            get { return viewModel; }
            private set { viewModel = value; }
        }

        public ACRegenerateControl View
        {
            get { return view; }
            private set { view = value; }
        }

        public string Name
        {
            get
            {
                // Yields "ACRegenerateViewController"; renaming the class changes this value.
                return typeof(ACRegenerateViewController).Name;
            }
        }

        public string ViewName
        {
            get
            {
                return "AC Regenerate Control";
            }
        }

        /// <summary>
        /// Order matters: view and viewModel must exist before Instance is created, because the
        /// instance constructor subscribes to view.Loaded and assigns commands on viewModel.
        /// Creating Instance any earlier would dereference null.
        /// </summary>
        static ACRegenerateViewController()
        {
            view = new ACRegenerateControl();
            viewModel = new ACRegenerateViewModel();
            view.DataContext = viewModel;
            var container = DeviceContext.Instance.UnityContainer;
            // Resolved by a registration name; the as cast leaves the field null if the container
            // returns some other type.
            communicationService = container.Resolve(typeof(DeviceCommunicationService), "DeviceCommunicationService") as DeviceCommunicationService;
            Instance = new ACRegenerateViewController();
        }

        /// <summary>
        /// Each instance created registers the shared view model with the controller, adds another
        /// Loaded handler to the shared view and replaces the shared view model's three commands.
        /// </summary>
        public ACRegenerateViewController()
        {
            var container = DeviceContext.Instance.UnityContainer;
            controller = container.Resolve(typeof(ApplicationController), "ApplicationController") as ApplicationController;
            controller.RegisterViewModel(ViewModel);
            view.Loaded += new System.Windows.RoutedEventHandler(view_Loaded);
            viewModel.ExecCommand = new PowerSeries.Core.Mvvm.RelayCommand<string>(
                                              param => this.ExecCommandHandler(), param => this.CanExecuteExecCommand());
            viewModel.QueryCommand = new PowerSeries.Core.Mvvm.RelayCommand<string>(
                                              param => this.QueryCommandHandler(), param => this.CanExecuteQueryCommand());
            viewModel.RegenerateCommand = new PowerSeries.Core.Mvvm.RelayCommand<string>(
                                              param => this.RegenerateCommandHandlaer(), param => this.CanExecRegenerateCommand());
        }

        public void Initialize()
        {

        }

        /// <summary>
        /// The task is built with the token and started from the pool; the await covers only the
        /// start, so the handler returns before the device I/O in OnExecCommand finishes.
        /// </summary>
        private async void ExecCommandHandler()
        {
            cancelTokenSource = new CancellationTokenSource();
            runTask = new Task(OnExecCommand, cancelTokenSource.Token);
            await Task.Run(() => { runTask.Start(); });
        }

        /// <summary>
        /// Same pattern as ExecCommandHandler, running OnRegenerateCommand.
        /// </summary>
        private async void RegenerateCommandHandlaer()
        {
            cancelTokenSource = new CancellationTokenSource();
            runTask = new Task(OnRegenerateCommand, cancelTokenSource.Token);
            await Task.Run(() => { runTask.Start(); });
        }

        /// <summary>
        /// Same pattern as ExecCommandHandler, running OnQueryCommand.
        /// </summary>
        private async void QueryCommandHandler()
        {
            cancelTokenSource = new CancellationTokenSource();
            runTask = new Task(OnQueryCommand, cancelTokenSource.Token);
            await Task.Run(() => { runTask.Start(); });
        }


        /// <summary>
        /// Toggles regenerate mode from gl_regenModeFlag, the locally tracked state, not from a
        /// fresh device read. Turning it on requires the output relay query to answer "0" and the
        /// frequency to be within 40 to 80 Hz inclusive: 60 passes, while 85 or 35 only posts a
        /// status-bar message.
        /// </summary>
        private void OnRegenerateCommand()
        {
            if (gl_regenModeFlag)
            {
                gl_regenModeFlag = false;
                communicationService.Write("REG:STAT OFF");
                // Runs on a pool thread, so the status is set through the UI dispatcher.
                System.Windows.Application.Current.Dispatcher.Invoke(() => { return viewModel.RegenerateStatus = "REGENERATE CONTROL STATE OFF"; });
            }
            else
            {
                if (communicationService.Read("outp?").DeviceValue != "0")
                {
                    System.Windows.Application.Current.Dispatcher.Invoke(() =>
                    {
                        // Shown through the dispatcher because a WPF window must be created on the
                        // UI thread.
                        RadWindow.Alert("Output relay should be OFF before turning on the Regenerate mode");
                    });
                }
                else
                {
                    var readOperation = communicationService.Read("FREQ?");
                    // Parsed with the invariant culture, so a reply such as "50.0" reads the same
                    // whatever the PC's locale is.
                    if (Convert.ToDouble(readOperation.DeviceValue, CultureInfo.InvariantCulture) > 80 || Convert.ToDouble(readOperation.DeviceValue, CultureInfo.InvariantCulture) < 40)
                    {
                        controller.NotifyToStatusBar("Frequency should be between 40 Hz to 80 Hz");
                    }
                    else
                    {
                        viewModel.StatusMsg = "";
                        communicationService.Write("REG:STAT ON");
                        viewModel.RegenerateStatus = "REGENERATE CONTROL STATE ON";
                        gl_regenModeFlag = true;
                    }

                }
            }
        }

        /// <summary>
        /// Reads back settings for the checked query phase, whose position becomes the 1-based
        /// channel number. With B checked the index is 1 and "INST:NSEL 2" is sent. If none is
        /// checked, FirstOrDefault gives null, IndexOf returns -1 and the number sent is 0.
        /// </summary>
        private void OnQueryCommand()
        {
            int index = viewModel.QuPhases.IndexOf(viewModel.QuPhases.FirstOrDefault(x => x.IsChecked));
            communicationService.Write("INST:COUP NONE");
            communicationService.Write("INST:NSEL " + (index + 1).ToString());
            getRegenerateValues();
        }

        /// <summary>
        /// When every setting phase is checked, one coupled write set goes to all phases. Otherwise
        /// coupling is turned off and the full set is written once for each checked phase, selected
        /// by its Value of 1 to 3. In single-phase mode only A is checked, giving "INST:NSEL 1"
        /// followed by one write set.
        /// </summary>
        private void OnExecCommand()
        {                       
            if (viewModel.SePhases.ToList().TrueForAll(x => x.IsChecked))
            {
                communicationService.Write("INST:COUP ALL");
                setRegenerateValues();
            }
            else
            {
                communicationService.Write("INST:COUP NONE");
                foreach (OptionItem item in viewModel.SePhases)
                {
                    if (item.IsChecked)
                    {
                        communicationService.Write("INST:NSEL " + item.Value?.ToString());
                        setRegenerateValues();
                    }
                }
            }
        }

        /// <summary>
        /// Index order must match the entries built in the view model constructor: VoltCurrSet
        /// holds under volt, over volt and current, and FreqDelSet holds frequency deviation,
        /// frequency delay and output delay. The raw text in each entry is appended as is.
        /// </summary>
        private void setRegenerateValues()
        {
            communicationService.Write("REG:UND:VOLT " + viewModel.VoltCurrSet[0].Value);
            communicationService.Write("REG:OVER:VOLT " + viewModel.VoltCurrSet[1].Value);
            communicationService.Write("REG:DEV:FREQ " + viewModel.FreqDelSet[0].Value);
            communicationService.Write("REG:DEL:FREQ " + viewModel.FreqDelSet[1].Value);
            communicationService.Write("REG:DEL:OUTP " + viewModel.FreqDelSet[2].Value);
            communicationService.Write("REG:CURR " + viewModel.VoltCurrSet[2].Value);
        }

        /// <summary>
        /// Mirror of setRegenerateValues: each query's reply goes into the same entry that the
        /// write path reads from.
        /// </summary>
        private void getRegenerateValues()
        {
            var readOperation = communicationService.Read("REG:UND:VOLT?");
            if (readOperation.DeviceValue != null || readOperation.IsOperationSuccessful)
            {
                viewModel.VoltCurrSet[0].Value = readOperation.DeviceValue;
            }

            readOperation = communicationService.Read("REG:OVER:VOLT?");
            if (readOperation.DeviceValue != null || readOperation.IsOperationSuccessful)
            {
                viewModel.VoltCurrSet[1].Value = readOperation.DeviceValue;
            }

            readOperation = communicationService.Read("REG:DEV:FREQ?");
            if (readOperation.DeviceValue != null || readOperation.IsOperationSuccessful)
            {
                viewModel.FreqDelSet[0].Value = readOperation.DeviceValue;
            }

            readOperation = communicationService.Read("REG:DEL:FREQ?");
            if (readOperation.DeviceValue != null || readOperation.IsOperationSuccessful)
            {
                viewModel.FreqDelSet[1].Value = readOperation.DeviceValue;
            }

            readOperation = communicationService.Read("REG:DEL:OUTP?");
            if (readOperation.DeviceValue != null || readOperation.IsOperationSuccessful)
            {
                viewModel.FreqDelSet[2].Value = readOperation.DeviceValue;
            }
            
            readOperation = communicationService.Read("REG:CURR?");
            if (readOperation.DeviceValue != null || readOperation.IsOperationSuccessful)
            {
                viewModel.VoltCurrSet[2].Value = readOperation.DeviceValue;
            }
        }

        /// <summary>
        /// Local copy of the device's regenerate state, set from REG:STAT? in LoadContent and
        /// flipped by OnRegenerateCommand after each write.
        /// </summary>
        private bool gl_regenModeFlag = false;
        /// <summary>
        /// Runs on every Loaded event in AC mode, so reopening the view repeats the relay-off step
        /// and rereads the device.
        /// </summary>
        private void LoadContent()
        {
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                // The output relay is switched off on the UI thread before anything is read.
                controller.MakeOutputRelayOnOff(false, true);
            });
            // Three-phase: all phases are selectable and all setting phases are checked, so
            // OnExecCommand takes the coupled path.
            if(DeviceContext.Instance.SteadyState.PhaseMode.Value == PowerSeries.Common.Enums.PhaseMode.Three)
            {
                foreach (OptionItem item in viewModel.QuPhases)
                {
                    item.IsEnabled = true;
                }
                foreach (OptionItem item in viewModel.SePhases)
                {
                    item.IsEnabled = true;
                    item.IsChecked = true;
                }
            }
            else if(DeviceContext.Instance.SteadyState.PhaseMode.Value == PowerSeries.Common.Enums.PhaseMode.Single_Bi)
            {
                // Split-phase mode: phase B is disabled in both lists and unchecked for setting,
                // while A and C stay available.
                foreach (OptionItem item in viewModel.QuPhases)
                {
                    if (item.Text == "B")
                    {
                        item.IsEnabled = false;
                    }
                    else
                    {
                        item.IsEnabled = true;
                    }
                }
                foreach (OptionItem item in viewModel.SePhases)
                {
                    if (item.Text == "B")
                    {
                        item.IsEnabled = false;
                        item.IsChecked = false;
                    }
                    else
                    {
                        item.IsEnabled = true;
                        item.IsChecked = true;
                    }
                }
            }
            else
            {
                // Any other mode leaves only the first phase, A, usable: Skip(1) passes over A,
                // which is then checked explicitly.
                foreach (OptionItem item in viewModel.QuPhases.Skip(1))
                {
                    item.IsEnabled = false;
                }
                foreach (OptionItem item in viewModel.SePhases.Skip(1))
                {
                    item.IsEnabled = false;
                    item.IsChecked = false;
                }
                viewModel.SePhases[0].IsChecked = true;
            }
            // A is checked for queries in every mode, since each branch leaves it enabled.
            viewModel.QuPhases[0].IsChecked = true;
            var readOperation = communicationService.Read("REG:STAT?");
            if (readOperation.DeviceValue != null || readOperation.IsOperationSuccessful)
            {
                // A reply of "1" means on; any other text is treated as off.
                if (readOperation.DeviceValue == "1")
                {
                    gl_regenModeFlag = true;
                    viewModel.RegenerateStatus = "REGENERATE CONTROL STATE ON";
                }
                else
                {
                    gl_regenModeFlag = false;
                    viewModel.RegenerateStatus = "REGENERATE CONTROL STATE OFF";
                }
            }

            readOperation = communicationService.Read("FREQ?");
            // An out-of-range frequency disables the whole form instead of loading values; within
            // 40 to 80 Hz the form is enabled and filled from the device.
            if (Convert.ToDouble(readOperation.DeviceValue, CultureInfo.InvariantCulture) > 80 || Convert.ToDouble(readOperation.DeviceValue, CultureInfo.InvariantCulture) < 40)
            {
                viewModel.IsEnableForm = false;
                controller.NotifyToStatusBar("Frequency should be between 40 Hz to 80 Hz");
            }
            else
            {
                viewModel.IsEnableForm = true;
                viewModel.StatusMsg = "";
                getRegenerateValues();
            }
        }

        /// <summary>
        /// Content loads only in AC voltage mode; in any other mode the form stays disabled with a
        /// prompt to switch.
        /// </summary>
        private void view_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            if(DeviceContext.Instance.SteadyState.VoltageMode.Value == PowerSeries.Common.Enums.VoltageMode.AC)
                LoadContent();
            else
            {
                viewModel.StatusMsg = "Switch to AC mode";
                viewModel.IsEnableForm = false;
            }
        }

        /// <summary>
        /// All three commands are always executable; the shown code gates the form through
        /// IsEnableForm rather than through these checks.
        /// </summary>
        private bool CanExecuteExecCommand()
        {
            return true;
        }
        private bool CanExecuteQueryCommand()
        {
            return true;
        }
        private bool CanExecRegenerateCommand()
        {
            return true;
        }
    }

}
