namespace NorveRex.Views
{
    /// <summary>
    /// Output calibration of the SEQUOIA e-load sources, on SQEloadCalOutputControl.
    /// </summary>
    public class SQEloadCalibrationOutputViewController : OutputCalibrationController
    {
        /// <summary>
        /// The one instance; the main window shows its view.
        /// </summary>
        public static readonly SQEloadCalibrationOutputViewController Instance = new SQEloadCalibrationOutputViewController();

        private SQEloadCalibrationOutputViewController()
            : base(new SQEloadCalOutputControl(), new SQEloadCalibrationOutputViewModel())
        {
        }
    }
}
