/*
 * Code-behind for a WPF user control; its constructor just loads the control's XAML layout.
 */
using System.Windows.Controls;

namespace NorveRex.Views
{
    public partial class WHMeasurementControl : UserControl
    {
        public WHMeasurementControl()
        {
            InitializeComponent();
        }
    }
}
