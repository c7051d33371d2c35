// Stands in for the SCPI command processor of a programmable AC/DC power source: it answers *IDN? with the model it
// was started as, and everything else through NorveRex's own simulation of that model (PowerSeries.Services'
// SimulationChannel): it keeps every value set and answers a query with it, reports the model's options, and measures
// what the set output gives into the simulation's resistive load.
using System;
using System.Collections.Generic;
using System.Linq;
using PowerSeries.DeviceDescription.Entities;
using PowerSeries.Services.CommunicationService;
using PowerSeries.Services.DeviceConfigurationService;

namespace PowerSource
{
    /// <summary>
    /// Takes SCPI program messages, keeps what they set and answers their queries.
    /// </summary>
    public class ScpiDevice
    {
        private readonly SimulationChannel simulation;
        private readonly object settingsLock = new object();

        /// <summary>
        /// A device that names itself model, simulated from that model's description when it has one.
        /// </summary>
        public ScpiDevice(string model)
        {
            Model = model;
            simulation = new SimulationChannel(DeviceDescriptionProvider.GetsDeviceDescription(DeviceDescriptionProvider.GetProductRangeByModelName(model))
                .DeviceModels.FirstOrDefault(x => x.Name.Equals(model, StringComparison.OrdinalIgnoreCase)) ?? new DeviceModel());
        }

        /// <summary>
        /// The model *IDN? names.
        /// </summary>
        public string Model { get; private set; }

        /// <summary>
        /// Runs the commands and queries of one program message ("volt 120;:volt?"). Returns the
        /// answers joined by semicolons, or null when the message held no query.
        /// </summary>
        public string Process(string programMessage)
        {
            var answers = new List<string>();
            lock (settingsLock)
            {
                foreach (string unit in programMessage.Split(';').Select(x => x.Trim().TrimStart(':')).Where(x => x.Length > 0))
                {
                    if (unit.Equals("*idn?", StringComparison.OrdinalIgnoreCase))
                    {
                        answers.Add("PowerSource stand-in," + Model + ",SN0001,1.0-1");
                        continue;
                    }
                    simulation.Write(unit);
                    try
                    {
                        answers.Add(simulation.Read());
                    }
                    catch (TimeoutException)
                    {
                        // A command: nothing to answer.
                    }
                }
            }
            return answers.Count == 0 ? null : string.Join(";", answers);
        }
    }
}
