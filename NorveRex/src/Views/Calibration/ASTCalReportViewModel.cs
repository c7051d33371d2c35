/*
 * Builds a fixed layout for a calibration report view. The constructor sets up eleven observable
 * collection properties, fills some of them with ASTCalibrationReportItem groups, and gives each
 * group AC and DC lists of CalibrationReportItem rows. Each row pairs a display label and a
 * coefficient enum value with the SCPI query string tied to that row. Nothing here sends a query
 * or fills a coefficient, so every row's values start unset. The remaining members are
 * change-notifying view state, three settable commands, and SteadyState, which passes through the
 * shared device context.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using NorveRex.PresentationEntities;
using PowerSeries.Common.Enums;

namespace NorveRex.Views.Calibration
{
    /// <summary>
    /// Derives from BaseViewModel for RaisePropertyChanged. The report layout is built once, in the
    /// constructor, and nothing in this class rebuilds or clears it afterwards.
    /// </summary>
    public class ASTCalReportViewModel : BaseViewModel
    {
        /// <summary>
        /// Backing field for UIItemTemplate; it is null until the view assigns a template.
        /// </summary>
        private DataTemplate _uiItemTemplate;

        /// <summary>
        /// Reads DeviceContext.Instance.SteadyState on every access and never caches it, so it
        /// follows the shared context. This class raises no PropertyChanged for it, so a binding
        /// only learns of a new SteadyState object through some other notice.
        /// </summary>
        public PresentationEntities.SteadyState SteadyState => DeviceContext.Instance.SteadyState;

        /// <summary>
        /// Backing fields for the notifying properties below; in this class each is written only
        /// inside its own property setter, so every change raises its notice.
        /// </summary>
        private bool _isRunning;
        private string _messageText;
        private string _calibrationInputString;
        private string _validationMessage;

        /// <summary>
        /// All collections are created first so that the Add calls further down never hit a null
        /// property. Each region then builds one ASTCalibrationReportItem, fills its AC and DC
        /// lists, and adds it to exactly one collection.
        /// </summary>
        public ASTCalReportViewModel()
        {
            // OutputCalibrationLowRange, VoltageMeasurementCalibrationLowRange,
            // ExternalSignalCalibrationLowRange and RPVCalibrationLowRange get no items in this
            // constructor and stay empty unless other code fills them.
            VoltageMeasurementCalibrationLowRange = new ObservableCollection<ASTCalibrationReportItem>();
            OutputCalibrationLowRange = new ObservableCollection<ASTCalibrationReportItem>();
            OutputCalibrationHighRange = new ObservableCollection<ASTCalibrationReportItem>();
            VoltageMeasurementCalibrationHighRange = new ObservableCollection<ASTCalibrationReportItem>();
            VoltageMeasurementCalibrationLowRange = new ObservableCollection<ASTCalibrationReportItem>();


            CurrentMeasurementCalibrationLowRange = new ObservableCollection<ASTCalibrationReportItem>();
            CurrentMeasurementCalibrationHighRange = new ObservableCollection<ASTCalibrationReportItem>();

            ExternalSignalCalibrationLowRange = new ObservableCollection<ASTCalibrationReportItem>();
            ExternalSignalCalibrationHighRange = new ObservableCollection<ASTCalibrationReportItem>();


            RPVCalibrationLowRange = new ObservableCollection<ASTCalibrationReportItem>();
            RPVCalibrationHighRange = new ObservableCollection<ASTCalibrationReportItem>();

            PhaseCalibrationLowRange = new ObservableCollection<ASTCalibrationReportItem>();

            #region "Output"

            // This one Output group carries both the low-range and high-range zero queries in its
            // AC list, plus the cal factor, and it is added to OutputCalibrationHighRange.
            var item = new ASTCalibrationReportItem
            {
                CalibrationTitle = "Output",
                Type = ASTCalibrationReportTypeEnum.Output,
            };

            // Value is not a unique key. This row and the next both carry OffsetAdjust and differ
            // only in Text and ScpiCommand, so code that must pick one of them has to look at
            // those fields as well.
            item.AcCalibrationReportCoefficients.Add(new CalibrationReportItem<ASTCalibrationReportCoefficents>
            {
                Text = "AC Zero Adjust",
                Value = ASTCalibrationReportCoefficents.OffsetAdjust,
                ScpiCommand = "cal:volt:lran:zero?"

            });

            item.AcCalibrationReportCoefficients.Add(new CalibrationReportItem<ASTCalibrationReportCoefficents>
            {
                Text = "AC Zero Adjust (High Range)",
                Value = ASTCalibrationReportCoefficents.OffsetAdjust,
                ScpiCommand = "cal:volt:hran:zero?"
            });

            // Its label matches the DC list's "Output Cal Factor"; the two rows are told apart by
            // which list holds them and by their query.
            item.AcCalibrationReportCoefficients.Add(new CalibrationReportItem<ASTCalibrationReportCoefficents>
            {
                Text = "Output Cal Factor",
                Value = ASTCalibrationReportCoefficents.LinearityAdjust,
                ScpiCommand = "cal:volt:fsc?"

            });


            item.DcCalibrationReportCoefficients.Add(new CalibrationReportItem<ASTCalibrationReportCoefficents>
            {
                Text = "DC Zero Adjust",
                Value = ASTCalibrationReportCoefficents.OffsetAdjust,
                ScpiCommand = "cal:volt:dc:zero?"

            });

            item.DcCalibrationReportCoefficients.Add(new CalibrationReportItem<ASTCalibrationReportCoefficents>
            {
                Text = "Output Cal Factor",
                Value = ASTCalibrationReportCoefficents.LinearityAdjust,
                ScpiCommand = "cal:volt:dc?"

            });

            // The group must be added before `item` is reassigned. The next region points the
            // variable at a new object, and after that the group built here is reachable only
            // through this collection.
            OutputCalibrationHighRange.Add(item);

            #endregion

            #region "Voltage"

            // Voltage measurement has one AC linearity row and separate positive and negative DC
            // rows, each with its own enum value. The group goes to
            // VoltageMeasurementCalibrationHighRange.
            item = new ASTCalibrationReportItem
            {
                CalibrationTitle = "Voltage Measurement",
                Type = ASTCalibrationReportTypeEnum.VoltageMeasurement,
            };

            item.AcCalibrationReportCoefficients.Add(new CalibrationReportItem<ASTCalibrationReportCoefficents>
            {
                Text = "Linearity Adjust",
                Value = ASTCalibrationReportCoefficents.LinearityAdjust,
                ScpiCommand = "cal:meas:volt?"
            });

            item.DcCalibrationReportCoefficients.Add(new CalibrationReportItem<ASTCalibrationReportCoefficents>
            {
                Text = "Linearity Adjust Positive",
                Value = ASTCalibrationReportCoefficents.LinearityAdjustPositive,
                ScpiCommand = "cal:meas:volt:dc?"
            });

            item.DcCalibrationReportCoefficients.Add(new CalibrationReportItem<ASTCalibrationReportCoefficents>
            {
                Text = "Linearity Adjust Negative",
                Value = ASTCalibrationReportCoefficents.LinearityAdjustNegative,
                ScpiCommand = "cal:meas:volt:dc:Neg?"
            });

            VoltageMeasurementCalibrationHighRange.Add(item);

            #endregion

            #region "Current"

            // Current measurement is split into two groups that share a title and Type. This first
            // one holds the AC linearity row, both DC linearity rows and the low-range offsets,
            // and goes to the low-range collection. The second holds only the high-range offsets.
            item = new ASTCalibrationReportItem
            {
                CalibrationTitle = "Current Measurement",
                Type = ASTCalibrationReportTypeEnum.CurrentMeasurement,
            };

            item.AcCalibrationReportCoefficients.Add(new CalibrationReportItem<ASTCalibrationReportCoefficents>
            {
                Text = "Linearity Adjust(Freq1,Low1,High1,Freq2,Low2,High2,,Freq3,Low3,High3,Freq4,Low4,High4)",
                Value = ASTCalibrationReportCoefficents.LinearityAdjust,
                ScpiCommand = "cal:meas:curr?all"
            });

            // Queries are stored verbatim, including mixed case such as "Lrof" and "Neg" and any
            // text after the question mark. Editing a string here changes the command tied to that
            // row.
            item.AcCalibrationReportCoefficients.Add(new CalibrationReportItem<ASTCalibrationReportCoefficents>
            {
                Text = "AC Offset Adjust(Low Range)",
                Value = ASTCalibrationReportCoefficents.OffsetAdjust,
                ScpiCommand = "cal:meas:curr:Lrof?"
            });

            item.DcCalibrationReportCoefficients.Add(new CalibrationReportItem<ASTCalibrationReportCoefficents>
            {
                Text = "Linearity Adjust Positive(Low Range, High Range)",
                Value = ASTCalibrationReportCoefficents.LinearityAdjustPositive,
                ScpiCommand = "cal:meas:curr:dc?"
            });

            item.DcCalibrationReportCoefficients.Add(new CalibrationReportItem<ASTCalibrationReportCoefficents>
            {
                Text = "Linearity Adjust Negative(Low Range, High Range)",
                Value = ASTCalibrationReportCoefficents.LinearityAdjustNegative,
                ScpiCommand = "cal:meas:curr:dc:neg?"
            });

            item.DcCalibrationReportCoefficients.Add(new CalibrationReportItem<ASTCalibrationReportCoefficents>
            {
                Text = "DC Offset Adjust(Low Range)",
                Value = ASTCalibrationReportCoefficents.OffsetAdjust,
                ScpiCommand = "cal:meas:curr:dc:Lrof?"
            });

            CurrentMeasurementCalibrationLowRange.Add(item);

            item = new ASTCalibrationReportItem
            {
                CalibrationTitle = "Current Measurement",
                Type = ASTCalibrationReportTypeEnum.CurrentMeasurement,
            };

            item.AcCalibrationReportCoefficients.Add(new CalibrationReportItem<ASTCalibrationReportCoefficents>
            {
                Text = "AC Offset Adjust(High Range)",
                Value = ASTCalibrationReportCoefficents.OffsetAdjust,
                ScpiCommand = "cal:meas:curr:hrof?"
            });

            item.DcCalibrationReportCoefficients.Add(new CalibrationReportItem<ASTCalibrationReportCoefficents>
            {
                Text = "DC Offset Adjust (High Range)",
                Value = ASTCalibrationReportCoefficents.OffsetAdjust,
                ScpiCommand = "cal:meas:curr:dc:hrof?"
            });

            // Both current groups have the same CalibrationTitle and Type, so a consumer can tell
            // them apart only by the collection that holds them.
            CurrentMeasurementCalibrationHighRange.Add(item);

            #endregion
            #region "Phase"

            // The phase group fills only its AC list, so its DC list stays empty. It is the only
            // item in PhaseCalibrationLowRange, which is the only phase collection.
            item = new ASTCalibrationReportItem
            {
                CalibrationTitle = $"Phase Calibration",
                Type = ASTCalibrationReportTypeEnum.Phase
            };

            // The External row reads the sense input's coefficients and the Auxiliary row the
            // ext input's, as in the SQ report.
            item.AcCalibrationReportCoefficients.Add(new CalibrationReportItem<ASTCalibrationReportCoefficents>
            {
                Text = "External(Freq1,Low1,High1,Freq2,Low2,High2,,Freq3,Low3,High3,Freq4,Low4,High4)",
                Value = ASTCalibrationReportCoefficents.PhaseExternal,
                ScpiCommand = "cal:phase?sense"

            });

            item.AcCalibrationReportCoefficients.Add(new CalibrationReportItem<ASTCalibrationReportCoefficents>
            {
                Text = "Auxiliary(Freq1,Low1,High1,Freq2,Low2,High2,,Freq3,Low3,High3,Freq4,Low4,High4)",
                Value = ASTCalibrationReportCoefficents.PhaseAux,
                ScpiCommand = "cal:phase?ext"

            });

            PhaseCalibrationLowRange.Add(item);

            #endregion

            #region "RPV"


            // The RPV group gets the same seven rows in both its AC and DC lists: the ADC offset,
            // three full-scale output levels and three full-scale ADC levels, with identical
            // labels and queries in the same order.
            item = new ASTCalibrationReportItem
            {
                CalibrationTitle = $"RPV",
                Type = ASTCalibrationReportTypeEnum.RPV,
            };

            item.AcCalibrationReportCoefficients.Add(new CalibrationReportItem<ASTCalibrationReportCoefficents>
            {
                Text = "ADC offset adjust",
                Value = ASTCalibrationReportCoefficents.ADCOffsetAdjust,
                ScpiCommand = "cal:meas:ext:offs:dc?"

            });
            // The 10 V, 5 V and 2.5 V rows share one Value and one ScpiCommand, so Text is the
            // only field that tells these three rows apart.
            item.AcCalibrationReportCoefficients.Add(new CalibrationReportItem<ASTCalibrationReportCoefficents>
            {
                Text = "Full Scale Output (10 V DC)",
                Value = ASTCalibrationReportCoefficents.FullScaleOutput,
                ScpiCommand = "cal:sour:ext:fsc?"

            });

            item.AcCalibrationReportCoefficients.Add(new CalibrationReportItem<ASTCalibrationReportCoefficents>
            {
                Text = "Full Scale Output (5 V DC)",
                Value = ASTCalibrationReportCoefficents.FullScaleOutput,
                ScpiCommand = "cal:sour:ext:fsc?"

            });
            item.AcCalibrationReportCoefficients.Add(new CalibrationReportItem<ASTCalibrationReportCoefficents>
            {
                Text = "Full Scale Output (2.5 V DC)",
                Value = ASTCalibrationReportCoefficents.FullScaleOutput,
                ScpiCommand = "cal:sour:ext:fsc?"

            });
            item.AcCalibrationReportCoefficients.Add(new CalibrationReportItem<ASTCalibrationReportCoefficents>
            {
                Text = "Full Scale ADC Measurement (10 V DC)",
                Value = ASTCalibrationReportCoefficents.FullScaleADCMeasurement,
                ScpiCommand = "cal:meas:ext:fsc?"

            });

            item.AcCalibrationReportCoefficients.Add(new CalibrationReportItem<ASTCalibrationReportCoefficents>
            {
                Text = "Full Scale ADC Measurement (5 V DC)",
                Value = ASTCalibrationReportCoefficents.FullScaleADCMeasurement,
                ScpiCommand = "cal:meas:ext:fsc?"

            });
            item.AcCalibrationReportCoefficients.Add(new CalibrationReportItem<ASTCalibrationReportCoefficents>
            {
                Text = "Full Scale ADC Measurement (2.5 V DC)",
                Value = ASTCalibrationReportCoefficents.FullScaleADCMeasurement,
                ScpiCommand = "cal:meas:ext:fsc?"

            });

            // DC copy of the seven AC rows above. Editing one list without the other makes the AC
            // and DC views of RPV differ.
            item.DcCalibrationReportCoefficients.Add(new CalibrationReportItem<ASTCalibrationReportCoefficents>
            {
                Text = "ADC offset adjust",
                Value = ASTCalibrationReportCoefficents.ADCOffsetAdjust,
                ScpiCommand = "cal:meas:ext:offs:dc?"

            });
            item.DcCalibrationReportCoefficients.Add(new CalibrationReportItem<ASTCalibrationReportCoefficents>
            {
                Text = "Full Scale Output (10 V DC)",
                Value = ASTCalibrationReportCoefficents.FullScaleOutput,
                ScpiCommand = "cal:sour:ext:fsc?"

            });

            item.DcCalibrationReportCoefficients.Add(new CalibrationReportItem<ASTCalibrationReportCoefficents>
            {
                Text = "Full Scale Output (5 V DC)",
                Value = ASTCalibrationReportCoefficents.FullScaleOutput,
                ScpiCommand = "cal:sour:ext:fsc?"

            });

            item.DcCalibrationReportCoefficients.Add(new CalibrationReportItem<ASTCalibrationReportCoefficents>
            {
                Text = "Full Scale Output (2.5 V DC)",
                Value = ASTCalibrationReportCoefficents.FullScaleOutput,
                ScpiCommand = "cal:sour:ext:fsc?"

            });

            item.DcCalibrationReportCoefficients.Add(new CalibrationReportItem<ASTCalibrationReportCoefficents>
            {
                Text = "Full Scale ADC Measurement (10 V DC)",
                Value = ASTCalibrationReportCoefficents.FullScaleADCMeasurement,
                ScpiCommand = "cal:meas:ext:fsc?"

            });

            item.DcCalibrationReportCoefficients.Add(new CalibrationReportItem<ASTCalibrationReportCoefficents>
            {
                Text = "Full Scale ADC Measurement (5 V DC)",
                Value = ASTCalibrationReportCoefficents.FullScaleADCMeasurement,
                ScpiCommand = "cal:meas:ext:fsc?"

            });
            item.DcCalibrationReportCoefficients.Add(new CalibrationReportItem<ASTCalibrationReportCoefficents>
            {
                Text = "Full Scale ADC Measurement (2.5 V DC)",
                Value = ASTCalibrationReportCoefficents.FullScaleADCMeasurement,
                ScpiCommand = "cal:meas:ext:fsc?"

            });

            // The group goes to RPVCalibrationHighRange, the same way Output and Voltage
            // Measurement go to their high-range collections.
            RPVCalibrationHighRange.Add(item);

            // External Signal Gain reuses the RPV queries but labels its levels in V Peak rather
            // than V DC. It fills only the AC list and is added to
            // ExternalSignalCalibrationHighRange with Type Ext.
            item = new ASTCalibrationReportItem
            {
                CalibrationTitle = $"External Signal Gain",
                Type = ASTCalibrationReportTypeEnum.Ext,
            };

            item.AcCalibrationReportCoefficients.Add(new CalibrationReportItem<ASTCalibrationReportCoefficents>
            {
                Text = "ADC offset adjust",
                Value = ASTCalibrationReportCoefficents.ADCOffsetAdjust,
                ScpiCommand = "cal:meas:ext:offs:dc?"

            });
            item.AcCalibrationReportCoefficients.Add(new CalibrationReportItem<ASTCalibrationReportCoefficents>
            {
                Text = "Full Scale Output (10 V Peak)",
                Value = ASTCalibrationReportCoefficents.FullScaleOutput,
                ScpiCommand = "cal:sour:ext:fsc?"

            });

            item.AcCalibrationReportCoefficients.Add(new CalibrationReportItem<ASTCalibrationReportCoefficents>
            {
                Text = "Full Scale Output (5 V Peak)",
                Value = ASTCalibrationReportCoefficents.FullScaleOutput,
                ScpiCommand = "cal:sour:ext:fsc?"

            });
            item.AcCalibrationReportCoefficients.Add(new CalibrationReportItem<ASTCalibrationReportCoefficents>
            {
                Text = "Full Scale Output (2.5 V Peak)",
                Value = ASTCalibrationReportCoefficents.FullScaleOutput,
                ScpiCommand = "cal:sour:ext:fsc?"

            });
            item.AcCalibrationReportCoefficients.Add(new CalibrationReportItem<ASTCalibrationReportCoefficents>
            {
                Text = "Full Scale ADC Measurement (10 V Peak)",
                Value = ASTCalibrationReportCoefficents.FullScaleADCMeasurement,
                ScpiCommand = "cal:meas:ext:fsc?"

            });

            item.AcCalibrationReportCoefficients.Add(new CalibrationReportItem<ASTCalibrationReportCoefficents>
            {
                Text = "Full Scale ADC Measurement (5 V Peak)",
                Value = ASTCalibrationReportCoefficents.FullScaleADCMeasurement,
                ScpiCommand = "cal:meas:ext:fsc?"

            });
            item.AcCalibrationReportCoefficients.Add(new CalibrationReportItem<ASTCalibrationReportCoefficents>
            {
                Text = "Full Scale ADC Measurement (2.5 V Peak)",
                Value = ASTCalibrationReportCoefficents.FullScaleADCMeasurement,
                ScpiCommand = "cal:meas:ext:fsc?"

            });
            ExternalSignalCalibrationHighRange.Add(item);


            #endregion
        }




        /// <summary>
        /// These auto-properties raise no change notice. Replacing a collection after the view has
        /// bound leaves the binding on the old instance, while Add and Remove on the existing
        /// instance are reported through ObservableCollection's own collection-changed events.
        /// </summary>
        public ObservableCollection<ASTCalibrationReportItem> VoltageMeasurementCalibrationLowRange { get; set; }
        public ObservableCollection<ASTCalibrationReportItem> VoltageMeasurementCalibrationHighRange { get; set; }
        public ObservableCollection<ASTCalibrationReportItem> CurrentMeasurementCalibrationLowRange { get; set; }
        public ObservableCollection<ASTCalibrationReportItem> CurrentMeasurementCalibrationHighRange { get; set; }

        public ObservableCollection<ASTCalibrationReportItem> OutputCalibrationLowRange { get; set; }
        public ObservableCollection<ASTCalibrationReportItem> OutputCalibrationHighRange { get; set; }
        public ObservableCollection<ASTCalibrationReportItem> RPVCalibrationLowRange { get; set; }
        public ObservableCollection<ASTCalibrationReportItem> RPVCalibrationHighRange { get; set; }
        public ObservableCollection<ASTCalibrationReportItem> ExternalSignalCalibrationLowRange { get; set; }
        public ObservableCollection<ASTCalibrationReportItem> ExternalSignalCalibrationHighRange { get; set; }
        public ObservableCollection<ASTCalibrationReportItem> PhaseCalibrationLowRange { get; set; }


        #region Public Properties

        /// <summary>
        /// The setter notifies on every assignment with no equality check, so assigning the same
        /// template again still raises PropertyChanged. The setters of IsRunning, MessageText,
        /// CalibrationInput and ValidationMessage follow the same pattern.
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
                // The string passed to RaisePropertyChanged must match the property name exactly;
                // a mismatched name means bindings to this property are not refreshed.
                RaisePropertyChanged("UIItemTemplate");
            }
        }

        /// <summary>
        /// Nothing in this class sets IsRunning, so its value comes entirely from whatever code
        /// holds this view model.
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
        /// Backed by _calibrationInputString; the setter reports the property name
        /// "CalibrationInput", not the field name.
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
        /// The commands are plain auto-properties with no change notice, so they need to be
        /// assigned before the view binds; otherwise the binding keeps the earlier value.
        /// </summary>
        public ICommand ValidatePasswordCommand { get; set; }

        public ICommand RefreshCommand { get; set; }

        public ICommand SaveToFileCommand { get; set; }
        #endregion
    }

    /// <summary>
    /// One titled calibration group: a Type tag plus separate AC and DC row lists. Both lists are
    /// created in the constructor so callers can Add to them straight away.
    /// </summary>
    public class ASTCalibrationReportItem
    {
        public ASTCalibrationReportItem()
        {
            AcCalibrationReportCoefficients = new ObservableCollection<CalibrationReportItem<ASTCalibrationReportCoefficents>>();
            DcCalibrationReportCoefficients = new ObservableCollection<CalibrationReportItem<ASTCalibrationReportCoefficents>>();

        }

        public string CalibrationTitle { get; set; }

        /// <summary>
        /// Type is not unique across groups; the two current-measurement groups both carry
        /// CurrentMeasurement.
        /// </summary>
        public ASTCalibrationReportTypeEnum Type { get; set; }

        public ObservableCollection<CalibrationReportItem<ASTCalibrationReportCoefficents>> AcCalibrationReportCoefficients { get; set; }
        public ObservableCollection<CalibrationReportItem<ASTCalibrationReportCoefficents>> DcCalibrationReportCoefficients { get; set; }
    }

    /// <summary>
    /// One report row. Text, Value and RaisePropertyChanged are not declared here, so they come
    /// from OptionItem&lt;T&gt;. This class adds the SCPI query, one coefficient string, three
    /// per-phase coefficient strings and three per-phase availability flags, and each of these
    /// except the query raises a change notice when set.
    /// </summary>
    [Serializable]
    public class CalibrationReportItem<T> : OptionItem<T>
    {
        /// <summary>
        /// Coefficients are held as strings exactly as assigned; this class does no parsing or
        /// formatting, and each one is null until set.
        /// </summary>
        private string coEfficient;
        private string phaseACoEfficient;
        private string phaseBCoEfficient;
        private string phaseCCoEfficient;


        /// <summary>
        /// The constructor defaults these flags to true, so every phase counts as available until
        /// other code clears one.
        /// </summary>
        private bool isPhaseAAvailable;

        private bool isPhaseBAvailable;

        private bool isPhaseCAvailable;

        /// <summary>
        /// Unlike the coefficient properties, ScpiCommand raises no change notice; in this document
        /// it is set only in the object initializers.
        /// </summary>
        public string ScpiCommand { get; set; }

        /// <summary>
        /// The flags are set through their properties, so three PropertyChanged notices fire during
        /// construction, before any handler can have subscribed.
        /// </summary>
        public CalibrationReportItem()
        {
            IsPhaseAAvailable = true;
            IsPhaseBAvailable = true;
            IsPhaseCAvailable = true;
        }
        /// <summary>
        /// CoEfficientValue is the single-value slot. The phase A, B and C properties are separate
        /// slots, and nothing here keeps them consistent with it.
        /// </summary>
        public string CoEfficientValue
        {
            get
            {
                return coEfficient;
            }
            set
            {
                coEfficient = value;
                RaisePropertyChanged("CoEfficientValue");
            }
        }

        public string PhaseACoEfficient
        {
            get
            {
                return phaseACoEfficient;
            }
            set
            {
                phaseACoEfficient = value;
                RaisePropertyChanged("PhaseACoEfficient");
            }
        }
        public string PhaseBCoEfficient
        {
            get
            {
                return phaseBCoEfficient;
            }
            set
            {
                phaseBCoEfficient = value;
                RaisePropertyChanged("PhaseBCoEfficient");
            }
        }
        public string PhaseCCoEfficient
        {
            get
            {
                return phaseCCoEfficient;
            }
            set
            {
                phaseCCoEfficient = value;
                RaisePropertyChanged("PhaseCCoEfficient");
            }
        }

        public bool IsPhaseAAvailable
        {
            get
            {
                return isPhaseAAvailable;
            }
            set
            {
                isPhaseAAvailable = value;
                RaisePropertyChanged("IsPhaseAAvailable");
            }
        }

        public bool IsPhaseBAvailable
        {
            get
            {
                return isPhaseBAvailable;
            }
            set
            {
                isPhaseBAvailable = value;
                RaisePropertyChanged("IsPhaseBAvailable");
            }
        }

        public bool IsPhaseCAvailable
        {
            get
            {
                return isPhaseCAvailable;
            }
            set
            {
                isPhaseCAvailable = value;
                RaisePropertyChanged("IsPhaseCAvailable");
            }
        }
    }
}
