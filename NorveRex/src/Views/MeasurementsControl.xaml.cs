using PowerSeries.UiPlugin.Core;
using System.Windows.Controls;

namespace NorveRex.Views
{
    /// <summary>
    /// Interaction logic for MeasurementsControl.xaml: the phases, the measure mode and interval,
    /// the data log file and the table of readings per phase. It binds to MeasurementsViewModel.
    /// </summary>
    public partial class MeasurementsControl : UserControl, IView
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public MeasurementsControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Name of the view
        /// </summary>
        public string ViewName
        {
            get { return typeof(MeasurementsControl).Name; }
        }

        /// <summary>
        /// Title of the view
        /// </summary>
        public string ViewTitle
        {
            get { return "Standard Measurements"; }
        }
    }
}
