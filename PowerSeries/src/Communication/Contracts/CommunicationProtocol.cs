namespace PowerSeries.Communication.Contracts
{
    /// <summary>
    /// The kind of link a connection runs over. USB serial links use Serial, since they open a
    /// virtual COM port.
    /// </summary>
    public enum CommunicationProtocol
    {
        /// <summary>
        /// RS232 or USB virtual COM port.
        /// </summary>
        Serial,

        /// <summary>
        /// IEEE-488 (GPIB) bus.
        /// </summary>
        IEEE488,

        /// <summary>
        /// SCPI over a LAN socket.
        /// </summary>
        Tcpip,

        /// <summary>
        /// No device: the program's own simulation answers.
        /// </summary>
        Simulate
    }
}
