using PowerSeries.UiPlugin.Core;
using PowerSeries.Mvvm.Commands;


using PowerSeries.Communication.Contracts;
using PowerSeries.DeviceDescription;

using PowerSeries.Common;

namespace NorveRex.Views
{
    public class PowerSettingsViewController: IViewController
    {
        /// <summary>
        /// Static, so all controller instances share this view and view model.
        /// </summary>
        private static PowerSettingsControl view;
        private static PowerSettingsViewModel viewModel;

       
        /// <summary>
        /// Neither ref argument is reassigned, so callers keep what they passed.
        /// </summary>
        public void Init(ref IView view, ref IViewModel viewModel)
        {

        }

        public void Run()
        {
   
        }
    }
}
