/*
 * Code-behind for a WPF user control whose layout and elements are defined in its paired XAML
 * markup.
 */
namespace NorveRex.Views
{
    using PowerSeries.Services;
    using System.Windows;
    using System.Windows.Controls;
    /// <summary>
    /// Interaction logic for ENorIEC_610000_4_29Control.xaml
    /// </summary>
    public partial class ENorIEC_610000_4_29Control : UserControl
    {
        public ENorIEC_610000_4_29Control()
        {
            // Builds the control's element tree from the XAML markup; without this call the
            // control would render empty.
            InitializeComponent();
        }
    }
}
