using System.Windows.Controls;

namespace NorveRex.Views
{
    /// <summary>
    /// Interaction logic for FaultMonitorControl.xaml: the enable switch, one button per cabinet
    /// coloured by its fault state, the fault text of the chosen cabinet and the clear button.
    /// </summary>
    public partial class FaultMonitorControl : UserControl
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public FaultMonitorControl()
        {
            InitializeComponent();
        }
    }
}
