/*
 * A WPF user control whose content comes from its paired XAML and which reports fixed name and
 * title strings through the IView properties it implements.
 */
using System.Windows;
using System.Windows.Controls;

namespace NorveRex.Views.TestStandards.Boeing787.Software
{
    /// <summary>
    /// Interaction logic for Boeing787SoftwareView.xaml
    /// </summary>
    public partial class Boeing787SoftwareView : System.Windows.Controls.UserControl, PowerSeries.UiPlugin.Core.IView
    {
        public Boeing787SoftwareView()
        {
            // Builds the elements declared in the XAML; without this call the control shows
            // nothing.
            InitializeComponent();
        }
        public string ViewName
        {
            get
            {
                return "Boeing787-Software";
            }
        }
        /// <summary>
        /// Returns the same literal as ViewName, but separately, so editing one leaves the other
        /// unchanged.
        /// </summary>
        public string ViewTitle
        {
            get
            {
                return "Boeing787-Software";
            }
        }
    }
}
