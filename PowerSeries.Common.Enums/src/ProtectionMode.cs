namespace PowerSeries.Common.Enums
{
	/// <summary>
	/// Overload protection: CCUR (device value "0" or "CCUR") is 0, CVUR is 1; Off switches protection off.
	/// </summary>
	public enum ProtectionMode
	{
		CCUR = 0,
		CVUR = 1,
		Off = 2,
		// Other names the screens use for the modes above.
		Current = CCUR,
		CC = CCUR,
		Power = CVUR,
		CV = CVUR
	}
}
