/*
 * Code-behind for a WPF user control whose constructor only loads its XAML. Unlike the converter
 * control, it does not implement IView.
 */
using System.Windows.Controls;
using System.Windows;
using PowerSeries.UiPlugin.Core;

namespace NorveRex.Views
{
    /// <summary>
    /// Interaction logic for TransientListEditorControl.xaml
    /// </summary>
    public partial class TransientListEditorControl : System.Windows.Controls.UserControl
    {
        public TransientListEditorControl()
        {
            InitializeComponent();
        }
    }
}
