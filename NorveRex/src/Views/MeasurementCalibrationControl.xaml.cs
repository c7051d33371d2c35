using PowerSeries.UiPlugin.Core;
using System.Windows.Controls;

namespace NorveRex.Views
{
    /// <summary>
    /// Interaction logic for MeasurementCalibrationControl.xaml: shows the template the view model
    /// names, for the measurement calibrations.
    /// </summary>
    public partial class MeasurementCalibrationControl : UserControl, IView
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public MeasurementCalibrationControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Name of the view
        /// </summary>
        public string ViewName
        {
            get { return typeof(MeasurementCalibrationControl).Name; }
        }

        /// <summary>
        /// Title of the view, set by its controller.
        /// </summary>
        public string ViewTitle { get; set; }
    }
}
