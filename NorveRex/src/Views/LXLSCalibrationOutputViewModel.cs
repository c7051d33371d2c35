namespace NorveRex.Views
{
    /// <summary>
    /// Screen state of the LX and LS output calibration screen, shown by LXLSCalOutputControl.
    /// </summary>
    public class LXLSCalibrationOutputViewModel : OutputCalibrationViewModelBase
    {
    }
}
