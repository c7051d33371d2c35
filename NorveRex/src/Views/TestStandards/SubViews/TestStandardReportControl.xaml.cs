using System.Windows.Controls;

namespace NorveRex.Views.TestStandards.SubViews
{
    /// <summary>
    /// Report tab of the software test standard screens; the controllers hand the built report to
    /// ReportViewer1.
    /// </summary>
    public partial class TestStandardReportControl : UserControl
    {
        public TestStandardReportControl()
        {
            InitializeComponent();
        }
    }
}
