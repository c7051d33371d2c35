/*
 * Twenty hardware options numbered 0 to 19 in declared order; OPT2, OPT1, OPT0 run downward as
 * values rise.
 */
namespace PowerSeries.Common.Enums
{
	public enum HardwareOptions
	{
		SCPI = 0,
		NOUT = 1,
		ADV = 2,
		CLKLOC = 3,
		DO160 = 4,
		MIL704 = 5,
		IEC411 = 6,
		IEC413 = 7,
		WHM = 8,
		ABD = 9,
		LF = 10,
		MS704 = 11,
		MB = 12,
		OPT2 = 13,
		OPT1 = 14,
		OPT0 = 15,
		MAN = 16,
		LAN = 17,
		SNK = 18,
		FC = 19
	}
}
