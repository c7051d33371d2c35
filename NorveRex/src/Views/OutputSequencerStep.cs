/*
 * Represents one sequencer step as bindable state. It holds the programmed frequency, voltage,
 * current limit and dwell time. For each of six measured quantities (frequency, voltage, current,
 * peak current, power and power factor) it holds a low limit, the measured value, a high limit and
 * a validity flag. Each setter stores the value and raises PropertyChanged with a literal name, so
 * the view refreshes that cell. The class makes no comparisons of its own: callers set the
 * measured values, limits, flags and both status strings.
 */
using NorveRex.PresentationEntities;
using PowerSeries.Core.Mvvm.Extensions;

namespace NorveRex.Views
{
    public class OutputSequencerStep: BaseViewModel
    {

        /// <summary>
        /// The six validity flags start true, so a step that has not been checked reads as within
        /// limits. Every numeric value starts at 0.
        /// </summary>
        private bool isValidFreqLimit = true; 
        private bool isValidVoltLimit = true;
        private bool isValidCurrentLimit = true;
        private bool isValidCurrentPeakLimit = true;
        private bool isValidPowerLimit = true;
        private bool isValidPowerFactorLimit = true;
        private double frequencyProgrammed;
        public double FrequencyProgrammed
        {
            get { return frequencyProgrammed; }
            set
            {
                frequencyProgrammed = value;
                RaisePropertyChanged("FrequencyProgrammed");
            }
        }
        /// <summary>
        /// The field, the property and the notification string all share the spelling
        /// VoltProgrammaed. Bindings must use it as written, and a rename has to change all three
        /// together.
        /// </summary>
        private double voltProgrammaed;
        public double VoltProgrammaed
        {
            get { return voltProgrammaed; }
            set
            {
                voltProgrammaed = value;
                RaisePropertyChanged("VoltProgrammaed");
            }
        }
        private double currentLimitProgrammed;
        public double CurrentLimitProgrammed
        {
            get { return currentLimitProgrammed; }
            set
            {
                currentLimitProgrammed = value;
                RaisePropertyChanged("CurrentLimitProgrammed");
            }
        }
        /// <summary>
        /// DwellTime has no unit or range check here; a zero or negative value is stored as given.
        /// </summary>
        private double dwellTime;
        public double DwellTime
        {
            get { return dwellTime; }
            set
            {
                dwellTime = value;
                RaisePropertyChanged("DwellTime");
            }
        }
        /// <summary>
        /// Low limit, measured value and high limit are independent properties. Nothing here checks
        /// that FreqLimitLow is not above FreqLimitHigh, or keeps IsValidFreqLimit in line with
        /// FreqMeasured. For example, with limits 49 and 51 and a measured 52, IsValidFreqLimit
        /// stays true until a caller sets it to false.
        /// </summary>
        private double freqLimitLow;
        public double FreqLimitLow
        {
            get { return freqLimitLow; }
            set
            {
                freqLimitLow = value;
                RaisePropertyChanged("FreqLimitLow");
            }
        }
        private double freqMeasured;
        public double FreqMeasured
        {
            get { return freqMeasured; }
            set
            {
                freqMeasured = value;
                RaisePropertyChanged("FreqMeasured");
            }
        }
        private double freqLimitHigh;
        public double FreqLimitHigh
        {
            get { return freqLimitHigh; }
            set
            {
                freqLimitHigh = value;
                RaisePropertyChanged("FreqLimitHigh");
            }
        }
        /// <summary>
        /// Setting this changes neither FreqMeasured nor the limits; it only records the frequency
        /// verdict the caller supplies.
        /// </summary>
        public bool IsValidFreqLimit
        {
            get { return isValidFreqLimit; }
            set
            {
                isValidFreqLimit = value;
                RaisePropertyChanged("IsValidFreqLimit");
            }
        }
        private double voltLimitLow;
        public double VoltLimitLow
        {
            get { return voltLimitLow; }
            set
            {
                voltLimitLow = value;
                RaisePropertyChanged("VoltLimitLow");
            }
        }
        private double voltMeasured;
        public double VoltMeasured
        {
            get { return voltMeasured; }
            set
            {
                voltMeasured = value;
                RaisePropertyChanged("VoltMeasured");
            }
        }
        private double voltLimitHigh;
        public double VoltLimitHigh
        {
            get { return voltLimitHigh; }
            set
            {
                voltLimitHigh = value;
                RaisePropertyChanged("VoltLimitHigh");
            }
        }
        public bool IsValidVoltLimit
        {
            get { return isValidVoltLimit; }
            set
            {
                isValidVoltLimit = value;
                RaisePropertyChanged("IsValidVoltLimit");
            }
        }
        /// <summary>
        /// CurrentLimitLow and CurrentLimitHigh are separate from CurrentLimitProgrammed, and
        /// changing one does not touch the others.
        /// </summary>
        private double currentLimitLow;
        public double CurrentLimitLow
        {
            get { return currentLimitLow; }
            set
            {
                currentLimitLow = value;
                RaisePropertyChanged("CurrentLimitLow");
            }
        }
        private double currentMeasured;
        public double CurrentMeasured
        {
            get { return currentMeasured; }
            set
            {
                currentMeasured = value;
                RaisePropertyChanged("CurrentMeasured");
            }
        }
        private double currentLimitHigh;
        public double CurrentLimitHigh
        {
            get { return currentLimitHigh; }
            set
            {
                currentLimitHigh = value;
                RaisePropertyChanged("CurrentLimitHigh");
            }
        }
        public bool IsValidCurrentLimit
        {
            get { return isValidCurrentLimit; }
            set
            {
                isValidCurrentLimit = value;
                RaisePropertyChanged("IsValidCurrentLimit");
            }
        }
        /// <summary>
        /// Peak current uses the names CurrentPeakLow and CurrentPeakHigh rather than the
        /// LimitLow/LimitHigh pattern used for frequency, voltage and current, so bindings must
        /// follow these names.
        /// </summary>
        private double currentPeakLow;
        public double CurrentPeakLow
        {
            get { return currentPeakLow; }
            set
            {
                currentPeakLow = value;
                RaisePropertyChanged("CurrentPeakLow");
            }
        }
        private double currentPeakMeasured;
        public double CurrentPeakMeasured
        {
            get { return currentPeakMeasured; }
            set
            {
                currentPeakMeasured = value;
                RaisePropertyChanged("CurrentPeakMeasured");
            }
        }
        private double currentPeakHigh;
        public double CurrentPeakHigh
        {
            get { return currentPeakHigh; }
            set
            {
                currentPeakHigh = value;
                RaisePropertyChanged("CurrentPeakHigh");
            }
        }
        public bool IsValidCurrentPeakLimit
        {
            get { return isValidCurrentPeakLimit; }
            set
            {
                isValidCurrentPeakLimit = value;
                RaisePropertyChanged("IsValidCurrentPeakLimit");
            }
        }
        /// <summary>
        /// Power and power factor follow the same layout of Low, Measured, High and a flag, again
        /// with no range check between the bounds.
        /// </summary>
        private double powerLow;

        public double PowerLow
        {
            get { return powerLow; }
            set
            {
                powerLow = value;
                RaisePropertyChanged("PowerLow");
            }
        }
        private double powerMeasured;

        public double PowerMeasured
        {
            get { return powerMeasured; }
            set
            {
                powerMeasured = value;
                RaisePropertyChanged("PowerMeasured");
            }
        }
        private double powerHigh;

        public double PowerHigh
        {
            get { return powerHigh; }
            set
            {
                powerHigh = value;
                RaisePropertyChanged("PowerHigh");
            }
        }
        public bool IsValidPowerLimit
        {
            get { return isValidPowerLimit; }
            set
            {
                isValidPowerLimit = value;
                RaisePropertyChanged("IsValidPowerLimit");
            }
        }
        private double powerFactorLow;

        public double PowerFactorLow
        {
            get { return powerFactorLow; }
            set
            {
                powerFactorLow = value;
                RaisePropertyChanged("PowerFactorLow");
            }
        }
        private double powerFactorMeasured;

        public double PowerFactorMeasured
        {
            get { return powerFactorMeasured; }
            set
            {
                powerFactorMeasured = value;
                RaisePropertyChanged("PowerFactorMeasured");
            }
        }
        private double powerFactorHigh;

        public double PowerFactorHigh
        {
            get { return powerFactorHigh; }
            set
            {
                powerFactorHigh = value;
                RaisePropertyChanged("PowerFactorHigh");
            }
        }
        /// <summary>
        /// The validity flags are not combined anywhere here, so the caller has to work out an
        /// overall result for the step.
        /// </summary>
        public bool IsValidPowerFactorLimit
        {
            get { return isValidPowerFactorLimit; }
            set
            {
                isValidPowerFactorLimit = value;
                RaisePropertyChanged("IsValidPowerFactorLimit");
            }
        }
        /// <summary>
        /// LowLimitStatus and HighLimitStatus are free strings, and neither is derived from the six
        /// flags. StatusToColorConverter treats only the exact value FAIL differently from green,
        /// so any other text, including lower case, shows green.
        /// </summary>
        private string lowLimitStatus;
        public string LowLimitStatus
        {
            get { return lowLimitStatus; }
            set
            { 
                lowLimitStatus = value;
                RaisePropertyChanged("LowLimitStatus");
            }
        }
        private string highLimitStatus;
        public string HighLimitStatus
        {
            get { return highLimitStatus; }
            set
            {
                highLimitStatus = value;
                RaisePropertyChanged("HighLimitStatus");
            }
        }
    }
}
