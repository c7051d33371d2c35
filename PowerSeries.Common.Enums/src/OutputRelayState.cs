/*
 * Two relay states; Off and Open equal OFF, and Closed equals ON.
 */
namespace PowerSeries.Common.Enums
{
	public enum OutputRelayState
	{
		OFF = 0,
		ON = 1,
		Off = OFF,
		Open = OFF,
		Closed = ON
	}
}
