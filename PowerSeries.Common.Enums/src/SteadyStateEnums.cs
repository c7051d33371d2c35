namespace PowerSeries.Common.Enums
{
	/// <summary>
	/// Represents values of different parameters for a Steady State Test.
	/// The model needs to be agnostic to the user interface. Hence,
	/// the generic names are used.
	/// </summary>
	public enum SteadyStateEnums
	{
		/// <summary>
		/// Members 0 to 14 are named after the enum types that hold their settings.
		/// </summary>
		VoltageMode = 0,
		PhaseMode = 1,
		RemoteInhibitStateLevel = 2,
		RemoteInhibitStateMode = 3,
		VoltageRangeMode = 4,
		FrequencyMode = 5,
		FrequencySlewMode = 6,
		AlcMode = 7,
		ProtectionMode = 8,
		SenseMode = 9,
		OutputRelayStatus = 10,
		OmniMode = 11,
		WaveformType = 12,
		HardwareOptions = 13,
		ProtectionDelay = 14,

		/// <summary>
		/// Members 15 to 23 are numeric quantities rather than enum selections.
		/// </summary>
		VoltageRange = 15,
		Frequency = 16,
		FrequencyRange = 17,
		CurrentLimit = 18,
		PowerRating = 19,
		Current = 20,
		Voltage = 21,
		NegativeDCoffset = 22,
		PositiveDCoffset = 23,

		/// <summary>
		/// ClockMode is named differently from its enum type ClockSourceMode.
		/// </summary>
		ClockMode = 24
	}
}
