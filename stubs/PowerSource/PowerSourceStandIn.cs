// Stands in for a programmable AC/DC power source on the LAN, on every address of the machine: raw SCPI on a socket
// port, and the VXI-11 portmapper and core calls an LXI scan makes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace PowerSource
{
    /// <summary>
    /// The device on every address of the machine: start it, talk to it, stop it (which drops every connection).
    /// </summary>
    public class PowerSourceStandIn : IDisposable
    {
        private readonly List<TcpClient> clients = new List<TcpClient>();
        private TcpListener scpiListener;
        private Vxi11Server vxi11;

        /// <summary>
        /// A device of the given model; port 0 takes any free port.
        /// </summary>
        public PowerSourceStandIn(string model, int scpiPort, int portmapperPort)
        {
            Device = new ScpiDevice(model);
            ScpiPort = scpiPort;
            PortmapperPort = portmapperPort;
        }

        /// <summary>
        /// What the device keeps and answers.
        /// </summary>
        public ScpiDevice Device { get; private set; }

        /// <summary>
        /// The raw SCPI socket port, known once started.
        /// </summary>
        public int ScpiPort { get; private set; }

        /// <summary>
        /// The VXI-11 portmapper's UDP port, known once started.
        /// </summary>
        public int PortmapperPort { get; private set; }

        /// <summary>
        /// Opens the SCPI socket and the VXI-11 portmapper and core.
        /// </summary>
        public void Start()
        {
            scpiListener = new TcpListener(IPAddress.Any, ScpiPort);
            scpiListener.Start();
            ScpiPort = ((IPEndPoint)scpiListener.LocalEndpoint).Port;
            new Thread(AcceptScpiClients) { IsBackground = true }.Start();
            vxi11 = new Vxi11Server(Device, PortmapperPort);
            PortmapperPort = vxi11.PortmapperPort;
        }

        /// <summary>
        /// Closes every port and drops every connection.
        /// </summary>
        public void Dispose()
        {
            if (scpiListener != null)
            {
                scpiListener.Stop();
            }
            if (vxi11 != null)
            {
                vxi11.Dispose();
            }
            lock (clients)
            {
                clients.ForEach(client => client.Close());
                clients.Clear();
            }
        }

        private void AcceptScpiClients()
        {
            try
            {
                while (true)
                {
                    TcpClient client = scpiListener.AcceptTcpClient();
                    lock (clients)
                    {
                        clients.Add(client);
                    }
                    new Thread(() => ServeScpi(client)) { IsBackground = true }.Start();
                }
            }
            catch (Exception exception) when (exception is SocketException || exception is ObjectDisposedException || exception is InvalidOperationException)
            {
                // The listener was stopped.
            }
        }

        private void ServeScpi(TcpClient client)
        {
            try
            {
                var reader = new StreamReader(client.GetStream(), Encoding.ASCII);
                var writer = new StreamWriter(client.GetStream(), Encoding.ASCII) { NewLine = "\n", AutoFlush = true };
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    string answer = Device.Process(line);
                    if (answer != null)
                    {
                        writer.WriteLine(answer);
                    }
                }
            }
            catch (Exception exception) when (exception is IOException || exception is ObjectDisposedException || exception is InvalidOperationException)
            {
                // The client went away or the device was stopped.
            }
            finally
            {
                client.Close();
                lock (clients)
                {
                    clients.Remove(client);
                }
            }
        }
    }
}
