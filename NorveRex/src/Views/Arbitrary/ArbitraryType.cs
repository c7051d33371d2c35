/*
 * Holds six bindable text values in two groups of three. One group uses the Odd prefix and the
 * other the Even prefix, each with HSno, HAmpl and HPhase. Every set raises a notification.
 */
using PowerSeries.Core.Mvvm;

namespace NorveRex.Views.Arbitrary
{
    public class ArbitraryType : PropertyChangedBase
    {
        /// <summary>
        /// The values are strings, so text is stored exactly as entered. Nothing here parses or
        /// range-checks it, and null or empty text is accepted.
        /// </summary>
        private string oddHSno;

        public string OddHSno
        {
            get { return oddHSno; }
            set
            {
                oddHSno = value;
                RaisePropertyChanged("OddHSno");
            }
        }

        private string oddHAmpl;

        public string OddHAmpl
        {
            get { return oddHAmpl; }
            set
            {
                oddHAmpl = value;
                RaisePropertyChanged("OddHAmpl");
            }
        }

        private string oddHPhase;

        public string OddHPhase
        {
            get { return oddHPhase; }
            set
            {
                oddHPhase = value;
                RaisePropertyChanged("OddHPhase");
            }
        }

        /// <summary>
        /// The Even fields are independent of the Odd ones; setting one never updates its
        /// counterpart.
        /// </summary>
        private string evenHSno;

        public string EvenHSno
        {
            get { return evenHSno; }
            set
            {
                evenHSno = value;
                RaisePropertyChanged("EvenHSno");
            }
        }

        private string evenHAmpl;

        public string EvenHAmpl
        {
            get { return evenHAmpl; }
            set
            {
                evenHAmpl = value;
                RaisePropertyChanged("EvenHAmpl");
            }
        }

        private string evenHPhase;

        public string EvenHPhase
        {
            get { return evenHPhase; }
            set
            {
                evenHPhase = value;
                RaisePropertyChanged("EvenHPhase");
            }
        }
    }
}
