using System.Globalization;
using NorveRex.PresentationEntities;

namespace NorveRex.Views.TestStandards.AirbusABD010018.Permutations
{
    /// <summary>
    /// Sends the permutation commands of the switching test and keeps the command lines they form.
    /// </summary>
    public static class PermutationsCommand
    {
        /// <summary>
        /// Sends one permutation to the source, adds it to the command line and returns the line: "PERM" with the test type, cycle,
        /// phase (1..3), nominal voltage of the phase, transient time (µs), frequency from and to, and
        /// the phase's user options, joined by ARG_DELIMITER; several permutations of one line are
        /// separated by a space. The caller ends the line with CLI_DELIMITER.
        /// </summary>
        public static string SendPermCommand(string commandLine, double transient, double frequencyFrom, double frequencyTo, Phase phase, SteadyStateControlViewModel steadyStateViewModel, string cycle, string testType)
        {
            double nominalVoltage = 0;
            if (steadyStateViewModel != null && steadyStateViewModel.SteadyState != null)
            {
                nominalVoltage = steadyStateViewModel.SteadyState.Voltage.CurrentValue;
            }
            string d = PowerSeriesConstants.ARG_DELIMITER;
            string command = "PERM " + testType + d + cycle + d + ((int)phase).ToString(CultureInfo.InvariantCulture)
                + d + nominalVoltage.ToString(CultureInfo.InvariantCulture)
                + d + transient.ToString(CultureInfo.InvariantCulture)
                + d + frequencyFrom.ToString(CultureInfo.InvariantCulture)
                + d + frequencyTo.ToString(CultureInfo.InvariantCulture);
            string options = UserDefinedFunctionsUtility.GetUserPhaseOptions(phase);
            if (options.Length > 0)
            {
                command += d + options;
            }
            new SwitchingTestExecutionController().Execute(command);
            if (string.IsNullOrEmpty(commandLine) || commandLine.EndsWith(PowerSeriesConstants.CLI_DELIMITER))
            {
                return (commandLine ?? string.Empty) + command;
            }
            return commandLine + " " + command;
        }
    }
}
