namespace NorveRex.Views
{
    /// <summary>
    /// Calibration of the external signal input of the CSW sources.
    /// </summary>
    public class CSWCalibrationOutputExternalSignalViewController : ExternalCalibrationController
    {
        /// <summary>
        /// The one instance; the main window shows its view.
        /// </summary>
        public static readonly CSWCalibrationOutputExternalSignalViewController Instance = new CSWCalibrationOutputExternalSignalViewController();

        private CSWCalibrationOutputExternalSignalViewController()
            : base(new CSWCalibrationOutputExternalSignalViewModel(), "External Signal Input")
        {
        }

        protected override bool IsRemoteProgrammingVoltage
        {
            get { return false; }
        }
    }
}
