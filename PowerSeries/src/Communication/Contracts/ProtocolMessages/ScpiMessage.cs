using System;
using System.Collections.Generic;
using System.Linq;

namespace PowerSeries.Communication.Contracts.ProtocolMessages
{
    /// <summary>
    /// One command or query of a SCPI program message. "volt 120" has the header "volt" and the
    /// argument "120"; "volt:rang? min" and "volt:rang?min" are the query "volt:rang" with the
    /// parameter "min".
    /// </summary>
    public class ScpiMessage
    {
        /// <summary>
        /// The header in lower case, without a leading colon or the question mark.
        /// </summary>
        public string Header { get; private set; }

        /// <summary>
        /// True for a query, which the device answers.
        /// </summary>
        public bool IsQuery { get; private set; }

        /// <summary>
        /// What follows the header: a command's value, or a query's parameter such as "min",
        /// "max" or "all" (lower case). Empty when nothing follows.
        /// </summary>
        public string Argument { get; private set; }

        /// <summary>
        /// True when any unit of the program message is a query, so an answer line comes back.
        /// </summary>
        public static bool ExpectsAnswer(string programMessage)
        {
            return programMessage.Contains("?");
        }

        /// <summary>
        /// Splits a program message at its semicolons into its commands and queries.
        /// </summary>
        public static List<ScpiMessage> Parse(string programMessage)
        {
            return programMessage.Split(';')
                .Select(unit => unit.Trim().TrimStart(':'))
                .Where(unit => unit.Length > 0)
                .Select(ParseUnit)
                .ToList();
        }

        private static ScpiMessage ParseUnit(string unit)
        {
            var message = new ScpiMessage();
            int queryMark = unit.IndexOf('?');
            int space = unit.IndexOfAny(new[] { ' ', '\t' });
            if (queryMark >= 0 && (space < 0 || queryMark < space))
            {
                message.IsQuery = true;
                message.Header = unit.Substring(0, queryMark);
                message.Argument = unit.Substring(queryMark + 1).Trim().ToLowerInvariant();
            }
            else if (space >= 0)
            {
                message.Header = unit.Substring(0, space);
                message.Argument = unit.Substring(space + 1).Trim();
            }
            else
            {
                message.Header = unit;
                message.Argument = string.Empty;
            }
            message.Header = message.Header.Trim().ToLowerInvariant();
            return message;
        }
    }
}
