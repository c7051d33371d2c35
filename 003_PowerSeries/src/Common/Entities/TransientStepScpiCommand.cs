using System.Text;

namespace PowerSeries.Common.Entities
{
    /// <summary>
    /// One list-programming block of a software test section: the SCPI list commands for a run of
    /// consecutive test steps. Each builder holds one command whose values end with a comma
    /// ("list:dwell 1,0.5,"); the controllers trim the last comma before they send it.
    /// </summary>
    public class TransientStepScpiCommand
    {
        public TransientStepScpiCommand()
        {
            LoopCountBuilder = new StringBuilder();
            RepeatCountBuilder = new StringBuilder();
            FrequencyBuilder = new StringBuilder();
            FrequencySlewBuilder = new StringBuilder();
            VoltABuilder = new StringBuilder();
            VoltASlewBuilder = new StringBuilder();
            VoltAFunctionBuilder = new StringBuilder();
            VoltBBuilder = new StringBuilder();
            VoltBSlewBuilder = new StringBuilder();
            VoltBFunctionBuilder = new StringBuilder();
            VoltCBuilder = new StringBuilder();
            VoltCSlewBuilder = new StringBuilder();
            VoltCFunctionBuilder = new StringBuilder();
            DwellTimeBuilder = new StringBuilder();
            TriggerListBuilder = new StringBuilder();
        }

        /// <summary>
        /// Index of the block's first step in the section's step list.
        /// </summary>
        public int StartStepNo { get; set; }

        /// <summary>
        /// "list:count n": how often the whole block runs.
        /// </summary>
        public StringBuilder LoopCountBuilder { get; set; }

        /// <summary>
        /// "list:rep a,b,…": repeat count of each step.
        /// </summary>
        public StringBuilder RepeatCountBuilder { get; set; }

        public StringBuilder FrequencyBuilder { get; set; }

        public StringBuilder FrequencySlewBuilder { get; set; }

        public StringBuilder VoltABuilder { get; set; }

        public StringBuilder VoltASlewBuilder { get; set; }

        public StringBuilder VoltAFunctionBuilder { get; set; }

        public StringBuilder VoltBBuilder { get; set; }

        public StringBuilder VoltBSlewBuilder { get; set; }

        public StringBuilder VoltBFunctionBuilder { get; set; }

        public StringBuilder VoltCBuilder { get; set; }

        public StringBuilder VoltCSlewBuilder { get; set; }

        public StringBuilder VoltCFunctionBuilder { get; set; }

        public StringBuilder DwellTimeBuilder { get; set; }

        /// <summary>
        /// "list:ttlt a,b,…": 1 where a step sends a trigger pulse, else 0.
        /// </summary>
        public StringBuilder TriggerListBuilder { get; set; }
    }
}
