/*
 * Nested model for a calibration report. A CalReportItem holds a coefficient Type and a Title with
 * AC and DC mode items; each mode item holds low and high range items, and each range item wraps
 * one string-valued CalibrationReportItem row.
 */
using PowerSeries.Core.Mvvm;
using PowerSeries.Common.Enums;

namespace NorveRex.Views.Calibration
{
    public class CalReportItem : PropertyChangedBase
    {
        public ASTCalibrationReportCoefficents Type { get; set; }

        public string Title { get; set; }

        public CalReportVoltageModeItem AcModeItem { get; set; }

        public CalReportVoltageModeItem DcModeItem { get; set; }
    }




    public class CalReportVoltageModeItem
    {
        public CalReportVoltageModeItem()
        {

        }
        public VoltageMode VoltageMode { get; set; }

        public CalReportVoltRangeItem LowRangeItem { get; set; }

        public CalReportVoltRangeItem HighRangeItem { get; set; }
    }

    public class CalReportVoltRangeItem
    {
        /// <summary>
        /// Only this level creates its child, so mode items and range items start out null.
        /// </summary>
        public CalReportVoltRangeItem()
        {
            Item = new CalibrationReportItem<string>();
        }
        public VoltageRangeMode VoltageRangeMode { get; set; }

        public string Range { get; set; }

        public CalibrationReportItem<string> Item { get; set; }
    }
}
