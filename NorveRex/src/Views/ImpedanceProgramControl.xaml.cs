using System.Windows.Controls;

namespace NorveRex.Views
{
    /// <summary>
    /// Interaction logic for ImpedanceProgramControl.xaml: the enable switch and the resistive and
    /// inductive parts of the output impedance. ImpedanceProgramViewController handles the value
    /// and check events of the named controls.
    /// </summary>
    public partial class ImpedanceProgramControl : UserControl
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public ImpedanceProgramControl()
        {
            InitializeComponent();
        }
    }
}
