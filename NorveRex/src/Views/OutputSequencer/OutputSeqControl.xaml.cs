using System.Windows.Controls;

namespace NorveRex.Views.OutputSequencer
{
    /// <summary>
    /// Interaction logic for OutputSeqControl.xaml: one step grid per phase, the sequence
    /// options, the run and file buttons, and the report tab. The grid columns follow the field
    /// order that OutputSeqViewController reads back from a saved .seq file, and the Frequency,
    /// Voltage and Current columns carry the unique names its cell validation checks.
    /// </summary>
    public partial class OutputSeqControl : UserControl
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public OutputSeqControl()
        {
            InitializeComponent();
        }
    }
}
