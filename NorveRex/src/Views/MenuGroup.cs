using PowerSeries.Core.Mvvm;
using PowerSeries.UiPlugin.Core;
using System.Collections.Generic;

namespace NorveRex.Views
{
    /// <summary>
    /// A top-level menu of the main window with its entries.
    /// </summary>
    public class MenuGroup : PropertyChangedBase
    {
        private bool isEnabled = true;

        /// <summary>
        /// Starts with no entries, enabled.
        /// </summary>
        public MenuGroup()
        {
            MenuItmes = new List<IMenuItem>();
        }

        /// <summary>
        /// Gets or sets the identifier from the device description (a MenuGroupNameIds name).
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the menu text.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets the entries of the menu.
        /// </summary>
        public List<IMenuItem> MenuItmes { get; private set; }

        /// <summary>
        /// Gets or sets whether the menu can be opened.
        /// </summary>
        public bool IsEnabled
        {
            get { return isEnabled; }
            set { isEnabled = value; RaisePropertyChanged("IsEnabled"); }
        }
    }
}
