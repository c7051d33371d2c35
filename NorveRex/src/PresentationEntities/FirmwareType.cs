using PowerSeries.Core.Mvvm;
using System;

namespace NorveRex.PresentationEntities
{
    /// <summary>
    /// One test of a firmware-mode test standard, shown as a check box in its group (normal,
    /// emergency, abnormal, steady state, transient).
    /// </summary>
    [Serializable]
    public class FirmwareType : PropertyChangedBase
    {
        private string name;
        private FirmwareTestTypes type;
        private bool isChecked;
        private bool isEnabled;

        /// <summary>
        /// Gets or sets the test name shown to the user.
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; RaisePropertyChanged("Name"); }
        }

        /// <summary>
        /// Gets or sets which firmware test this is.
        /// </summary>
        public FirmwareTestTypes Type
        {
            get { return type; }
            set { type = value; RaisePropertyChanged("Type"); }
        }

        /// <summary>
        /// Gets or sets whether the test is selected to run.
        /// </summary>
        public bool IsChecked
        {
            get { return isChecked; }
            set { isChecked = value; RaisePropertyChanged("IsChecked"); }
        }

        /// <summary>
        /// Gets or sets whether the test can be selected.
        /// </summary>
        public bool IsEnabled
        {
            get { return isEnabled; }
            set { isEnabled = value; RaisePropertyChanged("IsEnabled"); }
        }
    }
}
