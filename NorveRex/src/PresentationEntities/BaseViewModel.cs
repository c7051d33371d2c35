/*
 * Base for view models; exposes the shared DeviceContext.Instance as an instance property.
 */
using PowerSeries.Core.Mvvm;

namespace NorveRex.PresentationEntities
{
    public abstract class BaseViewModel : ViewModelBase
    {
        public DeviceContext DeviceContext => DeviceContext.Instance;
        protected BaseViewModel()
        {
        }
    }
}
