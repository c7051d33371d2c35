/*
 * Keeps one controller with one view and view model for modulation, all built in the static
 * constructor. The view, view model and both services are assigned before Instance is created,
 * because the private constructor registers the view model and binds the commands using them.
 * Apply and Stop run their device writes on a worker thread through Task.Run, and Initialize reads
 * the state back. All three address the voltage or frequency command tree through Prefix.
 */
using NorveRex.Controller;
using NorveRex.PresentationEntities;
using PowerSeries.Communication.Contracts.Exceptions;
using PowerSeries.Core.Mvvm;
using PowerSeries.Services;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

namespace NorveRex.Views
{
    /// <summary>
    /// Controller of the Modulation screen: modulates the output voltage (depth in percent) or
    /// frequency (depth in hertz) at the given rate, and stops it.
    /// </summary>
    public class ModulationViewController
    {
        private static ModulationControl view;
        private static ModulationViewModel viewModel;
        private static ApplicationController controller;
        private static DeviceCommunicationService communicationService;

        /// <summary>
        /// The one instance; the main window shows its view.
        /// </summary>
        public static readonly ModulationViewController Instance;

        static ModulationViewController()
        {
            view = new ModulationControl();
            viewModel = new ModulationViewModel();
            view.DataContext = viewModel;
            controller = DeviceContext.Instance.UnityContainer.Resolve(typeof(ApplicationController), "ApplicationController") as ApplicationController;
            communicationService = DeviceContext.Instance.UnityContainer.Resolve(typeof(DeviceCommunicationService), "DeviceCommunicationService") as DeviceCommunicationService;
            // Created last, so the private constructor finds controller and viewModel already set.
            Instance = new ModulationViewController();
        }

        private ModulationViewController()
        {
            controller.RegisterViewModel(viewModel);
            // Each command starts its device work with Task.Run and returns at once; the command
            // argument is ignored.
            viewModel.ApplyCommand = new RelayCommand<string>(commandArgument => Task.Run(() => ApplyModulation()));
            viewModel.StopCommand = new RelayCommand<string>(commandArgument => Task.Run(() => StopModulation()));
        }

        /// <summary>
        /// The view this controller fills and drives.
        /// </summary>
        public ModulationControl View
        {
            get { return view; }
            private set { view = value; }
        }

        /// <summary>
        /// Reads the depth, rate and state of the checked modulation from the source.
        /// </summary>
        public void Initialize()
        {
            string prefix = Prefix();
            // A failed read leaves a value at 0; a state of exactly 1 counts as on, and anything
            // else as off.
            viewModel.Depth = ReadValue(prefix + ":mod:dept?");
            viewModel.Rate = ReadValue(prefix + ":mod:freq?");
            viewModel.IsModulationOn = ReadValue(prefix + ":mod:stat?") == 1;
            viewModel.StatusMessage = viewModel.IsModulationOn ? "Modulation is on" : "Modulation is off";
        }

        /// <summary>
        /// "volt" for voltage modulation, "freq" for frequency modulation.
        /// </summary>
        private static string Prefix()
        {
            // Needs a checked modulation and throws through First when there is none; the first
            // checked entry decides.
            return viewModel.Modulations.First(x => x.IsChecked).Value == ModulationType.Voltage ? "volt" : "freq";
        }

        private void ApplyModulation()
        {
            string prefix = Prefix();
            // Depth and rate are written before the state is switched on. With voltage chosen,
            // depth 10 and rate 5, this sends volt:mod:dept 10, volt:mod:freq 5 and volt:mod:stat
            // 1.
            communicationService.Write(prefix + ":mod:dept " + viewModel.Depth.ToString(CultureInfo.InvariantCulture));
            communicationService.Write(prefix + ":mod:freq " + viewModel.Rate.ToString(CultureInfo.InvariantCulture));
            communicationService.Write(prefix + ":mod:stat 1");
            // The view model is marked on without reading back from the device.
            viewModel.IsModulationOn = true;
            viewModel.StatusMessage = "Modulation is on";
        }

        private void StopModulation()
        {
            // Prefix is read again here, so the modulation checked at the time of Stop is the one
            // switched off.
            communicationService.Write(Prefix() + ":mod:stat 0");
            viewModel.IsModulationOn = false;
            viewModel.StatusMessage = "Modulation is off";
        }

        private static double ReadValue(string query)
        {
            double value = 0;
            ReadOperationResult result = communicationService.Read(query);
            if (result.IsOperationSuccessful)
            {
                // The reply is parsed as given, with invariant culture; a failed read or an
                // unparsable reply gives 0.
                double.TryParse(result.DeviceValue, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
            }

            return value;
        }
    }
}
