using System.Windows.Controls;
using System.Windows.Input;
using System.Windows;
using NorveRex.Properties;

#if NET_FRAMEWORK
using Microsoft.Windows.Shell;
#else
using System.Windows.Shell;
#endif
using NorveRex.Controls;
using System.Media;
using System.Windows.Threading;
using Telerik.Windows.Controls;
using PowerSeries.UiPlugin.Core;


namespace NorveRex.Views
{
    public partial class CSWCalOutputControl : UserControl, IView
    {
        CSWCalibrationOutputViewModel viewModel;

        public CSWCalOutputControl()
        {
            InitializeComponent();
        }

        public string ViewName
        {
            get { return typeof(CSWCalOutputControl).Name; }
        }

        public string ViewTitle
        {
            get
            {
                return "Calibration Output";
            }
        }

        protected void VoltageRadNumericUpDown_PreviewMouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
        }

        protected void VoltageRadNumericUpDown_PreviewKeyUp(object sender, KeyEventArgs e)
        {
        }

        protected void VoltageRadNumericUpDown_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
        }

        private void AdjustMentUpdown_ValueChanged(object sender, RadRangeBaseValueChangedEventArgs e)
        {
            viewModel = DataContext as CSWCalibrationOutputViewModel;
            RadNumericUpDown control = sender as RadNumericUpDown;
            if (control != null)
            {
                if (control.Value.HasValue)
                {
                    if (viewModel.AdjustMent.CurrentValue != control.Value.Value)
                    {
                        viewModel.AdjustMent.CurrentValue = control.Value.Value;
                    }
                }
            }
        }
    }
}
