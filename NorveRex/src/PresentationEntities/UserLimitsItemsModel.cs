using PowerSeries.Core.Mvvm;

namespace NorveRex.PresentationEntities
{
    /// <summary>
    /// The user limit items of the connected device, kept in DeviceContext. The items themselves
    /// are edited and held by the configuration screen.
    /// </summary>
    public class UserLimitsItemsModel : PropertyChangedBase
    {
    }
}
