/*
 * Two output trigger modes; TRIG is 0, so it is the default value.
 */
namespace PowerSeries.Common.Enums
{
	public enum OutputTriggerMode
	{
		TRIG = 0,
		FSTR = 1
	}
}
