namespace NorveRex.Views
{
    /// <summary>
    /// Output calibration of the AST sources, on ASTCalOutputControl.
    /// </summary>
    public class ASTCalibrationOutputViewController : OutputCalibrationController
    {
        /// <summary>
        /// The one instance; the main window shows its view.
        /// </summary>
        public static readonly ASTCalibrationOutputViewController Instance = new ASTCalibrationOutputViewController();

        private ASTCalibrationOutputViewController()
            : base(new ASTCalOutputControl(), new ASTCalibrationOutputViewModel())
        {
        }
    }
}
