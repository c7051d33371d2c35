using System;
using System.IO;
using System.IO.Ports;
using System.Linq;
using PowerSeries.Communication.Contracts;
using PowerSeries.Communication.Contracts.Entities;
using PowerSeries.Communication.Contracts.Exceptions;

namespace PowerSeries.Services.CommunicationService
{
    /// <summary>
    /// SCPI over an RS232 or USB virtual COM port, eight data bits, each message and answer ending
    /// with a line feed.
    /// </summary>
    public class SerialChannel : IDeviceChannel
    {
        private readonly SerialPort port;

        /// <summary>
        /// A channel on the port, baud rate, parity and stop bits the settings give.
        /// </summary>
        public SerialChannel(SerialConnectionSettings settings)
        {
            port = new SerialPort(ToPortName(settings.ComPortNo), settings.BaudRate, (System.IO.Ports.Parity)settings.Parity, 8, settings.StopBit == 2 ? StopBits.Two : StopBits.One);
            port.NewLine = CommunicationConstants.Terminator;
            Timeout = CommunicationConstants.DefaultTimeout;
        }

        /// <summary>
        /// The VISA name of the port, e.g. ASRL3::INSTR for COM3.
        /// </summary>
        public string HardwareInterfaceName
        {
            get { return ToResourceName(port.PortName); }
        }

        /// <summary>
        /// Milliseconds to wait for an answer.
        /// </summary>
        public int Timeout
        {
            get { return port.ReadTimeout; }
            set
            {
                port.ReadTimeout = value;
                port.WriteTimeout = value;
            }
        }

        /// <summary>
        /// The serial ports of this machine as VISA resource names.
        /// </summary>
        public static string[] GetResources()
        {
            return SerialPort.GetPortNames().Select(ToResourceName).ToArray();
        }

        /// <summary>
        /// COM3 becomes ASRL3::INSTR; a port without a number keeps its name, /dev/ttyS0 becomes
        /// ASRL/dev/ttyS0::INSTR.
        /// </summary>
        public static string ToResourceName(string portName)
        {
            string number = portName.StartsWith("COM", StringComparison.OrdinalIgnoreCase) ? portName.Substring(3) : portName;
            return "ASRL" + number + "::INSTR";
        }

        /// <summary>
        /// The ComPortNo of a resource name: ASRL3::INSTR gives "3".
        /// </summary>
        public static string ToComPortNo(string resourceName)
        {
            return resourceName.Replace("ASRL", string.Empty).Replace("::INSTR", string.Empty);
        }

        private static string ToPortName(string comPortNo)
        {
            return comPortNo.All(char.IsDigit) ? "COM" + comPortNo : comPortNo;
        }

        /// <summary>
        /// Opens the port, failing with DeviceConnectionException when it is missing or in use.
        /// </summary>
        public void Open()
        {
            try
            {
                port.Open();
            }
            catch (Exception exception) when (exception is IOException || exception is UnauthorizedAccessException || exception is ArgumentException || exception is InvalidOperationException)
            {
                throw new DeviceConnectionException("Could not open " + port.PortName + ": " + exception.Message, exception);
            }
        }

        /// <summary>
        /// Sends the message with its line feed.
        /// </summary>
        public void Write(string command)
        {
            try
            {
                port.WriteLine(command);
            }
            catch (Exception exception) when (exception is IOException || exception is InvalidOperationException)
            {
                throw new DeviceConnectionException(port.PortName + " lost", exception);
            }
        }

        /// <summary>
        /// Reads up to the next line feed.
        /// </summary>
        public string Read()
        {
            try
            {
                return port.ReadLine().TrimEnd('\r');
            }
            catch (Exception exception) when (exception is IOException || exception is InvalidOperationException)
            {
                throw new DeviceConnectionException(port.PortName + " lost", exception);
            }
        }

        /// <summary>
        /// Closes the port.
        /// </summary>
        public void Dispose()
        {
            port.Dispose();
        }
    }
}
