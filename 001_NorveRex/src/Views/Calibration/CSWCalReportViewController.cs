namespace NorveRex.Views.Calibration
{
    /// <summary>
    /// Calibration report of the CSW sources.
    /// </summary>
    public class CSWCalReportViewController : CalibrationReportController
    {
        public static readonly CSWCalReportViewController Instance = new CSWCalReportViewController();

        private CSWCalReportViewController()
        {
        }
    }
}
