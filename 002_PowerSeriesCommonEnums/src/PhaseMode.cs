namespace PowerSeries.Common.Enums
{
	/// <summary>
	/// Starts at 1, so the member number equals the phase count; the default value 0 names no
	/// member.
	/// </summary>
	public enum PhaseMode
	{
		ONE = 1,
		TWO = 2,
		THREE = 3
	}
}
