using System.Windows.Controls;

namespace NorveRex.Views.Calibration
{
    /// <summary>
    /// Interaction logic for SQCalReportControl.xaml. The content shows the template the view
    /// model names: the application's password template first, then this view's
    /// CalibrationReportTemplate with the coefficient tables of each calibration section.
    /// </summary>
    public partial class SQCalReportControl : UserControl
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public SQCalReportControl()
        {
            InitializeComponent();
        }
    }
}
