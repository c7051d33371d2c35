/*
 * Backs a second WPF user control that loads its markup when built and reports, as an IView, its
 * class name and a fixed title.
 */
using System.Windows.Controls;

namespace NorveRex.Views
{
    /// <summary>
    /// Interaction logic for WaveFormGraphControl.xaml
    /// </summary>
    public partial class WaveFormGraphControl : UserControl, PowerSeries.UiPlugin.Core.IView
    {        
        public WaveFormGraphControl()
        {            
            InitializeComponent();
        }
        
       public string ViewName
        {
            get { return typeof(WaveFormGraphControl).Name; }
        }


        public string ViewTitle
        {
            // Same title as WaveFormControl; only ViewName tells the two apart.
            get { return "Waveform"; }
        }
    }

    
}
