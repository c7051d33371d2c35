/*
 * Code-behind for a WPF user control whose constructor only loads the control's XAML-defined
 * content, adding no state or behaviour of its own.
 */
using NorveRex;
using PowerSeries.UiPlugin.Core;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;

namespace NorveRex.Views
{
    /// <summary>
    /// Interaction logic for ENorIEC_610000_4_28Control.xaml
    /// </summary>
    public partial class ENorIEC_610000_4_28Control : UserControl
    {
        public ENorIEC_610000_4_28Control()
        {
            // Builds the elements declared in the markup; without this call the control renders
            // empty.
            InitializeComponent();

        }
    }
}
