/*
 * Builds the layout of the RTCA/DO160 firmware-mode report in the base report class, using
 * constructor calls only. Each AddField pairs a printed label with the name of the value shown
 * beside it. The headings and tables come in the same sequence as the calls below. The run's
 * header values come first, then the test conditions, then one table for each test group.
 */
using NorveRex.Views.TestStandards.Core;

namespace NorveRex.Views.TestStandards.DO160.Firmware.FirmwareModeD.Report
{
    /// <summary>
    /// Report of a DO160 firmware-mode run; its data source is one DO160FirmwareReport.
    /// </summary>
    public class DO160FirmwareModeReport : TestStandardReportBase
    {
        public DO160FirmwareModeReport()
            : base("DO160FirmwareModeReport", "RTCA/DO160 Immunity Test Report")
        {
            // The second argument of each AddField is the name the value is looked up by, and it
            // is passed exactly as written, including "Selectedphase".
            AddField("Report", "ReportName");
            AddField("Report Print Date", "ReportPrintedDate");
            AddField("Program Version", "Version");
            AddField("AC or DC Source information", "SourceInfo");
            AddField("Test Standard", "Standard");
            AddField("Nominal Voltage", "Voltage");
            AddField("Nominal Frequency", "Frequency");
            AddField("Group", "Group");
            AddField("Category", "Category");
            AddField("Phase", "Selectedphase");
            AddField("Test Started", "StartTime");
            AddField("Test Completed", "EndTime");
            AddField("Test Result", "TestResult");
            // Everything up to the next heading is printed under "Test Conditions".
            AddHeading("Test Conditions");
            AddField("Test Site", "TestSite");
            AddField("Tested By", "TestOperator");
            AddField("EUT", "EUTDesc");
            AddField("Ambient Temp", "Temp");
            AddField("Humidity", "Humidity");
            AddField("Pressure", "Pressure");
            AddField("Comment", "UserComments");
            AddHeading("Normal Tests");
            // Each table names a collection of the data source, followed by its columns as
            // "header|=expression" pairs: the test name and whether it was selected.
            AddTable("NormalCollection", "Test|=Fields.Name", "Selected|=Fields.IsChecked");
            AddHeading("Emergency Tests");
            AddTable("EmergencyCollection", "Test|=Fields.Name", "Selected|=Fields.IsChecked");
            AddHeading("Abnormal Tests");
            AddTable("AbnormalCollection", "Test|=Fields.Name", "Selected|=Fields.IsChecked");
            // This field comes after the last table, so the observations are printed below the
            // Abnormal Tests table.
            AddField("User Observations Regarding EUT", "Observations");
        }
    }
}
