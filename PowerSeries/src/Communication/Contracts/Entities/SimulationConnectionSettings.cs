using PowerSeries.NewGen.UiPlugin.Core.Interfaces;

namespace PowerSeries.Communication.Contracts.Entities
{
    /// <summary>
    /// No device: the simulation of the selected model answers.
    /// </summary>
    public class SimulationConnectionSettings : ConnectionSettings
    {
        /// <summary>
        /// Always Simulate.
        /// </summary>
        public override CommunicationProtocol CommunicationProtocol
        {
            get { return CommunicationProtocol.Simulate; }
        }
    }
}
