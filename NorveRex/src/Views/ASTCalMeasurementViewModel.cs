/*
 * Holds the bindable state of a measurement calibration screen. This includes option lists for
 * phase, output mode, calibration mode, voltage range, parameter and frequency, plus voltage,
 * current, frequency and adjustment settings, before and after readings, coefficients, and flags
 * that show or hide parts of the view. The constructor fills the fixed option lists and marks
 * their defaults, and leaves the other lists empty for outside code to fill. Each setter stores
 * its value and raises PropertyChanged with the property's name, so outside code writes state here
 * and the view reads it back. SteadyState and HardwareLimit are read through the shared
 * DeviceContext.Instance, not stored, and no command is built in this class.
 */
using System;
using NorveRex.PresentationEntities;
using NorveRex.Views;
using PowerSeries.Core.Mvvm.Extensions;
using PowerSeries.UiPlugin.Core;
using System.Windows.Input;
using PowerSeries.Communication.Contracts;
using System.Windows;
using NorveRex.Views.Calibration;
using PowerSeries.Common.Enums;

namespace NorveRex.Views
{
    /// <summary>
    /// RaisePropertyChanged comes from BaseViewModel, and each setter passes it a literal string;
    /// that string has to match the property name exactly, or bound controls stop refreshing after
    /// a rename.
    /// </summary>
    public class ASTCalMeasurementViewModel : BaseViewModel, IViewModel
    {
        #region private properties
        /// <summary>
        /// Each backing field below is read and written only through its matching property, so the
        /// change notification is raised; writing a field directly skips it.
        /// </summary>
        private DataTemplate _uiItemTemplate;
        private string _calibrationMessage;
        private OptionItem<VoltageRangeMode> _voltageRange;
        private SettingRangeWithValue _adjustMent;
        private double _syncVoltage;
        private double _syncFrequency;
        private bool _isRunning;
        private string _messageText;
        private string _calibrationInputString;
        private string _calibrationParameter;
        private string _phaseMode;
        private string _outputMode;
        private string _externalMeterReadingHeader;
        private string _validationMessage;
        private string _calibrationMode;
        private bool _isCalibrationInProgress;
        private bool _isVoltageCalibration;
        private bool _isADCOffsetAdjustment;
        /// <summary>
        /// _calBeforeCofficient backs BeforeCalCofficient and _calAfterCofficient backs
        /// AfterCalCofficient, so the word order in these field names is the reverse of the
        /// property names.
        /// </summary>
        private double _calBeforeCofficient;
        private double _calAfterCofficient;
        private double _beforeCalVoltage;
        private double _afterCalVoltage;
        private double _beforeCalCurrent;
        private double _afterCalCurrent;
        private double _calCofficient;
        private SettingRangeWithValue _voltage;
        private SettingRangeWithValue _frequency;
        private SettingRangeWithValue _current;
        private bool _isFrequencyAvailable;
        private bool _isCurrentAvailable;
        private bool _isCalibrationSummaryAvailable;
        private bool _isCurrentCalibration;
        private bool _isParameterAvailable;
        private bool _isAdjustMentAvailable;
        private bool _isFreqListAvailable;
        private bool _isfileSaveBoxVisible;
        private string _cofficientFileName;
        /// <summary>
        /// This is the only field given a starting value, so voltage entry begins editable, while
        /// every other bool field begins false.
        /// </summary>
        private bool _isVoltEditable=true;
        #endregion

        #region constructors
        public ASTCalMeasurementViewModel()
        {
            // The lists are created before anything is added to them; CalibrationParameters,
            // FrequencyList and VoltageRanges stay empty here and are filled by outside code.
            PhaseList = new ObservableCollectionEx<OptionItem<Phase>>();
            CalibrationParameters = new ObservableCollectionEx<OptionItem<ASTMeasurementCalibrationParameter>>();
            FrequencyList = new ObservableCollectionEx<OptionItem<string>>();
            // VoltageRange starts as an empty option rather than null, so Range returns " V" until
            // a real range is set: a null Text joined with " V" gives " V", not an empty string.
            VoltageRange = new OptionItem<VoltageRangeMode>();
            CalibrationModes = new ObservableCollectionEx<OptionItem<MeasurementCalibrationMode>>();

            // All three phases are enabled, but only phase A is checked, which makes it the
            // default selection when the screen opens.
            PhaseList.Add(new OptionItem<Phase>() { Text = "ØA", Value = Phase.A, IsEnabled = true, IsChecked = true });
            PhaseList.Add(new OptionItem<Phase>() { Text = "ØB", Value = Phase.B, IsEnabled = true });
            PhaseList.Add(new OptionItem<Phase>() { Text = "ØC", Value = Phase.C, IsEnabled = true });

            OutputModes = new ObservableCollectionEx<OptionItem<VoltageMode>>();
            // AC is the checked output mode at start, and DC is offered as the alternative.
            OutputModes.Add(new OptionItem<VoltageMode>() { Text = "AC", Value = VoltageMode.ACMode, IsEnabled = true, IsChecked = true });
            OutputModes.Add(new OptionItem<VoltageMode>() { Text = "DC", Value = VoltageMode.DCMode, IsEnabled = true });
            // The four settings objects are created up front, so reading a member of AdjustMent,
            // Voltage, Frequency or Current right after construction does not hit null.
            AdjustMent = new SettingRangeWithValue();
            Voltage = new SettingRangeWithValue();
            Frequency = new SettingRangeWithValue();
            Current = new SettingRangeWithValue();

            // Voltage calibration is the checked mode at start; the IsVoltageCalibration and
            // IsCurrentCalibration flags are not set from this and both stay false.
            CalibrationModes.Add(new OptionItem<MeasurementCalibrationMode>() { Text = "Voltage Calibration", Value = MeasurementCalibrationMode.VoltageCalibration, IsEnabled = true, IsChecked = true });
            CalibrationModes.Add(new OptionItem<MeasurementCalibrationMode>() { Text = "Current Calibration", Value = MeasurementCalibrationMode.CurrentCalibration, IsEnabled = true });

            // VoltageRanges begins empty and is separate from VoltageRange; adding items here does
            // not change the current selection.
            VoltageRanges = new ObservableCollectionEx<OptionItem<VoltageRangeMode>>();
        }
        #endregion

        #region properties
        /// <summary>
        /// Like every setter in this class, this one raises the notification even when the new
        /// value equals the old one, so bound controls refresh on each assignment.
        /// </summary>
        public DataTemplate UIItemTemplate
        {
            get
            {
                return _uiItemTemplate;
            }
            set
            {
                _uiItemTemplate = value;
                RaisePropertyChanged("UIItemTemplate");
            }
        }

        /// <summary>
        /// Reads DeviceContext.Instance on every get and raises no change of its own, so a new
        /// SteadyState placed on the context only shows when the binding reads this again.
        /// </summary>
        public PresentationEntities.SteadyState SteadyState
        {
            get
            {
                return DeviceContext.Instance.SteadyState;
            }
        }

        /// <summary>
        /// Also comes straight from DeviceContext.Instance, with no field and no notification here,
        /// so it follows whatever the context holds at the moment of reading.
        /// </summary>
        public HardwareLimit HardwareLimit
        {
            get
            {
                return DeviceContext.Instance.HardwareLimit;
            }
        }

        /// <summary>
        /// The collection properties are plain auto-properties; assigning a new instance raises no
        /// PropertyChanged, so a binding keeps the old list unless the existing one is changed in
        /// place.
        /// </summary>
        public ObservableCollectionEx<OptionItem<Phase>> PhaseList { get; set; }

        public string ExternalMeterReadingHeader
        {
            get
            {
                return _externalMeterReadingHeader;
            }
            set
            {
                _externalMeterReadingHeader = value;
                RaisePropertyChanged("ExternalMeterReadingHeader");
            }
        }

        /// <summary>
        /// Derived on each read from VoltageRange.Text: a Text of "10" gives "10 V", and a null
        /// VoltageRange gives an empty string.
        /// </summary>
        public string Range
        {
            get
            {
                if (VoltageRange != null)
                    return VoltageRange.Text + " V";
                else
                    return string.Empty;
            }
        }

        /// <summary>
        /// The setter raises only "VoltageRange"; nothing raises "Range", so text bound to Range
        /// shows the new selection only when it is read again.
        /// </summary>
        public OptionItem<VoltageRangeMode> VoltageRange
        {
            get
            {
                return _voltageRange;
            }
            set
            {
                _voltageRange = value;
                RaisePropertyChanged("VoltageRange");
            }
        }

        public ObservableCollectionEx<OptionItem<ASTMeasurementCalibrationParameter>> CalibrationParameters { get; set; }

        public ObservableCollectionEx<OptionItem<string>> FrequencyList { get; set; }

        public ObservableCollectionEx<OptionItem<VoltageMode>> OutputModes { get; set; }

        public ObservableCollectionEx<OptionItem<MeasurementCalibrationMode>> CalibrationModes { get; set; }

        public ObservableCollectionEx<OptionItem<VoltageRangeMode>> VoltageRanges { get; set; }
        #endregion

        #region commands

        /// <summary>
        /// The commands are settable auto-properties and none of them is assigned in this class, so
        /// each one is null until the owner of the view model sets it.
        /// </summary>
        public ICommand RunCalibrationCommand { get; set; }
        public ICommand InitCalibrationCommand { get; set; }

        public ICommand AbortCommand { get; set; }

        public ICommand ValidatePasswordCommand { get; set; }

        public ICommand CalibrationDoneCommand { get; set; }

        /// <summary>
        /// BrowseFileCommand, CancelCommand and SaveCofficientsCommand follow the same pattern:
        /// plain storage with no change notification, so they should be set before the view binds
        /// to them.
        /// </summary>
        public ICommand BrowseFileCommand
        {
            get;
            set;
        }

        public ICommand CancelCommand
        {
            get;
            set;
        }

        public ICommand SaveCofficientsCommand
        {
            get;
            set;
        }

        #endregion

        /// <summary>
        /// OutputMode, PhaseMode, CalibrationParameter and CalibrationMode are free strings,
        /// separate from the checked items in the option lists; nothing here keeps the two in step.
        /// </summary>
        public string OutputMode
        {
            get
            {
                return _outputMode;
            }
            set
            {
                _outputMode = value;
                RaisePropertyChanged("OutputMode");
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
                RaisePropertyChanged("PhaseMode");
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
                RaisePropertyChanged("CalibrationParameter");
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
                RaisePropertyChanged("CalibrationMode");
            }
        }

        /// <summary>
        /// The before and after current and voltage readings are plain stored values; nothing here
        /// computes one from another or checks their range.
        /// </summary>
        public double AfterCalCurrent
        {
            get
            {
                return _afterCalCurrent;
            }
            set
            {
                _afterCalCurrent = value;
                RaisePropertyChanged("AfterCalCurrent");
            }
        }

        public double BeforeCalCurrent
        {
            get
            {
                return _beforeCalCurrent;
            }
            set
            {
                _beforeCalCurrent = value;
                RaisePropertyChanged("BeforeCalCurrent");
            }
        }

        public double AfterCalVoltage
        {
            get
            {
                return _afterCalVoltage;
            }
            set
            {
                _afterCalVoltage = value;
                RaisePropertyChanged("AfterCalVoltage");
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
                RaisePropertyChanged("BeforeCalVoltage");
            }
        }

        /// <summary>
        /// Raises "AfterCalCofficient" although it stores into _calAfterCofficient, so the
        /// notification name follows the property, not the field.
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
                RaisePropertyChanged("AfterCalCofficient");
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
                RaisePropertyChanged("BeforeCalCofficient");
            }
        }

        /// <summary>
        /// CalCofficient is stored apart from BeforeCalCofficient and AfterCalCofficient, and
        /// setting one does not update the others.
        /// </summary>
        public double CalCofficient
        {
            get
            {
                return _calCofficient;
            }
            set
            {
                _calCofficient = value;
                RaisePropertyChanged("CalCofficient");
            }
        }

        /// <summary>
        /// Notification is raised only when the whole object is replaced; changing a member inside
        /// AdjustMent does not raise "AdjustMent".
        /// </summary>
        public SettingRangeWithValue AdjustMent
        {
            get
            {
                return _adjustMent;
            }
            set
            {
                _adjustMent = value;
                RaisePropertyChanged("AdjustMent");
            }

        }

        public SettingRangeWithValue Voltage
        {
            get
            {
                return _voltage;
            }
            set
            {
                _voltage = value;
                RaisePropertyChanged("Voltage");
            }
        }

        public SettingRangeWithValue Frequency
        {
            get
            {
                return _frequency;
            }
            set
            {
                _frequency = value;
                RaisePropertyChanged("Frequency");
            }
        }

        public SettingRangeWithValue Current
        {
            get
            {
                return _current;
            }
            set
            {
                _current = value;
                RaisePropertyChanged("Current");
            }
        }

        /// <summary>
        /// CalibrationMessage, MessageText and ValidationMessage are three separate texts, and
        /// setting one neither clears nor copies the others.
        /// </summary>
        public string CalibrationMessage
        {
            get
            {
                return _calibrationMessage;
            }
            set
            {
                _calibrationMessage = value;
                RaisePropertyChanged("CalibrationMessage");
            }
        }

        /// <summary>
        /// IsRunning and IsCalibrationInProgress are independent flags; nothing here sets one from
        /// the other, so code that starts or ends a run has to update each one it needs.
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
                RaisePropertyChanged("IsRunning");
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
                RaisePropertyChanged("MessageText");
            }
        }
        /// <summary>
        /// Stores into _calibrationInputString but raises "CalibrationInput", which matches the
        /// property name and not the field name.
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
                RaisePropertyChanged("CalibrationInput");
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
                RaisePropertyChanged("ValidationMessage");
            }
        }

        /// <summary>
        /// IsVoltageCalibration, IsADCOffsetAdjustment and IsCurrentCalibration are separate bools
        /// with no exclusion between them, so more than one can be true at once.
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
                RaisePropertyChanged("IsVoltageCalibration");
            }
        }

        public bool IsADCOffsetAdjustment
        {
            get
            {
                return _isADCOffsetAdjustment;
            }
            set
            {
                _isADCOffsetAdjustment = value;
                RaisePropertyChanged("IsADCOffsetAdjustment");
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
                RaisePropertyChanged("IsCalibrationInProgress");
            }
        }

        /// <summary>
        /// The availability flags all begin false, so the parts of the view bound to them start
        /// hidden or disabled until outside code sets them.
        /// </summary>
        public bool IsFrequencyAvailable
        {
            get
            {
                return _isFrequencyAvailable;
            }
            set
            {
                _isFrequencyAvailable = value;
                RaisePropertyChanged("IsFrequencyAvailable");
            }
        }

        public bool IsCurrentAvailable
        {
            get
            {
                return _isCurrentAvailable;
            }
            set
            {
                _isCurrentAvailable = value;
                RaisePropertyChanged("IsCurrentAvailable");
            }
        }

        public bool IsCalibrationSummaryAvailable
        {
            get
            {
                return _isCalibrationSummaryAvailable;
            }
            set
            {
                _isCalibrationSummaryAvailable = value;
                RaisePropertyChanged("IsCalibrationSummaryAvailable");
            }
        }


        public bool IsCurrentCalibration
        {
            get
            {
                return _isCurrentCalibration;
            }
            set
            {
                _isCurrentCalibration = value;
                RaisePropertyChanged("IsCurrentCalibration");
            }
        }

        public bool IsParameterAvailable
        {
            get
            {
                return _isParameterAvailable;
            }
            set
            {
                _isParameterAvailable = value;
                RaisePropertyChanged("IsParameterAvailable");
            }
        }

        public bool IsAdjustMentAvailable
        {
            get
            {
                return _isAdjustMentAvailable;
            }
            set
            {
                _isAdjustMentAvailable = value;
                RaisePropertyChanged("IsAdjustMentAvailable");
            }
        }

        public bool IsFreqListAvailable
        {
            get
            {
                return _isFreqListAvailable;
            }
            set
            {
                _isFreqListAvailable = value;
                RaisePropertyChanged("IsFreqListAvailable");
            }
        }

        /// <summary>
        /// CofficientFileName and IsfileSaveBoxVisible are only stored here; choosing or saving the
        /// file is left to the commands assigned from outside.
        /// </summary>
        public string CofficientFileName
        {
            get
            {
                return _cofficientFileName;
            }
            set
            {
                _cofficientFileName = value;
                RaisePropertyChanged("CofficientFileName");
            }
        }

        public bool IsfileSaveBoxVisible
        {
            get
            {
                return _isfileSaveBoxVisible;
            }
            set
            {
                _isfileSaveBoxVisible = value;
                RaisePropertyChanged("IsfileSaveBoxVisible");
            }
        }

        

        /// <summary>
        /// Begins true because of its field's starting value, unlike the other flags, so voltage
        /// input starts editable until something sets this to false.
        /// </summary>
        public bool IsVoltEditable
        {
            get
            {
                return _isVoltEditable;
            }
            set
            {
                _isVoltEditable = value;
                RaisePropertyChanged("IsVoltEditable");
            }
        }

    }
}
