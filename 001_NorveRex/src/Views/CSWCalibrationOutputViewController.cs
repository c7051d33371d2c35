namespace NorveRex.Views
{
    /// <summary>
    /// Output calibration of the CSW sources, on CSWCalOutputControl.
    /// </summary>
    public class CSWCalibrationOutputViewController : OutputCalibrationController
    {
        public static readonly CSWCalibrationOutputViewController Instance = new CSWCalibrationOutputViewController();

        private CSWCalibrationOutputViewController()
            : base(new CSWCalOutputControl(), new CSWCalibrationOutputViewModel())
        {
        }
    }
}
