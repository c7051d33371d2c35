using System;
using System.Collections.Generic;
using System.Globalization;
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
        /// Splits the steps of a test section into transients. A step whose Link is greater than 0 closes its
        /// transient, which then runs Link times (list:count); the steps after the last such step make one more
        /// transient that runs once.
        /// </summary>
        public static List<TransientStepScpiCommand> FromTestSection(IList<Mil704Do160AbdBoeing787TestDataSchema> testData)
        {
            var transientSteps = new List<TransientStepScpiCommand>();
            var block = new List<Mil704Do160AbdBoeing787TestDataSchema>();
            int startStepNo = 0;
            for (int i = 0; i < testData.Count; i++)
            {
                block.Add(testData[i]);
                if (testData[i].Link > 0)
                {
                    transientSteps.Add(FromSteps(block, startStepNo, testData[i].Link));
                    block = new List<Mil704Do160AbdBoeing787TestDataSchema>();
                    startStepNo = i + 1;
                }
            }
            if (block.Count > 0)
            {
                transientSteps.Add(FromSteps(block, startStepNo, 1));
            }
            return transientSteps;
        }

        /// <summary>
        /// The transient of the given steps, starting at grid row startStepNo and run loopCount times. A step repeats
        /// at least once; an empty slew is MAX and an empty function sin.
        /// </summary>
        public static TransientStepScpiCommand FromSteps(IEnumerable<Mil704Do160AbdBoeing787TestDataSchema> steps, int startStepNo, int loopCount)
        {
            var transientStep = new TransientStepScpiCommand { StartStepNo = startStepNo };
            transientStep.LoopCountBuilder.Append("list:count " + loopCount.ToString(CultureInfo.InvariantCulture) + ",");
            transientStep.RepeatCountBuilder.Append("list:rep ");
            transientStep.FrequencyBuilder.Append("list:freq ");
            transientStep.FrequencySlewBuilder.Append("list:freq:slew ");
            transientStep.VoltABuilder.Append("list:volt ");
            transientStep.VoltASlewBuilder.Append("list:volt:slew ");
            transientStep.VoltAFunctionBuilder.Append("list:func ");
            transientStep.VoltBBuilder.Append("list:volt ");
            transientStep.VoltBSlewBuilder.Append("list:volt:slew ");
            transientStep.VoltBFunctionBuilder.Append("list:func ");
            transientStep.VoltCBuilder.Append("list:volt ");
            transientStep.VoltCSlewBuilder.Append("list:volt:slew ");
            transientStep.VoltCFunctionBuilder.Append("list:func ");
            transientStep.DwellTimeBuilder.Append("list:dwell ");
            transientStep.TriggerListBuilder.Append("list:ttlt ");
            foreach (var step in steps)
            {
                transientStep.RepeatCountBuilder.Append(Math.Max(1, step.Repeat).ToString(CultureInfo.InvariantCulture) + ",");
                transientStep.FrequencyBuilder.Append(step.Frequency.ToString(CultureInfo.InvariantCulture) + ",");
                transientStep.FrequencySlewBuilder.Append(SlewText(step.FrequencySlew) + ",");
                transientStep.VoltABuilder.Append(step.VoltageA.ToString(CultureInfo.InvariantCulture) + ",");
                transientStep.VoltASlewBuilder.Append(SlewText(step.VoltageSlewA) + ",");
                transientStep.VoltAFunctionBuilder.Append(FunctionText(step.FunctionA) + ",");
                transientStep.VoltBBuilder.Append(step.VoltageB.ToString(CultureInfo.InvariantCulture) + ",");
                transientStep.VoltBSlewBuilder.Append(SlewText(step.VoltageSlewB) + ",");
                transientStep.VoltBFunctionBuilder.Append(FunctionText(step.FunctionB) + ",");
                transientStep.VoltCBuilder.Append(step.VoltageC.ToString(CultureInfo.InvariantCulture) + ",");
                transientStep.VoltCSlewBuilder.Append(SlewText(step.VoltageSlewC) + ",");
                transientStep.VoltCFunctionBuilder.Append(FunctionText(step.FunctionC) + ",");
                transientStep.DwellTimeBuilder.Append(step.DwellTime.ToString(CultureInfo.InvariantCulture) + ",");
                transientStep.TriggerListBuilder.Append((step.IsTriggerPulseApplicable ? "1" : "0") + ",");
            }
            return transientStep;
        }

        private static string SlewText(string slew)
        {
            return string.IsNullOrWhiteSpace(slew) ? "MAX" : slew.Trim();
        }

        private static string FunctionText(string function)
        {
            return string.IsNullOrWhiteSpace(function) ? "sin" : function.Trim();
        }

        /// <summary>
        /// Seconds the transient runs: every step's dwell time times its repeat count, summed, times the list count.
        /// </summary>
        public double GetDurationInSeconds()
        {
            var dwells = ListValues(DwellTimeBuilder, "list:dwell ");
            var repeats = ListValues(RepeatCountBuilder, "list:rep ");
            var counts = ListValues(LoopCountBuilder, "list:count ");
            double seconds = 0;
            for (int i = 0; i < dwells.Count; i++)
            {
                seconds += dwells[i] * (i < repeats.Count ? repeats[i] : 1);
            }
            return seconds * (counts.Count > 0 ? counts[0] : 1);
        }

        private static List<double> ListValues(StringBuilder builder, string command)
        {
            var values = new List<double>();
            string text = builder.ToString();
            if (text.StartsWith(command, StringComparison.OrdinalIgnoreCase))
            {
                text = text.Substring(command.Length);
            }
            foreach (var item in text.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                double value;
                if (double.TryParse(item, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                {
                    values.Add(value);
                }
            }
            return values;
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
