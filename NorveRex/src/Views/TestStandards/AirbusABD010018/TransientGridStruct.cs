using PowerSeries.Core.Mvvm;

namespace NorveRex.Views.TestStandards.AirbusABD010018
{
    /// <summary>
    /// One permutation row of an ABD0100.1.8 switching transient: the voltage falls to zero in Fall
    /// microseconds, stays off for Duration and comes back in Rise. Rows are read from the test
    /// library's "TimeN" keys ("rise,duration,fall") and edited in the permutation grid.
    /// </summary>
    public class TransientGridStruct : PropertyChangedBase
    {
        private int rowNumber;
        private int rise;
        private int duration;
        private int fall;
        private string transient;
        private string test1;
        private bool isActive1;

        /// <summary>
        /// 1-based row number; row N is drawn on the graph tab "Permutation N".
        /// </summary>
        public int RowNumber
        {
            get { return rowNumber; }
            set { rowNumber = value; RaisePropertyChanged("RowNumber"); }
        }

        /// <summary>
        /// Rise time in microseconds (1..100).
        /// </summary>
        public int Rise
        {
            get { return rise; }
            set { rise = value; RaisePropertyChanged("Rise"); }
        }

        /// <summary>
        /// Interruption time in microseconds (1..5000).
        /// </summary>
        public int Duration
        {
            get { return duration; }
            set { duration = value; RaisePropertyChanged("Duration"); }
        }

        /// <summary>
        /// Fall time in microseconds (1..5000).
        /// </summary>
        public int Fall
        {
            get { return fall; }
            set { fall = value; RaisePropertyChanged("Fall"); }
        }

        /// <summary>
        /// Whole transient time in microseconds (rise + duration + fall), as text.
        /// </summary>
        public string Transient
        {
            get { return transient; }
            set { transient = value; RaisePropertyChanged("Transient"); }
        }

        /// <summary>
        /// The test type (transient type of the selected table) the row belongs to.
        /// </summary>
        public string Test1
        {
            get { return test1; }
            set { test1 = value; RaisePropertyChanged("Test1"); }
        }

        /// <summary>
        /// Whether the row takes part in the run.
        /// </summary>
        public bool IsActive1
        {
            get { return isActive1; }
            set { isActive1 = value; RaisePropertyChanged("IsActive1"); }
        }
    }
}
