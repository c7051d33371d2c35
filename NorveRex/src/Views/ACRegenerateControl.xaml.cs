using System.Windows.Controls;

namespace NorveRex.Views
{
    /// <summary>
    /// Interaction logic for ACRegenerateControl.xaml: the regenerate limits, the phases to set
    /// and to query, and the regenerate on/off switch, bound to ACRegenerateViewModel.
    /// </summary>
    public partial class ACRegenerateControl : UserControl
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public ACRegenerateControl()
        {
            InitializeComponent();
        }
    }
}
