/*
 * Supplies the About window with a notifying license text, which starts as "Evaluation Version",
 * and with GUIInfo, which is read from DeviceContext.Instance on each access.
 */
using NorveRex.PresentationEntities;
using PowerSeries.Core.Mvvm;
using System;
using System.Windows;

namespace NorveRex.Views.About
{
    internal class AboutWindowViewModel : ViewModelBase
    {
        public string LicenseString
        {
            get { return _licenseString; }
            set
            {
                _licenseString = value;
                RaisePropertyChanged("LicenseString");
            }
        }

        public GUIInfo GUIInfo => DeviceContext.Instance.GuiInfo;

        private string _licenseString = "Evaluation Version";
        public AboutWindowViewModel()
        {
        }
    }
}
