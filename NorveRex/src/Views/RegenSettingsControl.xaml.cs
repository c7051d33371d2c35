using PowerSeries.UiPlugin.Core;
using System.Windows.Controls;

namespace NorveRex.Views
{
    /// <summary>
    /// Interaction logic for RegenSettingsControl.xaml: the regenerative limits of the shared
    /// steady state. RegenSettingsViewController sends each changed limit to the device.
    /// </summary>
    public partial class RegenSettingsControl : UserControl, IView
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public RegenSettingsControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Name of the view
        /// </summary>
        public string ViewName
        {
            get { return typeof(RegenSettingsControl).Name; }
        }

        /// <summary>
        /// Title of the view
        /// </summary>
        public string ViewTitle
        {
            get { return "Regenerative Control Settings"; }
        }
    }
}
