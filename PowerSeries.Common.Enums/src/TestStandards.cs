/*
 * Three test standards numbered 0 to 2; DO160D1997 is the default value.
 */
namespace PowerSeries.Common.Enums
{
	public enum TestStandards
	{
		DO160D1997 = 0,
		EUROCAE = 1,
		AIRBUS = 2
	}
}
