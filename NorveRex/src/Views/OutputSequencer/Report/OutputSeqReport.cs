/*
 * Lays out a Telerik report for one phase of an output sequencer run, with labelled header fields
 * above a table of steps. The constructor first creates the detail section. It then adds the
 * header fields and places the step table at the offset that AddFields returns, so the table sits
 * below the fields.
 */
namespace NorveRex.Views.OutputSequencer.Report
{
    /// <summary>
    /// Output sequencer report of one phase: the source, the test details and each step with its
    /// programmed values, limits and measured readings. Its data source is one
    /// OutputSequencerReportSource.
    /// </summary>
    public class OutputSeqReport : Telerik.Reporting.Report
    {
        /// <summary>
        /// Builds the layout.
        /// </summary>
        public OutputSeqReport()
        {
            // The detail section returned here is the container that both later calls add to.
            Telerik.Reporting.DetailSection detail = global::NorveRex.Views.Report.ReportLayout.Create(this, "OutputSeqReport", "Output Sequencer Report");
            // Fields start at offset 0 and are given as label and expression pairs. The returned
            // value positions the table, so fields must be added first.
            double top = global::NorveRex.Views.Report.ReportLayout.AddFields(
                detail,
                0,
                "Model :", "=Fields.Model",
                "Serial No :", "=Fields.SerialNo",
                "Voltage Mode :", "=Fields.VoltMode",
                "Voltage Range :", "=Fields.VoltageRange",
                "Output Frequency :", "=Fields.OutputFreq",
                "Phase :", "=Fields.Phase",
                "Tested By :", "=Fields.TestedBy",
                "EUT :", "=Fields.EUT",
                "Comment :", "=Fields.Comment");
            // Columns are header and member-name pairs read from OutputSequencerReportCollection.
            // Names are matched exactly as written, so renaming a data member means changing the
            // string here too.
            global::NorveRex.Views.Report.ReportLayout.AddTable(
                detail,
                "sequenceTable",
                top,
                "OutputSequencerReportCollection",
                "F(Hz)", "FrequencyProgrammed",
                "V", "VoltProgrammaed",
                "I Limit", "CurrentLimitProgrammed",
                "Dwell", "DwellTime",
                "F Meas", "FreqMeasured",
                "V Meas", "VoltMeasured",
                "I Meas", "CurrentMeasured",
                "Ipk Meas", "CurrentPeakMeasured",
                "P Meas", "PowerMeasured",
                "PF Meas", "PowerFactorMeasured",
                "Low Limit", "LowLimitStatus",
                "High Limit", "HighLimitStatus");
        }
    }
}
