/*
 * Picks the data template that WPF uses for a SteadyStateControlViewModel. The DcModeTemplate
 * application resource is used when the checked VoltageModes entry's Value parses to
 * VoltageMode.DC, and the AcModeTemplate resource is used for any other mode.
 */
using NorveRex.Views;
using PowerSeries.Common.Enums;
using PowerSeries.Core.Mvvm.Helpers;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace NorveRex.TemplateSelectors
{
    public class DeviceInterfaceTemplateSelector : DataTemplateSelector
    {
        private DataTemplate DcModeTemplate { get; set; }
        private DataTemplate AcModeTemplate { get; set; }
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item is SteadyStateControlViewModel)
            {
                var temp = item as SteadyStateControlViewModel;
                // Design mode returns null before VoltageModes is read. Items of any other type
                // also get null, which leaves WPF to its default presentation.
                if (DesignerProperties.GetIsInDesignMode((DependencyObject)(Application.Current.MainWindow)))
                {
                    return null;
                }
                else if (Utilities.ParseEnum<VoltageMode>(temp.VoltageModes.FirstOrDefault(x => x.IsChecked).Value.ToString()) == VoltageMode.DC)
                    return Application.Current.FindResource("DcModeTemplate") as DataTemplate;
                return Application.Current.FindResource("AcModeTemplate") as DataTemplate;
            }
            return null;
        }
    }
}
