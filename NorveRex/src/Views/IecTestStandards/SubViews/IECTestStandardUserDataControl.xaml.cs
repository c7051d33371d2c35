using System.Windows.Controls;

namespace NorveRex.Views.IecTestStandards.SubViews
{
    /// <summary>
    /// Observations tab of the IEC 61000-4-x and SEMI F47 screens: the test conditions (UserData) and
    /// the operator's observations that go into the report.
    /// </summary>
    public partial class IECTestStandardUserDataControl : UserControl
    {
        public IECTestStandardUserDataControl()
        {
            InitializeComponent();
        }
    }
}
