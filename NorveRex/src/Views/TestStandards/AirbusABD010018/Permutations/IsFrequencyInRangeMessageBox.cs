using System;
using System.Collections.Generic;
using System.Linq;

namespace NorveRex.Views.TestStandards.AirbusABD010018.Permutations
{
    /// <summary>
    /// The activities the switching screen shows while it works on the device (waveform download and
    /// the like). Callers replace CommandsSource with a new sequence (Append / Where); Changed tells
    /// a view to show the new list.
    /// </summary>
    public static class IsFrequencyInRangeMessageBox
    {
        private static IEnumerable<UiCommand> commandsSource = Enumerable.Empty<UiCommand>();

        /// <summary>
        /// Raised when CommandsSource is replaced.
        /// </summary>
        public static event EventHandler Changed;

        /// <summary>
        /// The activities now shown; setting it raises Changed.
        /// </summary>
        public static IEnumerable<UiCommand> CommandsSource
        {
            get { return commandsSource; }
            set
            {
                commandsSource = (value ?? Enumerable.Empty<UiCommand>()).ToList();
                var handler = Changed;
                if (handler != null)
                {
                    handler(null, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// The names of the running activities, one per line, for a status text.
        /// </summary>
        public static string Text
        {
            get { return string.Join(Environment.NewLine, commandsSource.Select(x => x.Name)); }
        }
    }
}
