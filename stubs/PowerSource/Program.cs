// Stands in for a programmable AC/DC power source on the LAN. Starts the device on every address of the machine:
//   PowerSource.exe [--model NAME] [--port SCPI_PORT] [--portmapper-port PORT]
// defaults: model AST1501, SCPI port 5025, portmapper port 111 (privileged: pick a free port when not root).
using System;
using System.Collections.Generic;
using System.Globalization;

namespace PowerSource
{
    /// <summary>
    /// Command line start of the stand-in device.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Runs the device until Enter is pressed; with no input (started in the background) it runs
        /// until it is ended.
        /// </summary>
        public static int Main(string[] args)
        {
            var options = new Dictionary<string, string> { { "--model", "AST1501" }, { "--port", "5025" }, { "--portmapper-port", "111" } };
            for (int index = 0; index + 1 < args.Length; index += 2)
            {
                if (!options.ContainsKey(args[index]))
                {
                    Console.Error.WriteLine("usage: PowerSource.exe [--model NAME] [--port SCPI_PORT] [--portmapper-port PORT]");
                    return 2;
                }
                options[args[index]] = args[index + 1];
            }
            using (var standIn = new PowerSourceStandIn(options["--model"], int.Parse(options["--port"], CultureInfo.InvariantCulture), int.Parse(options["--portmapper-port"], CultureInfo.InvariantCulture)))
            {
                standIn.Start();
                Console.WriteLine("Power source " + options["--model"] + " on every address of the machine: SCPI port " + standIn.ScpiPort + ", VXI-11 portmapper port " + standIn.PortmapperPort + ". Enter stops it.");
                if (Console.ReadLine() == null)
                {
                    System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
                }
            }
            return 0;
        }
    }
}
