using NorveRex.Views.TestStandards.Core;

namespace NorveRex.Views.IecTestStandards
{
    /// <summary>
    /// Report of an EN/IEC 61000-4-x test; its data source is the test's IEC4xxReportModel. The fields
    /// every report model holds come first, then the ones the test adds.
    /// </summary>
    public class IecTestReport : TestStandardReportBase
    {
        public IecTestReport(string name, string title)
            : base(name, title)
        {
            AddField("Report Print Date", "ReportPrintedDate");
            AddField("Program Version", "Version");
            AddField("Test File", "SelectedTestFile");
            AddField("Test Type", "SelectedTestType");
            AddField("Test Started", "TestTimeStarted");
            AddField("Test Completed", "TestTimeCompleted");
            AddField("Test Result", "TestResult");
            AddHeading("Test Conditions");
            AddField("Test Site", "TestSite");
            AddField("Tested By", "TestOperator");
            AddField("EUT", "EUT");
            AddField("Temperature", "Temprature");
            AddField("Humidity", "Humidity");
            AddField("Pressure", "Pressure");
            AddField("Comment", "Comments");
            AddField("Observations", "Observations");
        }

        /// <summary>
        /// A "label: value" line of a field the test's report model adds.
        /// </summary>
        public IecTestReport WithField(string label, string fieldName)
        {
            AddField(label, fieldName);
            return this;
        }

        /// <summary>
        /// A captioned table of a collection the test's report model adds (columns as in AddTable).
        /// </summary>
        public IecTestReport WithTable(string heading, string collectionFieldName, params string[] columns)
        {
            AddHeading(heading);
            AddTable(collectionFieldName, columns);
            return this;
        }
    }
}
