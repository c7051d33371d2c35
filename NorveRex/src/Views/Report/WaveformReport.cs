namespace NorveRex.Views.Report
{
    /// <summary>
    /// Waveform report: the title and subtitle of the acquisition and the picture of each graph.
    /// Its data source is one WaveformReportData.
    /// </summary>
    public class WaveformReport : Telerik.Reporting.Report
    {
        /// <summary>
        /// Builds the layout.
        /// </summary>
        public WaveformReport()
        {
            Telerik.Reporting.DetailSection detail = ReportLayout.Create(this, "WaveformReport", "Waveform Report");
            double top = ReportLayout.AddFields(detail, 0, "Title :", "=Fields.Title", "Details :", "=Fields.SubTitle");
            ReportLayout.AddGraphTable(detail, "graphTable", top, "WaveformGraph");
        }
    }
}
