/*
 * Pairs a single Harmonic Analysis view control with its view model and hands that view model to
 * the application controller. The static constructor creates the view and view model once and
 * makes the view model the view's data context. Because they are static, every controller instance
 * exposes the same pair. Each instance resolves ApplicationController from the Unity container and
 * registers that shared view model with it.
 */
using PowerSeries.Core.Mvvm;
using NorveRex.PresentationEntities;
using System.Windows.Controls;
using NorveRex.Controller;
using Unity;

namespace NorveRex.Views
{
    public class MeasurementAnalysisViewController
    {
        private static MeasurementAnalysisControl view;
        private static MeasurementAnalysisViewModel viewModel;
        private NorveRex.Controller.ApplicationController controller = null;
        private MeasurementType measureType = null;
        static MeasurementAnalysisViewController()
        {
            view = new MeasurementAnalysisControl();
            viewModel = new MeasurementAnalysisViewModel();
            view.DataContext = viewModel;

        }
        public MeasurementAnalysisViewController()
        {
            // Requires the container to hold an ApplicationController registered under the name
            // "ApplicationController"; the as-cast gives null for any other type.
            this.controller = NorveRex.PresentationEntities.DeviceContext.Instance.UnityContainer.Resolve(typeof(ApplicationController), "ApplicationController") as ApplicationController;
            this.controller.RegisterViewModel(this.ViewModel);
        }

        public MeasurementAnalysisViewModel ViewModel
        {
            get { return viewModel; }
            // Writes the static field, so a change here affects every instance.
            private set { viewModel = value; }
        }
        public MeasurementAnalysisControl View
        {
            get { return view; }
            private set { view = value; }
        }

        public string Name
        {
            get { return typeof(MeasurementAnalysisViewController).Name; }
        }
        public string ViewName
        {
            get
            {
                return "Harmonic Analysis";
            }
        }
    }
}
