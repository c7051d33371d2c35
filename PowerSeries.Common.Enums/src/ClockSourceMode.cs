namespace PowerSeries.Common.Enums
{
	/// <summary>
	/// Each member is numbered explicitly, so stored or sent integers stay tied to a mode; MAST has
	/// no SCPI keyword listed, unlike the others.
	/// </summary>
	public enum ClockSourceMode
	{
		/// <summary>
		/// Internal Clock Mode
		/// Output voltage waveform synced to an internal oscillator.
		/// Pageset OUTP:SYNC:OUTP:SOUR INT
		/// </summary>
		INT = 0,

		/// <summary>
		/// External Clock Mode
		/// Output voltage waveform synced to an external clock input.
		/// Pageset OUTP:SYNC:OUTP:SOUR EXT
		/// </summary>
		EXT = 1,

		/// <summary>
		/// Internal Standalone Clock Mode
		/// Output voltage waveform synced to an internal oscillator, but source output sync signals.
		/// Pageset OUTP:SYNC:OUTP:SOUR STAN
		/// </summary>
		STAN = 2,

		/// <summary>
		/// Signal Injection Clock Mode
		/// Used when the pulse signal is coming from the signal injector.
		/// </summary>
		MAST = 3,

		/// <summary>
		/// Auxiliary power supply reference clock
		///  Pageset  OUTP:SYNC:OUTP:SOUR AUX
		///  This option used for sync the control reference mode of the auxiliary power supply
		/// </summary>
		AUX = 4,
		// Other names the screens use for the clock sources above.
		OnlyLOCAL = INT,
		Standard = STAN,
		Master = MAST,
		Auxillary = AUX,
		// Clock modes the device reports by these names.
		MODEX = 5,
		MODEP = 6,
		MODOFF = 7
	}
}
