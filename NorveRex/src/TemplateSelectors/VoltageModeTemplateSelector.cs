/*
 * Chooses between the DcModeTemplate and AcModeTemplate application resources for a
 * SteadyStateControlViewModel, according to which VoltageModes entry is checked. Items of other
 * types, and any item in design mode, get null.
 */
using NorveRex.Views;
using PowerSeries.Core.Mvvm.Helpers;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace NorveRex.TemplateSelectors
{
    public class VoltageModeTemplateSelector : DataTemplateSelector
    {
        private DataTemplate DcModeTemplate { get; set; }
        private DataTemplate AcModeTemplate { get; set; }
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item is SteadyStateControlViewModel)
            {
                var temp = item as SteadyStateControlViewModel;
                // Design mode is tested first. After it, Any(IsChecked) short-circuits the &&, so
                // FirstOrDefault is dereferenced only when a checked entry exists. For example, a
                // checked entry whose Value text is DC parses to VoltageMode.DC and selects the DC
                // template.
                if (System.ComponentModel.DesignerProperties.GetIsInDesignMode((DependencyObject)(Application.Current.MainWindow)))
                {
                    return null;
                }
                else if (temp.VoltageModes.Any(x => x.IsChecked) && Utilities.ParseEnum<PowerSeries.Common.Enums.VoltageMode>(temp.VoltageModes.FirstOrDefault(x => x.IsChecked).Value.ToString()) == PowerSeries.Common.Enums.VoltageMode.DC)
                    return Application.Current.FindResource("DcModeTemplate") as DataTemplate;
                // Anything that is not DC gets the AC template, also before the device's modes
                // are known (no VoltageModes entry checked).
                return Application.Current.FindResource("AcModeTemplate") as DataTemplate;
            }
            return null;
        }
    }
}
