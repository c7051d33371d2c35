using System.Windows;

namespace NorveRex.Views.SteadyState.SubViews
{
    /// <summary>
    /// Interaction logic for SteadyStateAcDcThreePhase.xaml
    /// </summary>
    public partial class SteadyStateAcDcThreePhase
    {
        /// <summary>
        /// Base class comes from the XAML root; InitializeComponent hooks voltage, current, three
        /// angle and three DC-offset fields to base handlers.
        /// </summary>
        public SteadyStateAcDcThreePhase()
        {
            InitializeComponent();
        }
    }
}
