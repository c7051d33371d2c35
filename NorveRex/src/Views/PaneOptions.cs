/*
 * Four public docking-pane permissions, each true unless a caller clears it.
 */
namespace NorveRex.Views
{
    public class PaneOptions
    {
        public bool CanFloat = true;
        public bool CanUserClose = true;
        public bool CanDockInDocumentHost = true;
        public bool CanUserPin = true;
    }

}
