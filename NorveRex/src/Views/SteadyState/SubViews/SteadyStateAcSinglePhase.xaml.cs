using System.Windows;

namespace NorveRex.Views.SteadyState.SubViews
{
    /// <summary>
    /// Interaction logic for SteadyStateAcSinglePhase.xaml
    /// </summary>
    public partial class SteadyStateAcSinglePhase
    {
        /// <summary>
        /// Base class comes from the XAML root; InitializeComponent attaches only the voltage and
        /// current fields; no angle fields here.
        /// </summary>
        public SteadyStateAcSinglePhase()
        {
            InitializeComponent();
        }
    }
}
