/*
 * Supplies the IViewController members for PowerSettingsViewController as one part of a partial
 * class.
 */
using PowerSeries.UiPlugin.Core;


using PowerSeries.Communication.Contracts;
using PowerSeries.DeviceDescription;

using PowerSeries.Common;

namespace NorveRex.Views
{
    public partial class PowerSettingsViewController: IViewController
    {
        /// <summary>
        /// Both arguments are passed by reference, so assigning either parameter here would replace
        /// the caller's variable.
        /// </summary>
        public void Init(ref IView view, ref IViewModel viewModel)
        {

        }

        public void Run()
        {
   
        }
    }
}
