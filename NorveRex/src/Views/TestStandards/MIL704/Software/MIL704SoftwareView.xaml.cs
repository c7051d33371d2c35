/*
 * A WPF user control that serves as an IView, reporting the same fixed string as both its name and
 * title.
 */
using System.Windows.Controls;
using PowerSeries.UiPlugin.Core;

namespace NorveRex.Views.TestStandards.MIL704.Software
{
    public partial class MIL704SoftwareView : UserControl, IView
    {
        private MIL704SoftwareViewModel viewModel;

        public MIL704SoftwareView()
        {
            // Builds the controls declared in the paired XAML markup.
            InitializeComponent();
        }

        public string ViewName
        {
            get { return "MIL704-Software"; }
        }

        public string ViewTitle
        {
            get { return "MIL704-Software"; }
        }
    }
}
