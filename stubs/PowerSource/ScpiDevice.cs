// Stands in for the SCPI command processor of a programmable AC/DC power source: it keeps every value set and
// answers a query with it, and answers *IDN? with the model it was started as; a list run ends at once (TRIG:STAT?
// answers IDLE); a measurement or calibration reading never set reads 0, the self-test (*TST?) passes and the fault
// monitor finds one unit without a fault; a list's ":points?" counts its entries.
using System.Collections.Generic;
using System.Linq;

namespace PowerSource
{
    /// <summary>
    /// Takes SCPI program messages, keeps what they set and answers their queries.
    /// </summary>
    public class ScpiDevice
    {
        private readonly Dictionary<string, string> settings = new Dictionary<string, string>();
        private readonly object settingsLock = new object();

        /// <summary>
        /// A device that names itself model.
        /// </summary>
        public ScpiDevice(string model)
        {
            Model = model;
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
            foreach (string unit in programMessage.Split(';').Select(x => x.Trim().TrimStart(':')).Where(x => x.Length > 0))
            {
                int queryMark = unit.IndexOf('?');
                int space = unit.IndexOf(' ');
                lock (settingsLock)
                {
                    if (queryMark >= 0 && (space < 0 || queryMark < space))
                    {
                        string parameter = unit.Substring(queryMark + 1).Trim().ToLowerInvariant();
                        answers.Add(Answer(unit.Substring(0, queryMark).ToLowerInvariant() + (parameter.Length > 0 ? "?" + parameter : string.Empty)));
                    }
                    else
                    {
                        settings[(space < 0 ? unit : unit.Substring(0, space)).ToLowerInvariant()] = space < 0 ? string.Empty : unit.Substring(space + 1).Trim();
                    }
                }
            }
            return answers.Count == 0 ? null : string.Join(";", answers);
        }

        private string Answer(string query)
        {
            switch (query)
            {
                case "*idn":
                    return "PowerSource stand-in," + Model + ",SN0001,1.0-1";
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
                case "syst:err":
                case "syst:error":
                    return "0,\"No error\"";
                case "trig:stat":
                    return "IDLE";
                default:
                    string value;
                    if (settings.TryGetValue(query, out value))
                    {
                        return value;
                    }
                    // A list's ":points?" counts the entries the list was set to.
                    if (query.EndsWith(":points") && settings.TryGetValue(query.Substring(0, query.Length - ":points".Length), out value))
                    {
                        return value.Split(',').Length.ToString();
                    }
                    return query.StartsWith("meas") || query.StartsWith("fetc") || query.StartsWith("cal:imp") || query.StartsWith("syst:faul:stat") || query == "whm:who" ? "0" : string.Empty;
            }
        }
    }
}
