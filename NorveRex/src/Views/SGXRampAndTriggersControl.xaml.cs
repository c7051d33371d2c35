/*
 * WPF user control that loads its XAML layout and reports, through IView, a view name and a fixed
 * title.
 */
using PowerSeries.UiPlugin.Core;
using System.Windows.Controls;

namespace NorveRex.Views
{
    public partial class SGXRampAndTriggersControl : UserControl, IView
    {
        public SGXRampAndTriggersControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Derived from the class name, so renaming the class changes this value.
        /// </summary>
        public string ViewName => typeof(SGXRampAndTriggersControl).Name;

        public string ViewTitle => "Ramp and Triggers";
    }
}
