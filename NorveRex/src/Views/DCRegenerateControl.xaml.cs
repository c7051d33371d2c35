using System.Windows.Controls;

namespace NorveRex.Views
{
    /// <summary>
    /// Interaction logic for DCRegenerateControl.xaml: the regenerate limits, the phases to set
    /// and to query, and the regenerate on/off switch, bound to DCRegenerateViewModel.
    /// </summary>
    public partial class DCRegenerateControl : UserControl
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public DCRegenerateControl()
        {
            InitializeComponent();
        }
    }
}
