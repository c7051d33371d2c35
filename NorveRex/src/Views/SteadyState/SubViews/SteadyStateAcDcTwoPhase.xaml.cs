/*
 * A SteadyStateBaseUserControl subclass; its constructor calls InitializeComponent to build the
 * controls declared in XAML.
 */
namespace NorveRex.Views.SteadyState.SubViews
{
    using NorveRex.Views.SteadyState.Base;

    public partial class SteadyStateAcDcTwoPhase : SteadyStateBaseUserControl
    {
        public SteadyStateAcDcTwoPhase()
        {
            this.InitializeComponent();
        }
    }
}
