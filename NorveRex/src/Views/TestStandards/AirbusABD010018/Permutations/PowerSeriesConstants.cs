namespace NorveRex.Views.TestStandards.AirbusABD010018.Permutations
{
    /// <summary>
    /// Delimiters of the permutation command lines: ARG_DELIMITER separates the arguments of one
    /// command, CLI_DELIMITER ends a command line.
    /// </summary>
    public static class PowerSeriesConstants
    {
        /// <summary>
        /// Separates the arguments of one command.
        /// </summary>
        public const string ARG_DELIMITER = ",";

        /// <summary>
        /// Separates the commands of one command line.
        /// </summary>
        public const string CLI_DELIMITER = ";";
    }
}
