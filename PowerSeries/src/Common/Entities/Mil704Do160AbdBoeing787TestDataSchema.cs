using System;

namespace PowerSeries.Common.Entities
{
    /// <summary>
    /// One step of a software test: the frequency and the per-phase voltages with their slews and wave functions,
    /// held for DwellTime, repeated and linked as a transient list. A negative Frequency means the step has none (DC).
    /// </summary>
    [Serializable]
    public class Mil704Do160AbdBoeing787TestDataSchema
    {
        /// <summary>
        /// Frequency in Hz; negative when the step has no frequency.
        /// </summary>
        public double Frequency { get; set; }

        /// <summary>
        /// Frequency slew, a number or MAX.
        /// </summary>
        public string FrequencySlew { get; set; }

        /// <summary>
        /// Phase A voltage.
        /// </summary>
        public double VoltageA { get; set; }

        /// <summary>
        /// Phase A voltage slew, a number or MAX.
        /// </summary>
        public string VoltageSlewA { get; set; }

        /// <summary>
        /// Phase A wave function, e.g. sin.
        /// </summary>
        public string FunctionA { get; set; }

        /// <summary>
        /// Phase B voltage.
        /// </summary>
        public double VoltageB { get; set; }

        /// <summary>
        /// Phase B voltage slew, a number or MAX.
        /// </summary>
        public string VoltageSlewB { get; set; }

        /// <summary>
        /// Phase B wave function.
        /// </summary>
        public string FunctionB { get; set; }

        /// <summary>
        /// Phase C voltage.
        /// </summary>
        public double VoltageC { get; set; }

        /// <summary>
        /// Phase C voltage slew, a number or MAX.
        /// </summary>
        public string VoltageSlewC { get; set; }

        /// <summary>
        /// Phase C wave function.
        /// </summary>
        public string FunctionC { get; set; }

        /// <summary>
        /// Time the step is held, in seconds.
        /// </summary>
        public double DwellTime { get; set; }

        /// <summary>
        /// Repeat count of the step in the transient list.
        /// </summary>
        public int Repeat { get; set; }

        /// <summary>
        /// Link of the step in the transient list.
        /// </summary>
        public int Link { get; set; }

        /// <summary>
        /// Whether the step gives a trigger pulse.
        /// </summary>
        public bool IsTriggerPulseApplicable { get; set; }

        /// <summary>
        /// Free text shown with the step.
        /// </summary>
        public string Comment { get; set; }
    }
}
