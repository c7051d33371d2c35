namespace NorveRex.Views.Report
{
    /// <summary>
    /// Transient list report for phases B and C: the steps of the list with the voltage, current and
    /// function of those phases. Its data source is one TransientListReportSource.
    /// </summary>
    public class TransientListReportPhaseBC : Telerik.Reporting.Report
    {
        /// <summary>
        /// Builds the layout.
        /// </summary>
        public TransientListReportPhaseBC()
        {
            Telerik.Reporting.DetailSection detail = ReportLayout.Create(this, "TransientListReportPhaseBC", "Transient List Report - Phase BC");
            ReportLayout.AddTable(
                detail,
                "transientTable",
                0,
                "TransientListCollection",
                "Type", "TransientType",
                "Dwell Time", "DwellTime",
                "Frequency", "Frequency",
                "Voltage B", "VoltageB",
                "Voltage C", "VoltageC",
                "Current B", "CurrentB",
                "Current C", "CurrentC",
                "Function B", "FunctionB",
                "Function C", "FunctionC");
        }
    }
}
