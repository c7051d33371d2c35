/*
 * Lays out the ABD0100.1.8 switching transients report: the base class is given the report's name
 * and title, and the constructor then adds labelled fields, section headings and two tables. Each
 * field and column names the data-source member whose value it shows.
 */
using NorveRex.Views.TestStandards.Core;

namespace NorveRex.Views.TestStandards.AirbusABD010018.Switching_Transients.Report
{
    /// <summary>
    /// The ABD0100.1.8 switching transients test report; its data source is one
    /// ABD010018SwitchingTransientsReport (header fields, the permutation table and the chart images
    /// of the permutations).
    /// </summary>
    public class ABDSwitchingTransientReport : TestStandardReportBase
    {
        /// <summary>
        /// The base class receives the report's internal name first and its displayed title second.
        /// All content is added in this constructor, so each new instance describes the same
        /// layout.
        /// </summary>
        public ABDSwitchingTransientReport()
            : base("ABDSwitchingTransientReport", "Airbus ABD0100.1.8 Switching Transients Test Report")
        {
            // The first string is the label printed in the report and the second is the
            // data-source member it shows, so renaming a property of the data source needs the
            // matching string changed here.
            AddField("Report", "ReportName");
            AddField("Report Print Date", "ReportPrintedDate");
            AddField("Version", "Version");
            AddField("Source", "SourceInfo");
            AddField("Test Result", "TestResult");
            AddField("Start Time", "StartTime");
            AddField("End Time", "EndTime");
            AddField("Test Type", "SelectedTestType");
            AddField("Test Number", "SelectedTestTypeNumber");
            AddField("Nominal Voltage", "NominalVoltage");
            AddField("Nominal Frequency", "NominalFrequency");
            AddField("Phase", "SelectedPhase");
            // Headings split the field list into sections; the fields after this one describe the
            // test conditions.
            AddHeading("Test Conditions");
            AddField("Test Site", "TestSite");
            AddField("Test Operator", "TestOperator");
            AddField("EUT", "EUTDesc");
            AddField("Temperature", "Temperature");
            AddField("Humidity", "Humidity");
            AddField("Pressure", "Pressure");
            AddField("Comments", "UserComments");
            AddHeading("Permutations");
            // Each column spec is "label|expression"; the expression "=Fields.Rise" is a Telerik
            // Reporting expression that reads the Rise member of each row in
            // TestPermutationsTable.
            AddTable("TestPermutationsTable", "Row|=Fields.RowNumber", "Test Type|=Fields.Test1", "Rise (µs)|=Fields.Rise", "Duration (µs)|=Fields.Duration", "Fall (µs)|=Fields.Fall", "Transient (µs)|=Fields.Transient");
            AddHeading("Graphs");
            // The extra "|image" part of the second column marks GraphImage as a picture rather
            // than text, so each row of ReportGraphCollection prints a title beside its chart
            // image.
            AddTable("ReportGraphCollection", "Title|=Fields.Title", "Graph|=Fields.GraphImage|image");
        }
    }
}
