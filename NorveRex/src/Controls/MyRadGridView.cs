using Telerik.Windows.Controls;

namespace NorveRex.Controls
{
    /// <summary>
    /// The grid of the transient list screens, under the name their views use for it.
    /// </summary>
    public class MyRadGridView : RadGridView
    {
    }
}
