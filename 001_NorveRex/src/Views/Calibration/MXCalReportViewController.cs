namespace NorveRex.Views.Calibration
{
    /// <summary>
    /// Calibration report of the MX sources.
    /// </summary>
    public class MXCalReportViewController : CalibrationReportController
    {
        public static readonly MXCalReportViewController Instance = new MXCalReportViewController();

        private MXCalReportViewController()
        {
        }
    }
}
