// Stands in for the VXI-11 (ONC RPC) side of a LAN power source: a portmapper on UDP that answers GETPORT for
// the VXI-11 core program, and the core on TCP with create_link, device_write, device_read and destroy_link.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace PowerSource
{
    /// <summary>
    /// The VXI-11 portmapper and core of the device, on every address of the machine.
    /// </summary>
    public class Vxi11Server : IDisposable
    {
        private const uint PortmapperProgram = 100000;
        private const uint GetPortProcedure = 3;
        private const uint CoreProgram = 395183;
        private const uint CoreVersion = 1;
        private const uint TcpProtocol = 6;
        private const uint CreateLink = 10;
        private const uint DeviceWrite = 11;
        private const uint DeviceRead = 12;
        private const uint DestroyLink = 23;
        private const uint OperationNotSupported = 8;
        private const uint EndReason = 4;

        private readonly ScpiDevice device;
        private readonly UdpClient portmapper;
        private readonly TcpListener core;
        private readonly List<TcpClient> links = new List<TcpClient>();

        /// <summary>
        /// Opens the portmapper on portmapperPort (0 takes any free port) and the core on a free port.
        /// </summary>
        public Vxi11Server(ScpiDevice device, int portmapperPort)
        {
            this.device = device;
            core = new TcpListener(IPAddress.Any, 0);
            core.Start();
            portmapper = new UdpClient(new IPEndPoint(IPAddress.Any, portmapperPort));
            new Thread(ServePortmapper) { IsBackground = true }.Start();
            new Thread(AcceptCoreLinks) { IsBackground = true }.Start();
        }

        /// <summary>
        /// The portmapper's UDP port.
        /// </summary>
        public int PortmapperPort
        {
            get { return ((IPEndPoint)portmapper.Client.LocalEndPoint).Port; }
        }

        /// <summary>
        /// The core's TCP port, which GETPORT names.
        /// </summary>
        public int CorePort
        {
            get { return ((IPEndPoint)core.LocalEndpoint).Port; }
        }

        /// <summary>
        /// Closes both ports and every link.
        /// </summary>
        public void Dispose()
        {
            portmapper.Close();
            core.Stop();
            lock (links)
            {
                links.ForEach(link => link.Close());
            }
        }

        private void ServePortmapper()
        {
            try
            {
                while (true)
                {
                    var caller = new IPEndPoint(IPAddress.Any, 0);
                    byte[] call = portmapper.Receive(ref caller);
                    int arguments;
                    if (!IsCall(call, PortmapperProgram, out arguments))
                    {
                        continue;
                    }
                    uint port = 0;
                    if (Word(call, 20) == GetPortProcedure && Word(call, arguments) == CoreProgram && Word(call, arguments + 4) == CoreVersion && Word(call, arguments + 8) == TcpProtocol)
                    {
                        port = (uint)CorePort;
                    }
                    byte[] reply = Reply(Word(call, 0), Words(port));
                    portmapper.Send(reply, reply.Length, caller);
                }
            }
            catch (Exception exception) when (exception is SocketException || exception is ObjectDisposedException)
            {
                // The portmapper was closed.
            }
        }

        private void AcceptCoreLinks()
        {
            try
            {
                while (true)
                {
                    TcpClient link = core.AcceptTcpClient();
                    lock (links)
                    {
                        links.Add(link);
                    }
                    new Thread(() => ServeCore(link)) { IsBackground = true }.Start();
                }
            }
            catch (Exception exception) when (exception is SocketException || exception is ObjectDisposedException || exception is InvalidOperationException)
            {
                // The core was closed.
            }
        }

        private void ServeCore(TcpClient link)
        {
            string pendingAnswer = string.Empty;
            try
            {
                NetworkStream stream = link.GetStream();
                byte[] marker;
                // Each call is taken as a single record fragment: the marker's last-fragment bit
                // is masked off and never checked. A call split over several fragments, which ONC
                // RPC record marking allows, is not joined here.
                while ((marker = ReadExactly(stream, 4)) != null)
                {
                    byte[] call = ReadExactly(stream, (int)(Word(marker, 0) & 0x7FFFFFFF));
                    int arguments;
                    if (call == null || !IsCall(call, CoreProgram, out arguments))
                    {
                        return;
                    }
                    byte[] result;
                    switch (Word(call, 20))
                    {
                        case CreateLink:
                            // create_link always succeeds with link id 1, abort port 0 and a 1 MiB
                            // maximum receive size, whatever device name or lock the client asks
                            // for.
                            result = Words(0, 1, 0, 1024 * 1024);
                            break;
                        case DeviceWrite:
                            int length = (int)Word(call, arguments + 16);
                            string answer = device.Process(Encoding.ASCII.GetString(call, arguments + 20, length).TrimEnd('\n', '\r'));
                            pendingAnswer = answer == null ? string.Empty : answer + "\n";
                            result = Words(0, (uint)length);
                            break;
                        case DeviceRead:
                            // device_read returns the whole pending answer, with reason END, in
                            // one reply. It ignores the request size and termination character
                            // that a VXI-11 device honours, and it returns empty data when nothing
                            // is pending.
                            result = Words(0, EndReason).Concat(Opaque(Encoding.ASCII.GetBytes(pendingAnswer))).ToArray();
                            pendingAnswer = string.Empty;
                            break;
                        case DestroyLink:
                            result = Words(0);
                            break;
                        default:
                            result = Words(OperationNotSupported);
                            break;
                    }
                    byte[] reply = Reply(Word(call, 0), result);
                    byte[] record = Words((uint)reply.Length | 0x80000000).Concat(reply).ToArray();
                    stream.Write(record, 0, record.Length);
                }
            }
            catch (Exception exception) when (exception is IOException || exception is ObjectDisposedException || exception is InvalidOperationException)
            {
                // The client went away or the device was stopped.
            }
            finally
            {
                link.Close();
            }
        }

        /// <summary>
        /// True for an RPC call of the program; arguments is where its parameters start, past the
        /// credential and verifier bodies.
        /// </summary>
        private static bool IsCall(byte[] message, uint program, out int arguments)
        {
            arguments = 0;
            if (message.Length < 40 || Word(message, 4) != 0 || Word(message, 12) != program)
            {
                return false;
            }
            int credentialLength = (int)Word(message, 28);
            int verifierLength = (int)Word(message, 36 + credentialLength);
            arguments = 40 + credentialLength + verifierLength;
            return arguments <= message.Length;
        }

        /// <summary>
        /// An accepted, successful reply: xid, REPLY, MSG_ACCEPTED, a null verifier, SUCCESS, result.
        /// </summary>
        private static byte[] Reply(uint xid, byte[] result)
        {
            return Words(xid, 1, 0, 0, 0, 0).Concat(result).ToArray();
        }

        private static byte[] Opaque(byte[] data)
        {
            var padded = new byte[(data.Length + 3) / 4 * 4];
            data.CopyTo(padded, 0);
            return Words((uint)data.Length).Concat(padded).ToArray();
        }

        private static byte[] Words(params uint[] words)
        {
            return words.SelectMany(word => new[] { (byte)(word >> 24), (byte)(word >> 16), (byte)(word >> 8), (byte)word }).ToArray();
        }

        private static uint Word(byte[] data, int offset)
        {
            return (uint)(data[offset] << 24 | data[offset + 1] << 16 | data[offset + 2] << 8 | data[offset + 3]);
        }

        private static byte[] ReadExactly(Stream stream, int count)
        {
            var buffer = new byte[count];
            int read = 0;
            while (read < count)
            {
                int chunk = stream.Read(buffer, read, count - read);
                if (chunk == 0)
                {
                    return null;
                }
                read += chunk;
            }
            return buffer;
        }
    }
}
