/*
 * Holds the bindable state for an output calibration screen, and interface implementations expose
 * it to the rest of the plugin. The constructor fills three option lists: the phases, the output
 * modes that the device setting provider allows, and the two calibration modes. Each list starts
 * with one entry already checked. Every other member is a field-backed property that raises a
 * change notification from its setter, so code outside the class drives the calibration by writing
 * to these properties and reading them back. The constructor assigns none of the command
 * properties, and the steady state and hardware limit are read straight from the shared device
 * context on each access.
 */
#region NameSpaces

using NorveRex.Controller;
using PowerSeries.Common.Enums;
using PowerSeries.Core.Mvvm;
using PowerSeries.UiPlugin.Core;

#endregion NameSpaces

namespace NorveRex.Views
{
    /// <summary>
    /// The base view model supplies RaisePropertyChanged, and every setter calls it with a literal
    /// property name, so renaming a property without renaming its string stops bound controls from
    /// refreshing.
    /// </summary>
    public class CSWCalibrationOutputViewModel : PresentationEntities.BaseViewModel,
        IViewModel, IOutputCalibrationViewModel
    {
        private string _calibrationMessage;

        private string _calibrationText;

        /// <summary>
        /// Backs AdjustMent, which the constructor sets to an empty instance, so bindings to its
        /// members do not start against null.
        /// </summary>
        private PresentationEntities.SettingRangeWithValueForOutputCalibration _adjustMent;

        private double _syncVoltage;

        private double _syncFrequency;

        private bool _isRunning = false;

        private string _messageText;

        private string _calibrationInputString;

        private string _validationMessage;

        private bool _isCalibrationInProgress = false;

        private bool _isVoltageCalibration = false;

        /// <summary>
        /// Stores UI item template
        /// </summary>
        private System.Windows.DataTemplate _uiItemTemplate;

        private string _calibrationParameter;

        private string _phaseMode;

        private string _outputMode;

        private string _voltage;

        private string _calibrationMode;

        /// <summary>
        /// Backs BeforeCalCofficient; it pairs with the after value to show how a calibration run
        /// changed the coefficient.
        /// </summary>
        private double _calBeforeCofficient;

        private double _calAfterCofficient;

        private double _beforeCalVoltage;

        private double _afterCalVoltage;


        /// <summary>
        /// Backs VoltageSetting; the field name has no underscore, unlike most fields here, so
        /// search for both styles when tracing state.
        /// </summary>
        private PresentationEntities.SettingRangeWithValue voltageSetting;

        private string _cofficientFileName;

        /// <summary>
        /// Backs IsfileSaveBoxVisible; nothing in this class sets it, so the save box stays hidden
        /// until outside code turns it on.
        /// </summary>
        private bool _isfileSaveBoxVisible;

        private bool isCalibrationInitialized;

        private string voltageRangeText;

        private double frequencyValue;

        private bool isVoltageBoxVisible;

        private bool isFrequencyBoxVisible;

        public CSWCalibrationOutputViewModel()
        {
            // Goes through the property setter rather than the field, so a change notification is
            // raised even during construction.
            VoltageSetting = new PresentationEntities.SettingRangeWithValue();

            // All four collections must exist before any Add call below. VoltageRanges and
            // CalibrationParameters are left empty here and must be filled elsewhere before a view
            // can offer choices from them.
            PhaseList = new PowerSeries.Core.Mvvm.Extensions.ObservableCollectionEx<PresentationEntities.OptionItem<PresentationEntities.Phase>>();
            CalibrationParameters = new PowerSeries.Core.Mvvm.Extensions.ObservableCollectionEx<PresentationEntities.OptionItem<CalibrationOutputParameter>>();
            VoltageRanges = new PowerSeries.Core.Mvvm.Extensions.ObservableCollectionEx<PresentationEntities.OptionItem<VoltageRangeMode>>();
            CalibrationModes = new PowerSeries.Core.Mvvm.Extensions.ObservableCollectionEx<PresentationEntities.OptionItem<OutputCalibrationMode>>();
            // Phase A is the only phase created with IsChecked set, which makes it the default
            // selection. B and C are enabled but start unchecked.
            PhaseList.Add(new PresentationEntities.OptionItem<PresentationEntities.Phase>()
            {
                Text = "ØA",
                Value = PresentationEntities.Phase.A,
                IsEnabled = true,
                IsChecked = true
            });
            PhaseList.Add(new PresentationEntities.OptionItem<PresentationEntities.Phase>()
            {
                Text = "ØB",
                Value = PresentationEntities.Phase.B,
                IsEnabled = true,
            });
            PhaseList.Add(new PresentationEntities.OptionItem<PresentationEntities.Phase>()
            {
                Text = "ØC",
                Value = PresentationEntities.Phase.C,
                IsEnabled = true,
            });

            OutputModes = new PowerSeries.Core.Mvvm.Extensions.ObservableCollectionEx<PresentationEntities.OptionItem<VoltageMode>>();
            // Builds the output-mode choices from whatever allowed values the device setting
            // provider reports, so the list follows the device configuration and not a fixed set.
            DeviceSettingProvider.Instance.VoltageMode.DeviceSettingEnumaration.AllowedValues.ForEach(x =>
            {
                // Mixed AC/DC output is excluded from calibration choices by skipping any entry
                // whose device value is exactly "ACDC". The string comparison is ordinal and
                // case-sensitive, so any other spelling passes through.
                if (x.DeviceValue != "ACDC")
                {
                    OutputModes.Add(new PresentationEntities.OptionItem<VoltageMode>()
                    {
                        Text = x.Description,
                        Value = (VoltageMode)System.Enum.Parse(typeof(VoltageMode), x.DeviceValue),
                        IsEnabled = true
                    });
                }

            });
            // Marks the first surviving mode as the default. This needs at least one non-"ACDC"
            // allowed value, because an empty list makes this index throw
            // ArgumentOutOfRangeException.
            OutputModes[0].IsChecked = true;

            AdjustMent = new PresentationEntities.SettingRangeWithValueForOutputCalibration();
            // Voltage calibration is created checked and phase calibration unchecked, so voltage
            // is the default mode. IsVoltageCalibration is not set to match here and starts false.
            CalibrationModes.Add(new PresentationEntities.OptionItem<OutputCalibrationMode>()
            {
                Text = "Voltage Calibration",
                Value = OutputCalibrationMode.Voltage,
                IsEnabled = true,
                IsChecked = true
            });
            CalibrationModes.Add(new PresentationEntities.OptionItem<OutputCalibrationMode>()
            {
                Text = "Phase Calibration",
                Value = OutputCalibrationMode.Phase,
                IsEnabled = true
            });

        }

        /// <summary>
        /// Lets the hosting view swap the template used to render items. The setter notifies, so a
        /// change at run time re-renders the bound content.
        /// </summary>
        public System.Windows.DataTemplate UIItemTemplate
        {
            get
            {
                return _uiItemTemplate;
            }
            set
            {
                _uiItemTemplate = value;
                this.RaisePropertyChanged("UIItemTemplate");
            }
        }

        /// <summary>
        /// Reads the singleton each time and never raises a notification, so a binding refreshes
        /// only when the whole view model is re-read, not when DeviceContext changes.
        /// </summary>
        public PresentationEntities.SteadyState SteadyState
        {
            get { return PresentationEntities.DeviceContext.Instance.SteadyState; }
        }

        public PresentationEntities.HardwareLimit HardwareLimit
        {
            get { return PresentationEntities.DeviceContext.Instance.HardwareLimit; }
        }

        public PowerSeries.Core.Mvvm.Extensions.ObservableCollectionEx<PresentationEntities.OptionItem<PresentationEntities.Phase>> PhaseList { get; set; }

        public PowerSeries.Core.Mvvm.Extensions.ObservableCollectionEx<PresentationEntities.OptionItem<VoltageRangeMode>> VoltageRanges { get; set; }

        public PowerSeries.Core.Mvvm.Extensions.ObservableCollectionEx<PresentationEntities.OptionItem<CalibrationOutputParameter>> CalibrationParameters { get; set; }

        public PowerSeries.Core.Mvvm.Extensions.ObservableCollectionEx<PresentationEntities.OptionItem<VoltageMode>> OutputModes { get; set; }

        public PowerSeries.Core.Mvvm.Extensions.ObservableCollectionEx<PresentationEntities.OptionItem<OutputCalibrationMode>> CalibrationModes { get; set; }

        /// <summary>
        /// None of the commands are assigned in this class, so each stays null until outside code
        /// sets it through the public setter. Buttons bound to a null command do nothing.
        /// </summary>
        public System.Windows.Input.ICommand RunCalibrationCommand { get; set; }
        public System.Windows.Input.ICommand InitCalibrationCommand { get; set; }
        public System.Windows.Input.ICommand AbortCommand { get; set; }
        public System.Windows.Input.ICommand ValidatePasswordCommand { get; set; }
        public System.Windows.Input.ICommand CalibrationDoneCommand { get; set; }
        public System.Windows.Input.ICommand CalibrationResetOutputCommand { get; set; }

        public System.Windows.Input.ICommand BrowseFileCommand { get; set; }
        public System.Windows.Input.ICommand CancelCommand { get; set; }


        public System.Windows.Input.ICommand SaveCofficientsCommand { get; set; }

        /// <summary>
        /// Held as text rather than a number, so parsing and range checks against VoltageSetting
        /// happen outside this property.
        /// </summary>
        public string Voltage
        {

            get { return _voltage; }

            set
            {
                _voltage = value;
                this.RaisePropertyChanged("Voltage");

            }

        }

        public string OutputMode
        {

            get { return _outputMode; }

            set
            {


                _outputMode = value;
                this.RaisePropertyChanged("OutputMode");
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

        public string CalibrationParameter
        {

            get { return _calibrationParameter; }

            set
            {
                _calibrationParameter = value;
                this.RaisePropertyChanged("CalibrationParameter");
            }

        }

        public string CalibrationMode
        {

            get { return _calibrationMode; }

            set
            {

                _calibrationMode = value;
                this.RaisePropertyChanged("CalibrationMode");

            }
        }


        /// <summary>
        /// Together with BeforeCalVoltage, this lets the screen show a measured voltage from before
        /// and after calibration side by side. Both hold whatever the caller writes, with no
        /// rounding or validation.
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
                this.RaisePropertyChanged("BeforeCalVoltage");
            }


        }

        /// <summary>
        /// The property name differs from its field name (_calAfterCofficient), but the
        /// notification string matches the property, which is what bindings need.
        /// </summary>
        public double AfterCalCofficient
        {
            get { return _calAfterCofficient; }
            set
            {
                _calAfterCofficient = value;
                this.RaisePropertyChanged("AfterCalCofficient");
            }
        }

        public double BeforeCalCofficient
        {
            get { return _calBeforeCofficient; }
            set
            {
                _calBeforeCofficient = value;
                this.RaisePropertyChanged("BeforeCalCofficient");
            }
        }

        public PresentationEntities.SettingRangeWithValue VoltageSetting
        {
            get
            { return voltageSetting; }
            set
            {
                voltageSetting = value;
                this.RaisePropertyChanged("VoltageSetting");
            }
        }


        public PresentationEntities.SettingRangeWithValueForOutputCalibration AdjustMent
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

        public string CofficientFileName
        {
            get
            {
                return _cofficientFileName;
            }
            set
            {
                _cofficientFileName = value;
                this.RaisePropertyChanged("CofficientFileName");
            }
        }

        /// <summary>
        /// Every setter here notifies even when the new value equals the old one, so rewriting a
        /// visibility flag still triggers a binding update.
        /// </summary>
        public bool IsfileSaveBoxVisible
        {

            get { return _isfileSaveBoxVisible; }

            set
            {

                _isfileSaveBoxVisible = value;
                this.RaisePropertyChanged("IsfileSaveBoxVisible");

            }


        }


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
        /// The notification names the property, CalibrationInput, not the backing field
        /// _calibrationInputString, because bindings listen by property name.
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
        /// The calibration-type flags (voltage, phase, external-sync phase, auxiliary phase) are
        /// independent booleans. Setting one never clears another, so any code that treats them as
        /// exclusive has to reset the others itself.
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

        /// <summary>
        /// Kept separate from IsCalibrationInProgress and IsRunning. No setter in this class links
        /// the three, so each has to be set explicitly to match the current step.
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
        /// Free text shown next to the voltage range. It is not derived from VoltageRanges or
        /// VoltageSetting, so it has to be updated alongside them.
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
            get
            {
                return frequencyValue;
            }
            set
            {
                frequencyValue = value;
                this.RaisePropertyChanged("FrequencyValue");
            }
        }

        /// <summary>
        /// IsVoltageBoxVisible and IsFrequencyBoxVisible control separate input boxes and can both
        /// be true or both false at once.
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
        /// These three fields start false, so no phase-calibration variant is active after
        /// construction.
        /// </summary>
        private bool _isPhaseCalibration = false;

        private bool _isExternalSyncPhaseCalibration = false;

        private bool _isAuxiliaryPhaseCalibration = false;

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
        /// This is a plain auto-property with no change notification, so bound controls never see
        /// updates to it. It serves only as a flag that code can read.
        /// </summary>
        public bool IsSetFromUI { get; set; }
    }
}
