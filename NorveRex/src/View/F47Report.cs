/*
 * Lays out the SEMI F47 report as a fixed sequence: header fields, a Test Conditions block, then
 * the Test Data table and the observations. Each AddField pairs a printed label with the name of
 * an F47ReportModel property, so the second argument must match that property exactly. The order
 * of the calls is the printed order.
 */
using NorveRex.Views.TestStandards.Core;

namespace NorveRex.View
{
    /// <summary>
    /// SEMI F47 voltage sag immunity report; its data source is one F47ReportModel.
    /// </summary>
    public class F47Report : TestStandardReportBase
    {
        public F47Report()
            : base("F47Report", "SEMI F47 Voltage Sag Immunity Test Report")
        {
            AddField("Report Print Date", "ReportPrintedDate");
            AddField("Program Version", "Version");
            AddField("Test Standard Edition", "TestStdEdition");
            AddField("Test Type", "SelectedTestType");
            AddField("Test File", "SelectedTestFile");
            AddField("Method", "SelectedPhase");
            AddField("Nominal Voltage", "NominalVolt");
            AddField("Nominal Frequency", "NominalFreq");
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
            AddHeading("Test Data");
            // Each column string gives the header before the | and the row field after it.
            // TestDataCollections411 holds the TestDataF47 rows, including each row's phase.
            AddTable("TestDataCollections411", "% Unom|=Fields.DipToUnom", "Cycles / Fall (s)|=Fields.Cycle", "Start Phase / Hold (s)|=Fields.StartPhase", "Gap / Rise (s)|=Fields.Gap", "Repeat|=Fields.Repeat", "Delay (s)|=Fields.Delay", "Phase|=Fields.SelectedPhaseforReport");
            AddField("Observations", "Observations");
        }
    }
}
