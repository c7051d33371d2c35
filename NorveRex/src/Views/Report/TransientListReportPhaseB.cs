namespace NorveRex.Views.Report
{
    /// <summary>
    /// Transient list report for phase B: the steps of the list with the voltage, current and
    /// function of that phase. Its data source is one TransientListReportSource.
    /// </summary>
    public class TransientListReportPhaseB : Telerik.Reporting.Report
    {
        /// <summary>
        /// Builds the layout.
        /// </summary>
        public TransientListReportPhaseB()
        {
            Telerik.Reporting.DetailSection detail = ReportLayout.Create(this, "TransientListReportPhaseB", "Transient List Report - Phase B");
            ReportLayout.AddTable(
                detail,
                "transientTable",
                0,
                "TransientListCollection",
                "Type", "TransientType",
                "Dwell Time", "DwellTime",
                "Frequency", "Frequency",
                "Voltage B", "VoltageB",
                "Current B", "CurrentB",
                "Function B", "FunctionB");
        }
    }
}
