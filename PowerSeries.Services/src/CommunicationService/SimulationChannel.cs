using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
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
    /// settings of the whole device read back whatever phase is selected; a phase angle and a
    /// calibration constant are the phase's own), and a setting never
    /// written answers from the model's description: its value or default, "?min" and "?max" its
    /// limits (a calibration constant never written reads 0; one written with a word after it, as
    /// "cal:phase 1.5,ext", is read with that word, "cal:phase? ext"). The SOURce root of a header is
    /// optional, and PHASE is PHAS. MIN, MAX and DEF written to a described setting are kept as the description's
    /// numbers, and an ON/OFF setting answers 1/0. "?all" gives the value of each phase joined by
    /// commas. A transient or list run ends at once: TRIG:STAT? answers IDLE; so does a sync:
    /// SYNC:STAT? answers IDLE, and SYNCED once SYNC:START was sent. A measurement (MEAS/FETC)
    /// reads what the output gives into a resistive load of <see cref="LoadResistance"/> ohms on
    /// each phase: with the output on, the voltage, frequency and phase angle as set (0 V with it
    /// off; in AC+DC mode the DC part is the offset, VOLT:OFFS), power factor 1 and reactive power 0, crest factor the peak over the RMS, the harmonic
    /// arrays the fundamental alone and the waveform arrays samples of the set sine, one period
    /// over <see cref="SamplesPerPeriod"/> samples (SENS:SWE:TINT? gives their interval in
    /// microseconds); the watt-hour meter (WHM:STAT, WHM:WHO?, WHM:ETIM?) adds up each phase's
    /// energy while it runs. The self-test (*TST?) passes with 0, and the fault monitor finds the
    /// master unit alone, without a fault. A list's ":points?" gives the number of its entries.
    /// </summary>
    public class SimulationChannel : IDeviceChannel
    {
        /// <summary>
        /// The resistive load, in ohms, on each phase of the simulated output.
        /// </summary>
        public const double LoadResistance = 20;

        private const int HarmonicOrders = 50;
        private const int SamplesPerPeriod = 128;
        private readonly DeviceModel fixedModel;
        private readonly Dictionary<string, string> phaseValues = new Dictionary<string, string>();
        private readonly Dictionary<string, string> values = new Dictionary<string, string>();
        private int selectedPhase = 1;
        private bool coupled;
        private string answer;
        private DateTime? meteringStart;
        private DateTime? meteringStop;
        private DateTime meteredUntil;
        private readonly double[] wattHours = new double[CommunicationConstants.PhaseCount + 1];

        /// <summary>
        /// Starts with the default timeout, as the model the program has selected.
        /// </summary>
        public SimulationChannel()
            : this(null)
        {
        }

        /// <summary>
        /// Starts with the default timeout, as the given model (null: the model the program has selected).
        /// </summary>
        public SimulationChannel(DeviceModel model)
        {
            fixedModel = model;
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
            Meter();
            foreach (ScpiMessage message in ScpiMessage.Parse(InShortForm(command)))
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
            if (message.Header == "whm:stat")
            {
                bool start = message.Argument == "1" || message.Argument.Equals("on", StringComparison.OrdinalIgnoreCase);
                meteringStart = start ? DateTime.UtcNow : meteringStart;
                meteringStop = start ? (DateTime?)null : DateTime.UtcNow;
                if (start)
                {
                    Array.Clear(wattHours, 0, wattHours.Length);
                }
            }
            string argument = KeywordsAsNumbers(message.Argument, FindSetting(message.Header));
            string header = message.Header;
            int qualifier = argument.LastIndexOf(',');
            double number;
            if (header.StartsWith("cal:", StringComparison.Ordinal) && qualifier >= 0 && !double.TryParse(argument.Substring(qualifier + 1), NumberStyles.Float, CultureInfo.InvariantCulture, out number))
            {
                // A calibration constant written with a word after it ("cal:phase 1.5,ext") is kept apart, as "cal:phase? ext" reads it.
                header += " " + argument.Substring(qualifier + 1).Trim().ToLowerInvariant();
                argument = argument.Substring(0, qualifier);
            }
            IEnumerable<int> phases = coupled ? Enumerable.Range(1, CommunicationConstants.PhaseCount) : new[] { selectedPhase };
            foreach (int phase in phases)
            {
                phaseValues[phase + "|" + header] = argument;
            }
            values[header] = argument;
        }

        /// <summary>
        /// MIN, MAX and DEF (alone or in a list) become the setting's minimum, maximum and default, as a source keeps them.
        /// </summary>
        private static string KeywordsAsNumbers(string argument, DeviceSetting setting)
        {
            if (setting == null)
            {
                return argument;
            }
            string[] items = argument.Split(',');
            for (int index = 0; index < items.Length; index++)
            {
                string keyword = items[index].Trim().ToLowerInvariant();
                string number = keyword == "min" ? setting.MinValue : keyword == "max" ? setting.MaxValue : keyword == "def" ? setting.DefaultValue : null;
                items[index] = string.IsNullOrEmpty(number) ? items[index] : number;
            }
            return string.Join(",", items);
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
                    return Model == null ? string.Empty : string.Join(",", Model.DeviceOptions.Where(x => x.IsAvailable).Select(x => x.DeviceValue));
                case "syst:err":
                case "syst:error":
                    return "0,\"No error\"";
                case "trig:stat":
                    return "IDLE";
                case "sync:stat":
                    // A sync ends at once.
                    return values.ContainsKey("sync:start") ? "SYNCED" : "IDLE";
                case "sens:swe:tint":
                    // The sampling interval, in microseconds, of the waveform arrays' samples.
                    return Number(1e6 / (Setting(selectedPhase, "freq") * SamplesPerPeriod));
                case "inst:nsel":
                case "instrument:nselect":
                    return selectedPhase.ToString(CultureInfo.InvariantCulture);
                case "whm:etim":
                    TimeSpan elapsed = MeteredTime();
                    return string.Format(CultureInfo.InvariantCulture, "{0:00},{1:00},{2:00},{3:000}", (int)elapsed.TotalHours, elapsed.Minutes, elapsed.Seconds, elapsed.Milliseconds);
                case "whm:who":
                    IEnumerable<int> metered = coupled ? Enumerable.Range(1, CommunicationConstants.PhaseCount) : new[] { selectedPhase };
                    return Number(metered.Sum(phase => wattHours[phase]) / 1000);
            }

            if (message.Header.EndsWith(":points", StringComparison.Ordinal))
            {
                // A list's ":points?" counts the entries the list was set to.
                string list = Value(selectedPhase, message.Header.Substring(0, message.Header.Length - ":points".Length), null);
                return list.Length == 0 ? "0" : list.Split(',').Length.ToString(CultureInfo.InvariantCulture);
            }
            DeviceSetting setting = FindSetting(message.Header);
            if (setting == null && IsMeasurement(message.Header))
            {
                return Measure(message.Header.Split(':'));
            }
            switch (message.Argument)
            {
                case "min":
                    return setting == null ? string.Empty : setting.MinValue;
                case "max":
                    return setting == null ? string.Empty : setting.MaxValue;
                case "all":
                    return string.Join(",", Enumerable.Range(1, CommunicationConstants.PhaseCount).Select(phase => Value(phase, message.Header, setting)));
                default:
                    return Value(selectedPhase, message.Header.StartsWith("cal:", StringComparison.Ordinal) && message.Argument.Length > 0 ? message.Header + " " + message.Argument : message.Header, setting);
            }
        }

        /// <summary>
        /// What the phase was set to, else (but for a phase angle or a calibration constant) what any
        /// phase was last set to, else the description's value or default.
        /// </summary>
        private string Value(int phase, string header, DeviceSetting setting)
        {
            string value;
            bool ownToPhase = header == "phas" || header.StartsWith("cal:", StringComparison.Ordinal);
            if (phaseValues.TryGetValue(phase + "|" + header, out value) || (!ownToPhase && values.TryGetValue(header, out value)))
            {
                return BooleanAsNumber(value, setting);
            }
            if (setting == null)
            {
                // A calibration constant reads 0 until it is set.
                return header.StartsWith("cal:", StringComparison.Ordinal) ? "0" : string.Empty;
            }
            return BooleanAsNumber(string.IsNullOrEmpty(setting.DeviceValue) ? setting.DefaultValue : setting.DeviceValue, setting);
        }

        /// <summary>
        /// A source answers an ON/OFF setting with 1 or 0; a choice that offers other values than ON and OFF answers its value.
        /// </summary>
        private static string BooleanAsNumber(string value, DeviceSetting setting)
        {
            bool on = value.Equals("on", StringComparison.OrdinalIgnoreCase);
            if ((!on && !value.Equals("off", StringComparison.OrdinalIgnoreCase)) || (setting != null && setting.DeviceSettingEnumaration.AllowedValues.Any(x => x.ID != "ON" && x.ID != "OFF")))
            {
                return value;
            }
            return on ? "1" : "0";
        }

        /// <summary>
        /// What the output gives on the selected phase: "volt", "curr" or "pow" (":ac", ":dc" or both; ":app" and ":pfac"
        /// for power), "freq", "thd", "cres", "ampl:max", and the arrays ("arr") of samples or of harmonics ("harm",
        /// ":phas" for their phases).
        /// </summary>
        private string Measure(string[] keys)
        {
            bool isCurrent = keys.Contains("curr");
            double scale = isCurrent ? 1 / LoadResistance : 1;
            double ac = AcVoltage(selectedPhase), dc = DcVoltage(selectedPhase);
            double frequency = Setting(selectedPhase, "freq");
            double angle = Setting(selectedPhase, "phas");
            if (keys.Contains("arr"))
            {
                IEnumerable<double> array = keys.Contains("harm")
                    ? Enumerable.Range(0, HarmonicOrders).Select(order => order > 0 ? 0 : keys.Contains("phas") ? angle : ac * scale)
                    : Enumerable.Range(0, 2 * SamplesPerPeriod).Select(sample => (Math.Sqrt(2) * ac * Math.Sin(2 * Math.PI * sample / SamplesPerPeriod + angle * Math.PI / 180) + dc) * scale);
                return string.Join(",", array.Select(Number));
            }
            if (keys.Contains("pfac"))
            {
                return "1";
            }
            if (keys.Contains("reac"))
            {
                return "0";
            }
            if (keys.Contains("phas"))
            {
                return Number(angle);
            }
            if (keys.Contains("pow"))
            {
                return Number(Power(selectedPhase, !keys.Contains("dc"), !keys.Contains("ac") && !keys.Contains("app")));
            }
            if (keys.Contains("freq"))
            {
                return Number(frequency);
            }
            if (keys.Contains("thd"))
            {
                return "0";
            }
            if (keys.Contains("cres"))
            {
                double rms = Math.Sqrt(ac * ac + dc * dc);
                return Number(rms == 0 ? (Mode(selectedPhase) == "dc" ? 1 : Math.Sqrt(2)) : (Math.Sqrt(2) * ac + Math.Abs(dc)) / rms);
            }
            if (keys.Contains("max"))
            {
                return Number((Math.Sqrt(2) * ac + Math.Abs(dc)) * scale);
            }
            return Number((keys.Contains("ac") ? ac : keys.Contains("dc") ? dc : Math.Sqrt(ac * ac + dc * dc)) * scale);
        }

        /// <summary>
        /// The power, in watts, that the phase's AC and/or DC voltage gives into the load.
        /// </summary>
        private double Power(int phase, bool ofAc, bool ofDc)
        {
            double ac = ofAc ? AcVoltage(phase) : 0, dc = ofDc ? DcVoltage(phase) : 0;
            return (ac * ac + dc * dc) / LoadResistance;
        }

        /// <summary>
        /// The phase's set AC voltage while the output is on and the mode is not DC ("volt:ac", else "volt").
        /// </summary>
        private double AcVoltage(int phase)
        {
            if (!IsOutputOn() || Mode(phase) == "dc")
            {
                return 0;
            }
            return Value(phase, "volt:ac", null).Length > 0 ? Setting(phase, "volt:ac") : Setting(phase, "volt");
        }

        /// <summary>
        /// The phase's set DC voltage while the output is on in DC or AC+DC mode (in AC+DC the offset, "volt:offs";
        /// in DC "volt:dc", else "volt").
        /// </summary>
        private double DcVoltage(int phase)
        {
            string mode = Mode(phase);
            if (!IsOutputOn() || mode == "ac")
            {
                return 0;
            }
            if (mode != "dc")
            {
                return Setting(phase, "volt:offs");
            }
            return Value(phase, "volt:dc", null).Length > 0 ? Setting(phase, "volt:dc") : Setting(phase, "volt");
        }

        private string Mode(int phase)
        {
            return Value(phase, "mode", FindSetting("mode")).ToLowerInvariant();
        }

        private bool IsOutputOn()
        {
            return Value(selectedPhase, "outp", FindSetting("outp")) == "1";
        }

        /// <summary>
        /// The phase's setting as a number; 0 when it is none.
        /// </summary>
        private double Setting(int phase, string header)
        {
            double number;
            double.TryParse(Value(phase, header, FindSetting(header)), NumberStyles.Float, CultureInfo.InvariantCulture, out number);
            return number;
        }

        /// <summary>
        /// How long the watt-hour meter has run: from WHM:STAT 1 until now, or until WHM:STAT 0.
        /// </summary>
        private TimeSpan MeteredTime()
        {
            return meteringStart == null ? TimeSpan.Zero : (meteringStop ?? DateTime.UtcNow) - meteringStart.Value;
        }

        /// <summary>
        /// While the watt-hour meter runs, adds to each phase the energy its power gave since the last message.
        /// </summary>
        private void Meter()
        {
            DateTime now = DateTime.UtcNow;
            for (int phase = 1; meteringStart != null && meteringStop == null && phase < wattHours.Length; phase++)
            {
                wattHours[phase] += Power(phase, true, true) * (now - meteredUntil).TotalHours;
            }
            meteredUntil = now;
        }

        private static string Number(double value)
        {
            return Math.Round(value, 6).ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The selected model's setting whose query or write command has this header.
        /// </summary>
        private DeviceSetting FindSetting(string header)
        {
            if (Model == null)
            {
                return null;
            }
            return Model.DeviceFunctions
                .SelectMany(function => function.DeviceSettings)
                .FirstOrDefault(setting => setting.DeviceCommunicationSettings.Any(command => HasHeader(command.ScpiQueryCommand, header) || HasHeader(command.ScpiWriteCommand, header)));
        }

        /// <summary>
        /// The model simulated: the one given, else the one the program has selected.
        /// </summary>
        private DeviceModel Model
        {
            get { return fixedModel ?? DeviceDescriptionController.GetCurrentDeviceModel(); }
        }

        private static bool IsMeasurement(string header)
        {
            return header.StartsWith("meas", StringComparison.Ordinal) || header.StartsWith("fetc", StringComparison.Ordinal);
        }

        /// <summary>
        /// The program message without the optional SOURce root of its headers ("sour:sync:volt 5" is "sync:volt 5"),
        /// and with PHASE in the headers in its short form PHAS ("phase?all" is "phas?all").
        /// </summary>
        private static string InShortForm(string programMessage)
        {
            string withoutRoot = Regex.Replace(programMessage, @"(^|;)\s*:?(sour|source):", "$1", RegexOptions.IgnoreCase);
            return Regex.Replace(withoutRoot, @"(?<=(^|[;:])\s*)phase(?=[:?\s;]|$)", "phas", RegexOptions.IgnoreCase);
        }

        private static bool HasHeader(string command, string header)
        {
            return !string.IsNullOrEmpty(command) && ScpiMessage.Parse(InShortForm(command)).Select(x => x.Header).LastOrDefault() == header;
        }
    }
}
