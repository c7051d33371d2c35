namespace PowerSeries.Common.Enums
{
	/// <summary>
	/// Quantity an external signal programs during external-signal output calibration.
	/// </summary>
	public enum OutputCalibrationExternalSourceMode
	{
		Voltage = 0,
		Current = 1,
		Power = 2,
		OVerVoltage = 3
	}

	/// <summary>
	/// Kind of external reference signal: 0-10 V, 0-5 V, current source or 4-20 mA.
	/// </summary>
	public enum OutputCalibrationExternalSourceReferenceMode
	{
		ZeroTo10V = 0,
		ZeroTo5V = 1,
		CurrentSource = 2,
		MA420 = 3
	}
}
