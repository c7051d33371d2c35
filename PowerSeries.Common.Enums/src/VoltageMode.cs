namespace PowerSeries.Common.Enums
{
	/// <summary>
	/// AC is 0, so an unset field of this type reads as AC.
	/// </summary>
	public enum VoltageMode
	{
		AC = 0,
		DC = 1,
		ACDC = 2,
		// Other names the screens use for AC.
		Ac = AC,
		AC1 = AC,
		ACMode = AC,
		Single = AC,
		Independent = AC,
		VRangeL = AC,
		LPN = AC,
		// Other names for DC.
		Dc = DC,
		DC3 = DC,
		DcOnly = DC,
		DCMode = DC,
		Dual = DC,
		Constant = DC,
		LV = DC,
		AUTO_RANGE = DC,
		ThreeLN = DC,
		AC_FIXED = DC,
		// Other names for AC with a DC offset.
		AC_DC = ACDC,
		AC_DC2 = ACDC,
		AcDc = ACDC,
		Ac_Dc = ACDC,
		ACPlusDC = ACDC,
		ACVar = ACDC,
		Ext = ACDC,
		DCPositive = ACDC,
		Variable = ACDC,
		AC_4Q = ACDC,
		// Modes of their own: no voltage output, AC or AC+DC through the output switch, DC compensation.
		NoVoltage = 3,
		AC_WITH_SWITCH = 4,
		AC_DC_WITH_SWITCH = 5,
		DC_COMP = 6
	}
}
