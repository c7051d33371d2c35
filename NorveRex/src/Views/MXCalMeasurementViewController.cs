namespace NorveRex.Views
{
    /// <summary>
    /// Measurement calibration of the MX sources.
    /// </summary>
    public class MXCalMeasurementViewController : MeasurementCalibrationController
    {
        /// <summary>
        /// The one instance; the main window shows its view.
        /// </summary>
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
