/*
 * Runs an output calibration screen for a multi-phase source. One shared controller wires the
 * view-model commands, builds a pair of SCPI commands for the chosen voltage range and calibration
 * parameter, and talks to the device through the communication service. A run saves the current
 * steady-state settings, drives one phase uncoupled with the set-up command, turns the output
 * relay on, and loads the device's current adjustment value into the view model. Later edits to
 * that value are written straight back with the adjust command. Finishing sends a reset and
 * replays the saved settings; aborting cancels the run, waits for it to stop, then switches the
 * relay off.
 */
namespace NorveRex.Views
{
    using Unity;
    using PowerSeries.Communication.Contracts.Exceptions;
    using PowerSeries.Core.Mvvm;
    using PowerSeries.Services;
    using NorveRex.Controller;
    using NorveRex.PresentationEntities;
    using System;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Threading;
    using System.ComponentModel;
    using System.Globalization;
    using PowerSeries.Common.Enums;

    public class CalibrationOutputViewController
    {
        /// <summary>
        /// View, view model, controller and service are static and built once by the static
        /// constructor, so every instance of this class shares them.
        /// </summary>
        private static CalOutputControl view;
        /// <summary>
        /// Replaced on each run. CalibrateOutput checks its token between device writes, so
        /// cancelling stops the sequence at the next check rather than mid-write.
        /// </summary>
        private CancellationTokenSource runTaskCancellationTokenSource;
        private CancellationTokenSource abortTaskCancellationTokenSource;
        /// <summary>
        /// The running measurement task. OnAbortCommand waits on it with Task.WhenAny, which
        /// finishes without rethrowing when the task ends faulted or cancelled.
        /// </summary>
        private Task runTask;

        private static CalibrationOutputViewModel viewModel;
        private static ApplicationController controller;

        /// <summary>
        /// The communication service.
        /// </summary>
        private static DeviceCommunicationService communicationService;
        /// <summary>
        /// Read from application settings once, when the type is first loaded.
        /// OnValidatePasswordCommand compares input to it with exact, case-sensitive string
        /// equality.
        /// </summary>
        private static readonly string CAL_USER_INPUT = NorveRex.Properties.Settings.Default.CalibrationPassword;

        /// <summary>
        /// SaveSteadyStateSettings fills these snapshot fields at run start, and
        /// ReturnToSteadyStateSettings replays them. Index 0, 1 and 2 of the phase list become
        /// instruments 1, 2 and 3.
        /// </summary>
        double steadyStateVoltA;
        double steadyStateVoltB;
        double steadyStateVoltC;

        string steadyStateWaveformA;
        string steadyStateWaveformB;
        string steadyStateWaveformC;

        double steadyStateFreq;
        PhaseMode phaseMode;
        VoltageMode steadyStateVoltMode;
        OptionItem<VoltageRangeMode> steadyStateVoltageRange;

        /// <summary>
        /// Root of the adjust command, set by BuildCalibrationScpicommand. A "?" is appended to
        /// query it, and a space plus a number to set it, for example "CAL:VOLT:DC:LRAN 1500".
        /// </summary>
        string scpiAdjustCommand = string.Empty;
        /// <summary>
        /// Set-up command sent once per run before the relay is closed. It selects the source mode,
        /// range, level and, for AC, the frequency.
        /// </summary>
        string scpiCalParameterCommand = string.Empty;
        /// <summary>
        /// Order matters: the view model must exist and the controller must be resolved before
        /// Instance is created. The instance constructor writes commands into viewModel and calls
        /// voltageModes_Selected, which reads controller.ViewModels.
        /// </summary>
        static CalibrationOutputViewController()
        {
            view = new CalOutputControl();
            viewModel = new CalibrationOutputViewModel();
            view.DataContext = viewModel;

            controller = DeviceContext.Instance.UnityContainer.Resolve(typeof(ApplicationController), "ApplicationController") as ApplicationController;
            communicationService = DeviceContext.Instance.UnityContainer.Resolve(typeof(DeviceCommunicationService), "DeviceCommunicationService") as DeviceCommunicationService;
            Instance = new CalibrationOutputViewController();
        }
        /// <summary>
        /// Points the four shared commands at this instance and subscribes to item and adjustment
        /// changes on the shared view model. Each extra instance therefore replaces the commands
        /// and adds another set of handlers.
        /// </summary>
        public CalibrationOutputViewController()
        {
            viewModel.RunCalibrationCommand = new RelayCommand<string>((commandParamter) => this.OnRunCalibrationCommand(commandParamter));
            viewModel.AbortCommand = new RelayCommand<string>((commandParamter) => this.OnAbortCommand(commandParamter));
            viewModel.ValidatePasswordCommand = new RelayCommand<string>((commandParamter) => this.OnValidatePasswordCommand(commandParamter));
            viewModel.CalibrationDoneCommand = new RelayCommand<string>((commandParamter) => this.OnCalibrationDoneCommand(commandParamter));
            // voltageModes_Selected only checks the message for null, so the voltage mode put in
            // it does not affect what is copied.
            voltageModes_Selected(new SteadyStateVoltageModeMessage() { VoltageMode = DeviceContext.Instance.SteadyState.VoltageMode });

            viewModel.CalibrationParameters.ItemPropertyChanged += CalibrationParameters_ItemPropertyChanged;
            viewModel.AdjustMent.PropertyChanged += AdjustMent_PropertyChanged;
        }

        public static readonly CalibrationOutputViewController Instance;

        /// <summary>
        /// Resets the password gate: clears the typed input and message and hides the calibration
        /// panel until OnValidatePasswordCommand succeeds again.
        /// </summary>
        public void Initialize()
        {
            viewModel.CalibrationInput = string.Empty;
            viewModel.ValidationMessage = string.Empty;
            viewModel.CanBeViewed = false;
            viewModel.CalibrationMessage = "Select Range and Parameter and press Calibration Button";
        }

        /// <summary>
        /// Runs on a thread-pool thread. "*rst" is written before ReturnToSteadyStateSettings, so
        /// the reset cannot overwrite the settings replayed afterwards.
        /// </summary>
        private async void OnCalibrationDoneCommand(string commandParamter)
        {
            await Task.Run(() =>
            {
                viewModel.IsCalibrationInProgress = false;
                communicationService.Write("*rst");
                communicationService.Read(this.scpiAdjustCommand + "?");

                this.ReturnToSteadyStateSettings();
                viewModel.CalibrationMessage = "Select Range and Parameter and press Calibration Button";

            });
        }

        #region Events
        /// <summary>
        /// Copies the Low120 and High240 labels from the steady-state screen's ranges into this
        /// screen's ranges. BuildCalibrationScpicommand sends these labels as VOLT:RANG arguments
        /// and parses the Low120 label as a number. If the steady-state view model or either range
        /// is missing, a null lookup throws here.
        /// </summary>
        private void voltageModes_Selected(SteadyStateVoltageModeMessage message)
        {
            if (message != null)
            {
                var steadyStateViewModel = controller.ViewModels.FirstOrDefault(x => x is SteadyStateControlViewModel) as SteadyStateControlViewModel;
                var selectedSSSurgeVoltRange = steadyStateViewModel.VoltageRanges.FirstOrDefault(x => x.Value == VoltageRangeMode.Low120);
                var selectedSSHChopVoltRange = steadyStateViewModel.VoltageRanges.FirstOrDefault(x => x.Value == VoltageRangeMode.High240);

                viewModel.VoltageRanges.FirstOrDefault(x => x.Value == VoltageRangeMode.High240).Text = selectedSSHChopVoltRange.Text;
                viewModel.VoltageRanges.FirstOrDefault(x => x.Value == VoltageRangeMode.Low120).Text = selectedSSSurgeVoltRange.Text;
            }
        }

        /// <summary>
        /// Fires whenever CurrentValue changes, including when CalibrateOutput loads the value read
        /// from the device. The command is rebuilt first so the adjust root matches the checked
        /// range and parameter. For phase calibration the value is divided by 10: a slider value of
        /// 125 becomes "CAL:PHASE 12.5". Invariant culture keeps the decimal point a dot.
        /// </summary>
        private void AdjustMent_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "CurrentValue")
            {
                // Needs a checked calibration parameter; with none checked, phase is null and the
                // next test throws.
                var phase = viewModel.CalibrationParameters.FirstOrDefault(x => x.IsChecked);
                double currentValue = viewModel.AdjustMent.CurrentValue;

                if (phase.Value == CalibrationOutputParameter.PhaseCalibration)
                {
                    currentValue = viewModel.AdjustMent.CurrentValue / 10;
                }

                BuildCalibrationScpicommand();
                communicationService.Write(this.scpiAdjustCommand +" "+ currentValue.ToString(CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Reacts only when an item becomes checked; unchecking runs neither branch. Checking phase
        /// calibration sets a ±360 range and a 50 Hz sync signal. Any other parameter sets -32767
        /// to 32768. During a run the commands are rebuilt so the next adjustment goes to the new
        /// parameter; otherwise the prompt is reset.
        /// </summary>
        private void CalibrationParameters_ItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {

            if (e.PropertyName == "IsChecked")
            {
                var checkedItem = sender as OptionItem<CalibrationOutputParameter>;
                if (checkedItem.Value == CalibrationOutputParameter.PhaseCalibration && checkedItem.IsChecked)
                {
                    viewModel.IsPhageEnganged = true;

                    viewModel.AdjustMent.Max = 360;
                    viewModel.AdjustMent.Min = -360;

                    // High240 gives a sync voltage of 240, and any other checked range gives 120.
                    // BuildCalibrationScpicommand then picks the range label from this voltage.
                    var voltrange = viewModel.VoltageRanges.FirstOrDefault(x => x.IsChecked);

                    if (voltrange.Value == VoltageRangeMode.High240)
                    {
                        viewModel.SyncVoltage = 240;
                    }
                    else
                    {
                        viewModel.SyncVoltage = 120;
                    }

                    viewModel.SyncFrequency = 50;
                    if (viewModel.IsCalibrationInProgress)
                    {
                        BuildCalibrationScpicommand();
                    }
                    else
                    {
                        viewModel.CalibrationMessage = "Select Range and Parameter and press Calibration Button";
                    }
                }
                else
                {
                    if (checkedItem.IsChecked)
                    {
                        viewModel.IsPhageEnganged = false;
                        viewModel.AdjustMent.Max = 32768;
                        viewModel.AdjustMent.Min = -32767;
                        if (viewModel.IsCalibrationInProgress)
                        {
                            BuildCalibrationScpicommand();
                        }
                        else
                        {
                            viewModel.CalibrationMessage = "Select Range and Parameter and press Calibration Button";
                        }
                    }
                }

            }
        }

        private void OnValidatePasswordCommand(string commandParamter)
        {
            // Grants access only on an exact match. Any other input, including empty input when
            // the setting is not empty, hides the panel and shows the denial message.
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
        /// Called at the start of each run, before any calibration write, so the restore replays
        /// the settings the user had. A new run overwrites the previous snapshot.
        /// </summary>
        private void SaveSteadyStateSettings()
        {
            // Reading .Value assumes the steady-state phase and voltage modes are already set.
            phaseMode = DeviceContext.Instance.SteadyState.PhaseMode.Value;
            steadyStateVoltMode = DeviceContext.Instance.SteadyState.VoltageMode.Value;

            steadyStateVoltA = DeviceContext.Instance.SteadyState.Phases[0].Voltage;
            steadyStateVoltB = DeviceContext.Instance.SteadyState.Phases[1].Voltage;
            steadyStateVoltC = DeviceContext.Instance.SteadyState.Phases[2].Voltage;

            steadyStateWaveformA = DeviceContext.Instance.SteadyState.Phases[0].WaveformName;
            steadyStateWaveformB = DeviceContext.Instance.SteadyState.Phases[1].WaveformName;
            steadyStateWaveformC = DeviceContext.Instance.SteadyState.Phases[2].WaveformName;

            steadyStateFreq = DeviceContext.Instance.SteadyState.Frequency.CurrentValue;

            steadyStateVoltageRange = DeviceContext.Instance.SteadyState.VoltageRangeMode;
        }

        /// <summary>
        /// Cancels first, then waits for the run task to end, and only then writes "abort" and
        /// opens the relay. This keeps the abort commands from interleaving with the run's own
        /// writes.
        /// </summary>
        private async void OnAbortCommand(string commandParamter)
        {
            this.runTaskCancellationTokenSource.Cancel();
            this.abortTaskCancellationTokenSource = new CancellationTokenSource();
            await Task.WhenAny(this.runTask);
            communicationService.Write("abort");
            controller.MakeOutputRelayOnOff(false, true);
            controller.NotifyToStatusBar("Output Calibration aborted");
            viewModel.IsRunning = false;
            viewModel.IsCalibrationInProgress = false;
        }

        /// <summary>
        /// Marks the device busy on the UI thread. Invoke with Send priority blocks until that is
        /// done, so the steady-state screen is locked before the measurement starts.
        /// </summary>
        private async void OnRunCalibrationCommand(string commandParamter)
        {
            Application.Current.Dispatcher.Invoke(() =>
                    {
                        DeviceContext.Instance.IsDeviceBusy = true;
                        controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy");
                    },
                    DispatcherPriority.Send);

            this.runTaskCancellationTokenSource = new CancellationTokenSource();
            this.runTaskCancellationTokenSource.Token.ThrowIfCancellationRequested();
            try
            {
                viewModel.IsCalibrationInProgress = true;
                // Because the token is also passed to Task.Run, a cancel before the task starts
                // makes the await throw TaskCanceledException. Cancels inside
                // MeasureCalibrationOutput are caught there, so the task still completes normally.
                this.runTask = Task.Run(() => this.MeasureCalibrationOutput(), this.runTaskCancellationTokenSource.Token);
                await this.runTask;
            }
            catch (TaskCanceledException)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    DeviceContext.Instance.IsDeviceBusy = false;
                    controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy");
                },
                    DispatcherPriority.Send);
            }
            // Clears the busy flag after both normal completion and a caught cancel. In the cancel
            // case the flag has already been cleared once by the catch block.
            Application.Current.Dispatcher.Invoke(() =>
            {
                DeviceContext.Instance.IsDeviceBusy = false;
                controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy");
            },
                DispatcherPriority.Send);
        }
        #endregion Events

        public CalibrationOutputViewModel ViewModel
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

        public CalOutputControl View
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
        /// Returns the class name, "CalibrationOutputViewController".
        /// </summary>
        public string Name
        {
            get
            {
                return typeof(CalibrationOutputViewController).Name;
            }
        }
        public string ViewName
        {
            get
            {
                return "Output Calibration";
            }
        }
        #region Methods

        /// <summary>
        /// Saving comes first so the snapshot is complete before any calibration command changes
        /// the outputs. TaskCanceledException derives from OperationCanceledException, so every
        /// token check in CalibrateOutput ends up in this catch.
        /// </summary>
        private void MeasureCalibrationOutput()
        {
            try
            {
                this.SaveSteadyStateSettings();
                CalibrateOutput();
            }
            catch (OperationCanceledException)
            {
                // This exception will suppressed

                viewModel.IsRunning = false;
                controller.NotifyToStatusBar("Output Calibration aborted");
                viewModel.CalibrationMessage = "Select Range and Parameter and press Calibration Button";
            }
        }

        /// <summary>
        /// Order on the device: uncouple the phases, select the checked phase, open the relay, send
        /// the set-up command, close the relay, then read the present adjustment. A cancel check
        /// sits before each stage, so an abort leaves the relay as it was at the last completed
        /// step.
        /// </summary>
        private void CalibrateOutput()
        {
            this.BuildCalibrationScpicommand();

            // Needs a checked phase. Its enum value is sent as the instrument number, so a value
            // of 2 becomes "inst:nsel 2".
            var selectedPhase = viewModel.PhaseList.FirstOrDefault(x => x.IsChecked == true);

            this.runTaskCancellationTokenSource.Token.ThrowIfCancellationRequested();
            communicationService.Write("inst:coup none");
            communicationService.Write("inst:nsel " + (int)selectedPhase.Value);
            controller.MakeOutputRelayOnOff(false, true);

            this.runTaskCancellationTokenSource.Token.ThrowIfCancellationRequested();
            communicationService.Write(this.scpiCalParameterCommand);
            this.runTaskCancellationTokenSource.Token.ThrowIfCancellationRequested();
            controller.MakeOutputRelayOnOff(true, true);

            this.runTaskCancellationTokenSource.Token.ThrowIfCancellationRequested();
            communicationService.Write("cal:pass \"5000\"");
            // If the read fails or the reply is blank, the view model keeps its previous
            // adjustment value.
            ReadOperationResult adjustMentValue  = communicationService.Read(this.scpiAdjustCommand + "?");
            if (adjustMentValue.IsOperationSuccessful && !string.IsNullOrEmpty(adjustMentValue.DeviceValue.Trim()))
            {
                double value = 0;
                // If TryParse fails, value is set to 0, so a reply that is not a number loads 0
                // into the adjustment.
                double.TryParse(adjustMentValue.DeviceValue.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out value);

                this.runTaskCancellationTokenSource.Token.ThrowIfCancellationRequested();
                // Setting CurrentValue is watched by AdjustMent_PropertyChanged, which can write
                // the loaded value straight back with the adjust command.
                viewModel.AdjustMent.CurrentValue = value;
            }
        }

        /// <summary>
        /// Builds both commands from the checked range and parameter. Low120 gives qualifier LRAN
        /// and level 120; anything else gives HRAN and 240. For example, High240 with
        /// DCNegFullScale gives "CAL:VOLT:DC:HRAN:NEG" and "SOURCE:MODE DC;VOLT:RANG " plus the 240
        /// label plus ";:VOLT:DC -240". If no parameter branch matches, both commands stay as they
        /// were.
        /// </summary>
        private void BuildCalibrationScpicommand()
        {
            // Needs one checked range and one checked parameter; with either missing, the member
            // access below throws.
            var voltrange = viewModel.VoltageRanges.FirstOrDefault(x => x.IsChecked);
            var adjustmentcommand = viewModel.CalibrationParameters.FirstOrDefault(x => x.IsChecked);
            OptionItem<VoltageRangeMode> range120V = viewModel.VoltageRanges.FirstOrDefault(x => x.Value == VoltageRangeMode.Low120);
            var range240V = viewModel.VoltageRanges.FirstOrDefault(x => x.Value == VoltageRangeMode.High240);

            string voltrangeText = voltrange.Text;
            int voltValue = 0;
            string qualifierValue = "LRAN";

            if (voltrange.Value == VoltageRangeMode.Low120)
            {
                voltValue = 120;
            }
            else
            {
                voltValue = 240;
                qualifierValue = "HRAN";
            }

            if (adjustmentcommand.Value == CalibrationOutputParameter.PhaseCalibration)
            {
                this.scpiAdjustCommand = "CAL:PHASE";
                // The range is picked by comparing the sync voltage with the Low120 label read as
                // a number. Sync 240 against label 120 picks the High240 label. A label that does
                // not parse throws FormatException.
                if (viewModel.SyncVoltage > double.Parse(range120V.Text, CultureInfo.InvariantCulture))
                {
                    voltrangeText = range240V.Text;
                }
                else
                {
                    voltrangeText = range120V.Text;
                }
                voltValue = (int)viewModel.SyncVoltage;
                this.scpiCalParameterCommand =
                    "SOURCE:MODE AC;VOLT:RANG " + voltrangeText +
                    ";:VOLT " + voltValue.ToString() +
                    ";:FREQ " + ((int)viewModel.SyncFrequency).ToString();
                viewModel.CalibrationMessage = "Adjust phase offset";
            }
            else if (adjustmentcommand.Value == CalibrationOutputParameter.ACOffset)
            {
                this.scpiAdjustCommand = "CAL:VOLT:AC:" + qualifierValue + ":ZERO";
                int acoffsetFreq = 0;
                // The AC offset frequency depends on the steady-state frequency maximum. A maximum
                // of 1000 gives 800 Hz and 500 gives 60 Hz, but only the High240 branch uses it;
                // Low120 always sends 60.
                if (DeviceContext.Instance.SteadyState.Frequency.Max > 819.0d)
                {
                    acoffsetFreq = 800;
                }
                else
                {
                    acoffsetFreq = 60;
                }

                if (voltrange.Value == VoltageRangeMode.High240)
                {
                    this.scpiCalParameterCommand =
                        "SOURCE:MODE AC;VOLT:RANG " + voltrangeText +
                        ";:VOLT 0" +
                        ";:FREQ " + acoffsetFreq;
                }
                else
                {
                    this.scpiCalParameterCommand =
                        "SOURCE:MODE AC;VOLT:RANG " + voltrangeText +
                        ";:VOLT 0" +
                        ";:FREQ 60";
                }

                viewModel.CalibrationMessage = "Adjust output read by external DMM to 0 volt:DC";
            }
            else if (adjustmentcommand.Value == CalibrationOutputParameter.ACFullScale60Hz)
            {
                if (voltrange.Value == VoltageRangeMode.Low120)
                {
                    voltValue = 120;
                }
                else
                {
                    voltValue = 240;
                }
                this.scpiAdjustCommand = "CAL:VOLT:AC:" + qualifierValue + ":FSC";
                this.scpiCalParameterCommand =
                        "SOURCE:MODE AC;VOLT:RANG " + voltrangeText +
                        ";:VOLT " + voltValue.ToString() +
                        ";:FREQ 60";
                viewModel.CalibrationMessage = "Adjust output read by external DMM to " + voltValue.ToString() + " volt AC";
            }
            else if (adjustmentcommand.Value == CalibrationOutputParameter.ACFullScale400Hz)
            {
                if (voltrange.Value == VoltageRangeMode.Low120)
                {
                    voltValue = 120;
                }
                else
                {
                    voltValue = 240;
                }
                this.scpiAdjustCommand = "CAL:VOLT:HFR";
                this.scpiCalParameterCommand =
                        "SOURCE:MODE AC;VOLT:RANG " + voltrangeText +
                        ";:VOLT " + voltValue.ToString() +
                        ";:FREQ 400";
                viewModel.CalibrationMessage = "Adjust output read by external DMM to " + voltValue.ToString() + " volt AC";
            }
            else if (adjustmentcommand.Value == CalibrationOutputParameter.DCOffset)
            {
                this.scpiAdjustCommand = "CAL:VOLT:DC:" + qualifierValue + ":ZERO";
                this.scpiCalParameterCommand =
                        "SOURCE:MODE DC;VOLT:RANG " + voltrangeText +
                        ";:VOLT:DC 0";
                viewModel.CalibrationMessage = "Adjust output read by external DMM to 0 volt DC";
            }
            else if (adjustmentcommand.Value == CalibrationOutputParameter.DCPosFullScale)
            {
                if (voltrange.Value == VoltageRangeMode.Low120)
                {
                    voltValue = 120;
                }
                else
                {
                    voltValue = 240;
                }
                this.scpiAdjustCommand = "CAL:VOLT:DC:" + qualifierValue;
                this.scpiCalParameterCommand =
                       "SOURCE:MODE DC;VOLT:RANG " + voltrangeText +
                       ";:VOLT:DC " + voltValue.ToString();
                viewModel.CalibrationMessage = "Adjust output read by external DMM to " + voltValue.ToString() + " volt DC";
            }
            else if (adjustmentcommand.Value == CalibrationOutputParameter.DCNegFullScale)
            {
                if (voltrange.Value == VoltageRangeMode.Low120)
                {
                    voltValue = 120;
                }
                else
                {
                    voltValue = 240;
                }
                this.scpiAdjustCommand = "CAL:VOLT:DC:" + qualifierValue + ":NEG";
                this.scpiCalParameterCommand =
                        "SOURCE:MODE DC;VOLT:RANG " + voltrangeText +
                        ";:VOLT:DC -" + voltValue.ToString();
                viewModel.CalibrationMessage = "Adjust output read by external DMM to - " + voltValue.ToString() + " volt DC";
            }
        }
        /// <summary>
        /// Polls the operation event query until the reply is "1" or the passed token is cancelled.
        /// A failed read keeps the previous reply, and the do-while always reads at least once. A
        /// cancel on the run token throws instead of returning.
        /// </summary>
        private void WaitForPollStatus(CancellationToken token)
        {
            string deviceValue = "1"; //It works in init state 1
            do
            {
                this.runTaskCancellationTokenSource.Token.ThrowIfCancellationRequested();
                var operationResult = communicationService.Read("stat:oper:even?");
                if (operationResult.IsOperationSuccessful)
                {
                    deviceValue = operationResult.DeviceValue;
                }
            }
            while (deviceValue.ToLowerInvariant() != "1" && !token.IsCancellationRequested);
        }

        /// <summary>
        /// Phases are uncoupled while each instrument is written and coupled again at the end.
        /// Phase 1 is always restored. Three mode also restores 2 and 3, and Split mode only 3.
        /// </summary>
        private void ReturnToSteadyStateSettings()
        {
            // Every per-instrument write below happens between this uncouple and the recouple at
            // the end. DC mode writes only the level; AC mode also writes the saved waveform. For
            // example, AC at 115.5 writes "inst:nsel 1;:volt:ac 115.5;:func " followed by the
            // waveform name.
            communicationService.Write("inst:coup none");
            if (steadyStateVoltMode == VoltageMode.Dc)
            {
                communicationService.Write("inst:nsel 1;:volt:dc " + steadyStateVoltA.ToString(CultureInfo.InvariantCulture));
            }
            else
            {
                communicationService.Write("inst:nsel 1;:volt:ac " + steadyStateVoltA.ToString(CultureInfo.InvariantCulture) + ";:func " + steadyStateWaveformA);
            }
            if (phaseMode == PhaseMode.Split)
            {
                if (steadyStateVoltMode == VoltageMode.Dc)
                {
                    communicationService.Write("inst:nsel 3;:volt:dc " + steadyStateVoltC.ToString(CultureInfo.InvariantCulture));
                }
                else
                {
                    communicationService.Write("inst:nsel 3;:volt:ac " + steadyStateVoltC.ToString(CultureInfo.InvariantCulture) + ";:func " + steadyStateWaveformC);
                }
            }
            else if (phaseMode == PhaseMode.Three)
            {
                if (steadyStateVoltMode == VoltageMode.Dc)
                {
                    communicationService.Write("inst:nsel 2;:volt:dc " + steadyStateVoltB.ToString(CultureInfo.InvariantCulture));
                }
                else
                {
                    communicationService.Write("inst:nsel 2;:volt:ac " + steadyStateVoltB.ToString(CultureInfo.InvariantCulture) + ";:func " + steadyStateWaveformB);
                }
                if (steadyStateVoltMode == VoltageMode.Dc)
                {
                    communicationService.Write("inst:nsel 3;:volt:dc " + steadyStateVoltC.ToString(CultureInfo.InvariantCulture));
                }
                else
                {
                    communicationService.Write("inst:nsel 3;:volt:ac " + steadyStateVoltC.ToString(CultureInfo.InvariantCulture) + ";:func " + steadyStateWaveformC);
                }
            }
            // Frequency is written only when the saved mode is AC, once for all phases.
            if (steadyStateVoltMode != VoltageMode.Dc)
            {
                communicationService.Write("freq " + steadyStateFreq.ToString(CultureInfo.InvariantCulture));
            }
            // The saved range is sent through the controller after the voltages and before the
            // phases are recoupled.
            controller.WriteVoltageRangeToDevice(steadyStateVoltageRange);

            communicationService.Write("inst:coup all");
        }

        #endregion Methods
    }
}
