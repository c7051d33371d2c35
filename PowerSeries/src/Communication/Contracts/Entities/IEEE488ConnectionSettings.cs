using PowerSeries.NewGen.UiPlugin.Core.Interfaces;

namespace PowerSeries.Communication.Contracts.Entities
{
    /// <summary>
    /// A device on an IEEE-488 (GPIB) bus.
    /// </summary>
    public class IEEE488ConnectionSettings : ConnectionSettings
    {
        /// <summary>
        /// Number of the GPIB interface board.
        /// </summary>
        public int BoardID { get; set; }

        /// <summary>
        /// Primary address of the device, 0 to 30.
        /// </summary>
        public string PrimaryAddress { get; set; }

        /// <summary>
        /// Secondary address of the device, empty when it has none.
        /// </summary>
        public string SecondaryAddress { get; set; }

        /// <summary>
        /// Always IEEE488.
        /// </summary>
        public override CommunicationProtocol CommunicationProtocol
        {
            get { return CommunicationProtocol.IEEE488; }
        }
    }
}
