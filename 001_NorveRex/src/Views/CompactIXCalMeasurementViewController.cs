namespace NorveRex.Views
{
    /// <summary>
    /// Measurement calibration of the CompactIX sources.
    /// </summary>
    public class CompactIXCalMeasurementViewController : MeasurementCalibrationController
    {
        public static readonly CompactIXCalMeasurementViewController Instance = new CompactIXCalMeasurementViewController();

        private CompactIXCalMeasurementViewController()
        {
        }

        public override string Name
        {
            get { return typeof(CompactIXCalMeasurementViewController).Name; }
        }

        protected override bool HasAmbientCoefficients
        {
            get { return true; }
        }
    }
}
