/*
 * Drives a manual output-calibration session for a power source over SCPI text commands, from
 * password entry to restoring the user's output afterwards. Checkbox changes in the view model
 * pick the output mode and calibration parameter, which in turn build the SCPI command strings
 * that later steps send. "Set Output" programs the instrument for the chosen parameter and phase
 * and must run before "Run Calibration", because the run step sends the measurement command that
 * the set-output step builds. The run step waits on the device's operation event register, reads
 * back the coefficient and temperature, then restores the steady-state settings captured at its
 * start; "Abort" cancels this run and switches the output relay off.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using NorveRex.PresentationEntities;
using PowerSeries.Services;
using PowerSeries.Communication.Contracts.Exceptions;
using System.Threading;
using NorveRex.Controller;
using PowerSeries.Common.Enums;
using System.ComponentModel;
using PowerSeries.Core.Mvvm;
using System.Windows;
using PowerSeries.Common;
using NorveRex.Views.Calibration;

namespace NorveRex.Views
{
    /// <summary>
    /// A single controller per process, reached through Instance, that owns the view, its view
    /// model and the command strings shared between the set-output, run and abort handlers.
    /// </summary>
    public class CalMeasurementViewController
    {

        /// <summary>
        /// These are static so that the static constructor can build the view and view model before
        /// Instance is created, and every access through Instance sees that one pair.
        /// </summary>
        private static CalMeasurementControl view;
        private static CalMeasurementViewModel viewModel;
        private static ApplicationController controller;

        /// <summary>
        /// Created anew on each run; the abort handler cancels it and the measurement and poll
        /// loops check it between device reads.
        /// </summary>
        private CancellationTokenSource runTaskCancellationTokenSource;
        private CancellationTokenSource abortTaskCancellationTokenSource;
        /// <summary>
        /// Holds the thread-pool measurement task so that the abort handler can wait for it to end
        /// before sending the abort command.
        /// </summary>
        private Task runTask;

        private static DeviceCommunicationService communicationService;
        /// <summary>
        /// Loaded once from application settings when the type is first used; the password handler
        /// compares the typed input against it with ordinal string equality.
        /// </summary>
        private static readonly string CAL_USER_INPUT = NorveRex.Properties.Settings.Default.CalibrationPassword;

        /// <summary>
        /// Snapshot of the steady-state output taken at the start of a run and written back to the
        /// instrument when the run completes normally.
        /// </summary>
        private double steadyStateVoltA;
        private double steadyStateVoltB;
        private double steadyStateVoltC;
        private string steadyStateWaveformA;
        private string steadyStateWaveformB;
        private string steadyStateWaveformC;
        private double steadyStateFreq;
        private PhaseMode phaseMode;
        private VoltageMode steadyStateVoltMode;
        private OptionItem<VoltageRangeMode> steadyStateVoltageRange;

        /// <summary>
        /// Assigned at the end of the static constructor, once the view model it wires handlers to
        /// exists.
        /// </summary>
        public static readonly CalMeasurementViewController Instance;

        /// <summary>
        /// Rebuilt by SetInstructionToRunCalibration and used there as the middle segment of the
        /// measurement command.
        /// </summary>
        private string scpiTemperatureCommand = string.Empty;
        /// <summary>
        /// The measurement command with no value. A space and a value are appended to write it, and
        /// "?" is appended to read the stored result. For example, AC full-scale voltage gives
        /// "cal:meas:volt:amb:ac".
        /// </summary>
        private string scpiVoltageCommand = string.Empty;
        /// <summary>
        /// The source set-up sent by SetOutput between switching the output relay off and back on.
        /// It stays empty until a calibration parameter has been resolved.
        /// </summary>
        private string scpiCalParameterCommand = string.Empty;

        /// <summary>
        /// Wires the view-model commands and collection change handlers; it dereferences the static
        /// viewModel, so it must only run after the static constructor has created it.
        /// </summary>
        public CalMeasurementViewController()
        {

            // Changing the output mode enables or disables parameters and recalculates the voltage
            // limits.
            viewModel.OutputModes.ItemPropertyChanged += new PropertyChangedEventHandler(OutputModes_ItemPropertyChanged);
            viewModel.SetOutputCommand = new RelayCommand<string>(commandParamter =>
            {
                OnSetOutputCommand(commandParamter);
            });

            viewModel.RunCalibrationCommand = new RelayCommand<string>(commandParamter =>
            {
                OnRunCalibrationCommand(commandParamter);
            });

            viewModel.AbortCommand = new RelayCommand<string>(commandParamter =>
            {
                OnAbortCommand(commandParamter);
            });

            viewModel.ValidatePasswordCommand = new RelayCommand<string>(commandParamter =>
            {
                OnValidatePasswordCommand(commandParamter);
            });

            // Changing the checked parameter rebuilds the instructions or prompts for Set Output,
            // depending on IsStart.
            viewModel.CalibrationParameters.ItemPropertyChanged += new PropertyChangedEventHandler(CalibrationParameters_ItemPropertyChanged);
        }

        /// <summary>
        /// Order matters here: the view model must exist before Instance is constructed, because
        /// the instance constructor attaches handlers to it.
        /// </summary>
        static CalMeasurementViewController()
        {
            view = new CalMeasurementControl();
            viewModel = new CalMeasurementViewModel();
            view.DataContext = viewModel;
            // Both services come from the shared Unity container by name; the "as" casts leave the
            // fields null if resolution yields another type.
            controller = DeviceContext.Instance.UnityContainer.Resolve(typeof(ApplicationController), "ApplicationController") as ApplicationController;
            communicationService = DeviceContext.Instance.UnityContainer.Resolve(typeof(DeviceCommunicationService), "DeviceCommunicationService") as DeviceCommunicationService;
            Instance = new CalMeasurementViewController();

        }

        /// <summary>
        /// Resets the screen to its locked state, so the password must be entered again each time
        /// the view is initialised.
        /// </summary>
        public void Initialize()
        {
            viewModel.CalibrationInput = string.Empty;
            viewModel.ValidationMessage = string.Empty;
            viewModel.CanBeViewed = false;
            viewModel.CalibrationMessage = "Select Range and Parameter and press Calibration Button";

            // Recomputes the voltage bounds from the current configuration, as the limits may have
            // changed since the last visit.
            setVoltageLimits();
        }

        /// <summary>
        /// Only IsChecked changes matter. Once an output has been set (IsStart true), choosing
        /// another parameter rebuilds the command strings and the prompt at once. Otherwise the
        /// user is told to set the output first.
        /// </summary>
        private void CalibrationParameters_ItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsChecked")
            {
                if (viewModel.IsStart)
                {
                    SetInstructionToRunCalibration();
                }
                else
                {
                    viewModel.CalibrationMessage = "Select Parameter and press Set Output Button";
                }
            }
        }

        /// <summary>
        /// Shows the calibration panel only on an exact match with the stored password; any
        /// mismatch hides it again and shows the denial message.
        /// </summary>
        private void OnValidatePasswordCommand(string commandParamter)
        {
            if (viewModel.CalibrationInput == CAL_USER_INPUT)
            {
                viewModel.CanBeViewed = true;
                viewModel.ValidationMessage = string.Empty;
            }
            else
            {
                viewModel.CanBeViewed = false;
                viewModel.ValidationMessage = "Invalid calibration password. Access denied";
            }
        }

        /// <summary>
        ///  keep steady stage values before Output Calibration Measurement.
        /// </summary>
        private void SaveSteadyStateSettings()
        {
            // Reads all three phases regardless of phase mode; ReturnToSteadyStateSettings then
            // decides which of them to write back.
            this.phaseMode = DeviceContext.Instance.SteadyState.PhaseMode.Value;
            this.steadyStateVoltMode = DeviceContext.Instance.SteadyState.VoltageMode.Value;
            this.steadyStateVoltA = DeviceContext.Instance.SteadyState.Phases[0].Voltage;
            this.steadyStateVoltB = DeviceContext.Instance.SteadyState.Phases[1].Voltage;
            this.steadyStateVoltC = DeviceContext.Instance.SteadyState.Phases[2].Voltage;
            this.steadyStateWaveformA = DeviceContext.Instance.SteadyState.Phases[0].WaveformName;
            this.steadyStateWaveformB = DeviceContext.Instance.SteadyState.Phases[1].WaveformName;
            this.steadyStateWaveformC = DeviceContext.Instance.SteadyState.Phases[2].WaveformName;
            this.steadyStateFreq = DeviceContext.Instance.SteadyState.Frequency.CurrentValue; 
            this.steadyStateVoltageRange = DeviceContext.Instance.SteadyState.VoltageRangeMode;
        }
        /// <summary>
        /// Cancels the run, waits for the measurement task to finish, and only then sends "abort"
        /// and opens the relay. A normally completed run restores the steady state, but an aborted
        /// one leaves the output off.
        /// </summary>
        private async void OnAbortCommand(string commandParamter)
        {
            //Cancel the running measurement task.
            runTaskCancellationTokenSource.Cancel();

            abortTaskCancellationTokenSource = new CancellationTokenSource();
            // WhenAny returns once runTask ends and does not rethrow its exception, so a cancelled
            // run does not stop the abort sequence.
            await Task.WhenAny(runTask);

            //Send Abort command.

            communicationService.Write("abort");
            // The relay is opened after the abort command so that no calibration level remains on
            // the terminals.
            controller.MakeOutputRelayOnOff(false, true);
            controller.NotifyToStatusBar("Calibration Measurement aborted");
            viewModel.CalibrationMessage = "Select Parameter and press Set Output Button";
            viewModel.IsRunning = false;

        }

        /// <summary>
        /// Marks the device busy on the UI thread, runs the measurement on the thread pool and
        /// clears the busy flag when it finishes. Send priority makes the Invoke run ahead of other
        /// queued UI work.
        /// </summary>
        private async void OnRunCalibrationCommand(string commandParamter)
        {
            //disable other ioperation from GUI 
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                DeviceContext.Instance.IsDeviceBusy = true;
                controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy");
            }), System.Windows.Threading.DispatcherPriority.Send);

            //Run cal output measurements
            runTaskCancellationTokenSource = new CancellationTokenSource();
            runTaskCancellationTokenSource.Token.ThrowIfCancellationRequested();
            try
            {
                // Runs off the UI thread because the measurement blocks while it polls the device
                // for the trigger.
                runTask = Task.Run(() => MeasureCalibrationOutput());
                await runTask;
            }
            catch (TaskCanceledException ep)
            {
                //enable other operation from GUI 
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    DeviceContext.Instance.IsDeviceBusy = false;
                    controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy");
                }), System.Windows.Threading.DispatcherPriority.Send);
            }
            // Clears the busy flag after the task has ended, whether or not the catch above ran.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                DeviceContext.Instance.IsDeviceBusy = false;
                controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy");
            }), System.Windows.Threading.DispatcherPriority.Send);
        }

        /// <summary>
        /// Runs SetOutput on the thread pool so that its sequence of blocking device writes and
        /// reads does not freeze the UI.
        /// </summary>
        private async void OnSetOutputCommand(string commandParamter)
        {
            await Task.Run((Action)(() =>
            {
                SetOutput();
            }));
        }

        /// <summary>
        /// Fires for both the item being unchecked and the one being checked. Only the newly
        /// checked item changes labels and parameters, but the voltage limits are recalculated on
        /// every IsChecked change.
        /// </summary>
        private void OutputModes_ItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsChecked")
            {
                var output = sender as OptionItem<VoltageMode>;
                // In DC mode every calibration parameter, including both DC offsets, becomes
                // selectable again.
                if (output.Value == VoltageMode.Dc && output.IsChecked)
                {
                    viewModel.Voltage.Name = "Vdc";
                    viewModel.Current.Name = "Adc";

                    viewModel.CalibrationParameters.ToList().ForEach(x => 
                    {
                        if (!x.IsEnabled)
                            x.IsEnabled = true;
                        
                    });
                }
                else if (output.Value == VoltageMode.Ac && output.IsChecked)
                {
                    viewModel.Voltage.Name = "Vac";
                    viewModel.Current.Name = "Aac";


                    // In AC mode both DC-offset parameters are disabled and unchecked, so that a
                    // DC-only step cannot stay selected.
                    var calMode1 = viewModel.CalibrationParameters.FirstOrDefault(x => x.Value == CalibrationParameter.VoltDcOffset);
                    var calMode2 = viewModel.CalibrationParameters.FirstOrDefault(x => x.Value == CalibrationParameter.CurrentDcOffset);
                    calMode1.IsEnabled = false;
                    calMode1.IsChecked = false;
                    calMode2.IsEnabled = false;
                    calMode2.IsChecked = false;

                }
                setVoltageLimits();
            }
        }

        /// <summary>
        /// Index 1 of OutputModes chooses the bounds. When it is checked, both the minimum and the
        /// maximum come from the high-range entry of the AC user limits. Otherwise the minimum is 0
        /// and only the maximum comes from that entry.
        /// </summary>
        public void setVoltageLimits()
        {
            var config = controller.ViewModels.FirstOrDefault(x => x is ConfigurationViewModel) as ConfigurationViewModel;

            if (viewModel.OutputModes[1].IsChecked)
            {
                viewModel.CalMinVoltage = config.AcVoltageUserLimits.FirstOrDefault(x => x.RangeMode == RangeMode.High).Min;
                viewModel.CalMaxVoltage = config.AcVoltageUserLimits.FirstOrDefault(x => x.RangeMode == RangeMode.High).Max;
            }
            else
            {
                viewModel.CalMinVoltage = 0;
                viewModel.CalMaxVoltage = config.AcVoltageUserLimits.FirstOrDefault(x => x.RangeMode == RangeMode.High).Max;

            }
        }

        public CalMeasurementViewModel ViewModel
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

        public CalMeasurementControl View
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

        /// <summary>
        /// Returns the class name, "CalMeasurementViewController".
        /// </summary>
        public string Name
        {
            get
            {
                return typeof(CalMeasurementViewController).Name;
            }
        }

        public string ViewName
        {
            get
            {
                return "Output Calibration";
            }
        }

        /// <summary>
        /// Runs on a worker thread and uses the Dispatcher for the running flag and messages. It
        /// needs scpiVoltageCommand as built for the checked parameter by SetOutput or a later
        /// parameter change. It restores the steady state only on the success path.
        /// </summary>
        private void MeasureCalibrationOutput()
        {
            try
            {
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    viewModel.IsRunning = true;
                    viewModel.MessageText = "Please wait..";
                }));

                //keep steady stage values for later retrival
                SaveSteadyStateSettings();

                //wait for trigger
                string scpiCommand = string.Empty;
                ReadOperationResult readResult;

                // Reads the SCPI operation event register once before writing the reference value;
                // reading an SCPI event register clears it, so the poll below responds to events
                // raised after the write.
                scpiCommand = "stat:oper:even?";
                readResult = communicationService.Read(scpiCommand);

                runTaskCancellationTokenSource.Token.ThrowIfCancellationRequested();


                // The checked parameter decides which user entry is sent as the reference value.
                var currentCalParamter = viewModel.CalibrationParameters.FirstOrDefault(x => x.IsChecked);

                // Both current parameters send the entered current and every other parameter sends
                // the entered voltage. The value is formatted with the invariant culture so the
                // decimal point is always "." — for example, 16.9 gives "cal:meas:volt:amb:dc
                // 16.9".
                if (currentCalParamter.Value == CalibrationParameter.CurrentDcOffset || currentCalParamter.Value == CalibrationParameter.CurrentFullScale)
                {
                    communicationService.Write(scpiVoltageCommand +" "+ Convert.ToString(viewModel.Current.Value, System.Globalization.CultureInfo.InvariantCulture));
                }
                else
                {
                    communicationService.Write(scpiVoltageCommand + " " + Convert.ToString(viewModel.Voltage.Value, System.Globalization.CultureInfo.InvariantCulture));
                }

                // Blocks until the device reports "1" in the event register or the run is
                // cancelled.
                WaitForPollStatus(runTaskCancellationTokenSource.Token);

                readResult = communicationService.Read(scpiVoltageCommand + "?");
                // The reply is parsed only if the read succeeded, returned text and does not
                // contain "No Error". With two or more comma-separated fields, such as
                // "1.0023,25.4", the first is the coefficient and the second the temperature; a
                // single field is the coefficient alone.
                if (readResult.IsOperationSuccessful && !string.IsNullOrEmpty(readResult.DeviceValue) && !readResult.DeviceValue.Contains("No Error"))
                {
                    var result = readResult.DeviceValue.Split(',');
                    if (result.Count() > 1)
                    {
                        viewModel.CalCofficient = double.Parse(result[0], System.Globalization.CultureInfo.InvariantCulture);
                        viewModel.CalTemperature = double.Parse(result[1], System.Globalization.CultureInfo.InvariantCulture);
                    }
                    else
                     viewModel.CalCofficient = double.Parse(readResult.DeviceValue, System.Globalization.CultureInfo.InvariantCulture);
                }

                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    viewModel.IsRunning = false;
                    viewModel.IsStart = false;
                    viewModel.CalibrationMessage = string.Empty;
                }));
                // Runs only when the measurement was not cancelled; on abort, OnAbortCommand
                // handles the output.
                ReturnToSteadyStateSettings();
            }
            catch (OperationCanceledException ex)
            {
                // Cancellation, raised by the checks in this method or in WaitForPollStatus, ends
                // the run here without restoring the steady state.
                viewModel.IsRunning = false;
                controller.NotifyToStatusBar("Calibration Measurement Aborted");
            }

        }

        /// <summary>
        /// Prepares the device for the chosen parameter. It reads the ambient temperature, builds
        /// the command strings, selects the checked phase and programs the source with the relay
        /// open. It then closes the relay, reads the currently stored value and sets IsStart so the
        /// run step is offered.
        /// </summary>
        private void SetOutput()
        {
            string scpiCommand = string.Empty;

            // Resets the measurement command to its base; SetInstructionToRunCalibration below
            // adds the mode suffix.
            scpiVoltageCommand = "cal:meas:volt";
            scpiCommand = "syst:temp?";
            ReadOperationResult readResult = communicationService.Read(scpiCommand);
            if (readResult.IsOperationSuccessful && !string.IsNullOrEmpty(readResult.DeviceValue) && !readResult.DeviceValue.Contains("No Error"))
            {
                viewModel.CalTemperature = double.Parse(readResult.DeviceValue, System.Globalization.CultureInfo.InvariantCulture);
            }


            // The checked phase picks the channel sent to "inst:nsel" below, using the integer
            // value of its enum.
            var phase = viewModel.PhaseList.FirstOrDefault(x => x.IsChecked);


            // Must come before the writes below, because it sets scpiCalParameterCommand and
            // scpiVoltageCommand for the checked output mode and parameter.
            SetInstructionToRunCalibration();

            // Uncouples the phases so that the following settings affect only the selected
            // channel.
            communicationService.Write("inst:coup none");
            communicationService.Write("inst:nsel " + (int)phase.Value);
            // The relay is opened while the source settings change and closed only after they have
            // been sent.
            controller.MakeOutputRelayOnOff(false, true);
            communicationService.Write(scpiCalParameterCommand);
            controller.MakeOutputRelayOnOff(true, true);
            communicationService.Write("cal:pass \"5000\"");

            // Reads back the value stored for this measurement command, parsed the same way as
            // after a run, so the screen shows it before the user enters a reference.
            readResult = communicationService.Read(scpiVoltageCommand + "?");
            if (readResult.IsOperationSuccessful && !string.IsNullOrEmpty(readResult.DeviceValue) && !readResult.DeviceValue.Contains("No Error"))
            {
                var result = readResult.DeviceValue.Split(',');
                if (result.Count() > 1)
                {
                    viewModel.CalCofficient = double.Parse(result[0], System.Globalization.CultureInfo.InvariantCulture);
                    viewModel.CalTemperature = double.Parse(result[1], System.Globalization.CultureInfo.InvariantCulture);
                }
                else
                    viewModel.CalCofficient = double.Parse(readResult.DeviceValue, System.Globalization.CultureInfo.InvariantCulture);
            }

            // Enables the run step and makes later parameter changes rebuild the instructions at
            // once.
            viewModel.IsStart = true;
        }

        /// <summary>
        /// Maps the checked output mode and parameter to the measurement command suffix, the source
        /// set-up string, the prompt and a default reference value. For example, DC full-scale
        /// voltage gives "cal:meas:volt:amb:dc" and programs 320 V on the model that
        /// bIsSeriesIIiXController reports, 240 V otherwise. A combination with no branch, such as
        /// AC with a DC-offset parameter, leaves scpiCalParameterCommand as it was.
        /// </summary>
        private void SetInstructionToRunCalibration()
        {
            var outmode = viewModel.OutputModes.FirstOrDefault(x => x.IsChecked);
            var calParameter = viewModel.CalibrationParameters.FirstOrDefault(x => x.IsChecked);


            // Both strings are rebuilt on every call so the suffixes below are never appended
            // twice.
            scpiTemperatureCommand = "amb";
            scpiVoltageCommand = "cal:meas:volt";

            // In AC mode the ":ac" suffix is added before the parameter is checked, so it applies
            // to every AC parameter.
            if (outmode.Value == VoltageMode.Ac)
            {
                scpiVoltageCommand = scpiVoltageCommand + ":" + scpiTemperatureCommand + ":ac";
                if (calParameter.Value == CalibrationParameter.VoltFullScale)
                {
                    scpiCalParameterCommand = "source:mode ac;volt:rang max;:volt 240.0;:freq 60";
                    viewModel.CalibrationMessage = "Enter reference voltage AC reading";

                    viewModel.Voltage.Value = 240.0;
                }
                else if (calParameter.Value == CalibrationParameter.CurrentFullScale)
                {
                    scpiCalParameterCommand = "source:mode ac;volt:rang min;:volt 156.0;:freq 60";
                    viewModel.CalibrationMessage = "Apply 1.2 Ohm (MX-45, MX-15) or 1.8 Ohm (MX-30) load. Enter AC current reading";
                    // The default AC current reference is half the hardware current limit; a 40 A
                    // limit, for example, gives 20.
                    viewModel.Current.Value = DeviceContext.Instance.HardwareLimit.Current.Max / 2;
                }
            }
            else
            {
                if (calParameter.Value == CalibrationParameter.VoltFullScale)
                {
                    scpiVoltageCommand = scpiVoltageCommand + ":" + scpiTemperatureCommand + ":dc";
                    // This check picks the full-scale DC level: 320 V on a true result, 240 V
                    // otherwise.
                    if (controller.bIsSeriesIIiXController())
                    {
                        scpiCalParameterCommand = "source:mode dc;volt:rang max;:volt:dc 320.0;:freq 60";
                        viewModel.Voltage.Value = 320;
                    }
                    else
                    {
                        scpiCalParameterCommand = "source:mode dc;volt:rang max;:volt:dc 240.0;:freq 60";
                        viewModel.Voltage.Value = 240;
                    }
                    viewModel.CalibrationMessage = "Enter reference voltage DC reading";
                }
                else if (calParameter.Value == CalibrationParameter.CurrentFullScale)
                {
                    scpiVoltageCommand = scpiVoltageCommand + ":" + scpiTemperatureCommand + ":dc";
                    scpiCalParameterCommand = "source:mode dc;volt:rang min;:volt:dc 156.0";
                    viewModel.CalibrationMessage = "Apply 8 Ohm (5001iX) or 13.5 Ohm (3001iX) load. Enter DC reading";
                    viewModel.Current.Value = 16.9;
                }
                else if (calParameter.Value == CalibrationParameter.VoltDcOffset)
                {
                    scpiVoltageCommand = scpiVoltageCommand + ":" + scpiTemperatureCommand + ":dc:zero";
                    // The zero-offset step programs 2 V DC on the low range. The mode string here
                    // is "dc".
                    scpiCalParameterCommand = "source:mode dc;volt:rang min;:volt:dc 2.0";
                    viewModel.Voltage.Value = 2;
                    viewModel.CalibrationMessage = "Enter zero value";
                }
                else if (calParameter.Value == CalibrationParameter.CurrentDcOffset)
                {
                    // The current offset shares the ":dc:zero" command with the voltage offset but
                    // programs 135 V on the high range; the reference sent is the entered current.
                    scpiVoltageCommand = scpiVoltageCommand + ":" + scpiTemperatureCommand + ":dc:zero";
                    scpiCalParameterCommand = "source:mode dc;volt:rang max;:volt:dc 135.0";
                    viewModel.CalibrationMessage = "Apply 80 Ohm load. Enter DC reading.";
                    viewModel.Current.Value = 2;
                }
            }
        }

        /// <summary>
        /// Polls the operation event register with no delay between reads. It stops once the reply
        /// is "1" or cancellation is requested. A failed read keeps the previous value, so if the
        /// very first read fails, the initial "1" ends the loop at once. Cancellation detected at
        /// the top of the loop throws OperationCanceledException; the while test only ends the
        /// loop.
        /// </summary>
        private void WaitForPollStatus(CancellationToken token)
        {
            var isTriggerReceived = "1";
            do
            {
                runTaskCancellationTokenSource.Token.ThrowIfCancellationRequested();
                var delResult = communicationService.Read("stat:oper:even?");
                // Only successful reads update the value compared against "1"; any other reply,
                // such as "0", keeps the loop running.
                if (delResult.IsOperationSuccessful)
                    isTriggerReceived = delResult.DeviceValue;
            }
            while (isTriggerReceived.ToLowerInvariant() != "1" && !token.IsCancellationRequested);
        }
        /// <summary>
        /// Writes the saved steady state back phase by phase while the phases are uncoupled, then
        /// couples them again. Phase 1 is always restored. PolyPhase also restores phase 3,
        /// ThreePhaseWidth180 restores phases 2 and 3, and any other phase mode restores phase 1
        /// only.
        /// </summary>
        private void ReturnToSteadyStateSettings()
        {
            // Uncoupled, each "inst:nsel n" write changes only that channel.
            communicationService.Write("inst:coup none");
            //setting phase A
            if (steadyStateVoltMode == VoltageMode.Dc)
            {
                communicationService.Write("inst:nsel 1;:volt:dc " + steadyStateVoltA.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
            else
            {
                communicationService.Write("inst:nsel 1;:volt:ac " + steadyStateVoltA.ToString(System.Globalization.CultureInfo.InvariantCulture) + ";:func " + steadyStateWaveformA);
            }
            // setting phase C
            if (phaseMode == PhaseMode.PolyPhase)
            {
                // In AC mode the saved waveform is restored with ":func" along with the voltage;
                // the DC form sends the voltage only.
                if (steadyStateVoltMode == VoltageMode.Dc)
                {
                    communicationService.Write("inst:nsel 3;:volt:dc " + steadyStateVoltC.ToString(System.Globalization.CultureInfo.InvariantCulture));
                }
                else
                {
                    communicationService.Write("inst:nsel 3;:volt:ac " + steadyStateVoltC.ToString(System.Globalization.CultureInfo.InvariantCulture) + ";:func " + steadyStateWaveformC);
                }
            }
            // setting phase B and C
            else if (phaseMode == PhaseMode.ThreePhaseWidth180)
            {
                // This mode restores both remaining phases, each in the saved voltage mode.
                if (steadyStateVoltMode == VoltageMode.Dc)
                {
                    communicationService.Write("inst:nsel 2;:volt:dc " + steadyStateVoltB.ToString(System.Globalization.CultureInfo.InvariantCulture));
                }
                else
                {
                    communicationService.Write("inst:nsel 2;:volt:ac " + steadyStateVoltB.ToString(System.Globalization.CultureInfo.InvariantCulture) + ";:func " + steadyStateWaveformB);
                }


                if (steadyStateVoltMode == VoltageMode.Dc)
                {
                    communicationService.Write("inst:nsel 3;:volt:dc " + steadyStateVoltC.ToString(System.Globalization.CultureInfo.InvariantCulture));
                }
                else
                {
                    communicationService.Write("inst:nsel 3;:volt:ac " + steadyStateVoltC.ToString(System.Globalization.CultureInfo.InvariantCulture) + ";:func " + steadyStateWaveformC);
                }
            }
            // The saved frequency is written back only for non-DC modes.
            if (steadyStateVoltMode != VoltageMode.Dc)
            {
                communicationService.Write("freq " + steadyStateFreq.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
            // Coupling is restored last, after every per-phase value has been written.
            communicationService.Write("inst:coup all");
        }
    }
}
