using PowerSeries.UiPlugin.Core;
using System.Windows.Controls;

namespace NorveRex.Views
{
    /// <summary>
    /// Interaction logic for PowerSettingsControl.xaml: the power-on settings of the source, each
    /// option list shown as a row whose checked item is the selection, the per-phase voltage,
    /// angle and waveform, and the buttons that load them from and write them to the device.
    /// </summary>
    public partial class PowerSettingsControl : UserControl, IView
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public PowerSettingsControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Name of the view
        /// </summary>
        public string ViewName
        {
            get { return typeof(PowerSettingsControl).Name; }
        }

        /// <summary>
        /// Title of the view
        /// </summary>
        public string ViewTitle
        {
            get { return "Power On Settings"; }
        }
    }
}
