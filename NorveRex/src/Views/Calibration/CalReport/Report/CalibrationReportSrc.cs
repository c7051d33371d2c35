namespace NorveRex.Views.Calibration.CalReport.Report
{
    /// <summary>
    /// Calibration report: the coefficient text that CalReportViewController builds, printed as it
    /// stands. Its data source is one CalReportSource.
    /// </summary>
    public class CalibrationReportSrc : Telerik.Reporting.Report
    {
        /// <summary>
        /// Builds the layout.
        /// </summary>
        public CalibrationReportSrc()
        {
            Telerik.Reporting.DetailSection detail = global::NorveRex.Views.Report.ReportLayout.Create(this, "CalibrationReportSrc", "Calibration Report");
            global::NorveRex.Views.Report.ReportLayout.AddFields(detail, 0, string.Empty, "=Fields.CalReportData");
        }
    }
}
