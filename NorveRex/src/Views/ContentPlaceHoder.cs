using System.Windows.Controls;

namespace NorveRex.Views
{
    /// <summary>
    /// The place in the main window where the screens open as tabs: it adds each new tab pane to the document host.
    /// </summary>
    public class ContentPlaceHoder
    {
        private readonly ItemsControl host;

        /// <summary>
        /// Creates the placeholder for the given document host of the main window.
        /// </summary>
        public ContentPlaceHoder(ItemsControl host)
        {
            this.host = host;
        }

        /// <summary>
        /// Adds a tab pane to the document host.
        /// </summary>
        public void AddItem(object item)
        {
            host.Items.Add(item);
        }
    }
}
