namespace PowerSeries.Common.Enums
{
	/// <summary>
	/// TriggerBot is 0, so an unset field of this type reads as TriggerBot.
	/// </summary>
	public enum TestStandardTriggerOptions
	{
		TriggerBot = 0,
		TriggerList = 1
	}
}
