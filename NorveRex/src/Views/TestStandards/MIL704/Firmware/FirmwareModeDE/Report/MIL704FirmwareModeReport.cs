/*
 * Builds the layout of the MIL-STD-704 firmware-mode report in the base report class, using
 * constructor calls only. It follows the same pattern of fields, headings and tables as the DO160
 * firmware-mode report. Here Phase comes before the nominal values, there is no Group or Category,
 * and there are four test-group tables: Steady State, Emergency, Abnormal and Transient.
 */
using NorveRex.Views.TestStandards.Core;

namespace NorveRex.Views.TestStandards.MIL704.Firmware.FirmwareModeDE.Report
{
    /// <summary>
    /// Report of a MIL-STD-704 firmware-mode run; its data source is one MIL704FirmwareReport.
    /// </summary>
    public class MIL704FirmwareModeReport : TestStandardReportBase
    {
        public MIL704FirmwareModeReport()
            : base("MIL704FirmwareModeReport", "MIL-STD-704 Test Report")
        {
            AddField("Report", "ReportName");
            AddField("Report Print Date", "ReportPrintedDate");
            AddField("Program Version", "Version");
            AddField("AC or DC Source information", "SourceInfo");
            AddField("Test Standard", "Standard");
            // Phase is placed before the nominal voltage here. In the DO160 report it comes after
            // Group and Category.
            AddField("Phase", "Selectedphase");
            AddField("Nominal Voltage", "Voltage");
            AddField("Nominal Frequency", "Frequency");
            AddField("Test Started", "StartTime");
            AddField("Test Completed", "EndTime");
            AddField("Test Result", "TestResult");
            AddHeading("Test Conditions");
            AddField("Test Site", "TestSite");
            AddField("Tested By", "TestOperator");
            AddField("EUT", "EUTDesc");
            AddField("Ambient Temp", "Temp");
            AddField("Humidity", "Humidity");
            AddField("Pressure", "Pressure");
            AddField("Comment", "UserComments");
            AddHeading("Steady State Tests");
            // Every table uses the same two columns, the test name and its IsChecked flag. Only
            // the collection named in the first argument changes.
            AddTable("SteadyStateCollection", "Test|=Fields.Name", "Selected|=Fields.IsChecked");
            AddHeading("Emergency Tests");
            AddTable("EmergencyCollection", "Test|=Fields.Name", "Selected|=Fields.IsChecked");
            AddHeading("Abnormal Tests");
            AddTable("AbnormalCollection", "Test|=Fields.Name", "Selected|=Fields.IsChecked");
            // Transient Tests is the extra table that the DO160 firmware-mode layout does not
            // have.
            AddHeading("Transient Tests");
            AddTable("TransientCollection", "Test|=Fields.Name", "Selected|=Fields.IsChecked");
            AddField("User Observations Regarding EUT", "Observations");
        }
    }
}
