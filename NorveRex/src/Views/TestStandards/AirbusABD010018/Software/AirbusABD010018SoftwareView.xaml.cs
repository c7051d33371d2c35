/*
 * A WPF user control, exposed through IView, that builds its XAML layout on construction and
 * returns the same fixed string as both its name and title.
 */
namespace NorveRex.Views.TestStandards.AirbusABD010018.Software {

    /// <summary>
    /// AirbusABD010018SoftwareView
    /// </summary>
    public partial class AirbusABD010018SoftwareView : System.Windows.Controls.UserControl, PowerSeries.UiPlugin.Core.IView {

        public AirbusABD010018SoftwareView() {
            // Builds the XAML-defined child elements; without this call the control has no
            // content.
            InitializeComponent();
        }

        public string ViewName {
            get {
                return "AirbusABD010018-Software";
            }
        }

        public string ViewTitle {
            get {
                return "AirbusABD010018-Software";
            }
        }
    }
}
