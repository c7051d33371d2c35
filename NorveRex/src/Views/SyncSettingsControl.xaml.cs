/*
 * XAML view code-behind that loads its markup and reports its class name and a fixed title.
 */
using PowerSeries.UiPlugin.Core;

namespace NorveRex.Views
{
    public partial class SyncSettingsControl : IView
    {
        public SyncSettingsControl() => InitializeComponent();

        /// <summary>
        /// nameof tracks the class name, so renaming the class changes this value.
        /// </summary>
        public string ViewName => nameof(SyncSettingsControl);

        public string ViewTitle => "SyncSettingsControl";
    }
}
