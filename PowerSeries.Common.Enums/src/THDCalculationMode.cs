namespace PowerSeries.Common.Enums
{
	/// <summary>
	/// FUND is 0, so an unset field of this type reads as FUND.
	/// </summary>
	public enum THDCalculationMode
	{
		/// <summary>
		/// Ratio of RMS values of default harmonics to Fundamental
		/// </summary>
		FUND = 0,

		/// <summary>
		/// Ratio of RMS values of default harmonics to RMS value of waveform
		/// </summary>
		RMSQ = 1
	}
}
