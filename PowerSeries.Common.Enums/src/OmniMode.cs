namespace PowerSeries.Common.Enums
{
	/// <summary>
	/// BY is 0, so an unset field of this type reads as BY.
	/// </summary>
	public enum OmniMode
	{
		/// <summary>
		/// Linear OMNInimate D.C. Power Generator command
		/// </summary>
		BY = 0,

		/// <summary>
		/// Engine OMNInimate D.C. Power Generator command
		/// </summary>
		ENG = 1
	}
}
