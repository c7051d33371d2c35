/*
 * Backs a WPF user control and adds no behaviour beyond loading its XAML layout.
 */
using System.Windows.Controls;

namespace NorveRex.Views.TestStandards.HarmonicLimit
{
    /// <summary>
    /// Interaction logic for HarmonicLimits_IEC_32.xaml
    /// </summary>
    public partial class HarmonicLimits_IEC_32 : UserControl
    {
        public HarmonicLimits_IEC_32()
        {
            // Builds the elements declared in the XAML; without this call the control shows
            // nothing.
            InitializeComponent();
        }
    }
}
