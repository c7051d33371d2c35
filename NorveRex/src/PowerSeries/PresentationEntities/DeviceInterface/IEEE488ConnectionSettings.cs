/*
 * Holds the IEEE-488 bus connection settings as properties that raise change notifications, next
 * to a fixed name, a fixed protocol and a list of address choices. The two mapping methods copy
 * only the board ID and the two addresses to and from the communication contracts entity, so only
 * those three values carry across a round trip.
 */
using System.Collections.Generic;
using System.Globalization;
using PowerSeries.Core.Mvvm;
using PowerSeries.Communication.Contracts;

namespace PowerSeries.PresentationEntities.DeviceInterface
{
    public class IEEE488ConnectionSettings : PropertyChangedBase
    {
        /// <summary>
        /// Offers primary addresses 0 to 30 as strings, built with the invariant culture so they
        /// don't change with the user's locale.
        /// </summary>
        public IEEE488ConnectionSettings() :base()
        {
            Addresses = new List<string>();
            // The bound is inclusive, which gives 31 entries: index 0 holds "0" and index 30 holds
            // "30".
            for (var address = 0; address <= 30; address++)
            {
                Addresses.Add(address.ToString(CultureInfo.InvariantCulture));
            }
        }

        public string Name
        {
            // Has no setter, so every instance reports the same label.
            get { return "IEEE-488 BUS"; }
        }

        public PowerSeries.Communication.Contracts.CommunicationProtocol CommunicationProtocol
        {
            // Reports IEEE488 whatever the addresses hold.
            get { return CommunicationProtocol.IEEE488; }
        }
        /// <summary>
        /// This is a choice list only; PrimaryAddress and SecondaryAddress are not checked against
        /// it.
        /// </summary>
        public List<string> Addresses { get; private set; }

        private string primaryAddress;
        public string PrimaryAddress
        {
            get { return primaryAddress; }
            set
            {
                // Addresses are kept as text with no parsing, so null, empty or non-numeric values
                // are stored and notified as given.
                primaryAddress = value;
                RaisePropertyChanged("PrimaryAddress");
            }
        }
        private string secondaryAddress;
        public string SecondaryAddress
        {
            get { return secondaryAddress; }
            set
            {
                secondaryAddress = value;
                RaisePropertyChanged("SecondaryAddress");
            }
        }
        private int boardID;
        /// <summary>
        /// Starts at 0 until it is assigned or copied from a domain entity.
        /// </summary>
        public int BoardID
        {
            get { return boardID; }
            set
            {
                boardID = value;
                RaisePropertyChanged("BoardID");
            }
        }

        #region Map Derived Entities with Domain Entities

        /// <summary>
        /// Copies the board ID and both addresses. The name, protocol and address list are not
        /// carried over.
        /// </summary>
        public PowerSeries.Communication.Contracts.Entities.IEEE488ConnectionSettings CovertToDomainEntity()
        {
            return new PowerSeries.Communication.Contracts.Entities.IEEE488ConnectionSettings()
            {
                BoardID = this.BoardID,
                PrimaryAddress=this.PrimaryAddress,
                SecondaryAddress=this.SecondaryAddress
            };
        }

        /// <summary>
        /// Goes through the public constructor, so Addresses is filled before the three values are
        /// copied. A null domainEntity throws NullReferenceException when its members are read.
        /// </summary>
        public static IEEE488ConnectionSettings CovertFromDomainEntity(PowerSeries.Communication.Contracts.Entities.IEEE488ConnectionSettings domainEntity)
        {
            return new IEEE488ConnectionSettings()
            {
                BoardID = domainEntity.BoardID,
                PrimaryAddress = domainEntity.PrimaryAddress,
                SecondaryAddress = domainEntity.SecondaryAddress
            };
        }

        #endregion
    }
}
