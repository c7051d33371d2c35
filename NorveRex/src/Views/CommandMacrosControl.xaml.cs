/*
 * Code-behind for a user control whose constructor only loads the layout defined in its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace NorveRex.Views
{
    /// <summary>
    /// Interaction logic for CommandMacrosControl.xaml
    /// </summary>
    public partial class CommandMacrosControl : UserControl
    {
        public CommandMacrosControl()
        {
            InitializeComponent();
        }
    }
}
