/*
 * Holds the state of a high-frequency output calibration screen: three phase options, four
 * frequency options with 800 preselected, the target and measured voltage, and the calibration
 * factor for each frequency. Each settable property raises a change notification under its own
 * name, so bound views refresh whenever it is set. Raw factors live in a public 3-by-4 array that
 * only its allocation writes inside this class. GetFactors turns each array row into a
 * FrequencyCalFactors object. The two commands are not set by the constructor, so they stay null
 * until other code assigns them.
 */
using NorveRex.PresentationEntities;
using PowerSeries.Core.Mvvm;
using PowerSeries.Core.Mvvm.Extensions;
using System.Collections.Generic;


namespace NorveRex.Views.Calibration.CalHFOutput
{
    public class CalHFOutputViewModel : ViewModelBase
    {
        /// <summary>
        /// Indexed [row, column]. GetFactors maps columns 0 to 3, in order, to the 500, 600, 700
        /// and 800 factors and turns each of the three rows into one object. Every cell starts at
        /// zero, and callers write cells directly.
        /// </summary>
        public double[,] arrCalFactors;
        public CalHFOutputViewModel()
        {
            // The size must stay at least 3 by 4, because GetFactors reads indices up to [2,3] and
            // would throw IndexOutOfRangeException on a smaller array.
            this.arrCalFactors = new double[3, 4];
            this.Phases = new ObservableCollectionEx<OptionItem>();
            this.Phases.Clear();
            // Each phase option carries a Phase enum value as well as its display text, so the
            // selected phase can be read from Value.
            this.Phases.Add(new OptionItem { Text = "ØA", Value = Phase.A });
            this.Phases.Add(new OptionItem { Text = "ØB", Value = Phase.B });
            this.Phases.Add(new OptionItem { Text = "ØC", Value = Phase.C });

            this.Frequencies = new ObservableCollectionEx<OptionItem>();
            this.Frequencies.Clear();
            // Unlike the phases, these options set no Value, so Text alone identifies each
            // frequency.
            this.Frequencies.Add(new OptionItem { Text = "500" });
            this.Frequencies.Add(new OptionItem { Text = "600" });
            this.Frequencies.Add(new OptionItem { Text = "700" });
            // 800 is the only option marked checked, so it is the initial selection.
            this.Frequencies.Add(new OptionItem { Text = "800", IsChecked = true });
            // Starts empty, and nothing in this class adds to it. GetFactors returns its own
            // separate list and never fills this collection.
            this.CalFactorsCollection = new ObservableCollectionEx<FrequencyCalFactors>();
        }

        private ObservableCollectionEx<OptionItem> phases;
        public ObservableCollectionEx<OptionItem> Phases
        {
            get
            {
                return phases;
            }
            set
            {
                phases = value;
                RaisePropertyChanged("Phases");
            }
        }
        private ObservableCollectionEx<OptionItem> frequencies;
        public ObservableCollectionEx<OptionItem> Frequencies
        {
            get
            {
                return frequencies;
            }
            set
            {
                frequencies = value;
                RaisePropertyChanged("Frequencies");
            }
        }

        /// <summary>
        /// Neither command is assigned here, so both are null until other code sets them.
        /// </summary>
        public RelayCommand<object> StartCommand { get; set; }
        public RelayCommand<object> SaveCommand { get; set; }

        private double voltage;
        public double Voltage
        {
            get
            {
                return voltage;
            }
            set
            {
                voltage = value;
                RaisePropertyChanged("Voltage");
            }
        }

        private double measuredVoltage;
        public double MeasuredVoltage
        {
            get
            {
                return measuredVoltage;
            }
            set
            {
                measuredVoltage = value;
                RaisePropertyChanged("MeasuredVoltage");
            }
        }

        private double frequency;
        public double Frequency
        {
            get
            {
                return frequency;
            }
            set
            {
                frequency = value;
                RaisePropertyChanged("Frequency");
            }
        }
        /// <summary>
        /// A plain flag with change notification. Nothing in this class sets it, so it starts
        /// false.
        /// </summary>
        private bool isCalibreBtnEnabled;
        public bool IsCalibreBtnEnabled
        {
            get
            {
                return isCalibreBtnEnabled;
            }
            set
            {
                isCalibreBtnEnabled = value;
                RaisePropertyChanged("IsCalibreBtnEnabled");
            }
        }

        /// <summary>
        /// The four CalFact properties are separate from arrCalFactors. Setting one leaves the
        /// array alone, and writing the array does not update them.
        /// </summary>
        private double calFact500Freq;
        public double CalFact500Freq
        {
            get
            {
                return calFact500Freq;
            }
            set
            {
                calFact500Freq = value;
                RaisePropertyChanged("CalFact500Freq");
            }
        }

        private double calFact600Freq;
        public double CalFact600Freq
        {
            get
            {
                return calFact600Freq;
            }
            set
            {
                calFact600Freq = value;
                RaisePropertyChanged("CalFact600Freq");
            }
        }

        private double calFact700Freq;
        public double CalFact700Freq
        {
            get
            {
                return calFact700Freq;
            }
            set
            {
                calFact700Freq = value;
                RaisePropertyChanged("CalFact700Freq");
            }
        }

        private double calFact800Freq;
        public double CalFact800Freq
        {
            get
            {
                return calFact800Freq;
            }
            set
            {
                calFact800Freq = value;
                RaisePropertyChanged("CalFact800Freq");
            }
        }
        private ObservableCollectionEx<FrequencyCalFactors> calFactorsCollection;

        /// <summary>
        /// The setter swaps the whole collection and raises a notification. Adding items to the
        /// existing instance relies on the collection's own change events instead.
        /// </summary>
        public ObservableCollectionEx<FrequencyCalFactors> CalFactorsCollection
        {
            get
            {
                return calFactorsCollection;
            }
            set
            {
                calFactorsCollection = value;
                RaisePropertyChanged("CalFactorsCollection");
            }
        }

        /// <summary>
        /// Builds a new list on every call and copies the current array values into new objects.
        /// Later writes to arrCalFactors do not change objects already returned. For example, if
        /// arrCalFactors[1,2] holds 0.98, the second item's Freq700CalFactor is 0.98.
        /// </summary>
        public IEnumerable<FrequencyCalFactors> GetFactors()
        {
            List<FrequencyCalFactors> lstFreqCalFactors = new List<FrequencyCalFactors>();
            lstFreqCalFactors.Clear();
            lstFreqCalFactors.Add(new FrequencyCalFactors() { Freq500CalFactor = this.arrCalFactors[0, 0], Freq600CalFactor = this.arrCalFactors[0, 1], Freq700CalFactor = this.arrCalFactors[0, 2], Freq800CalFactor = this.arrCalFactors[0, 3] });
            lstFreqCalFactors.Add(new FrequencyCalFactors() { Freq500CalFactor = this.arrCalFactors[1, 0], Freq600CalFactor = this.arrCalFactors[1, 1], Freq700CalFactor = this.arrCalFactors[1, 2], Freq800CalFactor = this.arrCalFactors[1, 3] });
            lstFreqCalFactors.Add(new FrequencyCalFactors() { Freq500CalFactor = this.arrCalFactors[2, 0], Freq600CalFactor = this.arrCalFactors[2, 1], Freq700CalFactor = this.arrCalFactors[2, 2], Freq800CalFactor = this.arrCalFactors[2, 3] });
            return lstFreqCalFactors;
        }
    }
    /// <summary>
    /// One row of four factors, one for each frequency option. Each setter raises its notification
    /// even when the new value equals the old one.
    /// </summary>
    public class FrequencyCalFactors : PropertyChangedBase
    {
        private double freq500CalFactor;
        public double Freq500CalFactor
        {
            get
            {
                return freq500CalFactor;
            }
            set
            {
                freq500CalFactor = value;
                RaisePropertyChanged("Freq500CalFactor");
            }
        }

        private double freq600CalFactor;
        public double Freq600CalFactor
        {
            get
            {
                return freq600CalFactor;
            }
            set
            {
                freq600CalFactor = value;
                RaisePropertyChanged("Freq600CalFactor");
            }
        }

        private double freq700CalFactor;
        public double Freq700CalFactor
        {
            get
            {
                return freq700CalFactor;
            }
            set
            {
                freq700CalFactor = value;
                RaisePropertyChanged("Freq700CalFactor");
            }

        }
        /// <summary>
        /// Filled by GetFactors from the array's last column, index 3.
        /// </summary>
        private double freq800CalFactor;
        public double Freq800CalFactor
        {
            get
            {
                return freq800CalFactor;
            }
            set
            {
                freq800CalFactor = value;
                RaisePropertyChanged("Freq800CalFactor");
            }
        }
    }
}
