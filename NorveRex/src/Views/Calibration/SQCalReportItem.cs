/*
 * Nests calibration report data in three levels: an entry with a coefficient kind and title holds
 * an AC and a DC voltage-mode item, each mode item holds a low and a high range item, and each
 * range item wraps a string-typed report item.
 */
using NorveRex.PresentationEntities;
using PowerSeries.Core.Mvvm;
using PowerSeries.Common.Enums;
using System;

namespace NorveRex.Views.Calibration
{
    public class SQCalReportItem : PropertyChangedBase
    {
        public SQCalibrationReportCoefficents Type { get; set; }
        public string Title { get; set; }
        public SQCalReportVoltageModeItem AcModeItem { get; set; }
        public SQCalReportVoltageModeItem DcModeItem { get; set; }

    }

    public class SQCalReportVoltageModeItem
    {
        public VoltageMode VoltageMode { get; set; }
        public SQCalReportVoltRangeItem LowRangeItem { get; set; }
        public SQCalReportVoltRangeItem HighRangeItem { get; set; }
    }

    public class SQCalReportVoltRangeItem
    {
        public SQCalReportVoltRangeItem()
        {
            // Created here, so Item is not null on a new range item; the other members start at
            // their defaults.
            Item = new SQCalibrationReportItem<string>();
        }
        public VoltageRangeMode VoltageRangeMode { get; set; }
        public string Range { get; set; }
        public SQCalibrationReportItem<string> Item { get; set; }
    }
}
