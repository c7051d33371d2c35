namespace PowerSeries.Common.Enums
{
	/// <summary>
	/// What an output calibration screen adjusts; Voltage is 0, so an unset field reads as Voltage.
	/// </summary>
	public enum OutputCalibrationMode
	{
		Voltage = 0,
		Phase = 1,
		Current = 2,
		// Other names the calibration screens use for the modes above.
		VoltageCalibration = Voltage,
		PhaseCalibration = Phase,
		CurrentCalibration = Current
	}
}
