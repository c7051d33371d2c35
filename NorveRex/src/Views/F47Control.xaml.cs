/*
 * Code-behind for a WPF user control whose constructor loads its XAML-defined layout.
 */
using PowerSeries.Communication.Contracts;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;

namespace NorveRex.Views
{
    /// <summary>
    /// Interaction logic for F47Control.xaml
    /// </summary>
    public partial class F47Control : UserControl
    {
        public F47Control()
        {
            // Builds the elements declared in the XAML; without this call the control shows
            // nothing.
            this.InitializeComponent();
        }
    }
}
