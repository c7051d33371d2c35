namespace NorveRex.Views
{
    /// <summary>
    /// Output calibration of the LX and LS sources, on LXLSCalOutputControl.
    /// </summary>
    public class LXLSCalibrationOutputViewController : OutputCalibrationController
    {
        public static readonly LXLSCalibrationOutputViewController Instance = new LXLSCalibrationOutputViewController();

        private LXLSCalibrationOutputViewController()
            : base(new LXLSCalOutputControl(), new LXLSCalibrationOutputViewModel())
        {
        }
    }
}
