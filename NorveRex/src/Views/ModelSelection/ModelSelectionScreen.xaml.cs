using System.Windows.Controls;

namespace NorveRex.Views.ModelSelection
{
    /// <summary>
    /// Interaction logic for ModelSelectionScreen.xaml: the product range, its models and the
    /// button that makes the chosen model current. ModelSelectionViewController fills the model
    /// list when cmbProductRange changes.
    /// </summary>
    public partial class ModelSelectionScreen : UserControl
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public ModelSelectionScreen()
        {
            InitializeComponent();
        }
    }
}
