namespace NorveRex.Views
{
    /// <summary>
    /// Output calibration of the LX and LS sources, on LXLSCalOutputControl.
    /// </summary>
    public class LXLSCalibrationOutputViewController : OutputCalibrationController
    {
        /// <summary>
        /// The one instance; the main window shows its view.
        /// </summary>
        public static readonly LXLSCalibrationOutputViewController Instance = new LXLSCalibrationOutputViewController();

        private LXLSCalibrationOutputViewController()
            : base(new LXLSCalOutputControl(), new LXLSCalibrationOutputViewModel())
        {
        }
    }
}
