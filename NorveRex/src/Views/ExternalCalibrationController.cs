/*
 * Drives a calibration screen in steps by swapping the view model's UIItemTemplate: the password
 * template, then the initialize template, then the run template, with Done and Abort returning to
 * the initialize template. The device work of Initialize, Run and Done runs inside Task.Run, while
 * IsRunning and MessageText show progress. InitializeCalibration stores the coefficient command of
 * the chosen parameter in scpiAdjustCommand. From then on, while IsCalibrationInProgress is true,
 * every change of AdjustMent.CurrentValue is written to the device with that command. Subclasses
 * decide only whether the external reference is RPV or EXT.
 */
using Microsoft.Win32;
using NorveRex.Controller;
using NorveRex.PresentationEntities;
using PowerSeries.Common.Enums;
using PowerSeries.Common.Logging;
using PowerSeries.Communication.Contracts.Exceptions;
using PowerSeries.Core.Mvvm;
using PowerSeries.Services;
using PowerSeries.UiPlugin.Core;
using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace NorveRex.Views
{
    /// <summary>
    /// Calibration of the external gain control (RPV) and of the external signal input: after the
    /// calibration password, the operator picks the phase, output mode, range, the level of the
    /// external input and the parameter (the measurement offset, the output full scale or the
    /// measurement full scale). Initialize sets the output to follow the external reference and
    /// reads the coefficient; each change of the adjustment goes to the source at once; Run reads
    /// the result; Done puts the internal reference back. The coefficients read are those the
    /// calibration report lists for RPV and external signal.
    /// </summary>
    public abstract class ExternalCalibrationController
    {
        /// <summary>
        /// Static readonly, so it is read once, when the class is first used; a later change of the
        /// setting is not seen while the program runs.
        /// </summary>
        private static readonly string CAL_USER_INPUT = NorveRex.Properties.Settings.Default.CalibrationPassword;
        private readonly ExternalCalibrationControl view;
        private readonly IExternalCalibrationViewModel viewModel;
        private readonly DataTemplate calibrationPwdTemplate;
        private readonly DataTemplate initializeCalibrationTemplate;
        private readonly DataTemplate runCalibrationTemplate;
        protected readonly ApplicationController controller;
        protected readonly DeviceCommunicationService communicationService;
        /// <summary>
        /// Empty until InitializeCalibration sets it, so AdjustMent_PropertyChanged writes nothing
        /// before the first initialize; it keeps its last value after Done or Abort, where the
        /// cleared in-progress flag stops the writes instead.
        /// </summary>
        private string scpiAdjustCommand = string.Empty;
        /// <summary>
        /// Set by OnAbortCommand and cleared at each initialize; OnInitCalibrationCommand checks it
        /// after the background work, so an abort pressed meanwhile keeps the screen on the
        /// initialize template.
        /// </summary>
        private bool isAborted;

        /// <summary>
        /// Builds the view titled title for the view model and wires the commands.
        /// </summary>
        protected ExternalCalibrationController(IExternalCalibrationViewModel viewModel, string title)
        {
            view = new ExternalCalibrationControl { ViewTitle = title };
            this.viewModel = viewModel;
            view.DataContext = viewModel;
            // Both services come from the shared container under fixed names; the as casts give
            // null if the registered object is of another type.
            controller = DeviceContext.Instance.UnityContainer.Resolve(typeof(ApplicationController), "ApplicationController") as ApplicationController;
            communicationService = DeviceContext.Instance.UnityContainer.Resolve(typeof(DeviceCommunicationService), "DeviceCommunicationService") as DeviceCommunicationService;
            // Each of the three templates stands for one step of the screen and is looked up in
            // the control's resources.
            calibrationPwdTemplate = view.FindResource("CalibrationPwdTemplate") as DataTemplate;
            initializeCalibrationTemplate = view.FindResource("ExternalCalibrationInitializeTemplate") as DataTemplate;
            runCalibrationTemplate = view.FindResource("ExternalCalibrationRunTemplate") as DataTemplate;

            // Every handler ignores the command parameter; CancelCommand only hides the file box
            // and keeps the chosen file name.
            viewModel.ValidatePasswordCommand = new RelayCommand<string>(commandParamter => OnValidatePasswordCommand());
            viewModel.InitCalibrationCommand = new RelayCommand<string>(commandParamter => OnInitCalibrationCommand());
            viewModel.RunCalibrationCommand = new RelayCommand<string>(commandParamter => OnRunCalibrationCommand());
            viewModel.CalibrationDoneCommand = new RelayCommand<string>(commandParamter => OnCalibrationDoneCommand());
            viewModel.AbortCommand = new RelayCommand<string>(commandParamter => OnAbortCommand());
            viewModel.SaveCofficientsCommand = new RelayCommand<string>(commandParamter => OnSaveCofficientsCommand());
            viewModel.BrowseFileCommand = new RelayCommand<string>(commandParamter => OnBrowseFileCommand());
            viewModel.CancelCommand = new RelayCommand<string>(commandParamter => viewModel.IsfileSaveBoxVisible = false);
            // Subscribed once for the life of the controller; the handler filters by property name
            // and by the in-progress flag.
            viewModel.AdjustMent.PropertyChanged += AdjustMent_PropertyChanged;

            // The parameter list is rebuilt with the offset adjust checked, and
            // OnInitCalibrationCommand takes the first checked item, so the offset is the default
            // choice.
            viewModel.CalibrationParameters.Clear();
            viewModel.CalibrationParameters.Add(new OptionItem<CalibrationOutputParameter> { Text = "ADC Offset Adjust", Value = CalibrationOutputParameter.DCOffset, IsEnabled = true, IsChecked = true });
            viewModel.CalibrationParameters.Add(new OptionItem<CalibrationOutputParameter> { Text = "Full Scale Output", Value = CalibrationOutputParameter.FullScaleExternalVoltage, IsEnabled = true });
            viewModel.CalibrationParameters.Add(new OptionItem<CalibrationOutputParameter> { Text = "Full Scale ADC Measurement", Value = CalibrationOutputParameter.FullScaleADCMeasurement, IsEnabled = true });
            // Every input level is enabled, but this loop checks none, so Initialize accepts the
            // selection only once a level is checked.
            foreach (OptionItem<string> level in viewModel.ExternalInputVoltageLevels)
            {
                level.IsEnabled = true;
            }
        }

        /// <summary>
        /// The screen; typed as IView so that ShowTab takes it as one.
        /// </summary>
        public IView View
        {
            get { return view; }
        }

        /// <summary>
        /// True for RPV: the output follows the DC voltage on the remote programming input. False
        /// for the external signal input, where the output follows the waveform on it.
        /// </summary>
        protected abstract bool IsRemoteProgrammingVoltage { get; }

        /// <summary>
        /// Each time the screen opens, the password is asked again and the ranges are taken from
        /// the steady state.
        /// </summary>
        public void Initialize()
        {
            // Back to the password step with the typed password and any message cleared, so a
            // reopened screen does not skip the password.
            viewModel.UIItemTemplate = calibrationPwdTemplate;
            viewModel.CalibrationInput = string.Empty;
            viewModel.ValidationMessage = string.Empty;
            viewModel.IsCalibrationInProgress = false;
            viewModel.IsCalibrationSummaryVisible = false;
            viewModel.IsInputVoltageLevelVisible = true;
            viewModel.VoltageRanges.Clear();
            // Auto range is left out, so the range text later sent with VOLT:RANG is always a
            // fixed range; the range the steady state uses now is pre-checked.
            foreach (OptionItem<VoltageRangeMode> range in controller.SteadyStateViewModel.VoltageRanges.Where(x => x.Value != VoltageRangeMode.AutoRange))
            {
                viewModel.VoltageRanges.Add(new OptionItem<VoltageRangeMode> { Text = range.Text, Value = range.Value, IsEnabled = true, IsChecked = range.Value == DeviceContext.Instance.SteadyState.VoltageRangeMode.Value });
            }

            // Example: if the steady state is in auto range, no copied item matches, so the first
            // fixed range is checked instead; with no ranges the list stays empty and Initialize
            // asks for a selection.
            if (viewModel.VoltageRanges.Count > 0 && !viewModel.VoltageRanges.Any(x => x.IsChecked))
            {
                viewModel.VoltageRanges[0].IsChecked = true;
            }

            viewModel.CalibrationMessage = "Apply the external signal, select the point and press Initialize";
        }

        /// <summary>
        /// The coefficient of a parameter: measurement offset, output full scale or measurement
        /// full scale of the external input.
        /// </summary>
        public static string AdjustCommand(CalibrationOutputParameter parameter)
        {
            // DCOffset and any value not listed fall to the measurement offset command.
            // InitializeCalibration appends a question mark to query the coefficient, and the
            // adjust handler appends a space and the value to set it.
            switch (parameter)
            {
                case CalibrationOutputParameter.FullScaleExternalVoltage:
                    return "CAL:SOUR:EXT:FSC";
                case CalibrationOutputParameter.FullScaleADCMeasurement:
                    return "CAL:MEAS:EXT:FSC";
                default:
                    return "CAL:MEAS:EXT:OFFS:DC";
            }
        }

        private void AdjustMent_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Writes only after an initialize has set the command and while the calibration is in
            // progress. The value goes out in invariant culture, so a decimal comma never reaches
            // the device. InitializeCalibration sets CurrentValue after setting the flag, so any
            // change notice this raises writes the coefficient just read back to the device.
            if (e.PropertyName == "CurrentValue" && viewModel.IsCalibrationInProgress && !string.IsNullOrEmpty(scpiAdjustCommand))
            {
                communicationService.Write(scpiAdjustCommand + " " + viewModel.AdjustMent.CurrentValue.ToString(CultureInfo.InvariantCulture));
            }
        }

        private void OnValidatePasswordCommand()
        {
            // An exact, case-sensitive comparison with the stored setting; only a match moves the
            // screen to the initialize step.
            if (viewModel.CalibrationInput == CAL_USER_INPUT)
            {
                viewModel.ValidationMessage = string.Empty;
                viewModel.UIItemTemplate = initializeCalibrationTemplate;
            }
            else
            {
                viewModel.ValidationMessage = "Invalid calibration password. Access denied";
            }
        }

        private async void OnInitCalibrationCommand()
        {
            // FirstOrDefault lets a missing selection end with a prompt instead of an exception;
            // these three items are read on the UI thread before the background task.
            OptionItem<VoltageRangeMode> range = viewModel.VoltageRanges.FirstOrDefault(x => x.IsChecked);
            OptionItem<CalibrationOutputParameter> parameter = viewModel.CalibrationParameters.FirstOrDefault(x => x.IsChecked);
            OptionItem<string> level = viewModel.ExternalInputVoltageLevels.FirstOrDefault(x => x.IsChecked);
            if (range == null || parameter == null || level == null)
            {
                viewModel.CalibrationMessage = "Select Range, Input Level and Parameter and press Initialize";
                return;
            }

            // Cleared before each run, so an earlier abort does not hold back this one.
            isAborted = false;
            viewModel.IsRunning = true;
            viewModel.MessageText = "Initializing Calibration.. Please wait..";
            try
            {
                // If an abort arrives while this runs, isAborted keeps the screen from moving to
                // the run step; an exception leaves it on the initialize step with a failure
                // message and a log entry.
                await Task.Run(() => InitializeCalibration(range, parameter, level));
                if (!isAborted)
                {
                    viewModel.UIItemTemplate = runCalibrationTemplate;
                }
            }
            catch (Exception exception)
            {
                viewModel.CalibrationMessage = "Calibration failed";
                Logger.Log(exception, exception.Message);
            }
            finally
            {
                viewModel.IsRunning = false;
                viewModel.MessageText = string.Empty;
            }
        }

        /// <summary>
        /// Makes the chosen phase follow the external reference at the chosen full-scale level with
        /// the output relay closed, and reads the present coefficient and output.
        /// </summary>
        private void InitializeCalibration(OptionItem<VoltageRangeMode> range, OptionItem<CalibrationOutputParameter> parameter, OptionItem<string> level)
        {
            // First throws when no item is checked; the exception reaches the catch in
            // OnInitCalibrationCommand and is shown as a failed calibration.
            OptionItem<Phase> phase = viewModel.PhaseList.First(x => x.IsChecked);
            OptionItem<VoltageMode> outputMode = viewModel.OutputModes.First(x => x.IsChecked);
            OptionItem<OutputCalibrationExternalReferenceMode> mode = viewModel.CalibrationModes.First(x => x.IsChecked);
            bool isAC = outputMode.Value != VoltageMode.DC;
            // The texts are kept for the summary and for the line OnSaveCofficientsCommand writes
            // to the file.
            viewModel.PhaseMode = phase.Text;
            viewModel.OutputMode = outputMode.Text;
            viewModel.CalibrationMode = mode.Text;
            viewModel.CalibrationParameter = parameter.Text;
            viewModel.VoltageRangeText = range.Text;
            viewModel.Voltage = level.Text;

            // The phases are uncoupled and the chosen one is selected by its enum number before
            // mode and range are set; OnCalibrationDoneCommand couples all phases again.
            communicationService.Write("inst:coup none");
            communicationService.Write("inst:nsel " + (int)phase.Value);
            // The relay is opened before mode, range and reference change, and closed again only
            // after the full-scale level is set.
            controller.MakeOutputRelayOnOff(false, true);
            // Any output mode other than DC is sent as AC.
            communicationService.Write("SOURCE:MODE " + (isAC ? "AC" : "DC") + ";VOLT:RANG " + range.Text);
            communicationService.Write("volt:ref " + (IsRemoteProgrammingVoltage ? "RPV" : "EXT"));
            communicationService.Write("VOLT:REF:FSC " + level.Value);
            controller.MakeOutputRelayOnOff(true, true);

            // Sent before any CAL command is queried or set.
            communicationService.Write("cal:pass \"5000\"");
            scpiAdjustCommand = AdjustCommand(parameter.Value);
            // The adjust range is the same for every parameter.
            viewModel.AdjustMent.Min = -32767;
            viewModel.AdjustMent.Max = 32768;
            // ReadValue gives 0 when a read fails or does not parse, so a 0 here can also mean no
            // reading.
            viewModel.BeforeCalCofficient = ReadValue(scpiAdjustCommand + "?");
            viewModel.BeforeCalVoltage = ReadValue(isAC ? "meas:volt:ac?" : "meas:volt:dc?");
            viewModel.MeasuredVoltageTitle = "Measured output (" + (isAC ? "V AC" : "V DC") + ")";
            viewModel.IsCalibrationInProgress = true;
            viewModel.IsAdjustControlEnabled = true;
            viewModel.IsCalibrationButtonVisible = true;
            viewModel.AdjustMent.CurrentValue = viewModel.BeforeCalCofficient;
            // Example: for DCOffset the operator shorts the input; for the two full-scale
            // parameters the message names the chosen level and range.
            viewModel.CalibrationMessage = parameter.Value == CalibrationOutputParameter.DCOffset
                ? "Short the external input and adjust until the reading is 0"
                : "Apply " + level.Text + " to the external input and adjust the output read by the external DMM to the full scale of " + range.Text + " V";
        }

        private async void OnRunCalibrationCommand()
        {
            // Run without Initialize only prompts; Done and Abort clear the flag, so after them
            // Run needs a new Initialize.
            if (!viewModel.IsCalibrationInProgress)
            {
                viewModel.CalibrationMessage = "Press Initialize first";
                return;
            }

            viewModel.IsRunning = true;
            // The output mode is read again from the list, so a change of it after Initialize
            // changes which measurement is read.
            bool isAC = viewModel.OutputModes.First(x => x.IsChecked).Value != VoltageMode.DC;
            await Task.Run(() =>
            {
                // Reads the coefficient as the adjustment left it and the output it gives; the
                // before values from InitializeCalibration stay for the summary.
                viewModel.AfterCalCofficient = ReadValue(scpiAdjustCommand + "?");
                viewModel.AfterCalVoltage = ReadValue(isAC ? "meas:volt:ac?" : "meas:volt:dc?");
            });
            viewModel.IsCalibrationSummaryVisible = true;
            viewModel.IsRunning = false;
        }

        /// <summary>
        /// Puts the internal reference back and opens the output relay.
        /// </summary>
        private async void OnCalibrationDoneCommand()
        {
            // The flags are cleared before the device work, so adjustment changes stop being
            // written at once.
            viewModel.IsCalibrationInProgress = false;
            viewModel.IsAdjustControlEnabled = false;
            await Task.Run(() =>
            {
                // Undoes InitializeCalibration in this order: internal reference back, relay
                // opened, phases coupled again.
                communicationService.Write("volt:ref INT");
                controller.MakeOutputRelayOnOff(false, true);
                communicationService.Write("inst:coup all");
            });
            controller.NotifyToStatusBar("Calibration done");
            viewModel.UIItemTemplate = initializeCalibrationTemplate;
        }

        private void OnAbortCommand()
        {
            // Runs on the UI thread; an initialize still running sees isAborted and stays on the
            // initialize step.
            isAborted = true;
            viewModel.IsCalibrationInProgress = false;
            viewModel.IsAdjustControlEnabled = false;
            // The abort command goes first, then the internal reference and an open relay as in
            // Done.
            communicationService.Write("abort");
            communicationService.Write("volt:ref INT");
            controller.MakeOutputRelayOnOff(false, true);
            controller.NotifyToStatusBar("Calibration aborted");
            viewModel.IsRunning = false;
            viewModel.UIItemTemplate = initializeCalibrationTemplate;
        }

        private void OnBrowseFileCommand()
        {
            // OverwritePrompt is off because the save appends to the chosen file instead of
            // replacing it.
            SaveFileDialog dialog = new SaveFileDialog { DefaultExt = ".txt", Filter = "Calibration Coefficients (*.txt)|*.txt", OverwritePrompt = false };
            if (dialog.ShowDialog() == true)
            {
                viewModel.CofficientFileName = dialog.FileName;
            }
        }

        /// <summary>
        /// First shows the file box; with a file chosen, adds the calibrated point as one
        /// tab-separated line.
        /// </summary>
        private void OnSaveCofficientsCommand()
        {
            // Two presses are needed: the first only shows the file box, the second writes once a
            // file name is set.
            if (!viewModel.IsfileSaveBoxVisible)
            {
                viewModel.IsfileSaveBoxVisible = true;
                return;
            }

            if (string.IsNullOrWhiteSpace(viewModel.CofficientFileName))
            {
                viewModel.CalibrationMessage = "Select the coefficient file";
                return;
            }

            // Column order: time, reference mode, phase, range, output mode, level, parameter,
            // coefficient before and after, output before and after; time and numbers use
            // invariant culture, so the file reads the same under any locale.
            string line = string.Join("\t", new[]
            {
                DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture),
                viewModel.CalibrationMode,
                viewModel.PhaseMode,
                viewModel.VoltageRangeText,
                viewModel.OutputMode,
                viewModel.Voltage,
                viewModel.CalibrationParameter,
                viewModel.BeforeCalCofficient.ToString(CultureInfo.InvariantCulture),
                viewModel.AfterCalCofficient.ToString(CultureInfo.InvariantCulture),
                viewModel.BeforeCalVoltage.ToString(CultureInfo.InvariantCulture),
                viewModel.AfterCalVoltage.ToString(CultureInfo.InvariantCulture),
            });
            // Appends one line per save and creates the file if it does not exist; earlier lines
            // are kept.
            File.AppendAllText(viewModel.CofficientFileName, line + Environment.NewLine);
            viewModel.IsfileSaveBoxVisible = false;
            controller.NotifyToStatusBar("Coefficients saved to " + viewModel.CofficientFileName);
        }

        private double ReadValue(string query)
        {
            // Example: a reply of " 1.25 " is trimmed and gives 1.25; a failed read, an empty
            // reply or non-numeric text leaves 0, since TryParse sets value to 0 when it fails.
            double value = 0;
            ReadOperationResult result = communicationService.Read(query);
            if (result.IsOperationSuccessful && !string.IsNullOrEmpty(result.DeviceValue))
            {
                double.TryParse(result.DeviceValue.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out value);
            }

            return value;
        }
    }
}
