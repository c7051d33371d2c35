using System.Windows.Controls;

namespace NorveRex.Views.Calibration.CalHFOutput
{
    /// <summary>
    /// Interaction logic for CalHFOutputControl.xaml: the phase and frequency to calibrate, the
    /// set and measured voltage, and the high-frequency calibration factors per phase.
    /// </summary>
    public partial class CalHFOutputControl : UserControl
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public CalHFOutputControl()
        {
            InitializeComponent();
        }
    }
}
