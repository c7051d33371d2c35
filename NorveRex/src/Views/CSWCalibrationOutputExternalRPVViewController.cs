namespace NorveRex.Views
{
    /// <summary>
    /// Calibration of the external gain control (RPV) of the CSW sources.
    /// The CSW screen keeps the same state as the AST one, so it uses its view model.
    /// </summary>
    public class CSWCalibrationOutputExternalRPVViewController : ExternalCalibrationController
    {
        /// <summary>
        /// The one instance; the main window shows its view.
        /// </summary>
        public static readonly CSWCalibrationOutputExternalRPVViewController Instance = new CSWCalibrationOutputExternalRPVViewController();

        private CSWCalibrationOutputExternalRPVViewController()
            : base(new ASTCalibrationOutputExternalRPVViewModel(), "External Gain Control (RPV)")
        {
        }

        protected override bool IsRemoteProgrammingVoltage
        {
            get { return true; }
        }
    }
}
