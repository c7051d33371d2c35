using System.Windows.Controls;

namespace NorveRex.Views.IecTestStandards.SubViews
{
    /// <summary>
    /// Test Report tab of the IEC 61000-4-x and SEMI F47 screens; the controllers hand the built report
    /// to iecReport.
    /// </summary>
    public partial class IecTestStandardReportControl : UserControl
    {
        public IecTestStandardReportControl()
        {
            InitializeComponent();
        }
    }
}
