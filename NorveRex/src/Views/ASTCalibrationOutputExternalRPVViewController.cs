namespace NorveRex.Views
{
    /// <summary>
    /// Calibration of the external gain control (RPV) of the AST sources.
    /// </summary>
    public class ASTCalibrationOutputExternalRPVViewController : ExternalCalibrationController
    {
        /// <summary>
        /// The one instance; the main window shows its view.
        /// </summary>
        public static readonly ASTCalibrationOutputExternalRPVViewController Instance = new ASTCalibrationOutputExternalRPVViewController();

        private ASTCalibrationOutputExternalRPVViewController()
            : base(new ASTCalibrationOutputExternalRPVViewModel(), "External Gain Control (RPV)")
        {
        }

        protected override bool IsRemoteProgrammingVoltage
        {
            get { return true; }
        }
    }
}
