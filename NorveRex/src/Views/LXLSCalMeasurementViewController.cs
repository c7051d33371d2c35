namespace NorveRex.Views
{
    /// <summary>
    /// Measurement calibration of the LX and LS sources.
    /// </summary>
    public class LXLSCalMeasurementViewController : MeasurementCalibrationController
    {
        /// <summary>
        /// The one instance; the main window shows its view.
        /// </summary>
        public static readonly LXLSCalMeasurementViewController Instance = new LXLSCalMeasurementViewController();

        private LXLSCalMeasurementViewController()
        {
        }
    }
}
