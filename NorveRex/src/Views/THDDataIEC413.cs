/*
 * Holds one row of figures named absolute, relative, IEC and limit, plus a text status. Each is a
 * bindable property whose setter stores the value and then calls RaisePropertyChanged with the
 * property's name, with no equality check.
 */
using PowerSeries.Core.Mvvm;

namespace NorveRex.Views
{
    public class THDDataIEC413 : PropertyChangedBase
    {
        #region Declaration

        private double _absolute;
        private double _relative;
        private double _iec;
        private double _limit;
        private string _status;
        #endregion

        #region Properties
        public double Absolue
        {
            get { return _absolute; }
            set
            {
                _absolute = value;
                // The name passed here is the property's own spelling, Absolue, not that of its
                // backing field, so the property and this string must change together if either is
                // renamed.
                RaisePropertyChanged("Absolue");
            }
        }
        public double Relative
        {
            get { return _relative; }
            set
            {
                _relative = value;
                RaisePropertyChanged("Relative");
            }
        }
        public double IEC
        {
            get { return _iec; }
            set
            {
                _iec = value;
                RaisePropertyChanged("IEC");
            }
        }
        public double Limit
        {
            get { return _limit; }
            set
            {
                _limit = value;
                RaisePropertyChanged("Limit");
            }
        }

        public string Status
        {
            get { return _status; }
            set
            {
                _status = value;
                RaisePropertyChanged("Status");
            }
        }
        #endregion
    }
}
