using System.Text;

namespace PowerSeries.Common.Entities
{
    /// <summary>
    /// The SCPI list commands that program one transient of a test section: each builder collects one list's command
    /// with its values, comma-terminated, and StartStepNo is the grid row of the transient's first step.
    /// </summary>
    public class TransientStepScpiCommand
    {
        /// <summary>
        /// Creates a transient with empty command lists.
        /// </summary>
        public TransientStepScpiCommand()
        {
            LoopCountBuilder = new StringBuilder();
            RepeatCountBuilder = new StringBuilder();
            FrequencyBuilder = new StringBuilder();
            FrequencySlewBuilder = new StringBuilder();
            DwellTimeBuilder = new StringBuilder();
            TriggerListBuilder = new StringBuilder();
            VoltABuilder = new StringBuilder();
            VoltASlewBuilder = new StringBuilder();
            VoltAFunctionBuilder = new StringBuilder();
            VoltBBuilder = new StringBuilder();
            VoltBSlewBuilder = new StringBuilder();
            VoltBFunctionBuilder = new StringBuilder();
            VoltCBuilder = new StringBuilder();
            VoltCSlewBuilder = new StringBuilder();
            VoltCFunctionBuilder = new StringBuilder();
        }

        /// <summary>
        /// Index of the transient's first step among the section's steps.
        /// </summary>
        public int StartStepNo { get; set; }

        /// <summary>
        /// List loop count command.
        /// </summary>
        public StringBuilder LoopCountBuilder { get; set; }

        /// <summary>
        /// List repeat count command.
        /// </summary>
        public StringBuilder RepeatCountBuilder { get; set; }

        /// <summary>
        /// List frequency command.
        /// </summary>
        public StringBuilder FrequencyBuilder { get; set; }

        /// <summary>
        /// List frequency slew command.
        /// </summary>
        public StringBuilder FrequencySlewBuilder { get; set; }

        /// <summary>
        /// List dwell time command.
        /// </summary>
        public StringBuilder DwellTimeBuilder { get; set; }

        /// <summary>
        /// List trigger output command.
        /// </summary>
        public StringBuilder TriggerListBuilder { get; set; }

        /// <summary>
        /// Phase A list voltage command.
        /// </summary>
        public StringBuilder VoltABuilder { get; set; }

        /// <summary>
        /// Phase A list voltage slew command.
        /// </summary>
        public StringBuilder VoltASlewBuilder { get; set; }

        /// <summary>
        /// Phase A list function command.
        /// </summary>
        public StringBuilder VoltAFunctionBuilder { get; set; }

        /// <summary>
        /// Phase B list voltage command.
        /// </summary>
        public StringBuilder VoltBBuilder { get; set; }

        /// <summary>
        /// Phase B list voltage slew command.
        /// </summary>
        public StringBuilder VoltBSlewBuilder { get; set; }

        /// <summary>
        /// Phase B list function command.
        /// </summary>
        public StringBuilder VoltBFunctionBuilder { get; set; }

        /// <summary>
        /// Phase C list voltage command.
        /// </summary>
        public StringBuilder VoltCBuilder { get; set; }

        /// <summary>
        /// Phase C list voltage slew command.
        /// </summary>
        public StringBuilder VoltCSlewBuilder { get; set; }

        /// <summary>
        /// Phase C list function command.
        /// </summary>
        public StringBuilder VoltCFunctionBuilder { get; set; }
    }
}
