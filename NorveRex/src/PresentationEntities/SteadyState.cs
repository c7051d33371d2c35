using PowerSeries.Common.Enums;
using PowerSeries.Core.Mvvm;
using PowerSeries.Core.Mvvm.Extensions;
using PowerSeries.DeviceDescription.Entities;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml.Serialization;

namespace NorveRex.PresentationEntities
{
    /// <summary>
    /// The steady state of the power source: modes, settings with their ranges, the per-phase
    /// values and the screen state that goes with them. One instance lives in DeviceContext; the
    /// steady-state file is this object written by XmlSerializer (the screen state is skipped).
    /// Every setter raises PropertyChanged on each assignment.
    /// </summary>
    [Serializable]
    [XmlRoot("SteadyState", Namespace = "", IsNullable = false)]
    public class SteadyState : PropertyChangedBase
    {
        private OptionItem<OperatingMode> operatingMode;
        private OptionItem<VoltageMode> voltageMode;
        private OptionItem<PhaseMode> phaseMode;
        private OptionItem<VoltageRangeMode> voltageRangeMode;
        private OptionItem<ELoadMode> eLoadMode;
        private OptionItem<FrequencyMode> clockSyncMode;
        private OptionItem<VoltageReferenceMode> voltageReferenceMode;
        private OptionItem<AlcMode> alcMode;
        private OptionItem<ProtectionMode> protectionMode;
        private OptionItem<SenseMode> senseMode;
        private OptionItem<EHF_OptionEnum> eHFState;
        private OptionItem<THDCalculationMode> tHDCalculationMode;
        private OptionItem<RemoteInhibitStateLevel> remoteInhibitStateLevel;
        private OptionItem<RemoteInhibitStateMode> remoteInhibitStateMode;
        private OptionItem<OutputTriggerMode> outputTriggerMode;
        private OptionItem<TransientMode> transientMode;
        private OptionItem<XloadState> xloadState;
        private PowerSourceSettingRange frequency;
        private PowerSourceSettingRange voltage;
        private PowerSourceSettingRange current;
        private PowerSourceSettingRange currentLimit;
        private PowerSourceSettingRange voltageLimit;
        private PowerSourceSettingRange oVP;
        private PowerSourceSettingRange power;
        private PowerSourceSettingRange resistiveLoad;
        private PowerSourceSettingRange capacitiveLoad;
        private PowerSourceSettingRange inductiveLoad;
        private PowerSourceSettingRange resistiveLoadPhaseA;
        private PowerSourceSettingRange resistiveLoadPhaseB;
        private PowerSourceSettingRange resistiveLoadPhaseC;
        private PowerSourceSettingRange capacitiveLoadPhaseA;
        private PowerSourceSettingRange capacitiveLoadPhaseB;
        private PowerSourceSettingRange capacitiveLoadPhaseC;
        private PowerSourceSettingRange inductiveLoadPhaseA;
        private PowerSourceSettingRange inductiveLoadPhaseB;
        private PowerSourceSettingRange inductiveLoadPhaseC;
        private PowerSourceSettingRange phaseShiftVal;
        private PowerSourceSettingRange powerFactor;
        private PowerSourceSettingRange activePower;
        private PowerSourceSettingRange reactivePower;
        private PowerSourceSettingRange regenCurrentVal;
        private PowerSourceSettingRange regenOvpVal;
        private PowerSourceSettingRange regenUvpVal;
        private PowerSourceSettingRange regenFreqVal;
        private PowerSourceSettingRange regenFreqDelayVal;
        private PowerSourceSettingRange regenOutDelayVal;
        private PowerSourceSettingRange overVoltageProtectionVal;
        private PowerSourceSettingRange underVoltageProtectionVal;
        private PowerSourceSettingRange syncSettingsVoltageVal;
        private PowerSourceSettingRange syncSettingsFrequencyVal;
        private PowerSourceSettingRange syncSettingsPhaseVal;
        private PowerSourceSettingRange dCPosSyncSettingsVoltageVal;
        private PowerSourceSettingRange dCNegSyncSettingsVoltageVal;
        private ObservableCollectionEx<PhaseEntity> phases;
        private ObservableCollectionEx<PhaseEntity> syncPhases;
        private ObservableCollectionEx<PhaseEntity> ovpPhases;
        private ObservableCollectionEx<PhaseEntity> regenPhaseSelection;
        private ObservableCollectionEx<Options<CurrentMode>> currentModes;
        private List<string> waveformList;
        private List<DeviceOption> deviceOptions;
        private OutputRelayState outputRelayState;
        private double eload_RLC_PhaseA_R_CURR;
        private double eload_RLC_PhaseA_L_CURR;
        private double eload_RLC_PhaseA_C_CURR;
        private double eload_RLC_PhaseA_Max_CURR;
        private double eload_RLC_PhaseA_Total_CURR;
        private double eload_RLC_PhaseB_R_CURR;
        private double eload_RLC_PhaseB_L_CURR;
        private double eload_RLC_PhaseB_C_CURR;
        private double eload_RLC_PhaseB_Max_CURR;
        private double eload_RLC_PhaseB_Total_CURR;
        private double eload_RLC_PhaseC_R_CURR;
        private double eload_RLC_PhaseC_L_CURR;
        private double eload_RLC_PhaseC_C_CURR;
        private double eload_RLC_PhaseC_Max_CURR;
        private double eload_RLC_PhaseC_Total_CURR;
        private double phaseAngle;
        private double currentTripDelay;
        private double regenFreqValMin;
        private double relayHoldOffTime;
        private string operatingModeStr;
        private string eloadModeStr;
        private string sequoiaAllowedModes;
        private string syncButtonColor;
        private string syncStatusStr;
        private bool isAdvOptFeatEnabled;
        private bool isLegacyOptionEnabled;
        private bool isExternalSyncOrRPV;
        private bool isExternalVoltRef;
        private bool isSinglePhase;
        private bool isTwoPhase;
        private bool isThreePhase;
        private bool isSyncButtonVisible;
        private bool isSyncButtonEnabled;
        private bool isSyncViewBusy;
        private bool isTransSync;
        private bool isTransSyncRunCompleted;
        private bool isVoltDisabled;
        private bool isFreqDisabled;
        private bool isPhaseDisabled;
        private bool isEloadCurrentDisabled;
        private bool isEloadCurrentAvailable;
        private bool isSourceSinkAvailable;
        private bool isFrequencyAvailable;
        private bool isImpedanceResistanceAvailable;
        private bool isPhaseShift;
        private bool isPowerFactor;
        private bool isOutputModeACSelected;
        private bool isOutputModeACorDCSelected;
        private bool isDCOffsetControlEnabled;
        private bool isTripDelayControlEnabled;
        private bool isMeasurementUpdateTimerPaused;
        private bool isFaultMonitorAvailable;
        private bool isCalReportViewBusy;
        private bool isCurrAvgSamplesVisible;
        private bool isTotalCurrentVisible;
        private bool isSGXPONSVisible;
        private bool isProfilesVisible;
        private bool isASTDCPONSVisible;
        private bool ischeckRphaseA;
        private bool ischeckLphaseA;
        private bool ischeckCphaseA;
        private bool ischeckRphaseB;
        private bool ischeckLphaseB;
        private bool ischeckCphaseB;
        private bool ischeckRphaseC;
        private bool ischeckLphaseC;
        private bool ischeckCphaseC;

        /// <summary>
        /// Every option, range and list is created here, so none is null. The phase lists start
        /// empty: XmlSerializer adds the phases of a file to the lists the constructor made, so the
        /// phases A, B and C are added by SteadyStateControlViewModel.Initialize. The current modes
        /// offer phase shift and power factor.
        /// </summary>
        public SteadyState()
        {
            OperatingMode = new OptionItem<OperatingMode>();
            VoltageMode = new OptionItem<VoltageMode>();
            // PhaseMode has no member of value 0, and XmlSerializer cannot write an enum value
            // that is no member, so a new steady state starts single phase.
            PhaseMode = new OptionItem<PhaseMode> { Value = PowerSeries.Common.Enums.PhaseMode.ONE };
            VoltageRangeMode = new OptionItem<VoltageRangeMode>();
            ELoadMode = new OptionItem<ELoadMode>();
            ClockSyncMode = new OptionItem<FrequencyMode>();
            VoltageReferenceMode = new OptionItem<VoltageReferenceMode>();
            AlcMode = new OptionItem<AlcMode>();
            ProtectionMode = new OptionItem<ProtectionMode>();
            SenseMode = new OptionItem<SenseMode>();
            EHFState = new OptionItem<EHF_OptionEnum>();
            THDCalculationMode = new OptionItem<THDCalculationMode>();
            RemoteInhibitStateLevel = new OptionItem<RemoteInhibitStateLevel>();
            RemoteInhibitStateMode = new OptionItem<RemoteInhibitStateMode>();
            OutputTriggerMode = new OptionItem<OutputTriggerMode>();
            TransientMode = new OptionItem<TransientMode>();
            XloadState = new OptionItem<XloadState>();
            Frequency = new PowerSourceSettingRange();
            Voltage = new PowerSourceSettingRange();
            Current = new PowerSourceSettingRange();
            CurrentLimit = new PowerSourceSettingRange();
            VoltageLimit = new PowerSourceSettingRange();
            OVP = new PowerSourceSettingRange();
            Power = new PowerSourceSettingRange();
            ResistiveLoad = new PowerSourceSettingRange();
            CapacitiveLoad = new PowerSourceSettingRange();
            InductiveLoad = new PowerSourceSettingRange();
            ResistiveLoadPhaseA = new PowerSourceSettingRange();
            ResistiveLoadPhaseB = new PowerSourceSettingRange();
            ResistiveLoadPhaseC = new PowerSourceSettingRange();
            CapacitiveLoadPhaseA = new PowerSourceSettingRange();
            CapacitiveLoadPhaseB = new PowerSourceSettingRange();
            CapacitiveLoadPhaseC = new PowerSourceSettingRange();
            InductiveLoadPhaseA = new PowerSourceSettingRange();
            InductiveLoadPhaseB = new PowerSourceSettingRange();
            InductiveLoadPhaseC = new PowerSourceSettingRange();
            PhaseShiftVal = new PowerSourceSettingRange();
            PowerFactor = new PowerSourceSettingRange();
            ActivePower = new PowerSourceSettingRange();
            ReactivePower = new PowerSourceSettingRange();
            RegenCurrentVal = new PowerSourceSettingRange();
            RegenOvpVal = new PowerSourceSettingRange();
            RegenUvpVal = new PowerSourceSettingRange();
            RegenFreqVal = new PowerSourceSettingRange();
            RegenFreqDelayVal = new PowerSourceSettingRange();
            RegenOutDelayVal = new PowerSourceSettingRange();
            OverVoltageProtectionVal = new PowerSourceSettingRange();
            UnderVoltageProtectionVal = new PowerSourceSettingRange();
            SyncSettingsVoltageVal = new PowerSourceSettingRange();
            SyncSettingsFrequencyVal = new PowerSourceSettingRange();
            SyncSettingsPhaseVal = new PowerSourceSettingRange();
            DCPosSyncSettingsVoltageVal = new PowerSourceSettingRange();
            DCNegSyncSettingsVoltageVal = new PowerSourceSettingRange();
            Phases = new ObservableCollectionEx<PhaseEntity>();
            SyncPhases = new ObservableCollectionEx<PhaseEntity>();
            OvpPhases = new ObservableCollectionEx<PhaseEntity>();
            RegenPhaseSelection = new ObservableCollectionEx<PhaseEntity>();
            CurrentModes = new ObservableCollectionEx<Options<CurrentMode>>();
            CurrentModes.Add(new Options<CurrentMode> { Text = "Phase Shift", Value = CurrentMode.PhaseShift });
            CurrentModes.Add(new Options<CurrentMode> { Text = "Power Factor", Value = CurrentMode.PF });
            WaveformList = new List<string>();
            DeviceOptions = new List<DeviceOption>();
            UserActionState = new UserActionState();
            SyncButtonColor = "Gray";
            SyncStatusStr = "Sync";
        }

        /// <summary>
        /// Gets or sets the operating mode (source, e-load, monitoring …).
        /// </summary>
        public OptionItem<OperatingMode> OperatingMode
        {
            get { return operatingMode; }
            set { operatingMode = value; RaisePropertyChanged("OperatingMode"); }
        }

        /// <summary>
        /// Gets or sets the voltage mode (AC, DC, AC+DC).
        /// </summary>
        public OptionItem<VoltageMode> VoltageMode
        {
            get { return voltageMode; }
            set { voltageMode = value; RaisePropertyChanged("VoltageMode"); }
        }

        /// <summary>
        /// Gets or sets the phase mode (1-, 2- or 3-phase).
        /// </summary>
        public OptionItem<PhaseMode> PhaseMode
        {
            get { return phaseMode; }
            set { phaseMode = value; RaisePropertyChanged("PhaseMode"); }
        }

        /// <summary>
        /// Gets or sets the voltage range; its Text holds the range value in volts.
        /// </summary>
        public OptionItem<VoltageRangeMode> VoltageRangeMode
        {
            get { return voltageRangeMode; }
            set { voltageRangeMode = value; RaisePropertyChanged("VoltageRangeMode"); }
        }

        /// <summary>
        /// Gets or sets the e-load (sink) mode.
        /// </summary>
        public OptionItem<ELoadMode> ELoadMode
        {
            get { return eLoadMode; }
            set { eLoadMode = value; RaisePropertyChanged("ELoadMode"); }
        }

        /// <summary>
        /// Gets or sets the clock/sync source of the frequency.
        /// </summary>
        public OptionItem<FrequencyMode> ClockSyncMode
        {
            get { return clockSyncMode; }
            set { clockSyncMode = value; RaisePropertyChanged("ClockSyncMode"); }
        }

        /// <summary>
        /// Gets or sets the voltage reference (internal, external, RPV).
        /// </summary>
        public OptionItem<VoltageReferenceMode> VoltageReferenceMode
        {
            get { return voltageReferenceMode; }
            set { voltageReferenceMode = value; RaisePropertyChanged("VoltageReferenceMode"); }
        }

        /// <summary>
        /// Gets or sets the ALC mode.
        /// </summary>
        public OptionItem<AlcMode> AlcMode
        {
            get { return alcMode; }
            set { alcMode = value; RaisePropertyChanged("AlcMode"); }
        }

        /// <summary>
        /// Gets or sets the overload protection mode.
        /// </summary>
        public OptionItem<ProtectionMode> ProtectionMode
        {
            get { return protectionMode; }
            set { protectionMode = value; RaisePropertyChanged("ProtectionMode"); }
        }

        /// <summary>
        /// Gets or sets the voltage sense mode.
        /// </summary>
        public OptionItem<SenseMode> SenseMode
        {
            get { return senseMode; }
            set { senseMode = value; RaisePropertyChanged("SenseMode"); }
        }

        /// <summary>
        /// Gets or sets the extended high frequency option state.
        /// </summary>
        public OptionItem<EHF_OptionEnum> EHFState
        {
            get { return eHFState; }
            set { eHFState = value; RaisePropertyChanged("EHFState"); }
        }

        /// <summary>
        /// Gets or sets the THD calculation mode.
        /// </summary>
        public OptionItem<THDCalculationMode> THDCalculationMode
        {
            get { return tHDCalculationMode; }
            set { tHDCalculationMode = value; RaisePropertyChanged("THDCalculationMode"); }
        }

        /// <summary>
        /// Gets or sets the remote inhibit level.
        /// </summary>
        public OptionItem<RemoteInhibitStateLevel> RemoteInhibitStateLevel
        {
            get { return remoteInhibitStateLevel; }
            set { remoteInhibitStateLevel = value; RaisePropertyChanged("RemoteInhibitStateLevel"); }
        }

        /// <summary>
        /// Gets or sets the remote inhibit mode.
        /// </summary>
        public OptionItem<RemoteInhibitStateMode> RemoteInhibitStateMode
        {
            get { return remoteInhibitStateMode; }
            set { remoteInhibitStateMode = value; RaisePropertyChanged("RemoteInhibitStateMode"); }
        }

        /// <summary>
        /// Gets or sets the output trigger mode.
        /// </summary>
        public OptionItem<OutputTriggerMode> OutputTriggerMode
        {
            get { return outputTriggerMode; }
            set { outputTriggerMode = value; RaisePropertyChanged("OutputTriggerMode"); }
        }

        /// <summary>
        /// Gets or sets the transient mode.
        /// </summary>
        public OptionItem<TransientMode> TransientMode
        {
            get { return transientMode; }
            set { transientMode = value; RaisePropertyChanged("TransientMode"); }
        }

        /// <summary>
        /// Gets or sets the Xload state.
        /// </summary>
        public OptionItem<XloadState> XloadState
        {
            get { return xloadState; }
            set { xloadState = value; RaisePropertyChanged("XloadState"); }
        }

        /// <summary>
        /// Gets or sets the output frequency with its range.
        /// </summary>
        public PowerSourceSettingRange Frequency
        {
            get { return frequency; }
            set { frequency = value; RaisePropertyChanged("Frequency"); }
        }

        /// <summary>
        /// Gets or sets the output voltage with its range.
        /// </summary>
        public PowerSourceSettingRange Voltage
        {
            get { return voltage; }
            set { voltage = value; RaisePropertyChanged("Voltage"); }
        }

        /// <summary>
        /// Gets or sets the output current with its range.
        /// </summary>
        public PowerSourceSettingRange Current
        {
            get { return current; }
            set { current = value; RaisePropertyChanged("Current"); }
        }

        /// <summary>
        /// Gets or sets the current limit with its range.
        /// </summary>
        public PowerSourceSettingRange CurrentLimit
        {
            get { return currentLimit; }
            set { currentLimit = value; RaisePropertyChanged("CurrentLimit"); }
        }

        /// <summary>
        /// Gets or sets the voltage limit with its range.
        /// </summary>
        public PowerSourceSettingRange VoltageLimit
        {
            get { return voltageLimit; }
            set { voltageLimit = value; RaisePropertyChanged("VoltageLimit"); }
        }

        /// <summary>
        /// Gets or sets the over-voltage protection level with its range.
        /// </summary>
        public PowerSourceSettingRange OVP
        {
            get { return oVP; }
            set { oVP = value; RaisePropertyChanged("OVP"); }
        }

        /// <summary>
        /// Gets or sets the power limit with its range.
        /// </summary>
        public PowerSourceSettingRange Power
        {
            get { return power; }
            set { power = value; RaisePropertyChanged("Power"); }
        }

        /// <summary>
        /// Gets or sets the resistive load range with its range.
        /// </summary>
        public PowerSourceSettingRange ResistiveLoad
        {
            get { return resistiveLoad; }
            set { resistiveLoad = value; RaisePropertyChanged("ResistiveLoad"); }
        }

        /// <summary>
        /// Gets or sets the capacitive load range with its range.
        /// </summary>
        public PowerSourceSettingRange CapacitiveLoad
        {
            get { return capacitiveLoad; }
            set { capacitiveLoad = value; RaisePropertyChanged("CapacitiveLoad"); }
        }

        /// <summary>
        /// Gets or sets the inductive load range with its range.
        /// </summary>
        public PowerSourceSettingRange InductiveLoad
        {
            get { return inductiveLoad; }
            set { inductiveLoad = value; RaisePropertyChanged("InductiveLoad"); }
        }

        /// <summary>
        /// Gets or sets the resistive load of phase A with its range.
        /// </summary>
        public PowerSourceSettingRange ResistiveLoadPhaseA
        {
            get { return resistiveLoadPhaseA; }
            set { resistiveLoadPhaseA = value; RaisePropertyChanged("ResistiveLoadPhaseA"); }
        }

        /// <summary>
        /// Gets or sets the resistive load of phase B with its range.
        /// </summary>
        public PowerSourceSettingRange ResistiveLoadPhaseB
        {
            get { return resistiveLoadPhaseB; }
            set { resistiveLoadPhaseB = value; RaisePropertyChanged("ResistiveLoadPhaseB"); }
        }

        /// <summary>
        /// Gets or sets the resistive load of phase C with its range.
        /// </summary>
        public PowerSourceSettingRange ResistiveLoadPhaseC
        {
            get { return resistiveLoadPhaseC; }
            set { resistiveLoadPhaseC = value; RaisePropertyChanged("ResistiveLoadPhaseC"); }
        }

        /// <summary>
        /// Gets or sets the capacitive load of phase A with its range.
        /// </summary>
        public PowerSourceSettingRange CapacitiveLoadPhaseA
        {
            get { return capacitiveLoadPhaseA; }
            set { capacitiveLoadPhaseA = value; RaisePropertyChanged("CapacitiveLoadPhaseA"); }
        }

        /// <summary>
        /// Gets or sets the capacitive load of phase B with its range.
        /// </summary>
        public PowerSourceSettingRange CapacitiveLoadPhaseB
        {
            get { return capacitiveLoadPhaseB; }
            set { capacitiveLoadPhaseB = value; RaisePropertyChanged("CapacitiveLoadPhaseB"); }
        }

        /// <summary>
        /// Gets or sets the capacitive load of phase C with its range.
        /// </summary>
        public PowerSourceSettingRange CapacitiveLoadPhaseC
        {
            get { return capacitiveLoadPhaseC; }
            set { capacitiveLoadPhaseC = value; RaisePropertyChanged("CapacitiveLoadPhaseC"); }
        }

        /// <summary>
        /// Gets or sets the inductive load of phase A with its range.
        /// </summary>
        public PowerSourceSettingRange InductiveLoadPhaseA
        {
            get { return inductiveLoadPhaseA; }
            set { inductiveLoadPhaseA = value; RaisePropertyChanged("InductiveLoadPhaseA"); }
        }

        /// <summary>
        /// Gets or sets the inductive load of phase B with its range.
        /// </summary>
        public PowerSourceSettingRange InductiveLoadPhaseB
        {
            get { return inductiveLoadPhaseB; }
            set { inductiveLoadPhaseB = value; RaisePropertyChanged("InductiveLoadPhaseB"); }
        }

        /// <summary>
        /// Gets or sets the inductive load of phase C with its range.
        /// </summary>
        public PowerSourceSettingRange InductiveLoadPhaseC
        {
            get { return inductiveLoadPhaseC; }
            set { inductiveLoadPhaseC = value; RaisePropertyChanged("InductiveLoadPhaseC"); }
        }

        /// <summary>
        /// Gets or sets the current phase shift of the e-load with its range.
        /// </summary>
        public PowerSourceSettingRange PhaseShiftVal
        {
            get { return phaseShiftVal; }
            set { phaseShiftVal = value; RaisePropertyChanged("PhaseShiftVal"); }
        }

        /// <summary>
        /// Gets or sets the power factor of the e-load with its range.
        /// </summary>
        public PowerSourceSettingRange PowerFactor
        {
            get { return powerFactor; }
            set { powerFactor = value; RaisePropertyChanged("PowerFactor"); }
        }

        /// <summary>
        /// Gets or sets the active power of the e-load with its range.
        /// </summary>
        public PowerSourceSettingRange ActivePower
        {
            get { return activePower; }
            set { activePower = value; RaisePropertyChanged("ActivePower"); }
        }

        /// <summary>
        /// Gets or sets the reactive power of the e-load with its range.
        /// </summary>
        public PowerSourceSettingRange ReactivePower
        {
            get { return reactivePower; }
            set { reactivePower = value; RaisePropertyChanged("ReactivePower"); }
        }

        /// <summary>
        /// Gets or sets the regenerative current with its range.
        /// </summary>
        public PowerSourceSettingRange RegenCurrentVal
        {
            get { return regenCurrentVal; }
            set { regenCurrentVal = value; RaisePropertyChanged("RegenCurrentVal"); }
        }

        /// <summary>
        /// Gets or sets the regenerative over-voltage limit with its range.
        /// </summary>
        public PowerSourceSettingRange RegenOvpVal
        {
            get { return regenOvpVal; }
            set { regenOvpVal = value; RaisePropertyChanged("RegenOvpVal"); }
        }

        /// <summary>
        /// Gets or sets the regenerative under-voltage limit with its range.
        /// </summary>
        public PowerSourceSettingRange RegenUvpVal
        {
            get { return regenUvpVal; }
            set { regenUvpVal = value; RaisePropertyChanged("RegenUvpVal"); }
        }

        /// <summary>
        /// Gets or sets the regenerative frequency deviation with its range.
        /// </summary>
        public PowerSourceSettingRange RegenFreqVal
        {
            get { return regenFreqVal; }
            set { regenFreqVal = value; RaisePropertyChanged("RegenFreqVal"); }
        }

        /// <summary>
        /// Gets or sets the regenerative frequency delay with its range.
        /// </summary>
        public PowerSourceSettingRange RegenFreqDelayVal
        {
            get { return regenFreqDelayVal; }
            set { regenFreqDelayVal = value; RaisePropertyChanged("RegenFreqDelayVal"); }
        }

        /// <summary>
        /// Gets or sets the regenerative output delay with its range.
        /// </summary>
        public PowerSourceSettingRange RegenOutDelayVal
        {
            get { return regenOutDelayVal; }
            set { regenOutDelayVal = value; RaisePropertyChanged("RegenOutDelayVal"); }
        }

        /// <summary>
        /// Gets or sets the over-voltage protection value with its range.
        /// </summary>
        public PowerSourceSettingRange OverVoltageProtectionVal
        {
            get { return overVoltageProtectionVal; }
            set { overVoltageProtectionVal = value; RaisePropertyChanged("OverVoltageProtectionVal"); }
        }

        /// <summary>
        /// Gets or sets the under-voltage protection value with its range.
        /// </summary>
        public PowerSourceSettingRange UnderVoltageProtectionVal
        {
            get { return underVoltageProtectionVal; }
            set { underVoltageProtectionVal = value; RaisePropertyChanged("UnderVoltageProtectionVal"); }
        }

        /// <summary>
        /// Gets or sets the sync voltage with its range.
        /// </summary>
        public PowerSourceSettingRange SyncSettingsVoltageVal
        {
            get { return syncSettingsVoltageVal; }
            set { syncSettingsVoltageVal = value; RaisePropertyChanged("SyncSettingsVoltageVal"); }
        }

        /// <summary>
        /// Gets or sets the sync frequency with its range.
        /// </summary>
        public PowerSourceSettingRange SyncSettingsFrequencyVal
        {
            get { return syncSettingsFrequencyVal; }
            set { syncSettingsFrequencyVal = value; RaisePropertyChanged("SyncSettingsFrequencyVal"); }
        }

        /// <summary>
        /// Gets or sets the sync phase with its range.
        /// </summary>
        public PowerSourceSettingRange SyncSettingsPhaseVal
        {
            get { return syncSettingsPhaseVal; }
            set { syncSettingsPhaseVal = value; RaisePropertyChanged("SyncSettingsPhaseVal"); }
        }

        /// <summary>
        /// Gets or sets the positive DC sync voltage with its range.
        /// </summary>
        public PowerSourceSettingRange DCPosSyncSettingsVoltageVal
        {
            get { return dCPosSyncSettingsVoltageVal; }
            set { dCPosSyncSettingsVoltageVal = value; RaisePropertyChanged("DCPosSyncSettingsVoltageVal"); }
        }

        /// <summary>
        /// Gets or sets the negative DC sync voltage with its range.
        /// </summary>
        public PowerSourceSettingRange DCNegSyncSettingsVoltageVal
        {
            get { return dCNegSyncSettingsVoltageVal; }
            set { dCNegSyncSettingsVoltageVal = value; RaisePropertyChanged("DCNegSyncSettingsVoltageVal"); }
        }

        /// <summary>
        /// Gets or sets the per-phase output settings.
        /// </summary>
        public ObservableCollectionEx<PhaseEntity> Phases
        {
            get { return phases; }
            set { phases = value; RaisePropertyChanged("Phases"); }
        }

        /// <summary>
        /// Gets or sets the phases the sync settings apply to.
        /// </summary>
        public ObservableCollectionEx<PhaseEntity> SyncPhases
        {
            get { return syncPhases; }
            set { syncPhases = value; RaisePropertyChanged("SyncPhases"); }
        }

        /// <summary>
        /// Gets or sets the phases the protection limits apply to.
        /// </summary>
        public ObservableCollectionEx<PhaseEntity> OvpPhases
        {
            get { return ovpPhases; }
            set { ovpPhases = value; RaisePropertyChanged("OvpPhases"); }
        }

        /// <summary>
        /// Gets or sets the phases the regenerative settings apply to.
        /// </summary>
        public ObservableCollectionEx<PhaseEntity> RegenPhaseSelection
        {
            get { return regenPhaseSelection; }
            set { regenPhaseSelection = value; RaisePropertyChanged("RegenPhaseSelection"); }
        }

        /// <summary>
        /// Gets or sets how the e-load current is set: by phase shift or by power factor.
        /// </summary>
        [XmlIgnore]
        public ObservableCollectionEx<Options<CurrentMode>> CurrentModes
        {
            get { return currentModes; }
            set { currentModes = value; RaisePropertyChanged("CurrentModes"); }
        }

        /// <summary>
        /// Gets or sets the names of the waveforms the device holds.
        /// </summary>
        public List<string> WaveformList
        {
            get { return waveformList; }
            set { waveformList = value; RaisePropertyChanged("WaveformList"); }
        }

        /// <summary>
        /// Gets or sets the options of the device the steady state belongs to.
        /// </summary>
        public List<DeviceOption> DeviceOptions
        {
            get { return deviceOptions; }
            set { deviceOptions = value; RaisePropertyChanged("DeviceOptions"); }
        }

        /// <summary>
        /// Gets or sets the state of the output relay.
        /// </summary>
        public OutputRelayState OutputRelayState
        {
            get { return outputRelayState; }
            set { outputRelayState = value; RaisePropertyChanged("OutputRelayState"); }
        }

        /// <summary>
        /// Gets or sets the resistive load current of phase A in RLC e-load mode.
        /// </summary>
        public double Eload_RLC_PhaseA_R_CURR
        {
            get { return eload_RLC_PhaseA_R_CURR; }
            set { eload_RLC_PhaseA_R_CURR = value; RaisePropertyChanged("Eload_RLC_PhaseA_R_CURR"); }
        }

        /// <summary>
        /// Gets or sets the inductive load current of phase A in RLC e-load mode.
        /// </summary>
        public double Eload_RLC_PhaseA_L_CURR
        {
            get { return eload_RLC_PhaseA_L_CURR; }
            set { eload_RLC_PhaseA_L_CURR = value; RaisePropertyChanged("Eload_RLC_PhaseA_L_CURR"); }
        }

        /// <summary>
        /// Gets or sets the capacitive load current of phase A in RLC e-load mode.
        /// </summary>
        public double Eload_RLC_PhaseA_C_CURR
        {
            get { return eload_RLC_PhaseA_C_CURR; }
            set { eload_RLC_PhaseA_C_CURR = value; RaisePropertyChanged("Eload_RLC_PhaseA_C_CURR"); }
        }

        /// <summary>
        /// Gets or sets the maximum load current of phase A in RLC e-load mode.
        /// </summary>
        public double Eload_RLC_PhaseA_Max_CURR
        {
            get { return eload_RLC_PhaseA_Max_CURR; }
            set { eload_RLC_PhaseA_Max_CURR = value; RaisePropertyChanged("Eload_RLC_PhaseA_Max_CURR"); }
        }

        /// <summary>
        /// Gets or sets the total load current of phase A in RLC e-load mode.
        /// </summary>
        public double Eload_RLC_PhaseA_Total_CURR
        {
            get { return eload_RLC_PhaseA_Total_CURR; }
            set { eload_RLC_PhaseA_Total_CURR = value; RaisePropertyChanged("Eload_RLC_PhaseA_Total_CURR"); }
        }

        /// <summary>
        /// Gets or sets the resistive load current of phase B in RLC e-load mode.
        /// </summary>
        public double Eload_RLC_PhaseB_R_CURR
        {
            get { return eload_RLC_PhaseB_R_CURR; }
            set { eload_RLC_PhaseB_R_CURR = value; RaisePropertyChanged("Eload_RLC_PhaseB_R_CURR"); }
        }

        /// <summary>
        /// Gets or sets the inductive load current of phase B in RLC e-load mode.
        /// </summary>
        public double Eload_RLC_PhaseB_L_CURR
        {
            get { return eload_RLC_PhaseB_L_CURR; }
            set { eload_RLC_PhaseB_L_CURR = value; RaisePropertyChanged("Eload_RLC_PhaseB_L_CURR"); }
        }

        /// <summary>
        /// Gets or sets the capacitive load current of phase B in RLC e-load mode.
        /// </summary>
        public double Eload_RLC_PhaseB_C_CURR
        {
            get { return eload_RLC_PhaseB_C_CURR; }
            set { eload_RLC_PhaseB_C_CURR = value; RaisePropertyChanged("Eload_RLC_PhaseB_C_CURR"); }
        }

        /// <summary>
        /// Gets or sets the maximum load current of phase B in RLC e-load mode.
        /// </summary>
        public double Eload_RLC_PhaseB_Max_CURR
        {
            get { return eload_RLC_PhaseB_Max_CURR; }
            set { eload_RLC_PhaseB_Max_CURR = value; RaisePropertyChanged("Eload_RLC_PhaseB_Max_CURR"); }
        }

        /// <summary>
        /// Gets or sets the total load current of phase B in RLC e-load mode.
        /// </summary>
        public double Eload_RLC_PhaseB_Total_CURR
        {
            get { return eload_RLC_PhaseB_Total_CURR; }
            set { eload_RLC_PhaseB_Total_CURR = value; RaisePropertyChanged("Eload_RLC_PhaseB_Total_CURR"); }
        }

        /// <summary>
        /// Gets or sets the resistive load current of phase C in RLC e-load mode.
        /// </summary>
        public double Eload_RLC_PhaseC_R_CURR
        {
            get { return eload_RLC_PhaseC_R_CURR; }
            set { eload_RLC_PhaseC_R_CURR = value; RaisePropertyChanged("Eload_RLC_PhaseC_R_CURR"); }
        }

        /// <summary>
        /// Gets or sets the inductive load current of phase C in RLC e-load mode.
        /// </summary>
        public double Eload_RLC_PhaseC_L_CURR
        {
            get { return eload_RLC_PhaseC_L_CURR; }
            set { eload_RLC_PhaseC_L_CURR = value; RaisePropertyChanged("Eload_RLC_PhaseC_L_CURR"); }
        }

        /// <summary>
        /// Gets or sets the capacitive load current of phase C in RLC e-load mode.
        /// </summary>
        public double Eload_RLC_PhaseC_C_CURR
        {
            get { return eload_RLC_PhaseC_C_CURR; }
            set { eload_RLC_PhaseC_C_CURR = value; RaisePropertyChanged("Eload_RLC_PhaseC_C_CURR"); }
        }

        /// <summary>
        /// Gets or sets the maximum load current of phase C in RLC e-load mode.
        /// </summary>
        public double Eload_RLC_PhaseC_Max_CURR
        {
            get { return eload_RLC_PhaseC_Max_CURR; }
            set { eload_RLC_PhaseC_Max_CURR = value; RaisePropertyChanged("Eload_RLC_PhaseC_Max_CURR"); }
        }

        /// <summary>
        /// Gets or sets the total load current of phase C in RLC e-load mode.
        /// </summary>
        public double Eload_RLC_PhaseC_Total_CURR
        {
            get { return eload_RLC_PhaseC_Total_CURR; }
            set { eload_RLC_PhaseC_Total_CURR = value; RaisePropertyChanged("Eload_RLC_PhaseC_Total_CURR"); }
        }

        /// <summary>
        /// Gets or sets the phase angle of the output.
        /// </summary>
        public double PhaseAngle
        {
            get { return phaseAngle; }
            set { phaseAngle = value; RaisePropertyChanged("PhaseAngle"); }
        }

        /// <summary>
        /// Gets or sets the current protection trip delay.
        /// </summary>
        public double CurrentTripDelay
        {
            get { return currentTripDelay; }
            set { currentTripDelay = value; RaisePropertyChanged("CurrentTripDelay"); }
        }

        /// <summary>
        /// Gets or sets the minimum regenerative frequency deviation.
        /// </summary>
        public double RegenFreqValMin
        {
            get { return regenFreqValMin; }
            set { regenFreqValMin = value; RaisePropertyChanged("RegenFreqValMin"); }
        }

        /// <summary>
        /// Gets or sets the output relay hold-off time.
        /// </summary>
        public double RelayHoldOffTime
        {
            get { return relayHoldOffTime; }
            set { relayHoldOffTime = value; RaisePropertyChanged("RelayHoldOffTime"); }
        }

        /// <summary>
        /// Gets or sets the operating mode as the device names it ("Source", "SINK" …).
        /// </summary>
        public string OperatingModeStr
        {
            get { return operatingModeStr; }
            set { operatingModeStr = value; RaisePropertyChanged("OperatingModeStr"); }
        }

        /// <summary>
        /// Gets or sets the e-load current mode as the device names it ("RMS", "PARALLEL" …).
        /// </summary>
        public string EloadModeStr
        {
            get { return eloadModeStr; }
            set { eloadModeStr = value; RaisePropertyChanged("EloadModeStr"); }
        }

        /// <summary>
        /// Gets or sets the operating modes the option code allows ("G", "L", "C" …).
        /// </summary>
        public string SequoiaAllowedModes
        {
            get { return sequoiaAllowedModes; }
            set { sequoiaAllowedModes = value; RaisePropertyChanged("SequoiaAllowedModes"); }
        }

        /// <summary>
        /// Gets or sets the colour of the sync button ("Gray", "Green" …).
        /// </summary>
        public string SyncButtonColor
        {
            get { return syncButtonColor; }
            set { syncButtonColor = value; RaisePropertyChanged("SyncButtonColor"); }
        }

        /// <summary>
        /// Gets or sets the sync status text ("Sync", "Syncing..", "Synced").
        /// </summary>
        public string SyncStatusStr
        {
            get { return syncStatusStr; }
            set { syncStatusStr = value; RaisePropertyChanged("SyncStatusStr"); }
        }

        /// <summary>
        /// Gets or sets whether the advanced option features (waveforms, THD mode …) are enabled.
        /// </summary>
        [XmlIgnore]
        public bool IsAdvOptFeatEnabled
        {
            get { return isAdvOptFeatEnabled; }
            set { isAdvOptFeatEnabled = value; RaisePropertyChanged("IsAdvOptFeatEnabled"); }
        }

        /// <summary>
        /// Gets or sets whether the device runs in legacy mode.
        /// </summary>
        [XmlIgnore]
        public bool IsLegacyOptionEnabled
        {
            get { return isLegacyOptionEnabled; }
            set { isLegacyOptionEnabled = value; RaisePropertyChanged("IsLegacyOptionEnabled"); }
        }

        /// <summary>
        /// Gets or sets whether the frequency or voltage comes from an external sync or RPV source.
        /// </summary>
        [XmlIgnore]
        public bool IsExternalSyncOrRPV
        {
            get { return isExternalSyncOrRPV; }
            set { isExternalSyncOrRPV = value; RaisePropertyChanged("IsExternalSyncOrRPV"); }
        }

        /// <summary>
        /// Gets or sets whether the voltage reference is external.
        /// </summary>
        [XmlIgnore]
        public bool IsExternalVoltRef
        {
            get { return isExternalVoltRef; }
            set { isExternalVoltRef = value; RaisePropertyChanged("IsExternalVoltRef"); }
        }

        /// <summary>
        /// Gets or sets whether the output is single phase.
        /// </summary>
        [XmlIgnore]
        public bool IsSinglePhase
        {
            get { return isSinglePhase; }
            set { isSinglePhase = value; RaisePropertyChanged("IsSinglePhase"); }
        }

        /// <summary>
        /// Gets or sets whether the output is two phase.
        /// </summary>
        [XmlIgnore]
        public bool IsTwoPhase
        {
            get { return isTwoPhase; }
            set { isTwoPhase = value; RaisePropertyChanged("IsTwoPhase"); }
        }

        /// <summary>
        /// Gets or sets whether the output is three phase.
        /// </summary>
        [XmlIgnore]
        public bool IsThreePhase
        {
            get { return isThreePhase; }
            set { isThreePhase = value; RaisePropertyChanged("IsThreePhase"); }
        }

        /// <summary>
        /// Gets or sets whether the sync button is shown.
        /// </summary>
        [XmlIgnore]
        public bool IsSyncButtonVisible
        {
            get { return isSyncButtonVisible; }
            set { isSyncButtonVisible = value; RaisePropertyChanged("IsSyncButtonVisible"); }
        }

        /// <summary>
        /// Gets or sets whether the sync button can be used.
        /// </summary>
        [XmlIgnore]
        public bool IsSyncButtonEnabled
        {
            get { return isSyncButtonEnabled; }
            set { isSyncButtonEnabled = value; RaisePropertyChanged("IsSyncButtonEnabled"); }
        }

        /// <summary>
        /// Gets or sets whether the sync settings screen is busy.
        /// </summary>
        [XmlIgnore]
        public bool IsSyncViewBusy
        {
            get { return isSyncViewBusy; }
            set { isSyncViewBusy = value; RaisePropertyChanged("IsSyncViewBusy"); }
        }

        /// <summary>
        /// Gets or sets whether waveform acquisition is triggered by the transient list.
        /// </summary>
        [XmlIgnore]
        public bool IsTransSync
        {
            get { return isTransSync; }
            set { isTransSync = value; RaisePropertyChanged("IsTransSync"); }
        }

        /// <summary>
        /// Gets or sets whether a synchronised transient run has completed.
        /// </summary>
        [XmlIgnore]
        public bool IsTransSyncRunCompleted
        {
            get { return isTransSyncRunCompleted; }
            set { isTransSyncRunCompleted = value; RaisePropertyChanged("IsTransSyncRunCompleted"); }
        }

        /// <summary>
        /// Gets or sets whether the voltage cannot be edited.
        /// </summary>
        [XmlIgnore]
        public bool IsVoltDisabled
        {
            get { return isVoltDisabled; }
            set { isVoltDisabled = value; RaisePropertyChanged("IsVoltDisabled"); }
        }

        /// <summary>
        /// Gets or sets whether the frequency cannot be edited.
        /// </summary>
        [XmlIgnore]
        public bool IsFreqDisabled
        {
            get { return isFreqDisabled; }
            set { isFreqDisabled = value; RaisePropertyChanged("IsFreqDisabled"); }
        }

        /// <summary>
        /// Gets or sets whether the phase angle cannot be edited.
        /// </summary>
        [XmlIgnore]
        public bool IsPhaseDisabled
        {
            get { return isPhaseDisabled; }
            set { isPhaseDisabled = value; RaisePropertyChanged("IsPhaseDisabled"); }
        }

        /// <summary>
        /// Gets or sets whether the e-load current cannot be edited.
        /// </summary>
        [XmlIgnore]
        public bool IsEloadCurrentDisabled
        {
            get { return isEloadCurrentDisabled; }
            set { isEloadCurrentDisabled = value; RaisePropertyChanged("IsEloadCurrentDisabled"); }
        }

        /// <summary>
        /// Gets or sets whether the e-load current setting is available.
        /// </summary>
        [XmlIgnore]
        public bool IsEloadCurrentAvailable
        {
            get { return isEloadCurrentAvailable; }
            set { isEloadCurrentAvailable = value; RaisePropertyChanged("IsEloadCurrentAvailable"); }
        }

        /// <summary>
        /// Gets or sets whether the source/sink selection is available.
        /// </summary>
        [XmlIgnore]
        public bool IsSourceSinkAvailable
        {
            get { return isSourceSinkAvailable; }
            set { isSourceSinkAvailable = value; RaisePropertyChanged("IsSourceSinkAvailable"); }
        }

        /// <summary>
        /// Gets or sets whether the frequency setting is available.
        /// </summary>
        [XmlIgnore]
        public bool IsFrequencyAvailable
        {
            get { return isFrequencyAvailable; }
            set { isFrequencyAvailable = value; RaisePropertyChanged("IsFrequencyAvailable"); }
        }

        /// <summary>
        /// Gets or sets whether the impedance resistance setting is available.
        /// </summary>
        [XmlIgnore]
        public bool IsImpedanceResistanceAvailable
        {
            get { return isImpedanceResistanceAvailable; }
            set { isImpedanceResistanceAvailable = value; RaisePropertyChanged("IsImpedanceResistanceAvailable"); }
        }

        /// <summary>
        /// Gets or sets whether the e-load current is set by phase shift.
        /// </summary>
        [XmlIgnore]
        public bool IsPhaseShift
        {
            get { return isPhaseShift; }
            set { isPhaseShift = value; RaisePropertyChanged("IsPhaseShift"); }
        }

        /// <summary>
        /// Gets or sets whether the e-load current is set by power factor.
        /// </summary>
        [XmlIgnore]
        public bool IsPowerFactor
        {
            get { return isPowerFactor; }
            set { isPowerFactor = value; RaisePropertyChanged("IsPowerFactor"); }
        }

        /// <summary>
        /// Gets or sets whether an AC part is in the output mode.
        /// </summary>
        [XmlIgnore]
        public bool IsOutputModeACSelected
        {
            get { return isOutputModeACSelected; }
            set { isOutputModeACSelected = value; RaisePropertyChanged("IsOutputModeACSelected"); }
        }

        /// <summary>
        /// Gets or sets whether the output mode is AC+DC.
        /// </summary>
        [XmlIgnore]
        public bool IsOutputModeACorDCSelected
        {
            get { return isOutputModeACorDCSelected; }
            set { isOutputModeACorDCSelected = value; RaisePropertyChanged("IsOutputModeACorDCSelected"); }
        }

        /// <summary>
        /// Gets or sets whether the DC offset can be edited.
        /// </summary>
        [XmlIgnore]
        public bool IsDCOffsetControlEnabled
        {
            get { return isDCOffsetControlEnabled; }
            set { isDCOffsetControlEnabled = value; RaisePropertyChanged("IsDCOffsetControlEnabled"); }
        }

        /// <summary>
        /// Gets or sets whether the trip delay can be edited.
        /// </summary>
        [XmlIgnore]
        public bool IsTripDelayControlEnabled
        {
            get { return isTripDelayControlEnabled; }
            set { isTripDelayControlEnabled = value; RaisePropertyChanged("IsTripDelayControlEnabled"); }
        }

        /// <summary>
        /// Gets or sets whether the measurement update timer is paused.
        /// </summary>
        [XmlIgnore]
        public bool IsMeasurementUpdateTimerPaused
        {
            get { return isMeasurementUpdateTimerPaused; }
            set { isMeasurementUpdateTimerPaused = value; RaisePropertyChanged("IsMeasurementUpdateTimerPaused"); }
        }

        /// <summary>
        /// Gets or sets whether the fault monitor is running.
        /// </summary>
        [XmlIgnore]
        public bool IsFaultMonitorAvailable
        {
            get { return isFaultMonitorAvailable; }
            set { isFaultMonitorAvailable = value; RaisePropertyChanged("IsFaultMonitorAvailable"); }
        }

        /// <summary>
        /// Gets or sets whether the calibration report screen is busy.
        /// </summary>
        [XmlIgnore]
        public bool IsCalReportViewBusy
        {
            get { return isCalReportViewBusy; }
            set { isCalReportViewBusy = value; RaisePropertyChanged("IsCalReportViewBusy"); }
        }

        /// <summary>
        /// Gets or sets whether the current averaging setting is shown.
        /// </summary>
        [XmlIgnore]
        public bool IsCurrAvgSamplesVisible
        {
            get { return isCurrAvgSamplesVisible; }
            set { isCurrAvgSamplesVisible = value; RaisePropertyChanged("IsCurrAvgSamplesVisible"); }
        }

        /// <summary>
        /// Gets or sets whether the total system current setting is shown.
        /// </summary>
        [XmlIgnore]
        public bool IsTotalCurrentVisible
        {
            get { return isTotalCurrentVisible; }
            set { isTotalCurrentVisible = value; RaisePropertyChanged("IsTotalCurrentVisible"); }
        }

        /// <summary>
        /// Gets or sets whether the power-on settings are shown.
        /// </summary>
        [XmlIgnore]
        public bool IsSGXPONSVisible
        {
            get { return isSGXPONSVisible; }
            set { isSGXPONSVisible = value; RaisePropertyChanged("IsSGXPONSVisible"); }
        }

        /// <summary>
        /// Gets or sets whether the profiles are shown.
        /// </summary>
        [XmlIgnore]
        public bool IsProfilesVisible
        {
            get { return isProfilesVisible; }
            set { isProfilesVisible = value; RaisePropertyChanged("IsProfilesVisible"); }
        }

        /// <summary>
        /// Gets or sets whether the DC power-on settings are shown.
        /// </summary>
        [XmlIgnore]
        public bool IsASTDCPONSVisible
        {
            get { return isASTDCPONSVisible; }
            set { isASTDCPONSVisible = value; RaisePropertyChanged("IsASTDCPONSVisible"); }
        }

        /// <summary>
        /// Gets or sets whether the resistive load of phase A is included.
        /// </summary>
        [XmlIgnore]
        public bool IscheckRphaseA
        {
            get { return ischeckRphaseA; }
            set { ischeckRphaseA = value; RaisePropertyChanged("IscheckRphaseA"); }
        }

        /// <summary>
        /// Gets or sets whether the inductive load of phase A is included.
        /// </summary>
        [XmlIgnore]
        public bool IscheckLphaseA
        {
            get { return ischeckLphaseA; }
            set { ischeckLphaseA = value; RaisePropertyChanged("IscheckLphaseA"); }
        }

        /// <summary>
        /// Gets or sets whether the capacitive load of phase A is included.
        /// </summary>
        [XmlIgnore]
        public bool IscheckCphaseA
        {
            get { return ischeckCphaseA; }
            set { ischeckCphaseA = value; RaisePropertyChanged("IscheckCphaseA"); }
        }

        /// <summary>
        /// Gets or sets whether the resistive load of phase B is included.
        /// </summary>
        [XmlIgnore]
        public bool IscheckRphaseB
        {
            get { return ischeckRphaseB; }
            set { ischeckRphaseB = value; RaisePropertyChanged("IscheckRphaseB"); }
        }

        /// <summary>
        /// Gets or sets whether the inductive load of phase B is included.
        /// </summary>
        [XmlIgnore]
        public bool IscheckLphaseB
        {
            get { return ischeckLphaseB; }
            set { ischeckLphaseB = value; RaisePropertyChanged("IscheckLphaseB"); }
        }

        /// <summary>
        /// Gets or sets whether the capacitive load of phase B is included.
        /// </summary>
        [XmlIgnore]
        public bool IscheckCphaseB
        {
            get { return ischeckCphaseB; }
            set { ischeckCphaseB = value; RaisePropertyChanged("IscheckCphaseB"); }
        }

        /// <summary>
        /// Gets or sets whether the resistive load of phase C is included.
        /// </summary>
        [XmlIgnore]
        public bool IscheckRphaseC
        {
            get { return ischeckRphaseC; }
            set { ischeckRphaseC = value; RaisePropertyChanged("IscheckRphaseC"); }
        }

        /// <summary>
        /// Gets or sets whether the inductive load of phase C is included.
        /// </summary>
        [XmlIgnore]
        public bool IscheckLphaseC
        {
            get { return ischeckLphaseC; }
            set { ischeckLphaseC = value; RaisePropertyChanged("IscheckLphaseC"); }
        }

        /// <summary>
        /// Gets or sets whether the capacitive load of phase C is included.
        /// </summary>
        [XmlIgnore]
        public bool IscheckCphaseC
        {
            get { return ischeckCphaseC; }
            set { ischeckCphaseC = value; RaisePropertyChanged("IscheckCphaseC"); }
        }

        /// <summary>
        /// Gets or sets, per setting, whether its next change comes from the user or from code.
        /// </summary>
        [XmlIgnore]
        public UserActionState UserActionState { get; set; }

        /// <summary>
        /// Gets whether this is the Cyrivik edition of the program: every program that is not the Privonex edition.
        /// </summary>
        public bool IsCyrivikApp
        {
            get { return !IsPrivonexApp; }
        }

        /// <summary>
        /// Gets whether this is the Privonex edition of the program, named so by its executable.
        /// </summary>
        public bool IsPrivonexApp
        {
            get { return IsEdition("Privonex"); }
        }

        private static bool IsEdition(string edition)
        {
            Assembly entryAssembly = Assembly.GetEntryAssembly();
            return entryAssembly != null && entryAssembly.GetName().Name.IndexOf(edition, StringComparison.OrdinalIgnoreCase) >= 0;
        }
    }
}
