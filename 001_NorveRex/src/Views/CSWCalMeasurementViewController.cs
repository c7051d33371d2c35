namespace NorveRex.Views
{
    /// <summary>
    /// Measurement calibration of the CSW sources.
    /// </summary>
    public class CSWCalMeasurementViewController : MeasurementCalibrationController
    {
        public static readonly CSWCalMeasurementViewController Instance = new CSWCalMeasurementViewController();

        private CSWCalMeasurementViewController()
        {
        }
    }
}
