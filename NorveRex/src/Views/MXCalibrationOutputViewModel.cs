/*
 * Holds the bindable state for an output calibration screen: the option lists for phase, output
 * mode, calibration mode, voltage range and calibration parameter, the before and after readings
 * and coefficients, and the flags that drive visibility and progress. The constructor fills the
 * option lists with default selections, taking the output modes from the device's allowed voltage
 * modes. SteadyState and HardwareLimit are not stored here; each read goes to
 * DeviceContext.Instance. No command is assigned in this class, so each stays null until something
 * outside sets it.
 */
namespace NorveRex.Views
{
    using NorveRex.Controller;
    using NorveRex.PresentationEntities;
    using PowerSeries.Communication.Contracts;
    using PowerSeries.Core.Mvvm.Extensions;
    using PowerSeries.UiPlugin.Core;
    using System;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Input;
    using PowerSeries.Common.Enums;
    using PowerSeries.DeviceDescription.Entities;

    /// <summary>
    /// Each member only stores a value, raises a change notification or forwards a singleton read.
    /// The calibration steps themselves are not carried out by the code in this class.
    /// </summary>
    public class MXCalibrationOutputViewModel : BaseViewModel, IViewModel, IOutputCalibrationViewModel
    {
        private string _calibrationMessage;
        private string _calibrationText;
        private SettingRangeWithValueForOutputCalibration _adjustMent;
        private double _syncVoltage;
        private double _syncFrequency;
        private bool _isRunning;
        private string _messageText;
        private string _calibrationInputString;
        private string _validationMessage;
        private bool _isCalibrationInProgress;
        private bool _isVoltageCalibration;
        private DataTemplate _uiItemTemplate;
        private string _calibrationParameter;
        private string _phaseMode;
        private string _outputMode;
        private string _voltage;
        private string _calibrationMode;
        /// <summary>
        /// Backing fields for BeforeCalCofficient and AfterCalCofficient, declared together. The
        /// field names put "cal" first while the property names put it after Before or After.
        /// </summary>
        private double _calBeforeCofficient, _calAfterCofficient;
        private double _beforeCalVoltage, _afterCalVoltage;
        /// <summary>
        /// Set to a new instance in the constructor, so it is not null unless a caller later
        /// assigns null.
        /// </summary>
        private SettingRangeWithValue voltageSetting;
        private string _cofficientFileName;
        private bool _isfileSaveBoxVisible;
        private bool isCalibrationInitialized;
        private string voltageRangeText;
        private double frequencyValue;
        private bool isVoltageBoxVisible;
        private bool isFrequencyBoxVisible;
        /// <summary>
        /// Backing fields for the three phase calibration flags. Nothing in this class keeps them
        /// mutually exclusive, so more than one can be true at once.
        /// </summary>
        private bool _isPhaseCalibration, _isExternalSyncPhaseCalibration, _isAuxiliaryPhaseCalibration;

        public MXCalibrationOutputViewModel()
        {
            // VoltageSetting and AdjustMent are created up front so that bindings to their members
            // reach a live object rather than null.
            VoltageSetting = new SettingRangeWithValue();
            this.PhaseList = new ObservableCollectionEx<OptionItem<Phase>>();
            this.CalibrationParameters = new ObservableCollectionEx<OptionItem<CalibrationOutputParameter>>();
            this.VoltageRanges = new ObservableCollectionEx<OptionItem<VoltageRangeMode>>();
            this.CalibrationModes = new ObservableCollectionEx<OptionItem<OutputCalibrationMode>>();
            // ØA starts checked, which makes phase A the default selection. B and C start enabled
            // but unchecked.
            this.PhaseList.Add(new OptionItem<Phase>() { Text = "ØA", Value = Phase.A, IsEnabled = true, IsChecked = true });
            this.PhaseList.Add(new OptionItem<Phase>() { Text = "ØB", Value = Phase.B, IsEnabled = true });
            this.PhaseList.Add(new OptionItem<Phase>() { Text = "ØC", Value = Phase.C, IsEnabled = true });
            this.OutputModes = new ObservableCollectionEx<OptionItem<VoltageMode>>();
            // Copies each allowed device voltage mode into OutputModes and skips "ACDC". For
            // example, allowed values AC, DC and ACDC would give two items, AC and DC. Enum.Parse
            // is case-sensitive and throws ArgumentException when a device value does not name a
            // VoltageMode member, and that exception aborts construction.
            DeviceSettingProvider.Instance.VoltageMode.DeviceSettingEnumaration.AllowedValues.ForEach(x =>
            {
                if (x.DeviceValue != "ACDC")
                {
                    this.OutputModes.Add(new OptionItem<VoltageMode>() { Text = x.Description, Value = (VoltageMode)Enum.Parse(typeof(VoltageMode), x.DeviceValue), IsEnabled = true });
                }
            });
            // Precondition: at least one allowed value other than "ACDC" must exist. If none does,
            // OutputModes is empty and this index throws ArgumentOutOfRangeException.
            this.OutputModes[0].IsChecked = true;
            this.AdjustMent = new SettingRangeWithValueForOutputCalibration();

            // Only two calibration modes are offered, and voltage calibration starts checked as
            // the default.
            this.CalibrationModes.Add(new OptionItem<OutputCalibrationMode>() { Text = "Voltage Calibration", Value = OutputCalibrationMode.VoltageCalibration, IsEnabled = true, IsChecked = true });
            this.CalibrationModes.Add(new OptionItem<OutputCalibrationMode>() { Text = "Phase Calibration", Value = OutputCalibrationMode.PhaseCalibration, IsEnabled = true });
        }

        /// <summary>
        /// Every notifying setter in this class follows the same pattern. It stores the value and
        /// then raises PropertyChanged with a string literal, even when the value has not changed.
        /// The literal must match the property name exactly, so a rename must update it too or
        /// bindings will stop refreshing.
        /// </summary>
        public DataTemplate UIItemTemplate
        {
            get { return _uiItemTemplate; }
            set
            {
                _uiItemTemplate = value;
                this.RaisePropertyChanged("UIItemTemplate");
            }
        }

        /// <summary>
        /// A pass-through to the shared DeviceContext singleton. This class raises no notification
        /// for it, so any changes reach the view only through the returned object itself.
        /// </summary>
        public PresentationEntities.SteadyState SteadyState
        {
            get { return DeviceContext.Instance.SteadyState; }
        }

        public HardwareLimit HardwareLimit
        {
            get { return DeviceContext.Instance.HardwareLimit; }
        }

        /// <summary>
        /// VoltageRanges and CalibrationParameters are created empty in the constructor, while the
        /// other lists are filled there. Replacing any list instance through these setters raises
        /// no notification, so a bound view keeps the old instance.
        /// </summary>
        public ObservableCollectionEx<OptionItem<Phase>> PhaseList { get; set; }

        public ObservableCollectionEx<OptionItem<VoltageRangeMode>> VoltageRanges { get; set; }

        public ObservableCollectionEx<OptionItem<CalibrationOutputParameter>> CalibrationParameters { get; set; }

        public ObservableCollectionEx<OptionItem<VoltageMode>> OutputModes { get; set; }

        public ObservableCollectionEx<OptionItem<OutputCalibrationMode>> CalibrationModes { get; set; }

        /// <summary>
        /// The command slots raise no change notification. A binding that reads one before it is
        /// assigned sees null and is not told about a later assignment.
        /// </summary>
        public ICommand RunCalibrationCommand { get; set; }

        public ICommand InitCalibrationCommand { get; set; }

        public ICommand AbortCommand { get; set; }

        public ICommand ValidatePasswordCommand { get; set; }

        public ICommand CalibrationDoneCommand { get; set; }

        public ICommand CalibrationResetOutputCommand { get; set; }

        public ICommand BrowseFileCommand { get; set; }

        public ICommand CancelCommand { get; set; }

        public ICommand SaveCofficientsCommand { get; set; }

        /// <summary>
        /// Voltage, OutputMode, PhaseMode, CalibrationParameter and CalibrationMode are kept as
        /// plain strings, separate from the OptionItem lists above. Nothing in this class keeps the
        /// two in step.
        /// </summary>
        public string Voltage
        {
            get
            {
                return _voltage;
            }
            set
            {
                _voltage = value;
                this.RaisePropertyChanged("Voltage");
            }
        }

        public string OutputMode
        {
            get
            {
                return _outputMode;
            }
            set
            {
                _outputMode = value;
                this.RaisePropertyChanged("OutputMode");
            }
        }

        public string PhaseMode
        {
            get
            {
                return _phaseMode;
            }
            set
            {
                _phaseMode = value;
                this.RaisePropertyChanged("PhaseMode");
            }
        }

        public string CalibrationParameter
        {
            get
            {
                return _calibrationParameter;
            }
            set
            {
                _calibrationParameter = value;
                this.RaisePropertyChanged("CalibrationParameter");
            }
        }

        public string CalibrationMode
        {
            get
            {
                return _calibrationMode;
            }
            set
            {
                _calibrationMode = value;
                this.RaisePropertyChanged("CalibrationMode");
            }
        }

        /// <summary>
        /// AfterCalVoltage and BeforeCalVoltage hold the readings from after and before
        /// calibration. Both start at 0 until they are assigned.
        /// </summary>
        public double AfterCalVoltage
        {
            get
            {
                return _afterCalVoltage;
            }
            set
            {
                _afterCalVoltage = value;
                this.RaisePropertyChanged("AfterCalVoltage");
            }
        }

        public double BeforeCalVoltage
        {
            get
            {
                return _beforeCalVoltage;
            }
            set
            {
                _beforeCalVoltage = value;
                this.RaisePropertyChanged("BeforeCalVoltage");
            }
        }

        /// <summary>
        /// Backed by _calAfterCofficient. BeforeCalCofficient below is backed by
        /// _calBeforeCofficient.
        /// </summary>
        public double AfterCalCofficient
        {
            get
            {
                return _calAfterCofficient;
            }
            set
            {
                _calAfterCofficient = value;
                this.RaisePropertyChanged("AfterCalCofficient");
            }
        }

        public double BeforeCalCofficient
        {
            get
            {
                return _calBeforeCofficient;
            }
            set
            {
                _calBeforeCofficient = value;
                this.RaisePropertyChanged("BeforeCalCofficient");
            }
        }

        public SettingRangeWithValue VoltageSetting
        {
            get
            {
                return voltageSetting;
            }
            set
            {
                voltageSetting = value;
                this.RaisePropertyChanged("VoltageSetting");
            }
        }

        /// <summary>
        /// Holds the output-calibration variant of the setting range, created in the constructor.
        /// It is separate from VoltageSetting.
        /// </summary>
        public SettingRangeWithValueForOutputCalibration AdjustMent
        {
            get
            {
                return _adjustMent;
            }
            set
            {
                _adjustMent = value;
                this.RaisePropertyChanged("AdjustMent");
            }
        }

        public string CalibrationMessage
        {
            get
            {
                return _calibrationMessage;
            }
            set
            {
                _calibrationMessage = value;
                this.RaisePropertyChanged("CalibrationMessage");
            }
        }

        public string CalibrationText
        {
            get
            {
                return _calibrationText;
            }
            set
            {
                _calibrationText = value;
                this.RaisePropertyChanged("CalibrationText");
            }
        }

        /// <summary>
        /// Works with IsfileSaveBoxVisible and SaveCofficientsCommand. It stays null until
        /// assigned.
        /// </summary>
        public string CofficientFileName
        {
            get { return _cofficientFileName; }
            set
            {
                _cofficientFileName = value;
                this.RaisePropertyChanged("CofficientFileName");
            }
        }

        public bool IsfileSaveBoxVisible
        {
            get { return _isfileSaveBoxVisible; }
            set
            {
                _isfileSaveBoxVisible = value;
                this.RaisePropertyChanged("IsfileSaveBoxVisible");
            }
        }

        /// <summary>
        /// IsRunning, IsCalibrationInProgress and IsCalibrationInitialized are independent flags.
        /// Nothing in this class derives one from another or resets them together.
        /// </summary>
        public bool IsRunning
        {
            get
            {
                return _isRunning;
            }
            set
            {
                _isRunning = value;
                this.RaisePropertyChanged("IsRunning");
            }
        }

        public string MessageText
        {
            get
            {
                return _messageText;
            }
            set
            {
                _messageText = value;
                this.RaisePropertyChanged("MessageText");
            }
        }

        /// <summary>
        /// The backing field is named _calibrationInputString, but the notification uses the
        /// property name CalibrationInput, which is the name bindings need.
        /// </summary>
        public string CalibrationInput
        {
            get
            {
                return _calibrationInputString;
            }
            set
            {
                _calibrationInputString = value;
                this.RaisePropertyChanged("CalibrationInput");
            }
        }

        public string ValidationMessage
        {
            get
            {
                return _validationMessage;
            }
            set
            {
                _validationMessage = value;
                this.RaisePropertyChanged("ValidationMessage");
            }
        }

        /// <summary>
        /// Starts false even though the constructor checks the voltage calibration option. This
        /// flag is not tied to CalibrationModes, so it has to be set separately to match.
        /// </summary>
        public bool IsVoltageCalibration
        {
            get
            {
                return _isVoltageCalibration;
            }
            set
            {
                _isVoltageCalibration = value;
                this.RaisePropertyChanged("IsVoltageCalibration");
            }
        }

        public bool IsCalibrationInitialized
        {
            get
            {
                return isCalibrationInitialized;
            }
            set
            {
                isCalibrationInitialized = value;
                this.RaisePropertyChanged("IsCalibrationInitialized");
            }
        }

        public bool IsCalibrationInProgress
        {
            get
            {
                return _isCalibrationInProgress;
            }
            set
            {
                _isCalibrationInProgress = value;
                this.RaisePropertyChanged("IsCalibrationInProgress");
            }
        }

        /// <summary>
        /// VoltageRangeText and FrequencyValue are shown together with IsVoltageBoxVisible and
        /// IsFrequencyBoxVisible. The two visibility flags both start false.
        /// </summary>
        public string VoltageRangeText
        {
            get
            {
                return voltageRangeText;
            }
            set
            {
                voltageRangeText = value;
                this.RaisePropertyChanged("VoltageRangeText");
            }
        }

        public double FrequencyValue
        {
            get { return frequencyValue; }
            set
            {
                frequencyValue = value;
                this.RaisePropertyChanged("FrequencyValue");
            }
        }

        public bool IsVoltageBoxVisible
        {
            get { return isVoltageBoxVisible; }
            set
            {
                isVoltageBoxVisible = value;
                this.RaisePropertyChanged("IsVoltageBoxVisible");
            }
        }

        public bool IsFrequencyBoxVisible
        {
            get { return isFrequencyBoxVisible; }
            set
            {
                isFrequencyBoxVisible = value;
                this.RaisePropertyChanged("IsFrequencyBoxVisible");
            }
        }

        /// <summary>
        /// IsPhaseCalibration starts false even though the constructor offers a phase calibration
        /// mode. It is not linked to the CalibrationModes selection.
        /// </summary>
        public bool IsPhaseCalibration
        {
            get
            {
                return _isPhaseCalibration;
            }
            set
            {
                _isPhaseCalibration = value;
                this.RaisePropertyChanged("IsPhaseCalibration");
            }
        }

        /// <summary>
        /// Each of these two flags notifies under its own name and does not touch
        /// IsPhaseCalibration.
        /// </summary>
        public bool IsExternalSyncPhaseCalibration
        {
            get
            {
                return _isExternalSyncPhaseCalibration;
            }
            set
            {
                _isExternalSyncPhaseCalibration = value;
                this.RaisePropertyChanged("IsExternalSyncPhaseCalibration");
            }
        }

        public bool IsAuxiliaryPhaseCalibration
        {
            get
            {
                return _isAuxiliaryPhaseCalibration;
            }
            set
            {
                _isAuxiliaryPhaseCalibration = value;
                this.RaisePropertyChanged("IsAuxiliaryPhaseCalibration");
            }
        }

        /// <summary>
        /// An auto-property with no change notification, unlike the other scalar properties in this
        /// class. A binding will not see updates to it.
        /// </summary>
        public bool IsSetFromUI { get; set; }
    }
}
