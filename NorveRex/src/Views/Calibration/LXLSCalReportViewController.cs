namespace NorveRex.Views.Calibration
{
    /// <summary>
    /// Calibration report of the LX and LS sources.
    /// </summary>
    public class LXLSCalReportViewController : CalibrationReportController
    {
        /// <summary>
        /// The one instance; the main window shows its view.
        /// </summary>
        public static readonly LXLSCalReportViewController Instance = new LXLSCalReportViewController();

        private LXLSCalReportViewController()
        {
        }
    }
}
