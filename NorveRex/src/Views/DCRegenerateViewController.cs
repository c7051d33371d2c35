/*
 * Drives a DC regeneration control page by sending text commands to a device and mirroring the
 * replies in a shared view model. A static constructor builds one view and view model, binds them
 * and creates the single Instance. The instance constructor wires three commands, each of which
 * runs its work on a background task under one lock. On load, the page reads the device's
 * regeneration state and then either sets up the phase choices for the current phase mode or
 * disables the form outside DC voltage mode. The Exec, Query and Regenerate commands write
 * settings to the selected phases, read settings back, or toggle regeneration on the device.
 */
using NorveRex.Controller;
using NorveRex.PresentationEntities;
using PowerSeries.Services;
using System.Linq;
using System;
using System.Windows;
using System.Threading.Tasks;
using System.Threading;

namespace NorveRex.Views
{
    public class DCRegenerateViewController
    {
        /// <summary>
        /// Static, so every instance shares this view and the view model below; the static
        /// constructor creates both before any instance exists.
        /// </summary>
        private static DCRegenerateControl view;
        private static DCRegenerateViewModel viewModel;
        private ApplicationController controller;
        private static DeviceCommunicationService communicationService;
        /// <summary>
        /// Local copy of the device's regeneration state, set from the device reply in view_Loaded
        /// and flipped by OnRegenerateCommand, which uses it to pick the command to send.
        /// </summary>
        private bool gl_regenModeFlag;
        private CancellationTokenSource cancelTokenSource;
        private Task runTask;
        /// <summary>
        /// Each command body runs inside a lock on this object, so two commands started in quick
        /// succession reach the device one after the other, never interleaved.
        /// </summary>
        private readonly object runLock = new object();
        public static readonly DCRegenerateViewController Instance;
        /// <summary>
        /// Relies on the static constructor having already assigned view and viewModel, since it
        /// subscribes to view.Loaded and sets commands on viewModel.
        /// </summary>
        public DCRegenerateViewController()
        {
            this.controller = DeviceContext.Instance.UnityContainer.Resolve(typeof(ApplicationController), "ApplicationController") as ApplicationController;
            this.controller.RegisterViewModel(this.ViewModel);
            view.Loaded += view_Loaded;
            viewModel.ExecCommand = new PowerSeries.Core.Mvvm.RelayCommand<string>(
            param => ExecCommandHandler(),
            param => CanExecuteExecCommand());
            viewModel.QueryCommand = new PowerSeries.Core.Mvvm.RelayCommand<string>(
            param => QueryCommandHandler(),
            param => CanExecuteQueryCommand());
            viewModel.RegenerateCommand = new PowerSeries.Core.Mvvm.RelayCommand<string>(
            param => RegenerateCommandHandlaer(),
            param => CanExecRegenerateCommand());

        }
        /// <summary>
        /// Order matters: the view and view model must exist and be bound, and the communication
        /// service resolved, before Instance is built, because the instance constructor uses them.
        /// </summary>
        static DCRegenerateViewController()
        {
            view = new DCRegenerateControl();
            viewModel = new DCRegenerateViewModel();
            view.DataContext = viewModel;
            DCRegenerateViewController.communicationService = DeviceContext.Instance.UnityContainer.Resolve(typeof(DeviceCommunicationService), "DeviceCommunicationService") as DeviceCommunicationService;
            DCRegenerateViewController.Instance = new DCRegenerateViewController();
        }
        public DCRegenerateViewModel ViewModel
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
        public DCRegenerateControl View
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
                return typeof(DCRegenerateViewController).Name;
            }
        }

        public string ViewName
        {
            get
            {
                return "DC Regenerate Control";
            }
        }
        public void Initialize()
        {
        }

        /// <summary>
        /// Builds a cold task bound to a fresh cancellation token and starts it from a thread-pool
        /// thread, so the device I/O in OnExecCommand stays off the UI thread; the await ends once
        /// the start call returns, not when the work finishes.
        /// </summary>
        private async void ExecCommandHandler()
        {
            this.cancelTokenSource = new CancellationTokenSource();
            this.runTask = new Task(() => { lock (this.runLock) { this.OnExecCommand(); } }, this.cancelTokenSource.Token);
            await Task.Run(
                () =>
                {
                    this.runTask.Start();
                });
        }
        private async void RegenerateCommandHandlaer()
        {
            this.cancelTokenSource = new CancellationTokenSource();
            this.runTask = new Task(() => { lock (this.runLock) { this.OnRegenerateCommand(); } }, this.cancelTokenSource.Token);
            await Task.Run(
                () =>
                {
                    this.runTask.Start();
                });
        }
        private async void QueryCommandHandler()
        {
            this.cancelTokenSource = new CancellationTokenSource();
            this.runTask = new Task(() => { lock (this.runLock) { this.OnQueryCommand(); } }, this.cancelTokenSource.Token);
            await Task.Run(
                () =>
                {
                    this.runTask.Start();
                });
        }
        /// <summary>
        /// Toggles regeneration. Turning it on first switches the output relay through the
        /// controller on the UI thread, because this code runs on a background task; turning it off
        /// leaves the relay alone.
        /// </summary>
        private void OnRegenerateCommand()
        {
            if (gl_regenModeFlag)
            {
                gl_regenModeFlag = false;
                	communicationService.Write("REG:STAT OFF");
                    viewModel.RegenerateStatus = "REGENERATE CONTROL STATE OFF";
            }
            else
            {
                Application.Current.Dispatcher.Invoke(() => this.controller.MakeOutputRelayOnOff(false, true));
                viewModel.StatusMsg = "";
                	communicationService.Write("REG:STAT ON");
                     viewModel.RegenerateStatus = "REGENERATE CONTROL STATE ON";
                gl_regenModeFlag = true;
            }
            
        }
        /// <summary>
        /// With C checked (index 2) this sends "INST:NSEL 3". If no query phase is checked,
        /// FirstOrDefault yields null, IndexOf returns -1, and the command becomes "INST:NSEL 0".
        /// </summary>
        private void OnQueryCommand()
        {
            int index = viewModel.QuPhases.IndexOf(viewModel.QuPhases.FirstOrDefault(x => x.IsChecked == true));

            communicationService.Write("INST:COUP NONE");
            communicationService.Write("INST:NSEL " + (index + 1));
            getRegenerateValues();
        }

        /// <summary>
        /// If every set phase is checked, the phases are coupled and the settings are sent once.
        /// Otherwise each checked phase is selected by its Value and gets its own copy of the
        /// settings; for example, A and C checked sends NSEL 1 then the settings, then NSEL 3 then
        /// the settings. With none checked, only "INST:COUP NONE" goes out.
        /// </summary>
        private void OnExecCommand()
        {
            var list = viewModel.SePhases.ToList().TrueForAll(x => x.IsChecked == true);
            if (list)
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
                        communicationService.Write("INST:NSEL " + item.Value);
                        setRegenerateValues();
                    }
                }
            }

        }

        /// <summary>
        /// The indexes follow the order the view model constructor adds items: VoltCurrSet holds
        /// under voltage, over voltage and current; FreqDelSet holds the two delays.
        /// </summary>
        private void setRegenerateValues()
        {
            communicationService.Write("REG:UND:VOLT " + viewModel.VoltCurrSet[0].Value);
            communicationService.Write("REG:OVER:VOLT " + viewModel.VoltCurrSet[1].Value);
            communicationService.Write("REG:DEL:FREQ " + viewModel.FreqDelSet[0].Value);
            communicationService.Write("REG:DEL:OUTP " + viewModel.FreqDelSet[1].Value);
            communicationService.Write("REG:CURR " + viewModel.VoltCurrSet[2].Value);
        }
        /// <summary>
        /// Reads the same five settings back into the same slots setRegenerateValues sends from,
        /// updating each slot when its reply has a value or the read reports success.
        /// </summary>
        private void getRegenerateValues()
        {
            var result = communicationService.Read("REG:UND:VOLT?");
            if (result.DeviceValue != null || result.IsOperationSuccessful)
            {
                viewModel.VoltCurrSet[0].Value = result.DeviceValue;
            }
             result = communicationService.Read("REG:OVER:VOLT?");
            if (result.DeviceValue != null || result.IsOperationSuccessful)
            {
                viewModel.VoltCurrSet[1].Value = result.DeviceValue;
            }
            result = communicationService.Read("REG:DEL:FREQ?");
            if (result.DeviceValue != null || result.IsOperationSuccessful)
            {
                viewModel.FreqDelSet[0].Value = result.DeviceValue;
            }
            result = communicationService.Read("REG:DEL:OUTP?");
            if (result.DeviceValue != null || result.IsOperationSuccessful)
            {
                viewModel.FreqDelSet[1].Value = result.DeviceValue;
            }
            result = communicationService.Read("REG:CURR?");
            if (result.DeviceValue != null || result.IsOperationSuccessful)
            {
                viewModel.VoltCurrSet[2].Value = result.DeviceValue;
            }
        }
        /// <summary>
        /// Sets which phases can be chosen for the device's phase mode, always selects phase A for
        /// queries, enables the form and fills the fields from the device.
        /// </summary>
        private void LoadContent()
        {
            Application.Current.Dispatcher.Invoke(() => this.controller.MakeOutputRelayOnOff(false, true));            
            if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PowerSeries.Common.Enums.PhaseMode.ThreePh)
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
            else if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PowerSeries.Common.Enums.PhaseMode.TwoPh)
            {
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
                // Any mode other than three- or two-phase leaves only the first phase, A, usable
                // for both query and set.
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
            viewModel.QuPhases[0].IsChecked = true;
            viewModel.IsEnableForm = true;
            viewModel.StatusMsg = "";
            getRegenerateValues();
        }
        /// <summary>
        /// Runs when the view loads: reads REG:STAT?, and any reply other than "1" counts as off.
        /// The form is filled only in DC voltage mode; otherwise the user is told to switch modes
        /// and the form is disabled.
        /// </summary>
        private void view_Loaded(object sender, RoutedEventArgs e)
        {
            var result = communicationService.Read("REG:STAT?");
            if (result.DeviceValue != null || result.IsOperationSuccessful)
            {
                if (result.DeviceValue == "1")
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
            if (DeviceContext.Instance.SteadyState.VoltageMode.Value == PowerSeries.Common.Enums.VoltageMode.DC)
            {
                this.LoadContent();
            }
            else
            {
                this.controller.NotifyToStatusBar("Switch to DC mode");
                viewModel.IsEnableForm = false;
            }

        }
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
