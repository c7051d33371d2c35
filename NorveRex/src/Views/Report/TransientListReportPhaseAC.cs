namespace NorveRex.Views.Report
{
    /// <summary>
    /// Transient list report for phases A and C: the steps of the list with the voltage, current and
    /// function of those phases. Its data source is one TransientListReportSource.
    /// </summary>
    public class TransientListReportPhaseAC : Telerik.Reporting.Report
    {
        /// <summary>
        /// Builds the layout.
        /// </summary>
        public TransientListReportPhaseAC()
        {
            Telerik.Reporting.DetailSection detail = ReportLayout.Create(this, "TransientListReportPhaseAC", "Transient List Report - Phase AC");
            ReportLayout.AddTable(
                detail,
                "transientTable",
                0,
                "TransientListCollection",
                "Type", "TransientType",
                "Dwell Time", "DwellTime",
                "Frequency", "Frequency",
                "Voltage A", "VoltageA",
                "Voltage C", "VoltageC",
                "Current A", "CurrentA",
                "Current C", "CurrentC",
                "Function A", "FunctionA",
                "Function C", "FunctionC");
        }
    }
}
