/*
 * Defines a SteadyStateBaseUserControl subclass whose constructor loads its layout from the paired
 * XAML file.
 */
namespace NorveRex.Views.SteadyState.SubViews
{
    using NorveRex.Views.SteadyState.Base;

    public partial class SteadyStateAcDcSinglePhase : SteadyStateBaseUserControl
    {
        public SteadyStateAcDcSinglePhase()
        {
            this.InitializeComponent();
        }
    }
}
