using System.Collections.Generic;
using System.Linq;
using NorveRex.PresentationEntities;
using PowerSeries.Services;
using Unity;

namespace NorveRex.Views.TestStandards.AirbusABD010018.Permutations
{
    /// <summary>
    /// Sends permutation command lines (built by PermutationsCommand) to the source, one command per
    /// CLI_DELIMITER-terminated part.
    /// </summary>
    public class SwitchingTestExecutionController
    {
        private readonly DeviceCommunicationService communicationService;

        public SwitchingTestExecutionController()
        {
            communicationService = DeviceContext.Instance.UnityContainer.Resolve(typeof(DeviceCommunicationService), "DeviceCommunicationService") as DeviceCommunicationService;
        }

        /// <summary>
        /// The commands of a command line, without empty parts.
        /// </summary>
        public static List<string> SplitCommands(string commandLine)
        {
            return (commandLine ?? string.Empty).Split(new[] { PowerSeriesConstants.CLI_DELIMITER }, System.StringSplitOptions.RemoveEmptyEntries)
                .Select(x => x.Trim()).Where(x => x.Length > 0).ToList();
        }

        /// <summary>
        /// Writes every command of the line; stops at the first the source refuses and returns false.
        /// </summary>
        public bool Execute(string commandLine)
        {
            if (communicationService == null)
            {
                return false;
            }
            foreach (string command in SplitCommands(commandLine))
            {
                if (!communicationService.Write(command).IsOperationSuccessful)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
