namespace PowerSeries.Common.Enums
{
	/// <summary>
	/// AC is 0, so an unset field of this type reads as AC.
	/// </summary>
	public enum VoltageMode
	{
		AC = 0,
		DC = 1,
		ACDC = 2
	}
}
