using PowerSeries.NewGen.UiPlugin.Core.Interfaces;

namespace PowerSeries.Communication.Contracts.Entities
{
    /// <summary>
    /// An RS232 or USB virtual COM port link.
    /// </summary>
    public class SerialConnectionSettings : ConnectionSettings
    {
        /// <summary>
        /// The port number ("3" opens COM3) or, where ports have no number, the port's name.
        /// </summary>
        public string ComPortNo { get; set; }

        /// <summary>
        /// Bits per second.
        /// </summary>
        public int BaudRate { get; set; }

        /// <summary>
        /// Parity bit.
        /// </summary>
        public Parity Parity { get; set; }

        /// <summary>
        /// Stop bits; 0 counts as one.
        /// </summary>
        public int StopBit { get; set; }

        /// <summary>
        /// Always Serial.
        /// </summary>
        public override CommunicationProtocol CommunicationProtocol
        {
            get { return CommunicationProtocol.Serial; }
        }
    }
}
