using System.Windows.Controls;

namespace NorveRex.Views
{
    /// <summary>
    /// Interaction logic for HarmonicsControl.xaml: the table of odd and even harmonics, the graph
    /// of the waveform they make or of their amplitudes, and the dialog that names the waveform
    /// transferred to the source.
    /// </summary>
    public partial class HarmonicsControl : UserControl
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public HarmonicsControl()
        {
            InitializeComponent();
        }
    }
}
