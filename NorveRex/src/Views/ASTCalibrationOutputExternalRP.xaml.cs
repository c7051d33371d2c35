/*
 * A WPF view-model backs a screen for calibrating an output against an external reference in RPV
 * gain-control mode. The constructor fills the option lists that the view binds to: three phases
 * with A pre-checked, DC and AC output modes with DC pre-checked, one calibration mode, and three
 * external input voltage levels with 10 V pre-checked. Almost every other member is a property
 * over a private field that raises PropertyChanged by its own name, so bound controls refresh when
 * it is assigned. SteadyState and HardwareLimit instead read through to the shared DeviceContext
 * instance. The command properties are never assigned in this class, so each stays null until
 * other code sets it.
 */
using NorveRex.PresentationEntities;
using PowerSeries.Common.Enums;
using PowerSeries.Core.Mvvm.Extensions;
using PowerSeries.UiPlugin.Core;
using System.Windows;
using System.Windows.Input;

namespace NorveRex.Views { 
/// <summary>
/// Only holds state for the view and raises change notifications; no calibration step is carried
/// out in this class.
/// </summary>
public class ASTCalibrationOutputExternalRPVViewModel : BaseViewModel, IViewModel, IExternalCalibrationViewModel
    {
        /// <summary>
        /// Each collection is created before any Add call on it, because adding to a collection
        /// that has not been created would throw a NullReferenceException.
        /// </summary>
        public ASTCalibrationOutputExternalRPVViewModel()
        {
            PhaseList = new ObservableCollectionEx<OptionItem<Phase>>();
            // CalibrationParameters and VoltageRanges are created empty and get no items here, so
            // a view bound to them shows nothing until other code fills them.
            CalibrationParameters = new ObservableCollectionEx<OptionItem<CalibrationOutputParameter>>();
            VoltageRanges = new ObservableCollectionEx<OptionItem<VoltageRangeMode>>();
            CalibrationModes = new ObservableCollectionEx<OptionItem<OutputCalibrationExternalReferenceMode>>();
            // Only ØA starts checked; ØB and ØC are enabled but unchecked, so one phase is
            // selected by default.
            PhaseList.Add(new OptionItem<Phase> { Text = "ØA", Value = Phase.A, IsEnabled = true, IsChecked = true });
            PhaseList.Add(new OptionItem<Phase> { Text = "ØB", Value = Phase.B, IsEnabled = true });
            PhaseList.Add(new OptionItem<Phase> { Text = "ØC", Value = Phase.C, IsEnabled = true });
            OutputModes = new ObservableCollectionEx<OptionItem<VoltageMode>>();
            // DC is the default output mode; AC is offered but starts unchecked.
            OutputModes.Add(new OptionItem<VoltageMode> { Text = "DC", Value = VoltageMode.DC, IsEnabled = true, IsChecked = true });
            OutputModes.Add(new OptionItem<VoltageMode> { Text = "AC", Value = VoltageMode.AC, IsEnabled = true });
            ExternalInputVoltageLevels = new ObservableCollectionEx<OptionItem<string>>();
            // AdjustMent and EloadCurrRPVCalibMeasValue start as new objects rather than null, so
            // bindings to their members have something to resolve against on first load.
            AdjustMent = new SettingRangeWithValue();
            EloadCurrRPVCalibMeasValue = new SettingRangeWithValue();
            // These two flags are set through their properties, so PropertyChanged is raised for
            // them as well; every other bool flag keeps its default of false.
            IsAdjustmentVisible = true;
            IsEloadCurrentRPVFullScaleADC = true;
            // The list holds a single entry, pre-checked and enabled, so this view-model offers
            // only RPV external gain control.
            CalibrationModes.Add(new OptionItem<OutputCalibrationExternalReferenceMode>
            {
                Text = "External Gain Control (RPV)",
                IsChecked = true,
                Value = OutputCalibrationExternalReferenceMode.ExternalGainControlRPV,
                IsEnabled = true
            });

            // Value is the bare number as a string ("10", "5", "2.5") while Text carries the unit,
            // so any consumer must parse Value to get a number. Unlike the phase and mode items,
            // these three leave IsEnabled unset.
            ExternalInputVoltageLevels.Add(new OptionItem<string>
            {
                Text = "10 V DC",
                Value = "10",
                IsChecked = true,
            });
            ExternalInputVoltageLevels.Add(new OptionItem<string>
            {
                Text = "5 V DC",
                Value = "5",
            });
            ExternalInputVoltageLevels.Add(new OptionItem<string>
            {
                Text = "2.5 V DC",
                Value = "2.5",
            });
        }

        /// <summary>
        /// Raises PropertyChanged on every assignment, even when the same template is assigned
        /// again.
        /// </summary>
        public DataTemplate UIItemTemplate { get { return _uiItemTemplate; } set { _uiItemTemplate = value; RaisePropertyChanged("UIItemTemplate"); } }

        /// <summary>
        /// Has no setter and raises no notification of its own, so a binding re-reads it only when
        /// first evaluated or when "SteadyState" is raised from elsewhere.
        /// </summary>
        public PresentationEntities.SteadyState SteadyState
        {
            get
            {
                return DeviceContext.Instance.SteadyState;
            }
        }

        /// <summary>
        /// Like SteadyState, this reads through to DeviceContext.Instance on each get and keeps no
        /// copy of its own.
        /// </summary>
        public HardwareLimit HardwareLimit
        {
            get
            {
                return DeviceContext.Instance.HardwareLimit;
            }
        }

        /// <summary>
        /// Assigning a new collection through this setter raises no PropertyChanged, so a bound
        /// view keeps the old instance; the same holds for every collection property here. Changing
        /// the contents is what reaches the view.
        /// </summary>
        public ObservableCollectionEx<OptionItem<Phase>> PhaseList { get; set; }

        public ObservableCollectionEx<OptionItem<string>> ExternalInputVoltageLevels { get; set; }

        /// <summary>
        /// Raises PropertyChanged on every set, with no equality check, unlike CurrentValue at the
        /// end of the class.
        /// </summary>
        public double CalibrationAdjustValue {
            get {
                return this.calibrationAdjustValue;
            }
            set
            {
                this.calibrationAdjustValue = value;
                RaisePropertyChanged("CalibrationAdjustValue");
            }
        
        }

        /// <summary>
        /// The before/after voltage and coefficient properties only store and announce values;
        /// nothing in this class computes or compares them.
        /// </summary>
        public double AfterCalVoltage { 
        get
            {
                return this._afterCalVoltage;
            }
        set
            {
                this._afterCalVoltage = value;
                RaisePropertyChanged("AfterCalVoltage");
            }
        }

        public double BeforeCalVoltage { 
        get
            {
                return this._beforeCalVoltage;
            }
        set {
                this._beforeCalVoltage = value;
                RaisePropertyChanged("BeforeCalVoltage");
            }
        }

        public double AfterCalCofficient { 
        get
            {
                return this._calAfterCofficient;
            }
        set
            {
                this._calAfterCofficient = value;
                RaisePropertyChanged("AfterCalCofficient");
            }
        }

        public double BeforeCalCofficient
        {
            get
            {
                return this._calBeforeCofficient;
            }
            set
            {
                this._calBeforeCofficient = value;
                RaisePropertyChanged("BeforeCalCofficient");
            }
        }

        public ObservableCollectionEx<OptionItem<VoltageRangeMode>> VoltageRanges { get; set; }

        public ObservableCollectionEx<OptionItem<CalibrationOutputParameter>> CalibrationParameters { get; set; }

        public ObservableCollectionEx<OptionItem<VoltageMode>> OutputModes { get; set; }

        public ObservableCollectionEx<OptionItem<OutputCalibrationExternalReferenceMode>> CalibrationModes { get; set; }

        /// <summary>
        /// Each command is an auto-property with no change notification, so it has to be assigned
        /// before the view binds, or the bound control keeps the null it first read.
        /// </summary>
        public ICommand RunCalibrationCommand { get; set; }

        public ICommand InitCalibrationCommand { get; set; }

        public ICommand AbortCommand { get; set; }

        public ICommand ValidatePasswordCommand { get; set; }

        public ICommand CalibrationDoneCommand { get; set; }
        public ICommand BrowseFileCommand { get; set; }

        public ICommand CancelCommand { get; set; }

        public ICommand SaveCofficientsCommand { get; set; }
        /// <summary>
        /// Stored as a string even though CalibrationModes holds enum values, so the link between
        /// this text and the checked option is kept by other code, not here.
        /// </summary>
        public string CalibrationMode { get { return _calibrationMode; } set { _calibrationMode = value; RaisePropertyChanged("CalibrationMode"); } }



        public string OutputMode { get { return _outputMode; } set { _outputMode = value; RaisePropertyChanged("OutputMode"); } }

        public string PhaseMode { get { return _phaseMode; } set { _phaseMode = value; RaisePropertyChanged("PhaseMode"); } }
        public string CalibrationParameter { get { return _calibrationParameter; } set { _calibrationParameter = value; RaisePropertyChanged("CalibrationParameter"); } }

        /// <summary>
        /// Only replacing the whole object raises "AdjustMent"; changes to the members of the
        /// current SettingRangeWithValue are not announced by this property.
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

        /// <summary>
        /// Follows the same pattern as AdjustMent: a new instance is announced, while edits inside
        /// the existing one are not.
        /// </summary>
        public  SettingRangeWithValue EloadCurrRPVCalibMeasValue
        {
            get
            {
                return eloadCurrRPVCalibMeasValue;
            }
            set
            {
                eloadCurrRPVCalibMeasValue = value;
                RaisePropertyChanged("EloadCurrRPVCalibMeasValue");
            }
        }

        public string Voltage { get { return _voltage; } set { _voltage = value; RaisePropertyChanged("Voltage"); } }

        public string CalibrationMessage { get { return _calibrationMessage; } set { _calibrationMessage = value; RaisePropertyChanged("CalibrationMessage"); } }

        public string VoltageRangeText { get { return _voltageRangeText; } set { _voltageRangeText = value; RaisePropertyChanged("VoltageRangeText"); } }

        /// <summary>
        /// IsRunning, IsCalibrationInProgress and IsCalibrationInitialized are separate flags, and
        /// this class never sets one from another; keeping them consistent is up to whoever assigns
        /// them.
        /// </summary>
        public bool IsRunning { get { return _isRunning; } set { _isRunning = value; RaisePropertyChanged("IsRunning"); } }

        public string MessageText { get { return _messageText; } set { _messageText = value; RaisePropertyChanged("MessageText"); } }
        public string CalibrationInput { get { return _calibrationInputString; } set { _calibrationInputString = value; RaisePropertyChanged("CalibrationInput"); } }
        public string ValidationMessage { get { return _validationMessage; } set { _validationMessage = value; RaisePropertyChanged("ValidationMessage"); } }

        /// <summary>
        /// The Is...Visible flags are plain bools, so any conversion to a WPF Visibility has to be
        /// done by the binding.
        /// </summary>
        public bool IsMappedVoltageVisible { get { return _isMappedVoltageVisible; } set { _isMappedVoltageVisible = value; RaisePropertyChanged("IsMappedVoltageVisible"); } }

        public bool IsInputVoltageLevelVisible { get { return _isInputVoltageLevelVisible; } set { _isInputVoltageLevelVisible = value; RaisePropertyChanged("IsInputVoltageLevelVisible"); } }

        public bool IsAdjustmentVisible { get { return _isAdjustmentVisible; } set { _isAdjustmentVisible = value; RaisePropertyChanged("IsAdjustmentVisible"); } }

        public bool IsEloadCurrentRPVFullScaleADC { get { return isEloadCurrentRPVFullScaleADC; } set { isEloadCurrentRPVFullScaleADC = value; RaisePropertyChanged("IsEloadCurrentRPVFullScaleADC"); } }

        public bool IsCalibrationInProgress { get { return _isCalibrationInProgress; } set { _isCalibrationInProgress = value; RaisePropertyChanged("IsCalibrationInProgress"); } }

        public bool IsCalibrationInitialized { get { return isCalibrationInitialized; } set { isCalibrationInitialized = value; RaisePropertyChanged("IsCalibrationInitialized"); } }

        public bool IsCalibrationButtonVisible { get { return _isCalibrationButtonVisible; } set { _isCalibrationButtonVisible = value; RaisePropertyChanged("IsCalibrationButtonVisible"); } }

        public string CofficientFileName { get { return _cofficientFileName; } set { _cofficientFileName = value; RaisePropertyChanged("CofficientFileName"); } }
        public bool IsfileSaveBoxVisible { get { return _isfileSaveBoxVisible; } set { _isfileSaveBoxVisible = value; RaisePropertyChanged("IsfileSaveBoxVisible"); } }

        public bool IsCalibrationSummaryVisible { get { return _isCalibrationSummaryVisible; } set { _isCalibrationSummaryVisible = value; RaisePropertyChanged("IsCalibrationSummaryVisible"); } }
        public string MeasuredVoltageTitle { get { return measuredVoltageTitle; } set { measuredVoltageTitle = value; RaisePropertyChanged("MeasuredVoltageTitle"); } }

        public bool IsAdjustControlEnabled { get { return _isAdjustControlEnabled; } set { _isAdjustControlEnabled = value; RaisePropertyChanged("IsAdjustControlEnabled"); } }

        public bool IsAdjumentDone { get { return _isAdjumentdone; } set { _isAdjumentdone = value; RaisePropertyChanged("IsAdjumentDone"); } }

        /// <summary>
        /// Backing fields for the notifying properties above; writing a field directly bypasses
        /// RaisePropertyChanged, so the view would not refresh.
        /// </summary>
        private string _calibrationMessage;
        private string _calibrationMode;
        private SettingRangeWithValue _adjustMent;
        private SettingRangeWithValue eloadCurrRPVCalibMeasValue;
        private string _outputMode;
        private string _phaseMode;
        private bool _isRunning;
        private string _messageText;
        private string _calibrationInputString;
        private string _validationMessage;
        private bool _isCalibrationInProgress;
        private bool _isAdjustmentVisible;
        private bool isEloadCurrentRPVFullScaleADC;
        private DataTemplate _uiItemTemplate;
        private string _calibrationParameter;
        private double calibrationAdjustValue;
        private double _calBeforeCofficient;
        private double _calAfterCofficient;
        private double _beforeCalVoltage;
        private double _afterCalVoltage;
        private string _voltage;
        private string _voltageRangeText;
        private bool _isInputVoltageLevelVisible;
        private bool _isMappedVoltageVisible;
        private bool isCalibrationInitialized;
        private bool _isCalibrationButtonVisible;
        private bool _isfileSaveBoxVisible;
        private string _cofficientFileName;
        private bool _isCalibrationSummaryVisible;
        private string measuredVoltageTitle;
        private bool _isAdjustControlEnabled;
        private bool _isAdjumentdone;
        /// <summary>
        /// Starts at 0, so a view bound to CurrentValue shows 0 until a different value is set.
        /// </summary>
        private double currentValue = 0;
        /// <summary>
        /// The CurrentValue.
        /// </summary>
        public double CurrentValue
        {
            get
            {
                return this.currentValue;
            }
            set
            {
                // Exact double comparison: setting 2.5 while 2.5 is stored raises nothing, while
                // setting NaN always raises, since NaN != NaN is true.
                if (this.currentValue != value)
                {
                    this.currentValue = value;
                    this.RaisePropertyChanged("CurrentValue");
                }
            }
        }

    }
}
