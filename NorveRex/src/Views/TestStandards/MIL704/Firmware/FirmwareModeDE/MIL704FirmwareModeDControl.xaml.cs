/*
 * WPF user control that only loads its XAML-defined layout when constructed.
 */
using System.Windows.Controls;

namespace NorveRex.Views.TestStandards.MIL704.Firmware.FirmwareModeDE
{
    public partial class MIL704FirmwareModeDControl : UserControl
    {

        public MIL704FirmwareModeDControl()
        {
            // Without this call the control's XAML-defined content is never created.
            InitializeComponent();
        }

    }
}
