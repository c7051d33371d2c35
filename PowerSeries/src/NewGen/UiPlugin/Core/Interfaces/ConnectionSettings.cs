using PowerSeries.Communication.Contracts;

namespace PowerSeries.NewGen.UiPlugin.Core.Interfaces
{
    /// <summary>
    /// What DeviceCommunicationService.Connect needs to reach a device over one kind of link.
    /// </summary>
    public abstract class ConnectionSettings
    {
        /// <summary>
        /// The kind of link these settings open.
        /// </summary>
        public abstract CommunicationProtocol CommunicationProtocol { get; }
    }
}
