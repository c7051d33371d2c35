namespace PowerSeries
{
    /// <summary>
    /// Member names are compared case-insensitively against range and model ID prefixes, so
    /// renaming a member breaks model lookup.
    /// </summary>
    public enum ProductRangeName
    {
        /// <summary>
        /// None is the default value (0) for an unassigned range.
        /// </summary>
        None, SGI, SGA, SFA, SGE, SGX, ASTDC, DLM, DCS
    }
}

namespace PowerSeries.DeviceDescription.Entities
{
    /// <summary>
    /// Members get implicit values in declaration order, so new IDs should be added at the end to
    /// keep stored numeric values valid.
    /// </summary>
    public enum DeviceOptionConfigID
    {
        ScpiID, ABLEID, LanguageID, ModeID, AdvFeatureID, ClkLocID, LKMID, LKSID, Do160ID, Mil704ID, Ms704ID, Iec411ID, Iec413ID, WhmID, AbdID, LfID, MbID, B787ID, AmdID, A350ID, FCID, SNKID, SNKDCID, ARNGID, FRNGID, LANetworkID, ATEID,IMPedanceId, MbAutoID
    }
    /// <summary>
    /// Named to match the setting IDs in the configuration file. Regions only group entries, and
    /// values still run in declaration order across them.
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
        RelayHoldOffTime_ID
    }
    public enum MenuGroupNameIds
    {
        SourceSetting,Transient,Waveform,MeasurementsAnalysis,Calibration,
        AdditionalFeatures,IECTestStandards,MIL704,AirbusTestStandards,BoeingTestStandards,DO160
    }
}
