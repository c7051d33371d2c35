namespace NorveRex.Views
{
    /// <summary>
    /// Measurement calibration of the MX sources.
    /// </summary>
    public class MXCalMeasurementViewController : MeasurementCalibrationController
    {
        public static readonly MXCalMeasurementViewController Instance = new MXCalMeasurementViewController();

        private MXCalMeasurementViewController()
        {
        }

        protected override bool HasAmbientCoefficients
        {
            get { return true; }
        }
    }
}
