using System.Windows.Controls;

namespace NorveRex.Views
{
    /// <summary>
    /// Interaction logic for DataLogFilesControl.xaml. DataLogFilesViewModel declares no members,
    /// so the view binds nothing.
    /// </summary>
    public partial class DataLogFilesControl : UserControl
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public DataLogFilesControl()
        {
            InitializeComponent();
        }
    }
}
