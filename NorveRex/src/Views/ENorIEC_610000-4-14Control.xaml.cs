/*
 * WPF user control defined entirely by its XAML markup.
 */
namespace NorveRex.Views {
    
    public partial class ENorIEC_610000_4_14Control : System.Windows.Controls.UserControl {
        
        public ENorIEC_610000_4_14Control() {
            // Builds the elements declared in XAML.
            InitializeComponent();
        }
    }
}
