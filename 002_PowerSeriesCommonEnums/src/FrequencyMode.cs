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
		EXT = 5
	}
}
