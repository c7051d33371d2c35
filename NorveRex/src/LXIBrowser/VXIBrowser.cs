using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using RPC;
using VXI;

namespace LXIBrowser
{
    /// <summary>
    /// Raised for each instrument a scan finds.
    /// </summary>
    public delegate void GotNewDataHandler(object source, LXIBrowseData browseData);

    /// <summary>
    /// Finds the LXI (VXI-11) instruments on a network: asks the portmapper of every host for the
    /// VXI-11 core port, then asks each host that has one for its *IDN? over the core.
    /// </summary>
    public class VXIBrowser
    {
        private const string DeviceName = "inst0";
        private uint xid;

        /// <summary>
        /// Scans the standard portmapper port and waits a second for answers.
        /// </summary>
        public VXIBrowser()
        {
            PortmapperPort = PortmapperInfo.Port;
            Timeout = 1000;
            lxi_browser_list = new ObservableCollection<LXIBrowseData>();
        }

        /// <summary>
        /// Raised for each instrument found, on the scanning thread.
        /// </summary>
        public event GotNewDataHandler GotNewData;

        /// <summary>
        /// The instruments found so far; an instrument already listed is not reported again.
        /// </summary>
        public ObservableCollection<LXIBrowseData> lxi_browser_list { get; set; }

        /// <summary>
        /// The UDP port the instruments' portmappers are asked on.
        /// </summary>
        public int PortmapperPort { get; set; }

        /// <summary>
        /// Milliseconds to wait for the portmappers' answers, and for each instrument's core.
        /// </summary>
        public int Timeout { get; set; }

        /// <summary>
        /// Scans the /24 network of localIp (a loopback address's network is this machine alone)
        /// and returns when the last answer is handled. With no address there is no network to
        /// scan.
        /// </summary>
        public void ScanOn(IPAddress localIp)
        {
            if (localIp == null)
            {
                return;
            }
            byte[] network = localIp.GetAddressBytes();
            IEnumerable<IPAddress> hosts = IPAddress.IsLoopback(localIp)
                ? new[] { localIp }
                : Enumerable.Range(1, 254).Select(host => new IPAddress(new[] { network[0], network[1], network[2], (byte)host }));
            var found = new List<KeyValuePair<IPAddress, uint>>();
            using (var portmapper = new UdpClient(new IPEndPoint(localIp, 0)))
            {
                foreach (IPAddress host in hosts)
                {
                    byte[] getPort = new CallMessage(false)
                    {
                        xid = ++xid,
                        prog = PortmapperInfo.Program,
                        vers = PortmapperInfo.Version,
                        proc = 3,
                        parameters = new[] { DeviceCore.ProgramNumber, DeviceCore.Version, (uint)ProtocolType.Tcp, 0u }.SelectMany(XDR.Writer.ToUnsigned).ToArray()
                    }.generateMessage();
                    portmapper.Send(getPort, getPort.Length, new IPEndPoint(host, PortmapperPort));
                }
                DateTime end = DateTime.Now.AddMilliseconds(Timeout);
                while (DateTime.Now < end)
                {
                    portmapper.Client.ReceiveTimeout = Math.Max(1, (int)(end - DateTime.Now).TotalMilliseconds);
                    var sender = new IPEndPoint(IPAddress.Any, 0);
                    try
                    {
                        var reply = new ReplyMessage(portmapper.Receive(ref sender), false);
                        uint corePort = reply.GotResults() ? XDR.Reader.ToUInt32(reply.procedure_result, 0) : 0;
                        if (corePort != 0 && !found.Any(x => x.Key.Equals(sender.Address)))
                        {
                            found.Add(new KeyValuePair<IPAddress, uint>(sender.Address, corePort));
                        }
                    }
                    catch (SocketException socketException) when (socketException.SocketErrorCode == SocketError.ConnectionReset)
                    {
                        // A host without a portmapper answered with ICMP port unreachable.
                    }
                    catch (SocketException socketException) when (socketException.SocketErrorCode == SocketError.TimedOut || socketException.SocketErrorCode == SocketError.WouldBlock)
                    {
                        break;
                    }
                }
            }
            foreach (var instrument in found.Where(x => !lxi_browser_list.Any(listed => listed.IPAddress.Equals(x.Key))))
            {
                var browseData = new LXIBrowseData { IPAddress = instrument.Key, Description = Identify(instrument.Key, (int)instrument.Value) };
                if (GotNewData != null)
                {
                    GotNewData(this, browseData);
                }
            }
        }

        /// <summary>
        /// Opens a core link to the instrument, sends *IDN? and reads the answer; empty when the
        /// core fails.
        /// </summary>
        private string Identify(IPAddress address, int corePort)
        {
            try
            {
                using (var core = new TcpClient(address.AddressFamily))
                {
                    IAsyncResult connecting = core.BeginConnect(address, corePort, null, null);
                    if (!connecting.AsyncWaitHandle.WaitOne(Timeout))
                    {
                        return string.Empty;
                    }
                    core.EndConnect(connecting);
                    NetworkStream stream = core.GetStream();
                    stream.ReadTimeout = Timeout;
                    var link = new Create_LinkResp(Call(stream, DeviceCore.CreateLink, new Create_LinkParams { clientID = xid, lockDevice = false, lockTimeout = 0, device = DeviceName }));
                    if (link.DeviceErrorCode != Device_ErrorCode.NoError)
                    {
                        return string.Empty;
                    }
                    var flags = new DeviceFlags();
                    flags.SetEOI();
                    var written = new Device_WriteResp(Call(stream, DeviceCore.DeviceWrite, new Device_WriteParms { lid = link.lid, io_timeout = (uint)Timeout, lock_timeout = 0, device_flags = flags, data = XDR.Writer.ToOpageVariable(Encoding.ASCII.GetBytes("*IDN?\n")) }));
                    string identity = string.Empty;
                    if (written.DeviceErrorCode == Device_ErrorCode.NoError)
                    {
                        var readFlags = new DeviceFlags();
                        readFlags.SetTerminationCharacterSet();
                        var answer = new Device_ReadResp(Call(stream, DeviceCore.DeviceRead, new DeviceReadParms { DeviceLink = link.lid, RequestSize = 1024, IOTimeout = (uint)Timeout, LockTimeout = 0, DeviceFlags = readFlags, TerminationCharacter = (byte)'\n' }));
                        if (answer.DeviceErrorCode == Device_ErrorCode.NoError)
                        {
                            identity = XDR.Reader.ToString(answer.data, 0).TrimEnd('\n', '\r');
                        }
                    }
                    Call(stream, DeviceCore.DestroyLink, XDR.Writer.ToUnsigned(link.lid));
                    return identity;
                }
            }
            catch (Exception exception) when (exception is IOException || exception is SocketException)
            {
                return string.Empty;
            }
        }

        private byte[] Call(NetworkStream stream, uint procedure, VXI_SendData parameters)
        {
            return Call(stream, procedure, parameters.GetBytes());
        }

        /// <summary>
        /// One VXI-11 core call over the link's record-marked TCP stream; returns the procedure's
        /// result.
        /// </summary>
        private byte[] Call(NetworkStream stream, uint procedure, byte[] parameters)
        {
            byte[] message = new CallMessage(true) { xid = ++xid, prog = DeviceCore.ProgramNumber, vers = DeviceCore.Version, proc = procedure, parameters = parameters }.generateMessage();
            stream.Write(message, 0, message.Length);
            byte[] marker = ReadExactly(stream, 4);
            byte[] body = ReadExactly(stream, (int)(XDR.Reader.ToUInt32(marker, 0) & 0x7FFFFFFF));
            var reply = new ReplyMessage(marker.Concat(body).ToArray(), true);
            if (!reply.GotResults())
            {
                throw new IOException("VXI-11 core call " + procedure + " was not accepted");
            }
            return reply.procedure_result;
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
                    throw new IOException("The instrument closed the VXI-11 link");
                }
                read += chunk;
            }
            return buffer;
        }
    }
}
