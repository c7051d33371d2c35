/*
 * Declares a user control that loads its XAML layout and meets IView by reporting its own class
 * name as view name and "Configuration Settings" as its title.
 */
using NorveRex.PresentationEntities;
using PowerSeries.UiPlugin.Core;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;

namespace NorveRex.Views
{
    public partial class ConfigurationSettingsControl : UserControl, IView
    {
        public ConfigurationSettingsControl()
        {
            InitializeComponent();
        }

        public string ViewName
        {
            get { return typeof(ConfigurationSettingsControl).Name; }
        }

        public string ViewTitle
        {
            get { return "Configuration Settings"; }
        }
    }
}
