/*
 * Code-behind for a WPF control that copies the first newly selected item of a list box or combo
 * box into a view model, gives fixed view name and title strings, and selects all text of an
 * editable combo box when it gains focus.
 */
using PowerSeries.UiPlugin.Core;
using Telerik.Windows.Controls;
using System;
using System.Windows;
using System.Windows.Controls;

namespace NorveRex.Views
{
    /// <summary>
    /// Interaction logic for DeviceInterfaceControl.xaml
    /// </summary>
    public partial class DeviceInterfaceView : UserControl, IView
    {
        private DeviceInterfaceViewModel viewModel = null;

        public DeviceInterfaceView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Takes only the first added item, so with several added items the rest are ignored.
        /// </summary>
        private void RadListBox_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            viewModel.SelectedConnection = e.AddedItems[0];
        }

        private void RadComboBox_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            viewModel.ScpiCommandText = e.AddedItems[0].ToString();
        }

        #region IView Members

        public string ViewName
        {
            get { return "Device Interface"; }
        }

        public string ViewTitle
        {
            get { return "Device Comunication Interface"; }
        }

        #endregion

        private void RadComboBox_GotFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            if (sender is RadComboBox comboBox)
            {
                // Looks the inner text box up by its template part name; if no such part exists or
                // it is not a TextBox, nothing happens.
                if (comboBox.Template.FindName("PART_EditableTextBox", comboBox) is System.Windows.Controls.TextBox textBox)
                {
                    // Queues SelectAll to run after this handler returns, once the current focus
                    // event has finished.
                    Dispatcher.BeginInvoke(new Action(() =>
                    {
                        textBox.SelectAll();
                    }));
                }
            }
        }
    }
}
