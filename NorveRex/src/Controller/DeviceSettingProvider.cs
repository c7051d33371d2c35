/*
 * Caches DeviceSetting entries from the device description held by DeviceContext.Instance and
 * exposes each one as a named property on a single shared instance. UpdateSettings fills every
 * property by calling one of three lookup methods. Each lookup searches one device function
 * (steady state, hardware limit or user limit) for a setting whose ID equals an enum member's
 * name. The properties stay null until UpdateSettings runs, so callers must call it after the
 * description is loaded and again whenever it changes; until then, reads return the earlier
 * results. The setters are public, so any caller can replace a cached setting, and the next
 * UpdateSettings call overwrites it.
 */
using NorveRex.PresentationEntities;
using PowerSeries.DeviceDescription.Entities;
using System.Linq;

namespace NorveRex.Controller
{
    public class DeviceSettingProvider
    {
        #region Properties

        /// <summary>
        /// The static constructor assigns this once, and the runtime runs that constructor before
        /// any static member is first used, so outside code reads a non-null value. The private
        /// setter keeps other classes from replacing it. The class still has the implicit public
        /// parameterless constructor, so more instances can be created, but the lookups in
        /// UpdateSettings go through this one.
        /// </summary>
        public static DeviceSettingProvider Instance
        {
            get;
            private set;
        }

        #region Setting Properties

        /// <summary>
        /// Like each setting property below, this holds the DeviceSetting that the last
        /// UpdateSettings call found, or null if that call found none or UpdateSettings has not yet
        /// run.
        /// </summary>
        public DeviceSetting VoltageMode
        {
            get;
            set;
        }

        public DeviceSetting Voltage
        {
            get;
            set;
        }

        public DeviceSetting AcVoltageRange
        {
            get;
            set;
        }

        public DeviceSetting HvVoltageRange
        {
            get;
            set;
        }

        public DeviceSetting EHvVoltageRange
        {
            get;
            set;
        }

        public DeviceSetting DcVoltageRange
        {
            get;
            set;
        }

        public DeviceSetting AcDcVoltageRange
        {
            get;
            set;
        }

        public DeviceSetting CurrentLimit
        {
            get;
            set;
        }

        public DeviceSetting Frequency
        {
            get;
            set;
        }

        /// <summary>
        /// Filled from the HardwareLimitID function, while CurrentLimit comes from SteadyStateID,
        /// so the two are separate entries in the description.
        /// </summary>
        public DeviceSetting CurrentHardwareLimit
        {
            get;
            set;
        }

        public DeviceSetting FrequencyHardwareLimit
        {
            get;
            set;
        }

        public DeviceSetting SenseMode
        {
            get;
            set;
        }

        public DeviceSetting VoltageReferenceMode
        {
            get;
            set;
        }

        public DeviceSetting CurrentReferenceMode
        {
            get;
            set;
        }

        /// <summary>
        /// Filled from the PROTECTION_MODE setting.
        /// </summary>
        public DeviceSetting ProtecionMode
        {
            get;
            set;
        }

        public DeviceSetting PhaseMode
        {
            get;
            set;
        }

        public DeviceSetting CurrentProtectionDelay
        {
            get;
            set;
        }

        public DeviceSetting ThdCalculationModes
        {
            get;
            set;
        }

        public DeviceSetting RemoteInhibitLevel
        {
            get;
            set;
        }

        public DeviceSetting XloadStatus
        {
            get;
            set;
        }

        /// <summary>
        /// Filled from the ENABLE_HIGH_FREQUENCY_CURRENT_OPTION setting of the steady-state
        /// function.
        /// </summary>
        public DeviceSetting EHF_Option
        {
            get;
            set;
        }

        public DeviceSetting RemoteInhibitmode
        {
            get;
            set;
        }

        public DeviceSetting PhaseAngle
        {
            get;
            set;
        }

        public DeviceSetting PhaseAngleHardwareLimit
        {
            get;
            set;
        }

        public DeviceSetting DCOffset
        {
            get;
            set;
        }

        public DeviceSetting AlcMode
        {
            get;
            set;
        }

        public DeviceSetting CurrentAlcMode
        {
            get;
            set;
        }

        public DeviceSetting OutputRelayStatus
        {
            get;
            set;
        }

        public DeviceSetting ClockSyncMode
        {
            get;
            set;
        }

        /// <summary>
        /// Filled from the hardware-limit function, not the steady-state one.
        /// </summary>
        public DeviceSetting PowerRating
        {
            get;
            set;
        }

        public DeviceSetting MaxCurrentAtVoltagePercentage
        {
            get;
            set;
        }

        public DeviceSetting ImpedanceResistanceMax
        {
            get;
            set;
        }

        public DeviceSetting ImpedanceResistanceMin
        {
            get;
            set;
        }

        public DeviceSetting OutputTriggerMode
        {
            get;
            set;
        }

        public DeviceSetting TransientMode
        {
            get;
            set;
        }
     
        public DeviceSetting RelayHoldOffTime
        {
            get;
            set;
        }

        public DeviceSetting ActivePower
        {
            get;
            set;
        }
        public DeviceSetting ReactivePower
        {
            get;
            set;
        }

        public DeviceSetting PhaseShift
        {
            get;
            set;
        }
        public DeviceSetting Resistance
        {
            get;
            set;
        }
        public DeviceSetting Inductance
        {
            get;
            set;
        }
        public DeviceSetting Capacitance
        {
            get;
            set;
        }

        public DeviceSetting OperatingMode
        {
            get;
            set;
        }

        public DeviceSetting ELoadMode
        {
            get;
            set;
        }
        public DeviceSetting CurrentRange
        {
            get;
            set;
        }
        /// <summary>
        /// This and each following property down to RegenOutput are filled from the UserLimitID
        /// function rather than SteadyStateID.
        /// </summary>
        public DeviceSetting VoltageProtection
        {
            get;
            set;
        }

        public DeviceSetting UnderVoltageProtection
        {
            get;
            set;
        }

        public DeviceSetting RegenFreq
        {
            get;
            set;
        }

        public DeviceSetting RegenDelayTime
        {
            get;
            set;
        }

        public DeviceSetting SyncVoltage
        {
            get;
            set;
        }

        public DeviceSetting SyncFrequency
        {
            get;
            set;
        }

        public DeviceSetting SyncPhase
        {
            get;
            set;
        }

        public DeviceSetting RegenOvp
        {
            get;
            set;
        }

        public DeviceSetting RegenUvp
        {
            get;
            set;
        }

        public DeviceSetting RegenCurrent
        {
            get;
            set;
        }

        public DeviceSetting RegenOutput
        {
            get;
            set;
        }

        /// <summary>
        /// Declared last, but UpdateSettings fills it partway through, from the hardware-limit
        /// function.
        /// </summary>
        public DeviceSetting VoltageHardwareLimit
        {
            get;
            set;
        }

        #endregion

        #endregion

        #region Constructor

        /// <summary>
        /// Runs once, before the type is first used. Instance is still null on entry, so the check
        /// passes and the shared instance is created.
        /// </summary>
        static DeviceSettingProvider()
        {
            if (Instance == null)
            {
                Instance = new DeviceSettingProvider();
            }
        }

        #endregion

        #region Methods

        #region Public Methods

        /// <summary>
        /// Each assignment runs a fresh search over DeviceContext.Instance.DeviceFunctions, so the
        /// cost grows with the number of functions and settings. The results replace earlier values
        /// and are not merged with them. The lookups go through Instance, but the results are
        /// stored on whichever instance this method is called on. References read from these
        /// properties before the call are not updated, so callers must re-read the properties to
        /// get what this call found.
        /// </summary>
        public void UpdateSettings()
        {
            // Each lookup returns null if the device description has no function with the searched
            // ID, so a description missing any of the three functions leaves those settings null.
            VoltageMode = Instance.GetSteadyStateSetting(DeviceSettingIDInConfigFile.VOLTAGE_MODE);
            Voltage = Instance.GetSteadyStateSetting(DeviceSettingIDInConfigFile.VOLTAGE);
            AcVoltageRange = Instance.GetSteadyStateSetting(DeviceSettingIDInConfigFile.AC_VOLTAGE_RANGE);
            DcVoltageRange = Instance.GetSteadyStateSetting(DeviceSettingIDInConfigFile.DC_VOLTAGE_RANGE);
            AcDcVoltageRange = Instance.GetSteadyStateSetting(DeviceSettingIDInConfigFile.AC_DC_VOLTAGE_RANGE);
            CurrentLimit = Instance.GetSteadyStateSetting(DeviceSettingIDInConfigFile.CURRENT_LIMIT);
            Frequency = Instance.GetSteadyStateSetting(DeviceSettingIDInConfigFile.FREQUENCY);
            // Hardware limits are searched in the HardwareLimitID function; asking
            // GetSteadyStateSetting for this ID returns null unless the steady-state function also
            // holds it.
            CurrentHardwareLimit = Instance.GetHardwareLimitStateSetting(DeviceSettingIDInConfigFile.CURRENT_HARDWARE_LIMIT);
            FrequencyHardwareLimit = Instance.GetHardwareLimitStateSetting(DeviceSettingIDInConfigFile.FREQUENCY_HARDWARE_LIMIT);
            SenseMode = Instance.GetSteadyStateSetting(DeviceSettingIDInConfigFile.SENSE_MODE);
            VoltageReferenceMode = Instance.GetSteadyStateSetting(DeviceSettingIDInConfigFile.VOLTAGE_REFERENCE_MODE);
            CurrentReferenceMode = Instance.GetSteadyStateSetting(DeviceSettingIDInConfigFile.CURRENT_REFERENCE_MODE);
            ProtecionMode = Instance.GetSteadyStateSetting(DeviceSettingIDInConfigFile.PROTECTION_MODE);
            PhaseMode = Instance.GetSteadyStateSetting(DeviceSettingIDInConfigFile.PHASE_MODE);
            CurrentProtectionDelay = Instance.GetSteadyStateSetting(DeviceSettingIDInConfigFile.CURRENT_PROTECTION_DELAY);
            ThdCalculationModes = Instance.GetSteadyStateSetting(DeviceSettingIDInConfigFile.THD_CALCULATION_MODE);
            RemoteInhibitLevel = Instance.GetSteadyStateSetting(DeviceSettingIDInConfigFile.REMOTE_INHIBIT_LEVEL);
            XloadStatus = Instance.GetSteadyStateSetting(DeviceSettingIDInConfigFile.XLOAD_STATUS);
            EHF_Option = Instance.GetSteadyStateSetting(DeviceSettingIDInConfigFile.ENABLE_HIGH_FREQUENCY_CURRENT_OPTION);
            RemoteInhibitmode = Instance.GetSteadyStateSetting(DeviceSettingIDInConfigFile.REMOTE_INHIBIT_MODE);
            PhaseAngle = Instance.GetSteadyStateSetting(DeviceSettingIDInConfigFile.PHASE_ANGLE);
            PhaseAngleHardwareLimit = Instance.GetHardwareLimitStateSetting(DeviceSettingIDInConfigFile.PHASE_ANGLE_HARDWARE_LIMIT);
            DCOffset = Instance.GetSteadyStateSetting(DeviceSettingIDInConfigFile.DC_OFFSET);
            AlcMode = Instance.GetSteadyStateSetting(DeviceSettingIDInConfigFile.ALC_MODE);
            CurrentAlcMode = Instance.GetSteadyStateSetting(DeviceSettingIDInConfigFile.CURRENT_ALC_MODE);
            OutputRelayStatus = Instance.GetSteadyStateSetting(DeviceSettingIDInConfigFile.OUTPUT_RELAY_STATUS);

            // VoltageHardwareLimit here and PowerRating two lines below come from the
            // hardware-limit function; the other settings in this block come from the steady-state
            // function.
            VoltageHardwareLimit = Instance.GetHardwareLimitStateSetting(DeviceSettingIDInConfigFile.VOLTAGE_HARDWARE_LIMIT);
            ClockSyncMode = Instance.GetSteadyStateSetting(DeviceSettingIDInConfigFile.CLOCK_SYNC_MODE);
            PowerRating = Instance.GetHardwareLimitStateSetting(DeviceSettingIDInConfigFile.POWER_RATING);
            MaxCurrentAtVoltagePercentage = Instance.GetSteadyStateSetting(DeviceSettingIDInConfigFile.MAX_CURRENT_AT_VOLTAGE_PERCENTAGE);
            HvVoltageRange = Instance.GetSteadyStateSetting(DeviceSettingIDInConfigFile.HV_VOLTAGE_RANGE);
            EHvVoltageRange = Instance.GetSteadyStateSetting(DeviceSettingIDInConfigFile.EHV_VOLTAGE_RANGE);
            ImpedanceResistanceMax = Instance.GetSteadyStateSetting(DeviceSettingIDInConfigFile.IMPEDANCE_RESISTANCE_MAX);
            ImpedanceResistanceMin = Instance.GetSteadyStateSetting(DeviceSettingIDInConfigFile.IMPEDANCE_RESISTANCE_MIN);
            TransientMode = Instance.GetSteadyStateSetting(DeviceSettingIDInConfigFile.TRANSIENT_MODE);
            OutputTriggerMode = Instance.GetSteadyStateSetting(DeviceSettingIDInConfigFile.OUTPUT_TRIGGER_MODE);
            RelayHoldOffTime = Instance.GetSteadyStateSetting(DeviceSettingIDInConfigFile.RELAY_HOLD_OFF_TIME);
            #region E-Load

            // These load settings are also searched in SteadyStateID; the region only groups them.
            ActivePower = Instance.GetSteadyStateSetting(DeviceSettingIDInConfigFile.ACTIVE_POWER);
            ReactivePower = Instance.GetSteadyStateSetting(DeviceSettingIDInConfigFile.REACTIVE_POWER);
            PhaseShift = Instance.GetSteadyStateSetting(DeviceSettingIDInConfigFile.PHASE_SHIFT);
            // Here the property names differ from the config IDs: Resistance, Inductance and
            // Capacitance read PHASE_LOAD_ entries, ELoadMode reads LOAD_MODE and CurrentRange
            // reads DC_CURRENT_RANGE.
            Resistance = Instance.GetSteadyStateSetting(DeviceSettingIDInConfigFile.PHASE_LOAD_RESISTANCE);
            Inductance = Instance.GetSteadyStateSetting(DeviceSettingIDInConfigFile.PHASE_LOAD_INDUCTANCE);
            Capacitance = Instance.GetSteadyStateSetting(DeviceSettingIDInConfigFile.PHASE_LOAD_CAPACITANCE);
            OperatingMode = Instance.GetSteadyStateSetting(DeviceSettingIDInConfigFile.OPERATING_MODE);
            ELoadMode = Instance.GetSteadyStateSetting(DeviceSettingIDInConfigFile.LOAD_MODE);
            CurrentRange = Instance.GetSteadyStateSetting(DeviceSettingIDInConfigFile.DC_CURRENT_RANGE);
            #endregion

            #region User Limit State

            // Every setting in this group is searched in UserLimitID, so if that function is
            // missing, all of them become null together.
            VoltageProtection = Instance.GetUserLimitStateSetting(DeviceSettingIDInConfigFile.VOLTAGE_PROTECTION);
            UnderVoltageProtection = Instance.GetUserLimitStateSetting(DeviceSettingIDInConfigFile.UNDER_VOLTAGE_PROTECTION);
            RegenFreq = Instance.GetUserLimitStateSetting(DeviceSettingIDInConfigFile.REGEN_FREQ);
            RegenDelayTime = Instance.GetUserLimitStateSetting(DeviceSettingIDInConfigFile.REGEN_DELAY_TIME);
            SyncVoltage = Instance.GetUserLimitStateSetting(DeviceSettingIDInConfigFile.SYNC_VOLTAGE);
            SyncFrequency = Instance.GetUserLimitStateSetting(DeviceSettingIDInConfigFile.SYNC_FREQUENCY);
            SyncPhase = Instance.GetUserLimitStateSetting(DeviceSettingIDInConfigFile.SYNC_PHASE);
            RegenOvp = Instance.GetUserLimitStateSetting(DeviceSettingIDInConfigFile.REGEN_OVP);
            RegenUvp = Instance.GetUserLimitStateSetting(DeviceSettingIDInConfigFile.REGEN_UVP);
            RegenCurrent = Instance.GetUserLimitStateSetting(DeviceSettingIDInConfigFile.REGEN_CURRENT);
            RegenOutput = Instance.GetUserLimitStateSetting(DeviceSettingIDInConfigFile.REGEN_OUTPUT);
            #endregion
        }

        #endregion

        #region Lookup Methods

        /// <summary>
        /// Finds the function whose ID is "SteadyStateID", then the setting whose ID equals the
        /// enum member's name, e.g. VOLTAGE_MODE matches ID "VOLTAGE_MODE". Renaming an enum member
        /// therefore breaks the match with the config file. Returns null when the setting is
        /// absent, or when the function itself is absent. With duplicate IDs the first one
        /// wins.
        /// </summary>
        public DeviceSetting GetSteadyStateSetting(DeviceSettingIDInConfigFile settingNameId)
        {
            // The inner query keeps only the first function whose ID equals "SteadyStateID" (an
            // ordinal, case-sensitive string comparison), and SelectMany flattens just that
            // function's settings. A second function with the same ID is never searched. For
            // example, with functions A and B both named "SteadyStateID" and VOLTAGE present only
            // in B, the result is null. The query is evaluated again on each call; nothing is
            // cached here.
            return (from x in (from x in DeviceContext.Instance.DeviceFunctions
                              where (x.ID == "SteadyStateID")
                              select x).Take(1).SelectMany(f => f.DeviceSettings)
                    where x.ID == settingNameId.ToString()
                    select x).FirstOrDefault();
        }

        /// <summary>
        /// Same as GetSteadyStateSetting but searches the "UserLimitID" function; the same null
        /// rules apply.
        /// </summary>
        public DeviceSetting GetUserLimitStateSetting(DeviceSettingIDInConfigFile settingNameId)
        {
            // Same query shape as GetSteadyStateSetting with only the function ID changed, so any
            // change to the search rules has to be made in all three methods.
            return (from x in (from x in DeviceContext.Instance.DeviceFunctions
                              where (x.ID == "UserLimitID")
                              select x).Take(1).SelectMany(f => f.DeviceSettings)
                    where x.ID == settingNameId.ToString()
                    select x).FirstOrDefault();
        }

        /// <summary>
        /// Same as GetSteadyStateSetting but searches the "HardwareLimitID" function; the same null
        /// rules apply.
        /// </summary>
        public DeviceSetting GetHardwareLimitStateSetting(DeviceSettingIDInConfigFile settingNameId)
        {
            // UpdateSettings uses this for the current, frequency, phase-angle and voltage
            // hardware limits and for the power rating.
            return (from x in (from x in DeviceContext.Instance.DeviceFunctions
                              where (x.ID == "HardwareLimitID")
                              select x).Take(1).SelectMany(f => f.DeviceSettings)
                    where x.ID == settingNameId.ToString()
                    select x).FirstOrDefault();
        }

        #endregion

        #endregion
    }
}
