/*
 * Three remote inhibit modes; LATC is 0 and the default, while OFF is 1.
 */
namespace PowerSeries.Common.Enums
{
	public enum RemoteInhibitStateMode
	{
		LATC = 0,
		OFF = 1,
		LIVE = 2
	}
}
