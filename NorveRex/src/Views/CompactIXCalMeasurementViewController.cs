namespace NorveRex.Views
{
    /// <summary>
    /// Measurement calibration of the CompactIX sources.
    /// </summary>
    public class CompactIXCalMeasurementViewController : MeasurementCalibrationController
    {
        /// <summary>
        /// The one instance; the main window shows its view.
        /// </summary>
        public static readonly CompactIXCalMeasurementViewController Instance = new CompactIXCalMeasurementViewController();

        private CompactIXCalMeasurementViewController()
        {
        }

        protected override bool HasAmbientCoefficients
        {
            get { return true; }
        }
    }
}
