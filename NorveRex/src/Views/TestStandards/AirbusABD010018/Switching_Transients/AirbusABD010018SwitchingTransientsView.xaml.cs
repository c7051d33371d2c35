/*
 * Code-behind for a WPF user control whose only behaviour is building its visual tree from the
 * paired XAML markup.
 */
using System.Windows.Controls;

namespace NorveRex.Views.TestStandards.AirbusABD010018.Switching_Transients
{
    /// <summary>
    /// Interaction logic for AirbusABD010018SwitchingTransientsView.xaml
    /// </summary>
    public partial class AirbusABD010018SwitchingTransientsView : UserControl
    {
        public AirbusABD010018SwitchingTransientsView()
        {
            // Loads the compiled XAML content; without this call the control renders empty and its
            // named elements stay unset.
            InitializeComponent();
        }
    }
}
