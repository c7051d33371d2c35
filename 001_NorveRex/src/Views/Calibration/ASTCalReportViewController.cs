namespace NorveRex.Views.Calibration
{
    /// <summary>
    /// Calibration report of the AST sources.
    /// </summary>
    public class ASTCalReportViewController : CalibrationReportController
    {
        public static readonly ASTCalReportViewController Instance = new ASTCalReportViewController();

        private ASTCalReportViewController()
        {
        }
    }
}
