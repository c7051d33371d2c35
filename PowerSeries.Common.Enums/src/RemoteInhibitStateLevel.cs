/*
 * Two remote inhibit levels; HIGH is 0, so it is the default, not LOW.
 */
namespace PowerSeries.Common.Enums
{
	public enum RemoteInhibitStateLevel
	{
		HIGH = 0,
		LOW = 1
	}
}
