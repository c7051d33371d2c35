namespace PowerSeries.Common.Enums
{
	/// <summary>
	/// Starts at 1, so the member number equals the phase count; the default value 0 names no
	/// member.
	/// </summary>
	public enum PhaseMode
	{
		ONE = 1,
		TWO = 2,
		THREE = 3,
		// Other names the screens use for one phase (phase A only).
		Single = ONE,
		SinglePhase = ONE,
		One = ONE,
		onePhase = ONE,
		OnePhase = ONE,
		SINGLE = ONE,
		SINGLE_PHASE = ONE,
		SinglePhaseMode = ONE,
		Simultaneous = ONE,
		Config_4Wire_1Phase = ONE,
		Split1P3W = ONE,
		// Other names for the split mode: phases A and C, phase B off.
		Split = TWO,
		SPLIT = TWO,
		SplitPhase = TWO,
		TwoPhase = TWO,
		TwoPhases = TWO,
		TwoPhaseMode = TWO,
		Two = TWO,
		TwoPh = TWO,
		Dual = TWO,
		DualPhase = TWO,
		Double = TWO,
		biPhase = TWO,
		AC_biPhase = TWO,
		Single_Bi = TWO,
		Triple = TWO,
		Four_Wire = TWO,
		Three_Phase_4_Wire = TWO,
		ThreePhase_AC = TWO,
		ThreePhase120 = TWO,
		ThreeWithMulNeutral = TWO,
		SinglePhaseLeftRight = TWO,
		INDEPENDENT_OPERATION = TWO,
		Split3P4W = TWO,
		PolyPhase = TWO,
		POLY = TWO,
		AN = TWO,
		Uni_3W = TWO,
		// Other names for three phases.
		ThreePhase = THREE,
		ThreePhases = THREE,
		ThreePhaseMode = THREE,
		THREE_PHASE = THREE,
		threePhase = THREE,
		Three = THREE,
		ThreePh = THREE,
		ThreePhase_ABC = THREE,
		ThreePhase3P4W = THREE,
		ThreePhaseWidth180 = THREE,
		ThreeWithoutMulNeutral = THREE,
		ThreeWyeLN = THREE,
		RelatedPhase = THREE,
		Polyphase = THREE,
		Poly = THREE,
		Multi = THREE,
		BC = THREE,
		Config_4Wire_3Phase = THREE,
		ThreeDeltaLL = THREE
	}
}
