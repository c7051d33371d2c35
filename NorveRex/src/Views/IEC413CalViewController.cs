/*
 * Drives the IEC 61000-4-13 calibration screen: the static constructor builds the control and a
 * fresh view model and resolves the shared application controller and communication service, then
 * creates the single instance, whose constructor registers the view model and binds its commands.
 * Start, Measure, Done and Abort run through Task.Run and talk to the source with text commands.
 * StopCalibration undoes what StartCalibration set up: it switches the test signal and output
 * relay off and couples all phases again. While a software-method calibration is in progress, each
 * change of CalibrationValue is written to the source.
 */
using NorveRex.Controller;
using NorveRex.PresentationEntities;
using PowerSeries.Common.Enums;
using PowerSeries.Communication.Contracts.Exceptions;
using PowerSeries.Core.Mvvm;
using PowerSeries.Services;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

namespace NorveRex.Views
{
    /// <summary>
    /// Calibration of the IEC 61000-4-13 option: the inter-harmonic generator puts a test signal of
    /// the chosen frequency and level on the chosen phase; with the potentiometer method the
    /// operator turns the potentiometers until the external meter agrees, with the software method
    /// the calibration constant is adjusted on screen and sent to the source at each change.
    /// </summary>
    public class IEC413CalViewController
    {
        /// <summary>
        /// Read once when the type initializes; OnValidatePasswordCommand compares it to the
        /// entered text by exact, case-sensitive string equality.
        /// </summary>
        private static readonly string CAL_USER_INPUT = NorveRex.Properties.Settings.Default.CalibrationPassword;
        private static IEC413CalControl view;
        private static IEC413CalViewModel viewModel;
        private static ApplicationController controller;
        private static DeviceCommunicationService communicationService;

        /// <summary>
        /// The one instance; the main window shows its view.
        /// </summary>
        public static readonly IEC413CalViewController Instance;

        static IEC413CalViewController()
        {
            view = new IEC413CalControl();
            viewModel = new IEC413CalViewModel();
            view.DataContext = viewModel;
            controller = DeviceContext.Instance.UnityContainer.Resolve(typeof(ApplicationController), "ApplicationController") as ApplicationController;
            communicationService = DeviceContext.Instance.UnityContainer.Resolve(typeof(DeviceCommunicationService), "DeviceCommunicationService") as DeviceCommunicationService;
            // Created last because the instance constructor uses controller and viewModel, which
            // must already be set.
            Instance = new IEC413CalViewController();
        }

        private IEC413CalViewController()
        {
            controller.RegisterViewModel(viewModel);
            viewModel.ValidatePasswordCommand = new RelayCommand<string>(commandParamter => OnValidatePasswordCommand());
            // These commands run their device exchanges on a thread-pool thread, so the view model
            // properties they set are raised from that thread rather than the UI thread.
            viewModel.StartCommand = new RelayCommand<string>(commandParamter => Task.Run(() => StartCalibration()));
            viewModel.MeasureCommand = new RelayCommand<string>(commandParamter => Task.Run(() => viewModel.MeasuredVoltage = ReadValue("meas:volt:ac?")));
            viewModel.DoneCommand = new RelayCommand<string>(commandParamter => Task.Run(() => StopCalibration("IEC 61000-4-13 calibration done")));
            viewModel.AbortCommand = new RelayCommand<string>(commandParamter => Task.Run(() => StopCalibration("IEC 61000-4-13 calibration aborted")));
            viewModel.PropertyChanged += (sender, e) =>
            {
                // Fires for every property change, but only a CalibrationValue change during a
                // running software calibration reaches the source. Because StartCalibration sets
                // IsCalibrationInProgress before CalibrationValue, the constant it has just read
                // is also written back once.
                if (e.PropertyName == "CalibrationValue" && viewModel.IsCalibrationInProgress && IsSoftwareMethod())
                {
                    // Invariant culture keeps the decimal point, e.g. 1.25 is sent as "cal:ihar
                    // 1.25" even under a comma-decimal locale.
                    communicationService.Write("cal:ihar " + viewModel.CalibrationValue.ToString(CultureInfo.InvariantCulture));
                }
            };
        }

        /// <summary>
        /// The view this controller fills and drives.
        /// </summary>
        public IEC413CalControl View
        {
            get { return view; }
            private set { view = value; }
        }

        /// <summary>
        /// Each time the screen opens, the password is asked again.
        /// </summary>
        public void Initialize()
        {
            viewModel.CalibrationInput = string.Empty;
            viewModel.ValidationMessage = string.Empty;
            viewModel.CanBeViewed = false;
            viewModel.CalibrationMessage = "Select the method and phase and press Start";
        }

        private bool IsSoftwareMethod()
        {
            // First throws when no mode is checked; the view model starts with Potentiometer
            // checked.
            return viewModel.CalibrationModes.First(x => x.IsChecked).Value == IEC413CalibrationMode.Cal;
        }

        private void OnValidatePasswordCommand()
        {
            // A wrong entry also clears CanBeViewed again, hiding the screen after an earlier
            // success.
            viewModel.CanBeViewed = viewModel.CalibrationInput == CAL_USER_INPUT;
            viewModel.ValidationMessage = viewModel.CanBeViewed ? string.Empty : "Invalid calibration password. Access denied";
        }

        /// <summary>
        /// Switches the test signal on for the chosen phase and, for the software method, reads the
        /// present constant.
        /// </summary>
        private void StartCalibration()
        {
            OptionItem<Phase> phase = viewModel.PhaseList.First(x => x.IsChecked);
            communicationService.Write("cal:pass \"5000\"");
            // Phase coupling is turned off before inst:nsel selects the chosen phase, so the
            // following ihar settings go to that phase; StopCalibration restores "inst:coup all".
            communicationService.Write("inst:coup none");
            communicationService.Write("inst:nsel " + (int)phase.Value);
            communicationService.Write("ihar:freq " + viewModel.Frequency.ToString(CultureInfo.InvariantCulture));
            communicationService.Write("ihar:volt " + viewModel.Level.ToString(CultureInfo.InvariantCulture));
            communicationService.Write("ihar:stat 1");
            controller.MakeOutputRelayOnOff(true, true);
            // Read after the output relay is closed, so the first reading includes the test
            // signal.
            viewModel.MeasuredVoltage = ReadValue("meas:volt:ac?");
            if (IsSoftwareMethod())
            {
                // Kept as the starting constant for comparison; it is 0 when the query fails,
                // since ReadValue returns 0 then.
                viewModel.BeforeCalCofficient = ReadValue("cal:ihar?");
                viewModel.IsCalibrationInProgress = true;
                viewModel.CalibrationValue = viewModel.BeforeCalCofficient;
                viewModel.CalibrationMessage = "Adjust the calibration value until the external meter reads the inter-harmonic level";
            }
            else
            {
                viewModel.IsCalibrationInProgress = true;
                viewModel.CalibrationMessage = "Turn the IEC 413 potentiometer of phase " + phase.Text + " until the external meter reads the inter-harmonic level";
            }
        }

        private void StopCalibration(string message)
        {
            // Cleared first, so CalibrationValue edits made while stopping are no longer written
            // to the source.
            viewModel.IsCalibrationInProgress = false;
            communicationService.Write("ihar:stat 0");
            controller.MakeOutputRelayOnOff(false, true);
            communicationService.Write("inst:coup all");
            controller.NotifyToStatusBar(message);
            viewModel.CalibrationMessage = "Select the method and phase and press Start";
        }

        /// <summary>
        /// Gives 0 both when the read fails and when the answer is not a number, e.g. "230.5"
        /// yields 230.5 and "ERR" yields 0, so a real zero reading looks the same as a failure.
        /// </summary>
        private static double ReadValue(string query)
        {
            double value = 0;
            ReadOperationResult result = communicationService.Read(query);
            if (result.IsOperationSuccessful)
            {
                double.TryParse(result.DeviceValue, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
            }

            return value;
        }
    }
}
