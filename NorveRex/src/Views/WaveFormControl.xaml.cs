/*
 * Backs a WPF user control that loads its markup when built and reports, as an IView, its class
 * name and a fixed title.
 */
using System.Windows.Controls;
using PowerSeries.UiPlugin.Core;

namespace NorveRex.Views
{
    /// <summary>
    /// Interaction logic for WaveFormControl.xaml
    /// </summary>
    public partial class WaveFormControl : UserControl, PowerSeries.UiPlugin.Core.IView
    {        
        
       
        /// <summary>
        /// Constructor
        /// </summary>
        public WaveFormControl()
        {            
            InitializeComponent();
        }
        
       public string ViewName
        {
            // typeof keeps this name even for a derived control.
            get { return typeof(WaveFormControl).Name; }
        }

    
        public string ViewTitle
        {
            get { return "Waveform"; }
        }
    }
}
