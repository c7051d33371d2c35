/*
 * Holds the bindable state for an output calibration screen that uses an external signal as its
 * reference. The constructor fills the option lists: three phases with A pre-checked, a single AC
 * output mode and a single external-source calibration mode. The voltage ranges, calibration
 * parameters and external input levels start empty. Each settable property stores its value and
 * raises PropertyChanged under its own public name, so bound controls refresh. SteadyState and
 * HardwareLimit are read from DeviceContext.Instance on every access. The commands are not
 * assigned here and stay null until something outside sets them.
 */
namespace NorveRex.Views
{
    using PowerSeries.Core.Mvvm.Extensions;

    using PowerSeries.UiPlugin.Core;

    using System;





    using System.Windows.Input;

    using Telerik.Windows.Controls;

    using PowerSeries.Common;
    using PresentationEntities;
    using System.Windows;

    using Unity;
    using Microsoft.Win32;
    using PowerSeries.Common.Enums;
    using PowerSeries.Core.Mvvm;
    using System.Windows.Controls;

    /// <summary>
    /// BaseViewModel supplies RaisePropertyChanged, which every setter below calls after storing
    /// the new value.
    /// </summary>
    public class CSWCalibrationOutputExternalSignalViewModel : BaseViewModel, IViewModel, IExternalCalibrationViewModel
    {
        private string _calibrationMessage;
        /// <summary>
        /// Created in the constructor, so AdjustMent is non-null after construction unless a caller
        /// later assigns null.
        /// </summary>
        private SettingRangeWithValue _adjustMent;
        private string _outputMode;
        private string _phaseMode;

        private bool _isRunning;

        private string _messageText;
        private string _calibrationInputString;
        private string _validationMessage;
        private bool _isCalibrationInProgress;

        private bool _isAdjustmentVisible;

        private DataTemplate _uiItemTemplate;
        private string _calibrationParameter;

        /// <summary>
        /// Backing field for CalibrationAdjustValue; unlike its neighbours it has no leading
        /// underscore.
        /// </summary>
        private double calibrationAdjustValue;
        private double _inputExternalVoltage;

        /// <summary>
        /// The before and after coefficient and voltage fields back the Before/After properties;
        /// the property names put Before or After first, while these field names put cal first.
        /// </summary>
        private double _calBeforeCofficient;
        private double _calAfterCofficient;
        private double _beforeCalVoltage;
        private double _afterCalVoltage;
        private string _calibrationMode;
        private string _voltage;
        private string _voltageRangeText;
        private bool _isInputVoltageLevelVisible;
        private bool _isMappedVoltageVisible;
        /// <summary>
        /// Backing field for IsCalibrationInitialized, written only through that property in this
        /// class.
        /// </summary>
        private bool isCalibrationInitialized;
        private bool _isCalibrationButtonVisible;
        private bool _isfileSaveBoxVisible;
        private string _cofficientFileName;
        private bool _isCalibrationSummaryVisible;

        /// <summary>
        /// Builds the four option collections before adding items, because the Add calls that
        /// follow need them to be non-null.
        /// </summary>
        public CSWCalibrationOutputExternalSignalViewModel()
        {
            this.PhaseList = new ObservableCollectionEx<OptionItem<Phase>>();
            this.CalibrationParameters = new ObservableCollectionEx<OptionItem<CalibrationOutputParameter>>();
            this.VoltageRanges = new ObservableCollectionEx<OptionItem<VoltageRangeMode>>();
            this.CalibrationModes = new ObservableCollectionEx<OptionItem<OutputCalibrationExternalReferenceMode>>();

            // Only phase A starts checked; B and C are enabled but unchecked, so a radio-style
            // binding opens with A selected.
            this.PhaseList.Add(new OptionItem<Phase> { Text = "ØA", Value = Phase.A, IsEnabled = true, IsChecked = true });
            this.PhaseList.Add(new OptionItem<Phase> { Text = "ØB", Value = Phase.B, IsEnabled = true });
            this.PhaseList.Add(new OptionItem<Phase> { Text = "ØC", Value = Phase.C, IsEnabled = true });

            this.OutputModes = new ObservableCollectionEx<OptionItem<VoltageMode>>();

            // AC is the only output mode offered, so this list always has exactly one entry as
            // constructed.
            this.OutputModes.Add(new OptionItem<VoltageMode> { Text = "AC", Value = VoltageMode.AC, IsEnabled = true, IsChecked = true });

            // Left empty here; the input level choices must be added after construction.
            this.ExternalInputVoltageLevels = new ObservableCollectionEx<OptionItem<string>>();

            this.AdjustMent = new SettingRangeWithValue();

            // Adjustment starts visible, while every other visibility flag keeps the bool default
            // of false until set.
            this.IsAdjustmentVisible = true;

            // External Signal Input is the only calibration mode added, and it is pre-checked.
            this.CalibrationModes.Add(new OptionItem<OutputCalibrationExternalReferenceMode> { Text = "External Signal Input", IsChecked = true, Value = OutputCalibrationExternalReferenceMode.ExternalSource, IsEnabled = true });
        }

        /// <summary>
        /// Lets the hosting view swap the DataTemplate used for items; a change raises notification
        /// so the presenter re-renders.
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
        /// Not cached: each get reads the singleton again, and this class raises no change
        /// notification when the underlying device state changes.
        /// </summary>
        public PresentationEntities.SteadyState SteadyState
        {
            get
            {
                return DeviceContext.Instance.SteadyState;
            }
        }

        /// <summary>
        /// Also read through from DeviceContext.Instance on each access, with no local copy.
        /// </summary>
        public HardwareLimit HardwareLimit
        {
            get
            {
                return DeviceContext.Instance.HardwareLimit;
            }
        }

        public ObservableCollectionEx<OptionItem<Phase>> PhaseList { get; set; }
        public ObservableCollectionEx<OptionItem<String>> ExternalInputVoltageLevels { get; set; }
        /// <summary>
        /// Fixed read-only value with no setter and no notification; bindings read it once.
        /// </summary>
        public double MaxInputExternalVoltage
        {
            get
            { return 7.07; }
        }
        /// <summary>
        /// The setter does not check against MaxInputExternalVoltage, so any double, including
        /// values above 7.07 or negative, is stored and announced.
        /// </summary>
        public double InputExternalVoltage
        {
            get { return _inputExternalVoltage; }
            set
            {

                _inputExternalVoltage = value;
                RaisePropertyChanged("InputExternalVoltage");
            }
        }

        /// <summary>
        /// Raises notification on every assignment, even when the value is unchanged.
        /// </summary>
        public double CalibrationAdjustValue
        {
            get { return calibrationAdjustValue; }
            set
            {
                calibrationAdjustValue = value;
                RaisePropertyChanged("CalibrationAdjustValue");
            }
        }

        /// <summary>
        /// The before/after voltage and coefficient pairs are plain stores; nothing in this class
        /// computes one from another, so callers must fill them.
        /// </summary>
        public double AfterCalVoltage
        {
            get
            {
                return _afterCalVoltage;
            }
            set
            {
                _afterCalVoltage = value; RaisePropertyChanged("AfterCalVoltage");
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
                _beforeCalVoltage = value; RaisePropertyChanged("BeforeCalVoltage");
            }
        }
        /// <summary>
        /// The notified name is the public property name, not the field name, which is what
        /// bindings need.
        /// </summary>
        public double AfterCalCofficient
        {
            get
            {
                return _calAfterCofficient;
            }
            set
            {
                _calAfterCofficient = value; RaisePropertyChanged("AfterCalCofficient");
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
                _calBeforeCofficient = value; RaisePropertyChanged("BeforeCalCofficient");
            }
        }

        /// <summary>
        /// Starts empty; unlike PhaseList and OutputModes it gets no default entries in the
        /// constructor.
        /// </summary>
        public ObservableCollectionEx<OptionItem<VoltageRangeMode>> VoltageRanges { get; set; }

        /// <summary>
        /// Also starts empty, so any parameter choices must be added after construction.
        /// </summary>
        public ObservableCollectionEx<OptionItem<CalibrationOutputParameter>> CalibrationParameters { get; set; }

        public ObservableCollectionEx<OptionItem<VoltageMode>> OutputModes { get; set; }

        public ObservableCollectionEx<OptionItem<OutputCalibrationExternalReferenceMode>> CalibrationModes { get; set; }


        /// <summary>
        /// All command properties have public setters and are left null by the constructor, so a
        /// bound button has no action until one is assigned.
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
        /// A free string that is kept apart from the CalibrationModes collection; checking an item
        /// there does not update this value.
        /// </summary>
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
        /// Like CalibrationMode, this string is not linked to the OutputModes selection.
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
        /// <summary>
        /// Not linked to which PhaseList item is checked; callers set it separately.
        /// </summary>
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

        /// <summary>
        /// Separate from the CalibrationParameters collection; no code here keeps the two in step.
        /// </summary>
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


        /// <summary>
        /// Replacing the whole object raises notification for AdjustMent. Changes made inside the
        /// existing object rely on its own notification, if it has any.
        /// </summary>
        public SettingRangeWithValue AdjustMent
        {
            get { return _adjustMent; }
            set
            {
                _adjustMent = value;
                RaisePropertyChanged("AdjustMent");
            }
        }




        /// <summary>
        /// Held as text rather than a number, so any parsing is left to the code that reads it.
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

        /// <summary>
        /// A string bound for display; the class sets no initial value, so it starts null.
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

        /// <summary>
        /// Written on one line but behaves like the other setters: it stores the value, then
        /// notifies.
        /// </summary>
        public string VoltageRangeText
        {
            get { return _voltageRangeText; }
            set { _voltageRangeText = value; RaisePropertyChanged("VoltageRangeText"); }
        }


        /// <summary>
        /// Neither this flag nor IsCalibrationInProgress is set anywhere in this class, and the two
        /// are not tied together.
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
        /// The public name CalibrationInput differs from its field _calibrationInputString, and the
        /// notification uses the public name.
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

        /// <summary>
        /// Starts null; setting it to null or empty still raises notification.
        /// </summary>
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
        /// This and the other Is...Visible flags are independent booleans; the class enforces no
        /// rule about which may be true at once.
        /// </summary>
        public bool IsMappedVoltageVisible
        {
            get { return _isMappedVoltageVisible; }
            set
            {
                _isMappedVoltageVisible = value;
                RaisePropertyChanged("IsMappedVoltageVisible");
            }
        }

        public bool IsInputVoltageLevelVisible
        {
            get { return _isInputVoltageLevelVisible; }
            set
            {
                _isInputVoltageLevelVisible = value;
                RaisePropertyChanged("IsInputVoltageLevelVisible");
            }
        }

        public bool IsAdjustmentVisible
        {
            get { return _isAdjustmentVisible; }
            set
            {
                _isAdjustmentVisible = value;
                RaisePropertyChanged("IsAdjustmentVisible");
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
        /// Stored and announced only; nothing in this class reads it to gate the commands.
        /// </summary>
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
        /// Defaults to false, so the calibration button starts hidden until a caller sets this.
        /// </summary>
        public bool IsCalibrationButtonVisible
        {
            get
            {
                return _isCalibrationButtonVisible;
            }
            set
            {
                _isCalibrationButtonVisible = value;
                RaisePropertyChanged("IsCalibrationButtonVisible");
            }
        }

        /// <summary>
        /// Holds only a name; this class does no file access with it, although Microsoft.Win32 is
        /// imported.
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

        /// <summary>
        /// The property name keeps the lowercase f of its field, so XAML bindings must use
        /// IsfileSaveBoxVisible exactly.
        /// </summary>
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
        /// Defaults to false, so the summary stays hidden until a caller sets it.
        /// </summary>
        public bool IsCalibrationSummaryVisible
        {
            get
            {
                return _isCalibrationSummaryVisible;
            }
            set
            {
                _isCalibrationSummaryVisible = value;
                RaisePropertyChanged("IsCalibrationSummaryVisible");
            }
        }

        /// <summary>
        /// Declared next to its property rather than with the other fields, but it behaves the same
        /// way.
        /// </summary>
        private string measuredVoltageTitle;

        public string MeasuredVoltageTitle
        {
            get
            {
                return measuredVoltageTitle;
            }
            set
            {
                measuredVoltageTitle = value;
                RaisePropertyChanged("MeasuredVoltageTitle");
            }
        }

        /// <summary>
        /// Starts false, so the adjust control is disabled while IsAdjustmentVisible is already
        /// true from the constructor.
        /// </summary>
        private bool _isAdjustControlEnabled;

        public bool IsAdjustControlEnabled
        {
            get
            {
                return _isAdjustControlEnabled;
            }
            set
            {
                _isAdjustControlEnabled = value;
                RaisePropertyChanged("IsAdjustControlEnabled");
            }
        }

    }
}
