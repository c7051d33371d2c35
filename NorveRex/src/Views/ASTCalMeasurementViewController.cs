namespace NorveRex.Views
{
    /// <summary>
    /// Measurement calibration of the AST sources.
    /// </summary>
    public class ASTCalMeasurementViewController : MeasurementCalibrationController
    {
        /// <summary>
        /// The one instance; the main window shows its view.
        /// </summary>
        public static readonly ASTCalMeasurementViewController Instance = new ASTCalMeasurementViewController();

        private ASTCalMeasurementViewController()
        {
        }
    }
}
