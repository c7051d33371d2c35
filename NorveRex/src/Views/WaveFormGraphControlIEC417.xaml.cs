/*
 * Code-behind for a WPF waveform chart control: the constructor loads the XAML content, and two
 * read-only properties supply the view's name and display title.
 */
using System.Windows;
using System.Windows.Controls;
using Telerik.Charting;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.ChartView;

namespace NorveRex.Views
{
    /// <summary>
    /// Interaction logic for WaveFormGraphControlIEC417.xaml
    /// </summary>
    public partial class WaveFormGraphControlIEC417 : UserControl
    {
        public WaveFormGraphControlIEC417()
        {
            InitializeComponent();
        }

        #region "IView"
        /// <summary>
        /// Taken from the type itself, so renaming the class changes this value.
        /// </summary>
        public string ViewName => typeof(WaveFormGraphControlIEC417).Name;

        public string ViewTitle => "Waveform";

        #endregion
    }
}
