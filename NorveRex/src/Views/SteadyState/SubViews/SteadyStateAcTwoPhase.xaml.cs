/*
 * Defines a SteadyStateBaseUserControl subclass whose constructor builds its content from the
 * matching XAML markup.
 */
namespace NorveRex.Views.SteadyState.SubViews
{
    using NorveRex.Views.SteadyState.Base;

    public partial class SteadyStateAcTwoPhase : SteadyStateBaseUserControl
    {
        public SteadyStateAcTwoPhase()
        {
            this.InitializeComponent();
        }
    }
}
