using PowerSeries.Core.Mvvm;

namespace NorveRex.PresentationEntities
{
    /// <summary>
    /// The user limits of the connected device, kept in DeviceContext beside HardwareLimit. The
    /// limit values themselves are edited and held by the configuration screen.
    /// </summary>
    public class UserLimit : PropertyChangedBase
    {
    }
}
