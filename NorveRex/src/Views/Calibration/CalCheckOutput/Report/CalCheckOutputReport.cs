namespace NorveRex.Views.Calibration.CalCheckOutput.Report
{
    /// <summary>
    /// Source output check report of one phase: the source and each programmed voltage with the
    /// measured voltage, its deviation, current and power. Its data source is one
    /// CalChkOutputReportSource.
    /// </summary>
    public class CalCheckOutputReport : Telerik.Reporting.Report
    {
        /// <summary>
        /// Builds the layout.
        /// </summary>
        public CalCheckOutputReport()
        {
            Telerik.Reporting.DetailSection detail = global::NorveRex.Views.Report.ReportLayout.Create(this, "CalCheckOutputReport", "Source Output Check Report");
            double top = global::NorveRex.Views.Report.ReportLayout.AddFields(
                detail,
                0,
                "Model :", "=Fields.Model",
                "Serial No :", "=Fields.SerialNo",
                "Voltage Mode :", "=Fields.VoltMode",
                "Voltage Range :", "=Fields.VoltageRange",
                "Output Frequency :", "=Fields.OutputFreq",
                "Phase :", "=Fields.Phase");
            global::NorveRex.Views.Report.ReportLayout.AddTable(
                detail,
                "readingTable",
                top,
                "CalibrationReadingReportCollection",
                "Programmed (V)", "VoltProgrammed",
                "Measured (V)", "VoltMeasured",
                "Delta (V)", "Delta",
                "% FS", "PercentFS",
                "Current (A)", "CurrentRMS",
                "Power (W)", "Power");
        }
    }
}
