using PowerSeries.Core.Mvvm;
using PowerSeries.UiPlugin.Core;

namespace NorveRex.Views
{
    /// <summary>
    /// A menu or toolbox entry that the device description defines (not a plug-in). Its CommandParamter is the name of the
    /// view controller that ShowView opens for it.
    /// </summary>
    public class LocalMenuItem : PropertyChangedBase, IMenuItem
    {
        private bool isEnabled;

        /// <summary>
        /// Gets or sets the identifier from the device description.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the name from the device description.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the text shown in the menu and as the tab title.
        /// </summary>
        public string DisplayName { get; set; }

        /// <summary>
        /// Gets or sets the name of the view controller that ShowView opens.
        /// </summary>
        public string CommandParamter { get; set; }

        /// <summary>
        /// Gets the name of the view controller the entry opens.
        /// </summary>
        public string ViewControllerName
        {
            get { return CommandParamter; }
        }

        /// <summary>
        /// Gets or sets the name of the menu group the entry is shown in.
        /// </summary>
        public string MenuGroupName { get; set; }

        /// <summary>
        /// Gets or sets the view controller of the entry; ShowView finds the controller by its name instead.
        /// </summary>
        public IViewController ViewController { get; set; }

        /// <summary>
        /// Gets or sets whether the entry can be chosen; a menu already shown follows the change.
        /// </summary>
        public bool IsEnabled
        {
            get { return isEnabled; }
            set { isEnabled = value; RaisePropertyChanged("IsEnabled"); }
        }

        /// <summary>
        /// Gets or sets whether the entry needs a licence.
        /// </summary>
        public bool IsLicencedItem { get; set; }
    }
}
