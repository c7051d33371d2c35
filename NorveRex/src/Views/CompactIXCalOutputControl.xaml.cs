using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Telerik.Windows.Controls;
using PowerSeries.UiPlugin.Core;

namespace NorveRex.Views
{
    /// <summary>
    /// Interaction logic for CompactIXCalOutputControl.xaml
    /// </summary>
    public partial class CompactIXCalOutputControl : UserControl, PowerSeries.UiPlugin.Core.IView
    {
        /// <summary>
        /// Holds the last DataContext seen by the value-changed handler.
        /// </summary>
        CompactIXCalibrationOutputViewModel viewModel;

        /// <summary>
        /// Constructor
        /// </summary>
        public CompactIXCalOutputControl()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Event for NumericUpDown
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
      
        protected void VoltageRadNumericUpDown_PreviewMouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
        }
        /// <summary>
        /// Event for NumericUpDown
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
      
        protected void VoltageRadNumericUpDown_PreviewKeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
        }
                /// <summary>
        /// Event for NumericUpDown
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void VoltageRadNumericUpDown_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Method used to update the AdjustMent eviews in 
        /// bindings
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AdjustMentUpdown_ValueChanged(object sender, Telerik.Windows.Controls.RadRangeBaseValueChangedEventArgs e)
        {
            // Read from DataContext on every change rather than once at construction, since the
            // context is assigned after the constructor runs and may be replaced.
            viewModel = this.DataContext as CompactIXCalibrationOutputViewModel;

            // Only a RadNumericUpDown sender is handled; any other sender leaves the setting
            // untouched.
            RadNumericUpDown letRadNumude = sender as Telerik.Windows.Controls.RadNumericUpDown;

            if (letRadNumude != null)
            {
                // A cleared spinner has no value, and nothing is written then, so the setting
                // keeps its last value.
                if (letRadNumude.Value.HasValue)
                {
                    // Writes back only when the spinner differs from the stored value, so the
                    // one-way binding feeding the same value in does not cause a redundant set on
                    // the setting.
                    if (viewModel.AdjustMent.CurrentValue != letRadNumude.Value.Value)
                    {
                        viewModel.AdjustMent.CurrentValue = letRadNumude.Value.Value;
                    }
                }
            }
        }

        #region IView Members

        /// <summary>
        /// Name of the view
        /// </summary>
        public string ViewName
        {
            // The name is taken from the type, so renaming the class changes the name the host
            // sees.
            get { return typeof(CompactIXCalOutputControl).Name; }
        }

        /// <summary>
        /// Title of the view
        /// </summary>
        public string ViewTitle
        {
            get { return "Calibration Output"; }
        }
        #endregion
    }
}
