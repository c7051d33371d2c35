namespace PowerSeries.Common.Enums
{
	/// <summary>
	/// FIX is 0, so an unset field of this type reads as FIX.
	/// </summary>
	public enum FrequencyMode
	{
		FIX = 0,
		STEP = 1,
		PULSE = 2,
		LIST = 3,
		SENSE = 4,
		EXT = 5,
		// Other names the clock-sync screens use for the free-running internal clock.
		Auto = FIX,
		// Other names for line sync (sensing the line).
		Line = SENSE,
		Line_Sync = SENSE,
		RemoteProgramming = SENSE,
		// Other names for the external clock.
		External = EXT,
		GridLock = EXT,
		ExternalOrLineSync = EXT
	}
}
