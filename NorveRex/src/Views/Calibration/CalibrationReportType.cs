/*
 * Represents a named item that can be checked. Each setter raises a change notification under its
 * own property name on every assignment.
 */
namespace NorveRex.Views.Calibration
{
    using PowerSeries.Core.Mvvm;
    public class CalibrationReportType : PropertyChangedBase
    {
        private string name;
        /// <summary>
        /// Defaults to false, so a new item starts unchecked until IsChecked is set.
        /// </summary>
        private bool isChecked;
        public string Name
        {
            get
            {
                return name;
            }

            set
            {
                name = value;
                RaisePropertyChanged("Name");
            }
        }
        public bool IsChecked
        {
            get
            {
                return isChecked;
            }

            set
            {
                isChecked = value;
                RaisePropertyChanged("IsChecked");
            }
        }
    }
}
