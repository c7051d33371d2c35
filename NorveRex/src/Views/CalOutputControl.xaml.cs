/*
 * WPF user control that reports its view name and display title to the plugin framework through
 * IView.
 */
using PowerSeries.UiPlugin.Core;
using System.Windows.Controls;

namespace NorveRex.Views
{
    public partial class CalOutputControl : UserControl, IView
    {
        public CalOutputControl()
        {
            InitializeComponent();
        }

        public string ViewName
        {
            get
            {
                // Derived from the class name, so it yields "CalOutputControl" and changes if the
                // class is renamed.
                return typeof(CalOutputControl).Name;
            }
        }

        public string ViewTitle
        {
            get
            {
                return "Calibration Output";
            }
        }
    }
}
