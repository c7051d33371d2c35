using NorveRex.PresentationEntities;
using PowerSeries.Common.Enums;
using PowerSeries.Core.Mvvm;
using PowerSeries.Core.Mvvm.Extensions;
using PowerSeries.UiPlugin.Core;

namespace NorveRex.Views
{
    /// <summary>
    /// State of the IEC 61000-4-13 calibration screen: the method (the potentiometers or the
    /// software constant), the phase, the inter-harmonic test signal, the calibration constant and
    /// the reading of the output.
    /// </summary>
    public class IEC413CalViewModel : BaseViewModel, IViewModel
    {
        private string calibrationInput;
        private string validationMessage;
        private bool canBeViewed;
        private double frequency = 110;
        private double level = 10;
        private double calibrationValue;
        private double beforeCalCofficient;
        private double measuredVoltage;
        private string calibrationMessage;
        private bool isCalibrationInProgress;

        /// <summary>
        /// The potentiometer method and phase A start checked.
        /// </summary>
        public IEC413CalViewModel()
        {
            CalibrationModes = new ObservableCollectionEx<OptionItem<IEC413CalibrationMode>>();
            CalibrationModes.Add(new OptionItem<IEC413CalibrationMode> { Text = "Potentiometer", Value = IEC413CalibrationMode.Pot, IsEnabled = true, IsChecked = true });
            CalibrationModes.Add(new OptionItem<IEC413CalibrationMode> { Text = "Software", Value = IEC413CalibrationMode.Cal, IsEnabled = true });
            PhaseList = new ObservableCollectionEx<OptionItem<Phase>>();
            PhaseList.Add(new OptionItem<Phase> { Text = "\u00D8A", Value = Phase.A, IsEnabled = true, IsChecked = true });
            PhaseList.Add(new OptionItem<Phase> { Text = "\u00D8B", Value = Phase.B, IsEnabled = true });
            PhaseList.Add(new OptionItem<Phase> { Text = "\u00D8C", Value = Phase.C, IsEnabled = true });
        }

        /// <summary>
        /// The calibration methods; the checked one is used.
        /// </summary>
        public ObservableCollectionEx<OptionItem<IEC413CalibrationMode>> CalibrationModes { get; set; }

        /// <summary>
        /// The phases; the checked one is calibrated.
        /// </summary>
        public ObservableCollectionEx<OptionItem<Phase>> PhaseList { get; set; }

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
        /// True once the password is accepted.
        /// </summary>
        public bool CanBeViewed
        {
            get { return canBeViewed; }
            set { canBeViewed = value; RaisePropertyChanged("CanBeViewed"); }
        }

        /// <summary>
        /// Frequency of the inter-harmonic test signal in hertz.
        /// </summary>
        public double Frequency
        {
            get { return frequency; }
            set { frequency = value; RaisePropertyChanged("Frequency"); }
        }

        /// <summary>
        /// Level of the inter-harmonic test signal in percent of the output voltage.
        /// </summary>
        public double Level
        {
            get { return level; }
            set { level = value; RaisePropertyChanged("Level"); }
        }

        /// <summary>
        /// The calibration constant; with the software method each change is sent to the source.
        /// </summary>
        public double CalibrationValue
        {
            get { return calibrationValue; }
            set { calibrationValue = value; RaisePropertyChanged("CalibrationValue"); }
        }

        /// <summary>
        /// The calibration constant read from the source before the calibration.
        /// </summary>
        public double BeforeCalCofficient
        {
            get { return beforeCalCofficient; }
            set { beforeCalCofficient = value; RaisePropertyChanged("BeforeCalCofficient"); }
        }

        /// <summary>
        /// The output voltage last measured (V).
        /// </summary>
        public double MeasuredVoltage
        {
            get { return measuredVoltage; }
            set { measuredVoltage = value; RaisePropertyChanged("MeasuredVoltage"); }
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
        /// True while the calibration runs.
        /// </summary>
        public bool IsCalibrationInProgress
        {
            get { return isCalibrationInProgress; }
            set { isCalibrationInProgress = value; RaisePropertyChanged("IsCalibrationInProgress"); }
        }

        /// <summary>
        /// Checks the password entered in CalibrationInput.
        /// </summary>
        public RelayCommand<string> ValidatePasswordCommand { get; set; }

        /// <summary>
        /// Starts the calibration signal on the source.
        /// </summary>
        public RelayCommand<string> StartCommand { get; set; }

        /// <summary>
        /// Measures the output voltage again.
        /// </summary>
        public RelayCommand<string> MeasureCommand { get; set; }

        /// <summary>
        /// Ends the calibration.
        /// </summary>
        public RelayCommand<string> DoneCommand { get; set; }

        /// <summary>
        /// Stops the calibration.
        /// </summary>
        public RelayCommand<string> AbortCommand { get; set; }
    }
}
