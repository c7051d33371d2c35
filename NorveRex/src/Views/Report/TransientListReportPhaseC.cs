namespace NorveRex.Views.Report
{
    /// <summary>
    /// Transient list report for phase C: the steps of the list with the voltage, current and
    /// function of that phase. Its data source is one TransientListReportSource.
    /// </summary>
    public class TransientListReportPhaseC : Telerik.Reporting.Report
    {
        /// <summary>
        /// Builds the layout.
        /// </summary>
        public TransientListReportPhaseC()
        {
            Telerik.Reporting.DetailSection detail = ReportLayout.Create(this, "TransientListReportPhaseC", "Transient List Report - Phase C");
            ReportLayout.AddTable(
                detail,
                "transientTable",
                0,
                "TransientListCollection",
                "Type", "TransientType",
                "Dwell Time", "DwellTime",
                "Frequency", "Frequency",
                "Voltage C", "VoltageC",
                "Current C", "CurrentC",
                "Function C", "FunctionC");
        }
    }
}
