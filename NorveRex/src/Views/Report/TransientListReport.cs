namespace NorveRex.Views.Report
{
    /// <summary>
    /// Transient list report for all three phases: the steps of the list with the voltage, current and
    /// function of each. Its data source is one TransientListReportSource, or one
    /// TransientListControllerReportSource.
    /// </summary>
    public class TransientListReport : Telerik.Reporting.Report
    {
        /// <summary>
        /// Builds the layout for a TransientListReportSource.
        /// </summary>
        public TransientListReport()
            : this("TransientListCollection")
        {
        }

        /// <summary>
        /// Builds the layout with the rows taken from the named collection field of the data
        /// source, "DirectTransientListCollection" for the Direct Transient Controller's report.
        /// </summary>
        internal TransientListReport(string listField)
        {
            Telerik.Reporting.DetailSection detail = ReportLayout.Create(this, "TransientListReport", "Transient List Report");
            ReportLayout.AddTable(
                detail,
                "transientTable",
                0,
                listField,
                "Type", "TransientType",
                "Dwell Time", "DwellTime",
                "Frequency", "Frequency",
                "Voltage A", "VoltageA",
                "Voltage B", "VoltageB",
                "Voltage C", "VoltageC",
                "Current A", "CurrentA",
                "Current B", "CurrentB",
                "Current C", "CurrentC",
                "Function A", "FunctionA",
                "Function B", "FunctionB",
                "Function C", "FunctionC");
        }
    }
}
