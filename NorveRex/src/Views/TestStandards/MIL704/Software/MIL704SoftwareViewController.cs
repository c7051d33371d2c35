using NorveRex.Views.TestStandards.Core;
using NorveRex.Views.TestStandards.Entities;
using NorveRex.Views.TestStandards.MIL704.Software.Revisions;

namespace NorveRex.Views.TestStandards.MIL704.Software
{
    /// <summary>
    /// MIL-STD-704 software test screen: runs the selected test sections of the chosen revision on the source, as the DO-160 controller does.
    /// </summary>
    public class MIL704SoftwareViewController : TestStandardSoftwareViewControllerBase
    {
        private static readonly MIL704SoftwareView _view;
        private static readonly MIL704SoftwareViewModel _viewModel;

        /// <summary>
        /// The one instance; the main window shows its view.
        /// </summary>
        public static readonly MIL704SoftwareViewController Instance;

        /// <summary>
        /// Static setup runs once per process: the view model and view are shared by every use of
        /// this screen, and the single Instance is created last so its constructor can wire
        /// handlers onto the view that already exists.
        /// </summary>
        static MIL704SoftwareViewController()
        {
            _viewModel = new MIL704SoftwareViewModel();
            _view = new MIL704SoftwareView();
            Instance = new MIL704SoftwareViewController();
        }

        /// <summary>
        /// Private so that Instance is the only object.
        /// </summary>
        private MIL704SoftwareViewController()
            : base(_view, _view.TestSetup, _view.TestEutParameter, _view.TestReport, _view.EUTTabControl, _view.EUTTab, _viewModel,
                "MIL704", "MIL 704", "MIL704", "MIL-STD-704",
                new MIL704TestRevisionA(), new MIL704TestRevisionB(), new MIL704TestRevisionC(), new MIL704TestRevisionD(), new MIL704TestRevisionE(), new MIL704TestRevisionF())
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
