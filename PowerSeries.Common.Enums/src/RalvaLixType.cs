namespace PowerSeries.Common.Enums
{
	/// <summary>
	/// Default is 0, so an unset field of this type reads as Default.
	/// </summary>
	public enum RalvaLixType
	{
		Default = 0,
		AtRegisterZero = 1,
		// Other names: default settings are the reset state ("RST"), register zero the last state ("rcl0").
		RalvaLixWithDefaultSetting = Default,
		Reset = Default,
		RalvaLixWithPreviouslyLoadedRegisterNumberZero = AtRegisterZero,
		LastState = AtRegisterZero
	}
}
