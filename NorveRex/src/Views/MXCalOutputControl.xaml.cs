/*
 * Calibration output view that names itself to the IView host and copies values typed or spun in a
 * Telerik numeric up-down into the view model's adjustment. The value-changed handler reads the
 * view model from DataContext on each call and writes to it only when the control holds a value
 * that differs from the stored one.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using PowerSeries.UiPlugin.Core;
using Telerik.Windows.Controls;

namespace NorveRex.Views
{
    /// <summary>
    /// Interaction logic for MXCalOutputControl.xaml
    /// </summary>
    public partial class MXCalOutputControl : UserControl, IView
    {
        private MXCalibrationOutputViewModel viewModel;
       
        public MXCalOutputControl()
        {
            InitializeComponent();
        }

        #region IView Implementation

        /// <summary>
        /// Built with typeof, so the name is "MXCalOutputControl" and follows the class if it is
        /// renamed.
        /// </summary>
        public string ViewName => typeof(MXCalOutputControl).Name;

        public string ViewTitle => "Calibration Output";

        #endregion

        #region Events

        protected void VoltageRadNumericUpDown_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
        }

        protected void VoltageRadNumericUpDown_PreviewKeyUp(object sender, KeyEventArgs e)
        {
        }

        protected void VoltageRadNumericUpDown_LostFocus(object sender, RoutedEventArgs e)
        {
        }

        #endregion

        private void AdjustMentUpdown_ValueChanged(object sender, Telerik.Windows.Controls.RadRangeBaseValueChangedEventArgs e)
        {
            // Re-read on every change, so the field follows whatever DataContext is current at
            // that moment.
            viewModel = DataContext as MXCalibrationOutputViewModel;
            Telerik.Windows.Controls.RadNumericUpDown radNumericUpdown = sender as Telerik.Windows.Controls.RadNumericUpDown;
            if (radNumericUpdown != null)
            {
                // A cleared up-down reports a null Value, and the view model then keeps its
                // previous adjustment.
                if(radNumericUpdown.Value.HasValue)
                {
                    // For example, when CurrentValue is 2.5 and the control shows 2.5, nothing is
                    // assigned; at 3.0 the new value is written.
                    if(viewModel.AdjustMent.CurrentValue!= radNumericUpdown.Value)
                    {
                        viewModel.AdjustMent.CurrentValue = radNumericUpdown.Value.Value;
                    }
                }
            }
        }
    }
}
