namespace NorveRex.Views.Report
{
    /// <summary>
    /// Transient list report for phase A: the steps of the list with the voltage, current and
    /// function of that phase. Its data source is one TransientListReportSource.
    /// </summary>
    public class TransientListReportPhaseA : Telerik.Reporting.Report
    {
        /// <summary>
        /// Builds the layout.
        /// </summary>
        public TransientListReportPhaseA()
        {
            Telerik.Reporting.DetailSection detail = ReportLayout.Create(this, "TransientListReportPhaseA", "Transient List Report - Phase A");
            ReportLayout.AddTable(
                detail,
                "transientTable",
                0,
                "TransientListCollection",
                "Type", "TransientType",
                "Dwell Time", "DwellTime",
                "Frequency", "Frequency",
                "Voltage A", "VoltageA",
                "Current A", "CurrentA",
                "Function A", "FunctionA");
        }
    }
}
