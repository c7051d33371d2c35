/*
 * Runs a measurement calibration screen in three steps by swapping viewModel.UIItemTemplate:
 * password, then initialize, then run. The checked items in the view model's option lists pick the
 * phase, range, output mode, quantity and parameter, and a change of quantity or output mode
 * rebuilds the parameter list unless a point is in progress. Initialize runs on a worker task: it
 * drives the output to the point, keeps the coefficient command in scpiCalibrationCommand and
 * reads the "before" values. Run writes the meter reading through that command and reads the
 * "after" values, so Run has to follow Initialize. Subclasses only choose HasAmbientCoefficients,
 * which changes the parameter list and the command names.
 */
using Microsoft.Win32;
using NorveRex.Controller;
using NorveRex.PresentationEntities;
using NorveRex.Views.Calibration;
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
    /// Measurement calibration of one product family, the way CalMeasurementViewController does it
    /// for the generic source: the output is driven to a calibration point, the operator enters the
    /// voltage or current an external meter reads, and that reading is written to the measurement
    /// coefficient (cal:meas:…) so the source's own reading matches it. The coefficients are those
    /// the calibration report lists for voltage and current measurement.
    /// </summary>
    public abstract class MeasurementCalibrationController
    {
        /// <summary>
        /// Read once, when the type is first used; OnValidatePasswordCommand compares it with the
        /// input by exact, case-sensitive string equality.
        /// </summary>
        private static readonly string CAL_USER_INPUT = NorveRex.Properties.Settings.Default.CalibrationPassword;
        private readonly MeasurementCalibrationControl view;
        private readonly ASTCalMeasurementViewModel viewModel;
        /// <summary>
        /// The three templates come from the view's resources; FindResource throws if a key is
        /// missing, and "as" gives null if the resource is not a DataTemplate.
        /// </summary>
        private readonly DataTemplate calibrationPwdTemplate;
        private readonly DataTemplate initializeCalibrationTemplate;
        private readonly DataTemplate runCalibrationTemplate;
        protected readonly ApplicationController controller;
        protected readonly DeviceCommunicationService communicationService;
        /// <summary>
        /// Set by InitializeCalibration and used by OnRunCalibrationCommand; Run cannot reach it
        /// before the first Initialize because of its IsCalibrationInProgress check.
        /// </summary>
        private string scpiCalibrationCommand = string.Empty;

        /// <summary>
        /// Builds the view and view model and wires the commands.
        /// </summary>
        protected MeasurementCalibrationController()
        {
            view = new MeasurementCalibrationControl { ViewTitle = "Calibration - Measurement" };
            viewModel = new ASTCalMeasurementViewModel();
            view.DataContext = viewModel;
            controller = DeviceContext.Instance.UnityContainer.Resolve(typeof(ApplicationController), "ApplicationController") as ApplicationController;
            communicationService = DeviceContext.Instance.UnityContainer.Resolve(typeof(DeviceCommunicationService), "DeviceCommunicationService") as DeviceCommunicationService;
            calibrationPwdTemplate = view.FindResource("CalibrationPwdTemplate") as DataTemplate;
            initializeCalibrationTemplate = view.FindResource("MeasurementCalibrationInitializeTemplate") as DataTemplate;
            runCalibrationTemplate = view.FindResource("MeasurementCalibrationRunTemplate") as DataTemplate;

            // Every command ignores its parameter string.
            viewModel.ValidatePasswordCommand = new RelayCommand<string>(commandParamter => OnValidatePasswordCommand());
            viewModel.InitCalibrationCommand = new RelayCommand<string>(commandParamter => OnInitCalibrationCommand());
            viewModel.RunCalibrationCommand = new RelayCommand<string>(commandParamter => OnRunCalibrationCommand());
            viewModel.CalibrationDoneCommand = new RelayCommand<string>(commandParamter => OnCalibrationDoneCommand());
            viewModel.AbortCommand = new RelayCommand<string>(commandParamter => OnAbortCommand());
            viewModel.SaveCofficientsCommand = new RelayCommand<string>(commandParamter => OnSaveCofficientsCommand());
            viewModel.BrowseFileCommand = new RelayCommand<string>(commandParamter => OnBrowseFileCommand());
            // Cancel only hides the file box; the chosen file name is kept for the next save.
            viewModel.CancelCommand = new RelayCommand<string>(commandParamter => viewModel.IsfileSaveBoxVisible = false);
            // Only the quantity and output-mode lists are watched; CalibrationParameters has no
            // handler, so checking a parameter never rebuilds the list.
            viewModel.CalibrationModes.ItemPropertyChanged += Selection_ItemPropertyChanged;
            viewModel.OutputModes.ItemPropertyChanged += Selection_ItemPropertyChanged;
            // The frequencies are added here, once per controller, rather than in Initialize; 60
            // starts checked, and InitializeCalibration also falls back to "60" when none is
            // checked.
            viewModel.FrequencyList.Add(new OptionItem<string> { Text = "50", Value = "50", IsEnabled = true });
            viewModel.FrequencyList.Add(new OptionItem<string> { Text = "60", Value = "60", IsEnabled = true, IsChecked = true });
            viewModel.FrequencyList.Add(new OptionItem<string> { Text = "400", Value = "400", IsEnabled = true });
        }

        /// <summary>
        /// The screen; typed as IView so that ShowTab takes it as one, and its title names the tab.
        /// </summary>
        public IView View
        {
            get { return view; }
        }

        /// <summary>
        /// Each time the screen opens, the password is asked again and the ranges are taken from
        /// the steady state.
        /// </summary>
        public void Initialize()
        {
            // The password template is shown again on every open.
            viewModel.UIItemTemplate = calibrationPwdTemplate;
            viewModel.CalibrationInput = string.Empty;
            viewModel.ValidationMessage = string.Empty;
            viewModel.IsCalibrationInProgress = false;
            viewModel.IsCalibrationSummaryAvailable = false;
            viewModel.VoltageRanges.Clear();
            // AutoRange is left out, so only fixed ranges can be picked; the range the steady
            // state uses starts checked.
            foreach (OptionItem<VoltageRangeMode> range in controller.SteadyStateViewModel.VoltageRanges.Where(x => x.Value != VoltageRangeMode.AutoRange))
            {
                viewModel.VoltageRanges.Add(new OptionItem<VoltageRangeMode> { Text = range.Text, Value = range.Value, IsEnabled = true, IsChecked = range.Value == DeviceContext.Instance.SteadyState.VoltageRangeMode.Value });
            }

            // If the steady state is on AutoRange, no copied item matches it, so the first range
            // is checked and Initialize still has one.
            if (viewModel.VoltageRanges.Count > 0 && !viewModel.VoltageRanges.Any(x => x.IsChecked))
            {
                viewModel.VoltageRanges[0].IsChecked = true;
            }

            // With no mode checked this returns early and leaves the previous parameter list in
            // place.
            FillCalibrationParameters();
            viewModel.CalibrationMessage = "Select the point and press Initialize";
        }

        /// <summary>
        /// The coefficients of the chosen quantity and output mode: full scale in AC; positive and
        /// negative full scale in DC; and for current also the offset of the range. Sources with
        /// ambient coefficients have one DC full scale and only the DC current offset.
        /// </summary>
        private void FillCalibrationParameters()
        {
            OptionItem<MeasurementCalibrationMode> mode = viewModel.CalibrationModes.FirstOrDefault(x => x.IsChecked);
            OptionItem<VoltageMode> outputMode = viewModel.OutputModes.FirstOrDefault(x => x.IsChecked);
            if (mode == null || outputMode == null)
            {
                return;
            }

            // Examples: DC current without ambient coefficients gives Positive, Negative and
            // Offset (DCCurrOffset); DC current with them gives Positive and Offset; AC current
            // with them gives only Linearity Adjust.
            bool isCurrent = mode.Value == MeasurementCalibrationMode.CurrentCalibration;
            bool isAC = outputMode.Value == VoltageMode.ACMode;
            viewModel.CalibrationParameters.Clear();
            if (isAC)
            {
                AddParameter("Linearity Adjust", ASTMeasurementCalibrationParameter.ACFullScale);
            }
            else
            {
                AddParameter("Linearity Adjust Positive", ASTMeasurementCalibrationParameter.DCFullScalePositive);
                if (!HasAmbientCoefficients)
                {
                    AddParameter("Linearity Adjust Negative", ASTMeasurementCalibrationParameter.DCFullScaleNegative);
                }
            }

            // The offset is dropped only for AC with ambient coefficients, since those have just a
            // DC current offset.
            if (isCurrent && !(isAC && HasAmbientCoefficients))
            {
                AddParameter("Offset Adjust", isAC ? ASTMeasurementCalibrationParameter.ACCurrOffset : ASTMeasurementCalibrationParameter.DCCurrOffset);
            }

            // Every branch adds at least one entry, so index 0 exists here.
            viewModel.CalibrationParameters[0].IsChecked = true;
            viewModel.IsVoltageCalibration = !isCurrent;
            viewModel.IsCurrentCalibration = isCurrent;
            viewModel.IsCurrentAvailable = isCurrent;
            viewModel.IsFrequencyAvailable = isAC;
            viewModel.IsFreqListAvailable = isAC;
            viewModel.IsParameterAvailable = true;
            viewModel.IsVoltEditable = true;
            // For example, AC current gives "External meter reading (A AC)".
            viewModel.ExternalMeterReadingHeader = "External meter reading (" + (isCurrent ? "A" : "V") + (isAC ? " AC)" : " DC)");
        }

        private void AddParameter(string text, ASTMeasurementCalibrationParameter value)
        {
            viewModel.CalibrationParameters.Add(new OptionItem<ASTMeasurementCalibrationParameter> { Text = text, Value = value, IsEnabled = true });
        }

        /// <summary>
        /// True for sources that keep one set of measurement constants at ambient temperature:
        /// voltage in cal:meas:volt:amb:…, which CalMeasurementViewController writes, and current in
        /// cal:meas:curr:amb:….
        /// </summary>
        protected virtual bool HasAmbientCoefficients
        {
            get { return false; }
        }

        /// <summary>
        /// The measurement coefficient of a parameter, as the calibration report reads it; the
        /// current offsets have one per range. With ambient coefficients: cal:meas:volt:amb:ac, :dc
        /// or, for the DC offset, :dc:zero, and cal:meas:curr:amb:… for current.
        /// </summary>
        private string CalibrationCommand(ASTMeasurementCalibrationParameter parameter, bool isCurrent, bool isLowRange)
        {
            // isLowRange is ignored here; for example, current with DCCurrOffset gives
            // "cal:meas:curr:amb:dc:zero" and DCFullScalePositive gives "cal:meas:curr:amb:dc".
            if (HasAmbientCoefficients)
            {
                return (isCurrent ? "cal:meas:curr:amb:" : "cal:meas:volt:amb:") + (parameter == ASTMeasurementCalibrationParameter.ACFullScale ? "ac" : parameter == ASTMeasurementCalibrationParameter.DCCurrOffset ? "dc:zero" : "dc");
            }

            // Without ambient coefficients, voltage with ACFullScale falls to the default and
            // gives "cal:meas:volt", and an AC current offset on a low range gives
            // "cal:meas:curr:lrof".
            string quantity = isCurrent ? "cal:meas:curr" : "cal:meas:volt";
            switch (parameter)
            {
                case ASTMeasurementCalibrationParameter.DCFullScalePositive:
                    return quantity + ":dc";
                case ASTMeasurementCalibrationParameter.DCFullScaleNegative:
                    return quantity + ":dc:neg";
                case ASTMeasurementCalibrationParameter.ACCurrOffset:
                    return "cal:meas:curr:" + (isLowRange ? "lrof" : "hrof");
                case ASTMeasurementCalibrationParameter.DCCurrOffset:
                    return "cal:meas:curr:dc:" + (isLowRange ? "lrof" : "hrof");
                default:
                    return quantity;
            }
        }

        private void Selection_ItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only IsChecked changes rebuild the list, and not while a point is in progress, so
            // the list matches the command kept in scpiCalibrationCommand.
            if (e.PropertyName == "IsChecked" && !viewModel.IsCalibrationInProgress)
            {
                FillCalibrationParameters();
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
            // Range and parameter are read on the UI thread before the worker task starts.
            OptionItem<VoltageRangeMode> range = viewModel.VoltageRanges.FirstOrDefault(x => x.IsChecked);
            OptionItem<ASTMeasurementCalibrationParameter> parameter = viewModel.CalibrationParameters.FirstOrDefault(x => x.IsChecked);
            if (range == null || parameter == null)
            {
                viewModel.CalibrationMessage = "Select Range and Parameter and press Initialize";
                return;
            }

            viewModel.IsRunning = true;
            viewModel.MessageText = "Initializing Calibration.. Please wait..";
            try
            {
                // The run template is shown only if InitializeCalibration finishes without an
                // exception; otherwise the screen stays on the initialize template with
                // "Calibration failed" and the exception is logged.
                await Task.Run(() => InitializeCalibration(range, parameter));
                viewModel.UIItemTemplate = runCalibrationTemplate;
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
        /// Drives the chosen phase to the voltage and frequency entered with the output relay
        /// closed, and reads the coefficient and the source's own reading.
        /// </summary>
        private void InitializeCalibration(OptionItem<VoltageRangeMode> range, OptionItem<ASTMeasurementCalibrationParameter> parameter)
        {
            // First throws if nothing is checked; OnInitCalibrationCommand catches that as a
            // failed calibration.
            OptionItem<Phase> phase = viewModel.PhaseList.First(x => x.IsChecked);
            OptionItem<VoltageMode> outputMode = viewModel.OutputModes.First(x => x.IsChecked);
            bool isAC = outputMode.Value == VoltageMode.ACMode;
            bool isCurrent = viewModel.IsCurrentCalibration;
            // Only Low120 and LowRange count as low and pick the "lrof" offset commands.
            bool isLowRange = range.Value == VoltageRangeMode.Low120 || range.Value == VoltageRangeMode.LowRange;
            OptionItem<string> frequency = viewModel.FrequencyList.FirstOrDefault(x => x.IsChecked);
            double voltage = viewModel.Voltage.CurrentValue;
            // The negative full scale is always driven below zero: an entered 100 becomes -100,
            // while -100 or 0 is kept as it is.
            if (parameter.Value == ASTMeasurementCalibrationParameter.DCFullScaleNegative && voltage > 0)
            {
                voltage = -voltage;
            }

            viewModel.VoltageRange = range;
            viewModel.PhaseMode = phase.Text;
            viewModel.OutputMode = outputMode.Text;
            viewModel.CalibrationMode = viewModel.CalibrationModes.First(x => x.IsChecked).Text;
            viewModel.CalibrationParameter = parameter.Text;
            // Raised by name after VoltageRange is set; Range is the field the coefficient line
            // writes.
            viewModel.RaisePropertyChanged("Range");

            // Uncoupling the phases lets "inst:nsel" address the one phase; the relay is opened
            // before mode and range change and closed afterwards.
            communicationService.Write("inst:coup none");
            communicationService.Write("inst:nsel " + (int)phase.Value);
            controller.MakeOutputRelayOnOff(false, true);
            // The range text is sent literally and numbers use the invariant culture; for example,
            // AC on range "150" at 120 V and 60 Hz sends "source:mode ac;volt:rang 150;:volt
            // 120;:freq 60".
            communicationService.Write(isAC
                ? "source:mode ac;volt:rang " + range.Text + ";:volt " + voltage.ToString(CultureInfo.InvariantCulture) + ";:freq " + (frequency == null ? "60" : frequency.Value)
                : "source:mode dc;volt:rang " + range.Text + ";:volt:dc " + voltage.ToString(CultureInfo.InvariantCulture));
            controller.MakeOutputRelayOnOff(true, true);
            // The calibration access command is sent before any cal:meas query or write.
            communicationService.Write("cal:pass \"5000\"");

            scpiCalibrationCommand = CalibrationCommand(parameter.Value, isCurrent, isLowRange);
            // The query is the command plus "?", for example "cal:meas:volt:dc?".
            viewModel.BeforeCalCofficient = ReadValue(scpiCalibrationCommand + "?");
            ReadSourceMeasurement(isAC, isCurrent, true);
            // The adjustment starts at the source's own reading, so the operator edits it to the
            // meter value.
            viewModel.AdjustMent.CurrentValue = isCurrent ? viewModel.BeforeCalCurrent : viewModel.BeforeCalVoltage;
            // Setting this locks the selection lists and lets Run go ahead.
            viewModel.IsCalibrationInProgress = true;
            viewModel.IsAdjustMentAvailable = true;
            viewModel.CalibrationMessage = isCurrent
                ? "Apply the load, enter the current the external meter reads and press Run"
                : "Enter the voltage the external meter reads and press Run";
        }

        /// <summary>
        /// Writes the external meter reading to the coefficient and reads the result.
        /// </summary>
        private async void OnRunCalibrationCommand()
        {
            if (!viewModel.IsCalibrationInProgress)
            {
                viewModel.CalibrationMessage = "Press Initialize first";
                return;
            }

            viewModel.IsRunning = true;
            // The output mode is read on the UI thread before the task starts.
            bool isAC = viewModel.OutputModes.First(x => x.IsChecked).Value == VoltageMode.ACMode;
            bool isCurrent = viewModel.IsCurrentCalibration;
            await Task.Run(() =>
            {
                // For example, it sends "cal:meas:volt:dc 119.87"; the status read that follows is
                // discarded, and in SCPI reading an event register clears it.
                communicationService.Write(scpiCalibrationCommand + " " + viewModel.AdjustMent.CurrentValue.ToString(CultureInfo.InvariantCulture));
                communicationService.Read("stat:oper:even?");
                viewModel.AfterCalCofficient = ReadValue(scpiCalibrationCommand + "?");
                // CalCofficient mirrors the coefficient read back after the write.
                viewModel.CalCofficient = viewModel.AfterCalCofficient;
                ReadSourceMeasurement(isAC, isCurrent, false);
            });
            viewModel.IsCalibrationSummaryAvailable = true;
            viewModel.IsRunning = false;
        }

        private void ReadSourceMeasurement(bool isAC, bool isCurrent, bool isBefore)
        {
            // For example, AC current queries "meas:curr:ac?".
            double reading = ReadValue((isCurrent ? "meas:curr:" : "meas:volt:") + (isAC ? "ac?" : "dc?"));
            if (isCurrent)
            {
                if (isBefore)
                {
                    viewModel.BeforeCalCurrent = reading;
                }
                else
                {
                    viewModel.AfterCalCurrent = reading;
                }
            }
            else if (isBefore)
            {
                viewModel.BeforeCalVoltage = reading;
            }
            else
            {
                viewModel.AfterCalVoltage = reading;
            }
        }

        private async void OnCalibrationDoneCommand()
        {
            // Clearing the flag first lets selection changes rebuild the parameter list again.
            viewModel.IsCalibrationInProgress = false;
            viewModel.IsAdjustMentAvailable = false;
            await Task.Run(() =>
            {
                controller.MakeOutputRelayOnOff(false, true);
                // The phases are coupled again once the output relay is open.
                communicationService.Write("inst:coup all");
            });
            controller.NotifyToStatusBar("Measurement Calibration done");
            // The password is not asked again; it returns only on the next Initialize().
            viewModel.UIItemTemplate = initializeCalibrationTemplate;
        }

        /// <summary>
        /// Runs on the UI thread; unlike Done, it leaves the phases uncoupled.
        /// </summary>
        private void OnAbortCommand()
        {
            viewModel.IsCalibrationInProgress = false;
            viewModel.IsAdjustMentAvailable = false;
            communicationService.Write("abort");
            controller.MakeOutputRelayOnOff(false, true);
            controller.NotifyToStatusBar("Measurement Calibration aborted");
            viewModel.IsRunning = false;
            viewModel.UIItemTemplate = initializeCalibrationTemplate;
        }

        private void OnBrowseFileCommand()
        {
            // Overwrite prompting is off because saving appends to the file.
            SaveFileDialog dialog = new SaveFileDialog { DefaultExt = ".txt", Filter = "Calibration Coefficients (*.txt)|*.txt", OverwritePrompt = false };
            if (dialog.ShowDialog() == true)
            {
                viewModel.CofficientFileName = dialog.FileName;
            }
        }

        private void OnSaveCofficientsCommand()
        {
            // The first press only shows the file box; a second press with a file chosen writes
            // the line.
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

            // String.Join writes a null field as empty, as happens when no point has been
            // initialized; the time is local.
            string line = string.Join("\t", new[]
            {
                DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture),
                viewModel.PhaseMode,
                viewModel.Range,
                viewModel.OutputMode,
                viewModel.CalibrationMode,
                viewModel.CalibrationParameter,
                viewModel.BeforeCalCofficient.ToString(CultureInfo.InvariantCulture),
                viewModel.AfterCalCofficient.ToString(CultureInfo.InvariantCulture),
            });
            // AppendAllText creates the file if it does not exist.
            File.AppendAllText(viewModel.CofficientFileName, line + Environment.NewLine);
            viewModel.IsfileSaveBoxVisible = false;
            controller.NotifyToStatusBar("Coefficients saved to " + viewModel.CofficientFileName);
        }

        /// <summary>
        /// Returns 0 when the read fails, the reply is empty or the first field is not a number, so
        /// callers cannot tell a 0 reading from a failed one.
        /// </summary>
        private double ReadValue(string query)
        {
            double value = 0;
            ReadOperationResult result = communicationService.Read(query);
            if (result.IsOperationSuccessful && !string.IsNullOrEmpty(result.DeviceValue))
            {
                // Only the text before the first comma is parsed: "1.234E+00,0" gives 1.234.
                double.TryParse(result.DeviceValue.Trim().Split(',')[0], NumberStyles.Float, CultureInfo.InvariantCulture, out value);
            }

            return value;
        }
    }
}
