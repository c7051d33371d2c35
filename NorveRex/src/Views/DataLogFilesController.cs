/*
 * Creates one shared view and view model for the data file setup screen in a static constructor,
 * binds them together, and registers the view model with the application controller resolved from
 * the Unity container. The static Instance is built only after the view model exists, so its
 * registration never receives null.
 */
using NorveRex.Controller;
using NorveRex.PresentationEntities;

namespace NorveRex.Views
{
    public class DataLogFilesController
    {
        private static DataLogFilesControl view;
        private static DataLogFilesViewModel viewModel;
        static DataLogFilesController()
        {
            view = new DataLogFilesControl();
            viewModel = new DataLogFilesViewModel();
            view.DataContext = viewModel;
            Instance = new DataLogFilesController();
        }
        private ApplicationController controller;
        public static readonly DataLogFilesController Instance;
        public DataLogFilesController()
        {
            // Each constructor call registers the same shared view model again; the controller is
            // resolved by type and by the name ApplicationController.
            controller = DeviceContext.Instance.UnityContainer.Resolve(typeof(ApplicationController), "ApplicationController") as ApplicationController;
            controller.RegisterViewModel(ViewModel);
        }

        public void Initialize()
        { 
            
        }
        public DataLogFilesControl View
        {
            get { return view; }
            private set { view = value; }
        }
        public string Name
        {
            get { return typeof(DataLogFilesController).Name; }
        }
        public string ViewName
        {
            get { return "Data File Setup"; }
        }
        public DataLogFilesViewModel ViewModel
        {
            get { return viewModel; }
            private set
            {
                viewModel = value;
            }
        }
    }
}
