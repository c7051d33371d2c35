using NorveRex.PresentationEntities.Enums;
using PowerSeries.Core.Mvvm;
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace NorveRex.PresentationEntities.TransientListItem
{
    /// <summary>
    /// One row of a transient list. An empty (null) voltage, current, frequency or start-phase cell
    /// means "keep the present device value"; the list builders fill it from the device.
    /// </summary>
    [Serializable]
    public class TransientListItem : PropertyChangedBase
    {
        private TransientType transientType;
        private double dwellTime;
        private double delayTime;
        private double? frequency;
        private double frequencySlew;
        private double? voltageA;
        private double? voltageB;
        private double? voltageC;
        private double voltageSlewA;
        private double voltageSlewB;
        private double voltageSlewC;
        private double? currentA;
        private double? currentB;
        private double? currentC;
        private string functionA;
        private string functionB;
        private string functionC;
        private int repeat;
        private double? startPhase;
        private bool isTriggerPulseApplicable;
        private bool isPhaseAApplicable = true;
        private bool isPhaseBApplicable = true;
        private bool isPhaseCApplicable = true;

        /// <summary>
        /// A new row offers every transient type.
        /// </summary>
        public TransientListItem()
        {
            TransientTypes = new ObservableCollection<OptionItem<TransientType>>();
            GetAllTransientTypes();
        }

        /// <summary>
        /// Gets the transient types the row can take in the present state of the source.
        /// </summary>
        public ObservableCollection<OptionItem<TransientType>> TransientTypes { get; private set; }

        /// <summary>
        /// Gets or sets the kind of transient this row runs.
        /// </summary>
        public TransientType TransientType
        {
            get { return transientType; }
            set { transientType = value; RaisePropertyChanged("TransientType"); }
        }

        /// <summary>
        /// Gets or sets the dwell time of the step.
        /// </summary>
        public double DwellTime
        {
            get { return dwellTime; }
            set { dwellTime = value; RaisePropertyChanged("DwellTime"); }
        }

        /// <summary>
        /// Gets or sets the delay before the step.
        /// </summary>
        public double DelayTime
        {
            get { return delayTime; }
            set { delayTime = value; RaisePropertyChanged("DelayTime"); }
        }

        /// <summary>
        /// Gets or sets the step frequency; null keeps the device frequency.
        /// </summary>
        public double? Frequency
        {
            get { return frequency; }
            set { frequency = value; RaisePropertyChanged("Frequency"); }
        }

        /// <summary>
        /// Gets or sets the frequency slew rate.
        /// </summary>
        public double FrequencySlew
        {
            get { return frequencySlew; }
            set { frequencySlew = value; RaisePropertyChanged("FrequencySlew"); }
        }

        /// <summary>
        /// Gets or sets the phase A voltage; null keeps the device voltage.
        /// </summary>
        public double? VoltageA
        {
            get { return voltageA; }
            set { voltageA = value; RaisePropertyChanged("VoltageA"); }
        }

        /// <summary>
        /// Gets or sets the phase B voltage; null keeps the device voltage.
        /// </summary>
        public double? VoltageB
        {
            get { return voltageB; }
            set { voltageB = value; RaisePropertyChanged("VoltageB"); }
        }

        /// <summary>
        /// Gets or sets the phase C voltage; null keeps the device voltage.
        /// </summary>
        public double? VoltageC
        {
            get { return voltageC; }
            set { voltageC = value; RaisePropertyChanged("VoltageC"); }
        }

        /// <summary>
        /// Gets or sets the phase A voltage slew rate.
        /// </summary>
        public double VoltageSlewA
        {
            get { return voltageSlewA; }
            set { voltageSlewA = value; RaisePropertyChanged("VoltageSlewA"); }
        }

        /// <summary>
        /// Gets or sets the phase B voltage slew rate.
        /// </summary>
        public double VoltageSlewB
        {
            get { return voltageSlewB; }
            set { voltageSlewB = value; RaisePropertyChanged("VoltageSlewB"); }
        }

        /// <summary>
        /// Gets or sets the phase C voltage slew rate.
        /// </summary>
        public double VoltageSlewC
        {
            get { return voltageSlewC; }
            set { voltageSlewC = value; RaisePropertyChanged("VoltageSlewC"); }
        }

        /// <summary>
        /// Gets or sets the phase A current; null keeps the device current.
        /// </summary>
        public double? CurrentA
        {
            get { return currentA; }
            set { currentA = value; RaisePropertyChanged("CurrentA"); }
        }

        /// <summary>
        /// Gets or sets the phase B current; null keeps the device current.
        /// </summary>
        public double? CurrentB
        {
            get { return currentB; }
            set { currentB = value; RaisePropertyChanged("CurrentB"); }
        }

        /// <summary>
        /// Gets or sets the phase C current; null keeps the device current.
        /// </summary>
        public double? CurrentC
        {
            get { return currentC; }
            set { currentC = value; RaisePropertyChanged("CurrentC"); }
        }

        /// <summary>
        /// Gets or sets the phase A waveform name.
        /// </summary>
        public string FunctionA
        {
            get { return functionA; }
            set { functionA = value; RaisePropertyChanged("FunctionA"); }
        }

        /// <summary>
        /// Gets or sets the phase B waveform name.
        /// </summary>
        public string FunctionB
        {
            get { return functionB; }
            set { functionB = value; RaisePropertyChanged("FunctionB"); }
        }

        /// <summary>
        /// Gets or sets the phase C waveform name.
        /// </summary>
        public string FunctionC
        {
            get { return functionC; }
            set { functionC = value; RaisePropertyChanged("FunctionC"); }
        }

        /// <summary>
        /// Gets or sets how often the step repeats.
        /// </summary>
        public int Repeat
        {
            get { return repeat; }
            set { repeat = value; RaisePropertyChanged("Repeat"); }
        }

        /// <summary>
        /// Gets or sets the start phase angle of the step; null means no start phase.
        /// </summary>
        public double? StartPhase
        {
            get { return startPhase; }
            set { startPhase = value; RaisePropertyChanged("StartPhase"); }
        }

        /// <summary>
        /// Gets or sets whether a trigger pulse is output at this step.
        /// </summary>
        public bool IsTriggerPulseApplicable
        {
            get { return isTriggerPulseApplicable; }
            set { isTriggerPulseApplicable = value; RaisePropertyChanged("IsTriggerPulseApplicable"); }
        }

        /// <summary>
        /// Gets or sets whether phase A takes part in the step.
        /// </summary>
        public bool IsPhaseAApplicable
        {
            get { return isPhaseAApplicable; }
            set { isPhaseAApplicable = value; RaisePropertyChanged("IsPhaseAApplicable"); }
        }

        /// <summary>
        /// Gets or sets whether phase B takes part in the step.
        /// </summary>
        public bool IsPhaseBApplicable
        {
            get { return isPhaseBApplicable; }
            set { isPhaseBApplicable = value; RaisePropertyChanged("IsPhaseBApplicable"); }
        }

        /// <summary>
        /// Gets or sets whether phase C takes part in the step.
        /// </summary>
        public bool IsPhaseCApplicable
        {
            get { return isPhaseCApplicable; }
            set { isPhaseCApplicable = value; RaisePropertyChanged("IsPhaseCApplicable"); }
        }

        /// <summary>
        /// Gets or sets the switching test type (ABD0100.1.8 permutations) the row belongs to.
        /// </summary>
        public string TestType { get; set; }

        /// <summary>
        /// Gets or sets whether the row takes part in its switching test.
        /// </summary>
        public bool IsActive { get; set; }

        /// <summary>
        /// Gets or sets the 1-based cycle of the switching test, as text.
        /// </summary>
        public string Cycle { get; set; }

        /// <summary>
        /// Gets or sets the phase the permutation row drives; A until set, so that a list saved as XML holds a phase.
        /// </summary>
        public Phase Phase { get; set; } = Phase.A;

        /// <summary>
        /// Gets or sets the time of the frequency/voltage change, in microseconds.
        /// </summary>
        public double FreqVoltChangeInMicroSec { get; set; }

        /// <summary>
        /// Gets or sets the time of the voltage change, in microseconds.
        /// </summary>
        public double VoltageChangeInMicroSec { get; set; }

        /// <summary>
        /// Gets or sets the time of the waveform change, in microseconds.
        /// </summary>
        public double WaveformChangeInMicroSec { get; set; }

        /// <summary>
        /// Gets or sets the time of the phase change, in microseconds.
        /// </summary>
        public double PhaseChangeInMicroSec { get; set; }

        /// <summary>
        /// Offers every transient type.
        /// </summary>
        public void GetAllTransientTypes()
        {
            SetTransientTypes(Enum.GetValues(typeof(TransientType)).Cast<TransientType>().Distinct().ToArray());
        }

        /// <summary>
        /// Offers the current transients, for an e-load in current mode.
        /// </summary>
        public void GetTransientTypesInEloadCurrent()
        {
            SetTransientTypes(TransientType.Empty, TransientType.CurrentDrop, TransientType.CurrentStep, TransientType.CurrentSurgeOrSag, TransientType.CurrentSweep, TransientType.Delay);
        }

        /// <summary>
        /// Offers the voltage transients, while the frequency follows an external sync.
        /// </summary>
        public void GetTransientTypesInFreqExternal()
        {
            SetTransientTypes(TransientType.Empty, TransientType.VoltageDrop, TransientType.VoltageStep, TransientType.VoltageSurgeOrSag, TransientType.VoltageSweep, TransientType.Delay);
        }

        /// <summary>
        /// Offers the frequency transients, while an AC voltage follows an external reference.
        /// </summary>
        public void GetTransientTypesInVoltageExternal()
        {
            SetTransientTypes(TransientType.Empty, TransientType.FrequencyStep, TransientType.FrequencySurgeOrSag, TransientType.FrequencySweep, TransientType.Delay);
        }

        /// <summary>
        /// Offers only delays, while a DC voltage follows an external reference (nothing the list could change).
        /// </summary>
        public void GetTransientTypesInVoltExternalandDCMode()
        {
            SetTransientTypes(TransientType.Empty, TransientType.Delay);
        }

        private void SetTransientTypes(params TransientType[] transientTypes)
        {
            TransientTypes.Clear();
            foreach (TransientType transientType in transientTypes)
            {
                TransientTypes.Add(new OptionItem<TransientType> { Text = transientType.ToString(), Value = transientType });
            }
        }
    }
}
