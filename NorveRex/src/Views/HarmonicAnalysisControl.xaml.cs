/*
 * A WPF user control implementing IView that reports its own class name as its name and a fixed
 * title.
 */
using PowerSeries.UiPlugin.Core;
using System.Windows.Controls;

namespace NorveRex.Views
{
    public partial class HarmonicAnalysisControl : UserControl, IView
    {
        public HarmonicAnalysisControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Taken from the type, so renaming the class changes this value.
        /// </summary>
        public string ViewName => typeof(HarmonicAnalysisControl).Name;
        public string ViewTitle => "Harmonics Analysis";
    }
}
