using System.Windows.Controls;
using PowerSeries.UiPlugin.Core;

namespace NorveRex.Views.TestStandards.MIL1399.Software
{
    /// <summary>
    /// MIL1399-Software screen: the Test Setup, EUT and Report tabs shared by the software test standards.
    /// </summary>
    public partial class MIL1399SoftwareView : UserControl, IView
    {
        public MIL1399SoftwareView()
        {
            InitializeComponent();
        }

        public string ViewName
        {
            get { return "MIL1399-Software"; }
        }

        public string ViewTitle
        {
            get { return "MIL1399-Software"; }
        }
    }
}
