/*
 * Holds the steady-state output settings of a power source as bindable values: four
 * PowerSourceSettingRange objects for frequency, voltage, current and DC offset, several mode and
 * state enums, a trip delay and a phase angle. Every setter stores the value and then raises a
 * change notification with the property's name, without comparing it to the old value. The
 * constructor fills the four range properties so that none of them is null right after
 * construction.
 */
using NorveRex.PresentationEntities;
using PowerSeries.Common.Enums;
using PowerSeries.Core.Mvvm;
using PowerSeries.Core.Mvvm.Extensions;

namespace NorveRex.ModelView
{
    public class SteadyStateModelView : PropertyChangedBase
    {
        private PowerSourceSettingRange frequency;
        private PowerSourceSettingRange voltage;
        private VoltageMode voltageMode;
        private PhaseMode phaseMode;
        private AlcMode alMode;
        private ProtectionMode protectionMode;
        private SenseMode senseMode;
        private VoltageReferenceMode voltRefMode;
        private double currentTripDelay;
        private OutputRelayState outputRelayState;
        private OmniMode omniMode;
        private RemoteInhibitStateLevel remoteInhibitStateLevel;
        private RemoteInhibitStateMode remoteInhibitStateMode;
        private VoltageRangeMode voltageRangeMode;
        private PowerSourceSettingRange current;
        private PowerSourceSettingRange dcOffset;
        private ObservableCollectionEx<PhaseEntity> phases;
        private double phaseAngle;

        /// <summary>
        /// The ranges are assigned through the property setters rather than the fields, so each
        /// assignment also raises its notification. Without these lines the four properties would
        /// stay null, and code reading their members would throw.
        /// </summary>
        public SteadyStateModelView()
        {
            Frequency = new PowerSourceSettingRange();
            Voltage = new PowerSourceSettingRange();
            Current = new PowerSourceSettingRange();
            DcOffset = new PowerSourceSettingRange();
        }

        /// <summary>
        /// The notification fires only when the whole range object is replaced. A change made to a
        /// member of the existing range does not pass through this setter.
        /// </summary>
        public PowerSourceSettingRange Frequency { get { return frequency; } set { frequency = value; RaisePropertyChanged("Frequency"); } }
        public PowerSourceSettingRange Voltage { get { return voltage; } set { voltage = value; RaisePropertyChanged("Voltage"); } }
        public PowerSourceSettingRange Current { get { return current; } set { current = value; RaisePropertyChanged("Current"); } }
        /// <summary>
        /// Enum-typed properties start at their enum's zero value because the constructor does not
        /// set them.
        /// </summary>
        public VoltageMode VoltageMode { get { return voltageMode; } set { voltageMode = value; RaisePropertyChanged("VoltageMode"); } }
        public PhaseMode PhaseMode { get { return phaseMode; } set { phaseMode = value; RaisePropertyChanged("PhaseMode"); } }
        public AlcMode AlMode { get { return alMode; } set { alMode = value; RaisePropertyChanged("AlMode"); } }
        public ProtectionMode ProtectionMode { get { return protectionMode; } set { protectionMode = value; RaisePropertyChanged("ProtectionMode"); } }
        public SenseMode SenseMode { get { return senseMode; } set { senseMode = value; RaisePropertyChanged("SenseMode"); } }
        public VoltageReferenceMode VoltRefMode { get { return voltRefMode; } set { voltRefMode = value; RaisePropertyChanged("VoltRefMode"); } }
        /// <summary>
        /// CurrentTripDelay and PhaseAngle are plain doubles with no range check here. Any value,
        /// including a negative one, is stored and notified as given.
        /// </summary>
        public double CurrentTripDelay { get { return currentTripDelay; } set { currentTripDelay = value; RaisePropertyChanged("CurrentTripDelay"); } }
        public OutputRelayState OutputRelayState { get { return outputRelayState; } set { outputRelayState = value; RaisePropertyChanged("OutputRelayState"); } }
        public OmniMode OmniMode { get { return omniMode; } set { omniMode = value; RaisePropertyChanged("OmniMode"); } }
        public RemoteInhibitStateLevel RemoteInhibitStateLevel { get { return remoteInhibitStateLevel; } set { remoteInhibitStateLevel = value; RaisePropertyChanged("RemoteInhibitStateLevel"); } }
        public RemoteInhibitStateMode RemoteInhibitStateMode { get { return remoteInhibitStateMode; } set { remoteInhibitStateMode = value; RaisePropertyChanged("RemoteInhibitStateMode"); } }
        public VoltageRangeMode VoltageRangeMode { get { return voltageRangeMode; } set { voltageRangeMode = value; RaisePropertyChanged("VoltageRangeMode"); } }
        public PowerSourceSettingRange DcOffset { get { return dcOffset; } set { dcOffset = value; RaisePropertyChanged("DcOffset"); } }
        public double PhaseAngle { get { return phaseAngle; } set { phaseAngle = value; RaisePropertyChanged("PhaseAngle"); } }
    }
}
