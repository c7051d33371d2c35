/*
 * Code-behind for a WPF user control whose constructor builds the control from its XAML markup.
 */
using NorveRex.Views.IecTestStandards;
using Telerik.Windows.Controls;
using System.Windows.Controls;
using System.Windows;


namespace NorveRex.Views
{
    /// <summary>
    /// Interaction logic for ENorIEC_610000_4_27Control.xaml
    /// </summary>
    public partial class ENorIEC_610000_4_27Control : UserControl
    {
        public ENorIEC_610000_4_27Control()
        {
            // This call must come before any named XAML element is used, because it creates those
            // elements and assigns their fields.
            InitializeComponent();
        }
    }
}
