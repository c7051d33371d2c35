/*
 * Backs a WPF user control whose constructor only builds the visual tree declared in its paired
 * XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace NorveRex.Views.Calibration
{
    /// <summary>
    /// Interaction logic for CalChkOutputControl.xaml
    /// </summary>
    public partial class CalChkOutputControl : UserControl
    {
        public CalChkOutputControl()
        {
            // Named elements declared in the XAML stay null until this call has run.
            InitializeComponent();
        }
    }
}
