namespace NorveRex.Views.Calibration
{
    /// <summary>
    /// Calibration report of the CompactIX sources.
    /// </summary>
    public class CompactIXCalReportViewController : CalibrationReportController
    {
        /// <summary>
        /// The one instance; the main window shows its view.
        /// </summary>
        public static readonly CompactIXCalReportViewController Instance = new CompactIXCalReportViewController();

        private CompactIXCalReportViewController()
        {
        }

        protected override bool HasRangeNamedCoefficients
        {
            get { return true; }
        }
    }
}
