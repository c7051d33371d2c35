/*
 * Code-behind for a WPF user control whose constructor does nothing but load its XAML layout.
 */
namespace NorveRex.Views
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for ENorIEC_610000_4_17Control.xaml
    /// </summary>
    public partial class ENorIEC_610000_4_17Control : UserControl
    {
        public ENorIEC_610000_4_17Control()
        {
            // Builds the XAML-declared content; without this call the control stays empty and
            // named elements remain null.
            InitializeComponent();
        }
    }
}
