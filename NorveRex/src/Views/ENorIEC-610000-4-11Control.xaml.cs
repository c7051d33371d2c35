/*
 * Code-behind for a WPF user control; its constructor only loads the control's XAML-defined
 * layout.
 */
using System.Windows.Controls;

namespace NorveRex.Views
{
    /// <summary>
    /// Interaction logic for ENorIEC_610000_4_11Control.xaml
    /// </summary>
    public partial class ENorIEC_610000_4_11Control : UserControl
    {
        public ENorIEC_610000_4_11Control()
        {
            // Builds the elements declared in XAML, so named elements stay null until this runs.
            InitializeComponent();

        }

    }
}
