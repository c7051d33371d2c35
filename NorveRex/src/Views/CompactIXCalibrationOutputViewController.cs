namespace NorveRex.Views
{
    /// <summary>
    /// Output calibration of the CompactIX sources, on CompactIXCalOutputControl.
    /// </summary>
    public class CompactIXCalibrationOutputViewController : OutputCalibrationController
    {
        /// <summary>
        /// The one instance; the main window shows its view.
        /// </summary>
        public static readonly CompactIXCalibrationOutputViewController Instance = new CompactIXCalibrationOutputViewController();

        private CompactIXCalibrationOutputViewController()
            : base(new CompactIXCalOutputControl(), new CompactIXCalibrationOutputViewModel())
        {
        }

        protected override bool NamesRangeInCommands
        {
            get { return true; }
        }
    }
}
