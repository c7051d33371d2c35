using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Input;
using Telerik.Windows.Controls;
using PowerSeries.UiPlugin.Core;

namespace NorveRex.Views
{
    /// <summary>
    /// Interaction logic for LXLSCalOutputControl.xaml
    /// </summary>
    public partial class LXLSCalOutputControl : UserControl, IView
    {
        /// <summary>
        /// Reassigned from DataContext on every adjustment change, so it follows the control's
        /// current DataContext rather than one captured at construction.
        /// </summary>
        private LXLSCalibrationOutputViewModel viewModel;

        public LXLSCalOutputControl()
        {
            InitializeComponent();
        }

        public string ViewName
        {
            get
            {
                // Uses the static type, not GetType(), so a subclass still reports
                // "LXLSCalOutputControl".
                return typeof(LXLSCalOutputControl).Name;
            }
        }
        public string ViewTitle
        {
            get
            {
                return "Calibration Output";
            }
        }

        protected void VoltageRadNumericUpDown_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
        }

        protected void VoltageRadNumericUpDown_PreviewKeyUp(object sender, KeyEventArgs e)
        {
        }

        protected void VoltageRadNumericUpDown_LostFocus(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Copies the spinner's value into viewModel.AdjustMent.CurrentValue; if the sender is not
        /// a RadNumericUpDown or its value is cleared to null, the model is left unchanged.
        /// </summary>
        private void AdjustMentUpdown_ValueChanged(object sender, RadRangeBaseValueChangedEventArgs e)
        {
            viewModel = this.DataContext as LXLSCalibrationOutputViewModel;
            RadNumericUpDown radNumericUpDown = sender as RadNumericUpDown;
            if (radNumericUpDown != null)
            {
                if (radNumericUpDown.Value.HasValue)
                {
                    // Assigns only when the value differs; for example, with the model at 2.5 and
                    // the spinner at 2.5 the setter is not called again.
                    if (viewModel.AdjustMent.CurrentValue != radNumericUpDown.Value.Value)
                    {
                        viewModel.AdjustMent.CurrentValue = radNumericUpDown.Value.Value;
                    }
                }
            }
        }
    }
}
