using NorveRex.Controller;
using NorveRex.PresentationEntities;

namespace NorveRex.Views.TestStandards.HarmonicLimit
{
    /// <summary>
    /// The view and view model are static, so every controller instance shares the same pair.
    /// </summary>
    public class HarmonicLimits_IEC_32ViewController
    {
        /// <summary>
        /// Runs once per application domain, so the view and its DataContext are set up before any
        /// instance is constructed.
        /// </summary>
        static HarmonicLimits_IEC_32ViewController()
        {
            view = new HarmonicLimits_IEC_32();
            viewModel = new HarmonicLimits_IEC_32ViewModel();
            view.DataContext = viewModel;
        }

        public HarmonicLimits_IEC_32ViewController()
        {
            // Resolves the application controller by its registered name. Each new instance
            // registers the same shared view model again.
            controller = DeviceContext.Instance.UnityContainer.Resolve(typeof(ApplicationController), "ApplicationController") as ApplicationController;
            controller.RegisterViewModel(this.ViewModel);
        }

        public HarmonicLimits_IEC_32 View
        {
            get
            {
                return view;
            }
            private set
            {
                view = value;
            }
        }

        public HarmonicLimits_IEC_32ViewModel ViewModel
        {
            get
            {
                return viewModel;
            }
            private set
            {
                viewModel = value;
            }
        }

        public string Name
        {
            get
            { return typeof(HarmonicLimits_IEC_32ViewController).Name; }
        }

        /// <summary>
        /// The display text is fixed here and does not depend on Name.
        /// </summary>
        public string ViewName
        {
            get
            {
                return "HarmonicLimits IEC 32/3";
            }
        }

        /// <summary>
        /// Static filed with having view refernce. No other member should 
        /// refer HarmonicLimits_IEC_32 anywhere in code other than here.
        /// </summary>
        private static HarmonicLimits_IEC_32 view;

        /// <summary>
        /// Static filed with having view model refernce. No other member should 
        /// refer HarmonicLimits_IEC_32ViewModel anywhere in code other than here.
        /// </summary>
        private static HarmonicLimits_IEC_32ViewModel viewModel;

        /// <summary>
        /// Reference controller instance
        /// </summary>
        private ApplicationController controller;
    }
}
