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
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace NorveRex.Views
{
    /// <summary>
    /// Output calibration of one product family, the way CalibrationOutputViewController does it
    /// for the generic source: after the calibration password, the operator picks the phase,
    /// range, output mode and parameter; Initialize drives the output to the calibration point and
    /// reads the coefficient; every change of the adjustment is written to the source at once while
    /// the operator watches an external meter; Run reads the result, Done leaves the point, and the
    /// before and after values can be added to a coefficient file. The screens go from the password
    /// template to the initialize template and then to the run template of the view.
    /// </summary>
    public abstract class OutputCalibrationController
    {
        private static readonly string CAL_USER_INPUT = NorveRex.Properties.Settings.Default.CalibrationPassword;
        private readonly UserControl view;
        private readonly IOutputCalibrationViewModel viewModel;
        private readonly DataTemplate calibrationPwdTemplate;
        private readonly DataTemplate initializeCalibrationTemplate;
        private readonly DataTemplate runCalibrationTemplate;
        protected readonly ApplicationController controller;
        protected readonly DeviceCommunicationService communicationService;
        private CancellationTokenSource runTaskCancellationTokenSource = new CancellationTokenSource();
        private string scpiAdjustCommand = string.Empty;
        private string scpiPhaseInput = string.Empty;
        private double[] steadyStateVoltages = new double[3];
        private double steadyStateFrequency;
        private VoltageMode steadyStateVoltageMode;
        private OptionItem<VoltageRangeMode> steadyStateVoltageRange;

        /// <summary>
        /// Binds the view to the view model, finds the three templates and wires the commands.
        /// </summary>
        protected OutputCalibrationController(UserControl view, IOutputCalibrationViewModel viewModel)
        {
            this.view = view;
            this.viewModel = viewModel;
            view.DataContext = viewModel;
            controller = DeviceContext.Instance.UnityContainer.Resolve(typeof(ApplicationController), "ApplicationController") as ApplicationController;
            communicationService = DeviceContext.Instance.UnityContainer.Resolve(typeof(DeviceCommunicationService), "DeviceCommunicationService") as DeviceCommunicationService;
            calibrationPwdTemplate = view.FindResource("CalibrationPwdTemplate") as DataTemplate;
            initializeCalibrationTemplate = view.FindResource("OutputCalibrationInitializeTemplate") as DataTemplate;
            runCalibrationTemplate = view.FindResource("OutputCalibrationRunTemplate") as DataTemplate;

            viewModel.ValidatePasswordCommand = new RelayCommand<string>(commandParamter => OnValidatePasswordCommand());
            viewModel.InitCalibrationCommand = new RelayCommand<string>(commandParamter => OnInitCalibrationCommand());
            viewModel.RunCalibrationCommand = new RelayCommand<string>(commandParamter => OnRunCalibrationCommand());
            viewModel.CalibrationDoneCommand = new RelayCommand<string>(commandParamter => OnCalibrationDoneCommand());
            viewModel.CalibrationResetOutputCommand = new RelayCommand<string>(commandParamter => OnCalibrationResetOutputCommand());
            viewModel.AbortCommand = new RelayCommand<string>(commandParamter => OnAbortCommand());
            viewModel.SaveCofficientsCommand = new RelayCommand<string>(commandParamter => OnSaveCofficientsCommand());
            viewModel.BrowseFileCommand = new RelayCommand<string>(commandParamter => OnBrowseFileCommand());
            viewModel.CancelCommand = new RelayCommand<string>(commandParamter => viewModel.IsfileSaveBoxVisible = false);
            viewModel.CalibrationModes.ItemPropertyChanged += Selection_ItemPropertyChanged;
            viewModel.OutputModes.ItemPropertyChanged += Selection_ItemPropertyChanged;
            viewModel.AdjustMent.PropertyChanged += AdjustMent_PropertyChanged;
        }

        /// <summary>
        /// The screen; typed as IView so that ShowTab takes it as one.
        /// </summary>
        public IView View
        {
            get { return (IView)view; }
        }

        /// <summary>
        /// Each time the screen opens, the password is asked again and the ranges and parameters
        /// are taken afresh from the steady state.
        /// </summary>
        public void Initialize()
        {
            viewModel.UIItemTemplate = calibrationPwdTemplate;
            viewModel.CalibrationInput = string.Empty;
            viewModel.ValidationMessage = string.Empty;
            viewModel.IsCalibrationInProgress = false;
            viewModel.VoltageRanges.Clear();
            foreach (OptionItem<VoltageRangeMode> range in controller.SteadyStateViewModel.VoltageRanges.Where(x => x.Value != VoltageRangeMode.AutoRange))
            {
                viewModel.VoltageRanges.Add(new OptionItem<VoltageRangeMode> { Text = range.Text, Value = range.Value, IsEnabled = true });
            }

            OptionItem<VoltageRangeMode> present = viewModel.VoltageRanges.FirstOrDefault(x => x.Value == DeviceContext.Instance.SteadyState.VoltageRangeMode.Value) ?? viewModel.VoltageRanges.FirstOrDefault();
            if (present != null)
            {
                present.IsChecked = true;
            }

            FillCalibrationParameters();
            viewModel.CalibrationMessage = "Select Phase, Range and Parameter and press Initialize";
        }

        /// <summary>
        /// The parameters a mode offers: offset, full scale and high-frequency full scale in AC,
        /// offset and both full scales in DC, the output, external-sync and auxiliary phase, or the
        /// electronic load current zero and output cal factor of the AC or DC mode.
        /// </summary>
        protected virtual void FillCalibrationParameters()
        {
            OutputCalibrationMode mode = SelectedCalibrationMode();
            bool isAC = SelectedOutputMode() != VoltageMode.DC;
            viewModel.CalibrationParameters.Clear();
            if (mode == OutputCalibrationMode.PhaseCalibration)
            {
                AddParameter("Output Phase", CalibrationOutputParameter.OutputPhase);
                AddParameter("External Sync", CalibrationOutputParameter.ExternalSync);
                AddParameter("Auxiliary", CalibrationOutputParameter.Auxiliary);
            }
            else if (mode == OutputCalibrationMode.CurrentCalibration)
            {
                AddParameter(isAC ? "AC Zero Adjust" : "DC Zero Adjust", isAC ? CalibrationOutputParameter.ACOffset : CalibrationOutputParameter.DCOffset);
                AddParameter("Output Cal Factor", isAC ? CalibrationOutputParameter.FullScale : CalibrationOutputParameter.DCPosFullScale);
            }
            else if (isAC)
            {
                AddParameter("AC Zero Adjust", CalibrationOutputParameter.ACOffset);
                AddParameter("Output Cal Factor", CalibrationOutputParameter.FullScale);
                AddParameter("High Frequency Cal Factor", CalibrationOutputParameter.FullScaleHighFrequency);
            }
            else
            {
                AddParameter("DC Zero Adjust", CalibrationOutputParameter.DCOffset);
                AddParameter("Positive Full Scale", CalibrationOutputParameter.DCPosFullScale);
                AddParameter("Negative Full Scale", CalibrationOutputParameter.DCNegFullScale);
            }

            viewModel.CalibrationParameters[0].IsChecked = true;
            viewModel.IsPhaseCalibration = mode == OutputCalibrationMode.PhaseCalibration;
            viewModel.IsVoltageCalibration = mode == OutputCalibrationMode.VoltageCalibration;
            viewModel.IsVoltageBoxVisible = mode != OutputCalibrationMode.PhaseCalibration;
            viewModel.IsFrequencyBoxVisible = isAC;
        }

        private void AddParameter(string text, CalibrationOutputParameter value)
        {
            viewModel.CalibrationParameters.Add(new OptionItem<CalibrationOutputParameter> { Text = text, Value = value, IsEnabled = true });
        }

        private OutputCalibrationMode SelectedCalibrationMode()
        {
            OptionItem<OutputCalibrationMode> mode = viewModel.CalibrationModes.FirstOrDefault(x => x.IsChecked);
            return mode == null ? OutputCalibrationMode.VoltageCalibration : mode.Value;
        }

        private VoltageMode SelectedOutputMode()
        {
            OptionItem<VoltageMode> mode = viewModel.OutputModes.FirstOrDefault(x => x.IsChecked);
            return mode == null ? VoltageMode.AC : mode.Value;
        }

        /// <summary>
        /// True for sources whose output constants are named by range, as CalibrationOutputViewController
        /// writes them (CAL:VOLT:AC:LRAN:ZERO, CAL:VOLT:DC:HRAN, …).
        /// </summary>
        protected virtual bool NamesRangeInCommands
        {
            get { return false; }
        }

        /// <summary>
        /// The adjust command of a parameter, as the calibration report reads it back (cal:volt or,
        /// for the electronic load, cal:curr, in the range the output is set to), or named by range
        /// (LRAN/HRAN) where NamesRangeInCommands; the AC zero and the negative DC full scale always
        /// name the range and the high-frequency factor is CAL:VOLT:HFR, as in the generic output
        /// calibration. Every phase is CAL:PHASE.
        /// </summary>
        protected virtual string AdjustCommand(CalibrationOutputParameter parameter, OptionItem<VoltageRangeMode> range)
        {
            string qualifier = range.Value == VoltageRangeMode.Low120 || range.Value == VoltageRangeMode.LowRange ? "LRAN" : "HRAN";
            string quantity = SelectedCalibrationMode() == OutputCalibrationMode.CurrentCalibration ? "cal:curr" : "cal:volt";
            switch (parameter)
            {
                case CalibrationOutputParameter.ACOffset:
                    return NamesRangeInCommands ? "CAL:VOLT:AC:" + qualifier + ":ZERO" : quantity + ":" + qualifier.ToLowerInvariant() + ":zero";
                case CalibrationOutputParameter.FullScaleHighFrequency:
                    return "CAL:VOLT:HFR";
                case CalibrationOutputParameter.DCOffset:
                    return NamesRangeInCommands ? "CAL:VOLT:DC:" + qualifier + ":ZERO" : quantity + ":dc:zero";
                case CalibrationOutputParameter.DCPosFullScale:
                    return NamesRangeInCommands ? "CAL:VOLT:DC:" + qualifier : quantity + ":dc";
                case CalibrationOutputParameter.DCNegFullScale:
                    return "CAL:VOLT:DC:" + qualifier + ":NEG";
                case CalibrationOutputParameter.OutputPhase:
                case CalibrationOutputParameter.ExternalSync:
                case CalibrationOutputParameter.Auxiliary:
                    return "cal:phase";
                default:
                    return NamesRangeInCommands ? "CAL:VOLT:AC:" + qualifier + ":FSC" : quantity + ":fsc";
            }
        }

        /// <summary>
        /// The phase of the external sync input is read as "cal:phase? sense" and the auxiliary
        /// one as "cal:phase? ext" (the calibration report's queries); the same word follows the
        /// value when it is written. Other parameters have no such word.
        /// </summary>
        public static string PhaseInput(CalibrationOutputParameter parameter)
        {
            return parameter == CalibrationOutputParameter.ExternalSync ? "sense" : parameter == CalibrationOutputParameter.Auxiliary ? "ext" : string.Empty;
        }

        private void Selection_ItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsChecked" && !viewModel.IsCalibrationInProgress)
            {
                FillCalibrationParameters();
            }
        }

        /// <summary>
        /// While a point is being calibrated, each new adjustment goes to the source at once, so
        /// the output follows it; phase adjustments are sent in tenths of a degree.
        /// </summary>
        private void AdjustMent_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "CurrentValue" && viewModel.IsCalibrationInProgress && !string.IsNullOrEmpty(scpiAdjustCommand))
            {
                double value = viewModel.IsPhaseCalibration ? viewModel.AdjustMent.CurrentValue / 10 : viewModel.AdjustMent.CurrentValue;
                communicationService.Write(scpiAdjustCommand + " " + value.ToString(CultureInfo.InvariantCulture) + (scpiPhaseInput.Length > 0 ? "," + scpiPhaseInput : string.Empty));
            }
        }

        private void OnValidatePasswordCommand()
        {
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
            OptionItem<VoltageRangeMode> range = viewModel.VoltageRanges.FirstOrDefault(x => x.IsChecked);
            OptionItem<CalibrationOutputParameter> parameter = viewModel.CalibrationParameters.FirstOrDefault(x => x.IsChecked);
            if (range == null || parameter == null)
            {
                viewModel.CalibrationMessage = "Select Range and Parameter and press Initialize";
                return;
            }

            runTaskCancellationTokenSource = new CancellationTokenSource();
            SetDeviceBusy(true);
            viewModel.IsRunning = true;
            viewModel.MessageText = "Initializing Calibration.. Please wait..";
            try
            {
                await Task.Run(() => InitializeCalibration(range, parameter), runTaskCancellationTokenSource.Token);
                viewModel.UIItemTemplate = runCalibrationTemplate;
            }
            catch (OperationCanceledException)
            {
                viewModel.CalibrationMessage = "Output Calibration aborted";
            }
            catch (Exception exception)
            {
                viewModel.CalibrationMessage = "Output Calibration failed";
                Logger.Log(exception, exception.Message);
            }
            finally
            {
                viewModel.IsRunning = false;
                viewModel.MessageText = string.Empty;
                SetDeviceBusy(false);
            }
        }

        /// <summary>
        /// Keeps the steady state, drives the chosen phase to the calibration point with the output
        /// relay closed, and reads the present coefficient and output as the "before" values.
        /// </summary>
        private void InitializeCalibration(OptionItem<VoltageRangeMode> range, OptionItem<CalibrationOutputParameter> parameter)
        {
            SaveSteadyStateSettings();
            OptionItem<Phase> phase = viewModel.PhaseList.First(x => x.IsChecked);
            OptionItem<VoltageMode> outputMode = viewModel.OutputModes.First(x => x.IsChecked);
            OptionItem<OutputCalibrationMode> mode = viewModel.CalibrationModes.First(x => x.IsChecked);
            bool isAC = outputMode.Value != VoltageMode.DC;
            double voltage = CalibrationVoltage(parameter.Value, range);
            double frequency = parameter.Value == CalibrationOutputParameter.FullScaleHighFrequency ? 400 : (viewModel.FrequencyValue > 0 ? viewModel.FrequencyValue : 60);

            viewModel.PhaseMode = phase.Text;
            viewModel.OutputMode = outputMode.Text;
            viewModel.CalibrationMode = mode.Text;
            viewModel.CalibrationParameter = parameter.Text;
            viewModel.VoltageRangeText = range.Text;
            viewModel.Voltage = voltage.ToString(CultureInfo.InvariantCulture);

            communicationService.Write("inst:coup none");
            communicationService.Write("inst:nsel " + (int)phase.Value);
            controller.MakeOutputRelayOnOff(false, true);
            communicationService.Write(isAC
                ? "SOURCE:MODE AC;VOLT:RANG " + range.Text + ";:VOLT " + voltage.ToString(CultureInfo.InvariantCulture) + ";:FREQ " + frequency.ToString(CultureInfo.InvariantCulture)
                : "SOURCE:MODE DC;VOLT:RANG " + range.Text + ";:VOLT:DC " + voltage.ToString(CultureInfo.InvariantCulture));
            controller.MakeOutputRelayOnOff(true, true);
            runTaskCancellationTokenSource.Token.ThrowIfCancellationRequested();

            communicationService.Write("cal:pass \"5000\"");
            scpiAdjustCommand = AdjustCommand(parameter.Value, range);
            scpiPhaseInput = PhaseInput(parameter.Value);
            bool isPhase = mode.Value == OutputCalibrationMode.PhaseCalibration;
            viewModel.AdjustMent.Min = isPhase ? -360 : -32767;
            viewModel.AdjustMent.Max = isPhase ? 360 : 32768;
            viewModel.BeforeCalCofficient = ReadValue((scpiAdjustCommand + "? " + scpiPhaseInput).TrimEnd());
            viewModel.BeforeCalVoltage = MeasureOutput(isAC);
            viewModel.AfterCalCofficient = viewModel.BeforeCalCofficient;
            viewModel.AfterCalVoltage = viewModel.BeforeCalVoltage;
            viewModel.IsCalibrationInProgress = true;
            viewModel.AdjustMent.CurrentValue = isPhase ? viewModel.BeforeCalCofficient * 10 : viewModel.BeforeCalCofficient;
            viewModel.CalibrationMessage = isPhase
                ? "Adjust phase offset"
                : "Adjust output read by external DMM to " + voltage.ToString(CultureInfo.InvariantCulture) + (isAC ? " volt AC" : " volt DC");
        }

        /// <summary>
        /// The output of a calibration point: 0 V for the offsets, the range's full scale (the
        /// number in its label, 120 V or 240 V without one) otherwise, or the voltage entered.
        /// </summary>
        protected virtual double CalibrationVoltage(CalibrationOutputParameter parameter, OptionItem<VoltageRangeMode> range)
        {
            if (parameter == CalibrationOutputParameter.ACOffset || parameter == CalibrationOutputParameter.DCOffset
                || parameter == CalibrationOutputParameter.ACIMONOffset || parameter == CalibrationOutputParameter.DCIMONOffset)
            {
                return 0;
            }

            if (viewModel.VoltageSetting.CurrentValue > 0)
            {
                return viewModel.VoltageSetting.CurrentValue;
            }

            double rangeVoltage;
            if (!double.TryParse(range.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out rangeVoltage))
            {
                rangeVoltage = range.Value == VoltageRangeMode.Low120 || range.Value == VoltageRangeMode.LowRange ? 120 : 240;
            }

            return parameter == CalibrationOutputParameter.DCNegFullScale ? -rangeVoltage : rangeVoltage;
        }

        /// <summary>
        /// Reads the output and the coefficient after the adjustment as the "after" values.
        /// </summary>
        private async void OnRunCalibrationCommand()
        {
            if (!viewModel.IsCalibrationInProgress)
            {
                viewModel.CalibrationMessage = "Press Initialize first";
                return;
            }

            viewModel.IsRunning = true;
            await Task.Run(() =>
            {
                viewModel.AfterCalCofficient = ReadValue((scpiAdjustCommand + "? " + scpiPhaseInput).TrimEnd());
                viewModel.AfterCalVoltage = MeasureOutput(SelectedOutputMode() != VoltageMode.DC);
                viewModel.CalibrationText = viewModel.CalibrationParameter + ": coefficient " + viewModel.BeforeCalCofficient.ToString(CultureInfo.InvariantCulture)
                    + " -> " + viewModel.AfterCalCofficient.ToString(CultureInfo.InvariantCulture) + ", output "
                    + viewModel.BeforeCalVoltage.ToString(CultureInfo.InvariantCulture) + " -> " + viewModel.AfterCalVoltage.ToString(CultureInfo.InvariantCulture) + " V";
            });
            viewModel.IsRunning = false;
        }

        /// <summary>
        /// Leaves the calibration point: the coefficient is read back after a reset, as the generic
        /// output calibration does, and the steady state is written back.
        /// </summary>
        private async void OnCalibrationDoneCommand()
        {
            viewModel.IsCalibrationInProgress = false;
            await Task.Run(() =>
            {
                communicationService.Write("*rst");
                if (!string.IsNullOrEmpty(scpiAdjustCommand))
                {
                    viewModel.AfterCalCofficient = ReadValue((scpiAdjustCommand + "? " + scpiPhaseInput).TrimEnd());
                }

                ReturnToSteadyStateSettings();
            });
            controller.NotifyToStatusBar("Output Calibration done");
            viewModel.CalibrationMessage = "Select Phase, Range and Parameter and press Initialize";
            viewModel.UIItemTemplate = initializeCalibrationTemplate;
        }

        /// <summary>
        /// Puts the output back to the steady state without finishing the calibration point.
        /// </summary>
        private async void OnCalibrationResetOutputCommand()
        {
            viewModel.IsCalibrationInProgress = false;
            await Task.Run(() => ReturnToSteadyStateSettings());
            viewModel.UIItemTemplate = initializeCalibrationTemplate;
        }

        private void OnAbortCommand()
        {
            runTaskCancellationTokenSource.Cancel();
            viewModel.IsCalibrationInProgress = false;
            communicationService.Write("abort");
            controller.MakeOutputRelayOnOff(false, true);
            controller.NotifyToStatusBar("Output Calibration aborted");
            viewModel.IsRunning = false;
            viewModel.UIItemTemplate = initializeCalibrationTemplate;
        }

        private void OnBrowseFileCommand()
        {
            SaveFileDialog dialog = new SaveFileDialog { DefaultExt = ".txt", Filter = "Calibration Coefficients (*.txt)|*.txt", OverwritePrompt = false };
            if (dialog.ShowDialog() == true)
            {
                viewModel.CofficientFileName = dialog.FileName;
            }
        }

        /// <summary>
        /// First shows the file box; with a file chosen, adds one line per calibrated point: time,
        /// phase, range, mode, parameter and the before and after coefficients and outputs.
        /// </summary>
        private void OnSaveCofficientsCommand()
        {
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

            File.AppendAllText(viewModel.CofficientFileName, CoefficientLine() + Environment.NewLine);
            viewModel.IsfileSaveBoxVisible = false;
            controller.NotifyToStatusBar("Coefficients saved to " + viewModel.CofficientFileName);
        }

        /// <summary>
        /// One tab-separated line of the coefficient file.
        /// </summary>
        public string CoefficientLine()
        {
            return string.Join("\t", new[]
            {
                DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture),
                viewModel.PhaseMode,
                viewModel.VoltageRangeText,
                viewModel.OutputMode,
                viewModel.CalibrationMode,
                viewModel.CalibrationParameter,
                viewModel.BeforeCalCofficient.ToString(CultureInfo.InvariantCulture),
                viewModel.AfterCalCofficient.ToString(CultureInfo.InvariantCulture),
                viewModel.BeforeCalVoltage.ToString(CultureInfo.InvariantCulture),
                viewModel.AfterCalVoltage.ToString(CultureInfo.InvariantCulture),
            });
        }

        private double MeasureOutput(bool isAC)
        {
            return ReadValue(isAC ? "meas:volt:ac?" : "meas:volt:dc?");
        }

        private double ReadValue(string query)
        {
            double value = 0;
            ReadOperationResult result = communicationService.Read(query);
            if (result.IsOperationSuccessful && !string.IsNullOrEmpty(result.DeviceValue))
            {
                double.TryParse(result.DeviceValue.Trim().Split(',')[0], NumberStyles.Float, CultureInfo.InvariantCulture, out value);
            }

            return value;
        }

        private void SaveSteadyStateSettings()
        {
            steadyStateVoltageMode = DeviceContext.Instance.SteadyState.VoltageMode.Value;
            steadyStateFrequency = DeviceContext.Instance.SteadyState.Frequency.CurrentValue;
            steadyStateVoltageRange = DeviceContext.Instance.SteadyState.VoltageRangeMode;
            for (int i = 0; i < 3 && i < DeviceContext.Instance.SteadyState.Phases.Count; i++)
            {
                steadyStateVoltages[i] = DeviceContext.Instance.SteadyState.Phases[i].Voltage;
            }
        }

        /// <summary>
        /// Writes back the mode, range, each phase's voltage and the frequency kept before the
        /// calibration point, and couples the phases again.
        /// </summary>
        private void ReturnToSteadyStateSettings()
        {
            if (steadyStateVoltageRange == null)
            {
                return;
            }

            bool isDC = steadyStateVoltageMode == VoltageMode.DC;
            communicationService.Write("inst:coup none");
            communicationService.Write("SOURCE:MODE " + (isDC ? "DC" : "AC"));
            controller.WriteVoltageRangeToDevice(steadyStateVoltageRange);
            for (int i = 0; i < 3; i++)
            {
                communicationService.Write("inst:nsel " + (i + 1) + (isDC ? ";:volt:dc " : ";:volt:ac ") + steadyStateVoltages[i].ToString(CultureInfo.InvariantCulture));
            }

            if (!isDC)
            {
                communicationService.Write("freq " + steadyStateFrequency.ToString(CultureInfo.InvariantCulture));
            }

            communicationService.Write("inst:coup all");
        }

        private void SetDeviceBusy(bool isBusy)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                DeviceContext.Instance.IsDeviceBusy = isBusy;
                controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy");
            }, DispatcherPriority.Send);
        }
    }
}
