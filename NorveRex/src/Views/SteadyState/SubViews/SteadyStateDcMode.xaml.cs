namespace NorveRex.Views.SteadyState.SubViews
{
    using NorveRex.Views.SteadyState.Base;

    /// <summary>
    /// Interaction logic for SteadyStateDcMode.xaml
    /// </summary>
    public partial class SteadyStateDcMode : SteadyStateBaseUserControl
    {
        /// <summary>
        /// Attaches the voltage and current fields' handlers, resolved by name through the base class.
        /// </summary>
        public SteadyStateDcMode()
        {
            this.InitializeComponent();
        }
    }
}
