namespace PowerSeries.Common.Enums
{
	/// <summary>
	/// BOT is 0, so an unset field of this type reads as BOT, the beginning-of-trigger assignment.
	/// </summary>
	public enum TransientMode
	{
		/// <summary>
		/// The transient is assigned to whatever the base voltage is when a TRIGGER is recieved.
		/// </summary>
		BOT = 0,

		/// <summary>
		/// The transient is assigned to whatever the base voltage is when it ends.
		/// </summary>
		EOT = 1
	}
}
