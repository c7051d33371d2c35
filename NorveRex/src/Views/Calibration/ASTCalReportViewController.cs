namespace NorveRex.Views.Calibration
{
    /// <summary>
    /// Calibration report of the AST sources.
    /// </summary>
    public class ASTCalReportViewController : CalibrationReportController
    {
        /// <summary>
        /// The one instance; the main window shows its view.
        /// </summary>
        public static readonly ASTCalReportViewController Instance = new ASTCalReportViewController();

        private ASTCalReportViewController()
        {
        }
    }
}
