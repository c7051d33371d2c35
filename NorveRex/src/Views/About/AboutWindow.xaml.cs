using NorveRex.Views.About;
using System.Windows;

namespace NorveRex.Views
{
    /// <summary>
    /// The About box: the program's version and licence state.
    /// </summary>
    public partial class AboutWindow : Window
    {
        /// <summary>
        /// Creates the About box with its view model.
        /// </summary>
        public AboutWindow()
        {
            InitializeComponent();
            DataContext = new AboutWindowViewModel();
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
