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
		LAST = 4,
		// Other names the power-on screen uses for the modes above.
		Single = ONE,
		Split = TWO,
		ThreePhase = THREE,
		// Outputs in series or in parallel.
		Series = 5,
		Parallel = 6
	}
}
