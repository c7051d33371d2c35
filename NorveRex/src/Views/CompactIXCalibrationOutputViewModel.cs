namespace NorveRex.Views
{
    /// <summary>
    /// Screen state of the CompactIX output calibration screen, shown by CompactIXCalOutputControl.
    /// </summary>
    public class CompactIXCalibrationOutputViewModel : OutputCalibrationViewModelBase
    {
    }
}
