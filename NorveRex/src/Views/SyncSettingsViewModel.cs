/*
 * Gives the sync settings view the shared SteadyState from DeviceContext, and on construction
 * resolves the ApplicationController from the Unity container and registers itself with it.
 */
using NorveRex.PresentationEntities;
using PowerSeries.Communication.Contracts;
using PowerSeries.Core.Mvvm;
using PowerSeries.UiPlugin.Core;

namespace NorveRex.Views;

public class SyncSettingsViewModel : ViewModelBase, IViewModel
{
    private NorveRex.Controller.ApplicationController controller;

    public PresentationEntities.SteadyState SteadyState => DeviceContext.Instance.SteadyState;

    public SyncSettingsViewModel()
    {
        controller = DeviceContext.Instance.UnityContainer.Resolve(typeof(NorveRex.Controller.ApplicationController), "ApplicationController") as NorveRex.Controller.ApplicationController;
        controller.RegisterViewModel(this);
    }
}
