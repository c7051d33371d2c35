/*
 * Drives the device's output impedance feature from a WPF control. It owns one static view and
 * view model, listens to the control's events, and turns the chosen resistive and inductive values
 * into text commands sent through DeviceCommunicationService. The static constructor builds the
 * view, the view model and the service before creating Instance, whose constructor resolves
 * ApplicationController, registers the view model and wires the handlers. Checking the enable box
 * reads calibration zeros as minimums, turns impedance on and writes both values; unchecking turns
 * it off and lowers both maximums to 0.2, while the flicker command raises them to 1 and writes
 * 0.2. Each write chooses per-phase or single commands from the current phase mode.
 */
using NorveRex.PresentationEntities;
using PowerSeries.Common.Enums;
using PowerSeries.Communication.Contracts.Exceptions;
using PowerSeries.Core.Mvvm;
using PowerSeries.Services;
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using NorveRex.Controller;

namespace NorveRex.Views
{
    public class ImpedanceProgramViewController 
    {
        /// <summary>
        /// Static, so every instance of the controller shares one view and one view model.
        /// </summary>
        private static ImpedanceProgramControl view;
        private static ImpedanceProgramViewModel viewModel;
        ApplicationController controller;
        private static DeviceCommunicationService communicationService;
        private CancellationTokenSource cancelTokenSource;
        private Task runTask;

        /// <summary>
        /// Assigned last in the static constructor, after view, viewModel and communicationService
        /// exist.
        /// </summary>
        public static readonly ImpedanceProgramViewController Instance;

        public ImpedanceProgramViewModel ViewModel
        {
            get { return viewModel; }
            private set
            {
                viewModel = value;
            }
        }

        public ImpedanceProgramControl View
        {
            get { return view; }
            private set
            {
                view = value;
            }
        }

        public string Name
        {
            get { return typeof(ImpedanceProgramViewController).Name; }
        }

        public string ViewName
        {
            get { return "Output Impedance"; }
        }
        /// <summary>
        /// The order matters: the instance constructor subscribes to view events and registers
        /// ViewModel, so both must already be assigned before Instance is created.
        /// </summary>
        static ImpedanceProgramViewController()
        {
            view = new ImpedanceProgramControl();
            viewModel = new ImpedanceProgramViewModel();
            view.DataContext = viewModel;

            // Resolved by name from the container; the 'as' cast yields null if the registered
            // object has another type.
            communicationService = DeviceContext.Instance.UnityContainer.Resolve(typeof(DeviceCommunicationService), "DeviceCommunicationService") as DeviceCommunicationService;
            Instance = new ImpedanceProgramViewController();

        }
        public ImpedanceProgramViewController()
        {
            controller = DeviceContext.Instance.UnityContainer.Resolve(typeof(ApplicationController), "ApplicationController") as ApplicationController;
            controller.RegisterViewModel(this.ViewModel);
            // Handlers are added to the shared static view, so each instance constructed adds its
            // own set.
            view.Loaded += view_Loaded;
            view.numResitive.ValueChanged += numResitive_ValueChanged;
            view.numInductive.ValueChanged += numInductive_ValueChanged;

            view.chkenablecntrl.Checked += chkenablecntrl_Checked;
            view.chkenablecntrl.Unchecked += chkenablecntrl_Unchecked;
            // The command can always execute, and any parameter passed to it is ignored.
            viewModel.FlickerCommand = new RelayCommand<string>(
                param =>
                {

                    FlickerCommandHandler();
                },
                param =>
                {
                    return CanExecuteFlickerCommand();
                }
                );
        }

        public void Initialize()
        {

        }

        /// <summary>
        /// Wraps OnFlickerCommand in a task tied to a new token and starts it from a thread-pool
        /// task. The await finishes once Start returns, not when OnFlickerCommand finishes.
        /// </summary>
        private async void FlickerCommandHandler()
        {
            cancelTokenSource = new CancellationTokenSource();
            CancellationToken token = cancelTokenSource.Token;
            runTask = new Task(this.OnFlickerCommand, token);
            await Task.Run(() => { runTask.Start(); });

        }

        /// <summary>
        /// Runs on a worker thread. It raises both maximums from 0.2 to 1, sets both values to 0.2
        /// in every phase mode and sends them; after the factor of 1000, each is written as 200.
        /// </summary>
        private void OnFlickerCommand()
        {
            viewModel.ResistiveMax = 1;
            viewModel.InductiveMax = 1;

            if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.ThreePhase_ABC || DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.ThreePhase_AC)
            {
                viewModel.Inductive = 0.2;
                viewModel.Resistive = 0.2;
            }
            else
            {
                viewModel.Inductive = 0.2;
                viewModel.Resistive = 0.2;
            }
            updateResistance();
            updateInductance();

        }

        /// <summary>
        /// Queries the impedance state first and sends the off command only when the reply is not
        /// "0". The maximums drop back to 0.2 either way.
        /// </summary>
        void chkenablecntrl_Unchecked(object sender, RoutedEventArgs e)
        {

            var res = communicationService.Read("outp:imp:stat?");

            if (res.DeviceValue != "0")
            {
                communicationService.Write("outp:imp:stat off");
            }
            viewModel.ResistiveMax = 0.2;
            viewModel.InductiveMax = 0.2;
        }

        void chkenablecntrl_Checked(object sender, RoutedEventArgs e)
        {

            // Calibration zero replies are parsed with the invariant culture and divided by 1000
            // to get view units, so a reply of "15" gives a minimum of 0.015. The writes below
            // multiply by 1000 again, so the device gets its own zero back.
            viewModel.ResistiveMin = Convert.ToDouble(communicationService.Read("cal:imp:real:zero?").DeviceValue, CultureInfo.InvariantCulture) / 1000;
            viewModel.InductiveMin = Convert.ToDouble(communicationService.Read("cal:imp:reac:zero?").DeviceValue, CultureInfo.InvariantCulture) / 1000;

            communicationService.Write("outp:imp:stat on");
            viewModel.Resistive = viewModel.ResistiveMin;
            viewModel.Inductive = viewModel.InductiveMin;
            updateResistance();
            // These 30 ms pauses block the event handler's thread between and after the two
            // writes.
            Thread.Sleep(30);
            updateInductance();
            Thread.Sleep(30);
        }

        /// <summary>
        /// Only the voltage mode is checked: anything other than AC fails and posts the message to
        /// the status bar. ErrorMessage is filled even on success, holding just the two header
        /// lines, so callers should read IsOperationSuccessful rather than test the message for
        /// emptiness.
        /// </summary>
        public SimpleOperationResult CheckforTestPrerequisites(bool takeActionAfterPrerequisitesCheck = true)
        {
            SimpleOperationResult operationresult = new SimpleOperationResult();
            StringBuilder errormsg = new StringBuilder();
            operationresult.IsOperationSuccessful = true;
            var voltagemode = DeviceContext.Instance.SteadyState.VoltageMode.Value;

            errormsg.AppendLine("To access output impedance feature, it should meet below criteria");
            errormsg.AppendLine("=============================================");
            if (DeviceContext.Instance.SteadyState.VoltageMode.Value != VoltageMode.AC)
            {
                operationresult.IsOperationSuccessful = false;
                errormsg.AppendLine("Switch to AC mode");
            }
            if (!operationresult.IsOperationSuccessful)
            {
                controller.NotifyToStatusBar(errormsg.ToString());
            }
            operationresult.ErrorMessage = errormsg.ToString();
            return operationresult;
        }
        /// <summary>
        /// Sends the resistive value times 1000, using ResistiveMin when Resistive is exactly 0;
        /// 0.05 is sent as 50. 'inst:coup none' goes out first in every mode. ThreePhase_ABC writes
        /// every phase in SteadyState.Phases, ThreePhase_AC writes all but phase B, and any other
        /// mode sends one command with no phase selection.
        /// </summary>
        private void updateResistance()
        {
            communicationService.Write("inst:coup none");
            if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.ThreePhase_ABC)
            {
                DeviceContext.Instance.SteadyState.Phases.ToList().ForEach(phaseentity =>
                {
                    // The phase is cast to its enum number for the 'inst:nsel' argument, and the
                    // select and set commands go out in one write joined by ';:'.
                    communicationService.Write("inst:nsel " + ((int)phaseentity.Phase).ToString() + ";:outp:imp:real " + (1000 * (viewModel.Resistive == 0 ? viewModel.ResistiveMin : viewModel.Resistive)).ToString(CultureInfo.InvariantCulture) + "");
                });
            }
            else if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.ThreePhase_AC)
            {
                DeviceContext.Instance.SteadyState.Phases.ToList().ForEach(phaseentity =>
                {
                    if (phaseentity.Phase != Phase.B)
                    {
                        communicationService.Write("inst:nsel " + ((int)phaseentity.Phase).ToString() + ";:outp:imp:real " + (1000 * (viewModel.Resistive == 0 ? viewModel.ResistiveMin : viewModel.Resistive)).ToString(CultureInfo.InvariantCulture) + "");
                    }
                });
            }
            else
            {
                communicationService.Write("outp:imp:real " + (1000 * (viewModel.Resistive == 0 ? viewModel.ResistiveMin : viewModel.Resistive)).ToString(CultureInfo.InvariantCulture) + "");
            }
        }
        /// <summary>
        /// Mirrors updateResistance for the reactive part. A model name containing "RS" returns
        /// before anything is sent, including the coupling command.
        /// </summary>
        private void updateInductance()
        {
            if (DeviceContext.Instance.DeviceInfo.Model.Contains("RS"))
            {
                return;
            }
            communicationService.Write("inst:coup none");
            if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.ThreePhase_ABC)
            {
                DeviceContext.Instance.SteadyState.Phases.ToList().ForEach(phaseentity =>
                {
                    communicationService.Write("inst:nsel " + ((int)phaseentity.Phase).ToString() + ";:outp:imp:reac " + (1000 * (viewModel.Inductive == 0 ? viewModel.InductiveMin : viewModel.Inductive)).ToString(CultureInfo.InvariantCulture) + "");
                });
            }
            else if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.ThreePhase_AC)
            {
                DeviceContext.Instance.SteadyState.Phases.ToList().ForEach(phaseentity =>
                {
                    if (phaseentity.Phase != Phase.B)
                    {
                        communicationService.Write("inst:nsel " + ((int)phaseentity.Phase).ToString() + ";:outp:imp:reac " + (1000 * (viewModel.Inductive == 0 ? viewModel.InductiveMin : viewModel.Inductive)).ToString(CultureInfo.InvariantCulture) + "");
                    }
                });
            }
            else
            {
                communicationService.Write("outp:imp:reac " + (1000 * (viewModel.Inductive == 0 ? viewModel.InductiveMin : viewModel.Inductive)).ToString(CultureInfo.InvariantCulture) + "");
            }
        }
        /// <summary>
        /// Sends only values from the minimum to the current maximum, both bounds included, so
        /// anything outside that range writes nothing.
        /// </summary>
        void numInductive_ValueChanged(object sender, Telerik.Windows.Controls.RadRangeBaseValueChangedEventArgs e)
        {
            if (viewModel.Inductive <= viewModel.InductiveMax && viewModel.Inductive >= viewModel.InductiveMin)
            {
                updateInductance();
            }
        }
        /// <summary>
        /// Uses the same inclusive range rule as the inductive handler. With ResistiveMax at 0.2, a
        /// value of 0.5 is ignored, but once the flicker command raises the maximum to 1 it is
        /// sent.
        /// </summary>
        void numResitive_ValueChanged(object sender, Telerik.Windows.Controls.RadRangeBaseValueChangedEventArgs e)
        {
            if (viewModel.Resistive <= viewModel.ResistiveMax && viewModel.Resistive >= viewModel.ResistiveMin)
            {
                updateResistance();

            }
        }
        void view_Loaded(object sender, RoutedEventArgs e)
        {
            // The bound controls are enabled only once the view has loaded.
            viewModel.IsEnableControl = true;
        }

        private bool CanExecuteFlickerCommand()
        {
            return true;
        }
    }
}
