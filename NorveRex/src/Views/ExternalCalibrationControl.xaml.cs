using PowerSeries.UiPlugin.Core;
using System.Windows.Controls;

namespace NorveRex.Views
{
    /// <summary>
    /// Interaction logic for ExternalCalibrationControl.xaml: shows the template the view model
    /// names, for the external gain control (RPV) and external signal input calibrations.
    /// </summary>
    public partial class ExternalCalibrationControl : UserControl, IView
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public ExternalCalibrationControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Name of the view
        /// </summary>
        public string ViewName
        {
            get { return typeof(ExternalCalibrationControl).Name; }
        }

        /// <summary>
        /// Title of the view, set by its controller.
        /// </summary>
        public string ViewTitle { get; set; }
    }
}
