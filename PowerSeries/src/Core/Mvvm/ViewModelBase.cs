using System;

namespace PowerSeries.Core.Mvvm
{
    /// <summary>
    /// Base of the view models.
    /// </summary>
    [Serializable]
    public abstract class ViewModelBase : PropertyChangedBase
    {
    }
}
