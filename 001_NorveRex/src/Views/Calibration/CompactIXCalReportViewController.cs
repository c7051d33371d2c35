namespace NorveRex.Views.Calibration
{
    /// <summary>
    /// Calibration report of the CompactIX sources.
    /// </summary>
    public class CompactIXCalReportViewController : CalibrationReportController
    {
        public static readonly CompactIXCalReportViewController Instance = new CompactIXCalReportViewController();

        private CompactIXCalReportViewController()
        {
        }
    }
}
