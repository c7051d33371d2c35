/*
 * A WPF user control that reports the same fixed name and title through IView and builds its
 * markup-defined content when constructed.
 */
using NorveRex.Views.TestStandards.SubViews;
using PowerSeries.UiPlugin.Core;
using System.Windows;
using System.Windows.Controls;

namespace NorveRex.Views.TestStandards.DO160.Software
{
    /// <summary>
    /// Interaction logic for Do160SoftwareView.xaml
    /// </summary>
    public partial class Do160SoftwareView : UserControl,IView
    {
        public string ViewName => "DO160-Software";

        public string ViewTitle => "DO160-Software";

        public Do160SoftwareView()
        {
            // Loads the elements declared in the paired XAML; without this call the control shows
            // no content.
            InitializeComponent();
        }
    }
}
