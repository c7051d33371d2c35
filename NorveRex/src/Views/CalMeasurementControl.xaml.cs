namespace NorveRex.Views
{
    using System.Windows.Controls;
    using PowerSeries.UiPlugin.Core;

    /// <summary>
    /// Interaction logic for CalMeasurementControl.xaml
    /// </summary>
    public partial class CalMeasurementControl : UserControl, IView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CalMeasurementControl" /> class.
        /// </summary>
        public CalMeasurementControl()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Gets the name of the view.
        /// </summary>
        /// <value>The name of the view.</value>
        public string ViewName
        {
            // The name comes from the type, so it follows a rename of the class.
            get { return typeof(CalMeasurementControl).Name; }
        }

        /// <summary>
        /// Gets the title of the view.
        /// </summary>
        /// <value>The title.</value>
        public string ViewTitle
        {
            // This fixed text is the title shown for this page; the password field in the markup
            // has no handler here.
            get { return "Calibration - Measurement"; }
        }
    }
}
