/*
 * Four waveform groups 0 to 3; each WaveformGroupN name equals its plain number name.
 */
namespace PowerSeries.Common.Enums
{
	public enum WaveformGroup
	{
		Zero = 0,
		One = 1,
		Two = 2,
		Three = 3,
		WaveformGroup0 = Zero,
		WaveformGroup1 = One,
		WaveformGroup2 = Two,
		WaveformGroup3 = Three
	}
}
