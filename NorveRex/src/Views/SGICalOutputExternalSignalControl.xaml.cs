/*
 * Holds the bindable state for an output calibration screen that uses an external signal, together
 * with the control that shows it. The view model exposes text, flag and template properties whose
 * setters store the value and raise a change notification by name. It also offers option lists and
 * commands as plain auto-properties that raise no notification. Steady-state and hardware-limit
 * data are read live from the shared DeviceContext.Instance rather than kept in the view model.
 * The control only loads its XAML and reports a fixed view name and title through IView.
 */
using NorveRex.PresentationEntities;
using PowerSeries.Common.Enums;
using PowerSeries.Core.Mvvm;
using PowerSeries.Core.Mvvm.Extensions;
using PowerSeries.UiPlugin.Core;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace NorveRex.Views
{
    /// <summary>
    /// The constructor sets nothing, so every string field starts as null, every flag as false, and
    /// the collections and commands stay null until something assigns them.
    /// </summary>
    public class SGICalibrationOutputExternalSignalViewModel : BaseViewModel, IViewModel
    {
        private string _calibrationMessage;
        private SettingRangeWithValue _adjustMent;
        private string _outputMode;
        private string _phaseMode;
        private bool _isRunning;
        private string _messageText;
        private string _calibrationPassword;
        private string _validationMessage;
        private bool _isCalibrationInProgress;
        private bool _isAdjustmentVisible;
        private DataTemplate _uiItemTemplate;
        private string _calibrationParameter;
        private bool isCalibrationInitialized;
        private bool _isCalibrationButtonVisible;
        private bool _isOffsetCalibEnabled;
        private bool _isFullScaleCalibEnabled;
        private string _enteredOffsetCalibValue;
        private string _enteredFullscaleCalibValue;
        private string _calExternalSourceMode;
        private string _calExternalRefMode;
        private string _calibrationOffsetText;
        private string _calibrationFullScaleText;

        public SGICalibrationOutputExternalSignalViewModel()
        {
        }

        #region Properties
        /// <summary>
        /// The literal passed to RaisePropertyChanged must equal the property name, or bindings
        /// will not refresh. The same rule holds for every setter in this class, so renaming a
        /// property means editing its string too.
        /// </summary>
        public DataTemplate UIItemTemplate
        {
            get => _uiItemTemplate;
            // Notification is raised on every set, even when the new value equals the old one, so
            // listeners may see redundant change events.
            set
            {
                _uiItemTemplate = value;
                RaisePropertyChanged("UIItemTemplate");
            }
        }

        /// <summary>
        /// Each get reads DeviceContext.Instance afresh, so the value follows the shared context.
        /// Replacing that object raises no notification here, so bindings keep the old reference
        /// until they are refreshed by some other means.
        /// </summary>
        public PresentationEntities.SteadyState SteadyState
        {
            get { return DeviceContext.Instance.SteadyState; }
        }

        /// <summary>
        /// Like SteadyState, this passes straight through to DeviceContext.Instance and stores
        /// nothing in this class.
        /// </summary>
        public HardwareLimit HardwareLimit
        {
            get { return DeviceContext.Instance.HardwareLimit; }
        }

        /// <summary>
        /// These option lists are auto-properties with no change notification. Assigning a new list
        /// after the view has bound leaves bindings on the list they first read, which may still be
        /// null.
        /// </summary>
        public ObservableCollectionEx<OptionItem<OutputCalibrationExternalSourceMode>> ExternalCalSourceModes { get; set; }
        public ObservableCollectionEx<OptionItem<OutputCalibrationExternalSourceReferenceMode>> ExternalCalSourceReferences { get; set; }
        public ObservableCollectionEx<OptionItem<CalibrationOutputParameter>> CalibrationParameters { get; set; }
        /// <summary>
        /// Commands are plain settable slots with no notification, so they should be assigned
        /// before binding, the same as the option lists.
        /// </summary>
        public ICommand RunOffsetCalibrationCommand { get; set; }
        public ICommand RunFullScaleCalibrationCommand { get; set; }
        public ICommand InitCalibrationCommand { get; set; }
        public ICommand AbortCommand { get; set; }
        public ICommand ValidatePasswordCommand { get; set; }
        public ICommand StoreCommand { get; set; }
        public ICommand CancelCommand { get; set; }
        /// <summary>
        /// Holds the chosen parameter as a string, kept apart from the typed CalibrationParameters
        /// list. Neither setter updates the other.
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
        /// This property returns the calibration message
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
        /// This property returns the is running state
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

        /// <summary>
        /// This property returns message text
        /// </summary>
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
        /// This property returns Calibrationpassword
        /// </summary>
        public string CalibrationInput
        {
            get
            {
                return _calibrationPassword;
            }
            // The value is stored in _calibrationPassword but announced as "CalibrationInput", the
            // public name that bindings use.
            set
            {
                _calibrationPassword = value;
                RaisePropertyChanged("CalibrationInput");
            }
        }

        /// <summary>
        /// This property returns validation message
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
        /// This property returns calibration in progress state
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

        /// <summary>
        /// This property returns the state of the Initialize calibration.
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

        /// <summary>
        /// For Showing Calibration Button
        /// </summary>
        public bool IsCalibrationButtonVisible
        {
            get { return _isCalibrationButtonVisible; }
            set
            {
                _isCalibrationButtonVisible = value;
                RaisePropertyChanged("IsCalibrationButtonVisible");
            }
        }
        /// <summary>
        /// This flag and IsFullScaleCalibEnabled are independent of each other and of IsRunning and
        /// IsCalibrationInProgress. Setting one never changes the others.
        /// </summary>
        public bool IsOffsetCalibEnabled
        {
            get { return _isOffsetCalibEnabled; }
            set
            {
                _isOffsetCalibEnabled = value;
                RaisePropertyChanged("IsOffsetCalibEnabled");

            }
        }
        public bool IsFullScaleCalibEnabled
        {
            get { return _isFullScaleCalibEnabled; }
            set
            {
                _isFullScaleCalibEnabled = value;
                RaisePropertyChanged("IsFullScaleCalibEnabled");

            }
        }

        /// <summary>
        /// Entered values are kept as raw text with no parsing or range check. For example, an
        /// empty string or "abc" is stored and announced exactly as typed.
        /// </summary>
        public string EnteredOffsetCalibValue
        {
            get
            {
                return _enteredOffsetCalibValue;
            }
            set
            {
                _enteredOffsetCalibValue = value;
                RaisePropertyChanged("EnteredOffsetCalibValue");
            }
        }

        public string EnteredFullscaleCalibValue
        {
            get
            {
                return _enteredFullscaleCalibValue;
            }
            set
            {
                _enteredFullscaleCalibValue = value;
                RaisePropertyChanged("EnteredFullscaleCalibValue");
            }
        }

        /// <summary>
        /// The source and reference modes are held as strings beside the typed option lists
        /// ExternalCalSourceModes and ExternalCalSourceReferences. These setters do not look up or
        /// check against those lists.
        /// </summary>
        public string CalExternalSourceMode
        {
            get { return _calExternalSourceMode; }
            set
            {
                _calExternalSourceMode = value;
                RaisePropertyChanged("CalExternalSourceMode");
            }
        }
        public string CalExternalRefMode
        {
            get { return _calExternalRefMode; }
            set
            {
                _calExternalRefMode = value;
                RaisePropertyChanged("CalExternalRefMode");
            }
        }

        /// <summary>
        /// Offset and full-scale texts are plain stored strings. Their setters accept any value,
        /// including null, and always raise a notification.
        /// </summary>
        public string CalibrationOffsetText
        {
            get
            {
                return _calibrationOffsetText;
            }
            set
            {
                _calibrationOffsetText = value;
                RaisePropertyChanged("CalibrationOffsetText");
            }
        }

        public string CalibrationFullScaleText
        {
            get
            {
                return _calibrationFullScaleText;
            }
            set
            {
                _calibrationFullScaleText = value;
                RaisePropertyChanged("CalibrationFullScaleText");
            }
        }
        #endregion Properties

    }

    public partial class SGICalOutputExternalSignalControl : UserControl, IView
    {
        SGICalibrationOutputExternalSignalViewModel viewModel;

        public SGICalOutputExternalSignalControl()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Using typeof(...).Name makes the reported name follow a class rename; here it yields
        /// "SGICalOutputExternalSignalControl".
        /// </summary>
        public string ViewName { get { return typeof(SGICalOutputExternalSignalControl).Name; } }


        /// <summary>
        /// The title is fixed text and does not depend on any view model state.
        /// </summary>
        public string ViewTitle { get { return "External Signal Input"; } }
    }
}
