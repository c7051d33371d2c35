using System;
using System.Windows;
using System.Windows.Threading;

namespace NorveRex.Views.TestStandards.Core
{
    /// <summary>
    /// Helpers for the chart panels that are captured into report images.
    /// </summary>
    public static class UIElementExtensions
    {
        /// <summary>
        /// Lets the dispatcher finish its pending layout and render work for the element, so that a
        /// capture taken right after shows the data just bound to it.
        /// </summary>
        public static void Refresh(this UIElement uiElement)
        {
            uiElement.UpdateLayout();
            uiElement.Dispatcher.Invoke(DispatcherPriority.Render, new Action(() => { }));
        }
    }
}
