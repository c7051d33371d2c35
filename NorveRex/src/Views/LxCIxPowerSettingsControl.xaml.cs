/*
 * WPF user control code-behind that builds its XAML-defined content when constructed and exposes a
 * view name and display title through IView.
 */
using System.Windows;
using System.Windows.Controls;

namespace NorveRex.Views
{
    using PowerSeries.UiPlugin.Core;
    /// <summary>
    /// Interaction logic for LxCIxPowerSettingsControl.xaml
    /// </summary>
    public partial class LxCIxPowerSettingsControl : UserControl, IView
    {

        public LxCIxPowerSettingsControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Taken from the type itself, so it yields "LxCIxPowerSettingsControl" and follows any
        /// class rename.
        /// </summary>
        public string ViewName => typeof( LxCIxPowerSettingsControl ).Name;

        public string ViewTitle => "Power on Settings";
    }
}
