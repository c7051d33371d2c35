using System.Windows.Controls;

namespace NorveRex.Views.TestStandards.SubViews
{
    /// <summary>
    /// Test Setup tab of the software test standard screens: revision, category, run options, the
    /// section grid (testSectionGrid) and the step grid (TestDataGrid) that the controllers drive.
    /// </summary>
    public partial class TestStandardTestSetupControl : UserControl
    {
        public TestStandardTestSetupControl()
        {
            InitializeComponent();
        }
    }
}
