/*
 * Holds the bindable state for calibrating an AC output against an external signal input. It
 * carries option lists for phase, output mode, calibration mode, input voltage level, voltage
 * range and calibration parameter, along with before/after voltages and coefficients, status text,
 * visibility flags and command slots. The constructor seeds the fixed option lists, and every
 * other value is pushed in from outside through setters that store it and raise a change
 * notification under the property's name. Device-wide readings are not stored here but are read
 * through DeviceContext.Instance on each get. The class holds state and command slots only, with
 * no calibration logic of its own.
 */
using System;
using System.Windows.Input;
using NorveRex.PresentationEntities;
using PowerSeries.Common.Enums;
using PowerSeries.Core.Mvvm.Extensions;
using PowerSeries.UiPlugin.Core;

namespace NorveRex.Views
{
    public class ASTCalibrationOutputExternalSignalViewModel : BaseViewModel, IViewModel, IExternalCalibrationViewModel
    {

        /// <summary>
        /// Builds every collection up front so none of the list properties is null when the view
        /// first binds, even the ones that start empty.
        /// </summary>
        public ASTCalibrationOutputExternalSignalViewModel()
        {
            // Phase A starts checked as the default; B and C are enabled but unchecked, so exactly
            // one phase reads as selected at start.
            PhaseList = new ObservableCollectionEx<OptionItem<Phase>>
                            {
                                          new OptionItem<Phase>{Text = "ØA",Value = Phase.A,IsEnabled = true,IsChecked = true },
                                          new OptionItem<Phase>{Text="ØB",Value = Phase.B ,IsEnabled=true},
                                          new OptionItem<Phase>{Text="ØC",Value = Phase.C ,IsEnabled=true},
                                      };
            // Starts empty, so whatever fills the parameter list must add items after
            // construction.
            CalibrationParameters = new ObservableCollectionEx<OptionItem<CalibrationOutputParameter>>();
            // AC is the only output mode offered, and it is checked from the start.
            OutputModes = new ObservableCollectionEx<OptionItem<VoltageMode>>()
                        {
                        new OptionItem<VoltageMode>{Text="AC",Value = VoltageMode.AC,IsEnabled = true,IsChecked = true },
                        };
            ExternalInputVoltageLevels = new ObservableCollectionEx<OptionItem<string>>();
            // A fresh SettingRangeWithValue, so bindings to AdjustMent's members do not meet null
            // at start; it can later be replaced through the setter, which notifies the view.
            AdjustMent = new SettingRangeWithValue();
            // The adjustment area is the only visibility flag switched on here, and every other
            // Is...Visible flag keeps its false default.
            IsAdjustmentVisible = true;
            CalibrationModes = new ObservableCollectionEx<OptionItem<OutputCalibrationExternalReferenceMode>>();
            VoltageRanges = new ObservableCollectionEx<OptionItem<VoltageRangeMode>>();
            // External signal input is the single calibration mode offered, and it is checked, so
            // the user has nothing to choose between unless more modes are added later.
            CalibrationModes.Add(new OptionItem<OutputCalibrationExternalReferenceMode>
            {
                Text = "External Signal Input",
                IsChecked = true,
                Value = OutputCalibrationExternalReferenceMode.ExternalSignalInput,
                IsEnabled = true
            });
            // Values are strings ("10", "5", "2.5") with the label kept in Text, so anything
            // needing a number must parse Value; 10 V peak is the checked default.
            ExternalInputVoltageLevels.Add(new OptionItem<string>() { Text = "10 V Peak", Value = "10", IsChecked = true });
            ExternalInputVoltageLevels.Add(new OptionItem<string>() { Text = "5 V Peak", Value = "5" });
            ExternalInputVoltageLevels.Add(new OptionItem<string>() { Text = "2.5 V Peak", Value = "2.5" });
        }





        /// <summary>
        /// Lets a host swap the template used to render this view model, and raising the
        /// notification makes bindings pick up the new template.
        /// </summary>
        public System.Windows.DataTemplate UIItemTemplate
        {
            get { return _uiItemTemplate; }
            set
            {
                _uiItemTemplate = value;
                RaisePropertyChanged("UIItemTemplate");
            }
        }

        /// <summary>
        /// Read straight from the shared DeviceContext singleton on every get, with no backing
        /// field, so a binding refreshes only when a notification for this name is raised.
        /// </summary>
        public PresentationEntities.SteadyState SteadyState
        {
            get { return DeviceContext.Instance.SteadyState; }
        }

        /// <summary>
        /// Same pass-through pattern as SteadyState, reading DeviceContext.Instance with no
        /// notification of its own.
        /// </summary>
        public HardwareLimit HardwareLimit
        {
            get { return DeviceContext.Instance.HardwareLimit; }
        }



        /// <summary>
        /// Auto-properties, so replacing a whole collection through these setters raises no
        /// notification and a bound view keeps the old instance; change the existing collection
        /// instead.
        /// </summary>
        public ObservableCollectionEx<OptionItem<Phase>> PhaseList { get; set; }
        public ObservableCollectionEx<OptionItem<string>> ExternalInputVoltageLevels { get; set; }

        /// <summary>
        /// Each setter in this class stores the value and raises PropertyChanged even when it
        /// equals the old one, and the string passed must match the property name exactly or
        /// bindings to it stop updating.
        /// </summary>
        public double CalibrationAdjustValue
        {
            get { return this.calibrationAdjustValue; }
            set
            {
                this.calibrationAdjustValue = value;
                this.RaisePropertyChanged("CalibrationAdjustValue");
            }
        }

        /// <summary>
        /// The before/after voltage and coefficient pairs are plain stored values, and nothing here
        /// derives one from another, so callers keep each pair consistent.
        /// </summary>
        public double AfterCalVoltage   
        {
            get { return _afterCalVoltage; }
            set
            {
                _afterCalVoltage = value;
                this.RaisePropertyChanged("AfterCalVoltage");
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

        public ObservableCollectionEx<OptionItem<VoltageRangeMode>> VoltageRanges { get; set; }
        public ObservableCollectionEx<OptionItem<CalibrationOutputParameter>> CalibrationParameters { get; set; }
        public ObservableCollectionEx<OptionItem<VoltageMode>> OutputModes { get; set; }

        public ObservableCollectionEx<OptionItem<OutputCalibrationExternalReferenceMode>> CalibrationModes { get; set; }

        /// <summary>
        /// Nothing in this class assigns the commands, so each stays null until set from outside;
        /// because their setters raise no notification, they need to be set before the view binds.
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
        /// CalibrationMode, OutputMode and PhaseMode are free strings kept apart from the
        /// CalibrationModes, OutputModes and PhaseList collections, and no code here links a
        /// checked option to them.
        /// </summary>
        public string CalibrationMode
        {
            get { return _calibrationMode; }
            set
            {
                _calibrationMode = value;
                RaisePropertyChanged("CalibrationMode");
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
                this.RaisePropertyChanged("PhaseMode");
            }
        }

        /// <summary>
        /// Likewise independent of the CalibrationParameters list.
        /// </summary>
        public string CalibrationParameter
        {
            get { return _calibrationParameter; }
            set
            {
                _calibrationParameter = value;
                this.RaisePropertyChanged("CalibrationParameter");
            }
        }

        /// <summary>
        /// Replacing the adjustment object notifies for AdjustMent as a whole, while changes inside
        /// it reach the view only if SettingRangeWithValue raises them itself.
        /// </summary>
        public SettingRangeWithValue AdjustMent
        {
            get { return _adjustMent; }
            set
            {
                _adjustMent = value;
                this.RaisePropertyChanged("AdjustMent");
            }
        }

        public string Voltage
        {
            get { return _voltage; }
            set
            {
                _voltage = value;
                this.RaisePropertyChanged("Voltage");
            }
        }

        public string CalibrationMessage
        {
            get { return _calibrationMessage; }
            set
            {
                _calibrationMessage = value;
                this.RaisePropertyChanged("CalibrationMessage");
            }
        }

        public string VoltageRangeText
        {
            get { return _voltageRangeText; }
            set
            {
                _voltageRangeText = value;
                RaisePropertyChanged("VoltageRangeText");
            }
        }

        /// <summary>
        /// IsRunning, IsCalibrationInProgress and IsCalibrationInitialized are separate flags with
        /// no code here tying them together, so each must be set on its own.
        /// </summary>
        public bool IsRunning
        {
            get { return _isRunning; }
            set
            {
                _isRunning = value;
                this.RaisePropertyChanged("IsRunning");
            }
        }

        public string MessageText
        {
            get { return _messageText; }
            set
            {
                _messageText = value;
                this.RaisePropertyChanged("MessageText");
            }
        }

        public string CalibrationInput
        {
            get { return _calibrationInputString; }
            set
            {
                _calibrationInputString = value;
                this.RaisePropertyChanged("CalibrationInput");
            }
        }

        public string ValidationMessage
        {
            get { return _validationMessage; }
            set
            {
                _validationMessage = value;
                this.RaisePropertyChanged("ValidationMessage");
            }
        }

        /// <summary>
        /// The mapped voltage, input level, calibration button, file save box and summary flags all
        /// start false, so those parts stay hidden until set.
        /// </summary>
        public bool IsMappedVoltageVisible
        {
            get { return _isMappedVoltageVisible; }
            set
            {
                _isMappedVoltageVisible = value;
                this.RaisePropertyChanged("IsMappedVoltageVisible");
            }
        }

        public bool IsInputVoltageLevelVisible
        {
            get { return _isInputVoltageLevelVisible; }
            set
            {
                _isInputVoltageLevelVisible = value;
                this.RaisePropertyChanged("IsInputVoltageLevelVisible");
            }
        }

        public bool IsAdjustmentVisible
        {
            get { return _isAdjustmentVisible; }
            set
            {
                _isAdjustmentVisible = value;
                this.RaisePropertyChanged("IsAdjustmentVisible");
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

        public bool IsCalibrationInitialized
        {
            get { return isCalibrationInitialized; }
            set
            {
                isCalibrationInitialized = value;
                RaisePropertyChanged("IsCalibrationInitialized");
            }

        }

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
        /// Stores the file name text exactly as given, with no checks or defaults applied here.
        /// </summary>
        public String CofficientFileName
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

        public bool IsCalibrationSummaryVisible
        {
            get { return _isCalibrationSummaryVisible; }
            set
            {
                _isCalibrationSummaryVisible = value;
                RaisePropertyChanged("IsCalibrationSummaryVisible");
            }
        }

        public string MeasuredVoltageTitle
        {
            get { return measuredVoltageTitle; }
            set
            {
                measuredVoltageTitle = value;
                RaisePropertyChanged("MeasuredVoltageTitle");
            }
        }

        /// <summary>
        /// Starts false, so the adjust control is disabled until something enables it.
        /// </summary>
        public bool IsAdjustControlEnabled
        {
            get { return _isAdjustControlEnabled; }
            set
            {
                _isAdjustControlEnabled = value;
                RaisePropertyChanged("IsAdjustControlEnabled");
            }
        }
        /// <summary>
        /// Backing fields for the notifying properties; each begins at its type's default (null,
        /// false or 0) unless the constructor sets the property.
        /// </summary>
        private string _calibrationMessage;
        private SettingRangeWithValue _adjustMent;
        private string _outputMode;
        private string _phaseMode;
        private bool _isRunning;
        private string _messageText;
        private string _calibrationInputString;
        private string _validationMessage;
        private bool _isCalibrationInProgress;
        private bool _isAdjustmentVisible;
        private System.Windows.DataTemplate _uiItemTemplate;
        private string _calibrationParameter;
        private double calibrationAdjustValue;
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
        /// Has no access modifier, so it is private by C# default, like the fields around it.
        /// </summary>
        bool isCalibrationInitialized;
        private bool _isCalibrationButtonVisible;
        private bool _isfileSaveBoxVisible;
        private String _cofficientFileName;
        private bool _isCalibrationSummaryVisible;
        private String measuredVoltageTitle;
        private bool _isAdjustControlEnabled;

    }
}
