/*
 * Holds the bindable state for an output-calibration screen: fixed option lists for phase,
 * calibration mode, output mode, frequency and waveform; voltage, current and phase settings;
 * before and after readings and coefficients; status texts; and flags that show or hide parts of
 * the view. The constructor fills the fixed lists and checks one default item in each. It also
 * creates the three settings and the adjustment object, so none of them is null once construction
 * ends. Most scalar properties store into a private field and then call RaisePropertyChanged with
 * their own name. The list, command and IsSetFromUI properties raise nothing, and the device-wide
 * SteadyState and HardwareLimit are read live from DeviceContext.Instance rather than copied.
 */
using System.Windows;
using System.Windows.Input;
using NorveRex.PresentationEntities;
using PowerSeries.Common.Enums;
using PowerSeries.Core.Mvvm.Extensions;
using PowerSeries.UiPlugin.Core;

namespace NorveRex.Views
{
    public class SQEloadCalibrationOutputViewModel : BaseViewModel, IViewModel, IOutputCalibrationViewModel
    {
        /// <summary>
        /// Backing fields for the notifying properties below; this class writes them only through
        /// those setters, so each assignment is followed by a RaisePropertyChanged call.
        /// </summary>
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
        private bool _isCurrentCalibration;
        private DataTemplate _uiItemTemplate;
        private string _calibrationParameter;
        private string _phaseMode;
        private string _outputMode;
        private string _voltage;
        private string _current;
        private string _phaseshift;
        private string _calibrationMode;
        /// <summary>
        /// Back BeforeCalCofficient and AfterCalCofficient; the field names put Before/After after
        /// the Cal prefix, the reverse of the property names, so match them by the getters rather
        /// than by name.
        /// </summary>
        private double _calBeforeCofficient;
        private double _calAfterCofficient;
        private double _beforeCalVoltage;
        private double _afterCalVoltage;
        /// <summary>
        /// These three lack the underscore prefix used by most other fields, but they work the same
        /// way and are assigned only through VoltageSetting, CurrentSetting and PhaseSetting.
        /// </summary>
        private SettingRangeWithValue voltageSetting;
        private SettingRangeWithValue currentSetting;
        private SettingRangeWithValue phaseSetting;
        private string _cofficientFileName;
        private bool _isfileSaveBoxVisible;
        private bool isCalibrationInitialized;
        private string voltageRangeText;
        private double frequencyValue;
        private bool isVoltageBoxVisible;
        private bool isCurrentBoxVisible ;
        private bool isFrequencyBoxVisible;
        private bool _isPhaseCalibration;
        private bool _isExternalSyncPhaseCalibration;
        private bool _isAuxiliaryPhaseCalibration;

        /// <summary>
        /// Builds every collection before the view can bind to it; any list left null here would
        /// give a binding nothing to enumerate. Settings go through their property setters, so each
        /// assignment already raises a notification during construction.
        /// </summary>
        public SQEloadCalibrationOutputViewModel()
        {
            VoltageSetting = new SettingRangeWithValue();
            CurrentSetting = new SettingRangeWithValue();
            PhaseSetting = new SettingRangeWithValue();
            
            PhaseList = new ObservableCollectionEx<OptionItem<Phase>>();

            // Phase A is checked so one phase is selected from the start; B and C are enabled but
            // unchecked.
            PhaseList.Add(new OptionItem<Phase>() { Text = "ØA", Value = Phase.A, IsEnabled = true, IsChecked = true });
            PhaseList.Add(new OptionItem<Phase>() { Text = "ØB", Value = Phase.B, IsEnabled = true });
            PhaseList.Add(new OptionItem<Phase>() { Text = "ØC", Value = Phase.C, IsEnabled = true });
            
            // CalibrationParameters and VoltageRanges start empty; anything that fills them has to
            // do so after construction, on the same instances the view is bound to.
            CalibrationParameters = new ObservableCollectionEx<OptionItem<CalibrationOutputParameter>>();

            VoltageRanges = new ObservableCollectionEx<OptionItem<VoltageRangeMode>>();

            CalibrationModes = new ObservableCollectionEx<OptionItem<OutputCalibrationMode>>();

            // Only two modes are listed, with current calibration checked by default; the boolean
            // mode flags further down are separate values and nothing here ties them to these
            // items.
            CalibrationModes.Add(new OptionItem<OutputCalibrationMode>() { Text = "Current Calibration", Value = OutputCalibrationMode.CurrentCalibration, IsEnabled = true, IsChecked = true});
            CalibrationModes.Add(new OptionItem<OutputCalibrationMode>() { Text = "Phase Calibration", Value = OutputCalibrationMode.PhaseCalibration, IsEnabled = true });

            OutputModes = new ObservableCollectionEx<OptionItem<VoltageMode>>();

            // AC is checked by default, DC is enabled but unchecked.
            OutputModes.Add(new OptionItem<VoltageMode>() { Text = "AC", Value = VoltageMode.AC, IsEnabled = true, IsChecked = true });
            OutputModes.Add(new OptionItem<VoltageMode>() { Text = "DC", Value = VoltageMode.DC, IsEnabled = true});
            
            AdjustMent = new SettingRangeWithValueForOutputCalibration();

            // Frequencies are stored as strings in both Text and Value, so a consumer must parse
            // Value to get a number; 16 is the checked default. FrequencyValue is a separate
            // double that this class never sets from the list.
            FrequencyList = new ObservableCollectionEx<OptionItem<string>>();
            FrequencyList.Add(new OptionItem<string>() { Text = "16", Value = "16", IsEnabled = true, IsChecked = true });
            FrequencyList.Add(new OptionItem<string>() { Text = "50", Value = "50", IsEnabled = true });
            FrequencyList.Add(new OptionItem<string>() { Text = "100", Value = "100", IsEnabled = true });
            FrequencyList.Add(new OptionItem<string>() { Text = "500", Value = "500", IsEnabled = true });
            FrequencyList.Add(new OptionItem<string>() { Text = "1000", Value = "1000", IsEnabled = true });
            FrequencyList.Add(new OptionItem<string>() { Text = "5000", Value = "5000", IsEnabled = true });

            // Starts empty, unlike FrequencyList, which gets its six fixed entries above.
            FrequencyExternalList = new ObservableCollectionEx<OptionItem<string>>();

            WaveformList = new ObservableCollectionEx<OptionItem<string>>();
            WaveformList = new ObservableCollectionEx<OptionItem<string>>();

            // Sine is the only waveform and is checked. Its Value "SIN" differs from its Text
            // "Sine", so code that acts on the selection should compare Value, not Text.
            WaveformList.Add(new OptionItem<string>() { Text = "Sine", Value = "SIN", IsEnabled = true, IsChecked = true });
        }

        /// <summary>
        /// The string passed to RaisePropertyChanged must match the property name exactly; a rename
        /// that misses the string leaves bindings on UIItemTemplate without updates. The same holds
        /// for every notifying property below.
        /// </summary>
        public DataTemplate UIItemTemplate
        {
            get { return _uiItemTemplate; }
            set
            {
                _uiItemTemplate = value;
                RaisePropertyChanged("UIItemTemplate");
            }
        }

        /// <summary>
        /// Fetched from DeviceContext.Instance on every get rather than cached; this class raises
        /// no notification for it, so a replacement of the object inside DeviceContext is not
        /// announced through this property.
        /// </summary>
        public PresentationEntities.SteadyState SteadyState { get { return DeviceContext.Instance.SteadyState; } }


        /// <summary>
        /// Read live like SteadyState and likewise never announced by this class.
        /// </summary>
        public HardwareLimit HardwareLimit { get { return DeviceContext.Instance.HardwareLimit; } }

        /// <summary>
        /// The collection properties are plain auto-properties. Assigning a new collection raises
        /// no notification, so a view bound to the old instance keeps showing it; update the
        /// existing collection's items instead.
        /// </summary>
        public ObservableCollectionEx<OptionItem<Phase>> PhaseList { get; set; }

        public ObservableCollectionEx<OptionItem<VoltageRangeMode>> VoltageRanges { get; set; }

        public ObservableCollectionEx<OptionItem<CalibrationOutputParameter>> CalibrationParameters { get; set; }

        public ObservableCollectionEx<OptionItem<VoltageMode>> OutputModes { get; set; }

        public ObservableCollectionEx<OptionItem<OutputCalibrationMode>> CalibrationModes { get; set; }

        public ObservableCollectionEx<OptionItem<string>> FrequencyList { get; set; }

        public ObservableCollectionEx<OptionItem<string>> FrequencyExternalList { get; set; }

        public ObservableCollectionEx<OptionItem<string>> WaveformList { get; set; }

        /// <summary>
        /// None of the command properties is assigned in this class, so each is null until code
        /// outside sets it. Their setters raise no notification, so a command set after the view
        /// has bound is not picked up through the binding.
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
        /// Voltage, Current and PhaseShift are held as text, so any arithmetic on them needs a
        /// parse that can fail on null, empty or non-numeric input.
        /// </summary>
        public string Voltage
        {
            get { return _voltage; }
            set
            {
                _voltage = value;
                RaisePropertyChanged("Voltage");
            }
        }

        public string Current
        {
            get { return _current; }
            set
            {
                _current = value;
                RaisePropertyChanged("Current");
            }
        }

        public string PhaseShift
        {
            get { return _phaseshift; }
            set
            {
                _phaseshift = value;
                RaisePropertyChanged("PhaseShift");
            }
        }

        /// <summary>
        /// OutputMode is a free string, separate from the OutputModes list; checking an item in
        /// that list does not change this value here.
        /// </summary>
        public string OutputMode
        {
            get { return _outputMode; }
            set
            {
                _outputMode = value;
                RaisePropertyChanged("OutputMode");
            }
        }

        /// <summary>
        /// PhaseMode is likewise a plain string with no link to PhaseList.
        /// </summary>
        public string PhaseMode
        {
            get { return _phaseMode; }
            set
            {
                _phaseMode = value;
                RaisePropertyChanged("PhaseMode");
            }
        }

        public string CalibrationParameter
        {
            get { return _calibrationParameter; }
            set
            {
                _calibrationParameter = value;
                RaisePropertyChanged("CalibrationParameter");
            }
        }

        public string CalibrationMode
        {
            get { return _calibrationMode; }
            set
            {
                _calibrationMode = value;
                RaisePropertyChanged("CalibrationMode");
            }
        }

        /// <summary>
        /// The before and after readings and coefficients are doubles with no range check; the
        /// setters accept NaN, infinity or negative values unchanged.
        /// </summary>
        public double AfterCalVoltage
        {
            get { return _afterCalVoltage; }
            set
            {
                _afterCalVoltage = value;
                RaisePropertyChanged("AfterCalVoltage");
            }
        }

        public double BeforeCalVoltage
        {
            get { return _beforeCalVoltage; }
            set
            {
                _beforeCalVoltage = value;
                RaisePropertyChanged("BeforeCalVoltage");
            }
        }

        public double AfterCalCofficient
        {
            get { return _calAfterCofficient; }
            set
            {
                _calAfterCofficient = value;
                RaisePropertyChanged("AfterCalCofficient");
            }
        }

        public double BeforeCalCofficient
        {
            get { return _calBeforeCofficient; }
            set
            {
                _calBeforeCofficient = value;
                RaisePropertyChanged("BeforeCalCofficient");
            }
        }

        /// <summary>
        /// Replacing the whole setting object notifies under VoltageSetting. Changes to values
        /// inside the object are announced, if at all, by that object, not by this property.
        /// </summary>
        public SettingRangeWithValue VoltageSetting
        {
            get { return voltageSetting; }
            set 
            {
                voltageSetting = value;
                RaisePropertyChanged("VoltageSetting");
            }
        }

        public SettingRangeWithValue CurrentSetting
        {
            get { return currentSetting; }
            set 
            {
                currentSetting = value;
                RaisePropertyChanged("CurrentSetting");
            }
        }

        public SettingRangeWithValue PhaseSetting
        {
            get { return phaseSetting; }
            set 
            {
                phaseSetting = value;
                RaisePropertyChanged("PhaseSetting");
            }
        }

        /// <summary>
        /// Uses its own settings type, distinct from the three SettingRangeWithValue properties,
        /// and is created in the constructor, so it is never null unless a caller sets it to null.
        /// </summary>
        public SettingRangeWithValueForOutputCalibration AdjustMent
        {
            get { return _adjustMent; }
            set
            {
                _adjustMent = value;
                RaisePropertyChanged("AdjustMent");
            }
        }
        /// <summary>
        /// CalibrationMessage, CalibrationText and MessageText are independent strings; setting one
        /// leaves the others unchanged.
        /// </summary>
        public string CalibrationMessage
        {
            get { return _calibrationMessage; }
            set
            {
                _calibrationMessage = value;
                RaisePropertyChanged("CalibrationMessage");
            }
        }
        public string CalibrationText
        {
            get { return _calibrationText; }
            set
            {
                _calibrationText = value;
                RaisePropertyChanged("CalibrationText");
            }
        }
        /// <summary>
        /// CofficientFileName and IsfileSaveBoxVisible are separate values; nothing here clears the
        /// name when the box is hidden.
        /// </summary>
        public string CofficientFileName
        {
            get { return _cofficientFileName; }
            set
            {
                _cofficientFileName = value;
                RaisePropertyChanged("CofficientFileName");
            }
        }

        public bool IsfileSaveBoxVisible
        {
            get { return _isfileSaveBoxVisible; }
            set
            {
                _isfileSaveBoxVisible = value;
                RaisePropertyChanged("IsfileSaveBoxVisible");
            }
        }
        /// <summary>
        /// IsRunning and IsCalibrationInProgress are independent flags; neither setter updates the
        /// other.
        /// </summary>
        public bool IsRunning
        {
            get { return _isRunning; }
            set
            {
                _isRunning = value;
                RaisePropertyChanged("IsRunning");
            }
        }

        public string MessageText
        {
            get { return _messageText; }
            set
            {
                _messageText = value;
                RaisePropertyChanged("MessageText");
            }
        }

        /// <summary>
        /// The field is named _calibrationInputString, but the notification uses the property name
        /// CalibrationInput, which is what bindings listen for.
        /// </summary>
        public string CalibrationInput
        {
            get { return _calibrationInputString; }
            set
            {
                _calibrationInputString = value;
                RaisePropertyChanged("CalibrationInput");
            }
        }

        public string ValidationMessage
        {
            get { return _validationMessage; }
            set
            {
                _validationMessage = value;
                RaisePropertyChanged("ValidationMessage");
            }
        }

        /// <summary>
        /// Nothing keeps the calibration-mode flags mutually exclusive. Setting
        /// IsCurrentCalibration to true leaves IsVoltageCalibration and the phase flags as they
        /// were, so callers have to clear the others themselves.
        /// </summary>
        public bool IsVoltageCalibration
        {
            get { return _isVoltageCalibration; }
            set
            {
                _isVoltageCalibration = value;
                RaisePropertyChanged("IsVoltageCalibration");
            }
        }

        public bool IsCurrentCalibration
        {
            get { return _isCurrentCalibration; }
            set
            {
                _isCurrentCalibration = value;
                RaisePropertyChanged("IsCurrentCalibration");
            }
        }

        /// <summary>
        /// Starts false and changes only when a caller sets it; this class has no initialization
        /// step of its own.
        /// </summary>
        public bool IsCalibrationInitialized 
        {
            get { return isCalibrationInitialized; }
            set 
            {
                isCalibrationInitialized = value;
                RaisePropertyChanged("IsCalibrationInitialized");
            }
        }

        public bool IsCalibrationInProgress
        {
            get { return _isCalibrationInProgress; }
            set
            {
                _isCalibrationInProgress = value;
                RaisePropertyChanged("IsCalibrationInProgress");
            }
        }
                
        /// <summary>
        /// VoltageRangeText is a free string, separate from the VoltageRanges list.
        /// </summary>
        public string VoltageRangeText
        {
            get { return voltageRangeText; }
            set 
            { 
                voltageRangeText = value;
                RaisePropertyChanged("VoltageRangeText");
            }
        }

        /// <summary>
        /// A double that defaults to 0 and is independent of the string entries in FrequencyList.
        /// </summary>
        public double FrequencyValue
        {
            get { return frequencyValue; }
            set 
            {
                frequencyValue = value;
                RaisePropertyChanged("FrequencyValue");
            }
        }

        /// <summary>
        /// The three box-visibility flags start false because the constructor never sets them.
        /// </summary>
        public bool IsVoltageBoxVisible
        {
            get { return isVoltageBoxVisible; }
            set 
            {
                isVoltageBoxVisible = value;
                RaisePropertyChanged("IsVoltageBoxVisible");
            }
        }

        public bool IsCurrentBoxVisible
        {
            get { return isCurrentBoxVisible; }
            set 
            {
                isCurrentBoxVisible = value;
                RaisePropertyChanged("IsCurrentBoxVisible");
            }
        }

        public bool IsFrequencyBoxVisible
        {
            get { return isFrequencyBoxVisible; }
            set 
            { 
                isFrequencyBoxVisible = value;
                RaisePropertyChanged("IsFrequencyBoxVisible");
            }
        }
        /// <summary>
        /// The three phase flags are separate booleans; setting one does not reset the others or
        /// IsVoltageCalibration and IsCurrentCalibration.
        /// </summary>
        public bool IsPhaseCalibration
        {
            get { return _isPhaseCalibration; }
            set
            {
                _isPhaseCalibration = value;
                RaisePropertyChanged("IsPhaseCalibration");
            }
        }

        public bool IsExternalSyncPhaseCalibration
        {
            get { return _isExternalSyncPhaseCalibration; }
            set
            {
                _isExternalSyncPhaseCalibration = value;
                RaisePropertyChanged("IsExternalSyncPhaseCalibration");
            }
        }

        public bool IsAuxiliaryPhaseCalibration
        {
            get { return _isAuxiliaryPhaseCalibration; }
            set
            {
                _isAuxiliaryPhaseCalibration = value;
                RaisePropertyChanged("IsAuxiliaryPhaseCalibration");
            }
        }

        /// <summary>
        /// A plain auto-property that defaults to false and raises no notification when it changes.
        /// </summary>
        public bool IsSetFromUI { get; set; }
    }
}
