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

        public override string Name
        {
            get { return typeof(CompactIXCalReportViewController).Name; }
        }
    }
}
