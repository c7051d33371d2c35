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
        private bool isCalibrationInitialized;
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

        public ObservableCollectionEx<OptionItem<Phase>> PhaseList { get; set; }

        public ObservableCollectionEx<OptionItem<VoltageRangeMode>> VoltageRanges { get; set; }

        public ObservableCollectionEx<OptionItem<CalibrationOutputParameter>> CalibrationParameters { get; set; }

        public ObservableCollectionEx<OptionItem<VoltageMode>> OutputModes { get; set; }

        public ObservableCollectionEx<OptionItem<OutputCalibrationMode>> CalibrationModes { get; set; }

        public ICommand RunCalibrationCommand { get; set; }

        public ICommand InitCalibrationCommand { get; set; }

        public ICommand AbortCommand { get; set; }

        public ICommand ValidatePasswordCommand { get; set; }

        public ICommand CalibrationDoneCommand { get; set; }

        public ICommand CalibrationResetOutputCommand { get; set; }

        public ICommand BrowseFileCommand { get; set; }

        public ICommand CancelCommand { get; set; }

        public ICommand SaveCofficientsCommand { get; set; }

        public DataTemplate UIItemTemplate
        {
            get { return uiItemTemplate; }
            set { uiItemTemplate = value; RaisePropertyChanged("UIItemTemplate"); }
        }

        public string Voltage
        {
            get { return voltage; }
            set { voltage = value; RaisePropertyChanged("Voltage"); }
        }

        public string OutputMode
        {
            get { return outputMode; }
            set { outputMode = value; RaisePropertyChanged("OutputMode"); }
        }

        public string PhaseMode
        {
            get { return phaseMode; }
            set { phaseMode = value; RaisePropertyChanged("PhaseMode"); }
        }

        public string CalibrationParameter
        {
            get { return calibrationParameter; }
            set { calibrationParameter = value; RaisePropertyChanged("CalibrationParameter"); }
        }

        public string CalibrationMode
        {
            get { return calibrationMode; }
            set { calibrationMode = value; RaisePropertyChanged("CalibrationMode"); }
        }

        public double AfterCalVoltage
        {
            get { return afterCalVoltage; }
            set { afterCalVoltage = value; RaisePropertyChanged("AfterCalVoltage"); }
        }

        public double BeforeCalVoltage
        {
            get { return beforeCalVoltage; }
            set { beforeCalVoltage = value; RaisePropertyChanged("BeforeCalVoltage"); }
        }

        public double AfterCalCofficient
        {
            get { return afterCalCofficient; }
            set { afterCalCofficient = value; RaisePropertyChanged("AfterCalCofficient"); }
        }

        public double BeforeCalCofficient
        {
            get { return beforeCalCofficient; }
            set { beforeCalCofficient = value; RaisePropertyChanged("BeforeCalCofficient"); }
        }

        public SettingRangeWithValue VoltageSetting
        {
            get { return voltageSetting; }
            set { voltageSetting = value; RaisePropertyChanged("VoltageSetting"); }
        }

        public SettingRangeWithValueForOutputCalibration AdjustMent
        {
            get { return adjustMent; }
            set { adjustMent = value; RaisePropertyChanged("AdjustMent"); }
        }

        public string CalibrationMessage
        {
            get { return calibrationMessage; }
            set { calibrationMessage = value; RaisePropertyChanged("CalibrationMessage"); }
        }

        public string CalibrationText
        {
            get { return calibrationText; }
            set { calibrationText = value; RaisePropertyChanged("CalibrationText"); }
        }

        public string CofficientFileName
        {
            get { return cofficientFileName; }
            set { cofficientFileName = value; RaisePropertyChanged("CofficientFileName"); }
        }

        public bool IsfileSaveBoxVisible
        {
            get { return isfileSaveBoxVisible; }
            set { isfileSaveBoxVisible = value; RaisePropertyChanged("IsfileSaveBoxVisible"); }
        }

        public bool IsRunning
        {
            get { return isRunning; }
            set { isRunning = value; RaisePropertyChanged("IsRunning"); }
        }

        public string MessageText
        {
            get { return messageText; }
            set { messageText = value; RaisePropertyChanged("MessageText"); }
        }

        public string CalibrationInput
        {
            get { return calibrationInput; }
            set { calibrationInput = value; RaisePropertyChanged("CalibrationInput"); }
        }

        public string ValidationMessage
        {
            get { return validationMessage; }
            set { validationMessage = value; RaisePropertyChanged("ValidationMessage"); }
        }

        public bool IsVoltageCalibration
        {
            get { return isVoltageCalibration; }
            set { isVoltageCalibration = value; RaisePropertyChanged("IsVoltageCalibration"); }
        }

        public bool IsCalibrationInitialized
        {
            get { return isCalibrationInitialized; }
            set { isCalibrationInitialized = value; RaisePropertyChanged("IsCalibrationInitialized"); }
        }

        public bool IsCalibrationInProgress
        {
            get { return isCalibrationInProgress; }
            set { isCalibrationInProgress = value; RaisePropertyChanged("IsCalibrationInProgress"); }
        }

        public string VoltageRangeText
        {
            get { return voltageRangeText; }
            set { voltageRangeText = value; RaisePropertyChanged("VoltageRangeText"); }
        }

        public double FrequencyValue
        {
            get { return frequencyValue; }
            set { frequencyValue = value; RaisePropertyChanged("FrequencyValue"); }
        }

        public bool IsVoltageBoxVisible
        {
            get { return isVoltageBoxVisible; }
            set { isVoltageBoxVisible = value; RaisePropertyChanged("IsVoltageBoxVisible"); }
        }

        public bool IsFrequencyBoxVisible
        {
            get { return isFrequencyBoxVisible; }
            set { isFrequencyBoxVisible = value; RaisePropertyChanged("IsFrequencyBoxVisible"); }
        }

        public bool IsPhaseCalibration
        {
            get { return isPhaseCalibration; }
            set { isPhaseCalibration = value; RaisePropertyChanged("IsPhaseCalibration"); }
        }
    }
}
