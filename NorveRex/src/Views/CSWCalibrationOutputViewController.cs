namespace NorveRex.Views
{
    /// <summary>
    /// Output calibration of the CSW sources, on CSWCalOutputControl.
    /// </summary>
    public class CSWCalibrationOutputViewController : OutputCalibrationController
    {
        /// <summary>
        /// The one instance; the main window shows its view.
        /// </summary>
        public static readonly CSWCalibrationOutputViewController Instance = new CSWCalibrationOutputViewController();

        private CSWCalibrationOutputViewController()
            : base(new CSWCalOutputControl(), new CSWCalibrationOutputViewModel())
        {
        }
    }
}
