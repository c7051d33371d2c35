namespace PowerSeries.Common.Enums
{
	/// <summary>
	/// TriggerBot is 0, so an unset field of this type reads as TriggerBot.
	/// </summary>
	public enum TestStandardTriggerOptions
	{
		TriggerBot = 0,
		TriggerList = 1,
		// Other names the test screens use for no per-step trigger list ("list:ttlt 0").
		Disabled = TriggerBot,
		Off = TriggerBot,
		None = TriggerBot,
		DirectOutputOnLowTTL = TriggerBot,
		// Other names for sending the per-step trigger list.
		Enabled = TriggerList,
		ExternalTrigger = TriggerList,
		Hold = TriggerList,
		DirectOutputOnHighTTLT = TriggerList,
		OnlyOnAssignedDataPoints = TriggerList,
		InstantStop = TriggerList,
		// Trigger pulse on every list point, and the transient list's internal and external trigger sources.
		OnAllDataPoints = 2,
		NoPulse = OnAllDataPoints,
		Internal = 3,
		External = 4
	}
}
