using NorveRex.Views.TestStandards.Core;
using NorveRex.Views.TestStandards.Entities;
using NorveRex.Views.TestStandards.AirbusABD010018.Software.Revisions;

namespace NorveRex.Views.TestStandards.AirbusABD010018.Software
{
    /// <summary>
    /// Airbus ABD0100.1.8 software test screen: runs the selected test sections of the chosen revision on the source, as the DO-160 controller does.
    /// </summary>
    public class AirbusABD010018SoftwareViewController : TestStandardSoftwareViewControllerBase
    {
        private static readonly AirbusABD010018SoftwareView _view;
        private static readonly AirbusABD010018SoftwareViewModel _viewModel;

        /// <summary>
        /// The one instance; the main window shows its view.
        /// </summary>
        public static readonly AirbusABD010018SoftwareViewController Instance;

        /// <summary>
        /// Static setup runs once per process: the view model and view are shared by every use of
        /// this screen, and the single Instance is created last so its constructor can wire
        /// handlers onto the view that already exists.
        /// </summary>
        static AirbusABD010018SoftwareViewController()
        {
            _viewModel = new AirbusABD010018SoftwareViewModel();
            _view = new AirbusABD010018SoftwareView();
            Instance = new AirbusABD010018SoftwareViewController();
        }

        /// <summary>
        /// Private so that Instance is the only object.
        /// </summary>
        private AirbusABD010018SoftwareViewController()
            : base(_view, _view.TestSetup, _view.TestEutParameter, _view.TestReport, _view.EUTTabControl, _view.EUTTab, _viewModel,
                "AirbusABD010018", "ABD 0100.1.8", "ABD010018", "Airbus ABD0100.1.8",
                new AirbusABD010018TestRevisionD(), new AirbusABD010018TestRevisionE())
        {
        }

        /// <summary>
        /// The view model's measurements.
        /// </summary>
        protected override TestStandardSoftwareMeasurementsData MeasurementsData
        {
            get { return _viewModel.TestStandardSoftwareMeasurementsData; }
            set { _viewModel.TestStandardSoftwareMeasurementsData = value; }
        }

        /// <summary>
        /// Fills the view model's test frequency list.
        /// </summary>
        protected override void LoadFrequencies()
        {
            _viewModel.LoadFrequencies();
        }

        /// <summary>
        /// Rebuilds the view model's EUT parameter rows.
        /// </summary>
        protected override void LoadEUTParametrs()
        {
            _viewModel.LoadEUTParametrs();
        }
    }
}
