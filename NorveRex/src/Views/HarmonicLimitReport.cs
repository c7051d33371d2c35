namespace NorveRex.Views
{
    /// <summary>
    /// Harmonic limits report: per phase, each harmonic's frequency, measured value, limit, the
    /// reading as a percentage of the limit and the pass or fail result. Its data source is one
    /// HarmLmtReportModel.
    /// </summary>
    public class HarmonicLimitReport : Telerik.Reporting.Report
    {
        /// <summary>
        /// Builds the layout.
        /// </summary>
        public HarmonicLimitReport()
        {
            Telerik.Reporting.DetailSection detail = global::NorveRex.Views.Report.ReportLayout.Create(this, "HarmonicLimitReport", "Harmonic Limits Report");
            double top = 0;
            foreach (string phase in new[] { "A", "B", "C" })
            {
                top = global::NorveRex.Views.Report.ReportLayout.AddFields(detail, top, "Phase " + phase, string.Empty);
                top = global::NorveRex.Views.Report.ReportLayout.AddTable(
                    detail,
                    "harmonicsTable" + phase,
                    top,
                    "HarmonicsDataCollection" + phase,
                    "Frequency", "Frequency",
                    "Actual", "Actual",
                    "Limit", "Limit",
                    "% of Limit", "PerLimit",
                    "Result", "Compare");
            }
        }
    }
}
