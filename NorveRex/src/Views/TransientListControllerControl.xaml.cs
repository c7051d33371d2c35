namespace NorveRex.Views
{
    /// <summary>    
    /// Represents the user control that is used for the Transient List.
    /// </summary>
    public partial class TransientListControllerControl
    {
        public TransientListControllerControl()
        {
            // Builds the named grid, waveform area and report viewer from the markup; they are
            // null before this call.
            InitializeComponent();
        }
    }
}
