using NorveRex.Views.TestStandards.DO160.Software.Report;

namespace NorveRex.Views.TestStandards.Boeing787.Software.Report
{
    /// <summary>
    /// Boeing 787 test report. The software test standards share one TestReportDataSource, so the
    /// report lays out the same tables as the DO160 report; the standard, revision and category it
    /// shows come from the data source.
    /// </summary>
    public class Boeing787TestReport : Do160TestReport
    {
        public Boeing787TestReport()
        {
            Name = "Boeing787TestReport";
        }
    }
}
