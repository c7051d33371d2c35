/*
 * Code-behind for a WPF user control whose constructor only loads the layout declared in its
 * paired XAML.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace NorveRex.Views.TestStandards.DO160.Firmware.FirmwareModeD
{
    /// <summary>
    ///   DO160FirmwareModeDControl.xaml 的交互逻辑
    /// </summary>
    public partial class DO160FirmwareModeDControl : UserControl
    {
        public DO160FirmwareModeDControl()
        {
            // Named XAML elements stay null until this call builds them.
            InitializeComponent();
        }
    }
}
