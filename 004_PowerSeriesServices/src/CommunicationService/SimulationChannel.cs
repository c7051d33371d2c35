using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using PowerSeries.Communication.Contracts;
using PowerSeries.Communication.Contracts.ProtocolMessages;
using PowerSeries.DeviceDescription.Entities;
using PowerSeries.Services.DeviceConfigurationService;

namespace PowerSeries.Services.CommunicationService
{
    /// <summary>
    /// The device of the selected model, simulated: it keeps what is written, per phase as
    /// selected with INST:NSEL (every phase while INST:COUP ALL), and answers a query with the
    /// selected phase's value; a phase never set answers what was last set on any phase (so
    /// settings of the whole device read back whatever phase is selected), and a setting never
    /// written answers from the model's description: its value or default, "?min" and "?max" its
    /// limits. "?all" gives the value of each phase joined by commas. A transient or list run ends
    /// at once: TRIG:STAT? answers IDLE. A measurement (MEAS/FETC query, the watt-hour reading WHM:WHO?) the
    /// description does not hold reads 0, the self-test (*TST?) passes with 0, and the fault monitor finds the master
    /// unit alone, without a fault. A list's ":points?" gives the number of its entries.
    /// </summary>
    public class SimulationChannel : IDeviceChannel
    {
        private readonly Dictionary<string, string> phaseValues = new Dictionary<string, string>();
        private readonly Dictionary<string, string> values = new Dictionary<string, string>();
        private int selectedPhase = 1;
        private bool coupled;
        private string answer;

        /// <summary>
        /// Starts with the default timeout.
        /// </summary>
        public SimulationChannel()
        {
            Timeout = CommunicationConstants.DefaultTimeout;
        }

        /// <summary>
        /// "SIMULATION".
        /// </summary>
        public string HardwareInterfaceName
        {
            get { return CommunicationConstants.SimulationInterfaceName; }
        }

        /// <summary>
        /// Kept for the interface; the simulation answers at once.
        /// </summary>
        public int Timeout { get; set; }

        /// <summary>
        /// The simulation has no link to open.
        /// </summary>
        public void Open()
        {
            answer = null;
        }

        /// <summary>
        /// Keeps what the message sets and prepares the answers to its queries.
        /// </summary>
        public void Write(string command)
        {
            var answers = new List<string>();
            foreach (ScpiMessage message in ScpiMessage.Parse(command))
            {
                if (message.IsQuery)
                {
                    answers.Add(Answer(message));
                }
                else
                {
                    Keep(message);
                }
            }
            answer = answers.Count == 0 ? null : string.Join(";", answers);
        }

        /// <summary>
        /// The answer to the last message's queries.
        /// </summary>
        /// <exception cref="TimeoutException">The last message held no query.</exception>
        public string Read()
        {
            if (answer == null)
            {
                throw new TimeoutException("The simulation has no answer: no query was sent");
            }
            string pending = answer;
            answer = null;
            return pending;
        }

        /// <summary>
        /// Forgets the pending answer.
        /// </summary>
        public void Dispose()
        {
            answer = null;
        }

        private void Keep(ScpiMessage message)
        {
            if (message.Header == "inst:nsel" || message.Header == "instrument:nselect")
            {
                int.TryParse(message.Argument, NumberStyles.Integer, CultureInfo.InvariantCulture, out selectedPhase);
                return;
            }
            if (message.Header == "inst:coup" || message.Header == "instrument:couple")
            {
                coupled = message.Argument.Equals("all", StringComparison.OrdinalIgnoreCase);
                return;
            }
            IEnumerable<int> phases = coupled ? Enumerable.Range(1, CommunicationConstants.PhaseCount) : new[] { selectedPhase };
            foreach (int phase in phases)
            {
                phaseValues[phase + "|" + message.Header] = message.Argument;
            }
            values[message.Header] = message.Argument;
        }

        private string Answer(ScpiMessage message)
        {
            switch (message.Header)
            {
                case "*idn":
                    return DeviceDescriptionController.GetCurrentDeviceModel() == null ? ",,," : DeviceDescriptionController.GetModelInfo().ToString();
                case "*opc":
                // An operation ends at once, so the operation event register reads 1 too.
                case "stat:oper:even":
                    return "1";
                case "*tst":
                    return "0";
                case "syst:fmon:summ":
                    return "0,0,0,1";
                case "syst:faul:summ":
                    return "0,0,0,0";
                case "syst:faul:stat":
                    return "0";
                case "*opt":
                    return DeviceDescriptionController.GetCurrentDeviceModel() == null ? string.Empty : string.Join(",", DeviceDescriptionController.GetDeviceOptions().Where(x => x.IsAvailable).Select(x => x.DeviceValue));
                case "syst:err":
                case "syst:error":
                    return "0,\"No error\"";
                case "trig:stat":
                    return "IDLE";
                case "inst:nsel":
                case "instrument:nselect":
                    return selectedPhase.ToString(CultureInfo.InvariantCulture);
            }
            if (message.Header.EndsWith(":points", StringComparison.Ordinal))
            {
                // A list's ":points?" counts the entries the list was set to.
                string list = Value(selectedPhase, message.Header.Substring(0, message.Header.Length - ":points".Length), null);
                return list.Length == 0 ? "0" : list.Split(',').Length.ToString(CultureInfo.InvariantCulture);
            }
            DeviceSetting setting = FindSetting(message.Header);
            switch (message.Argument)
            {
                case "min":
                    return setting == null ? string.Empty : setting.MinValue;
                case "max":
                    return setting == null ? string.Empty : setting.MaxValue;
                case "all":
                    return string.Join(",", Enumerable.Range(1, CommunicationConstants.PhaseCount).Select(phase => Value(phase, message.Header, setting)));
                default:
                    return Value(selectedPhase, message.Header, setting);
            }
        }

        /// <summary>
        /// What the phase was set to, else what any phase was last set to, else the description's
        /// value or default.
        /// </summary>
        private string Value(int phase, string header, DeviceSetting setting)
        {
            string value;
            if (phaseValues.TryGetValue(phase + "|" + header, out value) || values.TryGetValue(header, out value))
            {
                return value;
            }
            if (setting == null)
            {
                return IsMeasurement(header) ? "0" : string.Empty;
            }
            return string.IsNullOrEmpty(setting.DeviceValue) ? setting.DefaultValue : setting.DeviceValue;
        }

        /// <summary>
        /// The selected model's setting whose query or write command has this header.
        /// </summary>
        private static DeviceSetting FindSetting(string header)
        {
            if (DeviceDescriptionController.GetCurrentDeviceModel() == null)
            {
                return null;
            }
            return DeviceDescriptionController.GetDeviceFunctions()
                .SelectMany(function => function.DeviceSettings)
                .FirstOrDefault(setting => setting.DeviceCommunicationSettings.Any(command => HasHeader(command.ScpiQueryCommand, header) || HasHeader(command.ScpiWriteCommand, header)));
        }

        private static bool IsMeasurement(string header)
        {
            return header.StartsWith("meas", StringComparison.Ordinal) || header.StartsWith("fetc", StringComparison.Ordinal) || header == "whm:who";
        }

        private static bool HasHeader(string command, string header)
        {
            return !string.IsNullOrEmpty(command) && ScpiMessage.Parse(command).Select(x => x.Header).LastOrDefault() == header;
        }
    }
}
