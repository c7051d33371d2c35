/*
 * WPF user control code-behind whose only logic is a constructor that builds the XAML layout.
 */
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls.ChartView;

namespace NorveRex.Views.Arbitrary
{
    /// <summary>
    /// Interaction logic for ArbitraryControl.xaml
    /// </summary>
    public partial class ArbitraryControl : UserControl
    {
        public ArbitraryControl()
        {
            // Builds the markup-defined content; named elements are unset until this runs.
            InitializeComponent();
        }
    }
}
