using System.Windows.Controls;


namespace NorveRex.Views
{
    /// <summary>
    /// Interaction logic for AirbusAMDDCRippleView.xaml
    /// </summary>
    public partial class AirbusAMDDCRippleView : UserControl
    {
        /// <summary>
        /// Plain view with no IView members, so it reports no name or title to the host shell.
        /// </summary>
        public AirbusAMDDCRippleView()
        {
            InitializeComponent();
        }
    }
}
