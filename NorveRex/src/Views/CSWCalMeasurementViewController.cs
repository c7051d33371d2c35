namespace NorveRex.Views
{
    /// <summary>
    /// Measurement calibration of the CSW sources.
    /// </summary>
    public class CSWCalMeasurementViewController : MeasurementCalibrationController
    {
        /// <summary>
        /// The one instance; the main window shows its view.
        /// </summary>
        public static readonly CSWCalMeasurementViewController Instance = new CSWCalMeasurementViewController();

        private CSWCalMeasurementViewController()
        {
        }
    }
}
