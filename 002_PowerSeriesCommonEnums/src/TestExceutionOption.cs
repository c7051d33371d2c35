namespace PowerSeries.Common.Enums
{
	/// <summary>
	/// AllSteps is 0, so an unset field of this type reads as AllSteps.
	/// </summary>
	public enum TestExceutionOption
	{
		AllSteps = 0,
		SingleStep = 1,
		LoopOnStep = 2
	}
}
