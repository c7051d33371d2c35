/*
 * Four frequency slew modes, numbered 0 to 3 like FrequencyMode's first four.
 */
namespace PowerSeries.Common.Enums
{
	public enum FrequencySlewMode
	{
		FIX = 0,
		STEP = 1,
		PULSE = 2,
		LIST = 3
	}
}
