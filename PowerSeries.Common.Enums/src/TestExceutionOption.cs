namespace PowerSeries.Common.Enums
{
	/// <summary>
	/// AllSteps is 0, so an unset field of this type reads as AllSteps.
	/// </summary>
	public enum TestExceutionOption
	{
		AllSteps = 0,
		SingleStep = 1,
		LoopOnStep = 2,
		// Other names the test screens use for running all steps.
		All = AllSteps,
		FullTest = AllSteps,
		Auto = AllSteps,
		EntireTestSection = AllSteps,
		// Other names for running the selected step once.
		Step = SingleStep,
		TransitionStepOnce = SingleStep,
		Manual = SingleStep,
		// Other names for repeating the selected step.
		Loop = LoopOnStep,
		TransitionalStepAndContinous = LoopOnStep,
		Continuous = LoopOnStep,
		RepeatSingleStep = LoopOnStep
	}
}
