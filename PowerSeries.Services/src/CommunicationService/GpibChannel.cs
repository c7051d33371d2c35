using System;
using System.Linq;
using Ivi.Visa;
using PowerSeries.Communication.Contracts;
using PowerSeries.Communication.Contracts.Entities;
using PowerSeries.Communication.Contracts.Exceptions;

namespace PowerSeries.Services.CommunicationService
{
    /// <summary>
    /// SCPI over an IEEE-488 (GPIB) bus through the VISA driver.
    /// </summary>
    public class GpibChannel : IDeviceChannel
    {
        private readonly string resourceName;
        private IMessageBasedSession session;

        /// <summary>
        /// A channel to the device at the board and addresses the settings give.
        /// </summary>
        public GpibChannel(IEEE488ConnectionSettings settings)
        {
            resourceName = "GPIB" + settings.BoardID + "::" + settings.PrimaryAddress
                + (string.IsNullOrEmpty(settings.SecondaryAddress) ? string.Empty : "::" + settings.SecondaryAddress) + "::INSTR";
            Timeout = CommunicationConstants.DefaultTimeout;
        }

        /// <summary>
        /// GPIBboard::primary[::secondary]::INSTR.
        /// </summary>
        public string HardwareInterfaceName
        {
            get { return resourceName; }
        }

        /// <summary>
        /// Milliseconds to wait for an answer.
        /// </summary>
        public int Timeout { get; set; }

        /// <summary>
        /// The GPIB instruments VISA finds.
        /// </summary>
        public static string[] GetResources()
        {
            return GlobalResourceManager.Find("GPIB?*INSTR").ToArray();
        }

        /// <summary>
        /// The primary address of a resource name: GPIB0::5::INSTR gives "5".
        /// </summary>
        public static string ToPrimaryAddress(string resourceName)
        {
            return resourceName.Split(new[] { "::" }, StringSplitOptions.None)[1];
        }

        /// <summary>
        /// Opens a VISA session, failing with DeviceConnectionException when VISA cannot.
        /// </summary>
        public void Open()
        {
            try
            {
                session = (IMessageBasedSession)GlobalResourceManager.Open(resourceName);
                session.TimeoutMilliseconds = Timeout;
            }
            catch (VisaException visaException)
            {
                throw new DeviceConnectionException("Could not open " + resourceName + ": " + visaException.Message, visaException);
            }
        }

        /// <summary>
        /// Sends the message.
        /// </summary>
        public void Write(string command)
        {
            try
            {
                ConnectedSession().RawIO.Write(command + CommunicationConstants.Terminator);
            }
            catch (VisaException visaException)
            {
                throw new DeviceConnectionException(resourceName + " lost: " + visaException.Message, visaException);
            }
        }

        /// <summary>
        /// Reads one answer.
        /// </summary>
        public string Read()
        {
            IMessageBasedSession connected = ConnectedSession();
            try
            {
                connected.TimeoutMilliseconds = Timeout;
                return connected.RawIO.ReadString().TrimEnd('\n', '\r');
            }
            catch (IOTimeoutException timeoutException)
            {
                throw new TimeoutException("No answer from " + resourceName + " within " + Timeout + " ms", timeoutException);
            }
            catch (VisaException visaException)
            {
                throw new DeviceConnectionException(resourceName + " lost: " + visaException.Message, visaException);
            }
        }

        private IMessageBasedSession ConnectedSession()
        {
            if (session == null)
            {
                throw new DeviceConnectionException("Not connected to " + resourceName);
            }
            return session;
        }

        /// <summary>
        /// Closes the session.
        /// </summary>
        public void Dispose()
        {
            if (session != null)
            {
                session.Dispose();
                session = null;
            }
        }
    }
}
