namespace NorveRex.Views.TestStandards.Entities
{
    /// <summary>
    /// Strings representing test status. Dynamic datas are automatically inserted to update user inbetween automation
    /// </summary>
    public class TestStatusText
    {
        public const string TEST_RUNNING = "Test is in progress";
        public const string TEST_COMPLETED = "Test is completed";
        public const string TEST_ABORTED = "Test is aborted";
        /// <summary>
        /// {0} takes the phase and {1} the quantity; the argument count passed to string.Format
        /// must be at least two.
        /// </summary>
        public const string TEST_WAVEFORMDATA = "Fetching Phase {0} {1} waveform data";
        /// <summary>
        /// Same two placeholders as the waveform message; the doubled space is part of the shown
        /// text.
        /// </summary>
        public const string TEST_HARMONICSDATA = "Fetching Phase {0}  {1} harmonics data";
    }
}
