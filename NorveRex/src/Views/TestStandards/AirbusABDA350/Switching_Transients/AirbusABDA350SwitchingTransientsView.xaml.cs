/*
 * A WPF user control with no logic of its own, only its XAML layout.
 */
using System.Windows.Controls;

namespace NorveRex.Views.TestStandards.AirbusABDA350.Switching_Transients
{
    public partial class AirbusABDA350SwitchingTransientsView : UserControl
    {
        public AirbusABDA350SwitchingTransientsView()
        {
            // Loads the XAML layout; controls named in the markup are null until this runs.
            InitializeComponent();
        }
    }
}
