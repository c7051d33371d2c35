/*
 * Holds the state of a model-selection window: the available power-source models and product
 * ranges, the selected entry of each, a simulation-mode flag, a busy flag and the Set command.
 * Selections are stored as given, with no check that the chosen item is in its list. Every
 * property except PowerSourceModels and SetModelCommand reports changes through
 * RaisePropertyChanged. SetModelCommand is not assigned here and stays null until a caller sets
 * it.
 */
using PowerSeries.Core.Mvvm;
using PowerSeries.DeviceDescription.Entities;
using System.Collections.ObjectModel;

namespace NorveRex.Views
{
    /// <summary>
    /// ModelSelectionWindow ViewModel
    /// </summary>
    public class ModelSelectionViewModel : NorveRex.PresentationEntities.BaseViewModel
    {
        /// <summary>
        /// Available PowerSource models
        /// </summary>
        public ObservableCollection<DeviceModelBase> PowerSourceModels { get; set; }

        private DeviceModelBase selectedModel;
        /// <summary>
        /// Selected model
        /// </summary>
        public DeviceModelBase SelectedModel
        {
            get { return selectedModel; }
            set
            {
                selectedModel = value;
                RaisePropertyChanged("SelectedModel");
            }
        }


        private ObservableCollection<ProductRange> productRanges;

        /// <summary>
        /// Both lists start empty and non-null; both selections start null and both flags start
        /// false.
        /// </summary>
        public ModelSelectionViewModel()
        {
            // Replacing PowerSourceModels later raises no change; only the collection's own events
            // report added or removed items.
            PowerSourceModels = new ObservableCollection<DeviceModelBase>();
            ProductRanges = new ObservableCollection<ProductRange>();
        }

        /// <summary>
        /// Available Product ranges
        /// </summary>
        public ObservableCollection<ProductRange> ProductRanges
        {
            get { return productRanges; }
            set
            {
                // A new list does not clear SelectedProductRange, so the selection may refer to an
                // item outside the new list.
                productRanges = value;
                RaisePropertyChanged("ProductRanges");
            }
        }

        private ProductRange selectedProductRange;
        /// <summary>
        /// Selected Product Range
        /// </summary>
        public ProductRange SelectedProductRange
        {
            get { return selectedProductRange; }
            set
            {
                selectedProductRange = value;
                RaisePropertyChanged("SelectedProductRange");
            }
        }

        private bool isSimulationMode;
        /// <summary>
        /// Simulation Mode
        /// </summary>
        public bool IsSimulationMode
        {
            get { return isSimulationMode; }
            set
            {
                isSimulationMode = value;
                RaisePropertyChanged("IsSimulationMode");
            }
        }


        /// <summary>
        /// Raised on every assignment, even when the value is unchanged, like the other setters
        /// here.
        /// </summary>
        private bool isBusy;

        public bool IsBusy
        {
            get { return isBusy; }
            set
            {
                isBusy = value;
                RaisePropertyChanged("IsBusy");
            }
        }


        /// <summary>
        /// To hold the command object for Set command
        /// </summary>
        public RelayCommand<string> SetModelCommand { get; set; }
    }
}
