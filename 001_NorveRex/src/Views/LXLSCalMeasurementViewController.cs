namespace NorveRex.Views
{
    /// <summary>
    /// Measurement calibration of the LX and LS sources.
    /// </summary>
    public class LXLSCalMeasurementViewController : MeasurementCalibrationController
    {
        public static readonly LXLSCalMeasurementViewController Instance = new LXLSCalMeasurementViewController();

        private LXLSCalMeasurementViewController()
        {
        }
    }
}
