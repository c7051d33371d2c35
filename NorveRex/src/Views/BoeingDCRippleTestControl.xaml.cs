using System.Windows.Controls;

namespace NorveRex.Views
{
    /// <summary>
    /// Interaction logic for BoeingDCRippleTestControl.xaml: the Boeing DC ripple test screen (phases,
    /// category and category setting, Run/Abort); BoeingDCRippleTestViewController sets its data context.
    /// </summary>
    public partial class BoeingDCRippleTestControl : UserControl
    {
        public BoeingDCRippleTestControl()
        {
            InitializeComponent();
        }
    }
}
