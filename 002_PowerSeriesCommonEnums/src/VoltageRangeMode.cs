namespace PowerSeries.Common.Enums
{
	/// <summary>
	/// LOW is 0, so an unset field of this type reads as LOW.
	/// </summary>
	public enum VoltageRangeMode
	{
		LOW = 0,
		HIGH = 1,
		OPT = 2,
	}
}
