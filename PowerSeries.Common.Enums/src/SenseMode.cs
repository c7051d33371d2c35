/*
 * Two sense modes; Internal and External share the values of INT and EXT.
 */
namespace PowerSeries.Common.Enums
{
	public enum SenseMode
	{
		INT = 0,
		EXT = 1,
		Internal = INT,
		External = EXT
	}
}
