/*
 * Subclasses SteadyStateBaseUserControl; the constructor calls InitializeComponent so the
 * XAML-declared elements exist after construction.
 */
namespace NorveRex.Views.SteadyState.SubViews
{
    using NorveRex.Views.SteadyState.Base;

    public partial class SteadyStateDcTwoPhase : SteadyStateBaseUserControl
    {
        public SteadyStateDcTwoPhase()
        {
            this.InitializeComponent();
        }
    }
}
