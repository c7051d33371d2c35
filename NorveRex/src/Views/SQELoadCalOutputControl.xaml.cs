namespace NorveRex.Views
{
    using PowerSeries.UiPlugin.Core;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using Telerik.Windows.Controls;

    /// <summary>
    /// Interaction logic for SQELoadCalOutputControl.xaml
    /// </summary>
    public partial class SQEloadCalOutputControl : UserControl, IView
    {
        /// <summary>
        /// The view model
        /// </summary>
        private SQEloadCalibrationOutputViewModel viewModel;

        /// <summary>
        /// Initializes a new instance of the <see cref="SQEloadCalOutputControl" /> class.
        /// </summary>
        public SQEloadCalOutputControl()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Gets the name of the view.
        /// </summary>
        /// <value>The name of the view.</value>
        public string ViewName
        {
            get
            {
                // The name comes from the type, so it follows a rename of the class.
                return typeof(SQEloadCalOutputControl).Name;
            }
        }

        /// <summary>
        /// Gets the title of the view.
        /// </summary>
        /// <value>The title.</value>
        public string ViewTitle
        {
            get
            {
                return "Calibration Output";
            }
        }

        /// <summary>
        /// Voltage RadNumericUpDown PreviewMouseLeftButtonUp
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">MouseButtonEventArgs</param>
        protected void VoltageRadNumericUpDown_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// Voltages the RadNumericUpDown_ preview key up.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="KeyEventArgs" /> instance containing the event data.</param>
        protected void VoltageRadNumericUpDown_PreviewKeyUp(object sender, KeyEventArgs e)
        {
        }

        /// <summary>
        /// Voltages the rad numeric up down_ lost focus.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RoutedEventArgs" /> instance containing the event data.</param>
        protected void VoltageRadNumericUpDown_LostFocus(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Adjusts the ment updown_ value changed.
        /// </summary>
        private void AdjustMentUpdown_ValueChanged(object sender, RadRangeBaseValueChangedEventArgs e)
        {
            // The spinner's DataContext is the AdjustMent item from the template, not this
            // control, so this may resolve to null; the view model is re-read on every change
            // rather than cached at construction.
            this.viewModel = this.DataContext as SQEloadCalibrationOutputViewModel;
            // Any sender other than a RadNumericUpDown is ignored.
            RadNumericUpDown currentOutputControl = sender as RadNumericUpDown;
            if (currentOutputControl != null)
            {
                // A cleared spinner gives a null Value, which is ignored and leaves the stored
                // value unchanged.
                if (currentOutputControl.Value.HasValue)
                {
                    // The binding is OneWay, so the spinner never writes back by itself; this
                    // handler is the only path from the spinner to AdjustMent. The equality check
                    // skips writing a value that is already stored.
                    if (this.viewModel.AdjustMent.CurrentValue != currentOutputControl.Value.Value)
                    {
                        this.viewModel.AdjustMent.CurrentValue = currentOutputControl.Value.Value;
                    }
                }
            }
        }
    }
}
