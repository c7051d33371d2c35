using PowerSeries.UiPlugin.Core;
using System.Windows.Controls;

namespace NorveRex.Views
{
    /// <summary>
    /// Interaction logic for DiskLibraryControl.xaml: the folder tree, the five waveform groups of
    /// the selected library folder and the download, delete and abort buttons.
    /// </summary>
    public partial class DiskLibraryControl : UserControl, IView
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public DiskLibraryControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Name of the view
        /// </summary>
        public string ViewName
        {
            get { return typeof(DiskLibraryControl).Name; }
        }

        /// <summary>
        /// Title of the view
        /// </summary>
        public string ViewTitle
        {
            get { return "Disk Waveform Library"; }
        }
    }
}
