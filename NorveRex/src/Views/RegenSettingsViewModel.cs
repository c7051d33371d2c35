using System.Threading;
using NorveRex.PresentationEntities;
using PowerSeries.Common.Enums;
using PowerSeries.Core.Mvvm;
using PowerSeries.Core.Mvvm.Extensions;
using PowerSeries.UiPlugin.Core;

namespace NorveRex.Views;

/// <summary>
/// View model for the regen screen. Besides the regen output states it exposes the shared DeviceContext
/// SteadyState.
/// </summary>
public class RegenSettingsViewModel : ViewModelBase, IViewModel
{
    private NorveRex.Controller.ApplicationController controller;

    public CancellationTokenSource runTaskCancellationTokenSource;

    public PresentationEntities.SteadyState SteadyState => DeviceContext.Instance.SteadyState;

    /// <summary>
    /// The regen output states (on, off) the device offers; checking one sends it ("reg:outp").
    /// </summary>
    public ObservableCollectionEx<Options<RegenOutputState>> RegenOutputStates { get; } = new ObservableCollectionEx<Options<RegenOutputState>>();

    /// <summary>
    /// Registers itself with the application controller when it is created. The static field in the
    /// view controller means this happens once.
    /// </summary>
    public RegenSettingsViewModel()
    {
        controller = DeviceContext.Instance.UnityContainer.Resolve(typeof(NorveRex.Controller.ApplicationController), "ApplicationController") as NorveRex.Controller.ApplicationController;
        controller.RegisterViewModel(this);
    }
}
