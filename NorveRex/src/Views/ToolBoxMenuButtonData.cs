/*
 * Describes one toolbox menu button: its image, command parameter, tooltip, enabled flag and
 * licence flag. Only Source and IsEnabled report changes. The constructor starts the button
 * enabled.
 */
using PowerSeries.Core.Mvvm;

namespace NorveRex.Views
{
    public class ToolBoxMenuButtonData  : PropertyChangedBase
    {
        private System.Windows.Media.Imaging.BitmapImage _source;
        public System.Windows.Media.Imaging.BitmapImage Source
        {
            get { return _source; }
            set
            {
                _source = value;
                RaisePropertyChanged("Source");
            }

        }

       public ToolBoxMenuButtonData()
        {
            // Assigns through the property, so construction already raises IsEnabled.
            IsEnabled = true;
        }
       public string CommandParameter { get; set; }

        public string ToolTip { get; set; }
        private bool _isEnabled;

        public bool IsEnabled
        {
            get { return _isEnabled; }
            set { _isEnabled = value;
                RaisePropertyChanged("IsEnabled");
            }
        }

        private bool _isLicencedItem;

        public bool IsLicencedItem
        {
            get { return _isLicencedItem; }
            // No change is raised here, so later updates to this flag are not reported.
            set { _isLicencedItem = value; }
        }
    }
}
