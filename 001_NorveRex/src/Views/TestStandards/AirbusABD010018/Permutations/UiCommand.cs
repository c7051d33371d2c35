namespace NorveRex.Views.TestStandards.AirbusABD010018.Permutations
{
    /// <summary>
    /// An entry of the switching screen's activity list (for example "Downloading Waveforms…").
    /// </summary>
    public class UiCommand
    {
        public string Name { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
