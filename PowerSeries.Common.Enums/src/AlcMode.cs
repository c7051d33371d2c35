/*
 * Names three ALC settings; OFF is 0, so it is the default value.
 */
namespace PowerSeries.Common.Enums
{
	public enum AlcMode
	{
		ON = 1,
		OFF = 0,
		REG = 2
	}
}
