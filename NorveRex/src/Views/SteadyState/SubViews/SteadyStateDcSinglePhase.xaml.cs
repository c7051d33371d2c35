/*
 * A SteadyStateBaseUserControl subclass; InitializeComponent in the constructor creates the
 * elements declared in its XAML.
 */
namespace NorveRex.Views.SteadyState.SubViews
{
    using NorveRex.Views.SteadyState.Base;

    public partial class SteadyStateDcSinglePhase : SteadyStateBaseUserControl
    {
        public SteadyStateDcSinglePhase()
        {
            this.InitializeComponent();
        }
    }
}
