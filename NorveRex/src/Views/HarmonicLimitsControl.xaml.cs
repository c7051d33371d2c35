/*
 * A WPF user control whose constructor does nothing but build its XAML-declared content.
 */
using System.Windows;
using System.Windows.Controls;
using Telerik.Reporting;
using Telerik.Windows.Controls;

namespace NorveRex.Views
{
    public partial class HarmonicLimitsControl : UserControl
    {
        public HarmonicLimitsControl()
        {
            // Named XAML elements stay null until this call runs.
            this.InitializeComponent();
        }
    }
}
