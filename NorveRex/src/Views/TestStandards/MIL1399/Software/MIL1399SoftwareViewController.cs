using NorveRex.Views.TestStandards.Core;
using NorveRex.Views.TestStandards.Entities;
using NorveRex.Views.TestStandards.MIL1399.Software.Revisions;

namespace NorveRex.Views.TestStandards.MIL1399.Software
{
    /// <summary>
    /// MIL-STD-1399 software test screen: runs the selected test sections of the chosen revision on the source, as the DO-160 controller does.
    /// </summary>
    public class MIL1399SoftwareViewController : TestStandardSoftwareViewControllerBase
    {
        private static readonly MIL1399SoftwareView _view;
        private static readonly MIL1399SoftwareViewModel _viewModel;

        /// <summary>
        /// The one instance; the main window shows its view.
        /// </summary>
        public static readonly MIL1399SoftwareViewController Instance;

        /// <summary>
        /// Static setup runs once per process: the view model and view are shared by every use of
        /// this screen, and the single Instance is created last so its constructor can wire
        /// handlers onto the view that already exists.
        /// </summary>
        static MIL1399SoftwareViewController()
        {
            _viewModel = new MIL1399SoftwareViewModel();
            _view = new MIL1399SoftwareView();
            Instance = new MIL1399SoftwareViewController();
        }

        /// <summary>
        /// Private so that Instance is the only object.
        /// </summary>
        private MIL1399SoftwareViewController()
            : base(_view, _view.TestSetup, _view.TestEutParameter, _view.TestReport, _view.EUTTabControl, _view.EUTTab, _viewModel,
                "MIL1399", "MIL 1399", "MIL1399", "MIL-STD-1399",
                new MIL1399TestRevisionA(), new MIL1399TestRevisionB())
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
