namespace NorveRex.Views.Report
{
    /// <summary>
    /// Transient list report for phases A and B: the steps of the list with the voltage, current and
    /// function of those phases. Its data source is one TransientListReportSource.
    /// </summary>
    public class TransientListReportPhaseAB : Telerik.Reporting.Report
    {
        /// <summary>
        /// Builds the layout.
        /// </summary>
        public TransientListReportPhaseAB()
        {
            Telerik.Reporting.DetailSection detail = ReportLayout.Create(this, "TransientListReportPhaseAB", "Transient List Report - Phase AB");
            ReportLayout.AddTable(
                detail,
                "transientTable",
                0,
                "TransientListCollection",
                "Type", "TransientType",
                "Dwell Time", "DwellTime",
                "Frequency", "Frequency",
                "Voltage A", "VoltageA",
                "Voltage B", "VoltageB",
                "Current A", "CurrentA",
                "Current B", "CurrentB",
                "Function A", "FunctionA",
                "Function B", "FunctionB");
        }
    }
}
