/*
 * Code-behind for a WPF user control that supplies its view name and title to a plugin host and
 * copies the value of a Telerik numeric up/down into the Adjustment value of the view model bound
 * as DataContext.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Telerik.Windows.Controls;

namespace NorveRex.Views
{
    public partial class ASTCalOutputControl : UserControl, PowerSeries.UiPlugin.Core.IView
    {
        #region Data Members

        /// <summary>
        /// Assigned from DataContext on each adjustment change, not in the constructor.
        /// </summary>
        private ASTCalibrationOutputViewModel viewModel;

        #endregion

        #region Constructor

        public ASTCalOutputControl()
        {
            InitializeComponent();
        }

        #endregion

        #region Public Properties

        public string ViewName
        {
            // Gives the class name, so the value follows a rename of the type.
            get { return typeof(ASTCalOutputControl).Name; }
        }

        public string ViewTitle
        {
            get { return "Calibration Output"; }
        }

        #endregion

        #region Private Methods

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
        /// event when adjustment range changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AdjustMentUpdown_ValueChanged(object sender, RadRangeBaseValueChangedEventArgs e)
        {
            // Re-read on every event, so the view model currently bound is the one updated.
            viewModel = DataContext as ASTCalibrationOutputViewModel;

            var senderrupdn = sender as RadNumericUpDown;
            // Events raised by other control types are ignored.
            if(senderrupdn!=null)
            {
                // A cleared control (null value) leaves the view model unchanged.
                if (senderrupdn.Value.HasValue)
                {
                    // Writes only on a real difference: if the control shows 2.5 and CurrentValue
                    // is already 2.5, no assignment happens.
                    if(viewModel.AdjustMent.CurrentValue != senderrupdn.Value.Value)
                    {
                        viewModel.AdjustMent.CurrentValue = (double)senderrupdn.Value.Value;
                    }
                }
            }
        }
        #endregion
    }
}
