/*
 * Holds the converter screen's bindable state: the list of product ranges, the chosen range and
 * the path of the legacy file, each setter raising a change notification, plus two command slots
 * that the controller fills after construction.
 */
using Unity;
using NorveRex.Controller;
using NorveRex.PresentationEntities;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Telerik.Windows.Controls.GridView;

namespace NorveRex.Views
{
    public class TransientFileConversionViewModel : BaseViewModel
    {
        private ObservableCollection<string> productRanges;
        private string selectedProductRange;
        private string legacyFile;

        /// <summary>
        /// Starting with an empty collection gives bindings a non-null list before the controller
        /// replaces it.
        /// </summary>
        public TransientFileConversionViewModel()
        {
            this.ProductRanges = new ObservableCollection<string>(); 
        }

        /// <summary>
        /// Both commands stay null until the controller assigns them.
        /// </summary>
        public ICommand OpenFileCommand { get; set; }

        public ICommand ConvertFileCommand { get; set; }

        /// <summary>
        /// The setter swaps the whole collection and notifies, so bindings move to the new list;
        /// adding or clearing items is reported by the collection itself.
        /// </summary>
        public ObservableCollection<string> ProductRanges
        {
            get
            {
                return productRanges;
            }
            set
            {
                productRanges = value;
                RaisePropertyChanged("ProductRanges");
            }
        }

        /// <summary>
        /// The controller compares this value as exact text, so it must equal one of the range
        /// names the controller adds.
        /// </summary>
        public string SelectedProductRange
        {
            get
            {
                return selectedProductRange;
            }
            set
            {
                selectedProductRange = value;
                RaisePropertyChanged("SelectedProductRange");
            }
        }

        /// <summary>
        /// Set by the open command and read only when a conversion runs.
        /// </summary>
        public string LegacyFile
        {
            get
            {
                return legacyFile;
            }
            set
            {
                legacyFile = value;
                RaisePropertyChanged("LegacyFile");
            }
        }
    }
}
