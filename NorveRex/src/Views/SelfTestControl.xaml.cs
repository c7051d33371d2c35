/*
 * WPF user control that exposes itself as an IView, giving its own class name as the view name and
 * a fixed "Self-Test" title.
 */
using PowerSeries.UiPlugin.Core;
using System.Windows;
using System.Windows.Controls;

namespace NorveRex.Views
{
    /// <summary>
    /// Interaction logic for SelfTestControl.xaml
    /// </summary>
    public partial class SelfTestControl : UserControl, IView
    {
        public SelfTestControl()
        {
            InitializeComponent();
        }

        public string ViewName
        {
            // typeof(...).Name yields "SelfTestControl" and follows any rename of the class.
            get { return typeof(SelfTestControl).Name; }
        }

        public string ViewTitle
        {
            get { return "Self-Test"; }
        }
    }
}
