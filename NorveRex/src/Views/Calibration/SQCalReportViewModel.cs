/*
 * Builds a fixed catalogue of calibration coefficients for a report view, grouped by calibration
 * kind and range, and exposes the device's steady-state data plus a few notifying status
 * properties for binding. The constructor first creates every collection, then builds one
 * SQCalibrationReportItem per filled group. It fills that item's AC and DC lists with a label, a
 * coefficient kind and a query string, and adds the item to its collection. Coefficient kinds
 * repeat within one list, so the query string, not Value, tells entries apart. Read-back values
 * are left empty here; each entry starts with only its label, kind and query.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using NorveRex.PresentationEntities;
using PowerSeries.Communication.Contracts;
using PowerSeries.Common;
using PowerSeries.Common.Enums;
using PowerSeries.Core.Mvvm;

namespace NorveRex.Views.Calibration
{
    /// <summary>
    /// ViewModel for Calibration command.
    /// </summary>
    public class SQCalReportViewModel : BaseViewModel

    {

        #region Fields

        /// <summary>
        /// Backing field for UIItemTemplate; it is null until a template is assigned.
        /// </summary>
        private DataTemplate _uiItemTemplate;
        /// <summary>
        /// Backing field for IsRunning; it is false after construction.
        /// </summary>
        bool _isRunning;
        /// <summary>
        /// Backing field for MessageText; it is null until set.
        /// </summary>
        string _messageText;
        /// <summary>
        /// Backing field for CalibrationInput; the field and property names differ, and only the
        /// property name is used for notification.
        /// </summary>
        string _calibrationInputString;
        /// <summary>
        /// Backing field for ValidationMessage; it is null until set.
        /// </summary>
        string _validationMessage;

        #endregion Fields

        /// <summary>
        /// Returns the steady state data of the device context.
        /// </summary>
        public PresentationEntities.SteadyState SteadyState
        {
            get
            {
                // Reads DeviceContext.Instance on every get and caches nothing, so it returns
                // whatever the context holds now; this class raises no change notification for it.
                return DeviceContext.Instance.SteadyState;
            }
        }

        /// <summary>
        /// Instantiates an instance of calibration report viewmodel.
        /// </summary>
        public SQCalReportViewModel()

        {

            // Every one of the fourteen collections is created before any item is built, so none
            // of the bindable lists is null after construction. The low-range voltage measurement,
            // RPV and external signal collections receive no items below and stay empty.
            VoltageMeasurementCalibrationLowRange = new ObservableCollection<SQCalibrationReportItem>();
            OutputCalibrationLowRange = new ObservableCollection<SQCalibrationReportItem>();
            OutputCalibrationHighRange = new ObservableCollection<SQCalibrationReportItem>();
            VoltageMeasurementCalibrationHighRange = new ObservableCollection<SQCalibrationReportItem>();
            VoltageMeasurementCalibrationLowRange = new ObservableCollection<SQCalibrationReportItem>();
            CurrentMeasurementCalibrationLowRange = new ObservableCollection<SQCalibrationReportItem>();
            CurrentMeasurementCalibrationHighRange = new ObservableCollection<SQCalibrationReportItem>();
            ExternalSignalCalibrationLowRange= new ObservableCollection<SQCalibrationReportItem>();
            ExternalSignalCalibrationHighRange = new ObservableCollection<SQCalibrationReportItem>();
            RPVCalibrationLowRange = new ObservableCollection<SQCalibrationReportItem>();
            RPVCalibrationHighRange = new ObservableCollection<SQCalibrationReportItem>();
            PhaseCalibrationLowRange = new ObservableCollection<SQCalibrationReportItem>();
            EloadOutputCalibrationLowRange=new ObservableCollection<SQCalibrationReportItem>();
            EloadRPVCalibrationHighRange = new ObservableCollection<SQCalibrationReportItem>();
            EloadPhaseCalibrationLowRange = new ObservableCollection<SQCalibrationReportItem>();

            // Low-range output group: three AC and four DC entries. The AC list lacks the VMON
            // offset query that the DC list starts with.
            SQCalibrationReportItem calOutputLow = new SQCalibrationReportItem() { CalibrationTitle = "Output", Type = SQCalibrationReportTypeEnum.Output};
            // Text is the row label, Value the coefficient kind and ScpiCommand the query string;
            // Text and Value are inherited through OptionItem<T>, not declared on
            // SQCalibrationReportItem<T>.
            calOutputLow.AcCalibrationReportCoefficients.Add(new SQCalibrationReportItem<SQCalibrationReportCoefficents>() { Text = "VMON Output Cal Factor (Low Range)", Value = SQCalibrationReportCoefficents.VMONOutputCalFactorSetup, ScpiCommand = "cal:mon:volt:fsc?" });
            calOutputLow.AcCalibrationReportCoefficients.Add(new SQCalibrationReportItem<SQCalibrationReportCoefficents>() { Text = "IMON Offset Adjust (Low Range)", Value = SQCalibrationReportCoefficents.IMONOffset, ScpiCommand = "cal:mon:curr:zero?" });
            calOutputLow.AcCalibrationReportCoefficients.Add(new SQCalibrationReportItem<SQCalibrationReportCoefficents>() { Text = "IMON Output Cal Factor (Low Range)", Value = SQCalibrationReportCoefficents.IMONOutputCalFactorSetup, ScpiCommand = "cal:mon:curr:fsc?" });

            calOutputLow.DcCalibrationReportCoefficients.Add(new SQCalibrationReportItem<SQCalibrationReportCoefficents>() { Text = "VMON Offset Adjust (Low Range)", Value = SQCalibrationReportCoefficents.VMONOffset, ScpiCommand = "cal:mon:volt:zero?" });
            // Same query strings as the AC entries above; the high-range group reuses these
            // monitor queries as well, and only the Text range suffix tells the rows apart.
            calOutputLow.DcCalibrationReportCoefficients.Add(new SQCalibrationReportItem<SQCalibrationReportCoefficents>() { Text = "VMON Output Cal Factor (Low Range)", Value = SQCalibrationReportCoefficents.VMONOutputCalFactorSetup, ScpiCommand = "cal:mon:volt:fsc?" });
            calOutputLow.DcCalibrationReportCoefficients.Add(new SQCalibrationReportItem<SQCalibrationReportCoefficents>() { Text = "IMON Offset Adjust (Low Range)", Value = SQCalibrationReportCoefficents.IMONOffset, ScpiCommand = "cal:mon:curr:zero?" });
            calOutputLow.DcCalibrationReportCoefficients.Add(new SQCalibrationReportItem<SQCalibrationReportCoefficents>() { Text = "IMON Output Cal Factor (Low Range)", Value = SQCalibrationReportCoefficents.IMONOutputCalFactorSetup, ScpiCommand = "cal:mon:curr:fsc?" });

            // Each filled collection gets exactly one group item, so a bound list shows a single
            // group whose AC and DC lists hold the actual rows.
            OutputCalibrationLowRange.Add(calOutputLow);

            // High-range output group: seven AC and six DC entries, ending with the same monitor
            // queries as the low-range group.
            SQCalibrationReportItem calOutputHigh = new SQCalibrationReportItem() { CalibrationTitle = "Output", Type = SQCalibrationReportTypeEnum.Output };
            // OffsetAdjust is the Value of three entries in this AC list (the two AC zero adjusts
            // and the DC zero adjust), so Value alone cannot single out one row; Text and
            // ScpiCommand differ.
            calOutputHigh.AcCalibrationReportCoefficients.Add(new SQCalibrationReportItem<SQCalibrationReportCoefficents>() { Text = "AC Zero Adjust", Value = SQCalibrationReportCoefficents.OffsetAdjust, ScpiCommand = "cal:volt:lran:zero?" });
            // Differs from the entry above only in the range token of the query string, lran here
            // against hran there.
            calOutputHigh.AcCalibrationReportCoefficients.Add(new SQCalibrationReportItem<SQCalibrationReportCoefficents>() { Text = "AC Zero Adjust (High Range)", Value = SQCalibrationReportCoefficents.OffsetAdjust, ScpiCommand = "cal:volt:hran:zero?" });
            calOutputHigh.AcCalibrationReportCoefficients.Add(new SQCalibrationReportItem<SQCalibrationReportCoefficents>() { Text = "Output Cal Factor", Value = SQCalibrationReportCoefficents.LinearityAdjust, ScpiCommand = "cal:volt:fsc?" });
            // A DC-labelled row kept in the AC list; the eload output group below appends the same
            // kind of row to its AC list under an "ac dc common command" note.
            calOutputHigh.AcCalibrationReportCoefficients.Add(new SQCalibrationReportItem<SQCalibrationReportCoefficents>() { Text = "DC Zero Adjust", Value = SQCalibrationReportCoefficents.OffsetAdjust, ScpiCommand = "CAL:VOLT:AC:LRAN:OFF?" });
            calOutputHigh.AcCalibrationReportCoefficients.Add(new SQCalibrationReportItem<SQCalibrationReportCoefficents>() { Text = "VMON Output Cal Factor (High Range)", Value = SQCalibrationReportCoefficents.VMONOutputCalFactorSetup, ScpiCommand = "cal:mon:volt:fsc?" });
            calOutputHigh.AcCalibrationReportCoefficients.Add(new SQCalibrationReportItem<SQCalibrationReportCoefficents>() { Text = "IMON Offset Adjust (High Range)", Value = SQCalibrationReportCoefficents.IMONOffset, ScpiCommand = "cal:mon:curr:zero?" });
            calOutputHigh.AcCalibrationReportCoefficients.Add(new SQCalibrationReportItem<SQCalibrationReportCoefficents>() { Text = "IMON Output Cal Factor (High Range)", Value = SQCalibrationReportCoefficents.IMONOutputCalFactorSetup, ScpiCommand ="cal:mon:curr:fsc?" });

            // The DC list reuses the AC labels DC Zero Adjust and Output Cal Factor but pairs them
            // with dc query strings, so a label does not identify the query without knowing which
            // list it sits in.
            calOutputHigh.DcCalibrationReportCoefficients.Add(new SQCalibrationReportItem<SQCalibrationReportCoefficents>() { Text = "DC Zero Adjust", Value = SQCalibrationReportCoefficents.OffsetAdjust, ScpiCommand = "cal:volt:dc:zero?" });
            calOutputHigh.DcCalibrationReportCoefficients.Add(new SQCalibrationReportItem<SQCalibrationReportCoefficents>() { Text = "Output Cal Factor", Value = SQCalibrationReportCoefficents.LinearityAdjust, ScpiCommand = "cal:volt:dc?" });
            calOutputHigh.DcCalibrationReportCoefficients.Add(new SQCalibrationReportItem<SQCalibrationReportCoefficents>() { Text = "VMON Offset Adjust (High Range)", Value = SQCalibrationReportCoefficents.VMONOffset, ScpiCommand = "cal:mon:volt:zero?" });
            calOutputHigh.DcCalibrationReportCoefficients.Add(new SQCalibrationReportItem<SQCalibrationReportCoefficents>() { Text = "VMON Output Cal Factor (High Range)", Value = SQCalibrationReportCoefficents.VMONOutputCalFactorSetup, ScpiCommand = "cal:mon:volt:fsc?" });
            calOutputHigh.DcCalibrationReportCoefficients.Add(new SQCalibrationReportItem<SQCalibrationReportCoefficents>() { Text = "IMON Offset Adjust (High Range)", Value = SQCalibrationReportCoefficents.IMONOffset, ScpiCommand = "cal:mon:curr:zero?" });
            calOutputHigh.DcCalibrationReportCoefficients.Add(new SQCalibrationReportItem<SQCalibrationReportCoefficents>() { Text = "IMON Output Cal Factor (High Range)", Value = SQCalibrationReportCoefficents.IMONOutputCalFactorSetup, ScpiCommand = "cal:mon:curr:fsc?" });

            // The only item in OutputCalibrationHighRange.
            OutputCalibrationHighRange.Add(calOutputHigh);

            //ac coefficeints
            SQCalibrationReportItem calVoltageMeasurmentHigh = new SQCalibrationReportItem() { CalibrationTitle = "Voltage Measurement", Type = SQCalibrationReportTypeEnum.VoltageMeasurement };
            // Only the high-range voltage measurement group is built. Its AC list has one
            // linearity entry, while the DC list below splits linearity into positive and negative
            // entries plus an offset.
            calVoltageMeasurmentHigh.AcCalibrationReportCoefficients.Add(new SQCalibrationReportItem<SQCalibrationReportCoefficents>() { Text = "Linearity Adjust", Value = SQCalibrationReportCoefficents.LinearityAdjust, ScpiCommand = "cal:meas:volt?" });
            calVoltageMeasurmentHigh.AcCalibrationReportCoefficients.Add(new SQCalibrationReportItem<SQCalibrationReportCoefficents>() { Text = "ADC Voltage Offset", Value = SQCalibrationReportCoefficents.OffsetAdjust, ScpiCommand = "CAL:ADC:VOLT:AC:HROF?" });

            //dc coefficeints
            calVoltageMeasurmentHigh.DcCalibrationReportCoefficients.Add(new SQCalibrationReportItem<SQCalibrationReportCoefficents>() { Text = "Linearity Adjust Positive", Value = SQCalibrationReportCoefficents.LinearityAdjustPositive, ScpiCommand = "cal:meas:volt:dc?" });
            // The positive and negative queries differ only by the trailing Neg token.
            calVoltageMeasurmentHigh.DcCalibrationReportCoefficients.Add(new SQCalibrationReportItem<SQCalibrationReportCoefficents>() { Text = "Linearity Adjust Negative", Value = SQCalibrationReportCoefficents.LinearityAdjustNegative, ScpiCommand = "cal:meas:volt:dc:Neg?" });
            calVoltageMeasurmentHigh.DcCalibrationReportCoefficients.Add(new SQCalibrationReportItem<SQCalibrationReportCoefficents>() { Text = "ADC Voltage Offset", Value = SQCalibrationReportCoefficents.OffsetAdjust, ScpiCommand = "CAL:ADC:VOLT:DC:HROF?" });

            // The only item in VoltageMeasurementCalibrationHighRange.
            VoltageMeasurementCalibrationHighRange.Add(calVoltageMeasurmentHigh);

            // Low-range current measurement group: two AC and three DC entries. Its DC linearity
            // labels name both low and high range, so one query covers both ranges.
            SQCalibrationReportItem calCurrentMeasurement = new SQCalibrationReportItem() { CalibrationTitle = "Current Measurement", Type = SQCalibrationReportTypeEnum.CurrentMeasurement};
            // The label names twelve values in four groups of frequency, low and high, yet
            // CoEfficientValue and each per-phase property on the entry are single strings.
            calCurrentMeasurement.AcCalibrationReportCoefficients.Add(new SQCalibrationReportItem<SQCalibrationReportCoefficents>() { Text = "Linearity Adjust(Freq1,Low1,High1,Freq2,Low2,High2,,Freq3,Low3,High3,Freq4,Low4,High4)", Value = SQCalibrationReportCoefficents.LinearityAdjust, ScpiCommand = "cal:meas:curr?all" });
            calCurrentMeasurement.AcCalibrationReportCoefficients.Add(new SQCalibrationReportItem<SQCalibrationReportCoefficents>() { Text = "AC Offset Adjust(Low Range)", Value = SQCalibrationReportCoefficents.OffsetAdjust, ScpiCommand = "cal:meas:curr:Lrof?" });

            calCurrentMeasurement.DcCalibrationReportCoefficients.Add(new SQCalibrationReportItem<SQCalibrationReportCoefficents>() { Text = "Linearity Adjust Positive(Low Range, High Range)", Value = SQCalibrationReportCoefficents.LinearityAdjustPositive, ScpiCommand = "cal:meas:curr:dc?" });
            calCurrentMeasurement.DcCalibrationReportCoefficients.Add(new SQCalibrationReportItem<SQCalibrationReportCoefficents>() { Text = "Linearity Adjust Negative(Low Range, High Range)", Value = SQCalibrationReportCoefficents.LinearityAdjustNegative, ScpiCommand = "cal:meas:curr:dc:neg?" });
            calCurrentMeasurement.DcCalibrationReportCoefficients.Add(new SQCalibrationReportItem<SQCalibrationReportCoefficents>() { Text = "DC Offset Adjust(Low Range)", Value = SQCalibrationReportCoefficents.OffsetAdjust, ScpiCommand = "cal:meas:curr:dc:Lrof?" });

            // Goes into the low-range collection; the high-range current offsets are built as a
            // separate group below.
            CurrentMeasurementCalibrationLowRange.Add(calCurrentMeasurement);


            // High-range current group holds only offset entries: two AC and two DC, each pairing
            // a measurement offset with an ADC offset query.
            SQCalibrationReportItem calCurrentMeasurementHighRange = new SQCalibrationReportItem() { CalibrationTitle = "Current Measurement", Type = SQCalibrationReportTypeEnum.CurrentMeasurement };
            calCurrentMeasurementHighRange.AcCalibrationReportCoefficients.Add(new SQCalibrationReportItem<SQCalibrationReportCoefficents>() { Text = "AC Offset Adjust(High Range)", Value = SQCalibrationReportCoefficents.OffsetAdjust, ScpiCommand = "cal:meas:curr:hrof?" });
            // The AC and DC ADC offset entries share one label and differ only in the AC or DC
            // token of the query.
            calCurrentMeasurementHighRange.AcCalibrationReportCoefficients.Add(new SQCalibrationReportItem<SQCalibrationReportCoefficents>() { Text = "ADC Voltage Offset (High Range)", Value = SQCalibrationReportCoefficents.OffsetAdjust, ScpiCommand = "CAL:ADC:CURR:AC:HROF?" });

            calCurrentMeasurementHighRange.DcCalibrationReportCoefficients.Add(new SQCalibrationReportItem<SQCalibrationReportCoefficents>() { Text = "DC Offset Adjust (High Range)", Value = SQCalibrationReportCoefficents.OffsetAdjust, ScpiCommand = "cal:meas:curr:dc:hrof?" });
            calCurrentMeasurementHighRange.DcCalibrationReportCoefficients.Add(new SQCalibrationReportItem<SQCalibrationReportCoefficents>() { Text = "ADC Voltage Offset (High Range)", Value = SQCalibrationReportCoefficents.OffsetAdjust, ScpiCommand = "CAL:ADC:CURR:DC:HROF?" });
            // The only item in CurrentMeasurementCalibrationHighRange.
            CurrentMeasurementCalibrationHighRange.Add(calCurrentMeasurementHighRange);

            // Phase group: AC entries only. Its DC list stays empty, so a view bound to
            // DcCalibrationReportCoefficients shows no rows for it.
            SQCalibrationReportItem calPhaseHighRange = new SQCalibrationReportItem() { CalibrationTitle = "Phase Calibration", Type = SQCalibrationReportTypeEnum.Phase};
            // The three phase entries share the base query cal:phase? and differ only in what
            // follows the question mark: nothing, sense or ext.
            calPhaseHighRange.AcCalibrationReportCoefficients.Add(new SQCalibrationReportItem<SQCalibrationReportCoefficents>() { Text = "Output(Freq1,Low1,High1,Freq2,Low2,High2,,Freq3,Low3,High3,Freq4,Low4,High4)", Value = SQCalibrationReportCoefficents.Output, ScpiCommand = "cal:phase?" });
            calPhaseHighRange.AcCalibrationReportCoefficients.Add(new SQCalibrationReportItem<SQCalibrationReportCoefficents>() { Text = "External(Freq1,Low1,High1,Freq2,Low2,High2,,Freq3,Low3,High3,Freq4,Low4,High4)", Value = SQCalibrationReportCoefficents.PhaseExternal, ScpiCommand = "cal:phase? sense" });
            calPhaseHighRange.AcCalibrationReportCoefficients.Add(new SQCalibrationReportItem<SQCalibrationReportCoefficents>() { Text = "Auxiliary(Freq1,Low1,High1,Freq2,Low2,High2,,Freq3,Low3,High3,Freq4,Low4,High4)", Value = SQCalibrationReportCoefficents.PhaseAux, ScpiCommand = "cal:phase? ext" });

            // Added to PhaseCalibrationLowRange, the only non-eload phase collection, whatever the
            // variable name says.
            PhaseCalibrationLowRange.Add(calPhaseHighRange);

            //ext rpv
            SQCalibrationReportItem calRPVRange = new SQCalibrationReportItem() { CalibrationTitle = "RPV", Type = SQCalibrationReportTypeEnum.RPV};
            // RPV group: the AC and DC lists hold the same three labels, kinds and query strings,
            // and the external signal group below reuses these three queries.
            calRPVRange.AcCalibrationReportCoefficients.Add(new SQCalibrationReportItem<SQCalibrationReportCoefficents>() { Text = "ADC offset adjust", Value = SQCalibrationReportCoefficents.ADCOffsetAdjust, ScpiCommand = "cal:meas:ext:offs:dc?" });
            calRPVRange.AcCalibrationReportCoefficients.Add(new SQCalibrationReportItem<SQCalibrationReportCoefficents>() { Text = "Full Scale Output", Value = SQCalibrationReportCoefficents.FullScaleOutput, ScpiCommand = "cal:sour:ext:fsc?" });
            calRPVRange.AcCalibrationReportCoefficients.Add(new SQCalibrationReportItem<SQCalibrationReportCoefficents>() { Text = "Full Scale ADC Measurement", Value = SQCalibrationReportCoefficents.FullScaleADCMeasurement, ScpiCommand = "cal:meas:ext:fsc?" });

            // The DC rows are separate objects from the AC rows, so a value written into one
            // list's entry does not appear in the other.
            calRPVRange.DcCalibrationReportCoefficients.Add(new SQCalibrationReportItem<SQCalibrationReportCoefficents>() { Text = "ADC offset adjust", Value = SQCalibrationReportCoefficents.ADCOffsetAdjust, ScpiCommand = "cal:meas:ext:offs:dc?" });
            calRPVRange.DcCalibrationReportCoefficients.Add(new SQCalibrationReportItem<SQCalibrationReportCoefficents>() { Text = "Full Scale Output", Value = SQCalibrationReportCoefficents.FullScaleOutput, ScpiCommand = "cal:sour:ext:fsc?" });
            calRPVRange.DcCalibrationReportCoefficients.Add(new SQCalibrationReportItem<SQCalibrationReportCoefficents>() { Text = "Full Scale ADC Measurement", Value = SQCalibrationReportCoefficents.FullScaleADCMeasurement, ScpiCommand = "cal:meas:ext:fsc?" });
            // Only RPVCalibrationHighRange gets an RPV group; RPVCalibrationLowRange stays empty.
            RPVCalibrationHighRange.Add(calRPVRange);

            //ext signal
            SQCalibrationReportItem calextrange = new SQCalibrationReportItem() { CalibrationTitle = "External Signal Gain", Type = SQCalibrationReportTypeEnum.Ext};
            // Same three AC queries as the RPV group, but this group gets no DC entries.
            calextrange.AcCalibrationReportCoefficients.Add(new SQCalibrationReportItem<SQCalibrationReportCoefficents>() { Text = "ADC offset adjust", Value = SQCalibrationReportCoefficents.ADCOffsetAdjust, ScpiCommand = "cal:meas:ext:offs:dc?" });
            calextrange.AcCalibrationReportCoefficients.Add(new SQCalibrationReportItem<SQCalibrationReportCoefficents>() { Text = "Full Scale Output", Value = SQCalibrationReportCoefficents.FullScaleOutput, ScpiCommand = "cal:sour:ext:fsc?" });
            calextrange.AcCalibrationReportCoefficients.Add(new SQCalibrationReportItem<SQCalibrationReportCoefficents>() { Text = "Full Scale ADC Measurement", Value = SQCalibrationReportCoefficents.FullScaleADCMeasurement, ScpiCommand = "cal:meas:ext:fsc?" });
            // Only ExternalSignalCalibrationHighRange is filled; ExternalSignalCalibrationLowRange
            // stays empty.
            ExternalSignalCalibrationHighRange.Add(calextrange);

            //Eload Output

            SQCalibrationReportItem calEloadACOutputLowRange = new SQCalibrationReportItem() { CalibrationTitle = "Output", Type =SQCalibrationReportTypeEnum.Output };
            // Eload output group follows the output high-range shape with curr in place of volt in
            // the queries: a zero adjust and a cal factor in each of the AC and DC lists.
            calEloadACOutputLowRange.AcCalibrationReportCoefficients.Add(new SQCalibrationReportItem<SQCalibrationReportCoefficents>() { Text = "AC Zero Adjust", Value = SQCalibrationReportCoefficents.OffsetAdjust, ScpiCommand = "cal:curr:lran:zero?" });
            calEloadACOutputLowRange.AcCalibrationReportCoefficients.Add(new SQCalibrationReportItem<SQCalibrationReportCoefficents>() { Text = "Output Cal Factor", Value = SQCalibrationReportCoefficents.LinearityAdjust, ScpiCommand = "cal:curr:fsc?" });

            calEloadACOutputLowRange.DcCalibrationReportCoefficients.Add(new SQCalibrationReportItem<SQCalibrationReportCoefficents>() { Text = "DC Zero Adjust", Value = SQCalibrationReportCoefficents.OffsetAdjust, ScpiCommand = "cal:curr:dc:zero?" });
            // This DC row shares its label with the AC cal factor row above; only the dc token in
            // the query sets them apart.
            calEloadACOutputLowRange.DcCalibrationReportCoefficients.Add(new SQCalibrationReportItem<SQCalibrationReportCoefficents>() { Text = "Output Cal Factor", Value = SQCalibrationReportCoefficents.LinearityAdjust, ScpiCommand = "cal:curr:dc?" });

            // Added before its last AC entry. The collection holds a reference to this same object
            // and the AC list is an ObservableCollection, so the entry appended just below still
            // shows through EloadOutputCalibrationLowRange, making three AC rows.
            EloadOutputCalibrationLowRange.Add(calEloadACOutputLowRange);

            // ac dc common command
            calEloadACOutputLowRange.AcCalibrationReportCoefficients.Add(new SQCalibrationReportItem<SQCalibrationReportCoefficents>() { Text = "DC Zero Adjust", Value = SQCalibrationReportCoefficents.OffsetAdjust, ScpiCommand = "CAL:CURR:AC:LRAN:OFF?" });


            //Eload Phase

            SQCalibrationReportItem calEloadPhaseHighRange = new SQCalibrationReportItem() { CalibrationTitle = "Phase Calibration", Type = SQCalibrationReportTypeEnum.Phase};
            // Eload phase group carries only the output phase query, without the sense and ext
            // variants of the phase group above.
            calEloadPhaseHighRange.AcCalibrationReportCoefficients.Add(new SQCalibrationReportItem<SQCalibrationReportCoefficents>() { Text = "Output(Freq1,Low1,High1,Freq2,Low2,High2,,Freq3,Low3,High3,Freq4,Low4,High4)", Value = SQCalibrationReportCoefficents.Output, ScpiCommand = "cal:phase?" });

            // The only item in EloadPhaseCalibrationLowRange.
            EloadPhaseCalibrationLowRange.Add(calEloadPhaseHighRange);

            //Eload RPV

            SQCalibrationReportItem calEloadrpvhighrange = new SQCalibrationReportItem() { CalibrationTitle = "RPV", Type = SQCalibrationReportTypeEnum.RPV };
            // Eload RPV group: the same three labels and queries as the RPV group, built again as
            // separate objects for the AC and DC lists.
            calEloadrpvhighrange.AcCalibrationReportCoefficients.Add(new SQCalibrationReportItem<SQCalibrationReportCoefficents>() { Text = "ADC offset adjust", Value = SQCalibrationReportCoefficents.ADCOffsetAdjust, ScpiCommand = "cal:meas:ext:offs:dc?" });
            calEloadrpvhighrange.AcCalibrationReportCoefficients.Add(new SQCalibrationReportItem<SQCalibrationReportCoefficents>() { Text = "Full Scale Output", Value = SQCalibrationReportCoefficents.FullScaleOutput, ScpiCommand = "cal:sour:ext:fsc?" });
            calEloadrpvhighrange.AcCalibrationReportCoefficients.Add(new SQCalibrationReportItem<SQCalibrationReportCoefficents>() { Text = "Full Scale ADC Measurement", Value = SQCalibrationReportCoefficents.FullScaleADCMeasurement, ScpiCommand = "cal:meas:ext:fsc?" });
            calEloadrpvhighrange.DcCalibrationReportCoefficients.Add(new SQCalibrationReportItem<SQCalibrationReportCoefficents>() { Text = "ADC offset adjust", Value = SQCalibrationReportCoefficents.ADCOffsetAdjust, ScpiCommand = "cal:meas:ext:offs:dc?" });
            calEloadrpvhighrange.DcCalibrationReportCoefficients.Add(new SQCalibrationReportItem<SQCalibrationReportCoefficents>() { Text = "Full Scale Output", Value = SQCalibrationReportCoefficents.FullScaleOutput, ScpiCommand = "cal:sour:ext:fsc?" });
            calEloadrpvhighrange.DcCalibrationReportCoefficients.Add(new SQCalibrationReportItem<SQCalibrationReportCoefficents>() { Text = "Full Scale ADC Measurement", Value = SQCalibrationReportCoefficents.FullScaleADCMeasurement, ScpiCommand = "cal:meas:ext:fsc?" });

            // The only item in EloadRPVCalibrationHighRange; it is the last collection filled.
            EloadRPVCalibrationHighRange.Add(calEloadrpvhighrange);
        }

        /// <summary>
        ///Gets or sets the VoltageMeasurementCalibrationLowRanges Collection
        /// </summary>
        public ObservableCollection<SQCalibrationReportItem> VoltageMeasurementCalibrationLowRange
        {
            // Auto-property with no change notification, so assigning a new collection after the
            // view has bound is not seen by the binding, while adding to or clearing the existing
            // collection is, because ObservableCollection raises its own change events. The same
            // holds for every collection property below. The constructor adds nothing to this
            // collection.
            get; set;
        }

        /// <summary>
        ///Gets or sets the VoltageMeasurementCalibrationHighRanges Collection
        /// </summary>
        public ObservableCollection<SQCalibrationReportItem> VoltageMeasurementCalibrationHighRange
        {
            // Holds the single high-range voltage measurement group.
            get; set;
        }

        /// <summary>
        ///Gets or sets the CurrentMeasurementCalibrationLowRanges Collection
        /// </summary>
        public ObservableCollection<SQCalibrationReportItem> CurrentMeasurementCalibrationLowRange
        {
            // Holds one group with the current linearity queries and the low-range offset queries.
            get; set;
        }

        /// <summary>
        ///Gets or sets the CurrentMeasurementCalibrationHighRanges Collection
        /// </summary>
        public ObservableCollection<SQCalibrationReportItem> CurrentMeasurementCalibrationHighRange
        {
            // Holds one group with only the high-range current offset queries.
            get; set;
        }

        /// <summary>
        ///Gets or sets the OutputCalibrationLowRanges Collection
        /// </summary>
        public ObservableCollection<SQCalibrationReportItem> OutputCalibrationLowRange
        {
            // Holds one group with the monitor offset and cal factor queries for the low range.
            get; set;
        }

        /// <summary>
        ///Gets or sets the OutputCalibrationHighRanges Collection
        /// </summary>
        public ObservableCollection<SQCalibrationReportItem> OutputCalibrationHighRange
        {
            // Holds one group with the output zero adjust, cal factor and monitor queries for the
            // high range.
            get; set;
        }

        /// <summary>
        ///Gets or sets the RPVCalibrationLowRanges Collection
        /// </summary>
        public ObservableCollection<SQCalibrationReportItem> RPVCalibrationLowRange
        {
            // The constructor adds nothing to this collection.
            get; set;
        }


        /// <summary>
        ///Gets or sets the RPVCalibrationHighRanges Collection
        /// </summary>
        public ObservableCollection<SQCalibrationReportItem> RPVCalibrationHighRange
        {
            // Holds one RPV group whose AC and DC lists carry identical queries.
            get; set;
        }

        /// <summary>
        ///Gets or sets the ExternalSignalCalibrationLowRanges Collection
        /// </summary>
        public ObservableCollection<SQCalibrationReportItem> ExternalSignalCalibrationLowRange
        {
            // The constructor adds nothing to this collection.
            get; set;
        }


        /// <summary>
        ///Gets or sets the ExternalSignalCalibrationHighRanges Collection
        /// </summary>
        public ObservableCollection<SQCalibrationReportItem> ExternalSignalCalibrationHighRange
        {
            // Holds one group with AC entries only.
            get; set;
        }

        /// <summary>
        ///Gets or sets the PhaseCalibrationLowRange Collection
        /// </summary>
        public ObservableCollection<SQCalibrationReportItem> PhaseCalibrationLowRange
        {
            // Holds the phase group with its three AC phase queries and an empty DC list.
            get; set;
        }

        public ObservableCollection<SQCalibrationReportItem> EloadOutputCalibrationLowRange
        {
            // Holds the eload output group, including the AC row appended after the group was
            // added.
            get; set;
        }


        /// <summary>
        ///Gets or sets the EloadRPVCalibrationHighRange Collection
        /// </summary>
        public ObservableCollection<SQCalibrationReportItem> EloadRPVCalibrationHighRange
        {
            // Holds one eload RPV group with matching AC and DC rows.
            get; set;
        }

        /// <summary>
        ///Gets or sets the EloadPhaseCalibrationLowRange Collection
        /// </summary>
        public ObservableCollection<SQCalibrationReportItem> EloadPhaseCalibrationLowRange
        {
            // Holds the eload phase group with its single AC output phase query.
            get; set;
        }

        public DataTemplate UIItemTemplate
        {
            get { return _uiItemTemplate; }
            set
            {
                _uiItemTemplate = value;
                // Raises on every assignment, even when the new template equals the current one,
                // so bound views refresh each time the setter runs.
                this.RaisePropertyChanged("UIItemTemplate");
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
                // Raises unconditionally, as the UIItemTemplate setter does.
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
                // The string passed must match the property name exactly, or bindings to
                // MessageText never refresh.
                this.RaisePropertyChanged("MessageText");
            }
        }
        public string CalibrationInput
        {
            get
            {
                return _calibrationInputString;
            }
            set
            {
                _calibrationInputString = value;
                // Notifies under the property name CalibrationInput, not the backing field's name,
                // because that is the name a binding listens for.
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
                // Raises on every set, including when the message is unchanged.
                this.RaisePropertyChanged("ValidationMessage");
            }
        }


        #region Commands

        /// <summary>
        /// Command slots are plain auto-properties with no change notification, so a command
        /// assigned after the view binds is not picked up through the property.
        /// </summary>
        public ICommand ValidatePasswordCommand { get; set; }

        public ICommand RefreshCommand { get; set; }

        public ICommand SaveToFileCommand { get; set; }
        #endregion Commands

    }
}
