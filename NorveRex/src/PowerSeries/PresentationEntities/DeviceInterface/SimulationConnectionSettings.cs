/*
 * Connection settings for the simulated device. It has no parameters, only a fixed protocol and a
 * fixed display name.
 */
using PowerSeries.Core.Mvvm;
using PowerSeries.Communication.Contracts;

namespace PowerSeries.PresentationEntities.DeviceInterface
{
    public class SimulationConnectionSettings : PropertyChangedBase
    {
        public SimulationConnectionSettings() :base(){ }

        public PowerSeries.Communication.Contracts.CommunicationProtocol CommunicationProtocol
        {
            get { return CommunicationProtocol.Simulate; }
        }

        /// <summary>
        /// The name is fixed and has no setter, so no change notification is ever raised for it.
        /// </summary>
        public string Name
        {
            get { return "SIMULATION"; }
        }

        #region Map Derived Entities with Domain Entities

        /// <summary>
        /// There are no values to copy, so both conversions just create an empty counterpart.
        /// </summary>
        public PowerSeries.Communication.Contracts.Entities.SimulationConnectionSettings CovertToDomainEntity()
        {
            return new PowerSeries.Communication.Contracts.Entities.SimulationConnectionSettings();
        }

        public static SimulationConnectionSettings CovertFromDomainEntity(PowerSeries.Communication.Contracts.Entities.SimulationConnectionSettings domainEntity)
        {
            return new SimulationConnectionSettings();
        }

        #endregion
    }
}
