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

        /// <summary>
        /// The name of the view.
        /// </summary>
        public string ViewName
        {
            get { return "MIL1399-Software"; }
        }

        /// <summary>
        /// The title of the view's tab.
        /// </summary>
        public string ViewTitle
        {
            get { return "MIL1399-Software"; }
        }
    }
}
