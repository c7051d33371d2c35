/*
 * Bindable settings for a USB link driven as a serial port. It has the same port, baud rate,
 * parity and stop-bit fields as the RS-232 form and maps to and from the same domain
 * SerialConnectionSettings entity. Unlike the RS-232 form, it has a fixed name and a single baud
 * choice.
 */
using System.Collections.Generic;
using PowerSeries.Core.Mvvm;
using PowerSeries.Communication.Contracts;
using PowerSeries.Communication.Contracts.Entities;

namespace PowerSeries.PresentationEntities.DeviceInterface
{
    public class USBSerialConnectionSettings : PropertyChangedBase
    {
        public USBSerialConnectionSettings() :base()
        {   
            // 115200 is the only rate offered. BaudRate itself stays 0 until it is set.
            BaudRates = new List<int>();
            BaudRates.Add(115200);         
        }

        public PowerSeries.Communication.Contracts.CommunicationProtocol CommunicationProtocol
        {
            // Reports Serial, the same as the RS-232 settings, because it maps to the same serial
            // domain entity.
            get { return CommunicationProtocol.Serial; }
        }


        public string Name
        {
            get { return "USB"; }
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
        /// Produces the same entity type as the RS-232 form, so the converted entity does not
        /// record which form it came from.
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
        /// Copies the four link values into a new instance, which gets the fixed name and the
        /// one-item baud list from the constructor. A stored baud rate outside that list is still
        /// copied.
        /// </summary>
        public  static USBSerialConnectionSettings CovertFromDomainEntity(PowerSeries.Communication.Contracts.Entities.SerialConnectionSettings domainEntity)
        {
            return new USBSerialConnectionSettings()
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
