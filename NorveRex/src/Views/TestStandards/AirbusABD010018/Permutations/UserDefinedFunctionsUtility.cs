using System.Collections.Generic;
using NorveRex.PresentationEntities;

namespace NorveRex.Views.TestStandards.AirbusABD010018.Permutations
{
    /// <summary>
    /// Keeps the user phase options of the permutations being built, per phase: phase angle,
    /// frequency/voltage change time, voltage change time, waveform, waveform change time and phase
    /// change time (times in microseconds), joined by ARG_DELIMITER. PermutationsCommand adds them to
    /// the permutation command of the phase.
    /// </summary>
    public static class UserDefinedFunctionsUtility
    {
        private static readonly Dictionary<Phase, string> phaseOptions = new Dictionary<Phase, string>();

        /// <summary>
        /// Stores the options of the phase for the permutation command.
        /// </summary>
        public static void ConfigUserPhaseOptions(Phase phase, string options)
        {
            lock (phaseOptions)
            {
                phaseOptions[phase] = options ?? string.Empty;
            }
        }

        /// <summary>
        /// The options last configured for the phase, or an empty text.
        /// </summary>
        public static string GetUserPhaseOptions(Phase phase)
        {
            lock (phaseOptions)
            {
                string options;
                return phaseOptions.TryGetValue(phase, out options) ? options : string.Empty;
            }
        }
    }
}
