using System.Windows;
using NorveRex.Controller;
using NorveRex.PresentationEntities;
using NorveRex.Views;
using PowerSeries.Core.Mvvm;
using PowerSeries.Services;
using Unity;

namespace NorveRex
{
    /// <summary>
    /// The application: registers the shared services and view models in the Unity container
    /// and shows the main window.
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Fills DeviceContext.Instance.UnityContainer under the names the code resolves, each a
        /// single shared instance created on first resolve, then shows the main window.
        /// </summary>
        /// <param name="e">The start-up arguments.</param>
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            IUnityContainer container = new UnityContainer();
            container.RegisterSingleton<DeviceCommunicationService>("DeviceCommunicationService");
            container.RegisterSingleton<ApplicationController>("ApplicationController");
            container.RegisterSingleton<ViewModelBase, SteadyStateControlViewModel>("SteadyStateViewModel");
            container.RegisterSingleton<ViewModelBase, ConfigurationViewModel>("ConfigurationViewModel");
            container.RegisterSingleton<ViewModelBase, BusMonitorViewModel>("BusMonitorViewModel");
            container.RegisterSingleton<ViewModelBase, HarmonicsViewModel>("HarmonicsViewModel");
            DeviceContext.Instance.UnityContainer = container;

            MainWindow mainWindow = new MainWindow();
            mainWindow.Show();
        }
    }
}
