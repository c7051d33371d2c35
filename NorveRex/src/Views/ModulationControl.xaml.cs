using System.Windows.Controls;

namespace NorveRex.Views
{
    /// <summary>
    /// Interaction logic for ModulationControl.xaml: the modulated quantity, its depth and rate,
    /// and the buttons that turn the modulation on and off.
    /// </summary>
    public partial class ModulationControl : UserControl
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public ModulationControl()
        {
            InitializeComponent();
        }
    }
}
