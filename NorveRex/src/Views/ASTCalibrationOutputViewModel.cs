/*
 * Holds the bindable state for an output calibration screen: option lists for phase, calibration
 * mode, AC or DC output, waveform, frequencies and voltage ranges, plus values, messages and
 * visibility flags. Every settable property except the collections, the commands and IsSetFromUI
 * stores its value and then raises PropertyChanged under its own name, so bound controls refresh
 * after each assignment. The constructor must run before binding, because it creates every
 * collection and sets which option starts checked. The commands are plain settable properties that
 * nothing here assigns, and SteadyState and HardwareLimit read the shared DeviceContext.Instance
 * on each access instead of keeping a copy.
 */
using PowerSeries.Core.Mvvm.Extensions;
using NorveRex.PresentationEntities;
using PowerSeries.UiPlugin.Core;
using PowerSeries.Common;
using System.Windows;
using System.Windows.Input;
using PowerSeries.Common.Enums;

namespace NorveRex.Views
{
    /// <summary>
    /// Implements IViewModel and IOutputCalibrationViewModel only through the properties below, and
    /// runs no calibration logic of its own.
    /// </summary>
    public class ASTCalibrationOutputViewModel : BaseViewModel, IViewModel, IOutputCalibrationViewModel
    {
        private string _calibrationMessage;
        private string _calibrationText;
        /// <summary>
        /// Backs AdjustMent, which uses the output calibration variant of the setting type rather
        /// than the plain SettingRangeWithValue used for voltage and current.
        /// </summary>
        private SettingRangeWithValueForOutputCalibration _adjustMent;
        private double _syncVoltage;
        private double _syncFrequency;

        private bool _isRunning;
        private string _messageText;
        /// <summary>
        /// Backs CalibrationInput; the field and property names differ, so a search for one name
        /// will not find the other.
        /// </summary>
        private string _calibrationInputString;
        private string _validationMessage;
        private bool _isCalibrationInProgress;

        private bool _isVoltageCalibration;
        private bool _isCurrentCalibration;

        private bool _isMeasVoltageVisible;
        /// <summary>
        /// Backs UIItemTemplate, a WPF DataTemplate that a view can swap at run time.
        /// </summary>
        private System.Windows.DataTemplate _uiItemTemplate;
        #region Class Variables

        private string _calibrationParameter;
        private string _phaseMode;
        private string adjustmentCoeffName;
        private string _outputMode;
        private string _voltage;
        private string _current;
        private string _calibrationMode;
        private double _calBeforeCofficient;
        private double _calAfterCofficient;
        private double _beforeCalVoltage;
        private double _afterCalVoltage;
        /// <summary>
        /// These two back VoltageSetting and CurrentSetting, which the constructor fills with new
        /// empty instances, so they are not null after construction.
        /// </summary>
        private SettingRangeWithValue voltageSetting;
        private SettingRangeWithValue currentSetting;
        private string _cofficientFileName;
        private bool _isfileSaveBoxVisible;

        /// <summary>
        /// Backs IsCalibrationInitialized; this class only stores the flag and never sets it.
        /// </summary>
        private bool isCalibrationInitialized;
        private string voltageRangeText;
        private double frequencyValue;

        private bool isVoltageBoxVisible;
        private bool isCurrentBoxVisible;
        private bool isFrequencyBoxVisible;



        /// <summary>
        /// The three phase calibration flags are independent booleans, and nothing here keeps more
        /// than one from being true.
        /// </summary>
        private bool _isPhaseCalibration;
        private bool _isExternalSyncPhaseCalibration;
        private bool _isAuxiliaryPhaseCalibration;
        #endregion

        #region Public Methods

        /// <summary>
        /// Creates every collection so that bindings never see a null list. Each list with fixed
        /// entries starts with its first option checked: phase A, voltage calibration, AC output
        /// and square waveform. CalibrationParameters, VoltageRanges, FrequencyList and
        /// FrequencyExternalList start empty, and this class adds nothing to them.
        /// </summary>
        public ASTCalibrationOutputViewModel()
        {
            // The assignments go through the property setters, so each one already raises
            // PropertyChanged during construction.
            VoltageSetting = new SettingRangeWithValue();
            CurrentSetting = new SettingRangeWithValue();
            PhaseList = new ObservableCollectionEx<OptionItem<Phase>>()
            {
                new OptionItem<Phase>{ Text = "\u00D8" + "A", Value=Phase.A ,IsEnabled = true,IsChecked=true },
                new OptionItem<Phase>{ Text = "\u00D8" + "B", Value=Phase.B ,IsEnabled = true },
                new OptionItem<Phase>{ Text = "\u00D8" + "C", Value=Phase.C  ,IsEnabled = true },
            };
            CalibrationParameters = new ObservableCollectionEx<OptionItem<CalibrationOutputParameter>>();
            VoltageRanges = new ObservableCollectionEx<OptionItem<VoltageRangeMode>>();
            // Only two modes are offered here: voltage and phase. No current calibration entry is
            // present, although an IsCurrentCalibration flag exists.
            CalibrationModes = new ObservableCollectionEx<OptionItem<OutputCalibrationMode>>()
            {

                new OptionItem<OutputCalibrationMode>{ Text = "Voltage Calibration", Value=OutputCalibrationMode.Voltage ,IsEnabled = true,IsChecked=true },
                new OptionItem<OutputCalibrationMode>{ Text = "Phase Calibration", Value=OutputCalibrationMode.Phase ,IsEnabled = true },
            };
            // Text holds the display label and Value holds the VoltageMode enum, so code that
            // reads the selection should use Value.
            OutputModes = new ObservableCollectionEx<OptionItem<VoltageMode>>()
            {
                new OptionItem<VoltageMode>(){Text="AC" ,Value=VoltageMode.Ac,IsEnabled=true,IsChecked=true  },
                new OptionItem<VoltageMode>(){Text="DC",Value=VoltageMode.Dc,IsEnabled=true },
            };
            AdjustMent = new SettingRangeWithValueForOutputCalibration();

            FrequencyList = new ObservableCollectionEx<OptionItem<string>>();

            FrequencyExternalList = new ObservableCollectionEx<OptionItem<string>>();

            WaveformList = new ObservableCollectionEx<OptionItem<string>>();
            // Value holds the short codes "SQU" and "SIN" and Text holds the display names, so
            // code that reads the selected waveform gets the code, not the label.
            WaveformList = new ObservableCollectionEx<OptionItem<string>>()
            {
                new OptionItem<string>{Text="Square",Value="SQU",IsEnabled=true,IsChecked=true},
                new OptionItem<string>{Text="Sine",Value="SIN",IsEnabled=true}
            };
        }

        /// <summary>
        /// A bound view picks up a replacement template through the notification raised in the
        /// setter.
        /// </summary>
        public System.Windows.DataTemplate UIItemTemplate
        {
            get { return _uiItemTemplate; }
            // The string passed to RaisePropertyChanged must match the property name exactly. If a
            // property is renamed and its string is not, bindings stop updating and no compile
            // error appears.
            set { _uiItemTemplate = value; RaisePropertyChanged("UIItemTemplate"); }
        }



        #endregion

        /// <summary>
        /// Has no backing field and raises no notification. Every read returns whatever
        /// DeviceContext.Instance holds at that moment, so a view sees changes there only if the
        /// returned object notifies on its own.
        /// </summary>
        public PresentationEntities.SteadyState SteadyState { get { return DeviceContext.Instance.SteadyState; } }
        public HardwareLimit HardwareLimit { get { return DeviceContext.Instance.HardwareLimit; } }
        /// <summary>
        /// The collection properties have auto setters without notification. Replacing a collection
        /// after binding leaves the view on the old instance, so change these collections in place.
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
        /// None of these commands is assigned in this class, so they stay null until another
        /// component sets them, and a button bound to a null command stays inert.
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

        #region Output Paramaters

        /// <summary>
        /// Voltage and Current are free-form strings kept apart from VoltageSetting and
        /// CurrentSetting, and setting one does not update the other.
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

        public string OutputMode
        {
            get { return _outputMode; }
            set
            {
                _outputMode = value;
                RaisePropertyChanged("OutputMode");
            }
        }

        public string PhaseMode
        {
            get { return _phaseMode; }
            set
            {
                _phaseMode = value;
                RaisePropertyChanged("PhaseMode");
            }
        }

        /// <summary>
        /// This backing field is the only one without an underscore prefix in this group, so a
        /// search for the field by its usual naming pattern will miss it.
        /// </summary>
        public string AdjustmentCoeffName
        {
            get { return adjustmentCoeffName; }
            set { adjustmentCoeffName = value; RaisePropertyChanged("AdjustmentCoeffName"); }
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
        /// The before and after voltages and coefficients are only stored and announced here; no
        /// part of this class computes or compares them.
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
        /// Replacing the whole setting object raises a notification, while changing a member inside
        /// it raises none from this class.
        /// </summary>
        public SettingRangeWithValue VoltageSetting
        {
            get
            {
                return voltageSetting;
            }

            set
            {
                voltageSetting = value;
                RaisePropertyChanged("VoltageSetting");
            }
        }

        public SettingRangeWithValue CurrentSetting
        {
            get
            {
                return currentSetting;
            }

            set
            {
                currentSetting = value;
                RaisePropertyChanged("CurrentSetting");
            }
        }

        /// <summary>
        /// The name keeps its unusual capitalization in both the property and the notification
        /// string, so XAML bindings must spell it the same way.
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
        #endregion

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

        public string CofficientFileName
        {
            get { return _cofficientFileName; }
            set { _cofficientFileName = value; RaisePropertyChanged("CofficientFileName"); }
        }

        /// <summary>
        /// The capitalization matches the notification string, so bindings must use
        /// IsfileSaveBoxVisible exactly.
        /// </summary>
        public bool IsfileSaveBoxVisible
        {
            get { return _isfileSaveBoxVisible; }
            set { _isfileSaveBoxVisible = value; RaisePropertyChanged("IsfileSaveBoxVisible"); }
        }

        public bool IsMeasVoltageVisible
        {
            get { return _isMeasVoltageVisible; }
            set
            {
                _isMeasVoltageVisible = value;
                RaisePropertyChanged("IsMeasVoltageVisible");
            }
        }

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
        /// Holds raw text as typed, with no parsing or validation in the setter, and
        /// ValidationMessage is never set from here.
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

        public bool IsCalibrationInitialized
        {
            get
            {
                return isCalibrationInitialized;
            }

            set
            {
                isCalibrationInitialized = value;
                RaisePropertyChanged("IsCalibrationInitialized");
            }
        }

        /// <summary>
        /// IsRunning, IsCalibrationInitialized and IsCalibrationInProgress are separate flags, and
        /// no setter here changes another, so callers must keep them consistent.
        /// </summary>
        public bool IsCalibrationInProgress
        {
            get { return _isCalibrationInProgress; }
            set
            {
                _isCalibrationInProgress = value;
                RaisePropertyChanged("IsCalibrationInProgress");
            }
        }

        public string VoltageRangeText
        {
            get
            {
                return voltageRangeText;
            }

            set
            {
                voltageRangeText = value;
                RaisePropertyChanged("VoltageRangeText");
            }



        }

        /// <summary>
        /// A double, unlike the string entries in FrequencyList and FrequencyExternalList, so
        /// choosing an item from those lists does not update this value.
        /// </summary>
        public double FrequencyValue
        { 
            get
            {
                return frequencyValue;
            }

            set
            {
                frequencyValue = value;
                RaisePropertyChanged("FrequencyValue");
            }
        }


        /// <summary>
        /// The voltage, current and frequency box flags are independent, and showing one does not
        /// hide the others.
        /// </summary>
        public bool IsVoltageBoxVisible
        {
            get
            {
                return isVoltageBoxVisible;
            }

            set
            {
                isVoltageBoxVisible = value;
                RaisePropertyChanged("IsVoltageBoxVisible");
            }
        }

        public bool IsCurrentBoxVisible
        {
            get
            {
                return isCurrentBoxVisible;
            }

            set
            {
                isCurrentBoxVisible = value;
                RaisePropertyChanged("IsCurrentBoxVisible");
            }
        }

        public bool IsFrequencyBoxVisible
        {
            get
            {
                return isFrequencyBoxVisible;
            }

            set
            {
                isFrequencyBoxVisible = value;
                RaisePropertyChanged("IsFrequencyBoxVisible");
            }
        }

        public bool IsPhaseCalibration
        {
            get
            {
                return _isPhaseCalibration;
            }

            set
            {
                _isPhaseCalibration = value;
                RaisePropertyChanged("IsPhaseCalibration");
            }
        }

        /// <summary>
        /// Whoever sets these must clear the other phase calibration flags, as the setters do not.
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
                RaisePropertyChanged("IsExternalSyncPhaseCalibration");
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
                RaisePropertyChanged("IsAuxiliaryPhaseCalibration");
            }
        }

        /// <summary>
        /// An auto-property that raises no PropertyChanged, unlike the properties above, so a view
        /// bound to it will not refresh when it changes.
        /// </summary>
        public bool IsSetFromUI { get; set; }
    }
}
