namespace PowerSeries.Communication.Contracts
{
    /// <summary>
    /// Fixed values shared by every communication channel.
    /// </summary>
    public static class CommunicationConstants
    {
        /// <summary>
        /// The LAN port instruments take raw SCPI on.
        /// </summary>
        public const int DefaultTcpPort = 5025;

        /// <summary>
        /// Milliseconds a channel waits for a connection or an answer unless told otherwise.
        /// </summary>
        public const int DefaultTimeout = 5000;

        /// <summary>
        /// Ends every command sent and every answer received.
        /// </summary>
        public const string Terminator = "\n";

        /// <summary>
        /// Phases a "?all" query answers for.
        /// </summary>
        public const int PhaseCount = 3;

        /// <summary>
        /// Hardware interface name and connection string of the simulated device.
        /// </summary>
        public const string SimulationInterfaceName = "SIMULATION";

        /// <summary>
        /// Bus monitor responses holding this text are shown as errors.
        /// </summary>
        public const string ErrorMessagePrefix = "ErrorMessage: ";
    }
}
