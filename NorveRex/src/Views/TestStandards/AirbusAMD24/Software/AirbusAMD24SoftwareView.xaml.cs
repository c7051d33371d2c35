/*
 * A WPF user control built from its XAML markup, exposing one fixed string as both its name and
 * title through IView.
 */
using System.Windows.Controls;
using PowerSeries.UiPlugin.Core;


namespace NorveRex.Views.TestStandards.AirbusAMD24.Software
{
    /// <summary>
    /// Interaction logic for AirbusAMD24SoftwareView.xaml
    /// </summary>
    public partial class AirbusAMD24SoftwareView : UserControl, IView
    {
        public AirbusAMD24SoftwareView()
        {
            // Loads the paired XAML markup; named elements stay null until this runs.
            InitializeComponent();
        }

        public string ViewName
        {
            get { return "AirbusAMD24-Software"; }
        }

        /// <summary>
        /// Returns the same literal as ViewName.
        /// </summary>
        public string ViewTitle
        {
            get { return "AirbusAMD24-Software"; }
        }
    }
}
