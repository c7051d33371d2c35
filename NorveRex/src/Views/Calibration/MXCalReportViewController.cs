namespace NorveRex.Views.Calibration
{
    /// <summary>
    /// Calibration report of the MX sources.
    /// </summary>
    public class MXCalReportViewController : CalibrationReportController
    {
        /// <summary>
        /// The one instance; the main window shows its view.
        /// </summary>
        public static readonly MXCalReportViewController Instance = new MXCalReportViewController();

        private MXCalReportViewController()
        {
        }

        protected override bool HasRangeNamedCoefficients
        {
            get { return true; }
        }
    }
}
