namespace NorveRex.Views
{
    /// <summary>
    /// Output calibration of the MX sources, on MXCalOutputControl.
    /// </summary>
    public class MXCalibrationOutputViewController : OutputCalibrationController
    {
        /// <summary>
        /// The one instance; the main window shows its view.
        /// </summary>
        public static readonly MXCalibrationOutputViewController Instance = new MXCalibrationOutputViewController();

        private MXCalibrationOutputViewController()
            : base(new MXCalOutputControl(), new MXCalibrationOutputViewModel())
        {
        }

        protected override bool NamesRangeInCommands
        {
            get { return true; }
        }
    }
}
