using System.Windows.Controls;

namespace NorveRex.Views
{
    /// <summary>
    /// Interaction logic for InterHarmGenControl.xaml: the generator state, its frequency and
    /// amplitude, and the voltage the amplitude is a percentage of, bound to InterHarmGenViewModel.
    /// </summary>
    public partial class InterHarmGenControl : UserControl
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public InterHarmGenControl()
        {
            InitializeComponent();
        }
    }
}
