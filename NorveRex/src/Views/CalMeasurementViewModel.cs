/*
 * Holds the bindable state for a calibration measurement screen. The constructor fills the option
 * lists for phase, output mode and calibration parameter, marking one entry checked in each, and
 * creates two named double settings. The scalar properties hold temperatures, a coefficient,
 * message strings, run flags and a voltage range. Each property setter stores its value and then
 * raises a change notification by property name. SteadyState and HardwareLimit are not stored
 * here; each read goes through the DeviceContext singleton.
 */
using System.Windows.Input;
using NorveRex.PresentationEntities;
using NorveRex.Views.Calibration;
using PowerSeries.Common.Enums;
using PowerSeries.Core.Mvvm.Extensions;
using PowerSeries.DeviceDescription;
using PowerSeries.UiPlugin.Core;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Navigation;

namespace NorveRex.Views
{
    /// <summary>
    /// Inherits change notification from BaseViewModel, and every setter below relies on its
    /// RaisePropertyChanged. The command properties are public and settable, so whatever creates or
    /// binds this view model supplies them.
    /// </summary>
    public class CalMeasurementViewModel : BaseViewModel, IViewModel
    {
        private UISetting<double> _voltage;
        private UISetting<double> _current;
        private double _systemTemperature;
        private double _calCofficient;
        private double _calTemperature;
        private string _calibrationMessage;
        private bool _isRunning;
        private string _messageText;
        private bool _isStart;
        private string _calibrationInputString;
        private bool canBeViewed;
        private string _validationMessage;
        private double _calmaxvoltages;

        private double _calminvoltage;

        public CalMeasurementViewModel()
        {
            PhaseList = new ObservableCollectionEx<OptionItem<Phase>>();
            CalibrationParameters = new ObservableCollectionEx<OptionItem<CalibrationParameter>>();
            // Both modes are enabled, and AC starts checked, so a fresh screen shows AC selected
            // until the user picks DC.
            OutputModes = new ObservableCollectionEx<OptionItem<VoltageMode>>
                         {
                             new OptionItem<VoltageMode>
                                 {
                                     Text = "AC",
                                     Value = VoltageMode.AC,
                                     IsEnabled = true,
                                     IsChecked = true
                                 },
                             new OptionItem<VoltageMode>
                                 {
                                     Text = "DC",
                                     Value = VoltageMode.DC,
                                     IsEnabled = true
                                 }
                         };

            // Starts with no items, so a control bound to it shows no temperature choices until
            // items are added to this collection.
            TemperatureTypes = new ObservableCollectionEx<OptionItem<TemperatureType>>
                                   {
                                   
                                   };

            PhaseList = new ObservableCollectionEx<OptionItem<Phase>>
                         {
                             new OptionItem<Phase>
                                 {
                                     // The escape yields the Ø character, so the three labels read
                                     // ØA, ØB and ØC. Phase A starts checked.
                                     Text = "\u00D8"+"A",
                                     Value = Phase.A,
                                     IsEnabled = true,
                                     IsChecked =true
                                    
                                 },
                            new OptionItem<Phase>
                                 {
                                     Text =  "\u00D8"+"B",
                                     Value = Phase.B,
                                     IsEnabled = true
                                 },
                             new OptionItem<Phase>()
                                 {
                                     Text =  "\u00D8"+"C",
                                     Value = Phase.C,
                                     IsEnabled = true
                                 }
                         };

            // Only the volt full-scale entry starts checked. These entries never set IsEnabled, so
            // they keep whatever default OptionItem gives that property.
            CalibrationParameters = new ObservableCollectionEx<OptionItem<CalibrationParameter>>
                                   {
                                       new OptionItem<CalibrationParameter>
                                           {
                                             Text = "Volt:Full Scale",
                                             Value = CalibrationParameter.VoltFullScale,
                                             IsChecked =true
                                           },
                                       new OptionItem<CalibrationParameter>
                                       {
                                           Text = "Current:Full Scale" ,
                                           Value = CalibrationParameter.CurrentFullScale,
                                           
                                       },
                                       new OptionItem<CalibrationParameter>
                                       {
                                           Text = "Volt:DC Offset" ,
                                           Value = CalibrationParameter.VoltDcOffset
                                       },
                                       new OptionItem<CalibrationParameter>
                                       {
                                           Text = "Current:DC Offset",
                                           Value = CalibrationParameter.CurrentDcOffset
                                       }
                                   };

            // Only Name is set on each setting, "Vac" here and "Aac" below, so each Value starts
            // at the default for double, which is 0.
            Voltage = new UISetting<double>
                        {
                            Name = "Vac"

                        };
            Current = new UISetting<double>
            {
                Name = "Aac"
                        };
        }

        /// <summary>
        /// Returns whatever the DeviceContext singleton holds at the time of each read. This class
        /// raises no notification for it, so a binding only sees a replaced SteadyState object if
        /// something else signals the change.
        /// </summary>
        public PresentationEntities.SteadyState SteadyState
        {
            get
            {
                return DeviceContext.Instance.SteadyState;
            }
        }

        /// <summary>
        /// Like SteadyState, this reads through DeviceContext.Instance on every get and is never
        /// cached here.
        /// </summary>
        public HardwareLimit HardwareLimit
        {
            get
            {
                return DeviceContext.Instance.HardwareLimit;
            }
        }


        public ObservableCollectionEx<OptionItem<Phase>> PhaseList { get; set; }
        public ObservableCollectionEx<OptionItem<VoltageMode>> OutputModes { get; set; }
        public ObservableCollectionEx<OptionItem<CalibrationParameter>> CalibrationParameters { get; set; }
        public ObservableCollectionEx<OptionItem<TemperatureType>> TemperatureTypes { get;set; }
        public ICommand SetOutputCommand { get; set; }
        public ICommand RunCalibrationCommand { get; set; }
        public ICommand AbortCommand { get; set; }
        public ICommand ValidatePasswordCommand { get; set; }
        /// <summary>
        /// Replacing the whole UISetting raises a notification for Voltage. A change made inside
        /// the existing setting object only reaches the view if UISetting raises its own
        /// notification.
        /// </summary>
        public UISetting<double> Voltage {
            get
            {
                return _voltage;
            }
            set
            {
                // The setter has no equality check, so assigning the same value still raises
                // PropertyChanged.
                _voltage = value;
                RaisePropertyChanged(nameof(Voltage));
            }
        }
        public UISetting<double> Current
        {
            get
            {
                return _current;
            }
            set
            {
                _current = value;
                RaisePropertyChanged(nameof(Current));
            }
        }
        /// <summary>
        /// Holds a plain double with no range check, so any value, including NaN, is stored and
        /// sent to the view.
        /// </summary>
        public double SystemTemperature
        {
            get
            {
                return _systemTemperature;
            }
            set
            {
                _systemTemperature = value;
                RaisePropertyChanged(nameof(SystemTemperature));
            }
        }

        /// <summary>
        /// The property name is spelled CalCofficient, so any binding path must use that exact
        /// spelling.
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
                RaisePropertyChanged(nameof(CalCofficient));
            }
        }
        public double CalTemperature
        {
            get
            {
                return _calTemperature;
            }
            set
            {
                _calTemperature = value;
                RaisePropertyChanged(nameof(CalTemperature));
            }
        }

        /// <summary>
        /// CalibrationMessage and MessageText (below) are separate strings, so setting one does not
        /// change the other.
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
                RaisePropertyChanged(nameof(CalibrationMessage));
            }
        }

        /// <summary>
        /// IsRunning and IsStart (below) are independent flags. Nothing in this class keeps them
        /// consistent, so callers set each one explicitly.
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
                RaisePropertyChanged(nameof(IsRunning));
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
                RaisePropertyChanged(nameof(MessageText));
            }
        }
        public bool IsStart
        {
            get
            {
                return _isStart;
            }
            set
            {
                _isStart = value;
                RaisePropertyChanged(nameof(IsStart));
            }
        }

        /// <summary>
        /// Kept as a raw string in _calibrationInputString and not parsed here. Any conversion to a
        /// number, with its handling of empty or bad input, happens wherever the string is read.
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
                RaisePropertyChanged(nameof(CalibrationInput));
            }
        }
        /// <summary>
        /// The backing field is canBeViewed, without the underscore the other fields use. Like the
        /// others, it starts false, so a view bound to it begins in the not-viewable state.
        /// </summary>
        public bool CanBeViewed
        {
            get
            {
                return canBeViewed;
            }
            set
            {
                canBeViewed = value;
                RaisePropertyChanged(nameof(CanBeViewed));
            }
        }

        /// <summary>
        /// Starts as null, so a bound text element shows nothing until a message is assigned.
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
                RaisePropertyChanged(nameof(ValidationMessage));
            }
        }

        /// <summary>
        /// CalMaxVoltage and CalMinVoltage are set independently. Nothing checks that min is at
        /// most max, so min 10 and max 5 is stored as given.
        /// </summary>
        public double CalMaxVoltage 
        {
            get
            {
                return _calmaxvoltages;
            }
            set
            {
                _calmaxvoltages = value;
                RaisePropertyChanged(nameof(CalMaxVoltage));
            }
        }

        /// <summary>
        /// Like every other setter here, it stores the value first and then raises the
        /// notification, so handlers that read the property see the new value.
        /// </summary>
        public double CalMinVoltage 
        {
            get
            {
                return _calminvoltage;
            }
            set
            {
                _calminvoltage = value;
                RaisePropertyChanged(nameof(CalMinVoltage));
            }
        }
    }
}
