/*
 * Declares the named values that identify product ranges, option configurations, device settings
 * and menu groups. Each enum takes implicit values counting up from zero in declaration order, so
 * inserting or reordering members shifts the number of every member after it. ProductRangeName is
 * parsed from text case-insensitively, and its ToString form is compared with model names, so its
 * spelling is part of how models are found.
 */
namespace PowerSeries
{
    /// <summary>
    /// Members are matched by their text: Enum.Parse with ignoreCase turns "sgi" into SGI, and a
    /// string that names no member throws an ArgumentException.
    /// </summary>
    public enum ProductRangeName
    {
        /// <summary>
        /// None has value 0, which is also default(ProductRangeName), so an unset field of this
        /// type reads as None.
        /// </summary>
        None, SGI, SGA, SFA, SGE, SGX, ASTDC, DLM, DCS,
        /// <summary>
        /// The AC ranges' model ID prefixes (SQ = SEQUOIA, TH = TAHOE, CIX = COMPACTIX), and the
        /// models the firmware test modes single out.
        /// </summary>
        AST, SQ, TH, CSW, MX, RS, CIX, IX, LX, LS, PRIVONEX, CMX300X10X36, CMX150x25X36, I34106A, E470480, HV
    }
}

namespace PowerSeries.DeviceDescription.Entities
{
    /// <summary>
    /// Short IDs ending in ID sit beside longer names for standards and features, such as Do160ID
    /// and DO160. These are distinct members, so code must use the exact one it expects.
    /// </summary>
    public enum DeviceOptionConfigID
    {
        ScpiID, ABLEID, LanguageID, ModeID, AdvFeatureID, ClkLocID, LKMID, LKSID, Do160ID, Mil704ID, Ms704ID, Iec411ID, Iec413ID, WhmID, AbdID, LfID, MbID, B787ID, AmdID, A350ID, FCID, SNKID, SNKDCID, ARNGID, FRNGID, LANetworkID, ATEID,IMPedanceId, MbAutoID,
        ENorIEC_610000_4_11, ENorIEC_610000_4_13, DO160, MIL1399, Boeing787, AirbusAMD24, AirbusABD010018, AirbusABDA350, MIL704,
        ArbitaryWaveform, InterHarm, ACRegen, DCRegen, ZChart, Sw, Tools, Firmware, ImpedanceSimulator, SingleOutputToSinglePhaseViaEVM,
        OD_9007_1, MP_9023_1, AD_65007, AD_65008, AD_65010, AD_65011, AD_65012, OD_56002, OD_56003,
        DeviceOptionConfig4, DeviceOptionConfig31, DeviceOptionConfig36, Option_3, ENABLE_SETUP_IEC413_OPTION
    }
    /// <summary>
    /// Two naming styles sit side by side: the _ID members and the upper-case names below them.
    /// Voltage_ID and VOLTAGE are therefore different values, and a lookup keyed by one never
    /// matches the other.
    /// </summary>
    public enum DeviceSettingIDInConfigFile
    {
         OutPutMode_ID,
        PhaseMode_ID, ProtectionMode_ID, AlcMode_ID,
        #region Source Settings
        SenseMode_ID, VoltageReferenceMode_ID, OmniMode_ID, CurrentProtectionDelay_ID, OutputRelayStatus_ID, Frequency_ID,
         FrequencyHardwareLimit_ID, Voltage_ID, AcVoltageRange_ID, DcVoltageRange_ID, AcDcVoltageRange_ID, CurrentLimit_ID, CurrentHardwareLimit_ID,
        PowerRating_ID, ClockSource_ID, PositiveDCOffset_ID, NegativeDCOffset_ID, PhaseAngleHardwareLimit_ID, PhaseAngle_ID, DCOffset_ID, RemoteInhibitStateMode_ID,
        RemoteInhibitStateLevel_ID, THDCalculationMode_ID, FrequencyMode_ID, DCRippleLimit_ID, VoltageHardwareLimit_ID,
        #endregion
        #region Additional Params -- SGA Specific
        MaxCurrentAtVoltagePercentage_ID,HVVoltageRange_ID,EHVVoltageRange_ID,
        #endregion
        #region ODI
        ImpedanceResistanceMin_ID,ImpedanceResistanceMax_ID,
        #endregion
        TransientMode_ID,

        OutputTriggerMode_ID,
        RelayHoldOffTime_ID,
        #region Setting IDs as the program looks them up
        /// <summary>
        /// This region starts after RelayHoldOffTime_ID, so any _ID member added above it renumbers
        /// every upper-case member.
        /// </summary>
        VOLTAGE_MODE, VOLTAGE, AC_VOLTAGE_RANGE, DC_VOLTAGE_RANGE, AC_DC_VOLTAGE_RANGE, HV_VOLTAGE_RANGE, EHV_VOLTAGE_RANGE, CURRENT_LIMIT, FREQUENCY,
        SENSE_MODE, VOLTAGE_REFERENCE_MODE, CURRENT_REFERENCE_MODE, PROTECTION_MODE, PHASE_MODE, CURRENT_PROTECTION_DELAY, THD_CALCULATION_MODE,
        REMOTE_INHIBIT_LEVEL, REMOTE_INHIBIT_MODE, XLOAD_STATUS, ENABLE_HIGH_FREQUENCY_CURRENT_OPTION, PHASE_ANGLE, DC_OFFSET, ALC_MODE, CURRENT_ALC_MODE,
        OUTPUT_RELAY_STATUS, CLOCK_SYNC_MODE, MAX_CURRENT_AT_VOLTAGE_PERCENTAGE, IMPEDANCE_RESISTANCE_MAX, IMPEDANCE_RESISTANCE_MIN, TRANSIENT_MODE,
        OUTPUT_TRIGGER_MODE, RELAY_HOLD_OFF_TIME, ACTIVE_POWER, REACTIVE_POWER, PHASE_SHIFT, PHASE_LOAD_RESISTANCE, PHASE_LOAD_INDUCTANCE,
        PHASE_LOAD_CAPACITANCE, OPERATING_MODE, LOAD_MODE, DC_CURRENT_RANGE,
        CURRENT_HARDWARE_LIMIT, FREQUENCY_HARDWARE_LIMIT, PHASE_ANGLE_HARDWARE_LIMIT, VOLTAGE_HARDWARE_LIMIT, POWER_RATING,
        VOLTAGE_PROTECTION, UNDER_VOLTAGE_PROTECTION, REGEN_FREQ, REGEN_DELAY_TIME, SYNC_VOLTAGE, SYNC_FREQUENCY, SYNC_PHASE, REGEN_OVP, REGEN_UVP,
        REGEN_CURRENT, REGEN_OUTPUT, AcVoltageUserLimitState, DcVoltageUserLimitState, HvAcVoltageUserLimitState, EHvAcVoltageUserLimitState,
        VOLT_LIM_HI_LO_STA, VOLT_LIM_NEG_LO_STA, ACOffset
        #endregion
    }
    /// <summary>
    /// Group names appear in more than one style, such as SourceSetting and SourceSettings, or
    /// Diagnostics and Diag. Each is a separate member with its own value.
    /// </summary>
    public enum MenuGroupNameIds
    {
        SourceSetting,Transient,Waveform,MeasurementsAnalysis,Calibration,
        AdditionalFeatures,IECTestStandards,MIL704,AirbusTestStandards,BoeingTestStandards,DO160,
        Settings, SourceSettings, SteadyState, Transients, TransientConfig, WaveFormGeneration, Harmonics, EN61000_4Tests, Measurement, Measurment,
        TestStandards, AdditionalFeat, Regeneration, Diagnostics, Diag, AdminSettings, AdvancedServices, ExternalVoltageModulation
    }
}
