using System.Windows.Controls;

namespace NorveRex.Views
{
    /// <summary>
    /// Interaction logic for IEC413CalControl.xaml: the password, the calibration method and
    /// phase, the inter-harmonic test signal and the calibration value.
    /// </summary>
    public partial class IEC413CalControl : UserControl
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public IEC413CalControl()
        {
            InitializeComponent();
        }
    }
}
