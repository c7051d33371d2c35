using NorveRex.PresentationEntities;
using PowerSeries.Common.Enums;
using PowerSeries.Core.Mvvm.Extensions;
using PowerSeries.UiPlugin.Core;
using System.Windows.Input;

namespace NorveRex.Views
{
    /// <summary>
    /// Screen state of the generic output calibration: the password, the phase, the range
    /// (Low120 or High240) and parameter to calibrate, the adjustment written live to the source,
    /// and the sync point used by phase calibration. Every setter raises PropertyChanged under its
    /// own name.
    /// </summary>
    public class CalibrationOutputViewModel : BaseViewModel, IViewModel
    {
        private string calibrationInput;
        private string validationMessage;
        private bool canBeViewed;
        private string calibrationMessage;
        private bool isPhageEnganged;
        private double syncVoltage;
        private double syncFrequency;
        private bool isCalibrationInProgress;
        private bool isRunning;

        /// <summary>
        /// Phase A, the low range and the AC offset start checked, so one item of each group is
        /// always checked as the controller expects.
        /// </summary>
        public CalibrationOutputViewModel()
        {
            AdjustMent = new SettingRangeWithValueForOutputCalibration { Min = -32767, Max = 32768 };
            PhaseList = new ObservableCollectionEx<OptionItem<Phase>>();
            PhaseList.Add(new OptionItem<Phase> { Text = "\u00D8A", Value = Phase.A, IsEnabled = true, IsChecked = true });
            PhaseList.Add(new OptionItem<Phase> { Text = "\u00D8B", Value = Phase.B, IsEnabled = true });
            PhaseList.Add(new OptionItem<Phase> { Text = "\u00D8C", Value = Phase.C, IsEnabled = true });
            VoltageRanges = new ObservableCollectionEx<OptionItem<VoltageRangeMode>>();
            VoltageRanges.Add(new OptionItem<VoltageRangeMode> { Text = "120", Value = VoltageRangeMode.Low120, IsEnabled = true, IsChecked = true });
            VoltageRanges.Add(new OptionItem<VoltageRangeMode> { Text = "240", Value = VoltageRangeMode.High240, IsEnabled = true });
            CalibrationParameters = new ObservableCollectionEx<OptionItem<CalibrationOutputParameter>>();
            CalibrationParameters.Add(new OptionItem<CalibrationOutputParameter> { Text = "AC Offset", Value = CalibrationOutputParameter.ACOffset, IsEnabled = true, IsChecked = true });
            CalibrationParameters.Add(new OptionItem<CalibrationOutputParameter> { Text = "AC Full Scale 60 Hz", Value = CalibrationOutputParameter.ACFullScale60Hz, IsEnabled = true });
            CalibrationParameters.Add(new OptionItem<CalibrationOutputParameter> { Text = "AC Full Scale 400 Hz", Value = CalibrationOutputParameter.ACFullScale400Hz, IsEnabled = true });
            CalibrationParameters.Add(new OptionItem<CalibrationOutputParameter> { Text = "DC Offset", Value = CalibrationOutputParameter.DCOffset, IsEnabled = true });
            CalibrationParameters.Add(new OptionItem<CalibrationOutputParameter> { Text = "DC Positive Full Scale", Value = CalibrationOutputParameter.DCPosFullScale, IsEnabled = true });
            CalibrationParameters.Add(new OptionItem<CalibrationOutputParameter> { Text = "DC Negative Full Scale", Value = CalibrationOutputParameter.DCNegFullScale, IsEnabled = true });
            CalibrationParameters.Add(new OptionItem<CalibrationOutputParameter> { Text = "Phase", Value = CalibrationOutputParameter.PhaseCalibration, IsEnabled = true });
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
        /// The adjustment; its range is -360 to 360 for phase and -32767 to 32768 otherwise.
        /// </summary>
        public SettingRangeWithValueForOutputCalibration AdjustMent { get; set; }

        /// <summary>
        /// Starts the calibration of the checked point.
        /// </summary>
        public ICommand RunCalibrationCommand { get; set; }

        /// <summary>
        /// Stops the calibration without saving it.
        /// </summary>
        public ICommand AbortCommand { get; set; }

        /// <summary>
        /// Checks the password entered in CalibrationInput.
        /// </summary>
        public ICommand ValidatePasswordCommand { get; set; }

        /// <summary>
        /// Ends the calibration of the point and puts the steady-state output back.
        /// </summary>
        public ICommand CalibrationDoneCommand { get; set; }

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
        /// True once the password is accepted; the calibration controls are shown only then.
        /// </summary>
        public bool CanBeViewed
        {
            get { return canBeViewed; }
            set { canBeViewed = value; RaisePropertyChanged("CanBeViewed"); }
        }

        /// <summary>
        /// The instruction shown for the running calibration.
        /// </summary>
        public string CalibrationMessage
        {
            get { return calibrationMessage; }
            set { calibrationMessage = value; RaisePropertyChanged("CalibrationMessage"); }
        }

        /// <summary>
        /// True while phase calibration is chosen; the sync voltage and frequency are shown then.
        /// </summary>
        public bool IsPhageEnganged
        {
            get { return isPhageEnganged; }
            set { isPhageEnganged = value; RaisePropertyChanged("IsPhageEnganged"); }
        }

        /// <summary>
        /// The voltage of the sync point for phase calibration (V).
        /// </summary>
        public double SyncVoltage
        {
            get { return syncVoltage; }
            set { syncVoltage = value; RaisePropertyChanged("SyncVoltage"); }
        }

        /// <summary>
        /// The frequency of the sync point for phase calibration (Hz).
        /// </summary>
        public double SyncFrequency
        {
            get { return syncFrequency; }
            set { syncFrequency = value; RaisePropertyChanged("SyncFrequency"); }
        }

        /// <summary>
        /// True while a point is being calibrated.
        /// </summary>
        public bool IsCalibrationInProgress
        {
            get { return isCalibrationInProgress; }
            set { isCalibrationInProgress = value; RaisePropertyChanged("IsCalibrationInProgress"); }
        }

        /// <summary>
        /// True while a calibration run is under way.
        /// </summary>
        public bool IsRunning
        {
            get { return isRunning; }
            set { isRunning = value; RaisePropertyChanged("IsRunning"); }
        }
    }
}
