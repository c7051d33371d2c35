/*
 * Code-behind for a WPF user control. The constructor loads its XAML, and the two IView properties
 * return a fixed name and title.
 */
using PowerSeries.UiPlugin.Core;
using System;

namespace NorveRex.Views
{
    /// <summary>
    /// Interaction logic for TransientFileConversionControl.xaml
    /// </summary>
    public partial class TransientFileConversionControl : System.Windows.Controls.UserControl, IView
    {
        public TransientFileConversionControl()
        {
            InitializeComponent();
        }
        public string ViewName
        {
            // The value comes from the class name, so renaming the class changes it.
            get { return typeof(TransientFileConversionControl).Name; }
        }
        public string ViewTitle
        {
            get { return "Converter"; }
        }
    }
}
