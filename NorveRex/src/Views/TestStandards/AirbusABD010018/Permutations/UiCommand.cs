namespace NorveRex.Views.TestStandards.AirbusABD010018.Permutations
{
    /// <summary>
    /// An entry of the switching screen's activity list (for example "Downloading Waveforms…").
    /// </summary>
    public class UiCommand
    {
        /// <summary>
        /// The text shown for the activity.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The Name, as a list shows it.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }
}
