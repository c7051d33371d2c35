/*
 * Carries text messages to a device over a TCP socket as ASCII lines. Open connects within a
 * bounded wait, Write sends one message with the terminator, and Read collects bytes up to the
 * next line feed. Open must come first: until then, and after Dispose, Write and Read throw
 * DeviceConnectionException through ConnectedStream. Dispose drops the client and stream, so a
 * later Open starts again from nothing. Socket and stream failures reach the caller as
 * DeviceConnectionException, except a read that runs out of time, which becomes TimeoutException.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using PowerSeries.Communication.Contracts;
using PowerSeries.Communication.Contracts.Exceptions;

namespace PowerSeries.Services.CommunicationService
{
    /// <summary>
    /// SCPI over a LAN socket: each message ends with a line feed, and so does each answer.
    /// </summary>
    public class TcpIpChannel : IDeviceChannel
    {
        private readonly IPAddress address;
        private readonly int port;
        /// <summary>
        /// Both are null before Open and after Dispose; stream is set only once the connection has
        /// completed.
        /// </summary>
        private TcpClient client;
        private NetworkStream stream;

        /// <summary>
        /// A channel to the SCPI socket at address and port.
        /// </summary>
        public TcpIpChannel(IPAddress address, int port)
        {
            this.address = address;
            this.port = port;
            // Open, Write and Read each read Timeout when they run, so a change applies from the
            // next call on.
            Timeout = CommunicationConstants.DefaultTimeout;
        }

        /// <summary>
        /// TCPIP0::address::port::SOCKET.
        /// </summary>
        public string HardwareInterfaceName
        {
            get { return "TCPIP0::" + address + "::" + port + "::SOCKET"; }
        }

        /// <summary>
        /// Milliseconds to wait for the connection or an answer.
        /// </summary>
        public int Timeout { get; set; }

        /// <summary>
        /// Connects, failing with DeviceConnectionException when the device refuses or does not
        /// answer within the timeout.
        /// </summary>
        public void Open()
        {
            if (address == null)
            {
                throw new DeviceConnectionException("No IP address given");
            }
            // Each Open makes a new client with the address's own family, so an IPv6 address
            // connects as well as an IPv4 one.
            client = new TcpClient(address.AddressFamily);
            try
            {
                // BeginConnect with WaitOne limits the wait to Timeout milliseconds, a limit that
                // a plain Connect call does not take.
                IAsyncResult connecting = client.BeginConnect(address, port, null, null);
                if (!connecting.AsyncWaitHandle.WaitOne(Timeout))
                {
                    throw new DeviceConnectionException("No answer from " + address + ":" + port);
                }
                // EndConnect raises a refused or failed connection as a SocketException, which the
                // first catch wraps.
                client.EndConnect(connecting);
                // Turning off Nagle's algorithm sends each short command at once instead of
                // holding it to coalesce with later data.
                client.NoDelay = true;
                stream = client.GetStream();
            }
            catch (SocketException socketException)
            {
                // Closing the half-made client leaves the channel as if Open had never been
                // called, so Open can be retried.
                Dispose();
                throw new DeviceConnectionException("Could not connect to " + address + ":" + port + ": " + socketException.Message, socketException);
            }
            catch (DeviceConnectionException)
            {
                // This also catches the timeout thrown inside the try, so the pending client is
                // closed before the exception goes on.
                Dispose();
                throw;
            }
        }

        /// <summary>
        /// Sends the message with its line feed.
        /// </summary>
        public void Write(string command)
        {
            // Encoding.ASCII turns characters outside ASCII into '?', so the device only ever
            // receives 7-bit text.
            byte[] data = Encoding.ASCII.GetBytes(command + CommunicationConstants.Terminator);
            NetworkStream connected = ConnectedStream();
            try
            {
                connected.WriteTimeout = Timeout;
                connected.Write(data, 0, data.Length);
            }
            catch (Exception exception) when (exception is IOException || exception is ObjectDisposedException)
            {
                throw new DeviceConnectionException("Connection to " + address + ":" + port + " lost", exception);
            }
        }

        /// <summary>
        /// Reads up to the next line feed.
        /// </summary>
        public string Read()
        {
            var answer = new StringBuilder();
            NetworkStream connected = ConnectedStream();
            try
            {
                connected.ReadTimeout = Timeout;
                int next;
                // The line feed ends the loop without being appended; ReadByte gives -1 once the
                // device has closed its side.
                while ((next = connected.ReadByte()) != '\n')
                {
                    if (next < 0)
                    {
                        throw new DeviceConnectionException("Connection to " + address + ":" + port + " closed by the device");
                    }
                    // Each byte is cast straight to a char, with no decoding of multi-byte text.
                    answer.Append((char)next);
                }
            }
            catch (IOException ioException)
            {
                var socketException = ioException.InnerException as SocketException;
                // A read that runs past ReadTimeout surfaces as an IOException wrapping a
                // SocketException with one of these two codes; any other I/O failure counts as a
                // lost connection.
                if (socketException != null && (socketException.SocketErrorCode == SocketError.TimedOut || socketException.SocketErrorCode == SocketError.WouldBlock))
                {
                    throw new TimeoutException("No answer from " + address + ":" + port + " within " + Timeout + " ms", ioException);
                }
                throw new DeviceConnectionException("Connection to " + address + ":" + port + " lost", ioException);
            }
            catch (ObjectDisposedException exception)
            {
                throw new DeviceConnectionException("Connection to " + address + ":" + port + " lost", exception);
            }
            // Only trailing carriage returns are removed, so "115.5\r\n" and "115.5\n" both give
            // "115.5".
            return answer.ToString().TrimEnd('\r');
        }

        private NetworkStream ConnectedStream()
        {
            if (stream == null)
            {
                throw new DeviceConnectionException("Not connected to " + address + ":" + port);
            }
            return stream;
        }

        /// <summary>
        /// Closes the connection.
        /// </summary>
        public void Dispose()
        {
            // Both fields are null-checked or simply reset, so Dispose can run before Open or more
            // than once.
            if (client != null)
            {
                client.Close();
            }
            stream = null;
            client = null;
        }
    }
}
