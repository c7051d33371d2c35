/*
 * WPF control code-behind that loads its XAML, then keeps its data context as a typed view model.
 */
using System.Windows.Controls;

namespace NorveRex.Views
{
    public partial class ENorIEC_610000_4_13Control : UserControl

    {
        
        private ENorIEC_610000_4_13ViewModel viewModel;

        public ENorIEC_610000_4_13Control()
        {
            this.InitializeComponent();
            // Read once after InitializeComponent; null if the data context is unset or of another
            // type.
            this.viewModel = this.DataContext as ENorIEC_610000_4_13ViewModel;
        }
    }
}
