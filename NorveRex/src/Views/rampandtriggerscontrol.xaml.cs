/*
 * Code-behind for a WPF user control whose content is declared entirely in its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace NorveRex.Views
{
    /// <summary>
    /// Interaction logic for RampAndTriggersControl.xaml
    /// </summary>
    public partial class RampAndTriggersControl : UserControl
    {
        public RampAndTriggersControl()
        {
            // Builds the XAML elements; named child elements stay null until this runs.
            InitializeComponent();
        }
    }
}
