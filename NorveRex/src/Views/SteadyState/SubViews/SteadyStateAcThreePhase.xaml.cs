using System.Windows;

namespace NorveRex.Views.SteadyState.SubViews
{
    /// <summary>
    /// Interaction logic for SteadyStateAcThreePhase.xaml
    /// </summary>
    public partial class SteadyStateAcThreePhase
    {
        /// <summary>
        /// Base class comes from the XAML root; InitializeComponent attaches voltage, current and
        /// three phase-angle fields to base handlers.
        /// </summary>
        public SteadyStateAcThreePhase()
        {
            InitializeComponent();
        }
    }
}
