using System.Windows.Controls;

namespace NorveRex.Views.TestStandards.SubViews
{
    /// <summary>
    /// EUT tab of the software test standard screens: the measured parameters, the test conditions
    /// typed in for the report, the waveform and current-harmonics panels the controllers capture
    /// for the report, and the current spectrum.
    /// </summary>
    public partial class TestStandardEutParameterControl : UserControl
    {
        public TestStandardEutParameterControl()
        {
            InitializeComponent();
        }
    }
}
