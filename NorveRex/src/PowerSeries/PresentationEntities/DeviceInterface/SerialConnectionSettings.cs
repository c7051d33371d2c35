/*
 * A bindable RS-232 connection form. Its port, baud rate, parity and stop-bit values map one to
 * one to and from the communication layer's SerialConnectionSettings entity. The view binds to
 * these properties and to BaudRates for the list of choices. CovertToDomainEntity builds the
 * entity from the form, and CovertFromDomainEntity rebuilds a form from an entity.
 */
using System.Collections.Generic;
using PowerSeries.Core.Mvvm;
using PowerSeries.Communication.Contracts;
using PowerSeries.Communication.Contracts.Entities;

namespace PowerSeries.PresentationEntities.DeviceInterface
{
    public class SerialConnectionSettings : PropertyChangedBase
    {
        /// <summary>
        /// Unlike the other connection types, the name here is writable. It is not part of the
        /// domain mapping, so it does not survive a round trip.
        /// </summary>
        private string name = "RS232 SERIAL";

        public SerialConnectionSettings() :base()
        {
            // The baud choices are fixed, in ascending order from 9600 to 460800. BaudRate itself
            // starts at 0 and is not checked against this list.
            BaudRates = new List<int>();
            BaudRates.Add(9600);
            BaudRates.Add(19200);
            BaudRates.Add(38400);
            BaudRates.Add(57600);
            BaudRates.Add(115200);
            BaudRates.Add(230400);
            BaudRates.Add(460800);
        }

        public PowerSeries.Communication.Contracts.CommunicationProtocol CommunicationProtocol
        {
            // The USB settings also report Serial, so the protocol alone does not tell the two
            // apart.
            get { return CommunicationProtocol.Serial; }
        }

        public string Name
        {
            get { return name; }
            set { name = value;
                RaisePropertyChanged("Name");
            }
        }

        private string comPortNo;
        public string ComPortNo
        {
            get { return comPortNo; }
            set
            {
                comPortNo = value;
                RaisePropertyChanged("ComPortNo");
            }
        }


        private int baudRate;
        public int BaudRate
        {
            get { return baudRate; }
            set
            {
                baudRate = value;
                RaisePropertyChanged("BaudRate");
            }
        }

        private Parity parity;
        public Parity Parity
        {
            get { return parity; }
            set
            {
                parity = value;
                RaisePropertyChanged("Parity");
            }
        }

        private int stopBit;
        public int StopBit
        {
            get { return stopBit; }
            set
            {
                stopBit = value;
                RaisePropertyChanged("StopBit");
            }
        }
        public List<int> BaudRates { get; private set; }



        #region Map Derived Entities with Domain Entities

        /// <summary>
        /// Copies only the four link values. Name and BaudRates are not carried into the entity.
        /// </summary>
        public PowerSeries.Communication.Contracts.Entities.SerialConnectionSettings CovertToDomainEntity()
        {
            return new PowerSeries.Communication.Contracts.Entities.SerialConnectionSettings()
            {
                BaudRate = this.BaudRate,
                ComPortNo = this.ComPortNo,
                Parity = this.Parity,
                StopBit = this.StopBit               
            };
        }

        /// <summary>
        /// The new instance gets the default name and a fresh baud list from the constructor.
        /// </summary>
        public static SerialConnectionSettings CovertFromDomainEntity(PowerSeries.Communication.Contracts.Entities.SerialConnectionSettings domainEntity)
        {
            return new SerialConnectionSettings()
            {
                BaudRate = domainEntity.BaudRate,
                ComPortNo = domainEntity.ComPortNo,
                Parity = domainEntity.Parity,
                StopBit = domainEntity.StopBit

            };
        }


        #endregion
    }
}
