namespace NorveRex.Views
{
    /// <summary>
    /// Calibration of the external signal input of the AST sources.
    /// </summary>
    public class ASTCalibrationOutputExternalSignalViewController : ExternalCalibrationController
    {
        /// <summary>
        /// The one instance; the main window shows its view.
        /// </summary>
        public static readonly ASTCalibrationOutputExternalSignalViewController Instance = new ASTCalibrationOutputExternalSignalViewController();

        private ASTCalibrationOutputExternalSignalViewController()
            : base(new ASTCalibrationOutputExternalSignalViewModel(), "External Signal Input")
        {
        }

        protected override bool IsRemoteProgrammingVoltage
        {
            get { return false; }
        }
    }
}
