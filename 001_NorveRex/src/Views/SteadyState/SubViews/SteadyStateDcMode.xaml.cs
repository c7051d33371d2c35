namespace NorveRex.Views.SteadyState.SubViews
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for SteadyStateDcMode.xaml
    /// </summary>
    public partial class SteadyStateDcMode : UserControl
    {
        /// <summary>
        /// Derives from UserControl rather than the shared base, as its XAML binds no handlers.
        /// </summary>
        public SteadyStateDcMode()
        {
            this.InitializeComponent();
        }
    }
}
