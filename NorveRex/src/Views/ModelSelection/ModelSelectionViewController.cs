/*
 * Drives the screen where the user picks a product range and a device model. A static constructor
 * builds one screen and one view model, binds them together, then creates the single instance.
 * That instance's constructor wires the set-model command, resolves the application controller,
 * registers the view model with it and hooks the screen's Loaded and range-selection events.
 * Initialize loads the ranges once and preselects the range and model that match the connected
 * device or the current device description. Changing the range rebuilds the model list, and the
 * set-model command applies the chosen model on a background task.
 */
using Unity;
using NorveRex.Controller;
using NorveRex.PresentationEntities;
using PowerSeries.Core.Mvvm;
using PowerSeries.DeviceDescription.Entities;
using PowerSeries.Services.DeviceConfigurationService;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace NorveRex.Views.ModelSelection
{
    public class ModelSelectionViewController
    {
        /// <summary>
        /// Static, so every instance shares the same screen; the instance constructor relies on the
        /// static constructor having created it first.
        /// </summary>
        private static ModelSelectionScreen view;

        private static ModelSelectionViewModel viewModel;

        /// <summary>
        ///     The Singleton instance of this <see cref="ModelSelectionViewController" /> class.
        /// </summary>
        public static readonly ModelSelectionViewController Instance;

        private ApplicationController controller;

        static ModelSelectionViewController()
        {
            view = new ModelSelectionScreen();
            viewModel = new ModelSelectionViewModel();

            view.DataContext = viewModel;

            // Created last because its constructor already uses view and viewModel.
            Instance = new ModelSelectionViewController();
        }

        /// <summary>
        ///     Creates a new instance of the <see cref="ModelSelectionViewController" /> class.
        /// </summary>
        public ModelSelectionViewController()
        {
            viewModel.SetModelCommand = new RelayCommand<string>((param) => this.OnSetModelCommand(param), (param) => this.CanSetModelCommand(param));
            // Resolved by type plus the registration name; the as-cast yields null for a
            // differently typed registration, and the following calls on controller would then
            // throw.
            this.controller = DeviceContext.Instance.UnityContainer.Resolve(typeof(ApplicationController), "ApplicationController") as ApplicationController;
            view.Loaded += new RoutedEventHandler(this.view_Loaded);
            this.controller.RegisterViewModel(this.ViewModel);
            // Subscribed here so the model list is rebuilt on every change of the range combo box.
            View.cmbProductRange.SelectionChanged += cmbProductRange_SelectionChanged;
        }

        public void Initialize()
        {
            // Ranges are loaded only while the list is empty, so later calls keep the existing
            // ranges and selection.
            if (ViewModel.ProductRanges.Count() == 0)
            {
                this.ViewModel.ProductRanges.Clear();

                var productRanges = this.controller.GetProductRanges();

                foreach (var productRange in productRanges)
                {
                    this.ViewModel.ProductRanges.Add(productRange);
                }

                if (DeviceContext.Instance.DeviceInfo != null)
                {
                    // Every range whose Name equals the device's ProductRangeID is assigned in
                    // turn, so with duplicates the last one wins; with no match the selection is
                    // left as it was.
                    ViewModel.ProductRanges.Where(x => x.Name == DeviceContext.Instance.DeviceInfo.ProductRangeID).ToList().ForEach(x => ViewModel.SelectedProductRange = x);
                }
                else if (productRanges.Count > 0 && productRanges[0] != null)
                {
                    // Without device info the first range becomes the default.
                    viewModel.SelectedProductRange = productRanges[0];
                }

            }

            var currentModel = DeviceDescriptionController.GetCurrentDeviceModel();

            if (currentModel != null)
            {
                // Runs on every call, even when the ranges were already loaded; IDs compare
                // case-insensitively, so "ab12" matches "AB12". If no range lists the model,
                // SelectedModel becomes null.
                var model = this.ViewModel.ProductRanges
                                    .SelectMany(x => x.SupportedDeviceModels)
                                    .FirstOrDefault(y => y.ID.ToLowerInvariant() == currentModel.ID.ToLowerInvariant());
                ViewModel.SelectedModel = model;
            }
        }

        /// <summary>
        /// Pushes the view model's selection into the device description service; a null selection
        /// changes nothing.
        /// </summary>
        private void UpdateSelectedModel()
        {
            if (viewModel.SelectedModel != null)
            {
                PowerSeries.Services.DeviceConfigurationService.DeviceDescriptionController.SetDeviceModelByModelId(viewModel.SelectedModel.ID);
            }
        }
        #region Properties

        public ModelSelectionScreen View
        {
            get { return view; }
            private set { view = value; }
        }

        /// <summary>
        ///     Gets the name of this <see cref="ModelSelectionViewController" />.
        /// </summary>
        public string Name
        {
            get { return typeof(ModelSelectionViewController).Name; }
        }

        /// <summary>
        ///     Gets the view name of this <see cref="ModelSelectionViewController" />.
        /// </summary>
        public string ViewName
        {
            get { return "Power Source Models"; }
        }

        public ModelSelectionViewModel ViewModel
        {
            get { return viewModel; }
            private set { viewModel = value; }
        }

        #endregion Properties

        #region Event Handlers

        private void view_Loaded(object sender, RoutedEventArgs e)
        {
            ViewModel.IsSimulationMode = true;
            // The device model is applied before the mode flag is settled; the flag ends up equal
            // to controller.IsSimulationMode.
            UpdateSelectedModel();
            if (controller.IsSimulationMode)
            {
                ViewModel.IsSimulationMode = true;
            }
            else
            {
                ViewModel.IsSimulationMode = false;
            }
        }

        private void cmbProductRange_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (viewModel.SelectedProductRange != null)
            {
                ViewModel.PowerSourceModels.Clear();
                foreach (var model in viewModel.SelectedProductRange.SupportedDeviceModels)
                {
                    // Filtering applies only to the range whose ID is SEQUOIA; every other range
                    // shows all its models.
                    if (viewModel.SelectedProductRange.ID == "SEQUOIA")
                    {
                        // The SQ000C1D1 model is a test model
                        // of the SEQUOIA product range and
                        // should not be shown.
                        if (model.ID != "SQ000C1D1")
                        {
                            ViewModel.PowerSourceModels.Add(model);
                        }
                    }
                    else
                    {
                        ViewModel.PowerSourceModels.Add(model);
                    }
                }

                // Finds the model matching the connected device's Model; without device info the
                // predicate is false for all, so dModel is null.
                var dModel = viewModel.SelectedProductRange.SupportedDeviceModels.FirstOrDefault(x => DeviceContext.Instance.DeviceInfo != null && x.ID == DeviceContext.Instance.DeviceInfo.Model);
                if (dModel == null)
                {
                    // Falls back to the first shown model; an empty list makes this index throw.
                    ViewModel.SelectedModel = ViewModel.PowerSourceModels[0];
                }
                else
                {
                    ViewModel.SelectedModel = dModel;
                }
            }

        }
        #endregion Event Handlers

        #region ICommand Implementation

        private bool CanSetModelCommand(string param)
        {
            // Keeps the command disabled until a model is chosen; param is not used.
            return viewModel.SelectedModel != null;
        }

        private void OnSetModelCommand(string param)
        {
            // This thread is needed to stop freezing the GUI. Command was launched on the main thread, which triggers
            // the following actions to stop feeding, switch to simulation mode and connect to a device with a selected ID.
            Task t = new Task(() =>
            {
                // Steps run in this order: mark user action, stop feeding, set the model, then
                // switch to simulation. If one throws, IsBusy stays true because the exception
                // remains inside the task.
                viewModel.IsBusy = true;
                controller.SteadyStateViewModel.SetUserActionState(UserActionValue.FromCode);
                this.controller.StopFM();
                this.controller.SetDeviceModel(viewModel.SelectedModel);
                this.controller.ChangeToSimulation();
                viewModel.IsBusy = false;
            });
            // Started without awaiting, so the command returns at once and the UI thread stays
            // responsive.
            t.Start();
        }
        #endregion ICommand Implementation
    }
}
