namespace NorveRex.Views
{
    /// <summary>
    /// Output calibration of the SEQUOIA e-load sources, on SQEloadCalOutputControl.
    /// </summary>
    public class SQEloadCalibrationOutputViewController : OutputCalibrationController
    {
        public static readonly SQEloadCalibrationOutputViewController Instance = new SQEloadCalibrationOutputViewController();

        private SQEloadCalibrationOutputViewController()
            : base(new SQEloadCalOutputControl(), new SQEloadCalibrationOutputViewModel())
        {
        }
    }
}
