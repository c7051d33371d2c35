using System.Windows.Controls;

namespace NorveRex.Views
{
    /// <summary>
    /// Interaction logic for MeasurementAnalysisControl.xaml. MeasurementAnalysisViewModel
    /// declares no members, so the view binds nothing.
    /// </summary>
    public partial class MeasurementAnalysisControl : UserControl
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public MeasurementAnalysisControl()
        {
            InitializeComponent();
        }
    }
}
