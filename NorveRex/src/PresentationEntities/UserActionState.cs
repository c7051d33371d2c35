namespace NorveRex.PresentationEntities
{
    /// <summary>
    /// For each steady-state setting, whether its next change comes from the user (FromUI: the
    /// handler writes it to the device) or from code reading the device (FromCode: no write).
    /// Every flag starts at FromUI.
    /// </summary>
    public class UserActionState
    {
        /// <summary>
        /// Gets or sets who changes the setting CurrentLimit next.
        /// </summary>
        public UserActionValue IsCurrentLimitChangedByUserAction { get; set; } = UserActionValue.FromUI;

        /// <summary>
        /// Gets or sets who changes the setting DCOffset next.
        /// </summary>
        public UserActionValue IsDCOffsetChangedByUserAction { get; set; } = UserActionValue.FromUI;

        /// <summary>
        /// Gets or sets who changes the setting ActivePowerVal next.
        /// </summary>
        public UserActionValue IsUserActionActivePowerVal { get; set; } = UserActionValue.FromUI;

        /// <summary>
        /// Gets or sets who changes the setting ClockSyncMode next.
        /// </summary>
        public UserActionValue IsUserActionForClockSyncMode { get; set; } = UserActionValue.FromUI;

        /// <summary>
        /// Gets or sets who changes the setting ELoadMode next.
        /// </summary>
        public UserActionValue IsUserActionForELoadMode { get; set; } = UserActionValue.FromUI;

        /// <summary>
        /// Gets or sets who changes the setting Frequency next.
        /// </summary>
        public UserActionValue IsUserActionForFrequency { get; set; } = UserActionValue.FromUI;

        /// <summary>
        /// Gets or sets who changes the setting FrontPanelLock next.
        /// </summary>
        public UserActionValue IsUserActionForFrontPanelLock { get; set; } = UserActionValue.FromUI;

        /// <summary>
        /// Gets or sets who changes the setting OperatingMode next.
        /// </summary>
        public UserActionValue IsUserActionForOperatingMode { get; set; } = UserActionValue.FromUI;

        /// <summary>
        /// Gets or sets who changes the setting OutputRelay next.
        /// </summary>
        public UserActionValue IsUserActionForOutputRelay { get; set; } = UserActionValue.FromUI;

        /// <summary>
        /// Gets or sets who changes the setting OutputTriggerMode next.
        /// </summary>
        public UserActionValue IsUserActionForOutputTriggerMode { get; set; } = UserActionValue.FromUI;

        /// <summary>
        /// Gets or sets who changes the setting RemoteInhibitLevel next.
        /// </summary>
        public UserActionValue IsUserActionForRemoteInhibitLevel { get; set; } = UserActionValue.FromUI;

        /// <summary>
        /// Gets or sets who changes the setting RemoteInhibitMode next.
        /// </summary>
        public UserActionValue IsUserActionForRemoteInhibitMode { get; set; } = UserActionValue.FromUI;

        /// <summary>
        /// Gets or sets who changes the setting SenseMode next.
        /// </summary>
        public UserActionValue IsUserActionForSenseMode { get; set; } = UserActionValue.FromUI;

        /// <summary>
        /// Gets or sets who changes the setting SyncSettingsFrequencyVal next.
        /// </summary>
        public UserActionValue IsUserActionForSyncSettingsFrequencyVal { get; set; } = UserActionValue.FromUI;

        /// <summary>
        /// Gets or sets who changes the setting SyncSettingsPhaseVal next.
        /// </summary>
        public UserActionValue IsUserActionForSyncSettingsPhaseVal { get; set; } = UserActionValue.FromUI;

        /// <summary>
        /// Gets or sets who changes the setting SyncSettingsVoltageVal next.
        /// </summary>
        public UserActionValue IsUserActionForSyncSettingsVoltageVal { get; set; } = UserActionValue.FromUI;

        /// <summary>
        /// Gets or sets who changes the setting THDCalculationMode next.
        /// </summary>
        public UserActionValue IsUserActionForTHDCalculationMode { get; set; } = UserActionValue.FromUI;

        /// <summary>
        /// Gets or sets who changes the setting TransientMode next.
        /// </summary>
        public UserActionValue IsUserActionForTransientMode { get; set; } = UserActionValue.FromUI;

        /// <summary>
        /// Gets or sets who changes the setting VoltageMode next.
        /// </summary>
        public UserActionValue IsUserActionForVoltageMode { get; set; } = UserActionValue.FromUI;

        /// <summary>
        /// Gets or sets who changes the setting VoltageReferenceMode next.
        /// </summary>
        public UserActionValue IsUserActionForVoltageReferenceMode { get; set; } = UserActionValue.FromUI;

        /// <summary>
        /// Gets or sets who changes the setting PhaseShiftVal next.
        /// </summary>
        public UserActionValue IsUserActionPhaseShiftVal { get; set; } = UserActionValue.FromUI;

        /// <summary>
        /// Gets or sets who changes the setting PoweFactorVal next.
        /// </summary>
        public UserActionValue IsUserActionPoweFactorVal { get; set; } = UserActionValue.FromUI;

        /// <summary>
        /// Gets or sets who changes the setting ReactivePowerVal next.
        /// </summary>
        public UserActionValue IsUserActionReactivePowerVal { get; set; } = UserActionValue.FromUI;

        /// <summary>
        /// Gets or sets who changes the setting RegenCurrentVal next.
        /// </summary>
        public UserActionValue IsUserActionRegenCurrentVal { get; set; } = UserActionValue.FromUI;

        /// <summary>
        /// Gets or sets who changes the setting RegenSettingsDFrequencyVal next.
        /// </summary>
        public UserActionValue IsUserActionRegenSettingsDFrequencyVal { get; set; } = UserActionValue.FromUI;

        /// <summary>
        /// Gets or sets who changes the setting RegenSettingsFreqDelayVal next.
        /// </summary>
        public UserActionValue IsUserActionRegenSettingsFreqDelayVal { get; set; } = UserActionValue.FromUI;

        /// <summary>
        /// Gets or sets who changes the setting RegenSettingsOVPVal next.
        /// </summary>
        public UserActionValue IsUserActionRegenSettingsOVPVal { get; set; } = UserActionValue.FromUI;

        /// <summary>
        /// Gets or sets who changes the setting RegenSettingsOutDelayVal next.
        /// </summary>
        public UserActionValue IsUserActionRegenSettingsOutDelayVal { get; set; } = UserActionValue.FromUI;

        /// <summary>
        /// Gets or sets who changes the setting RegenSettingsUVPVal next.
        /// </summary>
        public UserActionValue IsUserActionRegenSettingsUVPVal { get; set; } = UserActionValue.FromUI;

        /// <summary>
        /// Gets or sets who changes the setting Voltage next.
        /// </summary>
        public UserActionValue IsVoltageChangedByUserAction { get; set; } = UserActionValue.FromUI;
    }
}
