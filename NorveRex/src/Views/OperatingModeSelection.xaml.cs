/*
 * WPF user control code-behind that loads its XAML-defined content on construction and reports its
 * name and title through IView.
 */
using System.Windows;
using System.Windows.Controls;

namespace NorveRex.Views
{
    using PowerSeries.UiPlugin.Core;
    /// <summary>
    /// Interaction logic for OperatingModeSelection.xaml
    /// </summary>
    public partial class OperatingModeSelection : UserControl, IView
    {

        public OperatingModeSelection()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Yields "OperatingModeSelection" and follows any rename of the class, unlike the fixed
        /// title string below.
        /// </summary>
        public string ViewName => typeof( OperatingModeSelection ).Name;

        public string ViewTitle => "Operating Mode Selection";

    }


}
