/*
 * Subclasses SteadyStateBaseUserControl, loading the paired XAML layout through
 * InitializeComponent in its constructor.
 */
namespace NorveRex.Views.SteadyState.SubViews
{
    using NorveRex.Views.SteadyState.Base;

    public partial class SteadyStateAcMode : SteadyStateBaseUserControl
    {
        public SteadyStateAcMode()
        {
            this.InitializeComponent();
        }
    }
}
