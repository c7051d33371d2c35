namespace NorveRex.Views.TestStandards.AirbusABD010018.Permutations
{
    /// <summary>
    /// Delimiters of the permutation command lines: ARG_DELIMITER separates the arguments of one
    /// command, CLI_DELIMITER ends a command line.
    /// </summary>
    public static class PowerSeriesConstants
    {
        public const string ARG_DELIMITER = ",";

        public const string CLI_DELIMITER = ";";
    }
}
