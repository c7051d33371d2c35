using System.Windows.Controls;
using PowerSeries.UiPlugin.Core;

namespace NorveRex.Views.TestStandards.AirbusABDA350.Software
{
    /// <summary>
    /// AirbusABDA350-Software screen: the Test Setup, EUT and Report tabs shared by the software test standards.
    /// </summary>
    public partial class AirbusABDA350SoftwareView : UserControl, IView
    {
        public AirbusABDA350SoftwareView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The name of the view.
        /// </summary>
        public string ViewName
        {
            get { return "AirbusABDA350-Software"; }
        }

        /// <summary>
        /// The title of the view's tab.
        /// </summary>
        public string ViewTitle
        {
            get { return "AirbusABDA350-Software"; }
        }
    }
}
