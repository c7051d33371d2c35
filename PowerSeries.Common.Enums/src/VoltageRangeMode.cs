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
		// Other names the screens use for the low range.
		Low = LOW,
		L = LOW,
		LRange = LOW,
		LowRange = LOW,
		LowVoltageRange = LOW,
		Low120 = LOW,
		Minimum = LOW,
		// Other names for the high range.
		High = HIGH,
		H = HIGH,
		HRange = HIGH,
		HighRange = HIGH,
		HighVoltageRange = HIGH,
		High240 = HIGH,
		Maximum = HIGH,
		// Other names for the optional third (extra-high or user) range.
		HV_EXTRAHIGH = OPT,
		HVHX = OPT,
		User = OPT,
		// Ranges of their own: automatic ranging and the 600 V range.
		AutoRange = 3,
		SixHundred = 4
	}
}
