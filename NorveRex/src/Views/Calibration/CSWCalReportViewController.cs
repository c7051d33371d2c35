namespace NorveRex.Views.Calibration
{
    /// <summary>
    /// Calibration report of the CSW sources.
    /// </summary>
    public class CSWCalReportViewController : CalibrationReportController
    {
        /// <summary>
        /// The one instance; the main window shows its view.
        /// </summary>
        public static readonly CSWCalReportViewController Instance = new CSWCalReportViewController();

        private CSWCalReportViewController()
        {
        }
    }
}
