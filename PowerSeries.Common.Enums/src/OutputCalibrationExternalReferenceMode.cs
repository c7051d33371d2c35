namespace PowerSeries.Common.Enums
{
	/// <summary>
	/// RPV is 0, so an unset field of this type reads as RPV.
	/// </summary>
	public enum OutputCalibrationExternalReferenceMode
	{
		/// <summary>
		/// Referenced to Remote Programming input voltage.
		/// </summary>
		RPV = 0,

		/// <summary>
		/// Referenced to the real time waveform currently being output.
		/// </summary>
		Waveform = 1,
		ExternalGainControlRPV = RPV,
		ExternalSignalInput = Waveform,
		ExternalSource = Waveform
	}
}
