namespace NorveRex.Views.Calibration
{
    /// <summary>
    /// Calibration report of the LX and LS sources.
    /// </summary>
    public class LXLSCalReportViewController : CalibrationReportController
    {
        public static readonly LXLSCalReportViewController Instance = new LXLSCalReportViewController();

        private LXLSCalReportViewController()
        {
        }
    }
}
