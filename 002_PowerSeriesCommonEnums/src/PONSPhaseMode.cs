namespace PowerSeries.Common.Enums
{
	/// <summary>
	/// Starts at 1, so the default value 0 names no member.
	/// </summary>
	public enum PONSPhaseMode
	{
		ONE = 1,
		TWO = 2,
		THREE = 3,
		LAST = 4
	}
}
