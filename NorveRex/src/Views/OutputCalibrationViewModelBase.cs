using NorveRex.PresentationEntities;
using PowerSeries.Common.Enums;
using PowerSeries.Core.Mvvm.Extensions;
using PowerSeries.UiPlugin.Core;
using System.Windows;
using System.Windows.Input;

namespace NorveRex.Views
{
    /// <summary>
    /// Screen state of an output calibration screen for families whose screen keeps no state
    /// beyond what OutputCalibrationController uses: the choices of the calibration point, the
    /// before and after readings, the adjustment and the coefficient file. Every setter raises
    /// PropertyChanged under its own name.
    /// </summary>
    public abstract class OutputCalibrationViewModelBase : BaseViewModel, IViewModel, IOutputCalibrationViewModel
    {
        private DataTemplate uiItemTemplate;
        private string voltage;
        private string outputMode;
        private string phaseMode;
        private string calibrationParameter;
        private string calibrationMode;
        private double afterCalVoltage;
        private double beforeCalVoltage;
        private double afterCalCofficient;
        private double beforeCalCofficient;
        private SettingRangeWithValue voltageSetting;
        private SettingRangeWithValueForOutputCalibration adjustMent;
        private string calibrationMessage;
        private string calibrationText;
        private string cofficientFileName;
        private bool isfileSaveBoxVisible;
        private bool isRunning;
        private string messageText;
        private string calibrationInput;
        private string validationMessage;
        private bool isVoltageCalibration;
        private bool isCalibrationInProgress;
        private string voltageRangeText;
        private double frequencyValue;
        private bool isVoltageBoxVisible;
        private bool isFrequencyBoxVisible;
        private bool isPhaseCalibration;

        /// <summary>
        /// Phase A, voltage calibration and AC output start checked; the ranges and parameters are
        /// filled by the controller.
        /// </summary>
        protected OutputCalibrationViewModelBase()
        {
            VoltageSetting = new SettingRangeWithValue();
            AdjustMent = new SettingRangeWithValueForOutputCalibration();
            PhaseList = new ObservableCollectionEx<OptionItem<Phase>>();
            PhaseList.Add(new OptionItem<Phase>() { Text = "\u00D8A", Value = Phase.A, IsEnabled = true, IsChecked = true });
            PhaseList.Add(new OptionItem<Phase>() { Text = "\u00D8B", Value = Phase.B, IsEnabled = true });
            PhaseList.Add(new OptionItem<Phase>() { Text = "\u00D8C", Value = Phase.C, IsEnabled = true });
            VoltageRanges = new ObservableCollectionEx<OptionItem<VoltageRangeMode>>();
            CalibrationParameters = new ObservableCollectionEx<OptionItem<CalibrationOutputParameter>>();
            CalibrationModes = new ObservableCollectionEx<OptionItem<OutputCalibrationMode>>();
            CalibrationModes.Add(new OptionItem<OutputCalibrationMode>() { Text = "Voltage Calibration", Value = OutputCalibrationMode.VoltageCalibration, IsEnabled = true, IsChecked = true });
            CalibrationModes.Add(new OptionItem<OutputCalibrationMode>() { Text = "Phase Calibration", Value = OutputCalibrationMode.PhaseCalibration, IsEnabled = true });
            OutputModes = new ObservableCollectionEx<OptionItem<VoltageMode>>();
            OutputModes.Add(new OptionItem<VoltageMode>() { Text = "AC", Value = VoltageMode.AC, IsEnabled = true, IsChecked = true });
            OutputModes.Add(new OptionItem<VoltageMode>() { Text = "DC", Value = VoltageMode.DC, IsEnabled = true });
        }

        /// <summary>
        /// The phases; the checked one is calibrated.
        /// </summary>
        public ObservableCollectionEx<OptionItem<Phase>> PhaseList { get; set; }

        /// <summary>
        /// The voltage ranges; the checked one is calibrated.
        /// </summary>
        public ObservableCollectionEx<OptionItem<VoltageRangeMode>> VoltageRanges { get; set; }

        /// <summary>
        /// The calibration points; the checked one is calibrated.
        /// </summary>
        public ObservableCollectionEx<OptionItem<CalibrationOutputParameter>> CalibrationParameters { get; set; }

        /// <summary>
        /// AC or DC output; the checked one is calibrated.
        /// </summary>
        public ObservableCollectionEx<OptionItem<VoltageMode>> OutputModes { get; set; }

        /// <summary>
        /// Voltage or phase calibration; the checked one is done.
        /// </summary>
        public ObservableCollectionEx<OptionItem<OutputCalibrationMode>> CalibrationModes { get; set; }

        /// <summary>
        /// Reads the coefficient of the initialized point and starts its adjustment.
        /// </summary>
        public ICommand RunCalibrationCommand { get; set; }

        /// <summary>
        /// Sets the source to the chosen phase, range and point.
        /// </summary>
        public ICommand InitCalibrationCommand { get; set; }

        /// <summary>
        /// Stops the calibration.
        /// </summary>
        public ICommand AbortCommand { get; set; }

        /// <summary>
        /// Checks the password entered in CalibrationInput.
        /// </summary>
        public ICommand ValidatePasswordCommand { get; set; }

        /// <summary>
        /// Ends the calibration of the point.
        /// </summary>
        public ICommand CalibrationDoneCommand { get; set; }

        /// <summary>
        /// Puts the output back and returns to the initialize step.
        /// </summary>
        public ICommand CalibrationResetOutputCommand { get; set; }

        /// <summary>
        /// Chooses the file the coefficients are saved to.
        /// </summary>
        public ICommand BrowseFileCommand { get; set; }

        /// <summary>
        /// Closes the save box.
        /// </summary>
        public ICommand CancelCommand { get; set; }

        /// <summary>
        /// Saves the coefficients to CofficientFileName.
        /// </summary>
        public ICommand SaveCofficientsCommand { get; set; }

        /// <summary>
        /// The template of the present step (password, initialize or run).
        /// </summary>
        public DataTemplate UIItemTemplate
        {
            get { return uiItemTemplate; }
            set { uiItemTemplate = value; RaisePropertyChanged("UIItemTemplate"); }
        }

        /// <summary>
        /// The output voltage of the point, as text (V).
        /// </summary>
        public string Voltage
        {
            get { return voltage; }
            set { voltage = value; RaisePropertyChanged("Voltage"); }
        }

        /// <summary>
        /// The text of the checked output mode.
        /// </summary>
        public string OutputMode
        {
            get { return outputMode; }
            set { outputMode = value; RaisePropertyChanged("OutputMode"); }
        }

        /// <summary>
        /// The text of the checked phase.
        /// </summary>
        public string PhaseMode
        {
            get { return phaseMode; }
            set { phaseMode = value; RaisePropertyChanged("PhaseMode"); }
        }

        /// <summary>
        /// The text of the checked calibration point.
        /// </summary>
        public string CalibrationParameter
        {
            get { return calibrationParameter; }
            set { calibrationParameter = value; RaisePropertyChanged("CalibrationParameter"); }
        }

        /// <summary>
        /// The text of the checked calibration mode.
        /// </summary>
        public string CalibrationMode
        {
            get { return calibrationMode; }
            set { calibrationMode = value; RaisePropertyChanged("CalibrationMode"); }
        }

        /// <summary>
        /// The output voltage measured after the adjustment (V).
        /// </summary>
        public double AfterCalVoltage
        {
            get { return afterCalVoltage; }
            set { afterCalVoltage = value; RaisePropertyChanged("AfterCalVoltage"); }
        }

        /// <summary>
        /// The output voltage measured before the adjustment (V).
        /// </summary>
        public double BeforeCalVoltage
        {
            get { return beforeCalVoltage; }
            set { beforeCalVoltage = value; RaisePropertyChanged("BeforeCalVoltage"); }
        }

        /// <summary>
        /// The coefficient after the adjustment.
        /// </summary>
        public double AfterCalCofficient
        {
            get { return afterCalCofficient; }
            set { afterCalCofficient = value; RaisePropertyChanged("AfterCalCofficient"); }
        }

        /// <summary>
        /// The coefficient read before the adjustment.
        /// </summary>
        public double BeforeCalCofficient
        {
            get { return beforeCalCofficient; }
            set { beforeCalCofficient = value; RaisePropertyChanged("BeforeCalCofficient"); }
        }

        /// <summary>
        /// The output voltage of the point and its limits.
        /// </summary>
        public SettingRangeWithValue VoltageSetting
        {
            get { return voltageSetting; }
            set { voltageSetting = value; RaisePropertyChanged("VoltageSetting"); }
        }

        /// <summary>
        /// The adjustment written live to the source.
        /// </summary>
        public SettingRangeWithValueForOutputCalibration AdjustMent
        {
            get { return adjustMent; }
            set { adjustMent = value; RaisePropertyChanged("AdjustMent"); }
        }

        /// <summary>
        /// The instruction shown for the present step.
        /// </summary>
        public string CalibrationMessage
        {
            get { return calibrationMessage; }
            set { calibrationMessage = value; RaisePropertyChanged("CalibrationMessage"); }
        }

        /// <summary>
        /// The point and its coefficient, as shown while it is adjusted.
        /// </summary>
        public string CalibrationText
        {
            get { return calibrationText; }
            set { calibrationText = value; RaisePropertyChanged("CalibrationText"); }
        }

        /// <summary>
        /// The file the coefficients are saved to.
        /// </summary>
        public string CofficientFileName
        {
            get { return cofficientFileName; }
            set { cofficientFileName = value; RaisePropertyChanged("CofficientFileName"); }
        }

        /// <summary>
        /// Shows the box that saves the coefficients.
        /// </summary>
        public bool IsfileSaveBoxVisible
        {
            get { return isfileSaveBoxVisible; }
            set { isfileSaveBoxVisible = value; RaisePropertyChanged("IsfileSaveBoxVisible"); }
        }

        /// <summary>
        /// True while the source is being initialized or read.
        /// </summary>
        public bool IsRunning
        {
            get { return isRunning; }
            set { isRunning = value; RaisePropertyChanged("IsRunning"); }
        }

        /// <summary>
        /// The busy text shown while IsRunning.
        /// </summary>
        public string MessageText
        {
            get { return messageText; }
            set { messageText = value; RaisePropertyChanged("MessageText"); }
        }

        /// <summary>
        /// The password entered.
        /// </summary>
        public string CalibrationInput
        {
            get { return calibrationInput; }
            set { calibrationInput = value; RaisePropertyChanged("CalibrationInput"); }
        }

        /// <summary>
        /// The answer to a wrong password.
        /// </summary>
        public string ValidationMessage
        {
            get { return validationMessage; }
            set { validationMessage = value; RaisePropertyChanged("ValidationMessage"); }
        }

        /// <summary>
        /// True for voltage calibration, false for phase calibration.
        /// </summary>
        public bool IsVoltageCalibration
        {
            get { return isVoltageCalibration; }
            set { isVoltageCalibration = value; RaisePropertyChanged("IsVoltageCalibration"); }
        }

        /// <summary>
        /// True while the point is being adjusted.
        /// </summary>
        public bool IsCalibrationInProgress
        {
            get { return isCalibrationInProgress; }
            set { isCalibrationInProgress = value; RaisePropertyChanged("IsCalibrationInProgress"); }
        }

        /// <summary>
        /// The text of the checked range.
        /// </summary>
        public string VoltageRangeText
        {
            get { return voltageRangeText; }
            set { voltageRangeText = value; RaisePropertyChanged("VoltageRangeText"); }
        }

        /// <summary>
        /// The output frequency of the point (Hz).
        /// </summary>
        public double FrequencyValue
        {
            get { return frequencyValue; }
            set { frequencyValue = value; RaisePropertyChanged("FrequencyValue"); }
        }

        /// <summary>
        /// Shows the voltage entry (not for phase calibration).
        /// </summary>
        public bool IsVoltageBoxVisible
        {
            get { return isVoltageBoxVisible; }
            set { isVoltageBoxVisible = value; RaisePropertyChanged("IsVoltageBoxVisible"); }
        }

        /// <summary>
        /// Shows the frequency entry.
        /// </summary>
        public bool IsFrequencyBoxVisible
        {
            get { return isFrequencyBoxVisible; }
            set { isFrequencyBoxVisible = value; RaisePropertyChanged("IsFrequencyBoxVisible"); }
        }

        /// <summary>
        /// True for phase calibration.
        /// </summary>
        public bool IsPhaseCalibration
        {
            get { return isPhaseCalibration; }
            set { isPhaseCalibration = value; RaisePropertyChanged("IsPhaseCalibration"); }
        }
    }
}
