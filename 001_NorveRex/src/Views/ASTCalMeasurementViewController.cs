namespace NorveRex.Views
{
    /// <summary>
    /// Measurement calibration of the AST sources.
    /// </summary>
    public class ASTCalMeasurementViewController : MeasurementCalibrationController
    {
        public static readonly ASTCalMeasurementViewController Instance = new ASTCalMeasurementViewController();

        private ASTCalMeasurementViewController()
        {
        }
    }
}
