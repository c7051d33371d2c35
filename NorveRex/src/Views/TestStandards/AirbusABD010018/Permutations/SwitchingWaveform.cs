namespace NorveRex.Views.TestStandards.AirbusABD010018.Permutations
{
    /// <summary>
    /// A waveform the switching test can put on a phase: its name as the screen shows it and its
    /// number in the source's waveform table, which the phase options carry.
    /// </summary>
    public class SwitchingWaveform
    {
        /// <summary>
        /// The name the screen shows.
        /// </summary>
        public string WaveformName { get; set; }

        /// <summary>
        /// The number in the source's waveform table.
        /// </summary>
        public double Waveform { get; set; }
    }
}
