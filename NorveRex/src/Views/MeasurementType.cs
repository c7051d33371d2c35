/*
 * Names one measurement item and records whether it is checked. Measurement reads IsChecked when a
 * phase value is set, to choose between "NA" and the number. Both properties report changes
 * through RaisePropertyChanged.
 */
using PowerSeries.Core.Mvvm;

namespace NorveRex.Views
{
    public class MeasurementType : PropertyChangedBase
    {
        public MeasurementType()
        {

        }

        private string name;
        public string Name
        {
            get { return name; }
            set
            {
                name = value;
                RaisePropertyChanged("Name");
            }
        }

        private bool isChecked;
        public bool IsChecked
        {
            get { return isChecked; }
            set
            {
                isChecked = value;
                RaisePropertyChanged("IsChecked");
            }
        }
    }
}
