/*
 * Holds only a standard's name; its setter raises no change notification.
 */
using PowerSeries.Core.Mvvm;
using PowerSeries.UiPlugin.Core;

namespace NorveRex.Views.TestStandards
{
    public class TestStandard : PropertyChangedBase, ITestStandard
    {
        public string TestStandardName { get; set; }
    }
}
