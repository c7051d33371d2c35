/*
 * Partial class completing a XAML-defined control; its constructor only loads the markup, so its
 * content comes from the XAML.
 */
using System.ComponentModel.Composition;
using System.Windows;
using PowerSeries.Services;
using Telerik.ReportViewer.Wpf;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Docking;

namespace NorveRex.Views.Calibration
{
    /// <summary>
    /// Interaction logic for CalReportControl.xaml
    /// </summary>
    public partial class CalReportControl
    {
        public CalReportControl()
        {
            // Generated from the XAML, this call must run before any named elements are accessed.
            InitializeComponent();
        }
    }
}
